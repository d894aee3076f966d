/*
 * Collects lost readers as a map from port name to device name. The private constructor creates
 * the map and both public constructors chain to it.
 */
using System;
using System.Collections.Generic;

namespace Cyvatec.Communication.NFC.Lib.Event
{
    public class ReaderLostEventArgs : EventArgs
    {
        private ReaderLostEventArgs()
        {
            ReadersLost = new Dictionary<string, string>();
        }

        public ReaderLostEventArgs(string PortName, string DeviceName) : this()
        {
            ReadersLost.Add(PortName, DeviceName);
        }

        public ReaderLostEventArgs(string[] portNames, string deviceName) : this()
        {
            // Every port maps to the same device name. A repeated port name makes Dictionary.Add
            // throw an ArgumentException.
            foreach (var portName in portNames) ReadersLost.Add(portName, deviceName);
        }

        public Dictionary<string, string> ReadersLost { get; private set; }
    }
}
