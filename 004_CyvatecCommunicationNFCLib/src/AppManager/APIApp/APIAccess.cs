/*
 * Delegate type that maps a tag and an action name to a string.
 */
using Cyvatec.Communication.NFC.Reader.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager.APIApp
{
    public delegate string APIAccess(ITag tag, string actionName);
}
