/*
 * Writes the auth file of a tag through a single DESFire security helper and reports the outcome
 * through the constructor's callbacks.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Exceptions;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.Security.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class WriteAuthTagCommand : WriteAuthActionCommand
    {
        private IDESFireSecurity Security;

        public WriteAuthTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
              IDESFireSecurity security)
            : base(onActionSucceeded, onActionFailed)
        {
            this.Security = security;
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                // No type check is made here, so every tag, whatever its type, is handed to the
                // DESFire helper with its UID, and the payload is left as it is on success.
                Security.TagUid = tag.Uid;
                bool result = Security.WriteAuthFile();
                if (result)
                    OnActionSucceeded(CardAction, tag);
                else
                    OnActionFailed(CardAction, tag, CardError.SECURITY);
            }
            catch (SendCommandException)
            {
                // A failed send or a failed action is reported the same way as a false result,
                // with CardError.SECURITY.
                OnActionFailed(CardAction, tag, CardError.SECURITY);
            }
            catch (ActionFailedException)
            {
                OnActionFailed(CardAction, tag, CardError.SECURITY);
            }
        }

        public override string ToString()
        {
            return this.GetType().Name + " (" + CardAction + ")";
        }
    }
}
