/*
 * Handles Android Bluetooth adapter broadcasts on behalf of a BluetoothService. Devices reported
 * during discovery are collected in a list. When discovery finishes, a snapshot of that list is
 * tried one device at a time on a background task, and discovery restarts if none connects while
 * the service is still activated. If the adapter turns off while the service is activated, the
 * service is marked DISABLED and Enable is called. When the adapter turns on again, a DISABLED
 * service is set to ENABLED.
 */
using Android.Bluetooth;
using Android.Content;
using Android.Runtime;
using System;
using System.Collections.Generic;

namespace Vallavex.Mobile.Droid.Services.Bluetooth
{
    internal class BluetoothAdapterBroadcastReceiver : BroadcastReceiver
    {
        private BluetoothService bluetoothService;
        /// <summary>
        /// Filled by ActionFound broadcasts and emptied at every ActionDiscoveryFinished, so each
        /// discovery round starts from an empty list.
        /// </summary>
        private List<BluetoothDevice> devices;

        public BluetoothAdapterBroadcastReceiver(BluetoothService bluetoothService)
        {
            this.bluetoothService = bluetoothService;
            this.devices = new List<BluetoothDevice>();
        }

        public override void OnReceive(Context context, Intent intent)
        {
            switch (intent.Action)
            {
                case BluetoothAdapter.ActionStateChanged:
                    // If the extra is missing, state becomes int.MinValue, which matches neither
                    // case, so the broadcast is ignored.
                    var state = intent.GetIntExtra(BluetoothAdapter.ExtraState, int.MinValue);
                    switch (state)
                    {
                        case (int)State.Off:
                            if (bluetoothService.IsActivated)
                            {
                                bluetoothService.State = Infrastructure.Services.RemoteNfc.ServiceStates.DISABLED;
                                // The state is set to DISABLED before Enable, so the
                                // ActionStateChanged On branch can later move it back to ENABLED.
                                bluetoothService.Enable();
                            }
                            break;
                        case (int)State.On:
                            if (bluetoothService.IsActivated && bluetoothService.State == Infrastructure.Services.RemoteNfc.ServiceStates.DISABLED)
                            {
                                bluetoothService.State = Infrastructure.Services.RemoteNfc.ServiceStates.ENABLED;
                            }
                            break;
                    }
                    break;
                case BluetoothAdapter.ActionDiscoveryFinished:
                    bluetoothService.IsScanning = false;
                    // Copied to an array so the background task walks a fixed set while the list
                    // is cleared below and refilled by later ActionFound broadcasts.
                    var foundDevices = devices.ToArray();

                    // Each connect blocks, so the found devices are tried off the main thread.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        var isDiscoveredOrPairedConnected = false;

                        foreach (var device in foundDevices)
                        {
                            if (bluetoothService.TryConnect(device))
                            {
                                isDiscoveredOrPairedConnected = true;
                                break;
                            }
                        }

                        // With no connection made and the service still active, discovery restarts,
                        // so scanning repeats until a device connects. A discoverer still alive in
                        // a connect attempt goes on with the bonded devices.
                        if (!isDiscoveredOrPairedConnected && bluetoothService.IsActivated)
                        {
                            bluetoothService.IsScanning = true;
                            bluetoothService.StartDiscovery();
                        }
                    });

                    // Runs right after the task is queued, without waiting for it; the task only
                    // sees the earlier snapshot.
                    devices.Clear();

                    break;
                case BluetoothDevice.ActionFound:
                    // The list keeps duplicates, so a device reported twice in one round is added
                    // twice and tried twice.
                    devices.Add((BluetoothDevice)intent.GetParcelableExtra(BluetoothDevice.ExtraDevice));
                    break;
            }
        }
    }
}
