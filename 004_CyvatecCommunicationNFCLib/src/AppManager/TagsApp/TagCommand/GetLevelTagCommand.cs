/*
 * Reads a level from a DESFire card: it selects the application given by ChampionApplication's
 * AID, then reads the level file from offset zero. The first two bytes go to the success callback
 * as a four-byte integer payload.
 */
using System;
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Applications;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Files;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using WSCT.DESFireEv1.Commands;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class GetLevelTagCommand : GetLevelActionCommand
    {
        public GetLevelTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed) : base(onActionSucceeded, onActionFailed)
        {

        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                SelectApplicationCommand _selectGameApplicationCommand = new SelectApplicationCommand(new ChampionApplication().AID);
                // Selection has to come first, because the read names only a file id, which
                // DESFire resolves inside the currently selected application.
                device.SendRawCommand(_selectGameApplicationCommand.BinaryCommand);

                LevelFile _levelFile = new LevelFile();

                ReadDataCommand _readLevelFileCommand = new ReadDataCommand(_levelFile.Id, 0, _levelFile.Size);
                byte[] response = device.SendRawCommand(_readLevelFileCommand.BinaryCommand);

                // Bytes 0x05,0x00 give 5 on a little-endian machine, and 0xFF,0xFF give -1, which
                // sign-extends to a payload of four 0xFF bytes.
                tag.Payload = BitConverter.GetBytes((int)BitConverter.ToInt16(response, 0));
                OnActionSucceeded(CardAction, tag);
            }
            catch (SendCommandException)
            {
                // A failure at either the select or the read is reported the same way, so the
                // callback cannot tell which step failed.
                OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
        }

        public override string ToString()
        {
            return GetType().Name + " (" + CardAction + ")";
        }
    }
}
