/*
 * Paints column headers on top of the shared header painting and adds a sort glyph when the column
 * in item.ana has a non-zero SortOrder. GetForegroundRect takes 17 pixels from the text area, and
 * PaintAddornments draws the ascending or descending image at the matching edge. After that the
 * base header borders are drawn. In the Standard style without ajv, a translucent black overlay is
 * added when item.amt is set.
 */
using System.Drawing;

using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Internal
{
	internal class ColumnHeaderPainter : HeaderPainter
	{
		internal ColumnHeaderPainter(JNSBI owner, JNSBH drawingStyle) : base(owner, drawingStyle)
		{
		}

		override internal Rectangle GetForegroundRect(Rectangle rect, JNSCK item, GridEXFormatStyle style)
		{
			Rectangle result = base.GetForegroundRect(rect, item, style);
			if (item.ana != null && item.ana.SortOrder != 0)
			{
				// Example: a sorted header 100 pixels wide leaves an 83-pixel foreground. At 17
				// pixels or less the width becomes 0, so no text is drawn over the glyph.
				if (result.Width > 17)
				{
					if (item.b(this.ajy.RightToLeft))
					{
						result.X += 17;
					}
					result.Width -= 17;
				}
				else
				{
					result.Width = 0;
				}
			}
			return result;
		}

		override internal void PaintAddornments(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect)
		{
			if (item.ana != null)
			{
				Image image = null;
				if (item.ana.SortOrder == SortOrder.Ascending)
				{
					image = JNSBA.a("Janus.Windows.GridEX.BackGround.png", Color.Magenta);
				}
				else if (item.ana.SortOrder == SortOrder.Descending)
				{
					image = JNSBA.a("Janus.Windows.GridEX.Background2.png", Color.Magenta);
				}
				if (image != null)
				{
					// Starts from the unreduced base rectangle so the glyph can sit in the 17
					// pixels that GetForegroundRect held back.
					Rectangle rectangle = base.GetForegroundRect(rect, item, style);
					int x;
					if (item.b(this.ajy.RightToLeft))
					{
						x = rectangle.X;
						// When item.anf is below 2, the glyph moves inward by the difference; with
						// anf 0 it sits 2 pixels from the edge.
						if (item.anf < 2)
						{
							x += 2 - item.anf;
						}
						rectangle.X = x;
						rectangle.Width = image.Width;
					}
					else
					{
						x = rectangle.Right - image.Width;
						if (item.anf < 2)
						{
							x -= 2 - item.anf;
						}
						// If the glyph would start left of the foreground rectangle, X and width
						// are not changed, so the image gets the whole rectangle.
						if (x > rectangle.X)
						{
							rectangle.X = x;
							rectangle.Width = image.Width;
						}
					}
					Color borderColor = ajx.a().a(GridColors.HeaderBorder);
					JNSBJ.a(g, image, rectangle, borderColor, false);
				}
			}
			base.PaintAddornments(g, item, style, rect);
			if (ajx.aju == VisualStyle.Standard && !ajx.ajv && item.amt)
			{
				// Alpha 122 of 255 darkens the header by a little under half.
				System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(122, System.Drawing.Color.Black));
				g.FillRectangle(brush, rect);
				brush.Dispose();
			}
		}
	}
}
