/*
 * Public entry points for SEPA editions, both passing every argument through unchanged. Edition
 * returns the PDF bytes of a new EditionFichierSepa, and Print builds another one and prints it.
 */
using Microsoft.Reporting.WinForms;

namespace PluginViewer.SEPA
{
    public static class EditionFichierSepaHelper
    {
        /// <summary>
        /// Each call builds its own edition, so no state is shared between calls. Whatever
        /// PrintToPdf returns, null included, is returned as is.
        /// </summary>
        private static byte[] GetEditionSepa(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP,  string title, string imageBandeau, string imageFiller, string imageLogo, System.Drawing.Color Titre,
            System.Drawing.Color sousTitre,
            System.Drawing.Color fondBandeau, string copyright)
        {
            byte[] retour = null;
            EditionFichierSepa edition = new EditionFichierSepa(currentApplicationFolder, banque, service, fileData, typeMDP, title, imageBandeau, imageFiller, imageLogo, Titre, sousTitre, fondBandeau, copyright);
            retour = edition.PrintToPdf();

            return retour;
        }

        public static byte[] Edition(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string imageBandeau, string imageFiller, string imageLogo, System.Drawing.Color Titre,
            System.Drawing.Color sousTitre,
            System.Drawing.Color fondBandeau, string copyright)
        {
            return GetEditionSepa(currentApplicationFolder, banque, service, fileData, typeMDP, title, imageBandeau, imageFiller, imageLogo, Titre, sousTitre, fondBandeau, copyright);
        }

        /// <summary>
        /// Does not reuse a PDF from an earlier Edition call. The whole edition is built again from
        /// the same arguments before printing.
        /// </summary>
        public static void Print(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string imageBandeau, string imageFiller, string imageLogo, System.Drawing.Color Titre,
            System.Drawing.Color sousTitre,
            System.Drawing.Color fondBandeau, string copyright)
        {
            EditionFichierSepa edition = new EditionFichierSepa(currentApplicationFolder, banque, service, fileData, typeMDP, title, imageBandeau, imageFiller, imageLogo, Titre, sousTitre, fondBandeau, copyright);
            edition.Print();
        }
    }
}
