/*
 * Clears a relic slot on a DESFire card through the security layer. The slot is kept as a two-byte
 * buffer that serves as the tag payload while the operation runs. On success the payload is
 * cleared before the success callback runs.
 */
using System;

using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.Security.Core;
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class RemoveRelicTagCommand : RemoveRelicActionCommand
    {
        private IDESFireSecurity Security;
        private byte[] Buffer;

        public RemoveRelicTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity security, byte slot)
            : base(onActionSucceeded, onActionFailed, slot)
        {
            Security = security;
            // Casting to short gives two bytes; on little-endian the first byte is the slot
            // itself, e.g. slot 4 gives 04 00.
            Buffer = BitConverter.GetBytes((short)Slot);
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                tag.Payload = Buffer;
                Security.TagUid = tag.Uid;

                // Only byte 0 reaches the security layer; the second byte of the buffer only shows
                // up in the payload.
                bool removed = Security.RemoveRelic(Buffer[0]);

                if (removed)
                {
                    // The payload is nulled before the callback, so success handlers see no
                    // payload. A failure leaves the slot buffer in place.
                    tag.Payload = null;
                    OnActionSucceeded(CardAction, tag);
                }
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
