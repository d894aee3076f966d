namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Command to get the faction of the card.
    /// </summary>
    public abstract class GetFactionActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="GetFactionActionCommand" /> class.
        /// </summary>
        /// <param name="onActionSuccess">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        protected GetFactionActionCommand(OnActionSucceededCallBack onActionSuccess, OnActionFailedCallBack onActionFailed)
            : base(Action.GET_FACTION, onActionSuccess, onActionFailed)
        {
        }

        #endregion // Ctor
    }
}
