// Stand-in for the missing string decoder class Res (hex-encoded strings): it returns its argument unchanged (no string is decoded here).
namespace Janus.Web.GridEX.Design
{
	internal static class Res
	{
		internal static string str(string s)
		{
			return s;
		}
	}
}
