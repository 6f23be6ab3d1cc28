// Stand-in for the missing string decoder class StringTable: it returns its argument unchanged (no string is decoded here).
namespace Janus.Web.GridEX
{
	internal static class StringTable
	{
		internal static string Decode(string s)
		{
			return s;
		}
	}
}
