/*
 * Holds file-level header data: a creation date kept as unparsed text and the owning file, fixed
 * at construction.
 */
namespace PluginViewer.SEPA
{
    public class BkESepaHeader
    {
        BkESepaFile _file;
        string _dateCreate;
        public BkESepaHeader(BkESepaFile file)
        {
            _file = file;
        }

        public BkESepaFile File 
        { 
            get { return _file; } 
        }

        public string DateCreate
        {
            get { return _dateCreate; }
            set { _dateCreate = value; }
        }

    }

}
