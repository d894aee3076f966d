/*
 * Defines two serializable exception types for NTag operations, and neither adds any fields.
 * Callers tell the failures apart only by which type is caught.
 */
using System;
using System.Runtime.Serialization;

namespace Cyvatec.Communication.NFC.Reader.Exceptions {
   [Serializable]
   public class UnknownNTagException : Exception {
      public UnknownNTagException() {
      }

      public UnknownNTagException(string message) : base(message) {
      }

      public UnknownNTagException(string message, Exception innerException) : base(message, innerException) {
      }

      protected UnknownNTagException(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }

   [Serializable]
   public class NTagCommandFailedException : Exception {
      public NTagCommandFailedException() {
      }

      public NTagCommandFailedException(string message) : base(message) {
      }

      public NTagCommandFailedException(string message, Exception innerException) : base(message, innerException) {
      }

      /// <summary>
      /// This constructor rebuilds the message and inner exception from SerializationInfo when an
      /// instance is deserialized.
      /// </summary>
      protected NTagCommandFailedException(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }
}
