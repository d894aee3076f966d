namespace Cyvatec.Communication.NFC.Lib.AppManager.APIApp.APICommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.ActionCommand;
    using Cyvatec.Communication.NFC.Lib.Helpers;
    using Cyvatec.Communication.NFC.Lib.Core;
    using Cyvatec.Communication.NFC.Lib.AppManager;
    using Cyvatec.Communication.NFC.Reader.Core;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    using System;
    using System.Net;

    using Action = Cyvatec.Communication.Abstraction.Core.Action;

    /// <summary>
    /// Command to read the active talent of a card through the API.
    /// </summary>
    public class ReadAPICommand : ReadActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadAPICommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        /// <param name="getDataFromAPI">The function to retrieve data from the API.</param>
        public ReadAPICommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, APIAccess getDataFromAPI)
            : base(onActionSucceeded, onActionFailed)
        {
            // The delegate is kept as given and called once per Execute.
            GetDataFromAPI = getDataFromAPI;
        }

        #endregion // Ctor

        #region Properties

        private APIAccess GetDataFromAPI;

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="device">The <see cref="INFCDevice"/> that has detected a card.</param>
        /// <param name="tag">The card.</param>
        public override void Execute(INFCDevice device, ITag tag)
        {
            try
            {
                // Get data from API.
                var response = GetDataFromAPI(tag, "read_active/");
                
                // Partial deserialize using Anonymous object.
                var mask = new
                {
                    Mask = "",
                };

                // If the response lacks Mask, the field keeps its "" default.
                var data = JsonConvert.DeserializeAnonymousType(response, mask);
                // The payload length follows StringToByteArray's result for the mask. No size is
                // enforced here.
                tag.Payload = StringHelper.StringToByteArray(data.Mask);
                this.OnActionSucceeded(this.CardAction, tag);
            }
            // Internet exceptions.
            catch (WebException e)
            {
                // e.Response is null when no HTTP response arrived, for example on a timeout or a
                // refused connection. The cast and the null check cover that case.
                var webResponse = e.Response as HttpWebResponse;

                // Only HTTP 400 from read_active is taken as a revoked card.
                if (webResponse != null && webResponse.StatusCode == HttpStatusCode.BadRequest)
                {
                    this.OnActionFailed(this.CardAction, tag, CardError.BAD_REQUEST);
                }
                else
                {
                    // With no response at all the failure is a connection failure, as in the sibling
                    // commands; any other status is reported as UNKNOWN.
                    this.OnActionFailed(this.CardAction, tag, webResponse == null ? CardError.CONNECTION_FAILED : CardError.UNKNOWN);
                }
            }
            
            // Other exceptions.
            catch (Exception)
            {
                // This also catches an exception thrown by the success callback.
                this.OnActionFailed(this.CardAction, tag, CardError.UNKNOWN);
            }
        }

        /// <summary>
        /// Converts this object value to readable string.
        /// </summary>
        /// <returns>A readable version of this object.</returns>
        public override string ToString()
        {
            return $"{this.GetType().Name} ({this.CardAction})";
        }

        #endregion //Methods
    }
}
