/*
 * Static entry points that take SWIFT file data and branding settings and produce a PDF byte
 * array, an Excel byte array, or a print run. Each one builds a new EditionFichierSwiftHelper and
 * calls PrintToPdf, PrintToExcel or Print on it. Because every call creates its own helper, calls
 * share no state and need no set order. The public Edition method passes its arguments unchanged
 * to the private PDF builder. The Excel path passes only the application folder and fills every
 * other setting with null or Color.Transparent.
 */
using Microsoft.Reporting.WinForms;
using Eai.Services.BankEbics.PluginViewer;

namespace PluginViewer.SWIFT
{
    public static class EditionSwiftHelper
    {

        #region Edition 

        private static byte[] GetEditionPdf(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP,
                                                string title, string imageBandeau, string imageFiller, string imageLogo,
                                                System.Drawing.Color Titre, System.Drawing.Color sousTitre, System.Drawing.Color fondBandeau,
                                                string copyright)
        {

            EditionFichierSwiftHelper editionPdf = new EditionFichierSwiftHelper(currentApplicationFolder, banque, service, fileData, typeMDP,
                                                                                    title, imageBandeau, imageFiller, imageLogo,
                                                                                    Titre, sousTitre, fondBandeau,
                                                                                    copyright);

            return editionPdf.PrintToPdf();
        }


        private static byte[] GetEditionExcel(string currentApplicationFolder)
        {
            EditionFichierSwiftHelper editionPdf = new EditionFichierSwiftHelper(currentApplicationFolder, null, null, null, null,
                                                                                    null, null, null, null,
                                                                                    System.Drawing.Color.Transparent, System.Drawing.Color.Transparent,
                                                                                    System.Drawing.Color.Transparent,
                                                                                    null);

            return editionPdf.PrintToExcel();
        }



        public static byte[] Edition(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP,
                                        string title, string imageBandeau, string imageFiller, string imageLogo,
                                        System.Drawing.Color Titre, System.Drawing.Color sousTitre, System.Drawing.Color fondBandeau,
                                        string copyright)
        {

            // Argument order must match GetEditionPdf exactly. Several neighbouring parameters
            // share the string or Color type, so a swap would still compile and go unnoticed.
            return GetEditionPdf(currentApplicationFolder, banque, service, fileData, typeMDP,
                                    title, imageBandeau, imageFiller, imageLogo,
                                    Titre, sousTitre, fondBandeau,
                                    copyright);
        }

        /// <summary>
        /// Excel counterpart of Edition; it needs only the application folder.
        /// </summary>
        public static byte[] EditionExcel(string currentApplicationFolder)
        {
            return GetEditionExcel(currentApplicationFolder);
        }

        /// <summary>
        /// Takes the same arguments as Edition, but calls Print on the helper instead of returning
        /// bytes, so the caller gets nothing back.
        /// </summary>
        public static void Print(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP,
                                    string title, string imageBandeau, string imageFiller, string imageLogo,
                                    System.Drawing.Color Titre, System.Drawing.Color sousTitre, System.Drawing.Color fondBandeau,
                                    string copyright)
        {

            EditionFichierSwiftHelper editionPdf = new EditionFichierSwiftHelper(currentApplicationFolder, banque, service, fileData, typeMDP,
                                                                                    title, imageBandeau, imageFiller, imageLogo,
                                                                                    Titre, sousTitre, fondBandeau, copyright);

            editionPdf.Print();
        }


        #endregion
    }
}
