namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Command to add a skin to the card.
    /// </summary>
    public abstract class AddSkinActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="AddSkinActionCommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        protected AddSkinActionCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, int id, bool active = true)
            : base(Action.ADD_SKIN, onActionSucceeded, onActionFailed)
        {
            // Id is stored unchecked, with any int value accepted.
            Id = id;
            // Active defaults to true, so callers that omit it ask for the new skin to be
            // equipped.
            Active = active;
        }

        #endregion // Ctor

        #region Properties

        /// <summary>
        /// Gets the skin.
        /// </summary>
        /// <value>
        /// The skin.
        /// </value>
        public int Id { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the skin must be equipped.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the new skin must be active; otherwise, <c>false</c>.
        /// </value>
        public bool Active { get; private set; }

        #endregion // Properties
    }
}
