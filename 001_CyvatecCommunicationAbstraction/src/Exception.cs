/*
 * Declares two exceptions that carry no data and are built only with the default System.Exception
 * message.
 */
namespace Cyvatec.Communication.Abstraction
{
    public class ReceivingMessageFailedException: System.Exception
    {
        public ReceivingMessageFailedException() : base()
        {
            
        }
    }

    public class SendingMessageFailedException: System.Exception
    {
        public SendingMessageFailedException() : base()
        {
            
        }
    }
}
