/*
 * Argument type for initialization failures; it holds no data and does not derive from EventArgs.
 */
namespace Cyvatec.Communication.NFC.Reader.Event
{
    public class InitializeFailedEventArgs
    {
    }
}
