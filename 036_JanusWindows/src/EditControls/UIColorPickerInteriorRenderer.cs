// The hot, selected and pressed back colours of the cells of UIColorPicker for its visual style.
// The colours follow the Office palettes used by the panel colour table.
using System.Drawing;
using Janus.Windows.Common;
using Janus.Windows.UI;
using VisualStyle = Janus.Windows.UI.VisualStyle;

namespace Janus.Windows.EditControls
{
	internal class UIColorPickerInteriorRenderer
	{
		private Color hotColor;
		private Color selectedColor;
		private Color pressedColor;

		internal Color HotColor { get { return hotColor; } }
		internal Color SelectedColor { get { return selectedColor; } }
		internal Color PressedColor { get { return pressedColor; } }

		internal void Updated(VisualStyle visualStyle, JanusColorScheme colorScheme)
		{
			Color highlight = JNSCB.GetColor(ColorName.Highlight, colorScheme);
			Color window = JNSCB.GetColor(ColorName.Window, colorScheme);
			switch (visualStyle)
			{
				case VisualStyle.Office2003:
				case VisualStyle.Office2007:
					hotColor = Color.FromArgb(255, 238, 194);
					selectedColor = Color.FromArgb(255, 192, 111);
					pressedColor = Color.FromArgb(254, 128, 62);
					break;
				case VisualStyle.Standard:
					hotColor = JNSCB.GetColor(ColorName.Control, colorScheme);
					selectedColor = hotColor;
					pressedColor = hotColor;
					break;
				default:
					hotColor = JNSCB.Blend(highlight, window, 0.3f);
					selectedColor = JNSCB.Blend(highlight, window, 0.2f);
					pressedColor = JNSCB.Blend(highlight, window, 0.5f);
					break;
			}
		}
	}
}
