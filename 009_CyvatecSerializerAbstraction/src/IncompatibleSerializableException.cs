/*
 * Parameterless Exception subtype that carries no message, inner exception or extra data.
 */
using System;

namespace Cyvatec.Serializer.Abstraction {
  public class IncompatibleSerializableException : Exception {
    public IncompatibleSerializableException() : base() {
    }
  }
}
