using Janus.Windows.Common.Layouts;

namespace Janus.Web.Common
{
	/// <summary>
	/// This is an internal System class. Do not work with this API.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IJanusXmlLayoutsSupport
	{
		string Identifier { get; }
		bool IsCollection { get; }
		void Serialize(JanusLayoutWriter writer);
		void Deserialize(JanusLayoutReader reader);
	}
}
