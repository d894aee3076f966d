/*
 * Abstract base for tag commands. It keeps the success and failure callbacks and a byte buffer
 * handed in at construction, and leaves the card action and the Execute(device, tag) step to
 * subclasses. The callbacks have private setters, so they stay fixed after construction.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.Security.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp
{
    public abstract class ATagCommand : IActionCommand
    {
        protected byte[] Buffer;

        protected ATagCommand(OnActionSucceededCallBack onActionSucceeded , OnActionFailedCallBack onActionFailed, byte[] buffer)
        {
            OnActionSucceeded = onActionSucceeded;
            OnActionFailed = onActionFailed;
            Buffer = buffer;
        }

        public OnActionSucceededCallBack OnActionSucceeded { get; private set; }

        public OnActionFailedCallBack OnActionFailed { get; private set; }

        public abstract Action CardAction { get; }
        
        public abstract void Execute(INFCDevice device, ITag tag);
    }
}
