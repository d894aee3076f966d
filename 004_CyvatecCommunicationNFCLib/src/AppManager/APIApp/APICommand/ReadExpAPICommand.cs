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
    /// Command to read the experience level of a card through the API.
    /// </summary>
    public class ReadExpAPICommand : ReadExpActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadExpAPICommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        /// <param name="getDataFromAPI">The function to retrieve data from the API.</param>
        public ReadExpAPICommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, APIAccess getDataFromAPI)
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
                var response = this.GetDataFromAPI(tag, "read_exp/");
                
                // Partial deserialize using Anonymous object.
                var exp = new
                {
                    Exp = "",
                    Name = "",
                    Level = "",
                };
                // Fields missing from the response keep their "" default.
                var data = JsonConvert.DeserializeAnonymousType(response, exp);

                // The payload carries Level. int.Parse throws on "", non-digits, null or values
                // outside int range, and each of these is reported as UNKNOWN. Parsing uses the
                // current culture.
                int level = int.Parse(data.Level);

                // The level becomes 4 bytes in machine byte order: level 12 gives 0C 00 00 00 on
                // little-endian.
                tag.Payload = BitConverter.GetBytes(level);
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
