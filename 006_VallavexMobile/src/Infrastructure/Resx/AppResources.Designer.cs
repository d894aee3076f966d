namespace Vallavex.Mobile.Infrastructure.Resx {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Vallavex.Mobile.Infrastructure.Resx.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compte.
        /// </summary>
        internal static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Activer.
        /// </summary>
        internal static string Activate {
            get {
                return ResourceManager.GetString("Activate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bluetooth.
        /// </summary>
        internal static string Bluetooth {
            get {
                return ResourceManager.GetString("Bluetooth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La connexion Bluetooth nécessite votre appareil et un ordinateur à proximité.
        /// </summary>
        internal static string BluetoothHelp {
            get {
                return ResourceManager.GetString("BluetoothHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler.
        /// </summary>
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à LIAISON ET CONNEXION.
        /// </summary>
        internal static string ConnectivityOptions {
            get {
                return ResourceManager.GetString("ConnectivityOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Désactiver.
        /// </summary>
        internal static string Deactivate {
            get {
                return ResourceManager.GetString("Deactivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Édition.
        /// </summary>
        internal static string Edition {
            get {
                return ResourceManager.GetString("Edition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Jeu de base.
        /// </summary>
        internal static string Edition0 {
            get {
                return ResourceManager.GetString("Edition0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nécroma.
        /// </summary>
        internal static string Edition1 {
            get {
                return ResourceManager.GetString("Edition1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rétribution.
        /// </summary>
        internal static string Edition2 {
            get {
                return ResourceManager.GetString("Edition2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Éditions.
        /// </summary>
        internal static string EditionAll {
            get {
                return ResourceManager.GetString("EditionAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Éd..
        /// </summary>
        internal static string EditionShort {
            get {
                return ResourceManager.GetString("EditionShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Courriel.
        /// </summary>
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Entrez une adresse courriel. Si vous souhaitez qu&apos;elle reste privée, utilisez un courriel anonyme..
        /// </summary>
        internal static string EmptyEmail {
            get {
                return ResourceManager.GetString("EmptyEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Entrez un mot de passe pour sécuriser les informations de votre compte..
        /// </summary>
        internal static string EmptyPassword {
            get {
                return ResourceManager.GetString("EmptyPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez confirmer votre mot de passe..
        /// </summary>
        internal static string EmptyPasswordConfirmation {
            get {
                return ResourceManager.GetString("EmptyPasswordConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Entrez un pseudonyme existant, ce nom sera publié dans le classement de l&apos;application..
        /// </summary>
        internal static string EmptyUsername {
            get {
                return ResourceManager.GetString("EmptyUsername", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bibliothèque.
        /// </summary>
        internal static string Library {
            get {
                return ResourceManager.GetString("Library", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion.
        /// </summary>
        internal static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre pseudonyme ou votre mot de passe sont incorrects..
        /// </summary>
        internal static string LoginFailed {
            get {
                return ResourceManager.GetString("LoginFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun.
        /// </summary>
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;utilisation de la bibliothèque ne nécessite pas d&apos;autre entrée que votre téléphone..
        /// </summary>
        internal static string NoneHelp {
            get {
                return ResourceManager.GetString("NoneHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mot de passe.
        /// </summary>
        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Confirmation du mot de passe.
        /// </summary>
        internal static string PasswordConfirmation {
            get {
                return ResourceManager.GetString("PasswordConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les mots de passe sont différents.
        /// </summary>
        internal static string PasswordsUnmatch {
            get {
                return ResourceManager.GetString("PasswordsUnmatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre mot de passe doit faire au moins cinq caractères..
        /// </summary>
        internal static string PasswordTooShort {
            get {
                return ResourceManager.GetString("PasswordTooShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecteur.
        /// </summary>
        internal static string Reader {
            get {
                return ResourceManager.GetString("Reader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connecté.
        /// </summary>
        internal static string ReaderConnected {
            get {
                return ResourceManager.GetString("ReaderConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Désactivé.
        /// </summary>
        internal static string ReaderDisabled {
            get {
                return ResourceManager.GetString("ReaderDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connecté, activez ensuite le service choisi..
        /// </summary>
        internal static string ReaderEnabled {
            get {
                return ResourceManager.GetString("ReaderEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déplacez éventuellement votre appareil jusqu&apos;au lecteur..
        /// </summary>
        internal static string ReaderInterrupted {
            get {
                return ResourceManager.GetString("ReaderInterrupted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous pouvez lire une carte ou un coffre..
        /// </summary>
        internal static string ReaderReading {
            get {
                return ResourceManager.GetString("ReaderReading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Approchez votre appareil sur un coffre ou une carte du lecteur pour la lire..
        /// </summary>
        internal static string ReaderWorking {
            get {
                return ResourceManager.GetString("ReaderWorking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Coffre magasin.
        /// </summary>
        internal static string ShopChest {
            get {
                return ResourceManager.GetString("ShopChest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Coffre spécifique au magasin, il est impossible de le déverrouiller..
        /// </summary>
        internal static string ShopChestHelp {
            get {
                return ResourceManager.GetString("ShopChestHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Coffre magasin verrouillé.
        /// </summary>
        internal static string ShopChestLocked {
            get {
                return ResourceManager.GetString("ShopChestLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Coffre lu.
        /// </summary>
        internal static string ShopChestReading {
            get {
                return ResourceManager.GetString("ShopChestReading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bravo, vous avez gagné une carte ! &lt;/br&gt;Remplissez la formulaire ci-dessous pour la recevoir à votre domicile..
        /// </summary>
        internal static string ShopChestReward1 {
            get {
                return ResourceManager.GetString("ShopChestReward1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à N&apos;oubliez pas d&apos;attendre quelques jours pour vous assurer que la carte n&apos;est pas disponible sur Internet..
        /// </summary>
        internal static string ShopChestReward2 {
            get {
                return ResourceManager.GetString("ShopChestReward2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Présentez ce code au magasin Vallavex, ouvrez le coffre spécial et gagnez une carte rare..
        /// </summary>
        internal static string ShopChestWorking {
            get {
                return ResourceManager.GetString("ShopChestWorking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à S&apos;inscrire.
        /// </summary>
        internal static string Signup {
            get {
                return ResourceManager.GetString("Signup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre pseudonyme existe déjà, merci d&apos;en choisir un autre..
        /// </summary>
        internal static string SignupFailed {
            get {
                return ResourceManager.GetString("SignupFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre nouveau compte a bien été enregistré, vous pouvez vous connecter avec..
        /// </summary>
        internal static string SignupSuccess {
            get {
                return ResourceManager.GetString("SignupSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Carte non reconnue.
        /// </summary>
        internal static string UnrecognizedCard {
            get {
                return ResourceManager.GetString("UnrecognizedCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Coffre non reconnu..
        /// </summary>
        internal static string UnrecognizedChest {
            get {
                return ResourceManager.GetString("UnrecognizedChest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Entrez un courriel valide, de cette façon si vous perdez votre mot de passe vous serez en mesure de le réinitialiser.
        /// </summary>
        internal static string UnvalidEmail {
            get {
                return ResourceManager.GetString("UnvalidEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pseudonyme.
        /// </summary>
        internal static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Version.
        /// </summary>
        internal static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez vous assurer que l&apos;ordinateur est à proximité et que le service est activé..
        /// </summary>
        internal static string WaitingBluetooth {
            get {
                return ResourceManager.GetString("WaitingBluetooth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez vous assurer que WI-FI est connecté et que le service est activé..
        /// </summary>
        internal static string WaitingWifi {
            get {
                return ResourceManager.GetString("WaitingWifi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à WI-FI.
        /// </summary>
        internal static string Wifi {
            get {
                return ResourceManager.GetString("Wifi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La connexion WI-FI nécessite que vous soyez connecté à internet, compatible 3G et 4G..
        /// </summary>
        internal static string WifiHelp {
            get {
                return ResourceManager.GetString("WifiHelp", resourceCulture);
            }
        }
    }
}
