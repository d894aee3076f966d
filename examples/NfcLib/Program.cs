// The NFC card library played as the game plays it, on the simulated reader of stubs/NfcReader.
// Reads lines: `present <uidhex> desfire|ntag`, `remove`, or a command with its arguments
// (`WriteName Hero`, `ReadName`, `AddRelic 1 7 0`, `IsSealed`...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Cyvatec.Communication.Abstraction.Core;
using Cyvatec.Communication.NFC.Lib;
using Cyvatec.Communication.NFC.Lib.AppManager;
using Cyvatec.Communication.NFC.Reader.Helpers;
using Cyvatec.Communication.NFC.Reader.Model;
using Cyvatec.Communication.Security.Core;
using NfcReader;

var reader = new SimulatedReader(Path.Combine(AppContext.BaseDirectory, "cards.json"));
NFCAdapter.Instance.AddConnector(reader);
var lib = new NFCCardLib(NFCAdapter.Instance, new Dictionary<ETagTypes, ISecurity>
{
    [ETagTypes.DESFire] = new SimulatedDESFireSecurity(reader),
    [ETagTypes.NTag] = new SimulatedNTagSecurity(reader),
});

lib.ProviderReady += (s, e) => Console.WriteLine($"ProviderReady {e.CardProviderName}");
lib.ProviderNotReady += (s, e) => Console.WriteLine("ProviderNotReady");
lib.CardDetected += (s, e) => Console.WriteLine($"CardDetected {e.ReaderName}");
lib.CardLost += (s, e) => Console.WriteLine("CardLost");
lib.WaitingCard += (s, e) => Console.WriteLine($"WaitingCard {e.PendingAction}");
lib.Received += (s, e) => Console.WriteLine($"Received {e.Action} {Convert.ToHexString((byte[])e.RawData.Data)}"
    + (e.Action == Cyvatec.Communication.Abstraction.Core.Action.READ_NAME ? $" \"{Encoding.UTF8.GetString((byte[])e.RawData.Data)}\"" : ""));
lib.ReceivingFailed += (s, e) => Console.WriteLine($"ReceivingFailed {e.CardAction} {e.Error}");
lib.Updated += (s, e) => Console.WriteLine($"Updated {e.UpdatedAction}");
lib.UpdatingFailed += (s, e) => Console.WriteLine($"UpdatingFailed {e.CardAction} {e.Error}");

lib.AutoInitialize();

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    try
    {
        if (words[0] == "present") reader.Present(words[1].ToBytes(), Enum.Parse<ETagTypes>(words[2], true));
        else if (words[0] == "remove") reader.Remove();
        else
        {
            // ICardTransmitter's commands, then the library's others (IsSealed, Seal, UnSeal).
            object target = lib;
            var method = typeof(ICardTransmitter).GetMethod(words[0]);
            if (method == null) { target = lib.ApplicationsManager; method = typeof(AppsManager).GetMethod(words[0]); }
            if (method == null) { Console.WriteLine($"unknown command {words[0]}"); continue; }
            var values = method.GetParameters().Select((p, i) => i + 1 < words.Length
                ? Convert.ChangeType(words[i + 1], p.ParameterType) : p.DefaultValue).ToArray();
            method.Invoke(target, values);
        }
    }
    catch (Exception e)
    {
        Console.WriteLine($"error: {e.GetBaseException().Message}");
    }
}
