/*
 * Defines three serializable exception types for DESFire operations. Each has the usual empty,
 * message and message-with-inner constructors, plus a protected one used during deserialization.
 * Only DESFireException adds state: a single byte exposed through SW2.
 */
using System;
using System.Runtime.Serialization;

namespace Cyvatec.Communication.NFC.Reader.Exceptions {
   [Serializable]
   public class UnknownDESFireException : Exception {
      public UnknownDESFireException() {
      }

      public UnknownDESFireException(string message) : base(message) {
      }

      public UnknownDESFireException(string message, Exception innerException) : base(message, innerException) {
      }

      protected UnknownDESFireException(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }

   [Serializable]
   public class DESFireCommandFailedException : Exception {
      public DESFireCommandFailedException() {
      }

      public DESFireCommandFailedException(string message) : base(message) {
      }

      public DESFireCommandFailedException(string message, Exception innerException) : base(message, innerException) {
      }

      protected DESFireCommandFailedException(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
   }

   [Serializable]
   public class DESFireException : Exception {
      /// <summary>
      /// Only the byte constructor sets this, so every other constructor leaves SW2 at 0.
      /// </summary>
      private byte sW2;
      
      public DESFireException() {
      }

      public DESFireException(string message) : base(message) {
      }

      /// <summary>
      /// No message is passed to the base, so Message falls back to the default text of Exception.
      /// </summary>
      public DESFireException(byte sW2) {
         this.sW2 = sW2;
      }

      public DESFireException(string message, Exception innerException) : base(message, innerException) {
      }

      protected DESFireException(SerializationInfo info, StreamingContext context) : base(info, context) {
      }
      public byte SW2 { get { return sW2; } }
   }
}
