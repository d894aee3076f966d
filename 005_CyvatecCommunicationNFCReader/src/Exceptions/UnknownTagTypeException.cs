/*
 * Defines a serializable exception with no extra state. It has the usual empty, message and
 * message-with-inner constructors, plus the protected deserialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Cyvatec.Communication.NFC.Reader.Exceptions {
   [Serializable]
   public class UnknownTagTypeException : Exception {
      public UnknownTagTypeException() {
      }

      public UnknownTagTypeException(string message) : base(message) {
      }

      public UnknownTagTypeException(string message, Exception innerException) : base(message, innerException) {
      }

      protected UnknownTagTypeException(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
}
