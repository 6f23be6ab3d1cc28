/*
 * Contract for objects that are written through JanusLayoutWriter and read through
 * JanusLayoutReader, with an identifier and collection details.
 */
namespace Janus.Windows.Common.Layouts
{
    /// <summary>
    /// Defines an object that can be written to and read from an XML layout.
    /// </summary>
    public interface IJanusXmlLayoutsSupport
    {
        void Serialize(JanusLayoutWriter janusWriter);

        void Deserialize(JanusLayoutReader janusReader);

        string Identifier { get; }

        bool IsCollection { get; }

        string CollectionElementName { get; }
    }
}
