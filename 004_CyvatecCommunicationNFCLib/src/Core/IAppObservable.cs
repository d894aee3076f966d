using Cyvatec.Communication.NFC.Lib.Event;
using System;

namespace Cyvatec.Communication.NFC.Lib.Core
{
    /// <summary>
    /// <para>Gestion des évènements rsultants de l'exécution d'une action</para>
    /// </summary>
    public interface IAppObservable
    {
        /// <summary>
        /// Raised after any action of the app ends well; ActionFailed covers the opposite outcome.
        /// </summary>
        event EventHandler<ActionSucceedEventArgs> ActionSucceeded;
        event EventHandler<ActionFailedEventArgs> ActionFailed;
    }
}
