namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Command to format the card.
    /// </summary>
    public abstract class FormatActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="FormatActionCommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        protected FormatActionCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed)
            : base(Action.FORMAT_CARD, onActionSucceeded, onActionFailed)
        {
        }

        #endregion // Ctor
    }
}
