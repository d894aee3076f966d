/*
 * Selects the ChampionApplication application, reads the whole stuff file, and hands the raw bytes
 * to the caller in tag.Payload. No StuffFile is built here, so the bytes are returned unparsed and
 * no freshness or certification check is made. Send, structure and action exceptions are turned
 * into failure callbacks with a CardError.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Applications;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Exceptions;
using Cyvatec.Communication.NFC.Lib.Files;
using Cyvatec.Communication.NFC.Lib.TagType;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using WSCT.DESFireEv1.Commands;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class ReadExpTagCommand : ReadExpActionCommand
    {
        public ReadExpTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed) : base(onActionSucceeded, onActionFailed)
        {
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                SelectApplicationCommand _selectGameApplicationCommand = new SelectApplicationCommand(new ChampionApplication().AID);
                // Must precede the read, because the read addresses its file by id within the
                // selected application.
                device.SendRawCommand(_selectGameApplicationCommand.BinaryCommand);

                ReadDataCommand _readHeaderFileCommand = new ReadDataCommand(StuffFile.STUFF_FILE_ID, 0, StuffFile.STUFF_FILE_SIZE);
                // The stuff file is read whole, from offset 0 for STUFF_FILE_SIZE bytes.
                byte[] response = device.SendRawCommand(_readHeaderFileCommand.BinaryCommand);

                // The caller gets the raw reply unchanged and has to parse it; the success
                // callback fires as soon as the read returns.
                tag.Payload = response;
                OnActionSucceeded(CardAction, tag);
            }
            catch (SendCommandException)
            {
                // Both this exception and ActionFailedException report CONNECTION_FAILED.
                OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
            catch (StructureOutOfDateException)
            {
                OnActionFailed(CardAction, tag, CardError.STRUCTURE_OUT_OF_DATE);
            }
            catch (ActionFailedException)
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
