/*
 * Marks one skin as active on a DESFire card through the security layer. The skin id is stored as
 * a two-byte buffer that is also placed on the tag as its payload, and the security call's result
 * decides which callback runs.
 */
using System;

using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.Security.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.Abstraction.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class SetActiveSkinTagCommand : SetActiveSkinActionCommand
    {
        private IDESFireSecurity Security;
        private byte[] Buffer;

        public SetActiveSkinTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity security, byte id)
            : base(onActionSucceeded, onActionFailed, id)
        {
            Security = security;
            // Widening the byte id to short gives two bytes; on little-endian byte 0 holds the id,
            // e.g. id 9 gives 09 00.
            Buffer = BitConverter.GetBytes((short)Id);
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                tag.Payload = Buffer;
                Security.TagUid = tag.Uid;

                // Only the first buffer byte is sent, so the second byte appears only in the
                // payload that handlers see.
                bool updated = Security.SetActiveSkin(Buffer[0]);

                // The payload stays set on both outcomes, so success and failure handlers receive
                // the id buffer.
                if (updated) OnActionSucceeded(CardAction, tag);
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
