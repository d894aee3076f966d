namespace Cyvatec.Communication.NFC.Lib.AppManager.APIApp.APICommand
{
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
    /// Command to get the traits of a card through the API.
    /// </summary>
    public class GetTraitsAPICommand : GetTraitsActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="GetTraitsAPICommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        /// <param name="getDataFromAPI">The function to retrieve data from the API.</param>
        public GetTraitsAPICommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, APIAccess getDataFromAPI)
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
                var response = this.GetDataFromAPI(tag, "get_traits/");
                
                var traitProperties = new[]
                {
                    new
                    {
                        Trait = "",
                        Slot = ""
                    }
                };

                // The response must be a JSON array. Slot arrives as a string and is parsed below.
                var data = JsonConvert.DeserializeAnonymousType(response, traitProperties);

                // The buffer holds ten slots of 4 bytes each, 40 bytes in all.
                byte[] buffer = new byte[10 * 4];
                for (int i = 0; i < buffer.Length; i++)
                {
                    // 0xFF marks an empty slot. Absent slots stay FF FF FF FF, and an empty list
                    // gives 40 bytes of 0xFF.
                    buffer[i] = 0xFF;
                }

                // When two entries share a slot, the later one overwrites the earlier.
                foreach (var trait in data)
                {
                    // Slots are zero-based: slot 0 fills bytes 0–3 and slot 9 fills bytes 36–39.
                    // Array.Copy throws for a negative slot, a slot of 10 or more, or a trait
                    // shorter than 4 bytes, failing the read as UNKNOWN. A non-numeric slot throws
                    // FormatException. Only the first 4 bytes of a longer trait are copied.
                    Array.Copy(StringHelper.StringToByteArray(trait.Trait), 0, buffer, int.Parse(trait.Slot) * 4, 4);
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
