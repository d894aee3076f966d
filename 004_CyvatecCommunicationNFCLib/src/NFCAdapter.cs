using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Event;
using Cyvatec.Communication.NFC.Lib.Exceptions;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Event;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.NFC.Reader.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyvatec.Communication.NFC.Lib
{
	/// <summary>
	/// Process-wide adapter. It holds the connectors, tracks available readers, owns the
	/// CardMonitor of the one initialized reader and relays its card events.
	/// </summary>
	public class NFCAdapter
	{
		#region Singleton

		private static NFCAdapter instance;

		/// <summary>
		/// NFC Adapter instance
		/// </summary>
		public static NFCAdapter Instance
		{
			get
			{
				if(instance == null)
					instance = new NFCAdapter();
				return instance;
			}
		}

		#endregion

		/// <summary>
		/// Monitor for current NFC, listening card events and connecting to compatible cards.
		/// </summary>
		private CardMonitor Monitor { get; set; }

		/// <summary>
		/// Instance of connector needed to manage device for his type. <string key : [connectorName]/[DeviceName]>
		/// </summary>
		Dictionary<string, IDeviceConnector> Connectors { get; set; }

		/// <summary>
		/// Nfc device active and ready to detect cards.
		/// </summary>
		public bool IsReaderInitialized { get; private set; }

		/// <summary>
		/// Port name of the reader device. 
		/// </summary>
		public string ReaderInitialized { get; private set; }

		/// <summary>
		/// Currently active Nfc device.
		/// </summary>
		public INFCDevice ActiveNfcDevice
		{
			// Null until a reader has initialized, and again after Dispose.
			get { return Monitor == null ? null : Monitor.NfcDevice; }
		}

		/// <summary>
		/// Tag connected to the active Nfc device.
		/// </summary>
		public ITag TagConnected
		{
			get { return Monitor == null ? null : Monitor.TagConnected; }
		}

        /// <summary>
        /// Serializes setters, so the start or stop call on the device matches the value last
        /// written.
        /// </summary>
        private object listeningLock = new object();
        private bool listening = false;

		/// <summary>
		/// Define if the adapter need to listen for cards or not
		/// </summary>
		public bool Listening
        {
            get
            {
                return listening;
            }
            set
            {
                lock (listeningLock)
                {
                    listening = value;

                    // Polling is started or stopped only while no card is connected. With a card
                    // present only the flag changes.
                    if (value)
                    {
                        if (ActiveNfcDevice != null && !ActiveNfcDevice.IsCardConnected)
                        {
                            SubscribeForMessage();
                        }
                    }
                    else
                    {
                        if (ActiveNfcDevice != null && !ActiveNfcDevice.IsCardConnected)
                        {
                            StopSubscribingForMessage();
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Nfc readers available. Key : 'connectorName/ReaderID:portName' Value : 'readerID'
		/// </summary>
		public Dictionary<string, string> ReadersAvailable { get; private set; } = new Dictionary<string, string>();

		/// <summary>
		/// Default constructor, create an instance of the class.
		/// </summary>
		private NFCAdapter()
		{
			Connectors = new Dictionary<string, IDeviceConnector>();
		}

		#region Event

		/// <summary>
		/// Occurs when device are ready to recieve communication.
		/// </summary>
		public event EventHandler<DeviceReadyEventArgs> DeviceReady;

		/// <summary>
		/// Occurs when device are not ready.
		/// </summary>
		public event EventHandler<EventArgs> DeviceNotReady;
		
		/// <summary>
		/// Occurs when a Nfc card is detected.
		/// </summary>
		public event NewCardDetectedEventHandler CardDetected;

		/// <summary>
		/// Occurs when the Nfc card is lost from device.
		/// </summary>
		public event EventHandler<RemovedTagEventArgs> CardLost;

		#endregion

		#region Methods

		/// <summary>
		/// Add an NFC device connector to be looking on.
		/// </summary>
		/// <param name="connector">Connector that will list all NFC device present on system.</param>
		/// <returns>true on success, false if the connector could not be added.</returns>
		public bool AddConnector(IDeviceConnector connector)
		{
			try
            {
                // Dictionary.Add throws on a duplicate or null name, and a null connector throws
                // on ConnectorName. All three return false, and an existing connector is kept.
                Connectors.Add(connector.ConnectorName, connector);
			}
			catch {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Find all readers and add it to the ReadersAvailable list.
		/// </summary>
		public void FindAllReaders(ReadersFoundEventHandler readersFound, ReadersLostEventHandler readersLost)
		{
			if (Connectors == null)
				throw new NoConnectorException("Connector not setted");

            // An empty connector set passes the null check and simply finds nothing.
            foreach (IDeviceConnector connector in Connectors.Values)
            {
                // Handlers are added on every call, so calling this twice makes each connector
                // raise to them twice.
                connector.ReadersFound += readersFound;
                connector.ReaderLost += readersLost;
                connector.CheckAllDevicesPresence();
            }
		}

		/// <summary>
		/// Execute all necessary steps.
		/// </summary>
		public void AutoInitialize()
		{
			FindAllReaders(ReadersFoundAutoInitialize_Handler, ReadersLostAutoInitialize_Handler);
		}

        public void InitializeReader(string readerAddr)
        {
            if (Connectors == null)
                throw new NoConnectorException("Connector not setted");

			// Only the first slash splits connector from device. "usb/R1/A:COM3" gives connector
			// "usb" and device "R1/A:COM3". An unknown connector name throws KeyNotFoundException.
			string connectorName = readerAddr.Split('/')[0];
			string deviceName = string.Join("/", readerAddr.Split('/').Skip(1).ToArray());

            Connectors[connectorName].InitializeReader(deviceName, InitializeSucess_Handler, InitializeFailed_Handler);
        }

        /// <summary>
        /// Start initialising the first device available on the the system.
        /// </summary>
        private bool InitializeFirstReader()
        {
            // Returns false and does nothing when a reader is already initialized or none is
            // known. True only means initialization was started; the result arrives through
            // InitializeSucess_Handler or InitializeFailed_Handler.
            if (!IsReaderInitialized && ReadersAvailable.Count > 0)
            {
                if (Connectors == null)
                    throw new NoConnectorException("Connector not setted");

				// Dictionary order is not defined, so this is whichever entry the enumerator
				// yields first, not necessarily the earliest found.
				var first = ReadersAvailable.GetEnumerator();
				first.MoveNext();

				string connectorName = first.Current.Key.Split('/')[0];
				string deviceName = string.Join("/", first.Current.Key.Split('/').Skip(1).ToArray());

                Connectors[connectorName].InitializeReader(deviceName, InitializeSucess_Handler, InitializeFailed_Handler);

                return true;
            }
            else
            {
                return false;
            }
        }

		#region Tag / Connector Link Helper

		/// <summary>
		/// Find the device connector corresponding to the tag given in parameters.
		/// </summary>
		/// <param name="tag">Tag to get his connector.</param>
		/// <returns>Connector corresponding to the tag given in parameters.</returns>
		public INFCDevice FindTagDevice(ITag tag)
        {
			// Reference comparison, so a tag object from an earlier card throws even if the UID is
			// equal.
			if (this.TagConnected == tag && Monitor != null)
			{
				return Monitor.NfcDevice;
			}
			else
                throw new TagDeviceNotFoundException(tag);
        }


		/// <summary>
		/// Release the current NFC adapter and clear monitor object.
		/// </summary>
		
		public void Release()
		{
			// Does nothing when no reader is initialized, because Dispose dereferences Monitor.
			if (Monitor != null)
				Dispose();
		}

		#endregion

		#endregion

		#region Events Handlers

		/// <summary>
		/// Handle connector sent Device Lost occured with a connector set as auto init flag.
		/// </summary>
		/// <param name="sender">Connector that raised the event</param>
		/// <param name="args">Readers lost</param>
		private void ReadersLostAutoInitialize_Handler(IDeviceConnector sender, ReaderLostEventArgs args)
		{
            foreach (KeyValuePair<string,string> reader in args.ReadersLost)
            {
				// Keys are rebuilt in the form used when adding. Connector "usb", reader "R1" and
				// port "COM3" give "usb/R1:COM3". Removing an absent key does nothing.
				ReadersAvailable.Remove(ReaderURI(sender, reader.Value, reader.Key));
            }

            // ReaderInitialized holds a port name and ReadersLost is keyed by port, so the two
            // compare directly.
            if (ReaderInitialized != null && args.ReadersLost.ContainsKey(ReaderInitialized))
            {
				// The monitor is torn down first, so InitializeFirstReader sees
				// IsReaderInitialized false. DeviceNotReady fires only when no other reader is
				// known.
				Dispose();
				if(!InitializeFirstReader())
					DeviceNotReady?.Invoke(this, EventArgs.Empty);
            }
        }

        private void DisconnectEvents()
        {
            if (CardLost != null)
            {
                // GetInvocationList returns a copy, so removing handlers inside the loop does not
                // disturb the iteration.
                foreach (EventHandler<RemovedTagEventArgs> item in CardLost.GetInvocationList())
                {
                    CardLost -= item;
                }
            }

            if (CardDetected != null)
            {
                foreach (NewCardDetectedEventHandler item in CardDetected.GetInvocationList())
                {
                    CardDetected -= item;
                }
            }
        }

		/// <summary>
		/// Handle connector sent Device Lost occured with a simple default connector.
		/// </summary>
		/// <param name="sender">Connector that raised the event</param>
		/// <param name="args">Readers lost</param>
		private void ReadersLost_Handler(IDeviceConnector sender, ReaderLostEventArgs args)
		{
            foreach (KeyValuePair<string, string> reader in args.ReadersLost)
            {
				ReadersAvailable.Remove(ReaderURI(sender, reader.Value, reader.Key));
            }

            if(ReaderInitialized != null && args.ReadersLost.ContainsKey(ReaderInitialized))
            {
                this.IsReaderInitialized = false;
                ReaderInitialized = null;
				DeviceNotReady?.Invoke(this, EventArgs.Empty);
            }
		}

		private string ReaderURI(IDeviceConnector connector, string device, string address)
		{
			// Same format as the inline key built in ReadersFoundAutoInitialize_Handler; both must
			// change together or removals stop matching.
			return connector.ConnectorName + "/" + device + ":" + address;
		}

		private string ReaderURI(IDeviceConnector connector, INFCDevice device, string address)
		{
			return ReaderURI(connector, device.Name, address);
		}

		/// <summary>
		/// Handle connector sent Device found occured with a connector set as auto init flag.
		/// </summary>
		/// <param name="args">Readers found (port name, reader name)</param>
		private void ReadersFoundAutoInitialize_Handler(IDeviceConnector sender, ReadersFoundEventArgs args)
		{
			// A non-empty report always tries to start the first reader. An empty one raises
			// DeviceNotReady only while no reader is initialized.
			if (args.Readers.Count > 0)
			{
                foreach (KeyValuePair<string, string> item in args.Readers)
                {
					// A reader and port reported again before being removed keep their one entry.
					ReadersAvailable[sender.ConnectorName + "/" + item.Value + ":" + item.Key] = item.Value;
                }

                InitializeFirstReader();
            }
			else if(!this.IsReaderInitialized)
			{
				DeviceNotReady?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Handle when the initialization of a device fail
		/// </summary>
		/// <param name="sender">The device that can't be initialized</param>
		/// <param name="args">No data here are sent</param>
		private void InitializeFailed_Handler(INFCDevice sender, InitializeFailedEventArgs args)
		{
			// Both handlers are detached on either outcome, so each initialization attempt reports
			// once.
			sender.InitializeSucceeded -= InitializeSucess_Handler;
			sender.InitializeFailed -= InitializeFailed_Handler;
			DeviceNotReady?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Handle when the initialization of a device was successfull
		/// </summary>
		/// <param name="sender">The device initialized</param>
		/// <param name="args">Contain the name of the port that has initialize (available in ActiveConnector property)</param>
		private void InitializeSucess_Handler(INFCDevice sender, InitializeSuccessEventArgs args)
		{
			sender.InitializeSucceeded -= InitializeSucess_Handler;
			sender.InitializeFailed -= InitializeFailed_Handler;

			// The monitor must exist before IsReaderInitialized turns true, since ActiveNfcDevice
			// and TagConnected read through it.
			Monitor = new CardMonitor(sender);
			Monitor.CardDetected += Monitor_CardDetected;
			Monitor.CardLost += Monitor_CardLost;

			this.IsReaderInitialized = true;
			// This is a port name, matched against ReadersLost keys when readers disappear.
			this.ReaderInitialized = args.PortName;

			DeviceReady?.Invoke(this, new DeviceReadyEventArgs(sender));
		}

		/// <summary>
		/// Handle event lost from card monitor.
		/// </summary>
		/// <param name="sender">Card Mointor triggering event</param>
		/// <param name="e">Card removed NFC data</param>
		private void Monitor_CardLost(object sender, RemovedTagEventArgs e)
		{
			// The field is set directly, so StopListening is not called. The next Listening = true
			// restarts polling because no card is connected then.
			listening = false;
			CardLost?.Invoke(this, e);
		}

		/// <summary>
		/// Handle event detected from card monitor.
		/// </summary>
		/// <param name="sender">Card Mointor triggering event</param>
		/// <param name="e">New card NFC data</param>
		private void Monitor_CardDetected(CardMonitor sender, NewTagEventArgs e)
		{
			CardDetected?.Invoke(this, e);
		}

		#endregion

		#region Device Actions

		private void Dispose()
        {
            IsReaderInitialized = false;
            ReaderInitialized = null;
            // Unhooks before Monitor.Dispose so no device event reaches this adapter during
            // release. Throws NullReferenceException when no monitor exists.
            this.Monitor.CardDetected -= Monitor_CardDetected;
			this.Monitor.CardLost -= Monitor_CardLost;
			this.Monitor.Dispose();
			this.Monitor = null;
        }

		/// <summary>
		/// Subscribe for message on device connector.
		/// </summary>
		private void SubscribeForMessage()
		{
			ActiveNfcDevice?.StartListening();
		}

		/// <summary>
		/// Stop subscribing for messages on device connector.
		/// </summary>
		private void StopSubscribingForMessage()
		{
			ActiveNfcDevice?.StopListening();
		}

		#endregion
	}
}
