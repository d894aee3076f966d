/*
 * Declares the operations of a secured card application, where each method only builds and returns
 * an IActionCommand that is then run through its Execute with a device and tag. Because the
 * interface extends IAppObservable, implementers also expose the ActionSucceeded and ActionFailed
 * events for the results of those commands.
 */
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager
{
    /// <summary>
    /// Définition d'un commande de gestion d'application sécurisée
    /// </summary>
    public interface ISecurizedApp : IAppObservable
    {
        IActionCommand Seal();

        IActionCommand UnSeal();

        IActionCommand AddTrait(int edition, int id, byte slot);

        IActionCommand RemoveTrait(byte slot);

        IActionCommand WriteName(string name);

        IActionCommand AugmentLevel();

        IActionCommand ResetExp();

        IActionCommand SetActiveSkin(byte id);

        /// <summary>
        /// Callers that leave out active pass true.
        /// </summary>
        IActionCommand AddSkin(int id, bool active = true);

        IActionCommand AddRelic(int edition, int id, byte slot);

        IActionCommand RemoveRelic(byte slot);

        IActionCommand WriteCard();

        IActionCommand WriteActive(int talent);

        IActionCommand WritePassive(int talent);

        IActionCommand WriteAuth();

        IActionCommand Auth();

        IActionCommand Format();

        IActionCommand Personnalize();

        IActionCommand SetFaction(int faction);
    }
}
