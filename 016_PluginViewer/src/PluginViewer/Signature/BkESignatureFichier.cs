using System;

namespace PluginViewer.Signature
{
    public class BkESignatureFichier
    {
        #region Member

        private String _banque;
        private String _nomFichier;
        private String _service;
        private String _typeFichier;
        private String _signataire;
        #endregion

        #region Property
        public String Banque { get { return _banque; } set { _banque = value; } }
        public String NomFichier { get { return _nomFichier; } set { _nomFichier = value; } }
        public String Service { get { return _service; } set { _service = value; } }
        public String TypeFichier { get { return _typeFichier; } set { _typeFichier = value; } }
        public String Signataire { get { return _signataire; } set { _signataire = value; } }
        #endregion

        #region Constructor
        public BkESignatureFichier()
        {
        }
        #endregion
    }
}
