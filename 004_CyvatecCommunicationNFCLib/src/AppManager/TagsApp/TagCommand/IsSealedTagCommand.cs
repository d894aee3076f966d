/*
 * Reports whether the card is sealed. It selects the Champion application, reads the one-byte seal
 * file, and passes the result to the success callback. A SendCommandException from either exchange
 * becomes a CONNECTION_FAILED failure, and other exceptions are not caught here.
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
    public class IsSealedTagCommand : IsSealedActionCommand
    {
        public IsSealedTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed) : base(onActionSucceeded, onActionFailed)
        {
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                SelectApplicationCommand _selectGameApplicationCommand = new SelectApplicationCommand(new ChampionApplication().AID);
                // DESFire file ids belong to the selected application, so the select has to go out
                // before the read.
                device.SendRawCommand(_selectGameApplicationCommand.BinaryCommand);

                SealFile _sealFile = new SealFile();

                ReadDataCommand _readSealFileCommand = new ReadDataCommand(_sealFile.Id, 0, _sealFile.Size);
                byte[] response = device.SendRawCommand(_readSealFileCommand.BinaryCommand);

                // BitConverter turns the bool into one byte: 1 when the first response byte is
                // 0x01, and 0 for any other value.
                tag.Payload = BitConverter.GetBytes(response[0] == 0x01);
                OnActionSucceeded(CardAction, tag);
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
    }
}
