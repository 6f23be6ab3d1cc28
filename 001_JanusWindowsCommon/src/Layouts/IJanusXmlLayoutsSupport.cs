/*
 * Implementers write themselves through a layout writer and read themselves back through a layout
 * reader under their Identifier; IsCollection and CollectionElementName describe collection-shaped
 * objects.
 */
namespace Janus.Windows.Common.Layouts
{
    /// <summary>
    /// Defines the basic functionality that allows to serialize objects to xml and read them from any JanusLayoutReader instance.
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
