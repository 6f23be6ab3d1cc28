/*
 * Holds the text of a file so it can be bound to a report as a single-row data source.
 */
namespace PluginViewer.DIVERS
{
    public class EditionContenuFichierDivers
    {
        private string _contenu;

        public EditionContenuFichierDivers()
        { }

        public string Contenu
        {
            get { return _contenu; }
            set { _contenu = value; }
        }   
   }
}
