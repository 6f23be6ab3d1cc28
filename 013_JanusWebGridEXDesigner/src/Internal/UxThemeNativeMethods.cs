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
		internal static extern int ads();

		[DllImport("uxtheme.dll", EntryPoint = "IsThemeActive")]
		internal static extern bool b();

		[DllImport("uxtheme.dll", EntryPoint = "OpenThemeData", CharSet = CharSet.Unicode)]
		internal static extern IntPtr a(IntPtr hWnd, string classList);

		[DllImport("uxtheme.dll", EntryPoint = "CloseThemeData")]
		internal static extern IntPtr b(IntPtr hTheme);

		[DllImport("uxtheme.dll", EntryPoint = "DrawThemeBackground")]
		internal static extern IntPtr a(IntPtr hTheme, IntPtr hDC, int partId, int stateId, UxThemeNativeMethods.ab rect, UxThemeNativeMethods.ab clipRect);

		[DllImport("uxtheme.dll", EntryPoint = "DrawThemeText", CharSet = CharSet.Unicode)]
		internal static extern IntPtr a(IntPtr hTheme, IntPtr hDC, int partId, int stateId, string text, int charCount, int textFlags, int textFlags2, UxThemeNativeMethods.ab rect);

		[DllImport("uxtheme.dll", EntryPoint = "DrawThemeIcon")]
		internal static extern IntPtr a(IntPtr hTheme, IntPtr hDC, int partId, int stateId, UxThemeNativeMethods.ab rect, IntPtr hImageList, int imageIndex);

		[DllImport("uxtheme.dll", EntryPoint = "GetThemeBackgroundContentRect")]
		internal static extern IntPtr b(IntPtr hTheme, IntPtr hDC, int partId, int stateId, UxThemeNativeMethods.ab boundingRect, UxThemeNativeMethods.ab contentRect);

		[DllImport("uxtheme.dll", EntryPoint = "GetThemeSysColor")]
		internal static extern int a(IntPtr hTheme, int colorId);

		[DllImport("uxtheme.dll", EntryPoint = "GetThemeColor")]
		internal static extern IntPtr a(IntPtr hTheme, int partId, int stateId, int propId, ref int color);

		[DllImport("gdi32.dll", EntryPoint = "SelectObject")]
		internal static extern IntPtr b(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		internal static extern IntPtr c(IntPtr hObject);

		/// <summary>
		/// A Win32 RECT (left pa, top b, right c, bottom d), passed by reference.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal class ab
		{
			internal int pa;
			internal int b;
			internal int c;
			internal int d;

			internal static ab a(Rectangle r)
			{
				ab rect = new ab();
				rect.pa = r.Left;
				rect.b = r.Top;
				rect.c = r.Right;
				rect.d = r.Bottom;
				return rect;
			}
		}
	}
}
