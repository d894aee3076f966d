/*
 * Formats a presented tag through the security helper that matches its type, then reports the
 * outcome through the callbacks given to the constructor. Execute picks the DESFire helper for
 * DESFire tags and the NTag helper for MfUltralight tags, sets the tag's UID on it, and runs its
 * format step. A true result clears the tag's payload and fires the success callback. A false
 * result, or a caught send or action failure, fires the failure callback with CardError.SECURITY.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Exceptions;
using Cyvatec.Communication.NFC.Lib.TagType;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.Security.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class FormatTagCommand : FormatActionCommand
    {
        private IDESFireSecurity DESFireSecurity;
        private INTagSecurity NTagSecurity;

        public FormatTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity desfireSecurity, INTagSecurity ntagSecurity)
            : base(onActionSucceeded, onActionFailed)
        {
            DESFireSecurity = desfireSecurity;
            NTagSecurity = ntagSecurity;
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            // Stays false when the tag is neither DESFire nor MfUltralight, so such a tag is
            // reported as a SECURITY failure without any format call.
            bool result = false;

            try
            {
                if (tag is DESFire)
                {
                    DESFireSecurity.TagUid = tag.Uid;
                    result = DESFireSecurity.Format();
                }
                else if (tag is MfUltralight)
                {
                    NTagSecurity.TagUid = tag.Uid;
                    result = NTagSecurity.Format();
                }

                if (result)
                {
                    tag.Payload = null;
                    OnActionSucceeded(CardAction, tag);
                }
                else
                    OnActionFailed(CardAction, tag, CardError.SECURITY);
            }
            catch (SendCommandException)
            {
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
