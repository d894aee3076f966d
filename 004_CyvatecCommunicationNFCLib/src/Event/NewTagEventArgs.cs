/*
 * Announces a tag detected on a reader. It carries either just the tag type or the full tag.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.NFC.Reader.Model;
using System;

namespace Cyvatec.Communication.NFC.Lib.Event
{
    public class NewTagEventArgs : EventArgs
    {
        /// <summary>
        /// With this constructor Tag stays null and only the type is known.
        /// </summary>
        public NewTagEventArgs(INFCDevice reader, ETagTypes tagType)
        {
            TagType = tagType;
            Reader = reader;
        }

        /// <summary>
        /// Reads tag.TagType before the body runs, so a null tag throws a NullReferenceException.
        /// </summary>
        public NewTagEventArgs(INFCDevice reader, ITag tag) : this(reader, tag.TagType) { Tag = tag; }

        public ETagTypes TagType { get; private set; }

        public ITag Tag { get; private set; }

        public INFCDevice Reader { get; private set; }
    }
}
