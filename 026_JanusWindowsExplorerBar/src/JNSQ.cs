using System.Drawing;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// NormalColors under the name the painting code gives it: each member
	/// forwards to the NormalColors member of the same shape.
	/// </summary>
	internal class JNSQ : NormalColors
	{
		internal static bool a(bool checkColorSchema)
		{
			return NormalColors.IsVisualStylesEnabled(checkColorSchema);
		}

		internal Brush a()
		{
			return this.BackgroundBrush;
		}

		internal void un()
		{
			this.ReleaseGDIObjects();
		}

		internal void a(Graphics graphics, Rectangle bounds, Rectangle fillBounds, VisualStyle style)
		{
			this.DrawBackgroundCaption(graphics, bounds, fillBounds, style);
		}

		internal void a(Graphics graphics, Rectangle bounds, Rectangle fillBounds, VisualStyle style, bool highLight, bool pushed)
		{
			this.DrawBackgroundHeader(graphics, bounds, fillBounds, style, highLight, pushed);
		}

		internal void a(Graphics graphics, Rectangle bounds, bool special, VisualStyle style, HeaderRoundCorners roundCorners)
		{
			this.DrawRoundedHeader(graphics, bounds, special, style, roundCorners);
		}

		internal void a(Graphics graphics, Font font, string text, VisualStyle style, bool isNormalGroup, Rectangle boundsText, GroupTextRenderer txtRenderer, bool enabled, bool specialBack)
		{
			this.DrawGroupText(graphics, font, text, style, isNormalGroup, boundsText, txtRenderer, enabled, specialBack);
		}

		// The colours the painting code reads: the VS2005 header gradient (m light, n dark: the line under a
		// themed VS2005 header blends them, n also frames the control), the Office 2003 frame (g) and the
		// Office 2003 item text (x).
		internal Color m { get { return this.HeaderGradientLight_VS2005; } }
		internal Color n { get { return this.HeaderGradientDark_VS2005; } }
		internal Color g { get { return this.HeaderBorderColor; } }
		internal Color x { get { return this.GroupHeaderNormalFill; } }

		// Item text brush for the other themed styles.
		internal Brush c(bool special)
		{
			return this.GetBrushGroupTextNormal(special);
		}

		// The inverted group header: the header image drawn flipped.
		internal void a(Graphics graphics, Rectangle bounds, bool rtl)
		{
			this.DrawImageFlipped(graphics, bounds, rtl);
		}

		// The themed close button of the default styles.
		internal bool a(Graphics graphics, Rectangle bounds, bool pushed, bool highlight, bool closeButton)
		{
			return this.DrawItemCaption(graphics, bounds, pushed, highlight, closeButton);
		}

		// The themed Office 2003 header button (close or expand): only its hot state is drawn, a highlight
		// fill framed in the item border colour.
		internal void a(Graphics graphics, Rectangle bounds, bool hot, bool enabled)
		{
			if (!hot || !enabled || bounds.Width <= 0 || bounds.Height <= 0)
				return;
			using (Brush brush = new SolidBrush(this.NormalHighlight))
			{
				graphics.FillRectangle(brush, bounds);
			}
			using (Pen pen = new Pen(this.ItemBorderColor))
			{
				graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			}
		}

		internal bool a(Graphics graphics, Rectangle bounds, bool special, bool collapsed, bool hot, bool large)
		{
			return this.DrawItemExpandCollapse(graphics, bounds, special, collapsed, hot, large);
		}
	}
}
