// An object that
// gives the script text of its client-side definition.
namespace Janus.Web.Common
{
	/// <summary>
	/// Represents an object with a client-side definition.
	/// </summary>
	public interface IJanusClient
	{
		string ClientDefinition { get; }
	}
}
