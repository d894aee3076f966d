/*
 * Carries the UID of a removed tag; it stores the caller's array as given.
 */
using System;

namespace Cyvatec.Communication.NFC.Lib.Event
{
    public class RemovedTagEventArgs : EventArgs
    {
        public RemovedTagEventArgs(byte[] uid)
        {
            Uid = uid;
        }

        public byte[] Uid { get; private set; }
    }
}
