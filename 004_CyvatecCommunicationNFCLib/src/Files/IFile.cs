/*
 * Describes a file by a one-byte Id and an int Size.
 */
namespace Cyvatec.Communication.NFC.Lib.Files
{
    public interface IFile
    {
        byte Id { get; }

        int Size { get; }
    }
}
