// Stand-in for the missing string decoder class _UISR: it returns its argument unchanged (no string is decoded here).
namespace Janus.Web.GridEX
{
	internal static class _UISR
	{
		internal static string asl(string s)
		{
			return s;
		}
	}
}
