// The names under which ButtonBar's slices reach its schemed painter (the field painter), passing to the
// painter's own members; the themed item background is drawn with the theme's push-button part where
// the platform has one, and with the painter's own button face otherwise.
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.ButtonBar.Internal
{
	internal partial class ButtonBarPainter
	{
		internal Color BorderPen
		{
			get { return this._borderColor; }
		}

		internal ButtonBarPainter GetPainter()
		{
			return this;
		}

		internal Brush GetBrush(Rectangle r, VisualStyle visualStyle, float angle)
		{
			return this.GetButtonBrush(r, visualStyle, angle);
		}

		internal void DrawGroup(Graphics g, Rectangle bounds, Rectangle imageRectangle, Rectangle textRectangle, Font font, string text,
			bool isMouseOver, bool isPressed, Image image, Icon icon, bool enabled, ButtonBarTextFormat textPainter, Brush textBrush, float angle,
			bool showText, VisualStyle visualStyle, BorderFlags borderAllSides)
		{
			this.DrawButton(g, bounds, imageRectangle, textRectangle, font, text, isMouseOver, isPressed, image, icon, enabled,
				textPainter, textBrush, angle, showText, visualStyle, borderAllSides);
		}

		internal void DrawOfficeBackground(Graphics g, VisualStyle visualStyle, Rectangle r, bool hot, bool selected)
		{
			this.DrawTabSelected(g, visualStyle, r, hot, selected);
		}

		/// <summary>
		/// offset moves the rectangle into the coordinates of the surface drawn on.
		/// </summary>
		internal void DrawThemedBackground(Graphics g, Rectangle r, bool hot, bool selected, bool enabled, Point offset)
		{
			r.Offset(offset);
			VisualStyleElement element = !enabled ? VisualStyleElement.Button.PushButton.Disabled
				: selected ? VisualStyleElement.Button.PushButton.Pressed
				: hot ? VisualStyleElement.Button.PushButton.Hot
				: VisualStyleElement.Button.PushButton.Normal;
			if (IsVisualStyleSupported(false) && this.SetElement(element))
				this._renderer.DrawBackground(g, r);
			else
				this.DrawButtonBackground(g, r, VisualStyle.Standard, 90f, hot, selected, enabled, BorderFlags.All);
		}
	}
}
