/*
 * Wraps a ReportViewer LocalReport that loads a report definition from disk, fills its parameters,
 * and then either renders it to PDF, Excel or Word bytes or prints it. A report must be loaded
 * before anything is rendered, either by the path constructor or by LoadReport. Each load runs
 * ChargeSousRapports and then _affecteParametres, which collects values from the overridable
 * RemplitParametres. LoadReport first reads the report's Width to set the landscape flag, which
 * decides the page sizes written into device info and the printer orientation. Print renders each
 * page as an EMF image into a temporary file stream held in m_streams, PrintPage draws those
 * streams one by one, and EndPrint closes and deletes them.
 */
namespace Eai.Services.BankEbics.PluginViewer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Drawing.Printing;
    using System.Drawing; 
    using System.Drawing.Imaging;
    using System.Xml;

    using Microsoft.Reporting.WinForms;


    /// <summary>
    /// Class permettant l'affichage des rapports
    /// </summary>
    internal class Edition : IDisposable
    {
        #region Variables
        /// <summary>
        /// All loading, parameter setting and rendering go through this single report instance.
        /// </summary>
        Microsoft.Reporting.WinForms.LocalReport _report = new LocalReport();
        /// <summary>
        /// Starts as portrait and is switched on only by LoadReport, when the report's Width is
        /// over 21 cm; the path constructor never changes it.
        /// </summary>
        bool _landscape = false;

        /// <summary>
        /// Current page in stream
        /// </summary>
        private int m_currentPageIndex;
        /// <summary>
        /// stream list
        /// </summary>
        private IList<FileStream> m_streams;
        #endregion

        #region Accesseurs
        /// <summary>
        /// Accéde a l'objet rapport
        /// </summary>
        protected LocalReport Report { get { return _report; } }
        /// <summary>
        /// Taille de la page
        /// </summary>
        public virtual string PageWidth 
        { 
            // Gives the portrait and landscape widths as the text written into the PDF and EMF
            // device info, so the two values swap when Landscape is true.
            get 
            {
                if (! this.Landscape)
                    return "21cm";
                else
                    return "29cm";
            }
        }

        /// <summary>
        /// Mirrors PageWidth: 29cm in portrait and 21cm in landscape.
        /// </summary>
        public virtual string PageHeight 
        { 
            get
            {
                if (!this.Landscape)
                    return "29cm";
                else
                    return "21cm";
            }
        }

        /// <summary>
        /// PageWidth and PageHeight read this virtual property, but QueryPageSettings reads the
        /// _landscape field directly, so an override here changes the rendered page size and not
        /// the printer orientation.
        /// </summary>
        public virtual bool Landscape { get { return _landscape; } }
        #endregion

        #region FonctionDivers
        /// <summary>
        /// Builds the DeviceInfo XML for a render call. The match is an exact, case-sensitive
        /// comparison, and only "PDF", "Excel" and "EMF" add elements; any other value yields just
        /// OutputFormat. For example, "PDF" in portrait gives PageWidth 21cm, PageHeight 29cm,
        /// 0.5cm top and bottom margins and 0.75cm side margins.
        /// </summary>
        private string _getDeviceInfo(string typeOutput)
        {
            StringBuilder sb= new StringBuilder();
            sb.Append("<DeviceInfo>");
            sb.Append(string.Format("  <OutputFormat>{0}</OutputFormat>", typeOutput));
            if (typeOutput.CompareTo("PDF") == 0)
            {
                sb.Append("  <PageWidth>" + this.PageWidth + "</PageWidth>");
                sb.Append("  <PageHeight>" + this.PageHeight + "</PageHeight>");
                sb.Append("  <MarginTop>0.5cm</MarginTop>");
                sb.Append("  <MarginLeft>0.75cm</MarginLeft>");
                sb.Append("  <MarginRight>0.75cm</MarginRight>");
                sb.Append("  <MarginBottom>0.5cm</MarginBottom>");
            }
            if (typeOutput.CompareTo("Excel") == 0)
            {
                sb.Append("  <OmitDocumentMap>false</OmitDocumentMap>");
                sb.Append("  <OmitFormulas>false</OmitFormulas>");
                sb.Append("  <RemoveSpace>0.125in</RemoveSpace>");
            }
            // Print uses the EMF variant, with thinner top and side margins and a wider bottom
            // margin than the PDF variant.
            if (typeOutput.CompareTo("EMF") == 0)
            {
                sb.Append("  <PageWidth>" + this.PageWidth + "</PageWidth>");
                sb.Append("  <PageHeight>" + this.PageHeight + "</PageHeight>");
                sb.Append("  <MarginTop>0.2cm</MarginTop>");
                sb.Append("  <MarginLeft>0.5cm</MarginLeft>");
                sb.Append("  <MarginRight>0.5cm</MarginRight>");
                sb.Append("  <MarginBottom>0.75cm</MarginBottom>");
            }
            sb.Append("</DeviceInfo>");
            return sb.ToString();
        }
        private string _deviceInfoPdf
        {
            get { return _getDeviceInfo("PDF"); }
        }
        private string _deviceInfoExcel
        {
            get { return _getDeviceInfo("Excel"); }
        }
        #endregion

        #region Impression

        /// <summary>
        /// Renders the whole report in one call and returns only the bytes; the MIME type,
        /// encoding, extension, stream ids and warnings are thrown away.
        /// </summary>
        public byte[] PrintToPdf()
        {
            Warning[] warnings;
            string[] streamids;
            string mimeType;
            string encoding;
            string filenameExtension;
            string deviceInfo = _deviceInfoPdf;

            return this.Report.Render("PDF", deviceInfo, out mimeType, out encoding, out filenameExtension, out streamids, out warnings);
        }

        public byte[] PrintToPdf_Brouillon()
        {
            return null;
        }

        /// <summary>
        /// Renders with the Excel device info, which keeps the document map and formulas.
        /// </summary>
        public byte[] PrintToExcel()
        {
            Warning[] warnings;
            string[] streamids;
            string mimeType;
            string encoding;
            string filenameExtension;
            string deviceInfo = _deviceInfoExcel;

            return this.Report.Render("Excel", deviceInfo, out mimeType, out encoding, out filenameExtension, out streamids, out warnings);
        }

        /// <summary>
        /// Renders through the Word extension and passes the same device-info string that
        /// PrintToPdf builds.
        /// </summary>
        public byte[] PrintToRtf()
        {
            Warning[] warnings;
            string[] streamids;
            string mimeType;
            string encoding;
            string filenameExtension;
            string deviceInfo = _deviceInfoPdf;

            return this.Report.Render("Word", deviceInfo, out mimeType, out encoding, out filenameExtension, out streamids, out warnings);
        }

        /// <summary>
        /// Reset by every CreateStream call to the "reportSD" folder under the user's temp path.
        /// </summary>
        private string _tmpDir;
        /// <summary>
        /// Create a stream for the page
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fileNameExtension"></param>
        /// <param name="encoding"></param>
        /// <param name="mimeType"></param>
        /// <param name="willSeek"></param>
        /// <returns></returns>
        private Stream CreateStream(string name,
          string fileNameExtension, Encoding encoding,
          string mimeType, bool willSeek)
        {
            // Render calls this once per page. It creates the folder if needed, and
            // FileMode.Create overwrites any file that already has the same name and extension.
            _tmpDir = Path.Combine(Path.GetTempPath(), "reportSD");
            if (!Directory.Exists(_tmpDir))
                Directory.CreateDirectory(_tmpDir);

            FileStream stream = new FileStream(Path.Combine(_tmpDir, name + "." + fileNameExtension), FileMode.Create);

            // The stream stays open and belongs to m_streams, so Print must create the list before
            // rendering. _releaseStreams or Dispose closes it later.
            m_streams.Add(stream);
            return stream;
        }

        /// <summary>
        /// Release resources 
        /// </summary>
        private void _releaseStreams()
        {
            // Each stream is closed and then its file deleted; a failure on one stream is
            // swallowed so the others are still released.
            foreach (FileStream stream in m_streams)
            {
                try
                {
                    stream.Close();
                    File.Delete(stream.Name);
                }
                catch
                {
                }
            }
            // Nulling the list keeps Dispose from closing the same streams again.
            m_streams = null;
        }

        /// <summary>
        /// Print document
        /// </summary>
        public void Print()
        {
            string deviceInfo;

            Warning[] warnings;

            // EMF device info gives the page size and margins for the per-page images.
            deviceInfo = _getDeviceInfo("EMF");


            /// Make stream for the report 
            m_streams = new List<FileStream>();
            // The image renderer calls CreateStream for every page, so m_streams ends up holding
            // one stream per page in page order.
            this.Report.Render("Image", deviceInfo, CreateStream, out warnings);
            // Rendering leaves each stream positioned after its data, and the Metafile in
            // PrintPage reads from the current position, so every stream is rewound first.
            foreach (Stream stream in m_streams)
                stream.Position = 0;

            // A report with no pages returns here without starting a print job, and the empty list
            // is left in place.
            if (m_streams == null || m_streams.Count == 0)
                return;

            /// we have somethig to print
            PrintDocument printDoc = new PrintDocument();
            // With the origin at the page corner, zero margins and drawing to PageBounds, each EMF
            // is stretched over the whole sheet.
            printDoc.OriginAtMargins = false;
            printDoc.QueryPageSettings += new QueryPageSettingsEventHandler(QueryPageSettings);
            printDoc.PrintPage += new PrintPageEventHandler(PrintPage);
            printDoc.EndPrint += new PrintEventHandler(printDoc_EndPrint);

            // PrintPage moves this index forward, so it is reset before each job.
            m_currentPageIndex = 0;
            // Runs the print job, which raises QueryPageSettings and PrintPage once per page and
            // EndPrint at the end.
            printDoc.Print();
        }

        /// <summary>
        /// Deletes the temporary page files once the print job has finished.
        /// </summary>
        private void printDoc_EndPrint(object sender, PrintEventArgs e)
        {
            _releaseStreams();
        }

        private void QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            e.PageSettings.Landscape = _landscape;
            e.PageSettings.Margins = new Margins(0, 0, 0, 0);
        }

        private void PrintPage(object sender, PrintPageEventArgs ev)
        {

           // Loads the page image from the stream at the current index; disposing the Metafile
           // does not close the stream.
           using (Metafile pageImage = new
              Metafile(m_streams[m_currentPageIndex]))
           {
               ev.Graphics.DrawImage(pageImage, ev.PageBounds);
           }

           m_currentPageIndex++;
           // With 3 streams, the third call moves the index to 3, and 3 < 3 is false, so the job
           // stops after three pages.
           ev.HasMorePages = (m_currentPageIndex < m_streams.Count);
        }
        /// <summary>
        /// Initilisation des parametres de l'état spécifique à ce type d'edition (à redéfinir au besoin)
        /// </summary>
        /// <param name="listeParametres"></param>
        protected virtual void RemplitParametres(List<ReportParameter> listeParametres)
        {
            // Default parameter filling: it allows external images and, only if the loaded report
            // declares a "ThemeCouleur" parameter, gives it a fixed colour. Other parameters are
            // not touched, and overrides can add more to the list.
            this.Report.EnableExternalImages = true;
            foreach (ReportParameterInfo p in this.Report.GetParameters())
            {
                switch (p.Name)
                {
                    case "ThemeCouleur":
                        listeParametres.Add(new ReportParameter(p.Name, "#365f91"));
                        break;
                }
            }
        }
        #endregion

        #region ChargementRapport

        /// <summary>
        /// Affecte les parametres à l'état en fonction de l'usage voulue
        /// </summary>
        private void _affecteParametres()
        {
            // Must run after the definition is loaded, because RemplitParametres asks the loaded
            // report which parameters it declares.
            List<ReportParameter> listeParametres = new List<ReportParameter>();
            RemplitParametres(listeParametres);
            this.Report.SetParameters(listeParametres);
        }

        /// <summary>
        /// Chargement des rapports complémentaires qui constituent le rapport principal
        /// </summary>
        protected virtual void ChargeSousRapports()
        { }



        /// <summary>
        /// Constructeur
        /// </summary>
        public Edition ()
        {}
        /// <summary>
        /// Constructeur caractéristique
        /// </summary>
        public Edition (string nomReport)
        {
            // Loads the definition without the Width scan, so a report built this way always
            // prints and renders in portrait.
            using (FileStream fs = new FileStream(nomReport, FileMode.Open, FileAccess.Read))
            {
                this.Report.LoadReportDefinition(fs);
            }
            // Subreports are loaded before parameters are set, the same order LoadReport uses.
            this.ChargeSousRapports();
            this._affecteParametres();
        }
        /// <summary>
        /// Reads the file twice: first as XML to find the report width, then as a report
        /// definition.
        /// </summary>
        public void LoadReport(string nomReport)
        {
            using (StreamReader r = new StreamReader(nomReport))
            {
                XmlReader xmlReader = XmlReader.Create(r);
                // Moves to the first element named "Report", then to its first child node.
                if (xmlReader.ReadToFollowing("Report"))
                {
                    xmlReader.Read();
                    // Non-element nodes are stepped over, and elements other than Width are
                    // skipped with their whole subtree, so the scan looks at the Report element's
                    // children for Width.
                    while (!xmlReader.EOF)
                    {
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            if (string.Equals(xmlReader.Name, "Width"))
                            {
                                string cm = xmlReader.ReadElementContentAsString();
                                if (cm != null && cm.EndsWith("cm"))
                                {
                                    int p = - 1;
                                    // Keeps only the whole-number part before "cm". "29.7cm"
                                    // becomes "29", which is over 21 and sets landscape; "21cm"
                                    // gives 21 and stays portrait. Values in other units, or with
                                    // a comma such as "29,7cm" that int.TryParse rejects, leave
                                    // portrait.
                                    int n = cm.IndexOf('.');
                                    if (n == -1)
                                    {
                                        cm = cm.Substring(0, cm.Length - 2);
                                    }
                                    else
                                    {
                                        cm = cm.Substring(0, n);
                                    }
                                    if (int.TryParse(cm, out p))
                                    {
                                        if (p > 21)
                                        {
                                            _landscape = true;
                                        }
                                    }
                                }
                                // The scan stops at the first Width element, whether or not it
                                // could be parsed.
                                break;
                            }
                            else
                            {
                                xmlReader.Skip();
                            }
                        }
                        else
                        {
                            xmlReader.Read();
                        }
                    }
                }
            }

            // Reopens the file so the definition is read from the start, apart from the XML pass.
            using (FileStream fs = new FileStream(nomReport, FileMode.Open, FileAccess.Read))
            {
                this.Report.LoadReportDefinition(fs);
            }
            this.ChargeSousRapports();
            this._affecteParametres();
        }

        #endregion
        /// <summary>
        /// Closes any page streams still open without deleting their files; deletion happens only
        /// in _releaseStreams.
        /// </summary>
        public void Dispose()
        {
            if (m_streams != null)
            {
                foreach (Stream stream in m_streams)
                    stream.Close();
                m_streams = null;
            }
        }
    }


}
