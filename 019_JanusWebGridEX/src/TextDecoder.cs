// Stand-in for the missing string decoder class TextDecoder: it returns its argument unchanged (no string is decoded here).
namespace Janus.Web.GridEX
{
	internal static class TextDecoder
	{
		internal static string Decode(string s)
		{
			return s;
		}
	}
}
