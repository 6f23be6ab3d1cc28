/*
 * Swallows messages 560 and 564 by returning zero, and passes every other message to the base hook
 * unchanged.
 */
using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	internal class MdiClientHook : Janus.Windows.UI.Internal.Janusi
	{
		#region Overrides
		protected override System.IntPtr a(System.IntPtr hWnd, int msg, System.IntPtr wParam, System.IntPtr lParam)
		{
			if (msg == 560 || msg == 564)
			{
				return System.IntPtr.Zero;
			}
			return base.a(hWnd, msg, wParam, lParam);
		}
		#endregion
	}
}
