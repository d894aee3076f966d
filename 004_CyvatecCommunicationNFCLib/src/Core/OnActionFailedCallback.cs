/*
 * Callback signature that receives the failed action, its tag and a CardError.
 */
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Reader.Core;

namespace Cyvatec.Communication.NFC.Lib.Core
{
    public delegate void OnActionFailedCallBack(Action action, ITag tag, CardError error);
}
