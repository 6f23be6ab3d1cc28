/*
 * Summariser for files with no parsed content: it ignores the CFONB file and always returns one
 * row that carries only the file description.
 */
using System.Xml.Serialization;
using PluginViewer.CFONB;

namespace PluginViewer.Signature
{
    public class ResumeSignatureDivers : ResumeSignature
    {
        #region Constructor
        public ResumeSignatureDivers()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Replaces rens whatever it held, so the caller always gets exactly one row.
        /// </summary>
        public override void AnalyseFileCFonb(BkECFonbFile file, BkESignatureFichier sf, ref BkESignatureRens[] rens)
        {
            rens = new BkESignatureRens[1];
            rens[0] = new BkESignatureRens();
            rens[0].Parent = sf;
        }
        #endregion
    }
}
