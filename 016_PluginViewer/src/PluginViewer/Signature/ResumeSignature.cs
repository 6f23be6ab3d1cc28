/*
 * Base of the summarisers that turn a payment file into BkESignatureRens rows. GetResumeByType
 * maps a type code, ignoring case, to a new summariser instance. The two virtual Analyse methods
 * do nothing by default, so each subclass overrides only the format it reads and leaves rens
 * untouched otherwise. ManageFileWithJoker lets a subclass accept a wildcard path by merging all
 * matching files into one temporary file before parsing.
 */
using System;
using System.IO;
using PluginViewer.CFONB;

namespace PluginViewer.Signature
{
    public class ResumeSignature
    {
        #region Constructor
        public ResumeSignature()
        {
        }
        #endregion

        #region Public static
        /// <summary>
        /// Returns Object, so callers cast the result. "VIE" and "VIET" both yield
        /// ResumeSignatureVIET, and any other unlisted code yields null. A null argument throws
        /// NullReferenceException because Equals is called on it.
        /// </summary>
        public static Object GetResumeByType(String typeResume)
        {
            if (typeResume.Equals("BAP", StringComparison.InvariantCultureIgnoreCase))
            {
                return new ResumeSignatureBAP();
            }
            else if (typeResume.Equals("LCR", StringComparison.InvariantCultureIgnoreCase))
            {
                return new ResumeSignatureLCR();
            }
            else if (typeResume.Equals("PRE", StringComparison.InvariantCultureIgnoreCase))
            {
                return new ResumeSignaturePRE();
            }
            else if (typeResume.Equals("VIET", StringComparison.InvariantCultureIgnoreCase))
            {
                return new ResumeSignatureVIET();
            }
            else if (typeResume.Equals("VIE", StringComparison.InvariantCultureIgnoreCase))
            {
                return new ResumeSignatureVIET();
            }
            else if (typeResume.Equals("VIR", StringComparison.InvariantCultureIgnoreCase))
            {
                return new ResumeSignatureVIR();
            }
            else if (typeResume.Equals("VIRS", StringComparison.InvariantCultureIgnoreCase))
            {
                return new ResumeSignatureVIRS();
            }
            else if (typeResume.Equals("VIT", StringComparison.InvariantCultureIgnoreCase))
            {
                return new ResumeSignatureVIT();
            }
            else if (typeResume.Equals("VIRSEPA", StringComparison.InvariantCultureIgnoreCase))
            {
                return new ResumeSignatureVIRSEPA();
            }
            else if (typeResume.Equals("PRESEPA", StringComparison.InvariantCultureIgnoreCase))
            {
                return new ResumeSignaturePRESEPA();
            }
            else 
            {
                return null;
            }
        }

        #endregion

        #region Virtual Method
        /// <summary>
        /// Default does nothing, leaving the caller's rens as it was.
        /// </summary>
        public virtual void AnalyseFileCFonb(BkECFonbFile file, BkESignatureFichier sf, ref BkESignatureRens[] rens)
        {
         }

        public virtual void AnalyseFileSepa(object dataSource, BkESignatureFichier sf, ref BkESignatureRens[] rens)
        {
        }
        #endregion

        /// <summary>
        /// Null or empty names, and names without * or ?, come back unchanged.
        /// </summary>
        protected String ManageFileWithJoker(String fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return fileName;
            
            if (fileName.Contains("*") || fileName.Contains("?"))
            {
                // The wildcard may sit only in the file-name part. For example, "C:\in\pain*.xml"
                // lists the matching files in C:\in, and no match at all raises an IOException.
                string[] files = Directory.GetFiles(Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
                
                if (files.Length == 0)
                    throw new IOException("Aucun fichier correspond au chemin : " + fileName);

                // GetTempFileName creates an empty file, which FileMode.Create then overwrites.
                // The matching files are appended byte for byte with no separator, in the order
                // GetFiles returned them, so several XML documents end up back to back. The SEPA
                // analysers read such a file with MultiDocumentStreamReader, one Document per
                // pass.
                string tempFile = System.IO.Path.GetTempFileName();
                
                if (!string.IsNullOrEmpty(tempFile))
                {
                    try
                    {
                        using (FileStream fs = new FileStream(tempFile, FileMode.Create))
                        {
                            foreach (string f in files)
                            {
                                var tab = System.IO.File.ReadAllBytes(f);
                                fs.Write(tab, 0, tab.Length);
                            }
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
                return tempFile;
                
            }
            return fileName;
        }

  
    }
}
