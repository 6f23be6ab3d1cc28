/*
 * Entry points that build a DIVERS edition and either return it as PDF or Excel bytes or send it
 * to print. Each call creates a new EditionFichierDivers from its arguments and uses it once.
 */
using Microsoft.Reporting.WinForms;

namespace PluginViewer.DIVERS
{
    public static class EditionDiversHelper
    {
        /// <summary>
        /// Returns whatever PrintToPdf gives for the freshly built edition, passing every argument
        /// through unchanged.
        /// </summary>
        private static byte[] GetEditionPdf(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string imageBandeau, string imageFiller, string imageLogo, System.Drawing.Color Titre, System.Drawing.Color sousTitre,
            System.Drawing.Color fondBandeau, string copyright)
        {
            EditionFichierDivers edition = new EditionFichierDivers(currentApplicationFolder, banque, service, fileData, typeMDP, title, imageBandeau, imageFiller, imageLogo, Titre, sousTitre, fondBandeau, copyright);
            byte[] retour = edition.PrintToPdf();

            return retour;
        }

        private static byte[] GetEditionExcel(string currentApplicationFolder)
        {
            // Only the application folder is given. Texts and images are null and every color is
            // Transparent, so each color parameter becomes "#FFFFFF", and the null fileData means
            // no file is read.
            EditionFichierDivers edition = new EditionFichierDivers(currentApplicationFolder, null, null, null, null, null, null, null, null, System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, null);
            byte[] retour = edition.PrintToExcel();

            return retour;
        }

        public static byte[] Edition(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string imageBandeau, string imageFiller, string imageLogo, System.Drawing.Color Titre, System.Drawing.Color sousTitre, System.Drawing.Color fondBandeau, string copyright)
        {
            return GetEditionPdf(currentApplicationFolder, banque, service, fileData, typeMDP, title, imageBandeau, imageFiller, imageLogo, Titre, sousTitre, fondBandeau, copyright);
        }

        public static byte[] EditionExcel(string currentApplicationFolder)
        {
            return GetEditionExcel(currentApplicationFolder);
        }

        /// <summary>
        /// Builds its own edition, so a PDF produced earlier by Edition is not reused.
        /// </summary>
        public static void Print(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string imageBandeau, string imageFiller, string imageLogo, System.Drawing.Color Titre, System.Drawing.Color sousTitre, System.Drawing.Color fondBandeau, string copyright)
        {
            EditionFichierDivers edition = new EditionFichierDivers(currentApplicationFolder, banque, service, fileData, typeMDP, title, imageBandeau, imageFiller, imageLogo, Titre, sousTitre, fondBandeau, copyright);
            edition.Print();
        }
   }
}
