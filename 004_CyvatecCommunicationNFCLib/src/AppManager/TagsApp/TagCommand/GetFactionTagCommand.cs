/*
 * Reads one faction value from an NTag card with a single one-page FAST_READ. It passes the value
 * to the success callback as a four-byte integer payload, and turns send failures into a
 * connection failure.
 */
using System;
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Helpers;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class GetFactionTagCommand : GetFactionActionCommand
    {
        /// <summary>
        /// Used as both the start and the end page of FAST_READ, so only this one page is
        /// requested.
        /// </summary>
        public static readonly byte FACTION_PAGE = 0x1A;

        public GetFactionTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed) : base(onActionSucceeded, onActionFailed)
        {
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                // The faction is the first byte of its page on the NTag card.
                byte[] response = device.SendRawCommand(new byte[] { (byte)NTagCommands.FAST_READ, FACTION_PAGE, FACTION_PAGE });

                // The first byte is widened to int before conversion, so a first byte of 0x03
                // gives the payload {03,00,00,00} on a little-endian machine.
                tag.Payload = BitConverter.GetBytes((int)response[0]);
                OnActionSucceeded(CardAction, tag);
            }
            catch (SendCommandException)
            {
                // Only send failures are mapped to CONNECTION_FAILED; any other exception leaves
                // Execute without calling either callback.
                OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
        }

        public override string ToString()
        {
            return GetType().Name + " (" + CardAction + ")";
        }
    }
}
