namespace Cyvatec.Communication.NFC.Lib.AppManager.APIApp.APICommand
{
    using Cyvatec.Communication.NFC.Lib.ActionCommand;
    using Cyvatec.Communication.NFC.Lib.AppManager;
    using Cyvatec.Communication.NFC.Lib.Core;
    using Cyvatec.Communication.NFC.Reader.Core;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    using System;
    using System.Net;

    using Action = Cyvatec.Communication.Abstraction.Core.Action;

    /// <summary>
    /// Command to check through the API whether a card is sealed.
    /// </summary>
    public class IsSealedAPICommand : IsSealedActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="IsSealedAPICommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        /// <param name="getDataFromAPI">The function to retrieve data from the API.</param>
        public IsSealedAPICommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, APIAccess getDataFromAPI)
            : base(onActionSucceeded, onActionFailed)
        {
            // The delegate is kept as given and called once per Execute, so every execution makes
            // a fresh request and nothing is cached between cards.
            GetDataFromAPI = getDataFromAPI;
        }

        #endregion // Ctor

        #region Properties

        /// <summary>
        /// This is get-only, so it can be assigned only in the constructor.
        /// </summary>
        private APIAccess GetDataFromAPI { get; }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="device">The <see cref="INFCDevice"/> that has detected a card.</param>
        /// <param name="tag">The card.</param>
        public override void Execute(INFCDevice device, ITag tag)
        {
            // A WebException is reported as CONNECTION_FAILED and anything else as UNKNOWN. An exception
            // thrown by the success callback itself is caught here too and reported as a failure.
            try
            {
                // Only this command passes serializer settings. The other API commands deserialize
                // with Json.NET defaults.
                var jsonSerializerSettings = new JsonSerializerSettings
                {
                    ContractResolver = new SnakeCaseNamingStrategyContractResolver(),
                };
                var response = GetDataFromAPI(tag, "is_sealed/");

                // The template fixes IsSealed as a bool. A response without that field yields
                // false.
                var sealed_ = new
                {
                    IsSealed = false,
                };
                
                var data = JsonConvert.DeserializeAnonymousType(response, sealed_, jsonSerializerSettings);
                // BitConverter turns the bool into one byte: 1 when sealed, 0 otherwise.
                tag.Payload = BitConverter.GetBytes(data.IsSealed);
                this.OnActionSucceeded(this.CardAction, tag);
            }
            // Web exceptions.
            catch (WebException)
            {
                // Any WebException from the delegate is reported this way, whatever HTTP status it
                // carries.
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
            // GetType returns the runtime type, so a subclass prints its own name here.
            return $"{this.GetType().Name} ({this.CardAction})";
        }

        #endregion //Methods
    }
}
