/*
 * Calls each APIPublicApp command by name against a DESFire tag built from a UID, with ApiServer
 * answering, and checks which event it raises: the payload bytes written to the tag on success, or
 * the mapped error on failure.
 */
using System;
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib.AppManager.APIApp;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Lib.Event;
using Cyvatec.Communication.NFC.Lib.TagType;
using Vallavex.Tests.Support;
using Xunit;
using Action = Cyvatec.Communication.Abstraction.Core.Action;

namespace Vallavex.Tests
{
    public class ApiPublicAppTests
    {
        /// <summary>
        /// The champion tag of the data set; the Android popup test reads the same UID.
        /// </summary>
        private const string Champion = "04A1B2C3D4E5F6";
        /// <summary>
        /// The bytes of one empty relic or trait slot.
        /// </summary>
        private const string Empty = "FFFFFFFF";

        private static (ActionSucceedEventArgs, ActionFailedEventArgs) Run(string command, string uid)
        {
            ApiServer.Start();
            // As RemoteNfcViewModel makes it: the token, then APIUrl.
            var app = new APIPublicApp("test-token") { APIUrl = "http://127.0.0.1:5080" };
            ActionSucceedEventArgs succeeded = null;
            ActionFailedEventArgs failed = null;
            app.ActionSucceeded += (s, e) => succeeded = e;
            app.ActionFailed += (s, e) => failed = e;
            var tag = new DESFire(Convert.FromHexString(uid));
            ((IActionCommand)typeof(APIPublicApp).GetMethod(command).Invoke(app, null)).Execute(null, tag);
            return (succeeded, failed);
        }

        // Relic and trait slots count from 0 and skins from 1; an empty relic or trait slot is
        // FF FF FF FF; the level is a 4-byte little-endian int.
        [Theory]
        [InlineData("Read", Action.READ_CARD, "0105000A00050003001402000001")]
        [InlineData("ReadPassive", Action.READ_PASSIVE, "01050A0B0C0D")]
        [InlineData("ReadName", Action.READ_NAME, "41726961")]
        [InlineData("ReadExp", Action.READ_EXP, "05000000")]
        [InlineData("GetLevel", Action.GET_LEVEL, "05000000")]
        [InlineData("GetFaction", Action.GET_FACTION, "03000000")]
        [InlineData("IsSealed", Action.IS_SEALED, "00")]
        [InlineData("GetActiveSkin", Action.ACTIVE_SKIN, "01000300")]
        [InlineData("GetSkins", Action.GET_SKINS, "0100010001000300" + "0000000000000000000000000000000000000000000000000000000000000000")]
        [InlineData("GetRelics", Action.GET_RELICS, "01000700" + Empty + "00000200" + Empty + Empty + Empty + Empty + Empty + Empty + Empty)]
        [InlineData("GetTraits", Action.GET_TRAITS, Empty + "01000400" + Empty + Empty + Empty + Empty + Empty + Empty + Empty + Empty)]
        public void CommandFillsPayloadFromApi(string command, Action action, string payload)
        {
            var (succeeded, failed) = Run(command, Champion);

            Assert.Null(failed);
            Assert.Equal(action, succeeded.Action);
            // The payload is compared as uppercase hex, the form Convert.ToHexString writes.
            Assert.Equal(payload, Convert.ToHexString(succeeded.Tag.Payload));
        }

        /// <summary>
        /// FFFFFFFFFFFFFF is a UID the server does not know, so its routes answer 404, which the
        /// commands map to different errors; for 04D1D2D3D4D5D6 read_active answers 400, the locked
        /// case, and Read turns that into BAD_REQUEST.
        /// </summary>
        [Theory]
        [InlineData("GetLevel", Action.GET_LEVEL, "FFFFFFFFFFFFFF", CardError.INVALID_TAG)]
        [InlineData("ReadName", Action.READ_NAME, "FFFFFFFFFFFFFF", CardError.CONNECTION_FAILED)]
        [InlineData("Read", Action.READ_CARD, "FFFFFFFFFFFFFF", CardError.UNKNOWN)]
        [InlineData("Read", Action.READ_CARD, "04D1D2D3D4D5D6", CardError.BAD_REQUEST)]
        public void RefusedReadRaisesMappedError(string command, Action action, string uid, CardError error)
        {
            var (succeeded, failed) = Run(command, uid);

            Assert.Null(succeeded);
            Assert.Equal(action, failed.Action);
            Assert.Equal(error, failed.Error);
        }
    }
}
