using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Common
{
    // The owner constructor and the collection element name of the custom property, whose other half is in part 006.
    public partial class JanusCustomProperty
    {
        internal JanusCustomProperty(JanusCustomPropertyCollection owner, string name, object propertyValue)
        {
            this.owner = owner;
            this.name = name;
            this.value = propertyValue;
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }
    }
}
