namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.NFC.Lib.Core;
    using Cyvatec.Communication.NFC.Reader.Core;

    using System;
    using Action = Cyvatec.Communication.Abstraction.Core.Action;

    /// <summary>
    /// Base class of the card action commands.
    /// </summary>
    public abstract class AActionCommand : IActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="AActionCommand" /> class.
        /// </summary>
        /// <param name="cardAction">The action order.</param>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        protected AActionCommand(Action cardAction, OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed)
        {
            // Each subclass passes its own Action, so CardAction tells which command this is. The
            // private setters keep all three values fixed after construction.
            this.CardAction = cardAction;
            // The callbacks are not null-checked here. Execute implementations invoke them
            // directly and return nothing, so the result reaches callers only through them.
            this.OnActionSucceeded = onActionSucceeded;
            // The failure callback receives the action, the tag and a CardError describing the
            // cause.
            this.OnActionFailed = onActionFailed;
        }

        #endregion // Ctor

        #region Properties

        /// <summary>
        /// Gets the card action.
        /// </summary>
        /// <value>
        /// The card action.
        /// </value>
        public Action CardAction { get; private set; }

        /// <summary>
        /// Gets the callback function when an action succeeded.
        /// </summary>
        /// <value>
        /// The callback function.
        /// </value>
        public OnActionSucceededCallBack OnActionSucceeded { get; private set; }

        /// <summary>
        /// Gets the callback function when an action failed.
        /// </summary>
        /// <value>
        /// The callback function.
        /// </value>
        public OnActionFailedCallBack OnActionFailed { get; private set; }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="device">The <see cref="INFCDevice" /> that has detected a card.</param>
        /// <param name="tag">The card.</param>
        public abstract void Execute(INFCDevice device, ITag tag);

        /// <summary>
        /// Converts this object value to readable string.
        /// </summary>
        /// <returns>A readable version of this object.</returns>
        public abstract override string ToString();

        #endregion // Methods
    }
}
