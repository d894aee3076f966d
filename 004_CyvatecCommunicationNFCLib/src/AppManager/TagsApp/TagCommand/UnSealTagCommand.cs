/*
 * Unseals a tag: Execute sets the security's TagUid to the tag's UID, calls UnSeal and reports the
 * result through the callbacks. TagSecurizedApp passes this command the same DESFire instance that
 * SealTagCommand gets, so both act on whatever UID was set last. The device argument and
 * tag.Payload are left untouched, and exceptions other than SendCommandException reach the caller.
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
    /// Reverses Seal through the same DESFire security. A false return and a SendCommandException
    /// both produce CONNECTION_FAILED.
    /// </summary>
    public class UnSealTagCommand : UnSealActionCommand
    {
        #region field
        private IDESFireSecurity Security;
        #endregion

        #region Constructor
        public UnSealTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, IDESFireSecurity security)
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
                // This is set on every run because the shared security keeps the UID from the
                // previous command.
                Security.TagUid = tag.Uid;
                bool write = Security.UnSeal();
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
