/*
 * The visual-styles (uxtheme) and GDI calls the themed painter ThemePainter makes: theme handles by class
 * name, themed backgrounds, text, icons and colours, and the font selection around themed text.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Janus.Web.GridEX.Designer.Internal
{
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class UxThemeNativeMethods
	{
		[DllImport("uxtheme.dll", EntryPoint = "GetThemeAppProperties")]
		internal static extern int GetThemeAppProperties();

		[DllImport("uxtheme.dll", EntryPoint = "IsThemeActive")]
		internal static extern bool IsThemeActive();

		[DllImport("uxtheme.dll", EntryPoint = "OpenThemeData", CharSet = CharSet.Unicode)]
		internal static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);

		[DllImport("uxtheme.dll", EntryPoint = "CloseThemeData")]
		internal static extern IntPtr CloseThemeData(IntPtr hTheme);

		[DllImport("uxtheme.dll", EntryPoint = "DrawThemeBackground")]
		internal static extern IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hDC, int partId, int stateId, UxThemeNativeMethods.RECT rect, UxThemeNativeMethods.RECT clipRect);

		[DllImport("uxtheme.dll", EntryPoint = "DrawThemeText", CharSet = CharSet.Unicode)]
		internal static extern IntPtr DrawThemeText(IntPtr hTheme, IntPtr hDC, int partId, int stateId, string text, int charCount, int textFlags, int textFlags2, UxThemeNativeMethods.RECT rect);

		[DllImport("uxtheme.dll", EntryPoint = "DrawThemeIcon")]
		internal static extern IntPtr DrawThemeIcon(IntPtr hTheme, IntPtr hDC, int partId, int stateId, UxThemeNativeMethods.RECT rect, IntPtr hImageList, int imageIndex);

		[DllImport("uxtheme.dll", EntryPoint = "GetThemeBackgroundContentRect")]
		internal static extern IntPtr GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hDC, int partId, int stateId, UxThemeNativeMethods.RECT boundingRect, UxThemeNativeMethods.RECT contentRect);

		[DllImport("uxtheme.dll", EntryPoint = "GetThemeSysColor")]
		internal static extern int GetThemeSysColor(IntPtr hTheme, int colorId);

		[DllImport("uxtheme.dll", EntryPoint = "GetThemeColor")]
		internal static extern IntPtr GetThemeColor(IntPtr hTheme, int partId, int stateId, int propId, ref int color);

		[DllImport("gdi32.dll", EntryPoint = "SelectObject")]
		internal static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		internal static extern IntPtr DeleteObject(IntPtr hObject);

		/// <summary>
		/// A Win32 RECT (left, top, right, bottom), passed by reference.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal class RECT
		{
			internal int left;
			internal int top;
			internal int right;
			internal int bottom;

			internal static RECT FromRectangle(Rectangle r)
			{
				RECT rect = new RECT();
				rect.left = r.Left;
				rect.top = r.Top;
				rect.right = r.Right;
				rect.bottom = r.Bottom;
				return rect;
			}
		}
	}
}
