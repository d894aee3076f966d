/*
 * Seals a tag: Execute sets the security's TagUid to the tag's UID, calls Seal and turns the
 * result into one callback. The device argument is not used and tag.Payload is not set. Only
 * SendCommandException is caught, so anything else thrown by Seal reaches the caller of Execute.
 */
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.Security.Core;
using Cyvatec.Communication.Abstraction.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    /// <summary>
    /// Seals the tag through the DESFire security. A false return and a SendCommandException both
    /// produce CONNECTION_FAILED.
    /// </summary>
    public class SealTagCommand : SealActionCommand
    {
        #region field
        private IDESFireSecurity Security;
        #endregion

        #region Constructor
        public SealTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, IDESFireSecurity security)
            : base(onActionSucceeded, onActionFailed)
        {
            Security = security;
        }

        #endregion

        #region Override ActionCommand

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                // This must run before Seal, because the DESFire security instance is shared with
                // the other commands of the same app and keeps the last UID assigned.
                Security.TagUid = tag.Uid;
                bool write = Security.Seal();
                if (write)
                    OnActionSucceeded(CardAction, tag);
                else
                    OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
            catch (SendCommandException)
            {
                OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
        }

        public override string ToString()
        {
            return GetType().Name + " (" + CardAction + ")";
        }
        #endregion

    }
}
