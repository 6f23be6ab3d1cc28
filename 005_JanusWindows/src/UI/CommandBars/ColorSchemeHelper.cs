using System.Drawing;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// The colours of a popup menu in a visual style, for a context menu that has no command manager to take
	/// them from: the menu's background, the image margin and the band of infrequent items (each a gradient),
	/// and the backgrounds of a hot, a pressed and a checked item. They are blends of the system colours, as the
	/// bars' colours are (CommandBarStyleColors).
	/// </summary>
	internal class ColorSchemeHelper
	{
		internal Color PopupBackColor1;
		internal Color PopupMarginFrom;
		internal Color PopupMarginTo;
		internal Color PopupInfrequentColorFrom;
		internal Color PopupInfrequentColorTo;
		internal Color ButtonBackground1;
		internal Color ButtonPressedBackground1;
		internal Color ButtonCheckedBackground1;

		internal void Load(VisualStyle style)
		{
			CommandBarStyleColors colors = new CommandBarStyleColors();
			colors.ApplyVisualStyle(style);
			if (style == VisualStyle.Standard)
			{
				PopupBackColor1 = SystemColors.Menu;
				PopupMarginFrom = PopupMarginTo = SystemColors.Menu;
				PopupInfrequentColorFrom = PopupInfrequentColorTo = DrawingHelper.GetColor(SystemColors.Menu, SystemColors.ControlDark, 0.2f);
				ButtonBackground1 = SystemColors.Highlight;
				ButtonPressedBackground1 = SystemColors.Highlight;
				ButtonCheckedBackground1 = SystemColors.Menu;
				return;
			}
			PopupBackColor1 = DrawingHelper.GetColor(SystemColors.Control, SystemColors.Window, 0.85f);
			PopupMarginFrom = DrawingHelper.GetColor(SystemColors.Control, SystemColors.Window, 0.6f);
			PopupMarginTo = SystemColors.Control;
			PopupInfrequentColorFrom = DrawingHelper.GetColor(SystemColors.Control, SystemColors.ControlDark, 0.1f);
			PopupInfrequentColorTo = DrawingHelper.GetColor(SystemColors.Control, SystemColors.ControlDark, 0.2f);
			ButtonBackground1 = colors.HighlightBackColor;
			ButtonPressedBackground1 = colors.HighlightColor;
			ButtonCheckedBackground1 = DrawingHelper.GetColor(colors.HighlightBackColor, SystemColors.Window, 0.5f);
		}
	}
}
