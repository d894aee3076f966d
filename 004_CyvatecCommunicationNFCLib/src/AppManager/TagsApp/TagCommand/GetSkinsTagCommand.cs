/*
 * Reads the stuff file from the ChampionApplication application and returns its skins data in
 * tag.Payload. Execute first selects that application, then reads the file from offset 0 over its
 * full size, and wraps the raw reply in a StuffFile. The file must pass a freshness check and then
 * a certification check against the tag UID before the success callback runs. Transport errors,
 * out-of-date structures and failed actions are caught and reported through the failure callback
 * with a CardError.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Applications;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Exceptions;
using Cyvatec.Communication.NFC.Lib.Files;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using WSCT.DESFireEv1.Commands;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class GetSkinsTagCommand : GetSkinsActionCommand
    {
        public GetSkinsTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed) : base(onActionSucceeded, onActionFailed)
        {
        }

        public override void Execute(INFCDevice device, Reader.Core.ITag tag)
        {
            try
            {
                byte[] response;

                //Select game application
                SelectApplicationCommand _selectGameApplicationCommand = new SelectApplicationCommand(new ChampionApplication().AID);
                // The select changes which application the card is working in, and the read below
                // depends on it because it refers to the file by id alone.
                device.SendRawCommand(_selectGameApplicationCommand.BinaryCommand);

                //Send read command
                ReadDataCommand _readHeaderFileCommand = new ReadDataCommand(StuffFile.STUFF_FILE_ID, 0, StuffFile.STUFF_FILE_SIZE);
                // One request returns the whole file, STUFF_FILE_SIZE bytes starting at offset 0.
                response = device.SendRawCommand(_readHeaderFileCommand.BinaryCommand);

                
                // The freshness check, the certification check and the Skins property all use this
                // single parse.
                StuffFile _stuffFile = new StuffFile(response);


                // Freshness is checked before certification, so a file that fails both reports
                // FILE_VERSION. On either failure tag.Payload is left unchanged.
                if (!_stuffFile.IsUpToDate)
                    OnActionFailed(CardAction, tag, CardError.FILE_VERSION);
                else if (!_stuffFile.IsCertified(tag.Uid))
                    OnActionFailed(CardAction, tag, CardError.UNCERTIFIED);
                else
                {
                    // Setting Payload before calling the success callback is what delivers the
                    // skins to the caller.
                    tag.Payload = _stuffFile.Skins;
                    OnActionSucceeded(CardAction, tag);
                }
            }
            catch (SendCommandException)
            {
                // Mapped to the same code as ActionFailedException below.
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
            // Class name, then the CardAction in parentheses.
            return GetType().Name + " (" + CardAction + ")";
        }
    }
}
