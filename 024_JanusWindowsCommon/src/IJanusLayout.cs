/*
 * Contract that adds layout string, references, design-time name, owner and Update to the XML
 * layout members.
 */
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Defines a layout that can be stored as a string and updated.
    /// </summary>
    public interface IJanusLayout : IJanusXmlLayoutsSupport
    {
        string LayoutString { get; set; }

        JanusLayoutReferenceCollection LayoutReferences { get; }

        string DesignTimeName { get; }

        object Owner { get; }

        void Update();
    }
}
