// The names under which ButtonBar reaches its layered tooltip window (the field ci), passing to the
// window's own members, and the handle release that Mono needs.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar
{
	internal partial class ToolTipWindow
	{
		internal void a(Color foreColor)
		{
			this.Forecolor = foreColor;
		}

		internal void b(Color backColor)
		{
			this.Backcolor = backColor;
		}

		internal void a(Font font)
		{
			this.Font = font;
		}

		internal void b(int displayDelay)
		{
			this.DisplayDelay = displayDelay;
		}

		internal void a(string message, Control control)
		{
			this.Show(message, control);
		}

		internal void r()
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
