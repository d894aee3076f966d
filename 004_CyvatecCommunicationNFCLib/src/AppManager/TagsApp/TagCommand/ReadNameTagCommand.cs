/*
 * Reads the name file from the ChampionApplication application and returns the bytes that come
 * before the first 0x03 byte in tag.Payload. After the select, a NameFile instance supplies the id
 * and size for the read, and the reply is cut at that marker. The success callback runs even when
 * nothing is kept. Send, structure and action exceptions become failure callbacks with a
 * CardError.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Applications;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Exceptions;
using Cyvatec.Communication.NFC.Lib.Files;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using System;
using WSCT.DESFireEv1.Commands;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class ReadNameTagCommand : ReadNameActionCommand
    {
        public ReadNameTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed) : base(onActionSucceeded, onActionFailed)
        {
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                //Select game application
                SelectApplicationCommand _selectGameApplicationCommand = new SelectApplicationCommand(new ChampionApplication().AID);
                // The select must come first; the name file read below is addressed by id inside
                // the selected application.
                device.SendRawCommand(_selectGameApplicationCommand.BinaryCommand);

                //Send read command
                NameFile _nameFile = new NameFile();

                // The NameFile instance provides only the file id and size here; the reply is not
                // parsed into it.
                ReadDataCommand _readHeaderFileCommand = new ReadDataCommand(_nameFile.Id, 0, _nameFile.Size);
                byte[] response = device.SendRawCommand(_readHeaderFileCommand.BinaryCommand);

                //cleaning bytes
                tag.Payload = new byte[0];
                for (int i = 0; i < response.Length; i++)
                {
                    // Only the bytes before the first 0x03 are kept. For a reply of 41 42 03 00
                    // the loop stops at index 2 and Payload becomes 41 42; if the reply starts
                    // with 0x03, Payload is an empty array.
                    if (response[i] == 0x03)
                    {
                        tag.Payload = new byte[i];
                        Array.Copy(response, tag.Payload, i);
                        // Setting i to the length ends the loop, so a later 0x03 cannot overwrite
                        // the first cut.
                        i = response.Length;
                    }
                }

                // Reports success even when Payload is empty, so the caller has to treat an empty
                // name as a possible result.
                OnActionSucceeded(CardAction, tag);
            }
            catch (SendCommandException)
            {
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
