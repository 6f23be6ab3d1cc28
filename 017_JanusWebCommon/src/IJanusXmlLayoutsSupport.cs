namespace Janus.Web.Common
{
	using Janus.Windows.Common.Layouts;
	/// <summary>
	/// Represents an object that can be serialized/deserialized using
	/// the JanusLayoutWriter/JanusLayoutReader objects.
	/// </summary>
	public interface IJanusXmlLayoutsSupport
	{
		void Serialize(JanusLayoutWriter janusWriter);

		void Deserialize(JanusLayoutReader janusReader);

		string Identifier	{ get; }

		bool IsCollection	{ get; }
	}
}
