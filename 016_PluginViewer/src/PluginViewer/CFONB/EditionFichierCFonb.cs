using System;
using System.IO;
using Microsoft.Reporting.WinForms;

namespace PluginViewer.CFONB
{
    /// <summary>
    /// Edition d'un fichier CFONB : modèle du type de fichier (rdlc\*.xml), lecture des lignes, rapport du modèle
    /// </summary>
    internal class EditionFichierCFonb : Eai.Services.BankEbics.PluginViewer.Edition
    {
        internal EditionFichierCFonb(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string imageBandeau, string imageFiller, string imageLogo, System.Drawing.Color Titre,
                                     System.Drawing.Color sousTitre, System.Drawing.Color fondBandeau, string copyright)
        {
            string pathToXml = Path.Combine(currentApplicationFolder, "rdlc");
            BkECServiceType serviceType = PluginViewer.Signature.EditionSignatureCFonbHelper.GetServiceType(pathToXml, typeMDP);
            BkECFonbLoader loader = new BkECFonbLoader(banque, service, serviceType.Longueur);
            loader.LoadModele(serviceType.FileName);
            BkECFonbFile file = loader.LoadFile(Path.Combine(pathToXml, fileData), title, typeMDP);
            LoadReport(Path.Combine(pathToXml, serviceType.Rapport));

            Report.DisplayName = title;
            Report.DataSources.Add(new ReportDataSource("PluginViewer_CFONB_BkECFonbLine", file.GetLines()));

            Report.SetParameters(new ReportParameter[] {
                new ReportParameter("Banque", banque),
                new ReportParameter("Service", service),
                new ReportParameter("Fichier", file.FileName),
                new ReportParameter("ReportTitle", title),
                new ReportParameter("ImageBandeau", imageBandeau),
                new ReportParameter("ImageFiller", imageFiller),
                new ReportParameter("ImageLogo", imageLogo),
                new ReportParameter("ColorTitre", String.Format("#{0:X2}{1:X2}{2:X2}", Titre.R, Titre.G, Titre.B)),
                new ReportParameter("ColorSousTitre", String.Format("#{0:X2}{1:X2}{2:X2}", sousTitre.R, sousTitre.G, sousTitre.B)),
                new ReportParameter("ColorBandeau", String.Format("#{0:X2}{1:X2}{2:X2}", fondBandeau.R, fondBandeau.G, fondBandeau.B)),
                new ReportParameter("ReportCopyright", copyright)
                });
        }
    }
}
