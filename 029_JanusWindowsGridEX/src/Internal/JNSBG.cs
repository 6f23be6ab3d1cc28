/*
 * Draws the grid lines around one layout item of a grid with GDI+. On screen, an item that has a
 * table uses that table's GridLinePen. When printing, or when the item has no table, it uses a pen
 * this class creates on first use from lineColor and keeps until cjt releases it. PaintGridlines
 * draws the bottom edge and the vertical edges. The method a draws the top and leading edges when
 * the item's f() and e() checks allow them.
 */
using System.Drawing;
using Janus.Windows.GridEX;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Internal
{
	internal class JNSBG
	{
		private Color lineColor;
		private IRenderContext gridOwner;

		private Pen linePen;

		internal JNSBG(Color color, IRenderContext owner)
		{
			gridOwner = owner;
			lineColor = color;
		}

		/// <summary>
		/// Creates the pen once and reuses it on later calls; after cjt clears the field, the next
		/// call creates a new pen.
		/// </summary>
		private Pen GetPen()
		{
			if (linePen == null)
			{
				linePen = new Pen(lineColor);
			}
			return linePen;
		}

		internal virtual void PaintGridlines(Graphics g, LayoutItem item, Rectangle rect, bool rightToLeft)
		{
			Pen pen;
			// Printing always uses the owned pen, even when the item has a table.
			if (!gridOwner.IsPrinting() && item.Table != null) 
				pen = item.Table.GridLinePen; 			
			else
				pen = GetPen();
			bool isGroupByRow = false;
			if (item.ItemType == LayoutItemType.GroupHeaderRow || item.ItemType == LayoutItemType.GroupExpandBox)
			{
				if (item.LayoutRow != null && item.LayoutRow.GridEXRow != null)
				{
					GridEX grid = item.LayoutRow.GridEXRow.GridEX;
					if (grid != null)
						isGroupByRow = grid.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003;
				}
			}
			// Outlook2003 group rows get a 2-pixel band instead of a 1-pixel line; for a rect at Y
			// 0 with height 20, the band fills rows 18 and 19.
			if (isGroupByRow)
			{
				SolidBrush brush = new SolidBrush(lineColor);
				Rectangle rect2 = new Rectangle(rect.X, rect.Bottom-2, rect.Width, 2);
				g.FillRectangle(brush, rect2);
				brush.Dispose();
			}
			else if (item.g()) 
				g.DrawLine(pen, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
			bool notTopLeft = item.h() && gridOwner.IsPrinting();
			bool notbottomRight = item.h();
			// When printing a cell in RowOutline mode, the two vertical lines are kept only where
			// the cell touches the left or right edge of its row.
			if (item.Table != null && gridOwner.IsPrinting())
			{
				bool isCellField = item.ItemType == LayoutItemType.Cell || item.ItemType == LayoutItemType.EmptyCell;
				if (isCellField && item.Table.GetDefaultOrGridEXGridLines() == GridLines.RowOutline)
				{
					LayoutRowInfo cell = item.LayoutRow as LayoutRowInfo;
					if (cell != null)
					{
						Rectangle itemRect = item.GetBounds();
						Rectangle rowRect = cell.GetBounds();
						notbottomRight = itemRect.Right == rowRect.Right;
						notTopLeft = itemRect.Left == rowRect.Left;
					}
				}
			}
			// Right-to-left swaps the sides: the leading line is drawn at Right + 1 and the
			// trailing line at X.
			if (rightToLeft)
			{
				if (notTopLeft && item.ItemType != LayoutItemType.Connector && item.ItemType != LayoutItemType.ExpandBox) 
					g.DrawLine(pen, rect.Right + 1, rect.Top, rect.Right + 1, rect.Bottom - 1);
				if (notbottomRight) 
					g.DrawLine(pen, rect.X, rect.Top, rect.X, rect.Bottom - 1);
			}
			else
			{
				if (notTopLeft && item.ItemType != LayoutItemType.Connector && item.ItemType != LayoutItemType.ExpandBox) 
					g.DrawLine(pen, rect.X - 1, rect.Top, rect.X - 1, rect.Bottom - 1);
				if (notbottomRight) 
					g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
			}
		}

		internal void a(Graphics g, LayoutItem item, Rectangle rect, bool rightToLeft)
		{
			Pen pen;
			if (item.f())
			{
				if (!gridOwner.IsPrinting() && item.Table != null) 
					pen = item.Table.GridLinePen; 			
				else
					pen = GetPen();
				// Card cells start the top line one pixel further left, at X - 1.
				if (item.ItemType == LayoutItemType.CardCell)
					g.DrawLine(pen, rect.X - 1, rect.Y - 1, rect.Right - 1, rect.Y - 1);
				else
					g.DrawLine(pen, rect.X, rect.Y - 1, rect.Right - 1, rect.Y - 1);
			}
			if (item.e())
			{
				if (!gridOwner.IsPrinting() && item.Table != null) 
					pen = item.Table.GridLinePen; 			
				else
					pen = GetPen();
				if (rightToLeft)
					g.DrawLine(pen, rect.Right - 1, rect.Y - 1, rect.Right - 1, rect.Bottom - 1);
				else 
					g.DrawLine(pen, rect.X - 1, rect.Y - 1, rect.X - 1, rect.Bottom - 1);
			}
		}

		/// <summary>
		/// Disposes only the owned pen; the table's GridLinePen is left alone.
		/// </summary>
		internal void cjt()
		{
			if (linePen != null) 
			{
				linePen.Dispose();
				linePen = null;
			}
		}
	}
}
