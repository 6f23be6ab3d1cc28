using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Reporting.WinForms;

namespace PluginViewer.SEPA
{
    /// <summary>
    /// Edition d'un fichier SEPA (virements, prélèvements, compte rendu, avis d'opéré) dans le rapport de son type
    /// </summary>
    internal class EditionFichierSepa : Eai.Services.BankEbics.PluginViewer.Edition
    {
        internal EditionFichierSepa(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string imageBandeau, string imageFiller, string imageLogo, System.Drawing.Color Titre,
                                    System.Drawing.Color sousTitre, System.Drawing.Color fondBandeau, string copyright)
        {
            string subFolder = Path.Combine(currentApplicationFolder, "rdlc");

            BkESepaLoader loader = new BkESepaLoader(typeMDP, banque, service);
            object dataSource = loader.CreateDatasource(Path.Combine(subFolder, fileData));
            LoadReport(Path.Combine(subFolder, loader.ReportName));

            Report.DisplayName = title;
            if (dataSource is List<BkESepaPaymentTransaction>)
                Report.DataSources.Add(new ReportDataSource("PluginViewer_SEPA_BkESepaPaymentTransaction", dataSource));
            else
                Report.DataSources.Add(new ReportDataSource("PluginViewer_SEPA_BkESepaLine", dataSource));

            Report.SetParameters(new ReportParameter[] {
                new ReportParameter("Banque", banque),
                new ReportParameter("Service", service),
                new ReportParameter("Fichier", fileData),
                new ReportParameter("ReportTitle", string.IsNullOrEmpty(loader.Title) ? title : loader.Title),
                new ReportParameter("ReportSubTitle", loader.SubTitle),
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
