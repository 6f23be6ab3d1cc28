// The names under which ButtonBar reaches its layered tooltip window (the field ci), joined to the
// window's own members.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar
{
	internal partial class JNSQ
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
	}
}
