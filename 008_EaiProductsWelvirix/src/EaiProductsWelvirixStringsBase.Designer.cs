namespace Eai.Products.Welvirix {
    /// <summary>
    ///   Classe de ressource fortement typée, destinée notamment à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class EaiProductsWelvirixStringsBase {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EaiProductsWelvirixStringsBase() {
        }
        
        /// <summary>
        ///   Retourne l'instance d'une classe ResourceManager.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Eai.Products.Welvirix.EaiProductsWelvirixStringsBase", typeof(EaiProductsWelvirixStringsBase).Assembly);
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
        ///   Recherche une chaîne localisée semblable à Portail d’authentification.
        /// </summary>
        internal static string AuthorizationPortalArchiveName {
            get {
                return ResourceManager.GetString("AuthorizationPortalArchiveName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Portail d’autorisation.
        /// </summary>
        internal static string AuthorizationPortalName {
            get {
                return ResourceManager.GetString("AuthorizationPortalName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Autorisé par {0}.
        /// </summary>
        internal static string AuthorizedBySageStatus {
            get {
                return ResourceManager.GetString("AuthorizedBySageStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre opération bancaire électronique est bien parvenue à {0} et a été autorisée..
        /// </summary>
        internal static string BankingAuthorizedBySageMessage {
            get {
                return ResourceManager.GetString("BankingAuthorizedBySageMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre opération bancaire électronique est bien parvenue au produit {0}..
        /// </summary>
        internal static string BankingReceivedBySageProductMessage {
            get {
                return ResourceManager.GetString("BankingReceivedBySageProductMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre opération bancaire électronique est bien parvenue à {0} et a été rejetée..
        /// </summary>
        internal static string BankingRejectedBySageMessage {
            get {
                return ResourceManager.GetString("BankingRejectedBySageMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Un problème est survenu lors de la connexion à {0}. Si le problème persiste, contactez le support..
        /// </summary>
        internal static string ConnectionTestProductFailed {
            get {
                return ResourceManager.GetString("ConnectionTestProductFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre déclaration est bien parvenue à {0} et a été autorisée..
        /// </summary>
        internal static string DeclarationAuthorizedBySageMessage {
            get {
                return ResourceManager.GetString("DeclarationAuthorizedBySageMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre déclaration est bien parvenue au produit {0}..
        /// </summary>
        internal static string DeclarationReceivedBySageProductMessage {
            get {
                return ResourceManager.GetString("DeclarationReceivedBySageProductMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre déclaration est bien parvenue à {0} et a été rejetée..
        /// </summary>
        internal static string DeclarationRejectedBySageMessage {
            get {
                return ResourceManager.GetString("DeclarationRejectedBySageMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de l&apos;ouverture des données..
        /// </summary>
        internal static string ErrorDataOpen {
            get {
                return ResourceManager.GetString("ErrorDataOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de la transformation des données..
        /// </summary>
        internal static string ErrorDataTranslate {
            get {
                return ResourceManager.GetString("ErrorDataTranslate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Il y a eu une erreur lors du test de connexion. Si le problème persiste, contactez le support..
        /// </summary>
        internal static string ErrorDucsTestMessage {
            get {
                return ResourceManager.GetString("ErrorDucsTestMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pour avoir accès à vos anciennes données, vous devez quitter ce produit..
        /// </summary>
        internal static string ErrorTseAccessOldData {
            get {
                return ResourceManager.GetString("ErrorTseAccessOldData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La base de données du déclarant n&apos;a pas été copiée car la base de données de destination existe déjà..
        /// </summary>
        internal static string ErrorTseDatabaseAlreadyExist {
            get {
                return ResourceManager.GetString("ErrorTseDatabaseAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La base de données du déclarant n&apos;a pas été copiée car la base de données de destination existe déjà..
        ///Il est conseillé de quitter l&apos;application pour configurer votre espace de travail puis d&apos;importer la base source dans le répertoire de destination..
        /// </summary>
        internal static string ErrorTseDatabaseAlreadyExistNew {
            get {
                return ResourceManager.GetString("ErrorTseDatabaseAlreadyExistNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de récupérer l&apos;ancienne base de données..
        /// </summary>
        internal static string ErrorTseFailedGetOldData {
            get {
                return ResourceManager.GetString("ErrorTseFailedGetOldData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le chemin du dossier n&apos;existe plus, merci de changer ce chemin..
        /// </summary>
        internal static string ErrorTseFolderMissing {
            get {
                return ResourceManager.GetString("ErrorTseFolderMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le dossier d&apos;origine est obligatoire..
        /// </summary>
        internal static string ErrorTseOldDataMissing {
            get {
                return ResourceManager.GetString("ErrorTseOldDataMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Reçu par le produit {0}.
        /// </summary>
        internal static string ReceivedBySageProductStatus {
            get {
                return ResourceManager.GetString("ReceivedBySageProductStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rejeté par {0}.
        /// </summary>
        internal static string RejectedBySageStatus {
            get {
                return ResourceManager.GetString("RejectedBySageStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur lors de l&apos;envoi à {0}.
        /// </summary>
        internal static string SageSendErrorStatus {
            get {
                return ResourceManager.GetString("SageSendErrorStatus", resourceCulture);
            }
        }
    }
}
