/*
 * A Java thread that searches for a Bluetooth peer and opens an insecure RFCOMM socket to the
 * given service UUID. On success it raises ConnectionEstablished with a Connection built from the
 * socket and its streams. StartDiscovery sets IsScanning and starts the thread; Run then tries
 * every bonded device, pass after pass, until one connects or IsScanning is cleared. A successful
 * TryConnect calls StopDiscovery, which clears IsScanning and stops either the LE scan or classic
 * discovery, based on hasBluetoothLe and the SDK level. LE scan callbacks hand each reported
 * device to TryConnect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.OS;
using Android.Util;
using Java.Lang;
using Java.Util;
using Vallavex.Mobile.Droid.Services.Connection;
using static Android.Bluetooth.BluetoothAdapter;
using IJavaObject = Android.Runtime.IJavaObject;

namespace Vallavex.Mobile.Droid.Services.Bluetooth
{
    internal class DiscoverThread : global::Java.Lang.Thread, IDiscoverer
    {
        /// <summary>
        /// Fixed at construction; decides which scan callback exists and how StopDiscovery stops
        /// searching.
        /// </summary>
        private readonly bool hasBluetoothLe;
        /// <summary>
        /// Only one of the two callbacks is created, chosen by SDK level; the other stays null.
        /// </summary>
        private Api21BleScanCallback api21ScanCallback;
        private Api18BleScanCallback api18ScanCallback;
        private BluetoothAdapter bluetoothAdapter;
        /// <summary>
        /// Reassigned by every TryConnect call; after a success it is the socket wrapped by the
        /// raised Connection.
        /// </summary>
        private BluetoothSocket bluetoothSocket;
        private UUID uuid;
        public event EventHandler<Connection.Connection> ConnectionEstablished;

        public bool IsScanning { get; set; }
        public string TAG => "BluetoothDiscoverer";

        public DiscoverThread(BluetoothAdapter bluetoothAdapter, UUID uuid, bool hasBluetoothLe)
        {
            this.bluetoothAdapter = bluetoothAdapter;
            this.uuid = uuid;
            this.hasBluetoothLe = hasBluetoothLe;

            if (hasBluetoothLe)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    api21ScanCallback = new Api21BleScanCallback(this);
                }
                else
                {
                    api18ScanCallback = new Api18BleScanCallback(this);
                }
            }
        }

        public override void Run()
        {
            base.Run();

            try
            {
                Log.Info(TAG, $"Running");

                // IsScanning is checked only between passes, so a pass that has begun finishes its
                // connect attempts first.
                while (IsScanning)
                {
                    foreach (var device in this.bluetoothAdapter.BondedDevices)
                    {
                        if (TryConnect(device))
                        {
                            Log.Info(TAG, $"Stopped");
                            // Returns without clearing IsScanning here, because the successful
                            // TryConnect already called StopDiscovery.
                            return;
                        }
                    }
                }
            }
            catch (Java.Lang.Exception ex)
            {
                // Any exception ends Run, and with it the bonded-device retries; the only trace is
                // this log line.
                Log.Error(TAG, $"Error while trying to connect: {ex}");
            }
            catch (System.Exception ex)
            {
                Log.Error(TAG, $"Error while trying to connect: {ex}");
            }
        }

        public void StartDiscovery()
        {
            // Set before Start so the loop in Run sees true on its first check. A Java thread can
            // be started only once, so this works once per instance.
            IsScanning = true;
            Start();
        }

        private void StartScanningNew(UUID[] serviceUuids)
        {
            // A null or empty array leaves filters null, and StartScan then receives no filters.
            var hasUuid = serviceUuids == null ? false : serviceUuids.Any();

            List<Android.Bluetooth.LE.ScanFilter> filters = null;

            if (hasUuid)
            {
                filters = new List<Android.Bluetooth.LE.ScanFilter>();

                foreach (var uuid in serviceUuids)
                {
                    var builder = new Android.Bluetooth.LE.ScanFilter.Builder();
                    // The Java UUID is converted to a ParcelUuid through its string form.
                    builder.SetServiceUuid(Android.OS.ParcelUuid.FromString(uuid.ToString()));
                    filters.Add(builder.Build());
                }
            }

            var settingsBuilder = new Android.Bluetooth.LE.ScanSettings.Builder();

            // A null scanner means no scan starts, and nothing reports this to the caller.
            if (bluetoothAdapter.BluetoothLeScanner != null)
            {
                bluetoothAdapter.BluetoothLeScanner.StartScan(filters, settingsBuilder.Build(), api21ScanCallback);
            }
        }

        private void StartScanningOld(UUID[] uuids)
        {
            bluetoothAdapter.StartLeScan(uuids, api18ScanCallback);
        }

        public void StopDiscovery()
        {
            IsScanning = false;

            // Uses the same SDK test as the constructor, so it stops through whichever callback
            // was created.
            if (hasBluetoothLe)
            {
                if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                {
                    bluetoothAdapter.StopLeScan(api18ScanCallback);
                }
                else
                {
                    bluetoothAdapter.BluetoothLeScanner?.StopScan(api21ScanCallback);
                }
            }
            else
            {
                bluetoothAdapter.CancelDiscovery();
            }
        }

        public bool TryConnect(object connectionInfo)
        {
            try
            {
                // A value that is not a BluetoothDevice throws InvalidCastException, which the
                // Java exception handler below does not catch.
                var device = (BluetoothDevice)connectionInfo;

                Log.Info(TAG, "Try to connect to: " + device.Name);
                bluetoothSocket = device.CreateInsecureRfcommSocketToServiceRecord(uuid);
                // Connect blocks until the socket connects or throws.
                bluetoothSocket.Connect();

                if (bluetoothSocket != null && bluetoothSocket.IsConnected)
                {
                    Log.Info(TAG, $"Socket connected");
                    ConnectionEstablished?.Invoke(this, new Connection.Connection(bluetoothSocket, bluetoothSocket.InputStream, bluetoothSocket.OutputStream));

                    // Checked first so that a callback arriving after scanning has already stopped
                    // does not stop it again.
                    if (IsScanning)
                        StopDiscovery();

                    return true;
                }
            }
            catch (Java.Lang.Exception ex)
            {
                // Java exceptions may carry a null Message, in which case nothing is logged.
                if (ex.Message != null)
                    Log.Error(TAG, ex.Message);
                // A socket that did not connect is closed before the next attempt makes another.
                bluetoothSocket?.Close();
            }

            // False covers both a thrown Java exception and a socket that is not connected after
            // Connect.
            return false;
        }

        public class Api21BleScanCallback : ScanCallback
        {
            private DiscoverThread discoverThread;

            public Api21BleScanCallback(DiscoverThread discoverThread)
            {
                this.discoverThread = discoverThread;
            }

            public override void OnScanResult(Android.Bluetooth.LE.ScanCallbackType callbackType, Android.Bluetooth.LE.ScanResult result)
            {
                base.OnScanResult(callbackType, result);
                // The result is ignored; a success is reported through ConnectionEstablished and
                // ends the scan in TryConnect.
                discoverThread.TryConnect(result.Device);
            }
        }

        public class Api18BleScanCallback : global::Java.Lang.Object, ILeScanCallback
        {
            private DiscoverThread discoverThread;

            public Api18BleScanCallback(DiscoverThread discoverThread)
            {
                this.discoverThread = discoverThread;
            }
            public void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord)
            {
                // Every reported device gets a connect attempt, including devices reported more
                // than once.
                discoverThread.TryConnect(device);
            }
        }
    }
}
