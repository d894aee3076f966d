/*
 * Lists the tag kinds used by ITag and by the data of card-detected events.
 */
namespace Cyvatec.Communication.NFC.Reader.Model
{
    public enum ETagTypes
    {
        DESFire,
        NTag,
        Unknown
    }
}
