using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class GetLevelTagCommand : GetLevelActionCommand
    {
        public GetLevelTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed) : base(onActionSucceeded, onActionFailed)
        {

        }

        public override string ToString()
        {
            // GetType().Name gives the runtime type, so a subclass logs its own name beside the
            // inherited CardAction.
            return GetType().Name + " (" + CardAction + ")";
        }
    }
}
