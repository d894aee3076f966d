/*
 * Base class for card apps that read card data from a web API. It turns a scanned tag into HTTP
 * GET requests against a configured server and reports each outcome through two events. Subclasses
 * pass their protected OnActionSucceeded, OnActionFailed and GetDataFromAPI methods to command
 * objects as delegates. A command fetches its data through GetDataFromAPI and then calls back,
 * which raises ActionSucceeded or ActionFailed on this instance. APIUrl and the session token are
 * mutable and are read again on every request, so a change applies to all later calls.
 */
namespace Cyvatec.Communication.NFC.Lib.AppManager.APIApp
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;
    using Cyvatec.Communication.NFC.Lib.Event;
    using Cyvatec.Communication.NFC.Reader.Core;
    using Cyvatec.Communication.NFC.Reader.Model;

    using Newtonsoft.Json;

    using System;
    using System.IO;
    using System.Net;

    using Action = Cyvatec.Communication.Abstraction.Core.Action;

    public abstract class AAPIApp : IAppObservable
    {
        /// <summary>
        /// Stores the token without any prefix; the prefix is added only when the value is read
        /// through SessionToken.
        /// </summary>
        private string sessionToken;
        protected AAPIApp(string sessionToken, string apiUrl)
        {
            this.SessionToken = sessionToken;
            this.APIUrl = apiUrl;
        }

        public string APIUrl { get; set; }

        public string SessionToken
        {
            get
            {
                // The getter always adds the "VallavexToken " prefix, so a stored value already
                // carrying it would be prefixed twice.
                return "VallavexToken " + this.sessionToken;
            }

            set
            {
                this.sessionToken = value;
            }
        }

        public event EventHandler<ActionSucceedEventArgs> ActionSucceeded;

        public event EventHandler<ActionFailedEventArgs> ActionFailed;

        protected void OnActionFailed(Action action, ITag tag, CardError error)
        {
            this.ActionFailed?.Invoke(this, new ActionFailedEventArgs(action, error, tag));
        }

        protected void OnActionSucceeded(Action action, ITag tag)
        {
            this.ActionSucceeded?.Invoke(this, new ActionSucceedEventArgs(action, tag));
        }

        /// <summary>
        /// Formats the UID as uppercase hex with no separators, e.g. {0x04, 0xA1, 0x2F} gives
        /// "04A12F"; this string is the tag key in both request paths.
        /// </summary>
        protected string StringUid(byte[] uid)
        {
            return BitConverter.ToString(uid).Replace("-", "");
        }

        /// <summary>
        /// Makes two GET requests in order. The first asks which card family the UID belongs to;
        /// the second uses that family to reach the action endpoint and returns its body unparsed.
        /// Nothing is caught here, so WebException and JSON errors reach the calling command, which
        /// sorts them into error codes.
        /// </summary>
        protected string GetDataFromAPI(ITag tag, string actionName)
        {
            var stringUid = this.StringUid(tag.Uid);

            string cardFamilyRessource = this.APIUrl + "/cards_updater/card_family/" + stringUid + "/";

            var cardFamilyRequest = (HttpWebRequest)WebRequest.Create(cardFamilyRessource);
            cardFamilyRequest.Headers.Add(HttpRequestHeader.Authorization, this.SessionToken);

            // A non-success HTTP status throws WebException, which the API commands report as
            // INVALID_TAG.
            var cardFamilyResponse = (HttpWebResponse)cardFamilyRequest.GetResponse();

            var reader = new StreamReader(cardFamilyResponse.GetResponseStream());
            var responseJsonSettings = new JsonSerializerSettings
            {
                ContractResolver =
                                                   new SnakeCaseNamingStrategyContractResolver()
            };
            // Template for DeserializeAnonymousType; with the snake-case resolver the JSON key
            // card_family fills CardFamily. A missing key leaves it null, so the second path gets
            // an empty family segment.
            var anonymousCardFamily = new { CardFamily = string.Empty };
            var responseJson = JsonConvert.DeserializeAnonymousType(
                                   reader.ReadToEnd(),
                                   anonymousCardFamily,
                                   responseJsonSettings);
            reader.Close();

            // actionName must bring its own trailing slash because the UID is appended to it
            // directly: "get_level/" gives {APIUrl}/cards_updater/{family}/get_level/{uid}/.
            var requestRessource = this.APIUrl + "/cards_updater/" + responseJson.CardFamily + "/" + actionName + stringUid + "/";
            this.Log("Request to : " + requestRessource);

            var request = (HttpWebRequest)WebRequest.Create(requestRessource);
            request.Headers.Add(HttpRequestHeader.Authorization, this.SessionToken);
            var response = (HttpWebResponse)request.GetResponse();
            var reader2 = new StreamReader(response.GetResponseStream());
            var responseString = reader2.ReadToEnd();
            reader2.Close();

                return responseString;
        }

        /// <summary>
        /// Maps the tag type to a fixed label: DESFire gives "champion" and NTag gives "action".
        /// Any other type throws a bare Exception instead of returning a default.
        /// </summary>
        protected string GetCardType(ITag tag)
        {
            if (ETagTypes.DESFire == tag.TagType)
            {
                return "champion";
            }
            else if (ETagTypes.NTag == tag.TagType)
            {
                return "action";
            }
            else
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// The prefix holds only the current second and millisecond, not a full timestamp, so
        /// entries from different minutes can show the same prefix.
        /// </summary>
        private void Log(string message)
        {
            Console.WriteLine("[ " + DateTime.Now.Second + "s " + DateTime.Now.Millisecond + "ms " + "]".PadLeft(3) + "[AAPIApp] => " + message);
        }
    }
}
