// The balloon tool tip UIColorPicker shows over a colour on
// a Windows Forms ToolTip drawn as a balloon.
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.EditControls
{
	internal class CalloutHelper
	{
		private ToolTip toolTip;
		private Control owner;

		internal CalloutHelper(Font font, JanusColorScheme colorScheme, bool compatibleTextRendering)
		{
			toolTip = new ToolTip();
			toolTip.IsBalloon = true;
			toolTip.ShowAlways = true;
			if (colorScheme != null)
			{
				toolTip.BackColor = colorScheme.InfoColor;
				toolTip.ForeColor = colorScheme.InfoTextColor;
			}
		}

		internal void Show(string text, Control control)
		{
			owner = control;
			Show(text);
		}

		internal void Show(string text)
		{
			if (toolTip != null && owner != null)
				toolTip.SetToolTip(owner, text);
		}

		internal void Destroy()
		{
			if (toolTip != null)
			{
				if (owner != null)
					toolTip.SetToolTip(owner, null);
				toolTip.Dispose();
				toolTip = null;
			}
			owner = null;
		}
	}
}
