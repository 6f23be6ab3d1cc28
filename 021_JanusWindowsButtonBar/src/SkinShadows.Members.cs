// The names under which ButtonBar's slices reach its skin painter (the field skinShadows): the face and
// flat-border colours, the colour scheme and the drawing calls, passing to the painter's own members.
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.ButtonBar
{
	internal partial class SkinShadows
	{
		/// <summary>
		/// The face colour as set, empty when unset.
		/// </summary>
		internal Color BackColor
		{
			get { return this.control_dark_color; }
			set { this.ControlDarkColor = value; }
		}

		internal Color BorderColor
		{
			get { return this.TreeLightLightColor; }
			set { this.TreeLightLightColor = value; }
		}

		internal JanusColorScheme ColorScheme
		{
			get { return this.janusColorScheme1; }
			set { this.UpdateTheme(value); }
		}

		internal void SetBackgroundColor(Color color)
		{
			this.BackColor = color;
		}

		internal void SetForeColor(Color color)
		{
			this.BorderColor = color;
		}

		internal void Clear()
		{
			this.Dispose();
		}

		internal Rectangle DrawBorder(Graphics graphics, SkinShadows shadows, Rectangle rect, newBorderStyle borderStyle)
		{
			return this.DrawBorders(graphics, shadows, rect, borderStyle);
		}

		internal void DrawGroupBackground(Graphics graphics, Rectangle rect, bool pressed, bool outerFrame, GroupAppearance appearance, BorderFlags borderFlags, ButtonBarFormatStyle format)
		{
			this.DrawButton(graphics, rect, outerFrame, pressed, appearance, borderFlags, format);
		}

		internal void DrawBackground(Graphics graphics, Rectangle rect, bool hot, bool selected, GroupAppearance appearance, ButtonBarFormatStyle format)
		{
			this.FillAndDraw(graphics, rect, hot, selected, appearance, format);
		}
	}
}
