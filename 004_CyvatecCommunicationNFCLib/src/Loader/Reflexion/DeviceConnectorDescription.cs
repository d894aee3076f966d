/*
 * Describes a device connector; only the name is exposed, and setting an empty name stores null
 * instead.
 */
namespace Cyvatec.Communication.NFC.Lib.Loader.Reflexion
{
    class DeviceConnectorDescription
    {
        string name;
        string dllName;
        string className;
        string pathToDll;

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value == "" ? null : value;
            }
        }
    }
}
