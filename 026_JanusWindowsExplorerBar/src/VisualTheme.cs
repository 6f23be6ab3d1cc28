// The theme helper ExplorerBarWatermarkImage uses for the system wash colour, over the
// uxtheme calls of UxThemeNativeMethods.
using System;
using System.Drawing;

namespace Janus.Windows.ExplorerBar
{
	internal class VisualTheme : IDisposable
	{
		private const int COLOR_WINDOWTEXT = 8;
		private IntPtr hTheme;

		internal VisualTheme()
		{
			this.hTheme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "WINDOW");
		}

		internal static bool IsWindowsThemingAvailable(bool checkColorSchema)
		{
			return NormalColors.IsVisualStylesEnabled(checkColorSchema);
		}

		/// <summary>
		/// The theme's window text colour.
		/// </summary>
		internal Color WindowText
		{
			get { return ColorTranslator.FromWin32(UxThemeNativeMethods.GetThemeSysColor(this.hTheme, COLOR_WINDOWTEXT)); }
		}

		public void Dispose()
		{
			if (this.hTheme != IntPtr.Zero)
			{
				UxThemeNativeMethods.CloseThemeData(this.hTheme);
				this.hTheme = IntPtr.Zero;
			}
		}
	}
}
