/*
 * Adds a skin to a DESFire card through the security layer. It builds a five-byte buffer of skin
 * id and active flag when constructed and uses it as both the tag payload and the source of the
 * arguments. The result of the security call decides which callback runs.
 */
using System;
using System.Linq;

using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.Security.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class AddSkinTagCommand : AddSkinActionCommand
    {
        private IDESFireSecurity Security;
        private byte[] Buffer;

        public AddSkinTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity security, int id, bool active = true)
            : base(onActionSucceeded, onActionFailed, id, active)
        {
            Security = security;
            // Four bytes of id in platform order are followed by one byte for the flag: id 7 with
            // active true gives 07 00 00 00 01 on little-endian.
            Buffer = BitConverter.GetBytes(Id).Concat(BitConverter.GetBytes(Active)).ToArray();
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                tag.Payload = Buffer;
                Security.TagUid = tag.Uid;

                // Reads the flag back from offset 4, so the id must stay exactly four bytes for
                // this to line up.
                bool added = Security.AddSkin(Buffer.Take(4).ToArray(), BitConverter.ToBoolean(Buffer, 4));

                // A false return and a send failure both produce the same UNKNOWN error, so the
                // callback cannot tell them apart.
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
