/*
 * Draws grid lines around layout items: PaintGridlines handles bottom and right edges, and left
 * edges only when printing, while a draws top and left edges from the item's own border flags. On
 * screen, items in a table use the table's GridLinePen, which this class never disposes; when
 * printing or without a table, a pen of the constructor's colour is created once, cached in pen
 * and released by cln.
 */
using System.Drawing;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Export;
using Janus.Windows.GridEX.Data;

namespace Janus.Windows.GridEX.Internal
{
	internal class GridLinesPainter
	{
		private Color color;
		private IRenderContext owner;
		/// <summary>
		/// Created lazily by GetPen and disposed by cln; null between those calls.
		/// </summary>
		private Pen pen;

		internal GridLinesPainter(Color color, IRenderContext owner)
		{
			this.owner = owner;
			this.color = color;
		}

		private Pen GetPen()
		{
			if (this.pen == null)
			{
				this.pen = new Pen(this.color);
			}
			return this.pen;
		}

		internal virtual void PaintGridlines(Graphics g, LayoutItem item, Rectangle rect, bool rightToLeft)
		{
			Pen pen;
            if (!owner.IsPrinting() && item.Table != null)
            {
                pen = item.Table.GridLinePen;
            }
            else
            {
                pen = this.GetPen();
            }

			bool outlook2003 = false;

			// Group header rows and their expand boxes under the Outlook2003 group row style get a
			// 2-pixel filled band along the bottom in place of the 1-pixel bottom line; the check
			// needs the row to reach back to its GridEX.
			if(item.ItemType == LayoutItemType.GroupHeaderRow ||
					item.ItemType == LayoutItemType.GroupExpandBox)
			{
				if (item.LayoutRow != null && item.LayoutRow.GridEXRow != null)
				{
					GridEX grid = item.LayoutRow.GridEXRow.GridEX;
					if (grid != null)
					{
						outlook2003 = (grid.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003);
					}
				}
			}

			
			if (outlook2003)
			{
				Brush brGroupBorder = new SolidBrush(this.color);
				Rectangle rcGroupBorder = new Rectangle(rect.X, rect.Bottom - 2, rect.Width, 2);
				g.FillRectangle(brGroupBorder, rcGroupBorder);
				brGroupBorder.Dispose();
			}
			else if (item.HasBottomBorder)
			{
				g.DrawLine(pen, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
			}
			// On screen no left border is drawn here; when printing, a group expand box takes it
			// from the table's grid lines setting (Both, Vertical or RowOutline), group header
			// rows get none, and other items follow HasLeftBorder.
			bool drawLeftBorder = false;
			if (owner.IsPrinting())
			{
				if (item.ItemType == LayoutItemType.GroupExpandBox && item.Table != null)
				{
					GridLines gridLines = item.Table.GetDefaultOrGridEXGridLines();
					drawLeftBorder = (gridLines == GridLines.Both || gridLines == GridLines.Vertical || gridLines == GridLines.RowOutline);
				}
				else if (item.ItemType != LayoutItemType.GroupHeaderRow)
				{
					drawLeftBorder = item.HasLeftBorder;
				}
			}
			bool drawRightBorder = item.HasRightBorder;
			if (item.Table != null && this.owner.IsPrinting())
			{
				bool isCell = false;
				if (item.ItemType == LayoutItemType.Cell || item.ItemType == LayoutItemType.EmptyCell)
				{
					isCell = true;
				}
				// With RowOutline lines a printed cell gets vertical lines only at its row's outer
				// edges: a cell whose bounds end at the same Right as the row gets the right line,
				// an inner cell gets neither.
				if (isCell && item.Table.GetDefaultOrGridEXGridLines() == GridLines.RowOutline)
				{
					LayoutRowInfo layoutRow = item.LayoutRow as LayoutRowInfo;
					if (layoutRow != null)
					{
						Rectangle rectangle = item.GetBounds();
						Rectangle rectangle2 = layoutRow.GetBounds();
						drawRightBorder = (rectangle.Right == rectangle2.Right);
						drawLeftBorder = (rectangle.Left == rectangle2.Left);
					}
				}
			}
            // Right-to-left mirrors the edges: the left border goes on rect.Right, just outside
            // the item, and the right border on rect.X; connectors and expand boxes never get a
            // left border.
            if (rightToLeft)
            {
                if (drawLeftBorder && item.ItemType != LayoutItemType.Connector && item.ItemType != LayoutItemType.ExpandBox)
                {
                    g.DrawLine(pen, rect.Right, rect.Top, rect.Right, rect.Bottom - 1);
                }
                if (drawRightBorder)
                {
                    g.DrawLine(pen, rect.X, rect.Top, rect.X, rect.Bottom - 1);
                }
            }
            else
            {
                if (drawLeftBorder && item.ItemType != LayoutItemType.Connector && item.ItemType != LayoutItemType.ExpandBox)
                {
                    // The left line sits at X - 1, one pixel outside the item, while the right
                    // line sits on Right - 1 inside it.
                    g.DrawLine(pen, rect.X - 1, rect.Top, rect.X - 1, rect.Bottom - 1);
                }
                if (drawRightBorder)
                {
                    g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                }
            }
		}

		/// <summary>
		/// Draws the top line one pixel above the item and, when HasLeftBorder, a left line; card
		/// cells start the top line at X - 1, where the left line begins.
		/// </summary>
		internal void a(Graphics g, LayoutItem item, Rectangle rect, bool rightToLeft)
		{
			if (item.HasTopBorder)
			{
				Pen pen;
                if (!owner.IsPrinting() && item.Table != null)
                {
                    pen = item.Table.GridLinePen;
                }
                else
                {
                    pen = this.GetPen();
                }

				if (item.ItemType == LayoutItemType.CardCell)
				{
					g.DrawLine(pen, rect.X - 1, rect.Y - 1, rect.Right - 1, rect.Y - 1);
				}
				else
				{
					g.DrawLine(pen, rect.X, rect.Y - 1, rect.Right - 1, rect.Y - 1);
				}
			}
			if (item.HasLeftBorder)
			{
				Pen pen;
                if (!owner.IsPrinting() && item.Table != null) 
                {
                    pen = item.Table.GridLinePen;
                }
                else
                {
                    pen = this.GetPen();
                }

				if (rightToLeft)
				{
					g.DrawLine(pen, rect.Right - 1, rect.Y - 1, rect.Right - 1, rect.Bottom - 1);
				}
				else
				{
					g.DrawLine(pen, rect.X - 1, rect.Y - 1, rect.X - 1, rect.Bottom - 1);
				}
			}
		}



		/// <summary>
		/// Disposes the cached pen and clears the field, so a second call does nothing and the next
		/// paint that needs it makes a new pen.
		/// </summary>
		internal void cln()
		{
			if (this.pen != null)
			{
				this.pen.Dispose();
				this.pen = null;
			}
		}
	}
}
