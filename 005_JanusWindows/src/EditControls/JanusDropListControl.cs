// The back colours UIComboBase gives its state styles for its visual style; its callers only set VisualStyle and read the
// colours; the Office colours follow the palettes used by the panel colour table.
using System.Drawing;
using Janus.Windows.UI;
using VisualStyle = Janus.Windows.UI.VisualStyle;

namespace Janus.Windows.EditControls
{
	internal class JanusDropListControl
	{
		private VisualStyle visualStyle = VisualStyle.Standard;
		private Color backgroundColor;
		private Color backgroundColorGradient;
		private Color hotBackgroundColor;
		private Color pressedBackgroundColor;
		private Color selectedBackgroundColor;

		internal JanusDropListControl()
		{
			UpdateColors();
		}

		// Setting it again re-reads the system colours, as UIComboBase does on SystemColorsChanged.
		internal VisualStyle VisualStyle
		{
			get { return visualStyle; }
			set
			{
				visualStyle = value;
				UpdateColors();
			}
		}

		internal Color BackgroundColor { get { return backgroundColor; } }
		internal Color BackgroundColorGradient { get { return backgroundColorGradient; } }
		internal Color HotBackgroundColor { get { return hotBackgroundColor; } }
		internal Color PressedBackgroundColor { get { return pressedBackgroundColor; } }
		internal Color SelectedBackgroundColor { get { return selectedBackgroundColor; } }

		private void UpdateColors()
		{
			backgroundColor = SystemColors.Window;
			backgroundColorGradient = Color.Empty;
			switch (visualStyle)
			{
				case VisualStyle.Standard:
					hotBackgroundColor = SystemColors.Window;
					pressedBackgroundColor = SystemColors.Window;
					selectedBackgroundColor = SystemColors.Window;
					break;
				case VisualStyle.Office2003:
				case VisualStyle.Office2007:
					hotBackgroundColor = Color.FromArgb(255, 238, 194);
					pressedBackgroundColor = Color.FromArgb(254, 128, 62);
					selectedBackgroundColor = Color.FromArgb(255, 192, 111);
					break;
				default:
					hotBackgroundColor = JNSCB.Blend(SystemColors.Highlight, SystemColors.Window, 0.3f);
					pressedBackgroundColor = JNSCB.Blend(SystemColors.Highlight, SystemColors.Window, 0.5f);
					selectedBackgroundColor = JNSCB.Blend(SystemColors.Highlight, SystemColors.Window, 0.2f);
					break;
			}
		}
	}
}
