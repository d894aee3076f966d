/*
 * Removes a trait from a given slot on a DESFire card through the security layer. The slot is
 * stored as a two-byte buffer that becomes the tag payload. The boolean result picks the callback,
 * and unlike relic removal the payload stays set after success.
 */
using System;

using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.Security.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class RemoveTraitTagCommand : RemoveTraitActionCommand
    {
        private IDESFireSecurity Security;
        private byte[] Buffer;

        public RemoveTraitTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity security, byte slot)
            : base(onActionSucceeded, onActionFailed, slot)
        {
            Security = security;
            // The short cast yields two bytes, with the slot in the first byte on little-endian,
            // e.g. slot 2 gives 02 00.
            Buffer = BitConverter.GetBytes((short)Slot);
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                tag.Payload = Buffer;
                Security.TagUid = tag.Uid;

                // Passes only the low byte, so the slot value given to the constructor reaches the
                // card unchanged.
                bool comitted = Security.RemoveTrait(Buffer[0]);

                if (comitted) OnActionSucceeded(CardAction, tag);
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
