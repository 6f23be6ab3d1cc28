// Stand-in for the missing InternalStrings class of the edit controls: its messages are hidden strings, which stay
// hidden, so each name gives itself unchanged.
namespace Janus.Web.GridEX.EditControls
{
	internal static class InternalStrings
	{
		internal const string InvalidListMember = "InvalidListMember";

		internal static string GetString(string name)
		{
			return name;
		}
	}
}
