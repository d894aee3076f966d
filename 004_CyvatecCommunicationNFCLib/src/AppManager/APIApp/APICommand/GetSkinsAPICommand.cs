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
    /// Command to get the skins of a card through the API.
    /// </summary>
    public class GetSkinsAPICommand : GetSkinsActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="GetSkinsAPICommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        /// <param name="getDataFromAPI">The function to retrieve data from the API.</param>
        public GetSkinsAPICommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, APIAccess getDataFromAPI)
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
                var response = this.GetDataFromAPI(tag, "get_skins/");

                // Partial deserialize using Anonymous object.
                var skinProperties = new[]
                {
                    new {
                        Skin = "",
                        Slot = ""
                    }
                };
                // The response must be a JSON array. Slot arrives as a string and is parsed below.
                var data = JsonConvert.DeserializeAnonymousType(response, skinProperties);

                // This buffer is not prefilled, so slots absent from the response stay 00 00 00 00
                // and an empty list gives 40 zero bytes.
                byte[] buffer = new byte[10 * 4];
                foreach (var skin in data)
                {
                    // Slots here start at 1: slot 1 fills bytes 0–3 and slot 10 fills bytes 36–39.
                    // Slot 0 gives offset -4 and slot 11 runs past the end. Array.Copy throws in
                    // both cases, and for a skin shorter than 4 bytes, so the read fails as UNKNOWN.
                    // For duplicate slots, the later entry wins.
                    Array.Copy(StringHelper.StringToByteArray(skin.Skin), 0, buffer, (int.Parse(skin.Slot) - 1) * 4, 4);
                }
                // The payload is set only after every slot copied, so a failure leaves the
                // previous payload in place.
                tag.Payload = buffer;
                this.OnActionSucceeded(this.CardAction, tag);
            }
            // Web exceptions.
            catch (WebException)
            {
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
            return $"{this.GetType().Name} ({this.CardAction})";
        }

        #endregion //Methods
    }
}
