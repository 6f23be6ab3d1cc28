using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		/// <summary>
		/// Writes the table's NewRowInfoText over the cells of a new row that is not the current row.
		/// </summary>
		private void DrawNewRowInfoText(Graphics graphics, LayoutRowInfo row)
		{
			if (row.gridEXRow == null || IsSameRow(row.gridEXRow, currentGridEXRow))
				return;
			this.DrawRowInfoText(graphics, row, row.Table.NewRowInfoText, this.GetNewRowFormatStyle(row.Table));
		}

		/// <summary>
		/// Writes the grid's filter row info text over the cells of a filter row that is not the current row and
		/// holds no filter value.
		/// </summary>
		private void DrawFilterRowInfoText(Graphics graphics, LayoutRowInfo row)
		{
			if (row.gridEXRow == null || IsSameRow(row.gridEXRow, currentGridEXRow))
				return;
			foreach (GridEXCell cell in row.gridEXRow.Cells)
			{
				if (cell.HasValue && cell.Text.Length > 0)
					return;
			}
			this.DrawRowInfoText(graphics, row, this.InternalFilterRowInfoText, this.GetFilterRowFormatStyle(row.Table));
		}

		// The text is drawn greyed in the row's font, from the left of the row's cells.
		private void DrawRowInfoText(Graphics graphics, LayoutRowInfo row, string text, GridEXFormatStyle style)
		{
			if (text != null && text.Length > 0)
			{
				Rectangle rect = Rectangle.Intersect(this.AdjustCalcRectangle(row.GetContentBounds(), false), this.ClientRectangle);
				rect.Inflate(-3, 0);
				if (rect.Width > 0 && rect.Height > 0)
				{
					TextFormat format = new TextFormat(!this.UseCompatibleTextRendering);
					format.LineAlignment = StringAlignment.Center;
					if (this.RightToLeft == RightToLeft.Yes)
						format.RTLLayout = RightToLeft.Yes;
					format.DrawText(graphics, text, rect, style.GetFont(this.Font), SystemColors.GrayText);
					format.Dispose();
				}
			}
			style.Dispose();
		}
	}
}
