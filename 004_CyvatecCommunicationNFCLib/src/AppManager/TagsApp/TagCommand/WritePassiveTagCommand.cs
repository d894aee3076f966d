/*
 * Writes a talent value to the passive file of a DESFire card through the security layer. Tags of
 * any other type are never contacted and are reported as UNKNOWN failures. A successful write
 * clears the tag payload before the success callback, and both send errors and
 * ActionFailedException become UNKNOWN failures.
 */
using System.Security.Cryptography;

using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.ActionCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;
using Cyvatec.Communication.Security.Core;
using Cyvatec.Communication.NFC.Lib.TagType;
using Cyvatec.Communication.NFC.Reader.Exceptions;
using Cyvatec.Communication.NFC.Lib.Exceptions;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand
{
    public class WritePassiveTagCommand : WritePassiveActionCommand
    {
        private IDESFireSecurity Security;

        public WritePassiveTagCommand(OnActionSucceededCallBack onActionSucceeded, OnActionFailedCallBack onActionFailed,
            IDESFireSecurity security, int talent)
            : base(onActionSucceeded, onActionFailed, talent)
        {
            Security = security;
        }

        public override void Execute(INFCDevice device, ITag tag)
        {
            bool written = false;

            try
            {
                // Only DESFire is handled; an MfUltralight or other tag leaves written false.
                if (tag is DESFire)
                {
                    Security.TagUid = tag.Uid;
                    // The talent goes to the security layer as the int given at construction, with
                    // no byte buffer in between.
                    written = Security.WritePassiveFile(Talent);
                }

                if (written)
                {
                    // Nulling first means success handlers never see a payload left over from a
                    // previous command on this tag object.
                    tag.Payload = null;
                    OnActionSucceeded(CardAction, tag);
                }
                else OnActionFailed(CardAction, tag, CardError.UNKNOWN);
            }
            catch (SendCommandException)
            {
                OnActionFailed(CardAction, tag, CardError.UNKNOWN);
            }
            catch (ActionFailedException)
            {
                OnActionFailed(CardAction, tag, CardError.UNKNOWN);
            }
        }

        public override string ToString()
        {
            return GetType().Name + " (" + CardAction + ")";
        }
    }
}
