/*
 * Reports found readers as a map from port name to device name. It takes either that map or a map
 * of device objects.
 */
using Cyvatec.Communication.NFC.Reader.Core;
using System;
using System.Collections.Generic;

namespace Cyvatec.Communication.NFC.Lib.Event
{
    public class ReadersFoundEventArgs : EventArgs
    {
        public ReadersFoundEventArgs(Dictionary<string, string> readers)
        {
            // Stores the caller's dictionary itself, so later changes by the caller show up here.
            Readers = readers;
        }

        public ReadersFoundEventArgs(Dictionary<string, INFCDevice> readers)
        {
            Readers = new Dictionary<string, string>();
            foreach (var reader in readers)
            {
                // Keeps only each device's Name; a null device throws a NullReferenceException.
                Readers.Add(reader.Key, reader.Value.Name);
            }
        }

        public Dictionary<string, string> Readers { get; private set; }
    }
}
