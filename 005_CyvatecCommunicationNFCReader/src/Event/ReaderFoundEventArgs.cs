/*
 * Event data listing the COM ports where a reader was found.
 */
using System;

namespace Cyvatec.Communication.NFC.Reader.Event
{
    public class ReaderFoundEventArgs : EventArgs
    {
        public string[] ComPorts { get; private set; }

        public ReaderFoundEventArgs(string[] comPorts) => ComPorts = comPorts;

        /// <summary>
        /// Appends ", " after every port, then removes the last two characters. For example,
        /// {"COM3", "COM5"} gives "COM3, COM5", and an empty array gives "".
        /// </summary>
        public override string ToString()
        {
            String listOfPort = "";
            foreach (var comPort in ComPorts)
            {
                listOfPort += comPort + ", ";
            }
            return listOfPort.Length >= 2 ? listOfPort.Remove(listOfPort.Length - 2) : listOfPort;
        }
    }
}
