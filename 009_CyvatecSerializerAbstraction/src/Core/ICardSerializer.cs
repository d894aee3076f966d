/*
 * Contract for turning a card Header into an ISerializable.
 */
using Cyvatec.DataCore;
using Cyvatec.Serializer.Abstraction.Model;

namespace Cyvatec.Serializer.Abstraction.Core {
  public interface ICardSerializer {
    ISerializable Serialize(Header header);
  }
}
