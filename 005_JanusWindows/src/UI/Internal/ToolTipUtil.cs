// Chooses the panels' tooltip window.
using System;

namespace Janus.Windows.UI.Internal
{
	internal static class ToolTipUtil
	{
		/// <summary>
		/// The custom tooltip (a layered window with a fade and a shadow) needs Windows 2000 or
		/// later; elsewhere the standard ToolTip component serves.
		/// </summary>
		internal static bool UseCustomToolTip()
		{
			OperatingSystem os = Environment.OSVersion;
			return os.Platform == PlatformID.Win32NT && os.Version.Major >= 5;
		}
	}
}
