/*
 * Raises a card's level through whichever security object matches the tag's type, DESFire or
 * MIFARE Ultralight. It holds one of each, sets the matching one's UID and calls its AugmentLevel.
 * The tag payload is never touched, and the security call's result chooses the callback.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.Security.Core;
using Cyvatec.Communication.NFC.Lib.TagType;
using Cyvatec.Communication.NFC.Reader.Exceptions;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class AugmentLevelTagCommand : AugmentLevelActionCommand
    {
        private IDESFireSecurity DESFireSecurity;
        private INTagSecurity NTagSecurity;

        public AugmentLevelTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity desfireSecurity, INTagSecurity ntagSecurity)
            : base(onActionSucceeded, onActionFailed)
        {
            DESFireSecurity = desfireSecurity;
            NTagSecurity = ntagSecurity;
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                bool written = false;

                // A tag that is neither type skips both branches and leaves written false, so it
                // is reported as an UNKNOWN failure without contacting the card.
                if (tag is DESFire)
                {
                    DESFireSecurity.TagUid = tag.Uid;
                    written = DESFireSecurity.AugmentLevel();
                }
                else if (tag is MfUltralight)
                {
                    // Only the selected security object gets the UID; the other keeps whatever UID
                    // it was last given.
                    NTagSecurity.TagUid = tag.Uid;
                    written = NTagSecurity.AugmentLevel();
                }

                if (written) OnActionSucceeded(CardAction, tag);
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
