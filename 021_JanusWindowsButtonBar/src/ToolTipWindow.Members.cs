// The names under which ButtonBar reaches its layered tooltip window (the field toolTipWindow), passing to the
// window's own members, and the handle release that Mono needs.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar
{
	internal partial class ToolTipWindow
	{
		internal void SetForecolor(Color foreColor)
		{
			this.Forecolor = foreColor;
		}

		internal void SetBackcolor(Color backColor)
		{
			this.Backcolor = backColor;
		}

		internal void SetFont(Font font)
		{
			this.Font = font;
		}

		internal void SetDisplayDelay(int displayDelay)
		{
			this.DisplayDelay = displayDelay;
		}

		internal void ShowTip(string message, Control control)
		{
			this.Show(message, control);
		}

		internal void DestroyTip()
		{
			this.Destroy();
		}

		public override void DestroyHandle()
		{
			// Mono only: its DestroyWindow takes every NativeWindow for a control's own and throws
			// InvalidCastException for this one; the window is hidden by then, so its handle is
			// released instead.
			try
			{
				base.DestroyHandle();
			}
			catch (System.InvalidCastException)
			{
				this.ReleaseHandle();
			}
		}
	}
}
