namespace PluginViewer.CFONB
{
    public static class EditionCFonbHelper
    {
        public static byte[] Edition(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string imageBandeau, string imageFiller, string imageLogo, System.Drawing.Color Titre,
            System.Drawing.Color sousTitre, System.Drawing.Color fondBandeau, string copyright)
        {
            EditionFichierCFonb edition = new EditionFichierCFonb(currentApplicationFolder, banque, service, fileData, typeMDP, title, imageBandeau, imageFiller, imageLogo, Titre, sousTitre, fondBandeau, copyright);
            return edition.PrintToPdf();
        }

        public static void Print(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string imageBandeau, string imageFiller, string imageLogo, System.Drawing.Color Titre,
            System.Drawing.Color sousTitre, System.Drawing.Color fondBandeau, string copyright)
        {
            EditionFichierCFonb edition = new EditionFichierCFonb(currentApplicationFolder, banque, service, fileData, typeMDP, title, imageBandeau, imageFiller, imageLogo, Titre, sousTitre, fondBandeau, copyright);
            edition.Print();
        }
    }
}
