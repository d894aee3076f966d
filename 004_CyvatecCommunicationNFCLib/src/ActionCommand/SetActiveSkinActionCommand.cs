namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Command to select the active skin of the card.
    /// </summary>
    public abstract class SetActiveSkinActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="SetActiveSkinActionCommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        protected SetActiveSkinActionCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, byte id)
            : base(Action.SET_SKIN, onActionSucceeded, onActionFailed)
        {
            // Id is a byte, so this command can select only skin ids 0–255, while AddSkin takes an
            // int id.
            Id = id;
        }

        #endregion // Ctor

        #region Properties

        /// <summary>
        /// Gets the skin identifier.
        /// </summary>
        /// <value>
        /// The skin identifier.
        /// </value>
        public byte Id { get; private set; }

        #endregion // Properties
    }
}
