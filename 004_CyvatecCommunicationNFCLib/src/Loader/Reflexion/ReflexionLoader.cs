/*
 * Declares an internal loader holding a private list of connector descriptions.
 */
using System.Collections.Generic;

namespace Cyvatec.Communication.NFC.Lib.Loader.Reflexion
{
    class ReflexionLoader
    {
        private List<DeviceConnectorDescription> DeviceConnectorList; 
    }
}
