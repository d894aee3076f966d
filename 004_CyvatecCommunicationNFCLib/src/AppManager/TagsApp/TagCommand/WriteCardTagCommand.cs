/*
 * Writes card data to either a DESFire or a MIFARE Ultralight tag, picking the security object
 * that matches the tag's runtime type. The chosen object receives the tag UID before WriteCard is
 * called. Both send errors and ActionFailedException are turned into UNKNOWN failures, and a
 * successful write clears the tag payload before reporting.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.Security.Core;
using Cyvatec.Communication.NFC.Lib.TagType;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.NFC.Lib.Exceptions;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class WriteCardTagCommand : WriteCardActionCommand
    {
        private IDESFireSecurity DESFireSecurity;
        private INTagSecurity NTagSecurity;

        public WriteCardTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity desfireSecurity, INTagSecurity ntagSecurity)
            : base(onActionSucceeded, onActionFailed)
        {
            DESFireSecurity = desfireSecurity;
            NTagSecurity = ntagSecurity;
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            // Declared outside the try, but it is read only inside it.
            bool written = false;

            try
            {
                // Any other tag type leaves written false and is reported as a failure without
                // contacting the card.
                if (tag is DESFire)
                {
                    DESFireSecurity.TagUid = tag.Uid;
                    written = DESFireSecurity.WriteCard();
                }
                else if (tag is MfUltralight)
                {
                    NTagSecurity.TagUid = tag.Uid;
                    written = NTagSecurity.WriteCard();
                }

                if (written)
                {
                    // Clearing the payload means success handlers never see data left on the tag
                    // by an earlier command.
                    tag.Payload = null;
                    OnActionSucceeded(CardAction, tag);
                }
                else OnActionFailed(CardAction, tag, CardError.UNKNOWN);
            }
            catch (SendCommandException)
            {
                OnActionFailed(CardAction, tag, CardError.UNKNOWN);
            }
            catch (ActionFailedException)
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
