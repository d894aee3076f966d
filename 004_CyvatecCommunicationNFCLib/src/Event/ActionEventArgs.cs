/*
 * Carries a card action result: the action kind, and optionally the tag UID, a payload and the
 * tag. The constructors chain from the fewest arguments upward, so any value not given stays null.
 */
using Cyvatec.Communication.NFC.Reader.Core;
using System;

namespace Cyvatec.Communication.NFC.Lib.Event
{
    public class ActionEventArgs : EventArgs
    {
        #region Fields
        private ITag tag;
        private byte[] payload;
        private byte[] uid;
        private Action action;
        #endregion

        /// <summary>
        /// Uid, Payload and Tag stay null with this constructor.
        /// </summary>
        public ActionEventArgs(Action action)
        {
            this.action = action;
        }

        public ActionEventArgs(Action action, byte[] uid, ITag tag = null):this(action)
        {
            this.uid = uid;
            this.tag = tag;
        }

        /// <summary>
        /// Calls the three-argument constructor first, then adds the payload.
        /// </summary>
        public ActionEventArgs(Action action, byte[] uid, byte[] payload, ITag tag = null):this(action, uid, tag)
        {
            this.payload = payload;
        }

        #region Enums
        /// <summary>
        /// The members are numbered from 0 in declaration order, so inserting one in the middle
        /// shifts the numeric value of every later member.
        /// </summary>
        public enum Action {
            WRITE_NAME,
            READ_NAME,
            AUGMENT_EXP,
            READ_EXP,
            RESET_EXP,
            PERSO_CARD,
            FORMAT_CARD,
            WRITE_CARD,
            READ_CARD,
            WRITE_AUTH,
            READ_AUTH,
            READ_AND_PERSO,
            WRITE_EVOL,
            READ_EVOL,
            WRITE_CHAMP_CARD
        };
        #endregion

        #region Properties
        public Action ActionEnum
        {
            get { return action; }
        }

        public byte[] Payload
        {
            get { return payload; }
        }

        public byte[] Uid
        {
            get { return uid; }
        }

        public ITag Tag
        {
            get { return tag; }
        }
        #endregion
    }
}
