/*
 * Card family codes numbered 1 to 7; no member is zero, so a default EFamily matches none.
 */
namespace Cyvatec.Serializer.Abstraction {
  public enum EFamily : int {
    ACTION = 0x1,
    CHAMPION = 0x2,
    RELIC = 0x3,
    MASTERY = 0x4,
    TRAIT = 0x5,
    ARENA = 0x6,
    CONTAINER = 0x7
  }
}
