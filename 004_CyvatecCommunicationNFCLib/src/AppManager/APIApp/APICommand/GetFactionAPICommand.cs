/*
 * Fetches a card's faction from the API and returns it as the tag payload, turning the outcome
 * into the app's success or failure callbacks. The data-access delegate and both callbacks come
 * from the app that creates the command, so this class contains no HTTP or event code of its own.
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
    public class GetFactionAPICommand : GetFactionActionCommand
    {
        private APIAccess GetDataFromAPI;

        public GetFactionAPICommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, APIAccess getDataFromAPI)
            : base(onActionSucceeded, onActionFailed)
        {
            this.GetDataFromAPI = getDataFromAPI;
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                // A network failure or non-success status arrives as WebException and becomes
                // INVALID_TAG. Any other exception, including an error while parsing the
                // card-family reply, becomes UNKNOWN.
                string data = this.GetDataFromAPI(tag, "get_faction/");

                var anonymousDataObject = new { Faction = 0 };
                try
                {
                    var dataObject = JsonConvert.DeserializeAnonymousType(data, anonymousDataObject);
                    // The int becomes four bytes in platform byte order, e.g. {"faction": 2} gives
                    // 02 00 00 00 on little-endian.
                    tag.Payload = BitConverter.GetBytes(dataObject.Faction);
                }
                catch (JsonSerializationException)
                {
                    // A JSON shape mismatch still counts as success, with the template's default 0
                    // as payload. Malformed text throws JsonReaderException instead, which this
                    // catch does not take, so it ends in the UNKNOWN branch.
                    tag.Payload = BitConverter.GetBytes(anonymousDataObject.Faction);
                }
                // This call is inside the try, so an exception thrown by a success handler is
                // reported as an UNKNOWN failure.
                this.OnActionSucceeded(this.CardAction, tag);
            }
            catch (WebException)
            {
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
