namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Command to write the active talent on the card.
    /// </summary>
    public abstract class WriteActiveActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="WriteActiveActionCommand" /> class.
        /// </summary>
        ///   <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        /// <param name="talent">The talent.</param>
        protected WriteActiveActionCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, int talent)
            : base(Action.WRITE_ACTIVE, onActionSucceeded, onActionFailed)
        {
            // The talent is stored unchecked, so any int, negative included, reaches the subclass
            // as passed.
            Talent = talent;
        }

        #endregion // Ctor

        #region Properties

        /// <summary>
        /// Gets the talent to set on the card.
        /// </summary>
        public int Talent { get; private set; }

        #endregion // Properties
    }
}
