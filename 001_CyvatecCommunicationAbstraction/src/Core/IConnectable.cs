/*
 * Declares the contract for card operations: Action names each operation, CardError each failure
 * kind, and ICardTransmitter joins the receiving and sending interfaces with per-operation
 * commands. Each command returns void, so a call yields no result directly; outcomes are reported
 * through the declared events, whose argument types carry an Action and, on failure, a CardError.
 */
using System;
using Cyvatec.DataCore;
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.Abstraction.Event;

namespace Cyvatec.Communication.Abstraction.Core
{
    /// <summary>
    /// Members take implicit values from 0 (WRITE_NAME) to 32 (SET_FACTION) in declaration order,
    /// so inserting or reordering a member changes the number of every member after it.
    /// </summary>
    public enum Action
    {
        WRITE_NAME,
        READ_NAME,
        AUGMENT_EXP,
        READ_EXP,
        RESET_EXP,
        PERSO_CARD,
        FORMAT_CARD,
        WRITE_CARD,
        UPDATE_CARD,
        READ_CARD,
        WRITE_AUTH,
        READ_AUTH,
        READ_AND_PERSO,
        ACTIVE_SKIN,
        GET_SKINS,
        GET_RELICS,
        SET_SKIN,
        ADD_SKIN,
        REMOVE_RELIC,
        ADD_RELIC,
        READ_PASSIVE,
        WRITE_PASSIVE,
        WRITE_ACTIVE,
        REMOVE_TRAIT,
        GET_TRAITS,
        IS_SEALED,
        SEAL,
        UNSEAL,
        ADD_TRAIT,
        AUGMENT_LEVEL,
        GET_FACTION,
        GET_LEVEL,
        SET_FACTION
    }
}
namespace Cyvatec.Communication.Abstraction
{
    /// <summary>
    /// By implicit numbering ComPort is 0 and BT is 1; ICardProvider.ProviderType reports one of
    /// them.
    /// </summary>
    public enum ECardProviderType
    {
        ComPort,
        BT
    }
}
namespace Cyvatec.Communication.Abstraction.Core
{
    public interface ISender
    {
        void WriteCard();
        event EventHandler<WaitingCardEventArgs> WaitingCard;
        event EventHandler<UpdatedEventArgs> Updated;
        event EventHandler<UpdatingFailedEventArgs> UpdatingFailed;
        
    }
    

    public interface IReceiver
    {
        event EventHandler<ReceivingEventArgs> Received;
        event EventHandler<ReceivingFailedEventArgs> ReceivingFailed;
        bool Listening { get; set; }
    }

    /// <summary>
    /// Implicitly numbered 0 (FILE_VERSION) to 12 (SECURITY); the failure event arguments pair one
    /// of these with the Action that failed.
    /// </summary>
    public enum CardError
    {
        FILE_VERSION,
        CARD_LOST,
        INVALID_TAG,
        UNKNOWN,
        CONNECTION_FAILED,
        NULL_TAG,
        STRUCTURE_OUT_OF_DATE,
        STRUCTURE_ERROR,
        FILE_UNCOMPLETE,
        UNCERTIFIED,
        ALREADY_PERSO,
        BAD_REQUEST,
        SECURITY
    }
    public interface ICardProvider
    {
        string Name { get; }
        ECardProviderType ProviderType { get; }
    }

    /// <summary>
    /// Inherits the receive events and Listening flag from IReceiver, and WriteCard with the update
    /// events from ISender.
    /// </summary>
    public interface ICardTransmitter : IReceiver, ISender
    {
        void AutoInitialize();
        void Auth();
        void Format();
        void GetActiveSkin();
        void GetFaction();
        void SetFaction(int faction);
        void GetLevel();
        void GetRelics();
        void GetSkins();
        void GetTraits();
        void ReadExp();
        void ReadName();
        void ReadActive();
        void ReadPassive();
        void Release();
        void AddRelic(int edition, int id, byte slot);

        /// <summary>
        /// The default of true is compiled into each call site that omits the argument, so changing
        /// it reaches those callers only once they are recompiled.
        /// </summary>
        void AddSkin(int id, bool active = true);

        void AddTrait(int edition, int id, byte slot);

        void RemoveRelic(byte slot);

        void RemoveTrait(byte slot);

        void ResetExp();

        void SetActiveSkin(byte slot);

        void AugmentLevel();
        void ListeningOn();
        void ListeningOff();
        void Personnalize();
        void WriteActive(int talent);
        void WriteAuth();
        void WriteName(string name);
        void WritePassive(int talent);
        event EventHandler ProviderNotReady;
        event EventHandler<ProviderReadyEventArgs> ProviderReady;
        event EventHandler<NewCardEventArgs> CardDetected;
        event EventHandler<RemovedCardEventArgs> CardLost;
    }
}
