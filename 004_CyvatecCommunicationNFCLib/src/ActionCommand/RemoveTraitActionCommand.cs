namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Command to remove a trait from the card.
    /// </summary>
    public abstract class RemoveTraitActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveTraitActionCommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        public RemoveTraitActionCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, byte slot)
            : base(Action.REMOVE_TRAIT, onActionSucceeded, onActionFailed)
        {
            // The slot is stored as given. The byte type bounds it to 0–255, and it is not checked
            // against the card's slot count here.
            Slot = slot;
        }

        #endregion // Ctor

        #region Properties

        /// <summary>
        /// Gets the slot to remove.
        /// </summary>
        /// <value>
        /// The slot.
        /// </value>
        public byte Slot { get; private set; }

        #endregion Properties
    }
}
