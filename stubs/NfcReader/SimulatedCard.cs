// Stand-in for the cards a reader would see (no hardware here): a DESFire card is its applications
// (AID -> file id -> bytes), an Ultralight/NTag card its pages; read from cards.json beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Cyvatec.Communication.NFC.Reader.Helpers;
using Cyvatec.Communication.NFC.Reader.Model;

namespace NfcReader
{
    public class SimulatedCard
    {
        public const int NTAG_SIZE = 180;

        public byte[] Uid { get; set; }

        public ETagTypes Type { get; set; }

        /// <summary>
        /// AID as hex (as the library's applications write it) -> file id -> file content.
        /// </summary>
        public Dictionary<string, Dictionary<byte, byte[]>> Applications { get; set; } = new Dictionary<string, Dictionary<byte, byte[]>>();

        public byte[] Pages { get; set; } = new byte[NTAG_SIZE];

        public static List<SimulatedCard> Load(string path)
        {
            using var json = JsonDocument.Parse(File.ReadAllText(path));
            return json.RootElement.GetProperty("cards").EnumerateArray().Select(c => new SimulatedCard
            {
                Uid = c.GetProperty("uid").GetString().ToBytes(),
                Type = Enum.Parse<ETagTypes>(c.GetProperty("type").GetString(), true),
                Applications = c.TryGetProperty("applications", out var apps)
                    ? apps.EnumerateObject().ToDictionary(a => a.Name.ToUpperInvariant(),
                        a => a.Value.EnumerateObject().ToDictionary(f => f.Name.ToBytes()[0], f => f.Value.GetString().ToBytes()))
                    : new Dictionary<string, Dictionary<byte, byte[]>>(),
                Pages = c.TryGetProperty("pages", out var pages) ? pages.GetString().ToBytes() : new byte[NTAG_SIZE],
            }).ToList();
        }
    }
}
