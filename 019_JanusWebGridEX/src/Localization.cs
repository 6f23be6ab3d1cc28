// Stand-in for the missing string decoder class Janus.Web.Localization: it returns its argument unchanged (no string is decoded here).
namespace Janus.Web
{
	internal static class Localization
	{
		internal static string Translate(string s)
		{
			return s;
		}
	}
}
