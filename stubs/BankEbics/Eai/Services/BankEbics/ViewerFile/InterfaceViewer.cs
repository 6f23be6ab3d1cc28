// Stand-in for the banking module's viewer plug-in contract: the methods that ReportViewer (part 016) implements.
namespace Eai.Services.BankEbics.ViewerFile
{
	public interface InterfaceViewer
	{
		byte[] LoadDocument(string currentApplicationFolder, string bankName, string nomService, string cheminFichier, string typeMDP, string title, string typeNorme, string imageBandeau, string imageFiller,
			string imageLogo, object Titre, object sousTitre, object fondBandeau, string copyright);

		byte[] LoadDocumentSignature(string currentApplicationFolder, string bankName, string nomService, string cheminFichier, string typeMDP, string title, string typeNorme, string commonName, string imageFiller, string imageLogo, object Titre, object sousTitre, string copyright);

		void Print(string currentApplicationFolder, string bankName, string nomService, string cheminFichier, string typeMDP, string title, string typeNorme,
			string imageBandeau, string imageFiller, string imageLogo, object Titre, object sousTitre, object fondBandeau, string copyright);
	}
}
