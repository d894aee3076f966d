/*
 * Callback signature that receives the action that succeeded and its tag.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Reader.Core;

namespace Cyvatec.Communication.NFC.Lib.Core
{
    public delegate void OnActionSucceededCallBack(Action action, ITag tag);
}
