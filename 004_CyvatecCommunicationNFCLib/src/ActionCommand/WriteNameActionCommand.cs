namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Command to write the name on the card.
    /// </summary>
    public abstract class WriteNameActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="WriteNameActionCommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        protected WriteNameActionCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed, string name)
            : base(Action.WRITE_NAME, onActionSucceeded, onActionFailed)
        {
            // The name is stored as given. Null and empty are accepted, and no length limit or
            // encoding is applied here.
            Name = name;
        }

        #endregion // Ctor

        #region Properties

        /// <summary>
        /// Gets the Name.
        /// </summary>
        /// <value>
        /// The Name.
        /// </value>
        public string Name { get; private set; }

        #endregion // Properties
    }
}
