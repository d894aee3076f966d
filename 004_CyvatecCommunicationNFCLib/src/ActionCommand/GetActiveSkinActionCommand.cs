namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Command to get the active skin of the card.
    /// </summary>
    public abstract class GetActiveSkinActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="GetActiveSkinActionCommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        protected GetActiveSkinActionCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed)
            : base(Action.ACTIVE_SKIN, onActionSucceeded, onActionFailed)
        {
        }

        #endregion // Ctor
    }
}
