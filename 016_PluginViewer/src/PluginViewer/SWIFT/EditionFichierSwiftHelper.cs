using System;
using System.IO;
using Microsoft.Reporting.WinForms;

namespace PluginViewer.SWIFT
{
    /// <summary>
    /// Edition d'un fichier SWIFT : lecture des relevés, rapport swift.rdlc
    /// </summary>
    internal class EditionFichierSwiftHelper : Eai.Services.BankEbics.PluginViewer.Edition
    {
        internal EditionFichierSwiftHelper(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string imageBandeau, string imageFiller, string imageLogo, System.Drawing.Color Titre,
                                           System.Drawing.Color sousTitre, System.Drawing.Color fondBandeau, string copyright)
        {
            string subFolder = Path.Combine(currentApplicationFolder, "rdlc");

            BkESwiftFile file = new BkESwiftFile();
            file.Title = title;
            file.TypeMDP = typeMDP;
            file.ReportName = "swift.rdlc";
            file.Process(banque, service, fileData);
            LoadReport(Path.Combine(subFolder, file.ReportName));

            Report.DisplayName = title;
            Report.DataSources.Add(new ReportDataSource("PluginViewer_SWIFT_BkESwiftLine", file.GetLines()));

            Report.SetParameters(new ReportParameter[] {
                new ReportParameter("Banque", banque),
                new ReportParameter("Service", service),
                new ReportParameter("Fichier", fileData),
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
