namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Command to augment the level of the card.
    /// </summary>
    public abstract class AugmentLevelActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="AugmentLevelActionCommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        protected AugmentLevelActionCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed)
            : base(Action.AUGMENT_LEVEL, onActionSucceeded, onActionFailed)
        {
        }

        #endregion // Ctor
    }
}
