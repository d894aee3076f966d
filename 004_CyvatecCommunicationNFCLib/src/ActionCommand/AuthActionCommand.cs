namespace Cyvatec.Communication.NFC.Lib.ActionCommand
{
    using Cyvatec.Communication.Abstraction.Core;
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Command to read the authentication data from the card.
    /// </summary>
    public abstract class AuthActionCommand : AActionCommand
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthActionCommand" /> class.
        /// </summary>
        /// <param name="onActionSucceeded">The on action succeed event.</param>
        /// <param name="onActionFailed">The on action failed event.</param>
        protected AuthActionCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed)
            : base(Action.READ_AUTH, onActionSucceeded, onActionFailed)
        {
        }

        #endregion // Ctor
    }
}
