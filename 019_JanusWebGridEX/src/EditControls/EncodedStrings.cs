// Stand-in for the missing string decoder class EncodedStrings (edit controls): it returns its argument unchanged (no string is decoded here).
namespace Janus.Web.GridEX.EditControls
{
	internal static class EncodedStrings
	{
		internal static string Decode(string s)
		{
			return s;
		}
	}
}
