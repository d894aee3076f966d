/*
 * Reads the active game file from a tag and returns its data in tag.Payload. Execute picks the
 * read path by tag type: a DESFire tag gets a select and a file read through the GameApplication
 * AID, and any other tag gets a raw FAST_READ over consecutive blocks. Both helpers parse the
 * reply into an ActiveFile, check completeness, freshness and certification for the tag UID, and
 * signal a failed check by throwing. Execute catches each of these exceptions, along with send and
 * structure errors, and turns it into a failure callback with the matching CardError, so the two
 * paths report errors in the same way.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Applications;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Exceptions;
using Cyvatec.Communication.NFC.Lib.Files;
using Cyvatec.Communication.NFC.Lib.Helpers;
using Cyvatec.Communication.NFC.Lib.TagType;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using System;
using WSCT.DESFireEv1.Commands;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class ReadTagCommand : ReadActionCommand
    {
        public ReadTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed) : base(onActionSucceeded, onActionFailed)
        {

        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                byte[] data;
                // The type test is the only thing that picks the path; any tag that is not a
                // DESFire is read with the raw FAST_READ path.
                if (tag is DESFire)
                    data = ReadChampionActiveGameFile(device, tag);
                else
                    data = ReadActionActiveGameFile(device, tag);

                // Reached only when the helper returns, which happens only after all three of its
                // checks pass, so an uncertified or incomplete file never reaches Payload.
                tag.Payload = data;
                OnActionSucceeded(CardAction, tag);
            }
            catch (SendCommandException)
            {
                // Each catch below maps one exception to one CardError. The helpers throw the file
                // exceptions, and the send and structure exceptions can come from either path.
                OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
            catch (FileUncompleteException)
            {
                // Thrown by either helper when the file fails its completeness check.
                OnActionFailed(CardAction, tag, CardError.FILE_UNCOMPLETE);
            }
            catch (FileOutOfDateException)
            {
                // Reported as FILE_VERSION; the version the helper passes into the exception does
                // not reach the callback.
                OnActionFailed(CardAction, tag, CardError.FILE_VERSION);
            }
            catch (StructureOutOfDateException)
            {
                OnActionFailed(CardAction, tag, CardError.STRUCTURE_OUT_OF_DATE);
            }

            catch (FileUncertifiedException)
            {
                // Both helpers throw this when certification against the tag UID fails.
                OnActionFailed(CardAction, tag, CardError.UNCERTIFIED);
            }
            catch (ActionFailedException)
            {
                // ActionFailedException is reported as CONNECTION_FAILED, like a send failure.
                OnActionFailed(CardAction, tag, CardError.CONNECTION_FAILED);
            }
        }

        public override string ToString()
        {
            // Class name with the CardAction in parentheses.
            return GetType().Name + " (" + CardAction + ")";
        }

        /// <summary>
        /// Reads the active file from a tag that is not a DESFire by sending a single FAST_READ,
        /// then checks it, returning its data or throwing one of the file exceptions that Execute
        /// maps.
        /// </summary>
        byte[] ReadActionActiveGameFile(INFCDevice device, ITag tag)
        {
            // The read starts at block 4 of the tag rather than block 0.
            byte firstBlockNumber = 0x04;
            // The end block is computed on the assumption of 4-byte blocks: for an
            // ACTIVE_FILE_SIZE of 48 the command asks for blocks 4 through 4 + 12 = 16.
            byte[] response = device.SendRawCommand(new byte[] { (byte)NTagCommands.FAST_READ, firstBlockNumber, (byte)(firstBlockNumber + (ActiveFile.ACTIVE_FILE_SIZE / 4)) });

            // All three checks and the returned Data use this one parse of the reply.
            ActiveFile _activeFile = new ActiveFile(response);
            // On this path certification is checked first, so a chip that fails several checks
            // reports UNCERTIFIED.
            if (!_activeFile.IsCertified(tag.Uid))
            {
                throw new FileUncertifiedException();
            }

            // Console output that appears only once certification has passed.
            Console.WriteLine("----------------------File Certified--------------------");

            // The version is passed into the exception, but Execute reports only FILE_VERSION.
            if (!_activeFile.IsUpToDate)
                throw new FileOutOfDateException(_activeFile.Version);

            if (!_activeFile.IsComplete)
                throw new FileUncompleteException();

            // Data is returned only after all three checks pass.
            return _activeFile.Data;
        }

        /// <summary>
        /// Reads the active file from a DESFire tag by selecting the GameApplication application
        /// and reading the file whole, then checks it. It returns the data or throws one of the
        /// file exceptions.
        /// </summary>
        byte[] ReadChampionActiveGameFile(INFCDevice device, ITag tag)
        {
            SelectApplicationCommand _selectGameApplicationCommand = new SelectApplicationCommand(new GameApplication().AID);
            // Needed before the read below, which names the active file by id within the selected
            // application.
            device.SendRawCommand(_selectGameApplicationCommand.BinaryCommand);

            // Offset 0 and ACTIVE_FILE_SIZE bytes fetch the whole file in one request.
            ReadDataCommand _readHeaderFileCommand = new ReadDataCommand(ActiveFile.ACTIVE_FILE_ID, 0, ActiveFile.ACTIVE_FILE_SIZE);

            byte[] response = device.SendRawCommand(_readHeaderFileCommand.BinaryCommand);

            ActiveFile _activeFile = new ActiveFile(response);
            // The order here is the reverse of the raw-block path. Completeness is checked first,
            // so an incomplete file reports FILE_UNCOMPLETE even if it is also uncertified.
            if (!_activeFile.IsComplete)
                throw new FileUncompleteException(_activeFile.Data);

            if (!_activeFile.IsUpToDate)
                throw new FileOutOfDateException(_activeFile.Version);

            if (!_activeFile.IsCertified(tag.Uid))
                throw new FileUncertifiedException();

            // Reached only when the file is complete, up to date and certified for the tag UID.
            return _activeFile.Data;
        }
    }
}
