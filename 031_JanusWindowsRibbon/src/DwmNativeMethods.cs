/*
 * The Desktop Window Manager call the form adorner makes to learn whether glass is on.
 */
using System.Runtime.InteropServices;

namespace Janus.Windows.Ribbon
{
	internal class DwmNativeMethods
	{
		[DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled")]
		public static extern int IsCompositionEnabled(ref bool enabled);
	}
}
