using System;
using System.Collections.Generic;
using System.IO;
using Eai.Services.BankEbics.PluginViewer;
using Microsoft.Reporting.WinForms;
using PluginViewer.Signature;

namespace PluginViewer.Signature
{
    class EditionFichierSignatureDivers : Edition
    {


        /// <summary>
        /// The template is loaded from the "rdlc" subfolder of currentApplicationFolder before the
        /// display name, data source and parameters are applied to Report.
        /// </summary>
        internal EditionFichierSignatureDivers(String currentApplicationFolder, String banque, String service, String fileData, String typeMDP, String title, String commonName, String imageFiller, String imageLogo, System.Drawing.Color titre, System.Drawing.Color sousTitre, String copyright)
        {

            String subFolder = Path.Combine(currentApplicationFolder, "rdlc");
            LoadReport(Path.Combine(subFolder, "signature.rdlc"));

            Report.DisplayName = title;

            // The title argument is used twice, as the report display name and as the file's
            // TypeFichier.
            BkESignatureFichier file = new BkESignatureFichier();
            file.Banque = banque;
            file.NomFichier = fileData;
            file.Service = service;
            file.TypeFichier = title;
            file.Signataire = commonName;
            List<BkESignatureFichier> files = new List<BkESignatureFichier>();
            files.Add(file);


            BkESignatureRens[] listEntry = null;

            ResumeSignatureDivers res = new ResumeSignatureDivers();

            // ResumeSignatureDivers ignores the CFONB file argument (null here) and always
            // replaces listEntry with one row whose only set field is Parent. The report therefore
            // gets exactly one row, with null account, amounts, currency and count.
            res.AnalyseFileCFonb(null, file, ref listEntry);

            // The name given here must match the dataset name declared in signature.rdlc, or the
            // report cannot bind the rows.
            Report.DataSources.Add(new ReportDataSource("PluginViewer_Signature_BkESignatureRens", listEntry));

            ReportParameter paraTitre = new ReportParameter("ReportTitle", title);
            ReportParameter paraFiller = new ReportParameter("ImageFiller", imageFiller);
            ReportParameter paraLogo = new ReportParameter("ImageLogo", imageLogo);
            // Colours become "#RRGGBB" with the alpha channel dropped. For example, R=255, G=0,
            // B=128 gives "#FF0080", and Color.Transparent (white with zero alpha) gives
            // "#FFFFFF".
            ReportParameter paraColorTitre = new ReportParameter("ColorTitre", string.Format("#{0:X2}{1:X2}{2:X2}", titre.R, titre.G, titre.B));
            ReportParameter paraColorSousTitre = new ReportParameter("ColorSousTitre", string.Format("#{0:X2}{1:X2}{2:X2}", sousTitre.R, sousTitre.G, sousTitre.B));
            ReportParameter paraCopyright = new ReportParameter("ReportCopyright", copyright);

            Report.SetParameters(new ReportParameter[] { paraTitre, paraFiller, paraLogo, paraColorTitre, paraColorSousTitre, paraCopyright });

        }

    }

    public static class EditionSignatureDiversHelper
    {

        /// <summary>
        /// Builds a fresh report from the arguments and returns the PDF rendering as bytes.
        /// </summary>
        static byte[] GetEditionPdf(String currentApplicationFolder, String banque, String service, String fileData, String typeMDP, String title, String commonName, String imageFiller, String imageLogo, System.Drawing.Color colorTitre, System.Drawing.Color colorSubTitle, String copyright)
        {
            EditionFichierSignatureDivers obj = new EditionFichierSignatureDivers(currentApplicationFolder, banque, service, fileData, typeMDP, title, commonName, imageFiller, imageLogo, colorTitre, colorSubTitle, copyright);
            return obj.PrintToPdf();

        }

        static byte[] GetEditionExcel(String currentApplicationFolder)
        {
            EditionFichierSignatureDivers obj = new EditionFichierSignatureDivers(currentApplicationFolder, null, null, null, null, null, null, null, null, System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, null);
            return obj.PrintToExcel();

        }
        /// <summary>
        /// Public entry point for the PDF edition; it forwards every argument unchanged.
        /// </summary>
        public static byte[] Edition(String currentApplicationFolder, String banque, String service, String fileData, String typeMDP, String title, String commonName, String imageFiller, String imageLogo, System.Drawing.Color colorTitre, System.Drawing.Color colorSubTitle, String copyright)
        {
            return GetEditionPdf(currentApplicationFolder, banque, service, fileData, typeMDP, title, commonName, imageFiller, imageLogo, colorTitre, colorSubTitle, copyright);
        }

        public static byte[] EditionExcel(String currentApplicationFolder)
        {
            return GetEditionExcel(currentApplicationFolder);
        }

        /// <summary>
        /// Builds the same report as Edition but calls the base Print instead of returning bytes.
        /// </summary>
        public static void Print(String currentApplicationFolder, String banque, String service, String fileData, String typeMDP, String title, String commonName, String imageFiller, String imageLogo, System.Drawing.Color colorTitre, System.Drawing.Color colorSubTitle, String copyright)
        {
            EditionFichierSignatureDivers obj = new EditionFichierSignatureDivers(currentApplicationFolder, banque, service, fileData, typeMDP, title, commonName, imageFiller, imageLogo, colorTitre, colorSubTitle, copyright);
            obj.Print();
        }
    }

}
