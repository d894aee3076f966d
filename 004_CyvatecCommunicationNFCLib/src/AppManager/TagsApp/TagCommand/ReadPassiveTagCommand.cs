/*
 * Validates the passive file stored in the GameApplication application of a DESFire tag and
 * reports the outcome through the callbacks. The file is read whole, parsed into a PassiveFile,
 * and checked in the order complete, up to date, then certified for the tag UID; the first failing
 * check decides the CardError. On success tag.Payload is not set, so only the result of the checks
 * is reported. When the tag is not a DESFire, no command is sent and neither callback is called.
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
    public class ReadPassiveTagCommand : ReadPassiveActionCommand
    {
        public ReadPassiveTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed) : base(onActionSucceeded, onActionFailed)
        {
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                // Every command in this block is a DESFire command. For any other tag type Execute
                // returns without calling either callback.
                if (tag is DESFire)
                {
                    // This command uses GameApplication's AID, not ChampionApplication's, so the
                    // passive file is read from that application.
                    SelectApplicationCommand _selectGameApplicationCommand = new SelectApplicationCommand(new GameApplication().AID);
                    device.SendRawCommand(_selectGameApplicationCommand.BinaryCommand);

                    // Offset 0 and PASSIVE_FILE_SIZE cover the entire passive file.
                    ReadDataCommand _readHeaderFileCommand = new ReadDataCommand(PassiveFile.PASSIVE_FILE_ID, 0, PassiveFile.PASSIVE_FILE_SIZE);

                    byte[] response = device.SendRawCommand(_readHeaderFileCommand.BinaryCommand);

                    PassiveFile _passiveFile = new PassiveFile(response);
                    // The first failing check decides the error. An incomplete file reports
                    // FILE_UNCOMPLETE even when it is also outdated or uncertified, and the
                    // certification check runs only on a complete, current file.
                    if (!_passiveFile.IsComplete)
                        OnActionFailed(CardAction, tag, CardError.FILE_UNCOMPLETE);
                    else if (!_passiveFile.IsUpToDate)
                        OnActionFailed(CardAction, tag, CardError.FILE_VERSION);
                    else if (!_passiveFile.IsCertified(tag.Uid))
                        OnActionFailed(CardAction, tag, CardError.UNCERTIFIED);
                    else
                        OnActionSucceeded(CardAction, tag);
                }
            }
            catch (SendCommandException)
            {
                // Send errors and ActionFailedException both map to CONNECTION_FAILED.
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
