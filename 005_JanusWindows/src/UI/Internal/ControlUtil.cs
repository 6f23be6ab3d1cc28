// Parent and mouse-capture helpers for the panels.
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
	internal static class ControlUtil
	{
		/// <summary>
		/// The control's parent, or null when it has none or its handle is gone with its parent.
		/// </summary>
		internal static Control GetParentControl(Control control)
		{
			if (control == null || control.IsDisposed)
				return null;
			return control.Parent;
		}

		internal static void SetCapture(Control control, bool capture)
		{
			if (control != null && !control.IsDisposed && control.Capture != capture)
				control.Capture = capture;
		}
	}
}
