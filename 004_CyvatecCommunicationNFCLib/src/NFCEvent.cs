namespace Cyvatec.Communication.NFC.Lib
{
    using Cyvatec.Communication.NFC.Lib.Event;

    /// <summary>
    /// Event that raised when a card is detected.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The <see cref="NewTagEventArgs"/> instance containing the event data.</param>
    public delegate void CardDetectedEventHandler(CardMonitor sender, NewTagEventArgs e);

    /// <summary>
    /// Event that raised when a card is lost.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The <see cref="RemovedTagEventArgs"/> instance containing the event data.</param>
    public delegate void CardLostEventHandler(CardMonitor sender, RemovedTagEventArgs e);

    /// <summary>
    /// Event that raised when a new card is detected.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The <see cref="NewTagEventArgs"/> instance containing the event data.</param>
    public delegate void NewCardDetectedEventHandler(NFCAdapter sender, NewTagEventArgs e);
}
