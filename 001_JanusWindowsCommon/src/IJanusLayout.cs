/*
 * Extends XML layout support with a layout string, references, design-time name, owner and Update.
 */
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Common
{
    public interface IJanusLayout : IJanusXmlLayoutsSupport
    {
        string LayoutString { get; set; }

        JanusLayoutReferenceCollection LayoutReferences { get; }

        string DesignTimeName { get; }

        object Owner { get; }

        void Update();
    }
}
