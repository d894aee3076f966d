/*
 * Personalizes a presented tag through the security helper that matches its type and reports the
 * result through the constructor's callbacks. DESFire tags use the DESFire helper and MfUltralight
 * tags use the NTag helper; either one is given the tag's UID and then asked to personalize. On
 * true, the tag's payload is set to null before the success callback runs. On false, or when a
 * SendCommandException or ActionFailedException is thrown, the failure callback receives
 * CardError.SECURITY.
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
    public class PersonnalizeTagCommand : PersonnalizeActionCommand
    {
        private IDESFireSecurity DESFireSecurity;
        private INTagSecurity NTagSecurity;

        public PersonnalizeTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity desfireSecurity, INTagSecurity ntagSecurity)
            : base(onActionSucceeded, onActionFailed)
        {
            DESFireSecurity = desfireSecurity;
            NTagSecurity = ntagSecurity;
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            // Any other tag type leaves this false, which ends in a SECURITY failure with no
            // personalization attempted.
            bool result = false;

            try
            {
                if (tag is DESFire)
                {
                    // TagUid is assigned before each call because the helper instance is kept
                    // across executions and holds the UID as a property.
                    DESFireSecurity.TagUid = tag.Uid;
                    result = DESFireSecurity.Personnalize();
                }
                else if (tag is MfUltralight)
                {
                    NTagSecurity.TagUid = tag.Uid;
                    result = NTagSecurity.Personnalize();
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
