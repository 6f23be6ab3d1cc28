/*
 * Draws the lines between grid cells: a bottom line, a vertical separator on the side chosen by
 * rightToLeft, and a top line when asked. On screen the pen comes from item.a().a(). When
 * printing, or when item.a() is null, a pen in the constructor color is created once and reused
 * until DisposePen is called. Group header rows and group expand boxes in the Outlook2003 group
 * row style get a solid 2-pixel band in place of the single bottom line.
 */
using System.Drawing;



namespace Janus.Windows.GridEX.Internal
{
	internal class GridlinePainter
	{
		private Color gridlineColor;

		private JNSBI owner;

		/// <summary>
		/// Created on first use by GetGridlinePen, shared by both paint methods, and released and
		/// set to null by DisposePen, so it can be created again later.
		/// </summary>
		private Pen gridlinePen;

		private Pen GetGridlinePen()
		{
			if (gridlinePen == null)
			{
				gridlinePen = new Pen(gridlineColor);
			}
			return gridlinePen;
		}

		virtual internal void PaintGridlines(Graphics g, JNSCK item, Rectangle rect, bool rightToLeft)
		{
			Pen pen;
			if (!owner.IsPrinting() && item.a() != null)
			{
				pen = item.a().a();
			}
			else
			{
				pen = this.GetGridlinePen();
			}
			bool isOutlook2003Style = false;
			if (item.ank == LayoutItemType.GroupHeaderRow || item.ank == LayoutItemType.GroupExpandBox)
			{
				if (item.amz != null && item.amz.GridEXRow != null)
				{
					GridEX grid = item.amz.GridEXRow.GridEX;
					if (grid != null)
					{
						isOutlook2003Style = grid.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003;
					}
				}
			}
			if (isOutlook2003Style)
			{
				System.Drawing.Brush brush = new SolidBrush(gridlineColor);
				// The band covers the last two pixel rows; for a rect with Bottom 20 it fills rows
				// 18 and 19.
				Rectangle gridline = new Rectangle(rect.X, rect.Bottom - 2, rect.Width, 2);
				g.FillRectangle(brush, gridline);
				brush.Dispose();
			}
			else if (item.e())
			{
				// Bottom - 1 and Right - 1 are used because Rectangle.Bottom and Right lie one
				// past the last pixel, which keeps the line inside the cell.
				g.DrawLine(pen, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
			}
			if (item.f())
			{
				if (rightToLeft)
				{
					// While printing with item.anp set, an extra line is drawn just outside the
					// cell, opposite the normal separator.
					if (owner.IsPrinting() && item.anp)
					{
						g.DrawLine(pen, rect.Right + 1, rect.Top, rect.Right + 1, rect.Bottom - 1);
					}
					g.DrawLine(pen, rect.X, rect.Top, rect.X, rect.Bottom - 1);
				}
				else
				{
					if (owner.IsPrinting() && item.anp)
					{
						g.DrawLine(pen, rect.X - 1, rect.Top, rect.X - 1, rect.Bottom - 1);
					}
					g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
				}
			}
		}

		internal void PaintTopGridline(Graphics g, JNSCK item, Rectangle rect)
		{
			if (item.a(owner.IsPrinting()))
			{
				Pen pen;
				if (!owner.IsPrinting() && item.a() != null)
				{
					pen = item.a().a();
				}
				else
				{
					pen = this.GetGridlinePen();
				}
				
				// Drawn at Y - 1, one pixel above the rectangle.
				g.DrawLine(pen, rect.X, rect.Y - 1, rect.Right - 1, rect.Y - 1);
			}
		}

		internal void DisposePen()
		{
			if (gridlinePen != null)
			{
				gridlinePen.Dispose();
				gridlinePen = null;
			}
		}

		internal GridlinePainter(Color color, JNSBI owner)
		{
			this.owner = owner;
			gridlineColor = color;
		}
	}
}
