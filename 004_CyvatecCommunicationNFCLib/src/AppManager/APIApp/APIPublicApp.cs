/*
 * Public card app backed by the web API, where each method is a factory for a new command object.
 * Every command receives this instance's OnActionSucceeded and OnActionFailed methods and its
 * GetDataFromAPI as delegates. When a command runs, it fetches data using this app's URL and token
 * and raises this app's ActionSucceeded or ActionFailed events. No command state is shared between
 * calls, because each call builds a fresh object.
 */
using Cyvatec.Communication.NFC.Lib.AppManager.APIApp.APICommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Properties;

namespace Cyvatec.Communication.NFC.Lib.AppManager.APIApp
{
    public class APIPublicApp : AAPIApp, IPublicApp
    {
        /// <summary>
        /// The base URL comes from the library's resources, so only the session token varies per
        /// instance; APIUrl stays settable afterwards.
        /// </summary>
        public APIPublicApp(string sessionToken)
            : base(sessionToken, Resources.APIUrl)
        {
        }

        /// <summary>
        /// The returned command does nothing until it is executed with a device and tag, and only
        /// then does it make HTTP requests.
        /// </summary>
        public IActionCommand GetLevel()
        {
            return new GetLevelAPICommand(OnActionSucceeded, OnActionFailed, GetDataFromAPI);
        }

        public IActionCommand GetFaction()
        {
            return new GetFactionAPICommand(OnActionSucceeded, OnActionFailed, GetDataFromAPI);
        }

        public IActionCommand IsSealed()
        {
            return new IsSealedAPICommand(OnActionSucceeded, OnActionFailed, GetDataFromAPI);
        }

        public IActionCommand GetTraits()
        {
            return new GetTraitsAPICommand(OnActionSucceeded, OnActionFailed, GetDataFromAPI);
        }

        public IActionCommand GetActiveSkin()
        {
            return new GetActiveSkinAPICommand(OnActionSucceeded, OnActionFailed, GetDataFromAPI);
        }

        public IActionCommand GetRelics()
        {
            return new GetRelicsAPICommand(OnActionSucceeded, OnActionFailed, GetDataFromAPI);
        }

        public IActionCommand GetSkins()
        {
            return new GetSkinsAPICommand(OnActionSucceeded, OnActionFailed, GetDataFromAPI);
        }

        public IActionCommand ReadExp()
        {
            return new ReadExpAPICommand(OnActionSucceeded, OnActionFailed, GetDataFromAPI);
        }

        public IActionCommand ReadName()
        {
            return new ReadNameAPICommand(OnActionSucceeded, OnActionFailed, GetDataFromAPI);
        }

        public IActionCommand Read()
        {
            return new ReadAPICommand(OnActionSucceeded, OnActionFailed, GetDataFromAPI);
        }

        public IActionCommand ReadPassive()
        {
            return new ReadPassiveAPICommand(OnActionSucceeded, OnActionFailed, GetDataFromAPI);
        }
    }
}
