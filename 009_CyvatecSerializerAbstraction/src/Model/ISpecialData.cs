/*
 * Contract for data that reports a Size, yields its bytes and defines Equals.
 */
namespace Cyvatec.Serializer.Abstraction.Model {
  public interface ISpecialData {
    int Size { get; }
    byte[] ToBytes();
    bool Equals(object obj);
  }
}
