/*
 * Factory for the read-side commands, none of which take a security object. Each method builds a
 * new command wired to the inherited OnActionSucceeded and OnActionFailed. When a caller later
 * runs the command's Execute, its outcome is raised as this app's ActionSucceeded or ActionFailed
 * event. Nothing is cached or executed here.
 */
using Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand;
using Cyvatec.Communication.NFC.Lib.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp
{
    public class TagPublicApp : ATagApp, IPublicApp
    {
        #region Constructor
        public TagPublicApp()
        {

        }
        #endregion

        #region IPublicApp
        /// <summary>
        /// Every call returns a new instance, so two Read calls give two independent commands that
        /// report to the same events.
        /// </summary>
        public IActionCommand Read()
        {
            return new ReadTagCommand(OnActionSucceeded, OnActionFailed);
        }

        public IActionCommand ReadPassive()
        {
            return new ReadPassiveTagCommand(OnActionSucceeded, OnActionFailed);
        }

        public IActionCommand GetLevel()
        {
            return new GetLevelTagCommand(OnActionSucceeded, OnActionFailed);
        }

        public IActionCommand GetFaction()
        {
            return new GetFactionTagCommand(OnActionSucceeded, OnActionFailed);
        }

        public IActionCommand GetActiveSkin()
        {
            return new GetActiveSkinTagCommand(OnActionSucceeded, OnActionFailed);
        }

        public IActionCommand GetSkins()
        {
            return new GetSkinsTagCommand(OnActionSucceeded, OnActionFailed);
        }

        public IActionCommand ReadExp()
        {
            return new ReadExpTagCommand(OnActionSucceeded, OnActionFailed);
        }

        public IActionCommand GetRelics()
        {
            return new GetRelicsTagCommand(OnActionSucceeded, OnActionFailed);
        }

        public IActionCommand ReadName()
        {
            return new ReadNameTagCommand(OnActionSucceeded, OnActionFailed);
        }

        public IActionCommand GetTraits()
        {
            return new GetTraitsTagCommand(OnActionSucceeded, OnActionFailed);
        }

        /// <summary>
        /// Like the others, this command is built from the callbacks alone, with no security
        /// object.
        /// </summary>
        public IActionCommand IsSealed()
        {
            return new IsSealedTagCommand(OnActionSucceeded, OnActionFailed);
        }

        #endregion
    }
}
