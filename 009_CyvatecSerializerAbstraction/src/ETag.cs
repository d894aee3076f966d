/*
 * Integer tag codes from 0x00 to 0x3e held in one enum, where the element group reuses values
 * already taken, so a code alone does not fix one name.
 */
namespace Cyvatec.Serializer.Abstraction {
  public enum ETag : int {
    VALUE = 0x0,
    SELF = 0x1,
    OPPONENT = 0x2,
    HP = 0x3,
    IP = 0x4,
    RP = 0x5,
    SP = 0x6,
    ELEMENT = 0x7,
    START = 0x8,
    END = 0x9,
    STARTTURN = 0x0a,
    ENDTURN = 0x0b,
    TYPE = 0x0c,
    USES = 0x0d,
    GP = 0x0e,
    STARTTIME = 0x0f,
    AP = 0x10,
    HPMAX = 0x11,
    COUNTER = 0x12,
    EFFECT = 0x13,
    EVENT = 0x14,
    MASTER = 0x15,
    OBJECT = 0x16,
    SPELL = 0x17,
    TIMER = 0x18,
    RELIC = 0x19,
    ACTIVE = 0x1a,
    /// <summary>
    /// 0x1b is unassigned, so the codes jump from ACTIVE to DAMAGE_MASTER.
    /// </summary>
    DAMAGE_MASTER = 0x1c,
    AUGMENT_MASTER = 0x1d,
    CONSUME_MASTER = 0x1e,
    RAISE_MASTER = 0x1f,
    SHRINK_MASTER = 0x20,
    AUGMENT_EFFECT = 0x21,
    CONSUME_EFFECT = 0x22,
    RAISE_EFFECT = 0x23,
    SHRINK_EFFECT = 0x24,
    AUGMENT_EVENT = 0x25,
    CONSUME_EVENT = 0x26,
    RAISE_EVENT = 0x27,
    SHRINK_EVENT = 0x28,
    AUGMENT_TIMER = 0x29,
    CONSUME_TIMER = 0x2a,
    RAISE_TIMER = 0x2b,
    SHRINK_TIMER = 0x2c,
    AUGMENT_COUNTER = 0x2d,
    CONSUME_COUNTER = 0x2e,

    /// <summary>
    /// These codes continue the same sequence, from 0x2f to 0x3c.
    /// </summary>
    ADD = 0x2f,
    AND = 0x30,
    DIF = 0x31,
    DIV = 0x32,
    EQ = 0x33,
    LO = 0x34,
    MUL = 0x35,
    OR = 0x36,
    SLO = 0x37,
    SUP = 0x38,
    SUB = 0x39,
    TO = 0x3a,
    UP = 0x3b,
    MOD = 0x3c,

    /// <summary>
    /// These reuse 0x00 to 0x09, so FIRE equals HP and BLOOD equals VALUE; one switch cannot hold
    /// both, and converting 3 back to a name gives only one.
    /// </summary>
    BLOOD = 0x00,
    BONE = 0x01,
    EXPLOSIVE = 0x02,
    FIRE = 0x03,
    FROST = 0x04,
    GROUND = 0x05,
    LIGHTNING = 0x06,
    LINFEL = 0x07,
    STEEL = 0x08,
    WOOD = 0x09,

    /// <summary>
    /// Numbering resumes after MOD at 0x3d.
    /// </summary>
    PARALYZE = 0x3d,
    EXHAUST = 0x3e,
  }
}
