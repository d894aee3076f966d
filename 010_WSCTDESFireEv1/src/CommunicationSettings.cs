/*
 * Communication mode codes that the file commands cast to a single byte; no member has the value
 * 0x02.
 */
namespace WSCT.DESFireEv1
{
    public enum CommunicationSettings
    {
        Plain = 0x00,
        Mac = 0x01,
        Encrypt = 0x03,
    }
}
