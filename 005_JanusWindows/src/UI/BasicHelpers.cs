using System.Windows.Forms;

namespace Janus.Windows.UI
{
	// Small helpers the dialogs and menus share.
	internal static class BasicHelpers
	{
		// Gives the keyboard focus to the control.
		internal static void SetFocusOnControl(Control control)
		{
			if (control != null && control.CanFocus)
				control.Focus();
		}
	}
}
