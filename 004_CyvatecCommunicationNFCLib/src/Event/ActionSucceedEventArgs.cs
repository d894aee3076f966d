/*
 * Reports a succeeded action and its tag. Action is aliased to the Abstraction.Core type so it
 * does not clash with System.Action.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using System;
using Action = Cyvatec.Communication.Abstraction.Core.Action;

namespace Cyvatec.Communication.NFC.Lib.Event
{
    public class ActionSucceedEventArgs : EventArgs
    {
        public ActionSucceedEventArgs(Action action, ITag tag)
        {
            Tag = tag;
            Action = action;
        }

        public Action Action { get; private set; }
        public ITag Tag { get; private set; }
    }
}
