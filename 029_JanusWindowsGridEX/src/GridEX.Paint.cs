// Painting the grid into its buffer: the area to paint (PaintRect), the layout of the view with a given Graphics,
// and the paint pass that draws the background, the view's layout rows or cards, and the focus.
using System.Drawing;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		// The part of the client area the next paint pass draws.
		private Rectangle paintRect;

		private void a(Rectangle area)
		{
			this.PaintRect = area;
		}

		// Paints the invalid area into the buffer, which is then current: a paint only has to show it.
		private void PaintGridEX()
		{
			this.PaintInvalidatedArea();
			this.afu = true;
		}

		// Lays the rows out again for the current view, measuring with g.
		private void a(Graphics g)
		{
			switch (this.viewMode)
			{
				case View.CardView:
					this.PerformCalcCardsSize(g);
					break;
				case View.SingleCard:
					this.PerformCalcRowSize(g);
					break;
				default:
					this.a(g, false);
					break;
			}
		}

		// Paints PaintRect into g: the background, then in table view the data area's rows and over them the fixed
		// rows at the top (group-by box, headers, filter and new row) and the total row fixed at the bottom, or the
		// cards of the other views; last the focus of the current row, and the control's border around it all.
		private void e(Graphics g)
		{
			Rectangle area = this.PaintRect.IsEmpty ? this.ClientRectangle : this.PaintRect;
			this.a(g);
			Region oldClip = g.Clip;
			g.SetClip(area);
			try
			{
				this.PaintGridExBackground(g, this.ClientRectangle, area, false, true);
				if (this.viewMode == View.TableView)
				{
					this.DrawLayoutRows(g, this.bodyLayoutRows, area);
					this.DrawLayoutRows(g, this.topLayoutRows, area);
					this.DrawLayoutRows(g, this.bottomLayoutRows, area);
				}
				else if (this.cardLayouts != null && this.RootTable != null)
				{
					foreach (CardLayoutInfo card in this.cardLayouts)
					{
						if (card.GridEXRow == null || !card.GetBounds().IntersectsWith(area))
							continue;
						// A card is drawn from its caption's style (the caption, its expand box and its frame), the
						// card's fields from the rows' style.
						GridEXFormatStyle style = this.GetCardCaptionFormatStyle();
						this.DrawFormattedRow(g, card, style);
					}
				}
			}
			finally
			{
				g.Clip = oldClip;
				oldClip.Dispose();
			}
			// The border BorderStyle asks for, around the whole control.
			base.DrawBorder(g);
		}

		private void DrawLayoutRows(Graphics g, LayoutRowInfoCollection rows, Rectangle area)
		{
			if (rows == null)
				return;
			foreach (LayoutRowInfo row in rows)
			{
				Rectangle bounds = new Rectangle(this.ClientRectangle.X, row.Location.Y, this.ClientRectangle.Width, row.Height);
				if (!bounds.IntersectsWith(area))
					continue;
				switch (row.rowType)
				{
					case LayoutRowType.GroupByBox:
						this.DrawGroupByBoxBackground(g, false);
						this.DrawGroupByBoxControls(g, row);
						break;
					case LayoutRowType.ColumnHeader:
						this.DrawHeaderRow(g, row, area);
						break;
					case LayoutRowType.FilterRow:
						this.DrawFilterRow(g, row, area);
						break;
					case LayoutRowType.GroupHeaderRow:
						this.DrawGroupHeaderRow(g, row, area);
						break;
					case LayoutRowType.GroupTotalRow:
						this.DrawGroupTotalRow(g, row, area);
						break;
					case LayoutRowType.TotalRow:
						this.DrawTotalRow(g, row, area);
						break;
					case LayoutRowType.Space:
						this.DrawRowItems(g, row, null, area);
						break;
					default:
						this.DrawDataRow(g, row, area);
						break;
				}
				if (this.currentGridEXRow != null && row.dataRow != null && row.dataRow == this.currentGridEXRow.GetJanusRow())
					this.DrawFocusCell(g, row);
			}
		}
	}
}
