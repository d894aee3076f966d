/*
 * Writes a talent value into a tag's active file through the security helper that matches its
 * type, and reports the outcome through the constructor's callbacks. The talent integer is handed
 * to the base class and read back as Talent in Execute. DESFire tags go to the DESFire helper and
 * MfUltralight tags go to the NTag helper, each after the helper receives the tag's UID. Success
 * clears the tag's payload and fires the success callback.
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
    public class WriteActiveTagCommand : WriteActiveActionCommand
    {
        private IDESFireSecurity DESFireSecurity;
        private INTagSecurity NTagSecurity;

        public WriteActiveTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity desfireSecurity, INTagSecurity ntagSecurity, int talent)
            : base(onActionSucceeded, onActionFailed, talent)
        {
            DESFireSecurity = desfireSecurity;
            NTagSecurity = ntagSecurity;
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            // Any other tag type leaves this false and ends in a SECURITY failure with nothing
            // written.
            bool result = false;

            try
            {
                if (tag is DESFire)
                {
                    DESFireSecurity.TagUid = tag.Uid;
                    result = DESFireSecurity.WriteActiveFile(Talent);
                }
                else if (tag is MfUltralight)
                {
                    NTagSecurity.TagUid = tag.Uid;
                    result = NTagSecurity.WriteActiveFile(Talent);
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
                // Only these two exceptions are turned into a failure callback; any other
                // exception escapes Execute to its caller.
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
