/*
 * Argument type holding the port name from a successful initialization, which only the constructor
 * sets.
 */
namespace Cyvatec.Communication.NFC.Reader.Event
{
    public class InitializeSuccessEventArgs
    {
        public string PortName { get; private set; }

        public InitializeSuccessEventArgs(string portName) => PortName = portName;
    }
}
