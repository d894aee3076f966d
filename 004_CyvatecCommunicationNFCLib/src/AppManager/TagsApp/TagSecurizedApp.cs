/*
 * Factory for the write-side commands. Each method looks up the security it needs in Securities at
 * call time, casts it, and passes it with the inherited OnActionSucceeded and OnActionFailed
 * callbacks to a new command, so outcomes come back as this app's events. Every command gets the
 * same security instances, so SessionToken and APIUrl set here also reach commands built earlier,
 * and the shown commands set TagUid themselves before each call. The adapter given to the
 * constructor is neither stored nor used.
 */
using System.Collections.Generic;
using Cyvatec.Communication.NFC.Lib.AppManager.TagsApp.TagCommand;
using Cyvatec.Communication.NFC.Lib.Core;
using Cyvatec.Communication.NFC.Reader.Model;
using Cyvatec.Communication.Security.Core;

namespace Cyvatec.Communication.NFC.Lib.AppManager.TagsApp
{
    /// <summary>
    /// Builds secured commands. Each one receives the DESFire or NTag security from the Securities
    /// dictionary, cast to the interface that command expects.
    /// </summary>
    public class TagSecurizedApp : ATagApp, ISecurizedApp
    {
        #region Field

        /// <summary>
        /// Holds the last token set through SessionToken, and is null until the first set.
        /// </summary>
        private string sessionToken;
        #endregion

        #region Property
        /// <summary>
        /// Must contain DESFire and NTag entries. Otherwise the SessionToken setter and the factory
        /// methods throw KeyNotFoundException, and an entry of the wrong type throws
        /// InvalidCastException on the cast.
        /// </summary>
        public Dictionary<ETagTypes, ISecurity> Securities { get; private set; }
        #endregion

        #region Accessor

        /// <summary>
        /// The setter stores the field before indexing. If the DESFire or NTag lookup throws, the
        /// getter already returns the new token while the securities keep the old one, and a
        /// DESFire failure also stops NTag from being updated.
        /// </summary>
        public string SessionToken
        {
            get { return sessionToken; }
            // Only the DESFire and NTag securities get the token. Any other entries in Securities
            // keep their previous token.
            set
            {
                sessionToken = value;
                Securities[ETagTypes.DESFire].SessionToken = sessionToken;
                Securities[ETagTypes.NTag].SessionToken = sessionToken;
            }
        }

        /// <summary>
        /// This is write-only and the value is not stored. It goes to every entry present now,
        /// other types included, unlike SessionToken. Entries added later never receive it, and an
        /// empty dictionary makes it a no-op.
        /// </summary>
        public string APIUrl
        {
            set
            {
                foreach (var s in Securities.Values)
                {
                    s.APIUrl = value;
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The dictionary reference is kept, not copied, so the factory methods see any entries the
        /// caller adds or replaces afterwards. A null dictionary fails only later, on first use.
        /// </summary>
        public TagSecurizedApp(NFCAdapter adapter, Dictionary<ETagTypes, ISecurity> securities)
        {
            Securities = securities;
        }
        #endregion

        #region ISecurizedApp

        /// <summary>
        /// The DESFire entry must be an IDESFireSecurity.
        /// </summary>
        public IActionCommand WriteAuth()
        {
            return new WriteAuthTagCommand(OnActionSucceeded,
                    OnActionFailed,
                    (IDESFireSecurity) Securities[ETagTypes.DESFire]);
        }

        /// <summary>
        /// Both WriteAuth and Auth use the DESFire entry, and Auth builds the command that calls
        /// WriteAuthFile.
        /// </summary>
        public IActionCommand Auth()
        {
            return new AuthTagCommand(OnActionSucceeded,
                                      OnActionFailed,
                                      (IDESFireSecurity)Securities[ETagTypes.DESFire]);
        }

        /// <summary>
        /// The NTag entry must be an INTagSecurity.
        /// </summary>
        public IActionCommand SetFaction(int faction)
        {
            // Only the lowest byte of faction, in BitConverter order, reaches the tag, as traced
            // in SetFactionTagCommand.
            return new SetFactionTagCommand(OnActionSucceeded,
                OnActionFailed,
                (INTagSecurity)Securities[ETagTypes.NTag],
                faction);
        }

        /// <summary>
        /// Seal and UnSeal get the same DESFire instance, so they share its TagUid and
        /// SessionToken.
        /// </summary>
        public IActionCommand Seal()
        {
            return new SealTagCommand(OnActionSucceeded,
                                      OnActionFailed,
                                      (IDESFireSecurity)Securities[ETagTypes.DESFire]);
        }

        public IActionCommand UnSeal()
        {
            return new UnSealTagCommand(OnActionSucceeded,
                                      OnActionFailed,
                                      (IDESFireSecurity)Securities[ETagTypes.DESFire]);
        }

        public IActionCommand AddTrait(int edition, int id, byte slot)
        {
            // Edition and id keep only their low 16 bits once AddTraitTagCommand packs them, and
            // slot is passed as one byte.
            return new AddTraitTagCommand(OnActionSucceeded,
                                          OnActionFailed,
                                          (IDESFireSecurity) Securities[ETagTypes.DESFire],
                                          edition,
                                          id, 
                                          slot);
        }

        /// <summary>
        /// Removal takes only the slot, not the edition and id used when adding.
        /// </summary>
        public IActionCommand RemoveTrait(byte slot)
        {
            return new RemoveTraitTagCommand(OnActionSucceeded,
                                          OnActionFailed,
                                          (IDESFireSecurity)Securities[ETagTypes.DESFire],
                                          slot);
        }

        /// <summary>
        /// Needs both securities, so DESFire and NTag must both be present and correctly typed.
        /// </summary>
        public IActionCommand AugmentLevel()
        {
            return new AugmentLevelTagCommand(OnActionSucceeded,
                                      OnActionFailed,
                                      (IDESFireSecurity)Securities[ETagTypes.DESFire],
                                      (INTagSecurity)Securities[ETagTypes.NTag]);
        }

        /// <summary>
        /// The name string is passed on unchanged with no check here, so a null name also reaches
        /// the command.
        /// </summary>
        public IActionCommand WriteName(string name)
        {
            return new WriteNameTagCommand(OnActionSucceeded,
                                  OnActionFailed,
                                  (IDESFireSecurity)Securities[ETagTypes.DESFire],
                                  name);
        }

        /// <summary>
        /// Takes no arguments and reads only the DESFire entry.
        /// </summary>
        public IActionCommand ResetExp()
        {
            return new ResetExpTagCommand(OnActionSucceeded,
                                          OnActionFailed,
                                          (IDESFireSecurity)Securities[ETagTypes.DESFire]);
        }

        public IActionCommand SetActiveSkin(byte id)
        {
            return new SetActiveSkinTagCommand(OnActionSucceeded,
                                               OnActionFailed,
                                               (IDESFireSecurity)Securities[ETagTypes.DESFire],
                                               id);
        }

        /// <summary>
        /// Active defaults to true. The id is an int here but a byte in SetActiveSkin.
        /// </summary>
        public IActionCommand AddSkin(int id, bool active=true)
        {
            return new AddSkinTagCommand(OnActionSucceeded,
                                         OnActionFailed,
                                         (IDESFireSecurity)Securities[ETagTypes.DESFire],
                                         id, active);
        }

        /// <summary>
        /// RemoveRelic and AddRelic mirror RemoveTrait and AddTrait: removal takes only the slot,
        /// and adding takes edition, id and slot.
        /// </summary>
        public IActionCommand RemoveRelic(byte slot)
        {
            return new RemoveRelicTagCommand(OnActionSucceeded,
                                             OnActionFailed,
                                             (IDESFireSecurity)Securities[ETagTypes.DESFire],
                                             slot);
        }

        public IActionCommand AddRelic(int edition, int id, byte slot)
        {
            return new AddRelicTagCommand(OnActionSucceeded,
                                          OnActionFailed,
                                          (IDESFireSecurity)Securities[ETagTypes.DESFire],
                                          edition,
                                          id,
                                          slot);
        }

        /// <summary>
        /// WriteCard, WriteActive, Format and Personnalize need both entries, while WritePassive,
        /// like most others, needs only DESFire.
        /// </summary>
        public IActionCommand WriteCard()
        {
            return new WriteCardTagCommand(OnActionSucceeded,
                             OnActionFailed,
                             (IDESFireSecurity)Securities[ETagTypes.DESFire],
                             (INTagSecurity)Securities[ETagTypes.NTag]);
        }

        public IActionCommand WriteActive(int talent)
        {
            return new WriteActiveTagCommand(OnActionSucceeded,
                                     OnActionFailed,
                                     (IDESFireSecurity)Securities[ETagTypes.DESFire],
                                     (INTagSecurity)Securities[ETagTypes.NTag],
                                     talent);
        }

        /// <summary>
        /// Unlike WriteActive, this passes no NTag security.
        /// </summary>
        public IActionCommand WritePassive(int talent)
        {
            return new WritePassiveTagCommand(OnActionSucceeded,
                                   OnActionFailed,
                                   (IDESFireSecurity)Securities[ETagTypes.DESFire],
                                   talent);
        }

        /// <summary>
        /// Uses both the DESFire and NTag securities.
        /// </summary>
        public IActionCommand Format()
        {
            return new FormatTagCommand(OnActionSucceeded,
                                     OnActionFailed,
                                     (IDESFireSecurity)Securities[ETagTypes.DESFire],
                                     (INTagSecurity)Securities[ETagTypes.NTag]);
        }

        /// <summary>
        /// Both casts run before the constructor, so a wrong type in either entry throws
        /// InvalidCastException here and no command is built.
        /// </summary>
        public IActionCommand Personnalize()
        {
            return new PersonnalizeTagCommand(OnActionSucceeded,
                                     OnActionFailed,
                                     (IDESFireSecurity)Securities[ETagTypes.DESFire],
                                     (INTagSecurity)Securities[ETagTypes.NTag]);
        }
        #endregion

    }
}
