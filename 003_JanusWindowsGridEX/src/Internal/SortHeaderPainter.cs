/*
 * Adds sort arrows to column headers. The direction comes from the header's group when it has one,
 * otherwise from the column's SortIndicator, where Automatic follows the column's SortOrder and
 * other values leave it unsorted; GetForegroundRect and PaintAddornments resolve it the same way
 * so the text area and the arrow agree. PaintAddornments draws the arrow, then the inherited
 * adornments, then a dark overlay on pressed Standard headers.
 */
using System.Drawing;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Export;
using Janus.Windows.GridEX.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Internal
{
	internal class SortHeaderPainter : HeaderItemPainter
	{
		internal SortHeaderPainter(IRenderContext owner, DrawingStyle drawingStyle)
			: base(owner, drawingStyle)
		{
		}


		internal override Rectangle GetForegroundRect(Rectangle rect, LayoutItem item, GridEXFormatStyle style)
		{
			Rectangle rect2 = base.GetForegroundRect(rect, item, style);
			if (item.Column != null && item.IsColumnHeader)
			{
                SortOrder theSortOrder = SortOrder.Unsorted;
				if (item.Group != null)
				{
					theSortOrder = item.Group.SortOrder;
				}
				else
				{
					if(item.Column != null)
					{
						switch (item.Column.SortIndicator)
						{
							case SortIndicator.Ascending:
								theSortOrder = SortOrder.Ascending;
								break;
							case SortIndicator.Descending:
								theSortOrder = SortOrder.Descending;
								break;
							case SortIndicator.Automatic:
								theSortOrder = item.Column.SortOrder;
								break;
						}
					}
				}
				if (theSortOrder != SortOrder.Unsorted)
				{
					// 17 pixels are taken from the far end of the text area: a 100-pixel area
					// keeps 83, shifted right by 17 in right-to-left layout; an area of 17 or less
					// becomes empty.
					if (rect2.Width > 17)
					{
						if (item.IsRightToLeft(this.owner.RightToLeft))
						{
							rect2.X += 17;
						}
						rect2.Width -= 17;
					}
					else
					{
						rect2.Width = 0;
					}
				}
			}
			return rect2;
		}

		// The sort arrow: the image of the resources, or, where the resources hold a blank placeholder (no pixel
		// drawn), a black triangle of the same size, pointing up for an ascending sort (black is drawn in the glyph
		// colour).
		internal static Image GetSortGlyph(Bitmap resource, bool ascending)
		{
			// A missing resource, or one narrower than 7 or shorter than 4 pixels, gives a 16 by
			// 16 glyph.
			int width = resource != null && resource.Width >= 7 ? resource.Width : 16;
			int height = resource != null && resource.Height >= 4 ? resource.Height : 16;
			if (resource != null)
			{
				// Any pixel with non-zero alpha means the resource holds a real image, which is
				// returned as is.
				for (int y = 0; y < resource.Height; y++)
					for (int x = 0; x < resource.Width; x++)
						if (resource.GetPixel(x, y).A != 0)
							return resource;
			}
			Bitmap glyph = new Bitmap(width, height);
			using (Graphics graphics = Graphics.FromImage(glyph))
			{
				graphics.Clear(Color.Transparent);
				// Centres a 7 by 4 triangle: for 16 by 16, left is 4 and top is 6, so the
				// ascending points are (7, 6), (11, 10) and (3, 10).
				int left = (width - 7) / 2;
				int top = (height - 4) / 2;
				Point[] triangle = ascending
					? new Point[] { new Point(left + 3, top), new Point(left + 7, top + 4), new Point(left - 1, top + 4) }
					: new Point[] { new Point(left - 1, top), new Point(left + 7, top), new Point(left + 3, top + 4) };
				graphics.FillPolygon(Brushes.Black, triangle);
			}
			return glyph;
		}

		internal override void PaintAddornments(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect)
		{
            SortOrder direction = SortOrder.Unsorted;
			if (item.IsColumnHeader)
			{
				if (item.Group != null)
				{
					direction = item.Group.SortOrder;
				}
				else
				{
                    if (item.Column != null)
                    {
                        switch (item.Column.SortIndicator)
                        {
                            case SortIndicator.Ascending:
                                direction = SortOrder.Ascending;
                                break;
                            case SortIndicator.Descending:
                                direction = SortOrder.Descending;
                                break;
                            case SortIndicator.Automatic:
                                direction = item.Column.SortOrder;
                                break;
                        }
                    }

				}
			}

			Image image = null;
            if (direction == SortOrder.Ascending)
            {
                image = JNSCK.FillImageBackground(SortHeaderPainter.GetSortGlyph(GridImageBitmaps._156_1310_A_SortAscending(), true), Color.Magenta);
            }
			else if (direction == SortOrder.Descending)
			{
                image = JNSCK.FillImageBackground(SortHeaderPainter.GetSortGlyph(GridImageBitmaps._156_1310_A_SortDescending(), false), Color.Magenta);
			}
			if (image != null)
			{
				// Uses the HeaderItemPainter foreground rect, not the reduced one from this class,
				// so the arrow lands in the 17 pixels the text gave up.
				Rectangle rect2 = base.GetForegroundRect(rect, item, style);
				int x = 0;
				if (item.IsRightToLeft(this.owner.RightToLeft))
				{
					x = rect2.X;
					if (item.RightMargin < 2)
					{
						x += 2 - item.RightMargin;
					}
					rect2.X = x;
					rect2.Width = image.Width;
				}
				else
				{
					// The arrow keeps at least 2 pixels from the far edge together with
					// RightMargin: with Right 200, image width 16 and RightMargin 0, x is 182. If
					// x does not pass rect2.X the whole area is kept and the image centred in it.
					x = rect2.Right - image.Width;
					if (item.RightMargin < 2)
					{
						x -= 2 - item.RightMargin;
					}
					if (x > rect2.X)
					{
						rect2.X = x;
						rect2.Width = image.Width;
					}
				}
				Color glyphTintColor = ds.ColorTable.GetColor(GridColors.SortArrow);
				Painter.DrawImage(g, image, rect2, glyphTintColor, false, ImageHorizontalAlignment.Center, owner.RightToLeft);
			}
			base.PaintAddornments(g, item, style, rect);

			 // Painted last, so the 122-alpha black fill also darkens the arrow and borders of a
			 // pressed unthemed Standard header.
			 if(ds.VisualStyle == VisualStyle.Standard && !ds.UseThemes && item.Pressed)
			{
				SolidBrush brush = new SolidBrush(Color.FromArgb(122, Color.Black));
				g.FillRectangle(brush, rect);
				brush.Dispose();
			}

		}
	}
}
