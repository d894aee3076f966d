/*
 * Exceptions the NFC library raises. Some of them carry what the catcher needs: the tag that has
 * no device, the bytes read before a file proved incomplete, or the version of an out-of-date
 * file.
 */
using Cyvatec.Communication.NFC.Reader.Core;
using System;

namespace Cyvatec.Communication.NFC.Lib.Exceptions
{
    public class ActionFailedException : Exception
    {
    }

    public class StructureOutOfDateException : Exception
    {
    }

    public class NoConnectorException : Exception
    {
        public NoConnectorException(string message) : base(message)
        {
        }
    }

    public class TagDeviceNotFoundException : Exception
    {
        public TagDeviceNotFoundException(ITag tag)
        {
            Tag = tag;
        }

        public ITag Tag { get; private set; }
    }

    public class FileUncompleteException : Exception
    {
        public FileUncompleteException()
        {
        }

        public FileUncompleteException(byte[] data)
        {
            Data = data;
        }

        /// <summary>
        /// The new keyword hides Exception.Data with the raw bytes, so code holding the object
        /// through an Exception reference sees the base dictionary instead.
        /// </summary>
        public new byte[] Data { get; private set; }
    }

    public class FileOutOfDateException : Exception
    {
        public FileOutOfDateException(short version)
        {
            Version = version;
        }

        public short Version { get; private set; }
    }

    public class FileUncertifiedException : Exception
    {
    }
}
