// The window-theme class names the theme painter (JNSCX) opens, and its drawing of theme parts into the
// value RECTs it builds.
using System;

namespace Janus.Windows.UI
{
	internal partial class BRARORA
	{
		// The kind a JNSCX is made for whose colours come from the menu theme.
		internal const string VSMENU = "Menu";
		// Theme classes.
		internal const string MENU = "MENU";
		internal const string CURRENT_MENU = "MENU";
		internal const string CURRENT_WINDOW_MENU = "WINDOW";
		internal const string VSOFFICE = "TOOLBAR";
		internal const string OFFICE_COMMANDBAR = "REBAR";
		internal const string TAB = "TAB";
		internal const string PROGRESS = "PROGRESS";
		internal const string CURRENT_TRACKBAR = "TRACKBAR";
		internal const string CURRENT_COMBO = "COMBOBOX";
		internal const string BUTTON = "BUTTON";
		internal const string SCROLLBAR = "SCROLLBAR";
		// The window class: small caption, small frame edges and the small close button of a tool window.
		internal const string DragGripBrush = "WINDOW";

		internal static IntPtr DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int part, int state, RECT rectangle, RECT clipRectangle)
		{
			return DrawThemeBackground(hTheme, hdc, part, state,
				new Rect(rectangle.left, rectangle.top, rectangle.right, rectangle.bottom),
				new Rect(clipRectangle.left, clipRectangle.top, clipRectangle.right, clipRectangle.bottom));
		}
	}
}
