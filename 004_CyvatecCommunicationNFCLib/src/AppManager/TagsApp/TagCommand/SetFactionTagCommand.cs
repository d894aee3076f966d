/*
 * Sets a tag's faction through the NTag security, unlike the other commands here, which use
 * DESFire. The constructor turns the faction int into a four-byte buffer. Execute stores that
 * buffer as the tag payload, sets the UID and calls SetFaction with one byte of it.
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
    /// <summary>
    /// Writes the faction through the NTag security.
    /// </summary>
    public class SetFactionTagCommand : SetFactionActionCommand
    {
        #region field
        private INTagSecurity Security;
        private byte[] Buffer;
        #endregion

        #region Constructor
        public SetFactionTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, INTagSecurity security, int faction)
            : base(onActionSucceeded, onActionFailed, faction)
        {
            Security = security;
            // BitConverter sets the byte order. On a little-endian machine, faction 3 gives 03 00
            // 00 00 and faction 258 gives 02 01 00 00.
            Buffer = BitConverter.GetBytes(faction);
        }

        #endregion

        #region Override ActionCommand

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                tag.Payload = Buffer ;
                Security.TagUid = tag.Uid;
                // Only Buffer[0] is sent, so with little-endian order faction 258 is written as 2,
                // while the payload keeps all four bytes.
                bool write = Security.SetFaction(Buffer[0]);
                if (write)
                    OnActionSucceeded(CardAction, tag);
                else
                    OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
            catch (SendCommandException)
            {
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
