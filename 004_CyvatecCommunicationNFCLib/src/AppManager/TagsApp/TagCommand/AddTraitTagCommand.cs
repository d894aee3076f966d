/*
 * Adds a trait through the DESFire security. The constructor packs edition, id and slot into a
 * five-byte buffer. Execute puts that buffer on the tag, points the security at the tag's UID and
 * calls AddTrait, reporting a false result as CONNECTION_FAILED. The device argument is not used.
 */
using System;
using System.Linq;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.Security.Core;
using Cyvatec.Communication.Abstraction.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class AddTraitTagCommand : AddTraitActionCommand
    {
        #region field
        private IDESFireSecurity Security;
        private byte[] Buffer;
        #endregion

        #region Constructor
        public AddTraitTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, IDESFireSecurity security, int edition, int id, byte slot)
            : base(onActionSucceeded, onActionFailed, edition, id, slot)
        {
            Security = security;
            // The buffer holds the two low bytes of Edition, then two of Id, then Slot, in
            // BitConverter's byte order, so values above 65535 lose their high bytes. On a
            // little-endian machine, edition 258, id 5 and slot 3 give 02 01 05 00 03.
            Buffer =(BitConverter.GetBytes(Edition).Take(2).Concat(BitConverter.GetBytes(Id).Take(2)).Concat(new[] { Slot })).ToArray();
        }

        #endregion

        #region Override ActionCommand

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                // The payload is set before the write, so the tag carries the buffer even when
                // AddTrait fails.
                tag.Payload = Buffer;
                Security.TagUid = tag.Uid;
                bool write = Security.AddTrait(Buffer.Take(4).ToArray(), Buffer[4]);
                if (write)
                    OnActionSucceeded(CardAction, tag);
                else
                    OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
            catch (SendCommandException)
            {
                // A transport exception is reported as CONNECTION_FAILED, the same error as a
                // refused write. Other exception types are not caught here.
                OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
        }

        public override string ToString()
        {
            return GetType().Name + " (" + CardAction + ")";
        }
        #endregion
    }
}
