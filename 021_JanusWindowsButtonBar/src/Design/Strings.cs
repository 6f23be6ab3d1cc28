// Stand-in for the missing string decoder class `Strings` that the layout editor page calls: it
// returns its argument unchanged and decodes nothing.
namespace Janus.Windows.ButtonBar.Design
{
	internal static class Strings
	{
		internal static string GetString(string s)
		{
			return s;
		}
	}
}
