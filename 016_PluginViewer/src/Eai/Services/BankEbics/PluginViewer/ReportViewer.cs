/*
 * Sends report requests for a bank file to the helper that matches its norm: SEPA, CFONB, SWIFT or
 * DIVERS. Each method compares typeNorme with the norm names, ignoring case, and passes the other
 * arguments on unchanged. The only change is that the object color arguments are cast to
 * System.Drawing.Color. LoadDocument and LoadDocumentSignature return the bytes the helper builds,
 * while Print only asks the helper to print. A norm that matches no name, null included, goes to
 * the DIVERS helpers.
 */
using System;
using Eai.Services.BankEbics.ViewerFile;

namespace Eai.Services.BankEbics.PluginViewer
{
    /// <summary>
    /// Holds no fields, so each call depends only on its own arguments.
    /// </summary>
    public class ReportViewer : InterfaceViewer
    {
        public ReportViewer()
        {
        }
        /// <summary>
        /// Returns the edition built by the helper for typeNorme. For example, "sepa" still reaches
        /// the SEPA helper because the comparison ignores case. Titre, sousTitre and fondBandeau
        /// must hold boxed Color values: casting another type throws InvalidCastException, and
        /// unboxing a null one throws NullReferenceException.
        /// </summary>
        public byte[] LoadDocument(string currentApplicationFolder, string bankName, string nomService, string cheminFichier, string typeMDP, string title, string typeNorme, string imageBandeau, string imageFiller, 
            string imageLogo, object Titre, object sousTitre, object fondBandeau, string copyright)
        {
            byte[] bytes;
            // string.Equals returns false for a null typeNorme rather than throwing, so a null
            // norm passes every test and lands in the last branch.
            if (string.Equals(typeNorme, "SEPA", StringComparison.CurrentCultureIgnoreCase))
            {
                // cheminFichier is handed to the helper as its fileData argument, so any reading
                // of the file happens inside the helper.
                bytes = global::PluginViewer.SEPA.EditionFichierSepaHelper.Edition(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title,  imageBandeau, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, (System.Drawing.Color)fondBandeau, copyright);
            }
            else if (string.Equals(typeNorme, "CFONB", StringComparison.CurrentCultureIgnoreCase))
            {
                bytes = global::PluginViewer.CFONB.EditionCFonbHelper.Edition(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title, imageBandeau, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, (System.Drawing.Color)fondBandeau, copyright);
            }
            else if (string.Equals(typeNorme, "SWIFT", StringComparison.CurrentCultureIgnoreCase))
            {
                bytes = global::PluginViewer.SWIFT.EditionSwiftHelper.Edition(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title, imageBandeau, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, (System.Drawing.Color)fondBandeau, copyright);
            }
            else if (string.Equals(typeNorme, "DIVERS", StringComparison.CurrentCultureIgnoreCase))
            {
                bytes = global::PluginViewer.DIVERS.EditionDiversHelper.Edition(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title, imageBandeau, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, (System.Drawing.Color)fondBandeau, copyright);
            }
            else
            {
                // Unknown norms get the same DIVERS helper as the explicit DIVERS branch, so both
                // branches give the same bytes for the same arguments.
                bytes = global::PluginViewer.DIVERS.EditionDiversHelper.Edition(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title, imageBandeau, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, (System.Drawing.Color)fondBandeau, copyright);
            }

            return bytes;
        }

        /// <summary>
        /// Builds the signature edition. Unlike LoadDocument, it takes commonName in place of the
        /// banner image, takes no banner color, and only two colors are cast.
        /// </summary>
        public byte[] LoadDocumentSignature(string currentApplicationFolder, string bankName, string nomService, string cheminFichier, string typeMDP, string title, string typeNorme, string commonName, string imageFiller, string imageLogo, object Titre, object sousTitre, string copyright)
        {
            byte[] bytes;
            if (string.Equals(typeNorme, "SEPA", StringComparison.CurrentCultureIgnoreCase))
            {
                bytes = global::PluginViewer.Signature.EditionSignatureSepaHelper.Edition(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title, commonName, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, copyright);
            }
            else if (string.Equals(typeNorme, "CFONB", StringComparison.CurrentCultureIgnoreCase))
            {
                bytes = global::PluginViewer.Signature.EditionSignatureCFonbHelper.Edition(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title, commonName, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, copyright);
            }
            else if (string.Equals(typeNorme, "DIVERS", StringComparison.CurrentCultureIgnoreCase))
            {
                bytes = global::PluginViewer.Signature.EditionSignatureDiversHelper.Edition(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title, commonName, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, copyright);
            }
            else
            {
                // There is no SWIFT branch here, so a SWIFT norm, like any unknown one, is
                // rendered by the DIVERS signature helper.
                bytes = global::PluginViewer.Signature.EditionSignatureDiversHelper.Edition(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title, commonName, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, copyright);
            }

            return bytes;
        }

        /// <summary>
        /// Uses the same dispatch and argument casts as LoadDocument, but the helper prints the
        /// edition itself and nothing comes back to the caller.
        /// </summary>
        public void Print(string currentApplicationFolder, string bankName, string nomService, string cheminFichier, string typeMDP, string title, string typeNorme,
            string imageBandeau, string imageFiller, string imageLogo, object Titre, object sousTitre, object fondBandeau, string copyright)
        {

            if (string.Equals(typeNorme, "SEPA", StringComparison.CurrentCultureIgnoreCase))
            {
                // Any exception from the helper's Print, including a failed cast above, reaches
                // the caller, since nothing here catches it.
                global::PluginViewer.SEPA.EditionFichierSepaHelper.Print(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title, imageBandeau, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, (System.Drawing.Color)fondBandeau, copyright);
            }
            else if (string.Equals(typeNorme, "CFONB", StringComparison.CurrentCultureIgnoreCase))
            {
                global::PluginViewer.CFONB.EditionCFonbHelper.Print(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title, imageBandeau, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, (System.Drawing.Color)fondBandeau, copyright);
            }
            else if (string.Equals(typeNorme, "SWIFT", StringComparison.CurrentCultureIgnoreCase))
            {
                global::PluginViewer.SWIFT.EditionSwiftHelper.Print(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title, imageBandeau, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, (System.Drawing.Color)fondBandeau, copyright);
            }
            else
            {
                // DIVERS and any other norm, as LoadDocument does
                global::PluginViewer.DIVERS.EditionDiversHelper.Print(currentApplicationFolder, bankName, nomService, cheminFichier,
                    typeMDP, title, imageBandeau, imageFiller, imageLogo, (System.Drawing.Color)Titre, (System.Drawing.Color)sousTitre, (System.Drawing.Color)fondBandeau, copyright);
            }
        }
    }
}
