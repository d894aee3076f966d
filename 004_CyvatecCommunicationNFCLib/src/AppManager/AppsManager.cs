/*
 * Sends card commands to the connected NFC tag, or hands them on for later when no tag is present.
 * Each public command method asks PublicApp or SecurizedApp to build an IActionCommand and passes
 * it to ProcessAction. When the adapter reports no connected tag, ProcessAction raises
 * ActionQueued with a PendingAction. Otherwise it looks up the reader device for that tag and runs
 * the command on it. The constructor subscribes to both apps' success and failure events and
 * re-raises them as this class's own, and Dispose removes those same subscriptions.
 */
using System;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Event;
using Cyvatec.Communication.NFC.Reader.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager
{
    public class AppsManager : IAppsManager
    {
        #region
        /// <summary>
        /// Re-raised for both apps through one shared handler each, so a subscriber gets public and
        /// secured results on the same event.
        /// </summary>
        public event EventHandler<ActionSucceedEventArgs> ActionSucceeded;
        public event EventHandler<ActionFailedEventArgs> ActionFailed;
        /// <summary>
        /// Raised only when no tag is connected. This class keeps no queue of its own, so a command
        /// is held only by whoever handles this event.
        /// </summary>
        public event ActionQueuedEventHandler ActionQueued;
        #endregion
        
        #region Constructor
        /// <summary>
        /// The three properties must be assigned before InitializeApps, because subscribing reads
        /// PublicApp and SecurizedApp. A null app throws a NullReferenceException at that point.
        /// </summary>
        public AppsManager(NFCAdapter adapter, IPublicApp publicApp, ISecurizedApp securizedApp)
        {
            Adapter = adapter;
            PublicApp = publicApp;
            SecurizedApp = securizedApp;
            InitializeApps();
        }
        #endregion

        #region Event Handlers
        private void ActionFailed_Handler(object sender, ActionFailedEventArgs e)
        {
            // The original sender is passed on unchanged, so subscribers see the app that raised
            // the event, not this manager. With no subscriber, the null-conditional call does
            // nothing.
            ActionFailed?.Invoke(sender, e);
        }

        private void ActionSucceeded_Handler(object sender, ActionSucceedEventArgs e)
        {
            ActionSucceeded?.Invoke(sender, e);
        }
        #endregion

        #region Events Management
        private void InitializeApps()
        {
            // Both apps are wired to the same two handlers, so the order only decides which
            // subscription is added first.
            InitializePublicApp();
            InitializeSecurizedApp();
        }

        /// <summary>
        /// Subscribe all public application's event to the appropriate event handler
        /// </summary>
        private void InitializePublicApp()
        {
            PublicApp.ActionSucceeded += ActionSucceeded_Handler;
            PublicApp.ActionFailed += ActionFailed_Handler;
        }

        /// <summary>
        /// Subscribe all Secured application's event to the appropriate event handler
        /// </summary>
        private void InitializeSecurizedApp()
        {
            SecurizedApp.ActionSucceeded += ActionSucceeded_Handler;
            SecurizedApp.ActionFailed += ActionFailed_Handler;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Subscribe the current command to the pool of pending actions
        /// </summary>
        /// <param name="command">The Action that needs a tag to be executed</param>
        /// <returns>
        /// False if the current tag is not null (if there is a tag present)
        /// and
        /// True if there is no tag present and thus the pending action has been added to the pool.
        /// </returns>
        private bool SubscribePendingAction(IActionCommand command)
        {
            // A null TagConnected is the only test for tag presence. It returns true when the
            // command was queued, the reverse of what a plain "did it run" flag would suggest.
            if (Adapter.TagConnected == null)
            {
                ActionQueued?.Invoke(this, new PendingAction(command));
                return true;
            }
            else return false;
        }

        private INFCDevice FindTagDevice(ITag tag)
        {
            // Looks the device up through the adapter, which tracks which reader holds which tag.
            return Adapter.FindTagDevice(tag);
        }

        /// <summary>
        /// Remove all subsciptions to the current object.
        /// </summary>
        private void Dispose()
        {
            // Removes exactly the four subscriptions added by InitializePublicApp and
            // InitializeSecurizedApp. After this, the apps no longer reach this manager through
            // its handlers.
            PublicApp.ActionSucceeded -= ActionSucceeded_Handler;
            PublicApp.ActionFailed -= ActionFailed_Handler;

            SecurizedApp.ActionSucceeded -= ActionSucceeded_Handler;
            SecurizedApp.ActionFailed -= ActionFailed_Handler;
        }

        /// <summary>
        /// Execute the command if a tag is present, otherwise the command will be Queued in the PendingActions list.
        /// </summary>
        /// <param name="command">The Action that needs a tag to be executed</param>
        private void ProcessAction(IActionCommand command)
        {
            // SubscribePendingAction returns false only when a tag is present, so the negation
            // runs the command right away in that case.
            if (!SubscribePendingAction(command))
            {
                Log($"ProcessAction => Tag present, execute {command}");
                // TagConnected is read once, so the device and the tag match.
                var tag = Adapter.TagConnected;
                var currentDevice = FindTagDevice(tag);
                // Execute gets both the reader device and the tag it was found for.
                command.Execute(currentDevice, tag);
            }
        }

        private void Log(string message)
        {
            // Prints only the second and millisecond of the current time, plus a right-aligned
            // "]". At 12.345 s it gives "[ 12s 345ms   ][AppsManager] => message".
            Console.WriteLine($"[ {DateTime.Now.Second}s {DateTime.Now.Millisecond}ms {"]".PadLeft(3)}[AppsManager] => {message}");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set only in the constructor, so the adapter and both apps stay fixed for the manager's
        /// lifetime.
        /// </summary>
        public NFCAdapter Adapter { get; private set; }
        public IPublicApp PublicApp { get; private set; }
        public ISecurizedApp SecurizedApp { get; private set; }
        #endregion

        #region Commands

        /// <summary>
        /// Each command method builds its command from one app and hands it to ProcessAction. The
        /// read and query commands come from PublicApp, and the rest, Auth included, come from
        /// SecurizedApp.
        /// </summary>
        public void WriteAuth()
        {
            ProcessAction(SecurizedApp.WriteAuth());
        }
        public void Auth()
        {
            ProcessAction(SecurizedApp.Auth());
        }

        public void GetTraits()
        {
            ProcessAction(PublicApp.GetTraits());
        }
        /// <summary>
        /// edition, id and slot are passed through unchecked; any range rules live in the command
        /// that SecurizedApp builds.
        /// </summary>
        public void AddTrait(int edition, int id, byte slot)
        {
            ProcessAction(SecurizedApp.AddTrait(edition, id, slot));
        }
        public void RemoveTrait(byte slot)
        {
            ProcessAction(SecurizedApp.RemoveTrait(slot));
        }

        public void ReadName()
        {
            ProcessAction(PublicApp.ReadName());
        }
        public void WriteName(string name)
        {
            ProcessAction(SecurizedApp.WriteName(name));
        }

        public void ReadExp()
        {
            ProcessAction(PublicApp.ReadExp());
        }
        public void AugmentLevel()
        {
            ProcessAction(SecurizedApp.AugmentLevel());
        }
        public void ResetExp()
        {
            ProcessAction(SecurizedApp.ResetExp());
        }

        public void GetFaction()
        {
            ProcessAction(PublicApp.GetFaction());
        }
        public void SetFaction(int faction)
        {
            ProcessAction(SecurizedApp.SetFaction(faction));
        }

        public void GetLevel()
        {
            ProcessAction(PublicApp.GetLevel());
        }

        public void GetSkins()
        {
            ProcessAction(PublicApp.GetSkins());
        }
        public void GetActiveSkin()
        {
            ProcessAction(PublicApp.GetActiveSkin());
        }
        public void SetActiveSkin(byte id)
        {
            ProcessAction(SecurizedApp.SetActiveSkin(id));
        }
        /// <summary>
        /// active defaults to true, so AddSkin(id) asks for the new skin to be active.
        /// </summary>
        public void AddSkin(int id, bool active = true)
        {
            ProcessAction(SecurizedApp.AddSkin(id, active));
        }

        public void GetRelics()
        {
            ProcessAction(PublicApp.GetRelics());
        }
        public void AddRelic(int edition, int id, byte slot)
        {
            ProcessAction(SecurizedApp.AddRelic(edition, id, slot));
        }
        public void RemoveRelic(byte slot)
        {
            ProcessAction(SecurizedApp.RemoveRelic(slot));
        }

        public void IsSealed()
        {
            ProcessAction(PublicApp.IsSealed());
        }
        public void Seal()
        {
            ProcessAction(SecurizedApp.Seal());
        }
        public void UnSeal()
        {
            ProcessAction(SecurizedApp.UnSeal());
        }

        public void Read()
        {
            ProcessAction(PublicApp.Read());
        }
        public void ReadPassive()
        {
            ProcessAction(PublicApp.ReadPassive());
        }

        public void WriteCard()
        {
            ProcessAction(SecurizedApp.WriteCard());
        }
        public void WriteActive(int talent)
        {
            ProcessAction(SecurizedApp.WriteActive(talent));
        }
        public void WritePassive(int talent)
        {
            ProcessAction(SecurizedApp.WritePassive(talent));
        }

        public void Format()
        {
            ProcessAction(SecurizedApp.Format());
        }
        public void Personnalize()
        {
            ProcessAction(SecurizedApp.Personnalize());
        }

        #endregion
    }
}
