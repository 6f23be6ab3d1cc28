/*
 * The user32, gdi32 and uxtheme calls of the desktop drag feedback (TranslucentFeedbackDrawer) and of the header
 * renderer's theme colours (JanusGridEXUIRenderer).
 */
using System;
using System.Runtime.InteropServices;

namespace Janus.Web.GridEX.Designer.Internal
{
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class NativeMethods
	{
		[DllImport("user32", EntryPoint = "GetDC")]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32", EntryPoint = "ReleaseDC")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32", EntryPoint = "GetDesktopWindow")]
		internal static extern IntPtr GetDesktopWindow();

		[DllImport("gdi32", EntryPoint = "CreateCompatibleDC")]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hDC);

		[DllImport("gdi32", EntryPoint = "CreateCompatibleBitmap")]
		internal static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int width, int height);

		[DllImport("gdi32", EntryPoint = "SelectObject")]
		internal static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32", EntryPoint = "DeleteObject")]
		internal static extern IntPtr DeleteObject(IntPtr hObject);

		[DllImport("gdi32", EntryPoint = "DeleteDC")]
		internal static extern bool DeleteDC(IntPtr hDC);

		[DllImport("gdi32", EntryPoint = "BitBlt")]
		internal static extern bool BitBlt(IntPtr hDestDC, int x, int y, int width, int height, IntPtr hSrcDC, int srcX, int srcY, int rop);

		[DllImport("uxtheme.dll", EntryPoint = "OpenThemeData", CharSet = CharSet.Unicode)]
		internal static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);

		[DllImport("uxtheme.dll", EntryPoint = "CloseThemeData")]
		internal static extern IntPtr CloseThemeData(IntPtr hTheme);

		[DllImport("uxtheme.dll", EntryPoint = "GetThemeSysColor")]
		internal static extern int GetThemeSysColor(IntPtr hTheme, int colorId);

		[DllImport("uxtheme.dll", EntryPoint = "GetThemeColor")]
		internal static extern IntPtr GetThemeColor(IntPtr hTheme, int partId, int stateId, int propId, ref int color);
	}
}
