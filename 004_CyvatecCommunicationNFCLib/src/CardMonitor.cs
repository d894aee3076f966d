using Cyvatec.Communication.NFC.Lib.Event;
using Cyvatec.Communication.NFC.Lib.TagType;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.NFC.Reader.Model;
using System;

namespace Cyvatec.Communication.NFC.Lib
{
    /// <summary>
    /// Wraps one INFCDevice. It turns raw detection into a typed ITag, remembers the current tag
    /// and relays detection and loss. Both handlers share one lock and raise events inside it, so a
    /// blocking subscriber holds up the other device event.
    /// </summary>
    public class CardMonitor
    {
		/// <summary>
		/// Device that will be used for communication
		/// </summary>
		public INFCDevice NfcDevice { get; private set; }

		/// <summary>
		/// Indicate if the monitor is listening for new card activity
		/// </summary>
		public bool Listening { get; private set; }

		/// <summary>
		/// The last tag connected
		/// </summary>
		public ITag TagConnected { get; private set; }

		/// <summary>
		/// Action raised when a new tag was detected
		/// </summary>
		public event CardDetectedEventHandler CardDetected;

		/// <summary>
		/// Action raised when the card have been removed
		/// </summary>
		public event CardLostEventHandler CardLost;

		/// <summary>
		/// Lock object to monitor the card connected behavior
		/// </summary>
		private object cardConnectedLock = new object();

		/// <summary>
		/// Create a new instance of the CardMonitor class in a specific NFC Device
		/// </summary>
		/// <param name="device">NFC Device</param>
		public CardMonitor(INFCDevice device)
        {
			NfcDevice = device;
            this.NfcDevice.CardDetected += NfcDevice_CardDetected;
            this.NfcDevice.CardLost += NfcDevice_CardLost;
        }

        /// <summary>
        /// Create a corresponding ITag object to the uid and the associated ITag type
        /// </summary>
        /// <param name="device">The device that has detected the tag</param>
        /// <param name="uid">The uid of the tag</param>
        /// <param name="tagType">The tag type</param>
        /// <returns>The ITag instance created</returns>
		private ITag CreateTag(INFCDevice device, byte[] uid, ETagTypes tagType)
		{
			// Only DESFire and Ultralight get a tag object. Any other type throws and is reported
			// as Unknown by the caller.
			switch (tagType)
			{
				case ETagTypes.DESFire:
					return new DESFire(uid);
				case ETagTypes.NTag:
					return new MfUltralight(uid);
				default:
					throw new UnknownTagTypeException();
			}
		}

		/// <summary>
		/// Stop monitoring the device and release it
		/// </summary>
		public void Dispose()
		{
			Listening = false;
			// Handlers are removed before Release so the device cannot call back while fields are
			// nulled. The monitor cannot be reused afterwards.
			this.NfcDevice.CardDetected -= NfcDevice_CardDetected;
			this.NfcDevice.CardLost -= NfcDevice_CardLost;
			this.NfcDevice.Release();
			this.NfcDevice = null;
			this.TagConnected = null;
		}
		
        #region Event handlers

        private void NfcDevice_CardDetected(INFCDevice sender, Reader.Event.CardDetectedEventArgs args)
        {
			lock (cardConnectedLock)
			{
				Listening = false;
				try
				{
					this.TagConnected = CreateTag(sender, args.Uid, args.TagType);
					CardDetected?.Invoke(this, new NewTagEventArgs(sender, this.TagConnected));
				}
				catch (UnknownTagTypeException)
				{
					// For an unknown type TagConnected keeps its previous value, and subscribers
					// receive only the type.
					CardDetected?.Invoke(this, new NewTagEventArgs(sender, ETagTypes.Unknown));
				}
			}
        }

        private void NfcDevice_CardLost(INFCDevice sender, Reader.Event.CardLostEventArgs args)
        {
			lock (cardConnectedLock)
			{
				if (this.TagConnected != null)
				{
					this.TagConnected = null;
				}
				// Raised even when no tag was recorded, for example after an unknown tag type.
				CardLost?.Invoke(this, new Event.RemovedTagEventArgs(args.Uid));
			}
        }

        #endregion


    }
}
