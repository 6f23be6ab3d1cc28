/*
 * One summary row for the signature report, bound by the edition classes to the report data source
 * "PluginViewer_Signature_BkESignatureRens". The ResumeSignature subclasses fill it. Amounts, the
 * transaction count and the currency list are held as ready-made strings, with amounts already
 * formatted using "f2", so the report shows them without converting them.
 */
using System;

namespace PluginViewer.Signature
{
    public class BkESignatureRens
    {
        #region Member

        /// <summary>
        /// Every row built by the analysers in this document points to the same BkESignatureFichier
        /// instance the caller passed in, so the file description is shared by all rows of one
        /// report.
        /// </summary>
        private BkESignatureFichier _parent;
        private String _fileName;
        private String _compte;
        private String _montantInferieur;
        private String _montantSuperieur;
        private String _montantTotal;
        private String _device;
        private String _nombreVirement;
        #endregion

        #region Property
        public String FileName { get { return _fileName; } set { _fileName = value; } }
        public BkESignatureFichier Parent { get { return _parent; } set { _parent = value; } }
        public String Compte { get { return _compte; } set { _compte = value; } }
        public String MontantInferieur { get { return _montantInferieur; } set { _montantInferieur = value; } }
        public String MontantSuperieur { get { return _montantSuperieur; } set { _montantSuperieur = value; } }
        public String MontantTotal { get { return _montantTotal; } set { _montantTotal = value; } }
        public String Device { get { return _device; } set { _device = value; } }
        public String NombreVirement { get { return _nombreVirement; } set { _nombreVirement = value; } }
        #endregion

        #region Constructor
        public BkESignatureRens()
        {
        }
        #endregion
    }
}
