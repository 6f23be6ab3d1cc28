/*
 * Wraps each localized template that has a {0} placeholder in a method that fills it with a
 * product or portal name. Each method looks up the template through the generated base class,
 * which goes through the ResourceManager and any Culture override. It then formats the template
 * with the current culture. Templates without a placeholder are reachable only as base properties.
 */
namespace Eai.Products.Welvirix
{
    using System.Globalization;

    /// <summary>
    /// Each static method here hides the base property with the same name. Inside this class, the
    /// raw template is therefore reached by naming the base class explicitly.
    /// </summary>
    internal sealed class EaiProductsWelvirixStrings : EaiProductsWelvirixStringsBase
    {
        /// <summary>
        /// Autorisé par {0}.
        /// </summary>
        internal static string AuthorizedBySageStatus(System.String authorizationPortalName)
        {
            // Example: with Portail as the portal name, the template Autorisé par {0} gives
            // Autorisé par Portail. A missing resource makes GetString return null, and
            // string.Format then throws ArgumentNullException.
            return string.Format(CultureInfo.CurrentCulture, EaiProductsWelvirixStringsBase.AuthorizedBySageStatus, authorizationPortalName);
        }

        /// <summary>
        /// Votre opération bancaire électronique est bien parvenue à {0} et a été autorisée..
        /// </summary>
        internal static string BankingAuthorizedBySageMessage(System.String authorizationPortalName)
        {
            return string.Format(CultureInfo.CurrentCulture, EaiProductsWelvirixStringsBase.BankingAuthorizedBySageMessage, authorizationPortalName);
        }

        /// <summary>
        /// Votre opération bancaire électronique est bien parvenue au produit {0}..
        /// </summary>
        internal static string BankingReceivedBySageProductMessage(System.String authorizationPortalName)
        {
            // Same single-argument pattern: only {0} is replaced, and the argument is inserted as
            // given.
            return string.Format(CultureInfo.CurrentCulture, EaiProductsWelvirixStringsBase.BankingReceivedBySageProductMessage, authorizationPortalName);
        }

        /// <summary>
        /// Votre opération bancaire électronique est bien parvenue à {0} et a été rejetée..
        /// </summary>
        internal static string BankingRejectedBySageMessage(System.String authorizationPortalName)
        {
            return string.Format(CultureInfo.CurrentCulture, EaiProductsWelvirixStringsBase.BankingRejectedBySageMessage, authorizationPortalName);
        }

        /// <summary>
        /// Un problème est survenu lors de la connexion à {0}. Si le problème persiste, contactez le support..
        /// </summary>
        internal static string ConnectionTestProductFailed(System.String authorizationPortalName)
        {
            return string.Format(CultureInfo.CurrentCulture, EaiProductsWelvirixStringsBase.ConnectionTestProductFailed, authorizationPortalName);
        }

        /// <summary>
        /// Votre déclaration est bien parvenue à {0} et a été autorisée..
        /// </summary>
        internal static string DeclarationAuthorizedBySageMessage(System.String authorizationPortalName)
        {
            return string.Format(CultureInfo.CurrentCulture, EaiProductsWelvirixStringsBase.DeclarationAuthorizedBySageMessage, authorizationPortalName);
        }

        /// <summary>
        /// Votre déclaration est bien parvenue au produit {0}..
        /// </summary>
        internal static string DeclarationReceivedBySageProductMessage(System.String productName)
        {
            // Takes a product name rather than a portal name. The value is inserted unchanged into
            // the sentence-length message.
            return string.Format(CultureInfo.CurrentCulture, EaiProductsWelvirixStringsBase.DeclarationReceivedBySageProductMessage, productName);
        }

        /// <summary>
        /// Votre déclaration est bien parvenue à {0} et a été rejetée..
        /// </summary>
        internal static string DeclarationRejectedBySageMessage(System.String authorizationPortalName)
        {
            return string.Format(CultureInfo.CurrentCulture, EaiProductsWelvirixStringsBase.DeclarationRejectedBySageMessage, authorizationPortalName);
        }

        /// <summary>
        /// Reçu par le produit {0}.
        /// </summary>
        internal static string ReceivedBySageProductStatus(System.String productName)
        {
            // Gives the short status form of the received-by-product text, while
            // DeclarationReceivedBySageProductMessage gives the full sentence.
            return string.Format(CultureInfo.CurrentCulture, EaiProductsWelvirixStringsBase.ReceivedBySageProductStatus, productName);
        }

        /// <summary>
        /// Rejeté par {0}.
        /// </summary>
        internal static string RejectedBySageStatus(System.String authorizationPortalName)
        {
            return string.Format(CultureInfo.CurrentCulture, EaiProductsWelvirixStringsBase.RejectedBySageStatus, authorizationPortalName);
        }

        /// <summary>
        /// Erreur lors de l&apos;envoi à {0}.
        /// </summary>
        internal static string SageSendErrorStatus(System.String authorizationPortalName)
        {
            return string.Format(CultureInfo.CurrentCulture, EaiProductsWelvirixStringsBase.SageSendErrorStatus, authorizationPortalName);
        }
    }
}
