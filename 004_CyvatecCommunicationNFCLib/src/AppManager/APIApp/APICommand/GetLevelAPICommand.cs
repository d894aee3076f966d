/*
 * Fetches a card's level from the API and stores it as a four-byte payload on the tag. It reports
 * the outcome through the callbacks it was built with, and the creating app supplies the
 * data-access delegate.
 */
using System;

using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Exceptions;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.Abstraction.Core;
using Newtonsoft.Json;
using System.Net;

namespace Cyvatec.Communication.NFC.Lib.AppManager.APIApp.APICommand
{
    public class GetLevelAPICommand : GetLevelActionCommand
    {
        private APIAccess GetDataFromAPI;

        public GetLevelAPICommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, APIAccess getDataFromAPI)
            : base(onActionSucceeded, onActionFailed)
        {
            this.GetDataFromAPI = getDataFromAPI;
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                // The trailing slash in the action name is needed because GetDataFromAPI appends
                // the UID directly after it.
                string data = this.GetDataFromAPI(tag, "get_level/");

                var anonymousDataObject = new { Level = 0 };
                // Unlike the faction command, a JSON error here is not recovered and ends as an
                // UNKNOWN failure.
                var dataObject = JsonConvert.DeserializeAnonymousType(data, anonymousDataObject);
                // The level becomes four bytes in platform byte order, e.g. {"level": 5} gives 05
                // 00 00 00 on little-endian.
                tag.Payload = BitConverter.GetBytes(dataObject.Level);
                // A success handler that throws is caught below and reported as an UNKNOWN failure
                // for the same tag.
                this.OnActionSucceeded(this.CardAction, tag);
            }
            catch (WebException)
            {
                // Covers both unreachable servers and HTTP error statuses from either of the two
                // requests.
                this.OnActionFailed(this.CardAction, tag, CardError.INVALID_TAG);
            }
            catch
            {
                this.OnActionFailed(this.CardAction, tag, CardError.UNKNOWN);
            }
        }

        public override string ToString()
        {
            return GetType().Name + " (" + this.CardAction + ")";
        }
    }
}
