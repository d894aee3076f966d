using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Reader.Core;

namespace Cyvatec.Communication.NFC.Lib.Core
{
    /// <summary>
    /// <para>Exécutable lié à un device et une carte NFC</para>
    /// </summary>
    public interface IActionCommand
    {
        /// <summary>
        /// Invoked when the card action completes, with the action and the tag used.
        /// </summary>
        OnActionSucceededCallBack OnActionSucceeded { get; }

        OnActionFailedCallBack OnActionFailed { get; }

        Action CardAction { get; }

        /// <summary>
        /// Runs the card action against the given reader device and tag.
        /// </summary>
        void Execute(INFCDevice device, ITag tag);
    }
}
