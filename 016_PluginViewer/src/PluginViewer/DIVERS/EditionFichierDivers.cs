using System;
using Microsoft.Reporting.WinForms;
using System.IO;

namespace PluginViewer.DIVERS
{
    internal class EditionFichierDivers : Eai.Services.BankEbics.PluginViewer.Edition
    {
        internal EditionFichierDivers(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string imageBandeau, string imageFiller, string imageLogo, System.Drawing.Color Titre,
                                      System.Drawing.Color sousTitre, System.Drawing.Color fondBandeau, string copyright)
        {
            // The report definition is expected in an rdlc subfolder of the application folder.
            // The Path.Combine(pathRDLC, "") call below returns pathRDLC unchanged.
            string pathRDLC = Path.Combine(currentApplicationFolder, @"rdlc\divers.rdlc");
            // A null fileData gives null content. Otherwise the whole file is read at once, and a
            // missing file throws before the report is loaded.
            string fichierData = fileData == null ? null : File.ReadAllText(fileData);            

            try
            {                
                LoadReport(Path.Combine(pathRDLC, ""));

                EditionContenuFichierDivers[] edition = new EditionContenuFichierDivers[1];
                edition[0] = new EditionContenuFichierDivers();
                edition[0].Contenu = fichierData;

                // This name must match the data set name inside divers.rdlc, or the report cannot
                // bind the single row.
                Report.DataSources.Add(new ReportDataSource("PluginViewer_DIVERS_EditionContenuFichierDivers", edition));

                ReportParameter ParamBanque = new ReportParameter("Banque", banque);
                ReportParameter ParamService = new ReportParameter("Service", service);
                ReportParameter ParamFichier = new ReportParameter("Fichier", fileData);

                // Colors become "#RRGGBB" strings with alpha dropped: R 255, G 0, B 128 gives
                // "#FF0080".
                Report.SetParameters(new ReportParameter[] { ParamBanque, ParamService, ParamFichier, 
                    new ReportParameter("ImageBandeau", imageBandeau), 
                    new ReportParameter("ImageFiller", imageFiller),
                    new ReportParameter("ImageLogo", imageLogo), 
                    new ReportParameter("ColorTitre", String.Format("#{0:X2}{1:X2}{2:X2}",
                                        Titre.R, Titre.G, Titre.B)), 
                    new ReportParameter("ColorSousTitre", String.Format("#{0:X2}{1:X2}{2:X2}",
                                        sousTitre.R, sousTitre.G, sousTitre.B)),
                    new ReportParameter("ColorBandeau", String.Format("#{0:X2}{1:X2}{2:X2}",
                                        fondBandeau.R, fondBandeau.G, fondBandeau.B)),
                    new ReportParameter("ReportCopyright", copyright)
                    });
            }
            catch(Exception)
            {
                // A bare throw passes the exception on with its original stack trace.
                throw;
            }
        }
   }
}
