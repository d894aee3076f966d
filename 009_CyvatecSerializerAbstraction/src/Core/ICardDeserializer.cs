/*
 * Contract for rebuilding a card Header from its serialized form.
 */
using Cyvatec.DataCore;
using Cyvatec.Serializer.Abstraction.Model;

namespace Cyvatec.Serializer.Abstraction.Core {
  public interface ICardDeserializer {
    Header Deserialize(ISerializable serializable);
  }
}
