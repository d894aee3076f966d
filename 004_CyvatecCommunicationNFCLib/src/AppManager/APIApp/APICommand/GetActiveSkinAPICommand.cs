namespace Cyvatec.Communication.NFC.Lib.AppManager.APIApp.APICommand
{
    using Cyvatec.Communication.NFC.Lib.ActionCommand;
    using Cyvatec.Communication.NFC.Lib.AppManager;
    using Cyvatec.Communication.NFC.Lib.Core;
    using Cyvatec.Communication.NFC.Lib.Helpers;
    using Cyvatec.Communication.NFC.Reader.Core;

    using Newtonsoft.Json;

    using System;
    using System.Net;

    using Action = Cyvatec.Communication.Abstraction.Core.Action;

    /// <summary>
    /// Command to get the active skin of a card through the API.
    /// </summary>
    public class GetActiveSkinAPICommand : GetActiveSkinActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="GetActiveSkinAPICommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        /// <param name="getDataFromAPI">The function to retrieve data from the API.</param>
        public GetActiveSkinAPICommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, APIAccess getDataFromAPI)
            : base(onActionSucceeded, onActionFailed)
        {
            // The delegate is kept as given and called once per Execute, so nothing is cached
            // between cards.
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
            // A WebException is reported as CONNECTION_FAILED and anything else as UNKNOWN, including an
            // exception raised by the success callback.
            try
            {
                // Get data from API.
                var response = this.GetDataFromAPI(tag, "get_active_skin/");

                // Partial deserialize using Anonymous object.
                var skin = new
                {
                    Skin = "",
                    Bg1 = "",
                    Bg2 = ""
                };
                // Json.NET matches names case-insensitively by default, so "skin" fills Skin.
                // Fields missing from the response keep their "" default. Only Skin feeds the
                // payload.
                var data = JsonConvert.DeserializeAnonymousType(response, skin);
                
                // The payload length follows whatever StringToByteArray returns for the skin. No
                // fixed size is enforced here.
                tag.Payload = StringHelper.StringToByteArray(data.Skin);
                this.OnActionSucceeded(this.CardAction, tag);
            }
            // Web exceptions.
            catch (WebException)
            {
                // Any WebException from the delegate is reported as an internet issue, whatever
                // its HTTP status.
                this.OnActionFailed(this.CardAction, tag, Abstraction.Core.CardError.CONNECTION_FAILED);
            }
            // Other exceptions.
            catch (Exception)
            {
                this.OnActionFailed(this.CardAction, tag, Abstraction.Core.CardError.UNKNOWN);
            }
        }

        /// <summary>
        /// Converts this object value to readable string.
        /// </summary>
        /// <returns>A readable version of this object.</returns>
        public override string ToString()
        {
            // GetType returns the runtime type, so a subclass prints its own name.
            return $"{this.GetType().Name} ({this.CardAction})";
        }

        #endregion //Methods
    }
}
