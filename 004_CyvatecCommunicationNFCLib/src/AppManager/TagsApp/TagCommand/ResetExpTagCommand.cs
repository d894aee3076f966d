/*
 * Resets a DESFire card's experience file through the shared security object. The object is
 * pointed at the scanned tag's UID and ResetExpFile is called. A true result triggers the success
 * callback; false or a send failure triggers UNKNOWN. The tag payload is left as it was.
 */
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.Security.Core;
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class ResetExpTagCommand : ResetExpActionCommand
    {
        private IDESFireSecurity Security;

        public ResetExpTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity security)
            : base(onActionSucceeded, onActionFailed)
        {
            Security = security;
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                // Must run before ResetExpFile, because the security object acts on whichever UID
                // it last received.
                Security.TagUid = tag.Uid;

                bool resetted = Security.ResetExpFile();

                if (resetted) OnActionSucceeded(CardAction, tag);
                else OnActionFailed(CardAction, tag, CardError.UNKNOWN);
            }
            catch (SendCommandException)
            {
                OnActionFailed(CardAction, tag, CardError.UNKNOWN);
            }
        }

        public override string ToString()
        {
            return GetType().Name + " (" + CardAction + ")";
        }
    }
}
