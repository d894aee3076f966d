/*
 * Pairs an Action value with an Execute method that takes a device and a tag.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Reader.Core;

namespace Cyvatec.Communication.NFC.Lib.Core
{
    public interface IPendingAction
    {
        Action ActionName { get; }

        void Execute(INFCDevice device, ITag tag);
    }
}
