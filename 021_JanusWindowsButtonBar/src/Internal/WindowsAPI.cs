// The uxtheme declarations that ButtonBarPainter calls to read theme colours.
using System;
using System.Runtime.InteropServices;

namespace Janus.Windows.ButtonBar.Internal
{
	internal static class WindowsAPI
	{
		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);

		[DllImport("uxtheme.dll")]
		internal static extern int GetThemeSysColor(IntPtr hTheme, int colorId);

		[DllImport("uxtheme.dll")]
		internal static extern int GetThemeColor(IntPtr hTheme, int partId, int stateId, int propId, ref int color);

		[DllImport("uxtheme.dll", EntryPoint = "CloseThemeData")]
		private static extern int CloseThemeDataCore(IntPtr hTheme);

		internal static int CloseThemeData(ref IntPtr hTheme)
		{
			int result = CloseThemeDataCore(hTheme);
			hTheme = IntPtr.Zero;
			return result;
		}
	}
}
