namespace Cyvatec.Communication.NFC.Lib.AppManager
{
    using Cyvatec.Communication.NFC.Lib.Core;

    /// <summary>
    /// Public App tagging decision on cards.
    /// </summary>
    public interface IPublicApp : IAppObservable
    {
        #region Methods

        /// <summary>
        /// Creates a new Reading command.
        /// </summary>
        /// <returns>A new reading command.</returns>
        IActionCommand Read();

        /// <summary>
        /// Creates a new ReadingPassive command.
        /// </summary>
        /// <returns>A new reading passive command.</returns>
        IActionCommand ReadPassive();

        /// <summary>
        /// Creates a new GetTraits command.
        /// </summary>
        /// <returns>A new get traits command.</returns>
        IActionCommand GetTraits();

        /// <summary>
        /// Creates a new ReadingName command.
        /// </summary>
        /// <returns>A new reading name command.</returns>
        IActionCommand ReadName();

        /// <summary>
        /// Creates a new ReadingExp command.
        /// </summary>
        /// <returns>A new reading exp command.</returns>
        IActionCommand ReadExp();

        /// <summary>
        /// Creates a new GetSkins command.
        /// </summary>
        /// <returns>A new get skins command.</returns>
        IActionCommand GetSkins();

        /// <summary>
        /// Creates a new GetActiveSkin command.
        /// </summary>
        /// <returns>A new get active skin command.</returns>
        IActionCommand GetActiveSkin();

        /// <summary>
        /// Creates a new GetRelic command.
        /// </summary>
        /// <returns>A new get relic command.</returns>
        IActionCommand GetRelics();

        /// <summary>
        /// Creates a new IsSealed command.
        /// </summary>
        /// <returns>A new is sealed command.</returns>
        IActionCommand IsSealed();

        /// <summary>
        /// Creates a new GetFaction command.
        /// </summary>
        /// <returns>A new get faction command.</returns>
        IActionCommand GetFaction();

        /// <summary>
        /// Creates a new GetLevel command.
        /// </summary>
        /// <returns>A new get level command.</returns>
        IActionCommand GetLevel();

        #endregion // Methods
    }

    /// <summary>
    /// Event raised when an action is being queued.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The queued action.</param>
    public delegate void ActionQueuedEventHandler(IAppsManager sender, IPendingAction e);
}
