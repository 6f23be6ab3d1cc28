using System;
using System.Drawing;

namespace Janus.Windows.UI.Internal
{
	// What the system offers the menus and controls: layered shadows, visual styles and the themed text-box
	// border. The answers come from ThemeInfo.
	internal static class JNSCW
	{
		// Whether a popup may show its layered shadow.
		internal static bool b()
		{
			return ThemeInfo.CanDrawLayeredShadows();
		}

		// Whether the system draws with visual styles; includeSilver counts the silver scheme as themed.
		internal static bool b(bool includeSilver)
		{
			return ThemeInfo.IsThemeSupported() && ThemeInfo.IsThemed(includeSilver);
		}

		internal static bool IsThemeSupported(bool includeSilver)
		{
			return JNSCW.b(includeSilver);
		}

		// Windows XP (NT 5.1) or later, where the visual styles exist.
		internal static bool IsWindowsXPOS()
		{
			OperatingSystem os = Environment.OSVersion;
			return os.Platform == PlatformID.Win32NT && os.Version >= new Version(5, 1);
		}

		internal static bool DrawTextBox(Graphics graphics, Rectangle bounds, bool selected, bool sunken)
		{
			return ThemeInfo.DrawThemedBorder(graphics, bounds, selected, sunken);
		}
	}
}
