/*
 * Checks the card-format building blocks at byte level. They include ECDSA sign and verify with a
 * generated secp192r1 key, and the bit-packed serialisation of headers, events, conditions,
 * expressions and family-specific data. They also cover the mask serializer path through
 * CardSerializer and the APDU bytes the DESFire command classes produce. Most serialisation tests
 * write with ToBytes, read back with a ref byte[] constructor that consumes what it parses, and
 * assert both equality and that trailing bytes are left unread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvatec.Communication.Security.ECCSignature;
using Cyvatec.DataCore;
using Cyvatec.Serializer.Abstraction;
using Cyvatec.Serializer.Abstraction.Model;
using Cyvatec.Serializer.Mask;
using Org.BouncyCastle.Asn1.Sec;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using WSCT.DESFireEv1;
using WSCT.DESFireEv1.Commands;
using WSCT.ISO7816;
using Xunit;

namespace Vallavex.Tests
{
    public class Part1SignerTests
    {
        [Fact]
        public void Sign_then_verify_accepts_the_data_and_refuses_a_changed_byte()
        {
            // The private key is the raw unsigned scalar D and the public key the uncompressed
            // point encoding, the forms that Signer receives.
            var curve = SecNamedCurves.GetByName("secp192r1");
            var generator = new ECKeyPairGenerator();
            generator.Init(new ECKeyGenerationParameters(new ECDomainParameters(curve.Curve, curve.G, curve.N), new SecureRandom()));
            var pair = generator.GenerateKeyPair();
            var privateKey = ((ECPrivateKeyParameters)pair.Private).D.ToByteArrayUnsigned();
            var publicKey = ((ECPublicKeyParameters)pair.Public).Q.GetEncoded(false);
            var data = new byte[] { 0x20, 0x07, 0x37, 0x55, 0x01, 0xAB, 0xCD };
            var signer = new Signer();

            // Sign returns the two signature halves, which are passed back separately to
            // VerifySignature.
            var rs = signer.Sign(data, privateKey);

            Assert.True(signer.VerifySignature(data, rs[0], rs[1], publicKey));
            // Flipping a single bit of one byte must make verification fail.
            data[3] ^= 0x01;
            Assert.False(signer.VerifySignature(data, rs[0], rs[1], publicKey));
        }
    }

    public class Part1SerializerTests
    {
        // End 2, end turn 3, start 3 / start turn 5, uses 2 / one condition; the condition holds
        // expression 3 0 200 7 (26 bits) and one effect whose expression is 3 7 (12 bits).
        private static readonly byte[] EventBytes =
        {
            0x02, 0x03, 0x65, 0x11,
            0x1A, 0x0C, 0x0C, 0x81, 0xC0, 0x01,
            0x21, 0x01, 0x03, 0x00, 0x0C, 0x0C, 0x70
        };

        private static Event MakeEvent()
        {
            // The effect's 12-bit expression packs codes 3 and 7 as 000011 000111, padded to 0x0C
            // 0x70, the last two bytes of EventBytes.
            var effect = new Effect(0x21, 0x01, 0x03, 0x00, 12, new Expression(12, new byte[] { 3, 7 }));
            var condition = new Condition(16, 26, new Expression(26, new byte[] { 3, 0, 200, 7 }), 1, new[] { effect });
            // A new instance is built on each call, so tests compare a fresh event with one that
            // was read back.
            return new Event(2, 3, 3, 5, 2, 0, 1, new[] { condition }, new byte[0], 0);
        }

        private static Header MakeHeader(EFamily family, byte events)
        {
            // The family decides which special data the header carries; events is the count
            // written into the header, and an event list is supplied only when it is above zero.
            ISpecialData data = family == EFamily.CHAMPION
                ? new ChampionData(new byte[] { 0, 1 }, new byte[] { 0, 2 }, new byte[] { 0, 3 }, new byte[] { 0, 4 }, 5, 0)
                : (ISpecialData)new ActionData(3, 7, 1, 0, 1, 0, 1, 0, 1, 0);
            return new Header(family, new List<CardType>(), new byte[] { 0xAB, 0xCD }, 0x42, 9, data, events,
                events > 0 ? new[] { MakeEvent() } : new Event[0]);
        }

        [Theory]
        [InlineData(EFamily.CHAMPION)]
        [InlineData(EFamily.ACTION)]
        public void Header_with_an_event_round_trips(EFamily family)
        {
            var header = MakeHeader(family, 1);

            var bytes = header.ToBytes();
            // The ref constructor consumes the bytes it parses, so an empty remainder shows the
            // reader takes exactly what ToBytes wrote.
            var read = new Header(ref bytes);

            Assert.Equal(header, read);
            Assert.Empty(bytes);
        }

        [Fact]
        public void Event_packs_its_fields_condition_and_effect_and_reads_them_back()
        {
            // Inside EventBytes, 0x1A is the condition expression's bit length 26 and 0x0C the
            // effect expression's 12, each ahead of its packed expression.
            Assert.Equal(EventBytes, MakeEvent().ToBytes());

            var bytes = (byte[])EventBytes.Clone();
            var read = new Event(ref bytes);

            Assert.Equal(MakeEvent(), read);
            Assert.Equal(2, read.Uses);
            Assert.Empty(bytes);
        }

        [Fact]
        public void Condition_of_an_element_other_than_16_reads_back_the_same()
        {
            // Reuses the sample's effects; element 3 covers the path for elements other than 16.
            var condition = new Condition(3, 26, new Expression(26, new byte[] { 3, 0, 200, 7 }), 1, MakeEvent().Conditions[0].Effects);

            var bytes = condition.ToBytes();

            Assert.Equal(condition, new Condition(ref bytes));
            Assert.Empty(bytes);
        }

        [Fact]
        public void Expression_packs_6_bit_codes_and_an_8_bit_value_after_0()
        {
            // 3, 0, 200, 7 pack as 000011 000000 11001000 000111 (6+6+8+6 = 26 bits), padded to
            // 00001100 00001100 10000001 11000000, which is 0C 0C 81 C0.
            Assert.Equal(new byte[] { 0x0C, 0x0C, 0x81, 0xC0 }, new Expression(26, new byte[] { 3, 0, 200, 7 }).ToBytes());

            var bytes = new byte[] { 0x0C, 0x0C, 0x81, 0xC0, 0xEE };
            // The 26-bit length tells the reader to take four bytes and leave 0xEE.
            var read = new Expression(26, ref bytes);

            Assert.Equal(new byte[] { 3, 0, 200, 7 }, read.Express);
            Assert.Equal(new byte[] { 0xEE }, bytes);
        }

        [Fact]
        public void Card_serializer_with_mask_commissioner_makes_a_mask_the_mask_serializer_reads_back()
        {
            var header = MakeHeader(EFamily.ACTION, 1);
            var maskSerializer = new MaskSerializer();
            // The commissioner is set on the shared singleton so that Serialize returns a Mask;
            // the setting stays for any later user of CardSerializer.Instance.
            CardSerializer.Instance.Commissioner = maskSerializer;

            var mask = Assert.IsType<Mask>(CardSerializer.Instance.Serialize(header));
            var read = maskSerializer.Deserialize(mask);

            Assert.Equal(header.ToBytes(), mask.Data);
            // The evolutivity mask is the header's 0xAB 0xCD bytes followed by the event bytes.
            Assert.Equal(new byte[] { 0xAB, 0xCD }.Concat(EventBytes), mask.EvolutivityMask);
            // The mask's own header and the header read back by the mask serializer must carry the
            // same fields.
            foreach (var h in new[] { mask.Header, read })
            {
                Assert.Equal(EFamily.ACTION, h.Family);
                Assert.Equal(0x42, h.Id);
                Assert.Equal(9, h.Edition);
                Assert.Equal(header.SpecialData, h.SpecialData);
                Assert.Equal(1, h.NbEvents);
            }
        }

        private class NotAMask : ISerializable
        {
            public object Data => new byte[] { 0x20, 0x01, 0, 0, 0 };
        }

        [Fact]
        public void Mask_serializer_refuses_what_is_not_a_mask()
        {
            // A plain ISerializable is refused with IncompatibleSerializableException, even though
            // its data looks like a header.
            Assert.Throws<IncompatibleSerializableException>(() => new MaskSerializer().Deserialize(new NotAMask()));
        }

        [Theory]
        [InlineData(0x55, 1, 0, 1, 0, 1, 0, 1, 0)]
        [InlineData(0xAA, 0, 1, 0, 1, 0, 1, 0, 1)]
        public void Action_data_packs_uses_cost_and_one_bit_per_flag(byte flags, byte complexity, byte bleeding,
            byte lifesteal, byte fatigue, byte paralysis, byte perforating, byte critical, byte unstoppable)
        {
            // 0x37 holds uses 3 and cost 7 in its two nibbles. The next byte holds one flag per
            // bit, complexity at bit 0 up to unstoppable at bit 7, so 0x55 sets complexity,
            // lifesteal, paralysis and critical.
            var bytes = new byte[] { 0x37, flags, 0xEE };
            var data = new ActionData(ref bytes);

            Assert.Equal(new byte[] { 3, 7, complexity, bleeding, lifesteal, fatigue, paralysis, perforating, critical, unstoppable },
                new[] { data.Uses, data.Cost, data.Complexity, data.Bleeding, data.Lifesteal, data.Fatigue, data.Paralysis, data.Perforating, data.Critical, data.Unstoppable });
            Assert.Equal(new byte[] { 0xEE }, bytes);
            // ToBytes writes back only the two bytes that were read.
            Assert.Equal(new byte[] { 0x37, flags }, data.ToBytes());
        }

        [Fact]
        public void Champion_data_is_ip_sp_rp_hp_then_start_time()
        {
            // Ip, Sp, Rp and Hp take two bytes each and StartTime takes one, nine bytes in all,
            // leaving 0xEE.
            var bytes = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 0xEE };
            var data = new ChampionData(ref bytes);

            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, data.Ip.Concat(data.Sp).Concat(data.Rp).Concat(data.Hp).Append(data.StartTime));
            Assert.Equal(new byte[] { 0xEE }, bytes);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, data.ToBytes());
        }

        [Theory]
        [InlineData(0x29)]
        [InlineData(0x89)]
        public void Header_family_codes_1_and_4_read_as_action(byte first)
        {
            // 0x29 is 001 01001 and 0x89 is 100 01001: the top three bits give family code 1 or 4,
            // and the low five bits give edition 9.
            var bytes = new byte[] { first, 0x42, 0x37, 0x55, 0x00, 0xAB, 0xCD };
            var header = new Header(ref bytes);

            Assert.Equal(EFamily.ACTION, header.Family);
            Assert.Equal(9, header.Edition);
            // Both inputs are written back with code 1, so 0x89 comes out as 0x29.
            Assert.Equal(0x29, header.ToBytes()[0]);
        }
    }

    public class Part1DesfireCommandTests
    {
        /// <summary>
        /// Native DESFire commands are wrapped as class 90, the instruction, zero P1 and P2, Lc,
        /// the data and a trailing 00 Le; the NDEF selects are plain ISO 7816 SELECTs with class
        /// 00.
        /// </summary>
        public static TheoryData<CommandAPDU, string> Commands => new TheoryData<CommandAPDU, string>
        {
            { new SelectApplicationCommand(new byte[] { 0x01, 0x02, 0x03 }), "905A00000303020100" },
            { new ReadDataCommand(0x02, 0x10, 0x0102), "90BD0000070210000002010000" },
            {
                new CreateFileCommand(0x01, CommunicationSettings.Mac,
                    new AccessRights(KeyAccessRights.Key1, KeyAccessRights.Key2, KeyAccessRights.Key3, KeyAccessRights.Key4), 0x20),
                "90CD0000070101341220000000"
            },
            {
                new CreateApplicationCommand(new byte[] { 0x01, 0x02, 0x03 },
                    new ApplicationKeySettings(KeyAccessRights.Key1,
                        KeySettings.MasterKeyChangeable | KeySettings.NoAuthenticationRequestForDirectoryAccess | KeySettings.ConfigurationNotFrozen),
                    KeyType.Aes, 2),
                "90CA000005030201" + "1B82" + "00"
            },
            { new SelectNdefTagApplicationCommand(), "00A4040007D276000085010100" },
            { new SelectCapabilityContainerCommand(), "00A4000C02E103" },
            { new SelectNdefDataFileCommand(new byte[] { 0xE1, 0x04 }, 0), "00A4000C02E10400" },
        };

        [Theory]
        [MemberData(nameof(Commands))]
        public void Command_encodes_as_a_short_apdu(CommandAPDU command, string expected)
        {
            // Multi-byte fields go out least significant byte first: the AID 01 02 03 becomes 03
            // 02 01, ReadData's offset 0x10 and length 0x0102 become 100000 and 020100, and the
            // file size 0x20 becomes 200000.
            Assert.Equal(expected, Convert.ToHexString(command.BinaryCommand));
        }
    }
}
