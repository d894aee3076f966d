/*
 * App message with code 0x01 whose body is the UTF-8 text of app name, app version, OS and OS
 * version joined by semicolons, such as "X;1.2;Android;9".
 */
using System.Text;

namespace Vallavex.Mobile.Infrastructure.Services.RemoteNfc.Protocol.App
{
    public class InfoMessage : BaseMessage
    {
        public InfoMessage(string appName, string appVersion, string os, string osVersion) :
            base(0x01, Encoding.UTF8.GetBytes(appName + ";" + appVersion + ";" + os + ";" + osVersion))
        {
            OS = os;
            OSVersion = osVersion;
            AppVersion = appVersion;
        }

        public string OS { get; }
        public string OSVersion { get; }
        public string AppVersion { get; }
    }
}
