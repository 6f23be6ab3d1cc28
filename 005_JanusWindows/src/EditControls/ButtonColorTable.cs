// The back colours UICheckBase paints its Office look with, for its visual style. The Office colours follow the
// palettes used by the panel colour table, the others blend the system highlight as the rest of the assembly does.
using System.Drawing;
using Janus.Windows.UI;
using VisualStyle = Janus.Windows.UI.VisualStyle;

namespace Janus.Windows.EditControls
{
	internal class ButtonColorTable
	{
		internal Color CheckedColor;
		internal Color HotColor;
		internal Color PressedColor;
		internal Color GradientBeginColor;
		internal Color GradientEndColor;

		internal ButtonColorTable()
		{
			Update(VisualStyle.Standard);
		}

		internal void Update(VisualStyle visualStyle)
		{
			if (visualStyle == VisualStyle.Office2003 || visualStyle == VisualStyle.Office2007)
			{
				HotColor = Color.FromArgb(255, 238, 194);
				PressedColor = Color.FromArgb(254, 128, 62);
				CheckedColor = Color.FromArgb(255, 192, 111);
				GradientBeginColor = JNSCB.Blend(SystemColors.Window, SystemColors.Control, 0.5f);
				GradientEndColor = SystemColors.Control;
				return;
			}
			HotColor = JNSCB.Blend(SystemColors.Highlight, SystemColors.Window, 0.3f);
			PressedColor = JNSCB.Blend(SystemColors.Highlight, SystemColors.Window, 0.5f);
			CheckedColor = JNSCB.Blend(SystemColors.Highlight, SystemColors.Window, 0.2f);
			GradientBeginColor = SystemColors.Control;
			GradientEndColor = SystemColors.Control;
		}
	}
}
