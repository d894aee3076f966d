using System;

namespace Cyvatec.Communication.NFC.Reader.Exceptions
{
    /// <summary>
    /// Failure type for a raw command sent to a reader; it adds no members.
    /// </summary>
    public class SendCommandException : Exception
    {
    }
}
