/*
 * Builds the signature report for a SEPA payment file. The constructor optionally feeds the file
 * to a BkESepaLoader and loads rdlc/signature.rdlc. It then asks ResumeSignature.GetResumeByType
 * for the analyser matching typeMDP, which parses the file and produces the report rows. The
 * helper class renders or prints that report. It also offers GetServiceType, which scans a folder
 * of XML definition files once and caches a lookup from TypeMDP code to BkECServiceType for every
 * later call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Eai.Services.BankEbics.PluginViewer;
using Microsoft.Reporting.WinForms;
using PluginViewer.CFONB;
using PluginViewer.SEPA;

namespace PluginViewer.Signature
{
    class EditionFichierSignatureSepa : Edition
    {

        internal EditionFichierSignatureSepa(String currentApplicationFolder, String banque, String service, String fileData, String typeMDP, String title, String commonName, String imageFiller, String imageLogo, System.Drawing.Color titre, System.Drawing.Color sousTitre, String copyright)
        {
            String subFolder = Path.Combine(currentApplicationFolder, "rdlc");

            
            // CreateDatasource runs only when fileData is non-null. Path.Combine returns fileData
            // unchanged when it is an absolute path; a relative name is resolved under the rdlc
            // folder.
            BkESepaLoader loader = new BkESepaLoader(typeMDP, banque, service);
            if (fileData != null)
                loader.CreateDatasource(Path.Combine(subFolder, fileData));
            LoadReport(Path.Combine(subFolder, "signature.rdlc"));

            List<BkESepaLine> _resultList = new List<BkESepaLine>();
            Report.DisplayName = title;

            BkESignatureFichier file = new BkESignatureFichier();
            file.Banque = banque;
            file.NomFichier = fileData;
            file.Service = service;
            file.TypeFichier = title;
            file.Signataire = commonName;
            List<BkESignatureFichier> files = new List<BkESignatureFichier>();
            files.Add(file);


            // write in the rdlc dataset 

            BkESignatureRens[] listEntry = null;

            // GetResumeByType calls Equals on its argument, so a null typeMDP is kept from
            // reaching it. An unknown code also returns null, and in both cases listEntry stays
            // null.
            ResumeSignature res = typeMDP == null ? null : (ResumeSignature)ResumeSignature.GetResumeByType(typeMDP);
            if (res != null)
            {
                // The analyser receives the raw fileData, not the rdlc-combined path. The SEPA
                // analysers read it as a string path, so a relative name resolves against the
                // process working directory. A type whose class keeps the base no-op method leaves
                // listEntry null.
                res.AnalyseFileSepa(fileData, file, ref listEntry);
            }

            // listEntry may still be null here, when no analyser ran or the analysed file held no
            // documents.
            Report.DataSources.Add(new ReportDataSource("PluginViewer_Signature_BkESignatureRens", listEntry));

            ReportParameter paraTitre = new ReportParameter("ReportTitle", title);
            ReportParameter paraFiller = new ReportParameter("ImageFiller", imageFiller);
            ReportParameter paraLogo = new ReportParameter("ImageLogo", imageLogo);
            ReportParameter paraColorTitre = new ReportParameter("ColorTitre", string.Format("#{0:X2}{1:X2}{2:X2}", titre.R, titre.G, titre.B));
            ReportParameter paraColorSousTitre = new ReportParameter("ColorSousTitre", string.Format("#{0:X2}{1:X2}{2:X2}", sousTitre.R, sousTitre.G, sousTitre.B));
            ReportParameter paraCopyright = new ReportParameter("ReportCopyright", copyright);

            Report.SetParameters(new ReportParameter[] { paraTitre, paraFiller, paraLogo, paraColorTitre, paraColorSousTitre, paraCopyright });

        }

    }

    public static class EditionSignatureSepaHelper
    {
        /// <summary>
        /// Filled on the first GetServiceType call and reused for every later call, whatever path
        /// those calls pass.
        /// </summary>
        static Dictionary<String, BkECServiceType> _services;

        /// <summary>
        /// Looks up the definition for typeMDP, building the cache from the XML files in path if it
        /// is still empty.
        /// </summary>
        public static BkECServiceType GetServiceType(String path, String typeMDP)
        {
            if (_services == null)
            {

                // Keys compare case-insensitively under the current culture, so "virsepa" finds
                // the "VIRSEPA" definition.
                var services = new Dictionary<string, BkECServiceType>(StringComparer.CurrentCultureIgnoreCase);

                // Only *.xml files directly inside path are read; subfolders are not searched.
                String[] listFiles = System.IO.Directory.GetFiles(path, "*.xml");

                foreach (String FileName in listFiles)
                {

                    // Lecture du fichier de paramétrage
                    //---------------------------------------------
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(FileName, System.Text.Encoding.UTF8))
                    {
						// Whitespace and comments are skipped so that, after the single Read
						// below, the reader stands on the first child element of the definition.
						var settings = new System.Xml.XmlReaderSettings();
						settings.IgnoreWhitespace = true;
						settings.IgnoreComments = true;
                        System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(sr, settings);

                        // Files without a BkECFonbFichierDefinition element contribute nothing.
                        if (xmlReader.ReadToDescendant("BkECFonbFichierDefinition"))
                        {
                            BkECServiceType service = new BkECServiceType();
                            service.FileName = FileName;

                            // Get elements
                            // -----------
                            xmlReader.Read();

                            // Each pass handles one child element and matches the three names
                            // exactly, with case sensitivity. Skip then moves on, and the loop
                            // stops at the first node that is not an element, such as the
                            // definition's end tag. Unknown children are passed over.
                            while (xmlReader.NodeType == System.Xml.XmlNodeType.Element)
                            {
                                if (xmlReader.Name == "TypeMDP")
                                {
                                    service.TypeMDP = xmlReader.ReadString();
                                }
                                if (xmlReader.Name == "Rapport")
                                {
                                    service.Rapport = xmlReader.ReadString();
                                }
                                if (xmlReader.Name == "Longueur")
                                {
                                    service.Longueur = xmlReader.ReadString();
                                }
                                xmlReader.Skip();
                            }

                            // Definitions without TypeMDP are dropped. When two files declare the
                            // same code, the first one read is kept.
                            if (service.TypeMDP != null && !services.ContainsKey(service.TypeMDP))
                                services.Add(service.TypeMDP, service);
                        }
                    }
                }
                // The cache is published only after every file has been read, so an exception
                // during the scan leaves it null and the next call scans again.
                _services = services;
            }
            BkECServiceType lse;
            // An unknown code returns null. A null typeMDP makes TryGetValue throw
            // ArgumentNullException.
            _services.TryGetValue(typeMDP, out lse);
            return lse;
        }

        

        /// <summary>
        /// Builds a fresh SEPA report from the arguments and returns its PDF rendering.
        /// </summary>
        private static byte[] GetEditionPdf(String currentApplicationFolder, String banque, String service, String fileData, String typeMDP, String title, String commonName, String imageFiller, String imageLogo, System.Drawing.Color colorTitre, System.Drawing.Color colorSubTitle, String copyright)
        {
            EditionFichierSignatureSepa obj = new EditionFichierSignatureSepa(currentApplicationFolder, banque, service, fileData, typeMDP, title, commonName, imageFiller, imageLogo, colorTitre, colorSubTitle, copyright);
            return obj.PrintToPdf();
        }

        private static byte[] GetEditionExcel(String currentApplicationFolder)
        {
            // With every argument null, the loader is not fed, no analyser is chosen and the
            // report's data source is null.
            EditionFichierSignatureSepa obj = new EditionFichierSignatureSepa(currentApplicationFolder, null, null, null, null, null, null, null, null, System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, null);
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
            EditionFichierSignatureSepa obj = new EditionFichierSignatureSepa(currentApplicationFolder, banque, service, fileData, typeMDP, title, commonName, imageFiller, imageLogo, colorTitre, colorSubTitle, copyright);
            obj.Print();
        }

    }

}
