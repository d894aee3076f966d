/*
 * Points the DESFire security at the tag's UID, calls WriteAuthFile and reports the result through
 * the callbacks. The device argument is not used, and unlike the payload-writing commands this one
 * leaves tag.Payload untouched. Exceptions other than the two caught types propagate to the caller
 * of Execute.
 */
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.Security.Core;
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.Exceptions;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    /// <summary>
    /// Reports CONNECTION_FAILED both when the security call returns false and when it throws
    /// either of the two caught exceptions.
    /// </summary>
    public class AuthTagCommand : AuthActionCommand
    {
        #region field
        private IDESFireSecurity Security;
        #endregion

        #region Constructor
        public AuthTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, IDESFireSecurity security)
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
                // The UID must be set first. TagSecurizedApp hands the same security instance to
                // every command it builds, so the instance otherwise holds whichever UID the last
                // command set.
                Security.TagUid = tag.Uid;
                bool write = Security.WriteAuthFile();
                if (write)
                    OnActionSucceeded(CardAction, tag);
                else
                    OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
            catch (SendCommandException)
            {
                OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
            catch (ActionFailedException)
            {
                OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
            
        }

        /// <summary>
        /// CardAction comes from the base class, so the text names both this class and its action.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name + " (" + CardAction + ")";
        }
        #endregion

    }
}
