/*
 * Two byte codes set in the constructor; private setters keep them read-only to callers.
 */
namespace Cyvatec.Serializer.Abstraction.Model {
  public class CardType {
    public CardType(byte category, byte speciality) {
      Category = category;
      Speciality = speciality;
    }

    public byte Category { get; private set; }
    public byte Speciality { get; private set; }
  }
}
