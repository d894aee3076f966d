namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Command to get the level of the card.
    /// </summary>
    public abstract class GetLevelActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLevelActionCommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        protected GetLevelActionCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed)
            : base(Action.GET_LEVEL, onActionSucceeded, onActionFailed)
        {
        }

        #endregion // Ctor
    }
}
