/*
 * Watches the system's serial port names and raises DeviceArrived or DeviceRemoved when the set
 * changes. The constructor takes a first snapshot of the port names, so ports present then never
 * count as arrivals. Start runs a BackgroundWorker loop that polls every 2 seconds and compares
 * each new list with the stored snapshot. The events carry no port names and are raised on the
 * worker's thread. Stop only clears IsRunning, so the loop ends after its current pass and sleep.
 */
using Cyvatec.Communication.NFC.Lib.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace Cyvatec.Communication.NFC.Lib
{
    public class ComPortLooperThread
    {
        public bool IsRunning { get; private set; } = false;

        private BackgroundWorker Worker;
        private List<string> ComPortList;

        public event EventHandler DeviceArrived;
        public event EventHandler DeviceRemoved;

        public ComPortLooperThread(EventHandler deviceArrivedHandler, EventHandler deviceRemovedHandler)
        {
            Worker = new BackgroundWorker();
            Worker.DoWork += ComPortLooperThread_DoWork;

            DeviceArrived += deviceArrivedHandler;
            DeviceRemoved += deviceRemovedHandler;
            ComPortList = SerialPort.GetPortNames().ToList();
        }

        public void Stop()
        {
            IsRunning = false;
        }

        public void Start()
        {
            IsRunning = true;
            // A worker still in its sleep after Stop sees the flag set again and keeps looping.
            if (!Worker.IsBusy)
                Worker.RunWorkerAsync();
        }

        private void ComPortLooperThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (IsRunning)
            {
                List<string> newComPorts = SerialPort.GetPortNames().ToList();
                Log("Start ComPortList" + newComPorts.ToArray().StringArrayToString());
                // Set differences against the stored snapshot: if the snapshot is {COM1} and the
                // new list is {COM1, COM3}, then COM3 has arrived and nothing has been removed.
                IEnumerable<string> devicesArrived = newComPorts.Except(ComPortList);
                IEnumerable<string> devicesRemoved = ComPortList.Except(newComPorts);
                if (devicesArrived.Count() > 0)
                {
                    Log("Arrived : " + devicesArrived.ToArray().StringArrayToString());
                    // The snapshot is replaced only when something changed. A single pass can
                    // raise both events when one port appears and another disappears.
                    ComPortList = newComPorts;
                    DeviceArrived?.Invoke(this, EventArgs.Empty);
                }
                if (devicesRemoved.Count() > 0)
                {
                    Log("Removed : " + devicesRemoved.ToArray().StringArrayToString());
                    ComPortList = newComPorts;
                    DeviceRemoved?.Invoke(this, EventArgs.Empty);
                }
                Thread.Sleep(2000);
            }
        }

        private void Log(string message)
        {
            Console.WriteLine("[ComPortLooperThread] => " + message);
        }
    }
}
