/*
 * Writes a card name to a DESFire name file. The name is encoded once when the command is built,
 * truncated and followed by a fixed trailing byte. The resulting buffer goes both to the tag
 * payload and to the security layer, and the write result chooses the callback.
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
    public class WriteNameTagCommand : WriteNameActionCommand
    {
        private IDESFireSecurity Security;
        private byte[] Buffer;

        public WriteNameTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity security, string name)
            : base(onActionSucceeded, onActionFailed, name)
        {
            Security = security;
            // A null name throws while BytesName runs, so construction itself fails.
            Buffer = BytesName(Name);
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                tag.Payload = Buffer;
                Security.TagUid = tag.Uid;

                // Receives the full buffer, including the trailing byte.
                bool updated = Security.WriteNameFile(Buffer);

                if (updated) OnActionSucceeded(CardAction, tag);
                else OnActionFailed(CardAction, tag, CardError.UNKNOWN);
            }
            catch (SendCommandException)
            {
                OnActionFailed(CardAction, tag, CardError.UNKNOWN);
            }
        }

        /// <summary>
        /// Keeps at most 15 UTF-16 characters before encoding, so non-ASCII names can produce more
        /// than 15 bytes. For example, "Ana" gives 41 6E 61 followed by the 0x03 byte, four bytes
        /// in total.
        /// </summary>
        private byte[] BytesName(string name)
        {
            if (name.Length > 15) { name = name.Substring(0, 15); }

            byte[] stringBytes = System.Text.Encoding.UTF8.GetBytes(name);
            byte[] buffer = new byte[stringBytes.Length + 1];

            Array.Copy(stringBytes, buffer, stringBytes.Length);
            // The extra slot from the +1 length holds this byte after the copied name bytes.
            buffer[buffer.Length - 1] = 0x03;

            return buffer;
        }

        public override string ToString()
        {
            return GetType().Name + " (" + CardAction + ")";
        }
    }
}
