// The palette the 004 panel painters (PanelPainterBase, Office2003PanelPainter..Office2010PanelPainter, StandardPanelPainter, VS2010PanelPainter) and the manager read their colours from, under the name
// they use: PanelColorTable, the panel palette of this part, built for the painter's visual style and colour scheme.
using System;
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.UI.Dock
{
	internal class JNSB : PanelColorTable
	{
		private OfficeColorScheme _officeColorScheme;
		private Color _officeCustomColor;

		internal JNSB(PanelVisualStyle visualStyle, bool useThemes, JanusColorScheme colorScheme, OfficeColorScheme officeColorScheme, Color officeCustomColor)
		{
			this.ColorScheme = colorScheme;
			this._officeColorScheme = officeColorScheme;
			this._officeCustomColor = officeCustomColor;
			this.UseThemes = useThemes;
			this.VisualStyle = visualStyle;
			this.Refresh();
			if (this.b())
			{
				// The captions take the Office 2007 panel colours of the scheme.
				Janus.Windows.UI.Internal.Office2007Renderer office = new Janus.Windows.UI.Internal.Office2007Renderer(string.Empty, visualStyle, (Office2007ColorScheme)(int)officeColorScheme, officeCustomColor);
				colors[(int)PanelColors.Caption] = office.V;
				colors[(int)PanelColors.CaptionGradient] = office.Y;
			}
		}

		/// <summary>
		/// The colour of one palette slot.
		/// </summary>
		internal Color a(PanelColors color)
		{
			return this[color];
		}

		/// <summary>
		/// Whether the gradients take the Office 2007 gloss, whose colour jumps halfway across.
		/// </summary>
		internal bool b()
		{
			return this.VisualStyle == PanelVisualStyle.Office2007;
		}

		/// <summary>
		/// Whether the Office scheme has dark captions: Black, or a dark custom colour.
		/// </summary>
		internal bool f()
		{
			if (_officeColorScheme == OfficeColorScheme.Custom)
				return _officeCustomColor.GetBrightness() < 0.35f;
			return _officeColorScheme == OfficeColorScheme.Black;
		}

		internal Color GetDefaultColor(PanelColors color)
		{
			return this[color];
		}

		/// <summary>
		/// Moves a colour the given percentage of the way towards another (0 keeps it, 100 gives the other).
		/// </summary>
		internal static Color a(Color color, Color towards, int percent)
		{
			return Color.FromArgb(
				color.A + (towards.A - color.A) * percent / 100,
				color.R + (towards.R - color.R) * percent / 100,
				color.G + (towards.G - color.G) * percent / 100,
				color.B + (towards.B - color.B) * percent / 100);
		}
	}
}
