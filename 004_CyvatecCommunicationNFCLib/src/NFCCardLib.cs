/*
 * Exposes NFC card operations through ICardTransmitter by joining an NFCAdapter with an
 * AppsManager. When the manager queues an action, it becomes the single pending action, the
 * adapter starts listening and WaitingCard is raised. A card detected by the adapter runs that
 * pending action against the reader and the adapter's connected tag. The manager's success and
 * failure reports are mapped by action kind to Updated/UpdatingFailed or Received/ReceivingFailed.
 * Removing the card raises CardLost and clears the pending action, making room for the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvatec.Communication.NFC.Lib.Exceptions;
using Cyvatec.Communication.NFC.Lib.TagType;
using Cyvatec.Communication.NFC.Lib.Event;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.NFC.Reader.Model;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Lib.AppManager;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.AppManager.TagsApp;
using Cyvatec.Communication.Security.Core;
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.Abstraction.Event;

namespace Cyvatec.Communication.NFC.Lib
{
	public class NFCCardLib : ICardTransmitter
	{

		public NFCAdapter Adapter { get; private set; }

		public AppsManager ApplicationsManager { get; private set; }

		/// <summary>
		/// Security objects keyed by tag type. The default securized app is built from this
		/// dictionary, so it must be set before InitializeAppsManager runs.
		/// </summary>
		public Dictionary<ETagTypes, ISecurity> Securities { get; set; }

		/// <summary>
		/// Holds at most one action waiting for a card. Null means nothing is pending and a new
		/// action can be subscribed.
		/// </summary>
		private IPendingAction PendingAction { get; set; }

		#region Event Handlers

		/// <summary>
		/// Write-type actions are routed to UpdatingFailed and read-type actions to
		/// ReceivingFailed. READ_AUTH and READ_AND_PERSO fall in the update group. An action listed
		/// in neither group raises nothing.
		/// </summary>
		private void AppsActionFailed_Handler(object sender, ActionFailedEventArgs e)
		{
			switch (e.Action)
			{
				case Abstraction.Core.Action.WRITE_NAME:
				case Abstraction.Core.Action.AUGMENT_EXP:
				case Abstraction.Core.Action.RESET_EXP:
				case Abstraction.Core.Action.PERSO_CARD:
				case Abstraction.Core.Action.FORMAT_CARD:
				case Abstraction.Core.Action.WRITE_CARD:
				case Abstraction.Core.Action.UPDATE_CARD:
				case Abstraction.Core.Action.WRITE_AUTH:
				case Abstraction.Core.Action.READ_AUTH:
				case Abstraction.Core.Action.READ_AND_PERSO:
				case Abstraction.Core.Action.SET_SKIN:
				case Abstraction.Core.Action.ADD_SKIN:
				case Abstraction.Core.Action.REMOVE_RELIC:
				case Abstraction.Core.Action.ADD_RELIC:
				case Abstraction.Core.Action.WRITE_PASSIVE:
				case Abstraction.Core.Action.WRITE_ACTIVE:
				case Abstraction.Core.Action.REMOVE_TRAIT:
				case Abstraction.Core.Action.SEAL:
				case Abstraction.Core.Action.UNSEAL:
				case Abstraction.Core.Action.ADD_TRAIT:
				case Abstraction.Core.Action.AUGMENT_LEVEL:
				case Abstraction.Core.Action.SET_FACTION:
                    UpdatingFailed?.Invoke(this, new Abstraction.Event.UpdatingFailedEventArgs(e.Action, e.Error));
					break;
				case Abstraction.Core.Action.READ_NAME:
				case Abstraction.Core.Action.READ_EXP:
				case Abstraction.Core.Action.READ_CARD:
				case Abstraction.Core.Action.ACTIVE_SKIN:
				case Abstraction.Core.Action.GET_SKINS:
				case Abstraction.Core.Action.GET_RELICS:
				case Abstraction.Core.Action.READ_PASSIVE:
				case Abstraction.Core.Action.GET_TRAITS:
				case Abstraction.Core.Action.IS_SEALED:
				case Abstraction.Core.Action.GET_FACTION:
				case Abstraction.Core.Action.GET_LEVEL:
					ReceivingFailed?.Invoke(this, new Abstraction.Event.ReceivingFailedEventArgs(e.Action, e.Error));
					break;
			}
		}

		/// <summary>
		/// Uses the same grouping as the failure handler. Updated is raised with the manager as
		/// sender, while Received is raised with this instance as sender.
		/// </summary>
		private void AppsActionSucceeded_Handler(object sender, ActionSucceedEventArgs e)
		{
			switch (e.Action)
			{
				case Abstraction.Core.Action.WRITE_NAME:
				case Abstraction.Core.Action.AUGMENT_EXP:
				case Abstraction.Core.Action.RESET_EXP:
				case Abstraction.Core.Action.PERSO_CARD:
				case Abstraction.Core.Action.FORMAT_CARD:
				case Abstraction.Core.Action.WRITE_CARD:
				case Abstraction.Core.Action.UPDATE_CARD:
				case Abstraction.Core.Action.WRITE_AUTH:
				case Abstraction.Core.Action.READ_AUTH:
				case Abstraction.Core.Action.READ_AND_PERSO:
				case Abstraction.Core.Action.SET_SKIN:
				case Abstraction.Core.Action.ADD_SKIN:
				case Abstraction.Core.Action.REMOVE_RELIC:
				case Abstraction.Core.Action.ADD_RELIC:
				case Abstraction.Core.Action.WRITE_PASSIVE:
				case Abstraction.Core.Action.WRITE_ACTIVE:
				case Abstraction.Core.Action.REMOVE_TRAIT:
				case Abstraction.Core.Action.SEAL:
				case Abstraction.Core.Action.UNSEAL:
				case Abstraction.Core.Action.ADD_TRAIT:
				case Abstraction.Core.Action.AUGMENT_LEVEL:
				case Abstraction.Core.Action.SET_FACTION:
                    Updated?.Invoke(sender, new Abstraction.Event.UpdatedEventArgs(e.Action));
					break;
				case Abstraction.Core.Action.READ_NAME:
				case Abstraction.Core.Action.READ_EXP:
				case Abstraction.Core.Action.READ_CARD:
				case Abstraction.Core.Action.ACTIVE_SKIN:
				case Abstraction.Core.Action.GET_SKINS:
				case Abstraction.Core.Action.GET_RELICS:
				case Abstraction.Core.Action.READ_PASSIVE:
				case Abstraction.Core.Action.GET_TRAITS:
				case Abstraction.Core.Action.IS_SEALED:
				case Abstraction.Core.Action.GET_FACTION:
				case Abstraction.Core.Action.GET_LEVEL:
					// The tag payload is wrapped in a TLV and sent together with the tag's uid and
					// the action, so receivers get the read data directly.
					Received?.Invoke(this, new Abstraction.Event.ReceivingEventArgs(new Cyvatec.Serializer.TLV.TLV(e.Tag.Payload), e.Tag.Uid, e.Action));
					break;
			}
		}

		/// <summary>
		/// A queued action is ignored when another one is already pending. In that case listening
		/// stays unchanged and WaitingCard is not raised.
		/// </summary>
		private void AppsActionQueued_Handler(IAppsManager sender, IPendingAction args)
		{
			if (SubscribePendingAction(args))
			{
				// NFCAdapter starts listening on the active device only when it has one and no
				// card is connected.
				this.Adapter.Listening = true;
				WaitingCard?.Invoke(this, new Abstraction.Event.WaitingCardEventArgs(args.ActionName));
			}
		}

		/// <summary>
		/// Listeners are told about the removal first, and then whatever action is pending is
		/// dropped.
		/// </summary>
		private void CardLost_Handler(object sender, RemovedTagEventArgs e)
		{
			CardLost?.Invoke(this, new RemovedCardEventArgs());
			UnsubscribePendingAction();
		}

		/// <summary>
		/// The pending action is not cleared after it runs. It stays set until the card is lost or
		/// it is unsubscribed explicitly.
		/// </summary>
		private void CardDetected_Handler(NFCAdapter sender, NewTagEventArgs e)
		{
			CardDetected?.Invoke(this, new NewCardEventArgs(e.Reader.Name));
			if(PendingAction != null)
			{
				// Passes the adapter's current tag, not a tag taken from the event arguments.
				PendingAction.Execute(e.Reader, sender.TagConnected);
			}
		}

		#endregion

		/// <summary>
		/// Default constructor for NFCCardLib
		/// </summary>
		/// <param name="adapter">Nfc adapter used for communication</param>
		private NFCCardLib(NFCAdapter adapter)
		{
			// The adapter subscriptions below are made only in this constructor, and both public
			// constructors chain to it.
			this.Adapter = adapter;

			// These subscriptions are made only here.
			this.Adapter.CardDetected += CardDetected_Handler;
			this.Adapter.CardLost += CardLost_Handler;
			// The adapter's ready and not-ready events are forwarded with this instance as sender,
			// and the ready event keeps the device.
			this.Adapter.DeviceReady += (s, e) => ProviderReady?.Invoke(this, new ProviderReadyEventArgs(e.Device));
			this.Adapter.DeviceNotReady += (s, e) => ProviderNotReady?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Instantiate a new NFCCardLib
		/// </summary>
		/// <param name="adapter">NFCAdapter initialized and ready</param>
		public NFCCardLib(NFCAdapter adapter, Dictionary<ETagTypes, ISecurity> securities) : this(adapter)
		{
			// Must be assigned before InitializeAppsManager, because the default securized app is
			// created from Securities.
			this.Securities = securities;
			InitializeAppsManager();
		}

		/// <summary>
		/// Instantiate a new NFCCardLib
		/// </summary>
		/// <param name="adapter">NFCAdapter initialized and ready</param>
		public NFCCardLib(NFCAdapter adapter, Dictionary<ETagTypes, ISecurity> securities, IPublicApp publicApp, ISecurizedApp securizedApp) : this(adapter)
		{
			// The supplied apps are used as given; Securities is stored here but not passed to
			// them.
			this.Securities = securities;
			InitializeAppsManager(publicApp, securizedApp);
		}

		/// <summary>
		/// Instantiate all the boilerplate necessary to an NFCCardLib with all default value
		/// </summary>
		private void InitializeAppsManager()
		{
			// Default apps: a securized app built on the adapter and Securities, plus a public
			// app.
			ISecurizedApp securizedApp = new TagSecurizedApp(this.Adapter, this.Securities);
            IPublicApp publicApp = new TagPublicApp();
			InitializeAppsManager(publicApp, securizedApp);
		}

		/// <summary>
		/// Initialize AppsManager and register to its events.
		/// </summary>
		/// <param name="publicApp">public (read-only) application.</param>
		/// <param name="securizedApp">Securized (read-write) application</param>
		private void InitializeAppsManager(IPublicApp publicApp, ISecurizedApp securizedApp)
		{
			// Each call creates a new manager and subscribes this instance to its three events.
			this.ApplicationsManager = new AppsManager(this.Adapter, publicApp, securizedApp);
			this.ApplicationsManager.ActionSucceeded += AppsActionSucceeded_Handler;
			this.ApplicationsManager.ActionFailed += AppsActionFailed_Handler;
			this.ApplicationsManager.ActionQueued += AppsActionQueued_Handler;
		}

		#region Events

		/// <summary>
		/// Called when an action is ready to be executed.
		/// </summary>
		public event EventHandler<Abstraction.Event.WaitingCardEventArgs> WaitingCard;

		/// <summary>
		/// Called when executed action succeed and need to return data from card.
		/// </summary>
		public event EventHandler<Abstraction.Event.ReceivingEventArgs> Received;

		/// <summary>
		/// Called when receiving data failed.
		/// </summary>
		public event EventHandler<Abstraction.Event.ReceivingFailedEventArgs> ReceivingFailed;
		
		/// <summary>
		/// Called when updating action start succeeding.
		/// </summary>
		public event EventHandler<Abstraction.Event.UpdatedEventArgs> Updated;

		/// <summary>
		/// Called when update unfortunatly failed. Check error content for more informations about this error.
		/// </summary>
		public event EventHandler<Abstraction.Event.UpdatingFailedEventArgs> UpdatingFailed;

		public event EventHandler ProviderNotReady;

		public event EventHandler<ProviderReadyEventArgs> ProviderReady;

		public event EventHandler<NewCardEventArgs> CardDetected;

		public event EventHandler<RemovedCardEventArgs> CardLost;

		#endregion

		/// <summary>
		/// Subscribes an action as the pending action. Can be use only when there is no other action pending.
		/// </summary>
		/// <param name="pendingAction">The instantiated action to be queued.</param>
		/// <returns>True on success, false when pending action is not null.</returns>
		public bool SubscribePendingAction(IPendingAction pendingAction)
		{
			// First come wins: while an action is pending, a later one is refused and the current
			// one is not replaced.
			if (this.PendingAction == null)
			{
				this.PendingAction = pendingAction;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Clears whatever action is pending, because the comparison with PendingAction always
		/// matches.
		/// </summary>
		public void UnsubscribePendingAction()
		{
			UnsubscribePendingAction(this.PendingAction);
		}

		/// <summary>
		/// Unsubscribes a pending action to monitor nfc card and cancel execution.
		/// </summary>
		/// <param name="pendingAction">Pending action to unsubscribe</param>
		/// <returns>True on success, false if no action is pending or not the same</returns>
		public bool UnsubscribePendingAction(IPendingAction pendingAction)
		{
			// Uses reference comparison. A null argument while nothing is pending returns false.
			if (pendingAction == this.PendingAction && this.PendingAction != null)
			{
				this.PendingAction = null;
				return true;
			}
			else
				return false;
		}

		#region ICardTransmitter

		/// <summary>
		/// Reads and writes go straight to the adapter, including its start and stop behaviour
		/// toward the device.
		/// </summary>
		public bool Listening { get => Adapter.Listening; set => Adapter.Listening = value; }

		/// <summary>
		/// The adapter searches every connector and starts the first reader it finds. Readiness
		/// comes back through ProviderReady or ProviderNotReady.
		/// </summary>
		public void AutoInitialize() => Adapter.AutoInitialize();
		/// <summary>
		/// Does nothing when the adapter has no initialized reader.
		/// </summary>
		public void Release() => Adapter.Release();
		public void ListeningOn() => Adapter.Listening = true;
		public void ListeningOff() => Adapter.Listening = false;

		/// <summary>
		/// The card operations below forward to ApplicationsManager. This class reports their
		/// outcomes only through the ActionQueued, ActionSucceeded and ActionFailed handlers above.
		/// </summary>
		public void Auth() => ApplicationsManager.Auth();
		public void Format() => ApplicationsManager.Format();
		public void GetActiveSkin() => ApplicationsManager.GetActiveSkin();
		public void GetFaction() => ApplicationsManager.GetFaction();
		public void SetFaction(int faction) => ApplicationsManager.SetFaction(faction);
		public void GetLevel() => ApplicationsManager.GetLevel();
		public void GetRelics() => ApplicationsManager.GetRelics();
		public void GetSkins() => ApplicationsManager.GetSkins();
		public void GetTraits() => ApplicationsManager.GetTraits();
		public void ReadExp() => ApplicationsManager.ReadExp();
		public void ReadName() => ApplicationsManager.ReadName();
		/// <summary>
		/// ReadActive forwards to the manager's Read method.
		/// </summary>
		public void ReadActive() => ApplicationsManager.Read();
		public void ReadPassive() => ApplicationsManager.ReadPassive();
		public void AddRelic(int edition, int id, byte slot) => ApplicationsManager.AddRelic(edition, id, slot);
		public void AddSkin(int id, bool active = true) => ApplicationsManager.AddSkin(id, active);
		public void AddTrait(int edition, int id, byte slot) => ApplicationsManager.AddTrait(edition, id, slot);
		public void RemoveRelic(byte slot) => ApplicationsManager.RemoveRelic(slot);
		public void RemoveTrait(byte slot) => ApplicationsManager.RemoveTrait(slot);
		public void ResetExp() => ApplicationsManager.ResetExp();
		public void SetActiveSkin(byte slot) => ApplicationsManager.SetActiveSkin(slot);
		public void AugmentLevel() => ApplicationsManager.AugmentLevel();
		public void Personnalize() => ApplicationsManager.Personnalize();
		public void WriteActive(int talent) => ApplicationsManager.WriteActive(talent);
		public void WriteAuth() => ApplicationsManager.WriteAuth();
		public void WriteName(string name) => ApplicationsManager.WriteName(name);
		public void WritePassive(int talent) => ApplicationsManager.WritePassive(talent);
		public void WriteCard() => ApplicationsManager.WriteCard();

		#endregion

	}
}
