// Whether the system draws with visual styles. The answers come from ThemeInfo.
using System;

namespace Janus.Windows.UI.Internal
{
	internal class ThemeHelper
	{
		internal static bool IsThemed(bool includeSilver)
		{
			return ThemeInfo.IsThemed(includeSilver);
		}

		internal static bool IsThemeActive()
		{
			return ThemeInfo.IsThemed(false);
		}

		internal static bool IsThemeActive(bool includeSilver)
		{
			return ThemeInfo.IsThemed(includeSilver);
		}

		internal static bool CanUseThemes(bool includeSilver)
		{
			return ThemeInfo.IsThemeSupported() && ThemeInfo.IsThemed(includeSilver);
		}

		// Balloon tool tips are drawn by the Windows common controls.
		internal static bool IsBalloonSupported()
		{
			return Environment.OSVersion.Platform == PlatformID.Win32NT && ThemeInfo.IsThemed(false);
		}
	}
}
