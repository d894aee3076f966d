namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Command to set the faction of the card.
    /// </summary>
    public abstract class SetFactionActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="SetFactionActionCommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        /// <param name="faction">The faction.</param>
        protected SetFactionActionCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, int faction)
            : base(Action.SET_FACTION, onActionSucceeded, onActionFailed)
        {
            // The faction is stored unchecked, so any int, negative or zero included, reaches the
            // subclass as passed.
            Faction = faction;
        }

        #endregion // Ctor

        #region Properties

        /// <summary>
        /// Gets the faction to set on the card.
        /// </summary>
        /// <value>
        /// The faction.
        /// </value>
        public int Faction { get; private set; }

        #endregion // Properties
    }
}
