namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;
    using Cyvatec.Communication.NFC.Reader.Core;

    /// <summary>
    /// Command to add a relic to the card.
    /// </summary>
    public abstract class AddRelicActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="AddRelicActionCommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        protected AddRelicActionCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, int edition, int id, byte slot)
            : base(Action.ADD_RELIC, onActionSucceeded, onActionFailed)
        {
            // Edition, Id and Slot are stored as given, with no range check. The byte type bounds
            // Slot to 0–255 but not to the slots a card actually holds.
            Edition = edition;
            Id = id;
            Slot = slot;
        }

        #endregion // Ctor

        #region Properties

        /// <summary>
        /// Gets the edition.
        /// </summary>
        /// <value>
        /// The edition.
        /// </value>
        public int Edition { get; private set; }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; private set; }

        /// <summary>
        /// Gets the slot.
        /// </summary>
        /// <value>
        /// The slot.
        /// </value>
        public byte Slot { get; private set; }

        #endregion // Properties
    }
}
