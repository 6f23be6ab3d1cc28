/*
 * Builds signature summary reports for CFONB files. A static helper caches service definitions
 * read from XML files, keyed by TypeMDP. The report class uses the matching definition to load the
 * data file, analyses it into signature details and binds these with six parameters to the
 * signature.rdlc template. Edition returns PDF bytes, EditionExcel returns Excel bytes and Print
 * prints. Each of them builds an EditionFichierSignatureCFonb, whose constructor does all of the
 * loading and binding before the output call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Resources;

using System.Drawing;
using PluginViewer.CFONB;

namespace PluginViewer.Signature
{
    public static class EditionSignatureCFonbHelper
    {
        #region Members

        /// <summary>
        /// Case-insensitive cache, built on the first call and never rebuilt, so the path given on
        /// later calls is ignored.
        /// </summary>
        private static Dictionary<string, BkECServiceType> _services = null;

        #endregion

        #region Public Methods

        public static BkECServiceType GetServiceType(string path, string typeMDP)
        {
            if (_services == null)
            {
                // Filled into a local variable and assigned only at the end, so a failure while
                // reading leaves the cache null and the next call retries.
                Dictionary<string, BkECServiceType> services = new Dictionary<string, BkECServiceType>(StringComparer.CurrentCultureIgnoreCase);
                // Only .xml files directly in the folder are read, not those in subfolders.
                string[] fichiers = Directory.GetFiles(path, "*.xml");
                foreach (string fichier in fichiers)
                {
                    using (StreamReader sr = new StreamReader(fichier, Encoding.UTF8))
                    {
                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.IgnoreWhitespace = true;
                        settings.IgnoreComments = true;
                        XmlReader reader = XmlReader.Create(sr, settings);
                        // Files without a BkECFonbFichierDefinition element are skipped.
                        if (reader.ReadToDescendant("BkECFonbFichierDefinition"))
                        {
                            BkECServiceType service = new BkECServiceType();
                            service.FileName = fichier;
                            // Moves to the first child, then walks sibling elements while the
                            // reader stays on an element, reading the text of the known ones.
                            reader.Read();
                            while (reader.NodeType == XmlNodeType.Element)
                            {
                                if (reader.Name == "TypeMDP")
                                    service.TypeMDP = reader.ReadString();
                                if (reader.Name == "Rapport")
                                    service.Rapport = reader.ReadString();
                                if (reader.Name == "Longueur")
                                    service.Longueur = reader.ReadString();
                                reader.Skip();
                            }
                            // Definitions without TypeMDP are dropped, and for duplicate TypeMDP
                            // values the first file read is kept.
                            if (service.TypeMDP != null && !services.ContainsKey(service.TypeMDP))
                                services.Add(service.TypeMDP, service);
                        }
                    }
                }
                _services = services;
            }

            BkECServiceType returnValue=null;
            // Returns null when no definition matches typeMDP.
            _services.TryGetValue(typeMDP, out returnValue);
            return returnValue;
        }

        private static byte[] GetEditionPdf(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string commonName, string imageFiller, string imageLogo, System.Drawing.Color colorTitre, System.Drawing.Color colorSubTitle, string copyright)
        {
            EditionFichierSignatureCFonb edition = new EditionFichierSignatureCFonb(currentApplicationFolder, banque, service, fileData, typeMDP, title, commonName, imageFiller, imageLogo, colorTitre, colorSubTitle, copyright);

            return edition.PrintToPdf();
        }
        private static byte[] GetEditionExcel(string currentApplicationFolder)
        {
            // Every value except the folder is null or transparent here.
            EditionFichierSignatureCFonb edition = new EditionFichierSignatureCFonb(currentApplicationFolder, null, null, null, null, null, null, null, null, System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, null);

            return edition.PrintToExcel();
        }

        #endregion

        #region Public Methods

        public static byte[] Edition(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string commonName, string imageFiller, string imageLogo, System.Drawing.Color colorTitre, System.Drawing.Color colorSubTitle, string copyright)
        {
            return GetEditionPdf(currentApplicationFolder, banque, service, fileData, typeMDP, title, commonName, imageFiller, imageLogo, colorTitre, colorSubTitle, copyright);
        }
        public static byte[] EditionExcel(string currentApplicationFolder)
        {
            return GetEditionExcel(currentApplicationFolder);
        }
        public static void Print(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string commonName, string imageFiller, string imageLogo, System.Drawing.Color colorTitre, System.Drawing.Color colorSubTitle, string copyright)
        {
            EditionFichierSignatureCFonb edition = new EditionFichierSignatureCFonb(currentApplicationFolder, banque, service, fileData, typeMDP, title, commonName, imageFiller, imageLogo, colorTitre, colorSubTitle, copyright);

            edition.Print();
        }

        #endregion
    }

    #region EditionEbicsHelper

    /// <summary>
    /// Report built by its constructor, with Report and LoadReport coming from the Edition base
    /// class.
    /// </summary>
    class EditionFichierSignatureCFonb : Eai.Services.BankEbics.PluginViewer.Edition
    {
        #region Constructor

        internal EditionFichierSignatureCFonb(string currentApplicationFolder, string banque, string service, string fileData, string typeMDP, string title, string commonName, string imageFiller, string imageLogo, System.Drawing.Color titre, System.Drawing.Color sousTitre, string copyright)
        {
            // Definitions, the data file and the report template are all resolved under the "rdlc"
            // subfolder of the application folder.
            string pathToXml = Path.Combine(currentApplicationFolder, "rdlc");
            // A definition for typeMDP must exist, because serviceType is used below without a
            // null check.
            BkECServiceType serviceType = EditionSignatureCFonbHelper.GetServiceType(pathToXml, typeMDP);
            BkECFonbLoader loader = new BkECFonbLoader(banque, service, serviceType.Longueur);
            loader.LoadModele(serviceType.FileName);
            BkECFonbFile file = loader.LoadFile(System.IO.Path.Combine(pathToXml, fileData), title, typeMDP);
            LoadReport(Path.Combine(pathToXml, "signature.rdlc"));

            // The list returned here is not kept.
            file.GetLines();
            this.Report.DisplayName = title;

            BkESignatureFichier sf = new BkESignatureFichier();
            sf.Banque = banque;
            sf.NomFichier = fileData;
            sf.Service = service;
            sf.TypeFichier = title;
            sf.Signataire = commonName;

            List<BkESignatureFichier> list = new List<BkESignatureFichier>();
            list.Add(sf);

            // analyse et envoi resume
            BkESignatureRens[] rens = null;
            // The cast requires GetResumeByType to return a ResumeSignature for this type.
            ResumeSignature res = (ResumeSignature)ResumeSignature.GetResumeByType(typeMDP);
            // rens is filled through ref, and the data source name must match the dataset name in
            // signature.rdlc.
            res.AnalyseFileCFonb(file, sf, ref rens);
            this.Report.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("PluginViewer_Signature_BkESignatureRens", rens));

            // Enabled so that the report can show the ImageFiller and ImageLogo images.
            this.Report.EnableExternalImages = true;

            // parmètres
            Microsoft.Reporting.WinForms.ReportParameter rt = new Microsoft.Reporting.WinForms.ReportParameter("ReportTitle", title);
            Microsoft.Reporting.WinForms.ReportParameter rf = new Microsoft.Reporting.WinForms.ReportParameter("ImageFiller", imageFiller);
            Microsoft.Reporting.WinForms.ReportParameter rl = new Microsoft.Reporting.WinForms.ReportParameter("ImageLogo", imageLogo);
            // Colors become #RRGGBB with alpha dropped; for example, RGB 0, 51, 102 gives
            // "#003366".
            Microsoft.Reporting.WinForms.ReportParameter rct = new Microsoft.Reporting.WinForms.ReportParameter("ColorTitre", String.Format("#{0:X2}{1:X2}{2:X2}", titre.R, titre.G, titre.B));
            Microsoft.Reporting.WinForms.ReportParameter rcst = new Microsoft.Reporting.WinForms.ReportParameter("ColorSousTitre", String.Format("#{0:X2}{1:X2}{2:X2}", sousTitre.R, sousTitre.G, sousTitre.B));
            Microsoft.Reporting.WinForms.ReportParameter rcr = new Microsoft.Reporting.WinForms.ReportParameter("ReportCopyright", copyright);

            // All six parameters are set in a single call, and their names must match those
            // declared in the report.
            this.Report.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter[] { rt, rf, rl, rct, rcst, rcr });
        }

        #endregion

    }

    #endregion
}
