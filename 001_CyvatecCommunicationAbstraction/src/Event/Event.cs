/*
 * Defines the payloads for the card and provider events declared by the communication interfaces.
 * Each class sets its properties only in its constructor and has no public setters, so handlers
 * see what the raiser passed. The alias makes Action mean the card-operation enum, since importing
 * both System and Core would otherwise make the name ambiguous with System.Action.
 */
using Cyvatec.Communication.Abstraction.Core;

using Cyvatec.DataCore;
using System;

using Cyvatec.Communication.Abstraction;


using Action = Cyvatec.Communication.Abstraction.Core.Action;

namespace Cyvatec.Communication.Abstraction.Event
{
    /// <summary>
    /// Carries no data, so subscribers to CardLost learn only that the event happened.
    /// </summary>
    public class RemovedCardEventArgs : EventArgs
    {
        public RemovedCardEventArgs()
        {
        }
    }
    #region Card Exchange event

    public class ReceivingEventArgs : EventArgs
    {
        /// <summary>
        /// Because reader defaults to null, Reader is null whenever the raiser does not name one.
        /// </summary>
        public ReceivingEventArgs(Cyvatec.DataCore.ISerializable rawData, byte[] uid, Action action, string reader=null)
        {
            this.RawData = rawData;
            // The array reference is stored as given, not copied, so later changes to the caller's
            // array show through Uid.
            this.Uid = uid;
            this.Action = action; 
            this.Reader = reader; 
        }

        public string Reader { get; }

        public ISerializable RawData { get; private set; }

        public byte[] Uid { get; private set; }

        public Action Action { get; private set; }
    }

    public class ReceivingFailedEventArgs : EventArgs
    {
        /// <summary>
        /// Same shape as UpdatingFailedEventArgs; this one goes with IReceiver.ReceivingFailed, the
        /// other with ISender.UpdatingFailed.
        /// </summary>
        public ReceivingFailedEventArgs(Action cardAction, CardError error)
        {
            this.CardAction = cardAction;
            this.Error = error;
        }

        public Action CardAction { get; private set; }

        public CardError Error { get; private set; }
    }

    public class WaitingCardEventArgs : EventArgs
    {
        public Action PendingAction { get; private set; }
        public WaitingCardEventArgs(Action pendingAction)
        {
            this.PendingAction = pendingAction;
        }
    }

    public class UpdatedEventArgs : EventArgs
    {
        public Action UpdatedAction { get; private set; }

        public UpdatedEventArgs(Action action)
        {
            this.UpdatedAction = action;
        }
    }

    public class UpdatingFailedEventArgs : EventArgs
    {
        public UpdatingFailedEventArgs(Action cardAction, CardError error)
        {
            this.CardAction = cardAction;
            this.Error = error;
        }

        public Action CardAction { get; private set; }

        public CardError Error { get; private set; }
    }
    #endregion

    #region NewCardEvent

    public class NewCardEventArgs : EventArgs
    {
        public NewCardEventArgs(string readerName)
        {
            this.ReaderName = readerName;
        }
        public string ReaderName { get;  }
    }

    #endregion

    #region CardProviders Event

    public class ProviderReadyEventArgs : EventArgs
    {
        /// <summary>
        /// Keeps only provider.Name, not the provider or its type; a null provider throws
        /// NullReferenceException here.
        /// </summary>
        public ProviderReadyEventArgs(ICardProvider provider)
        {
            CardProviderName = provider.Name;
        }
        public ProviderReadyEventArgs(string providerName)
        {
            CardProviderName = providerName;
        }

        public string CardProviderName { get; private set; }
    }

    #endregion
}
