/*
 * Declares an empty internal type describing a device.
 */
using Cyvatec.Communication.NFC.Reader.Model;

namespace Cyvatec.Communication.NFC.Lib.Loader.Reflexion
{
    class DeviceDescription 
    {
    }
}
