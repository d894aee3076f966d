/*
 * Base for the tag apps. It owns the ActionSucceeded and ActionFailed events and the protected
 * methods that raise them. It also has helpers that select or delete a DESFire application on a
 * device by building a WSCT command from an AID and sending its binary form. Subclasses hand
 * OnActionSucceeded and OnActionFailed to the commands they build, so a command's outcome comes
 * back as one of this object's events. The select and delete helpers send one raw command each and
 * discard whatever SendRawCommand returns.
 */
using System;
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.Applications;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Event;
using Cyvatec.Communication.NFC.Reader.Core;
using WSCT.DESFireEv1.Commands;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp
{
    public abstract class ATagApp : IAppObservable
    {
        #region Constructor

        protected ATagApp()
        {
        }
        #endregion


        #region Event

        public event EventHandler<ActionSucceedEventArgs> ActionSucceeded;

        public event EventHandler<ActionFailedEventArgs> ActionFailed;

        #endregion

        #region Select Application
        /// <summary>
        /// Each helper creates a new application object only to read its AID, and keeps no state
        /// between calls.
        /// </summary>
        protected void SelectGameApplication(INFCDevice device)
        {
            GameApplication gameApplication = new GameApplication();

            var selectApplicationCommand = new SelectApplicationCommand(gameApplication.AID);
            device.SendRawCommand(selectApplicationCommand.BinaryCommand);
        }

        protected void SelectChampionApplication(INFCDevice device)
        {
            ChampionApplication championApplication = new ChampionApplication();

            var selectApplicationCommand = new SelectApplicationCommand(championApplication.AID);
            device.SendRawCommand(selectApplicationCommand.BinaryCommand);
        }

        protected void SelectPICCApplication(INFCDevice device)
        {
            PICCApplication piccApplication = new PICCApplication();

            var selectApplicationCommand = new SelectApplicationCommand(piccApplication.AID);
            device.SendRawCommand(selectApplicationCommand.BinaryCommand);
        }
        #endregion

        #region Delete Application
        /// <summary>
        /// The three Delete wrappers below all route through here, each with its own AID.
        /// </summary>
        protected void DeleteApplication(INFCDevice device, byte[] aid)
        {
            DeleteApplicationCommand delAppcmd = new DeleteApplicationCommand(aid);
            device.SendRawCommand(delAppcmd.BinaryCommand);
        }

        protected void DeleteAuthApplication(INFCDevice device)
        {
            AuthApplication authApp = new AuthApplication();
            DeleteApplication(device, authApp.AID);
        }
      
        protected void DeleteChampionApplication(INFCDevice device)
        {
            ChampionApplication championApp = new ChampionApplication();
            DeleteApplication(device, championApp.AID);
        }

        protected void DeleteGameApplication(INFCDevice device)
        {
            GameApplication gameapp = new GameApplication();
            DeleteApplication(device, gameapp.AID);
        }
        #endregion

        #region OnCallBack

        /// <summary>
        /// With no subscriber, the null-conditional call drops the outcome without notice. This
        /// method takes the tag before the error, while ActionFailedEventArgs takes the error
        /// before the tag.
        /// </summary>
        protected void OnActionFailed(Abstraction.Core.Action action, ITag tag, CardError error)
        {
            ActionFailed?.Invoke(this, new ActionFailedEventArgs(action, error, tag));
        }

        protected void OnActionSucceeded(Abstraction.Core.Action action, ITag tag)
        {
            ActionSucceeded?.Invoke(this, new ActionSucceedEventArgs(action, tag));
        }
        #endregion
    }
}
