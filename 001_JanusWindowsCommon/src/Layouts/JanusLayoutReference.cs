namespace Janus.Windows.Common.Layouts
{
    // The constructors and the collection element name of the layout reference, whose interface half is in part 006.
    public partial class JanusLayoutReference
    {
        internal JanusLayoutReference()
        {
            referenceId = "";
        }

        public JanusLayoutReference(string referenceId)
        {
            this.referenceId = referenceId;
        }

        public JanusLayoutReference(string referenceId, object instance)
        {
            this.referenceId = referenceId;
            this.instance = instance;
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }
    }
}
