namespace Cyvatec.Communication.NFC.Lib.AppManager.APIApp.APICommand
{
    using Cyvatec.Communication.NFC.Lib.ActionCommand;
    using Cyvatec.Communication.NFC.Lib.Core;
    using Cyvatec.Communication.NFC.Lib.AppManager;
    using Cyvatec.Communication.NFC.Reader.Core;

    using Newtonsoft.Json;

    using System;
    using System.Net;
    using System.Text;

    using Action = Cyvatec.Communication.Abstraction.Core.Action;

    /// <summary>
    /// Command to read the name of a card through the API.
    /// </summary>
    public class ReadNameAPICommand : ReadNameActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadNameAPICommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        /// <param name="getDataFromAPI">The function to retrieve data from the API.</param>
        public ReadNameAPICommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, APIAccess getDataFromAPI)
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
                var response = this.GetDataFromAPI(tag, "read_name/");
                
                // Partial deserialize using Anonymous object.
                var name = new
                {
                    Name = ""
                };

                // If the response lacks name, Name keeps its "" default.
                var data = JsonConvert.DeserializeAnonymousType(response, name);
                // UTF-8 with no terminator and no length limit: "Zed" gives 3 bytes and "é" gives
                // 2. An empty name gives an empty payload. A JSON null name makes GetBytes throw,
                // which is reported as UNKNOWN.
                tag.Payload = Encoding.UTF8.GetBytes(data.Name);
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
