/*
 * Contracts for the object that writes protected card data, where each write reports success as a
 * bool. The properties are set-only, so the session token, API URL and tag UID are handed in and
 * cannot be read back through these interfaces. The DESFire variant adds skins, relics, traits and
 * sealing to the shared card writes, and the NTag variant adds a faction setter.
 */
namespace Cyvatec.Communication.Security.Core
{
    /// <summary>
    /// Security handed in by the caller; it signs and writes the protected files of a card.
    /// </summary>
    public interface ISecurity
    {
        string SessionToken { set; }

        string APIUrl { set; }
    }

    public interface IDESFireSecurity : ISecurity
    {
        byte[] TagUid { set; }

        bool WriteAuthFile();

        bool WriteNameFile(byte[] name);

        bool WriteActiveFile(int talent);

        bool WritePassiveFile(int talent);

        bool WriteCard();

        bool Format();

        bool Personnalize();

        bool AugmentLevel();

        bool ResetExpFile();

        bool AddSkin(byte[] skin, bool active);

        bool SetActiveSkin(byte slot);

        bool AddRelic(byte[] relic, byte slot);

        bool RemoveRelic(byte slot);

        bool AddTrait(byte[] trait, byte slot);

        bool RemoveTrait(byte slot);

        bool Seal();

        bool UnSeal();
    }

    public interface INTagSecurity : ISecurity
    {
        byte[] TagUid { set; }

        bool WriteActiveFile(int talent);

        bool WriteCard();

        bool Format();

        bool Personnalize();

        bool AugmentLevel();

        bool SetFaction(byte faction);
    }
}
