/*
 * Reports a failed action with its CardError and the tag involved. The alias makes Action mean the
 * Abstraction.Core type rather than System.Action, which is also imported.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using System;
using Action = Cyvatec.Communication.Abstraction.Core.Action;

namespace Cyvatec.Communication.NFC.Lib.Event
{
    public class ActionFailedEventArgs : EventArgs
    {
        public ActionFailedEventArgs(Action action, CardError error, ITag tag)
        {
            Action = action;
            Error = error;
            Tag = tag;
        }

        public Action Action { get; private set; }
        public CardError Error { get; private set; }

        public ITag Tag { get; private set; }
    }
}
