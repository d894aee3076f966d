/*
 * Event data carrying an INFCDevice that the constructor assigns and that is read-only from
 * outside.
 */
using Cyvatec.Communication.NFC.Reader.Core;
using System;

namespace Cyvatec.Communication.NFC.Reader.Event
{
    public class DeviceReadyEventArgs : EventArgs
    {
        public DeviceReadyEventArgs(INFCDevice device) => Device = device;

        public INFCDevice Device { get; private set; }
    }
}
