/*
 * Singleton that hands each card Header to whichever ICardSerializer was last assigned through the
 * write-only Commissioner property.
 */
using Cyvatec.Serializer.Abstraction.Core;

using Cyvatec.DataCore;

namespace Cyvatec.Serializer.Abstraction {
  public class CardSerializer : ICardSerializer {
    // Implement CardSerializer as a singleton.
    private CardSerializer() {
    }

    public static CardSerializer Instance {
      get { return instance; }
    }
    ICardSerializer serializer;


    private static CardSerializer instance = new CardSerializer();


    public ICardSerializer Commissioner {
      set { this.serializer = value; }
    }

    /// <summary>
    /// Commissioner must be assigned before this is called, since the call goes straight to it.
    /// </summary>
    public ISerializable Serialize(Model.Header header) {
      return serializer.Serialize(header);
    }
  }
}
