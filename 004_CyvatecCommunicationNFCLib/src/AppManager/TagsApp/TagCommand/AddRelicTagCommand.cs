/*
 * Writes a relic into a given slot on a DESFire card through the security layer. It packs edition,
 * id and slot into one five-byte buffer when constructed and reuses it on every run. The buffer is
 * also exposed as the tag payload, and the boolean from the security layer decides which callback
 * fires.
 */
using System;
using System.Linq;

using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.Security.Core;
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class AddRelicTagCommand : AddRelicActionCommand
    {
        private IDESFireSecurity Security;
        private byte[] Buffer;

        public AddRelicTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity security, int edition, int id, byte slot)
            : base(onActionSucceeded, onActionFailed, edition, id, slot)
        {
            Security = security;
            // Keeps the first two bytes of each int, which are the low bytes on little-endian,
            // followed by the slot. For example, edition 3, id 258 and slot 1 give 03 00 02 01 01.
            // Values above 65535 lose their high bytes.
            Buffer = BitConverter.GetBytes(Edition).Take(2).Concat(BitConverter.GetBytes(Id).Take(2))
                .Concat(new byte[1] { Slot }).ToArray();
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                tag.Payload = Buffer;
                // The security object is shared state, so the UID must be set before each
                // operation to target this tag.
                Security.TagUid = tag.Uid;

                // The first four bytes carry edition and id together, and the fifth byte is the
                // slot.
                bool added = Security.AddRelic(Buffer.Take(4).ToArray(), Buffer[4]);

                if (added) OnActionSucceeded(CardAction, tag);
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
