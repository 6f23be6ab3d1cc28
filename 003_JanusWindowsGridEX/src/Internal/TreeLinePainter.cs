using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.Common;


namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// LayoutItem tree lines painter.
	/// </summary>
	internal class TreeLinePainter : Painter
	{
		/// <summary>
		/// Color of the lines.
		/// </summary>
		internal Color treeLineColor;

		/// <summary>
		/// Determines whether lines are painted.
		/// </summary>
		internal bool paintTreeLines;

		private Pen treeLinePen;

		/// <summary>
		/// LayoutItem tree lines painter.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="drawingStyle">Drawing style.</param>
		/// <param name="treelineColor">Tree lines color.</param>
		/// <param name="treelines">Should tree lines be drawn.</param>
		internal TreeLinePainter(IRenderContext owner, DrawingStyle drawingStyle, Color treelineColor, bool treelines) : base(owner, drawingStyle)
		{
			if (drawingStyle.UseThemes)
				this.treeLineColor = ds.ColorTable.GetColor(GridColors.Gridline);
			else
				this.treeLineColor = treelineColor;
			this.paintTreeLines = treelines;
		}

		/// <summary>
		/// Paints background.
		/// </summary>
		/// <param name="g">Graphics device.</param>
		/// <param name="item">layout item (gridEX header).</param>
		/// <param name="style">Computed format style for painting.</param>
		/// <param name="rect">Layout item rectangle.</param>
		/// <param name="selected">Item is selected.</param>
		/// <param name="focused">GridEX has focus.</param>
		internal override void PaintBackground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
		}

		internal override void PaintAddornments(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect)
		{
		}

		internal override void OnDispose()
		{
			if (this.treeLinePen != null)
			{
				this.treeLinePen.Dispose();
				this.treeLinePen = null;
			}
		}

		#region "Tree lines painters"

		internal Pen GetTreeLinePen()
		{
			if (this.treeLinePen == null)
			{
				Brush brush = new HatchBrush(HatchStyle.Percent50, this.treeLineColor, Color.Transparent);
				this.treeLinePen = new Pen(brush);
				brush.Dispose();
			}
			return this.treeLinePen;
		}

		internal void PaintTreeLines(Graphics g, LayoutItem item, Rectangle rect, Rectangle rect2, ExpandBoxStyle style)
		{
			if (item.ItemType != LayoutItemType.SelfReferencingExpandBox && style != ExpandBoxStyle.Arrows)
			{
				if (rect2.IsEmpty)
				{
					rect2 = new Rectangle(0, 0, 8, 8);
					rect2.X = rect.X + (rect.Width - rect2.Width) / 2;
					rect2.Y = rect.Y + (rect.Height - rect2.Height) / 2;
					rect2.X += rect2.Width / 2;
					rect2.Y += rect2.Height / 2;
					rect2.Width = 0;
					rect2.Height = 0;
				}
				if (this.paintTreeLines)
				{
					Pen pen = this.GetTreeLinePen();
					if ((item.Borders & BorderFlags.ConnectorLeft) != 0)
					{
						if (!(item.IsRightToLeft(owner.RightToLeft)))
							g.DrawLine(pen, rect.Left, rect2.Top + rect2.Height / 2, rect2.Left - 1, rect2.Top + rect2.Height / 2);
						else
							g.DrawLine(pen, rect2.Right, rect2.Top + rect2.Height / 2, rect.Right, rect2.Top + rect2.Height / 2);
					}
					if ((item.Borders & BorderFlags.ConnectorTop) != 0)
						g.DrawLine(pen, rect2.Left + rect2.Width / 2, rect.Top, rect2.Left + rect2.Width / 2, rect2.Top - 1);
					if ((item.Borders & BorderFlags.ConnectorRight) != 0)
					{
						if (!(item.IsRightToLeft(owner.RightToLeft)))
							g.DrawLine(pen, rect2.Right, rect2.Top + rect2.Height / 2, rect.Right, rect2.Top + rect2.Height / 2);
						else
							g.DrawLine(pen, rect.Left, rect2.Top + rect2.Height / 2, rect2.Left - 1, rect2.Top + rect2.Height / 2);
					}
					if ((item.Borders & BorderFlags.ConnectorBottom) != 0)
						g.DrawLine(pen, rect2.Left + rect2.Width / 2, rect2.Bottom, rect2.Left + rect2.Width / 2, rect.Bottom);
				}
			}
		}
		#endregion

		/// <summary>
		/// Paints the foreground.
		/// </summary>
		/// <param name="g">Graphics device.</param>
		/// <param name="item">LayoutItem (column header)</param>
		/// <param name="style">Computed format style for painting.</param>
		/// <param name="rect">Layout item rectangle.</param>
		/// <param name="selected">Item is selected.</param>
		/// <param name="focused">GridEX has focus.</param>
		internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
			if (this.ZeroSize(rect))
				return;

			GridEX gridEX = null;
			if (item.Table != null)
				gridEX = item.Table.GridEX;
			else if ((item.LayoutRow != null) && (item.LayoutRow.GridEXRow != null))
				gridEX = item.LayoutRow.GridEXRow.GridEX;
			ExpandBoxStyle expandBoxStyle = ExpandBoxStyle.Classic;
			if (gridEX != null)
			{
				expandBoxStyle = gridEX.HierarchicalExpandBoxStyle;
				if (expandBoxStyle == ExpandBoxStyle.UseVisualStyle)
				{
					switch (ds.VisualStyle)
					{
						case VisualStyle.VS2010:
						case VisualStyle.Office2010:
							expandBoxStyle = ExpandBoxStyle.Arrows;
							break;
						case VisualStyle.Standard:
						case VisualStyle.Office2003:
						case VisualStyle.Office2007:
						default:
							expandBoxStyle = ExpandBoxStyle.Classic;
							break;
					}
				}
			}

			this.PaintTreeLines(g, item, rect, Rectangle.Empty, expandBoxStyle);
		}
	}
}
