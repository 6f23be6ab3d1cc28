/*
 * Draws dotted tree connector lines inside layout cells and leaves background and adornments
 * unpainted. The foreground pass skips zero-size cells, then draws a line toward each cell edge
 * whose connector flag is set. All the lines meet at a centre point. They use one hatch pen built
 * on first use and cached.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.GridEX.Internal
{
	internal class ConnectorPainter : Painter
	{
		internal Color TreelineColor;



		internal bool ShowTreelines;



		private Pen treelinePen;



		internal ConnectorPainter(IRenderContext owner, DrawingStyle drawingStyle, Color treelineColor, bool treelines) : base(owner, drawingStyle)
		{
			if (drawingStyle.UseThemes)
			{
				// Under themes, the gridline colour from the colour table replaces the treeline
				// colour passed in.
				this.TreelineColor = ds.ColorTable.GetColor(GridColors.Gridline);
			}
			else
			{
				this.TreelineColor = treelineColor;
			}
			this.ShowTreelines = treelines;
		}



		internal override void PaintBackground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
		}



		internal override void PaintAddornments(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect)
		{
		}



		/// <summary>
		/// A 50% hatch brush with a transparent background makes the line dotted. The pen is
		/// cached, so changing TreelineColor after the first call has no effect on it.
		/// </summary>
		internal Pen GetTreelinePen()
		{
			if (this.treelinePen == null)
			{
				Brush brush = new HatchBrush(HatchStyle.Percent50, this.TreelineColor, Color.Transparent);
				this.treelinePen = new Pen(brush);
				brush.Dispose();
			}
			return this.treelinePen;
		}



		internal void DrawTreelines(Graphics graphics, LayoutItem item, Rectangle bounds, Rectangle glyphBounds)
		{
			// Expand boxes for self-referencing rows get no connector lines here.
			if (item.ItemType != LayoutItemType.SelfReferencingExpandBox)
			{
				// With no glyph, an 8×8 box is centred and then shrunk to its centre point. For
				// bounds X=10 and Width=20, X becomes 10+(20−8)/2=16, then 16+4=20, the cell's
				// centre.
				if (glyphBounds.IsEmpty)
				{
					glyphBounds = new Rectangle(0, 0, 8, 8);
					glyphBounds.X = bounds.X + (bounds.Width - glyphBounds.Width) / 2;
					glyphBounds.Y = bounds.Y + (bounds.Height - glyphBounds.Height) / 2;
					glyphBounds.X += glyphBounds.Width / 2;
					glyphBounds.Y += glyphBounds.Height / 2;
					glyphBounds.Width = 0;
					glyphBounds.Height = 0;
				}
				if (this.ShowTreelines)
				{
					Pen pen = this.GetTreelinePen();
					if ((item.Borders & BorderFlags.ConnectorLeft) != 0)
					{
						// In right-to-left layout the left connector is mirrored, running from the
						// glyph to the right edge.
						if (!item.IsRightToLeft(owner.RightToLeft))
						{
							graphics.DrawLine(pen, bounds.Left, glyphBounds.Top + glyphBounds.Height / 2, glyphBounds.Left - 1, glyphBounds.Top + glyphBounds.Height / 2);
						}
						else
						{
							graphics.DrawLine(pen, glyphBounds.Right, glyphBounds.Top + glyphBounds.Height / 2, bounds.Right, glyphBounds.Top + glyphBounds.Height / 2);
						}
					}
					if ((item.Borders & BorderFlags.ConnectorTop) != 0)
					{
						// This is a vertical line through the glyph's centre, from the cell top to
						// just above the glyph.
						graphics.DrawLine(pen, glyphBounds.Left + glyphBounds.Width / 2, bounds.Top, glyphBounds.Left + glyphBounds.Width / 2, glyphBounds.Top - 1);
					}
					if ((item.Borders & BorderFlags.ConnectorRight) != 0)
					{
						if (!item.IsRightToLeft(owner.RightToLeft))
						{
							graphics.DrawLine(pen, glyphBounds.Right, glyphBounds.Top + glyphBounds.Height / 2, bounds.Right, glyphBounds.Top + glyphBounds.Height / 2);
						}
						else
						{
							graphics.DrawLine(pen, bounds.Left, glyphBounds.Top + glyphBounds.Height / 2, glyphBounds.Left - 1, glyphBounds.Top + glyphBounds.Height / 2);
						}
					}
					if ((item.Borders & BorderFlags.ConnectorBottom) != 0)
					{
						graphics.DrawLine(pen, glyphBounds.Left + glyphBounds.Width / 2, glyphBounds.Bottom, glyphBounds.Left + glyphBounds.Width / 2, bounds.Bottom);
					}
				}
			}
		}



		internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
			// Cells with no area are not drawn.
			if (this.ZeroSize(rect))
			{
				return;
			}
			this.DrawTreelines(g, item, rect, Rectangle.Empty);
		}
	}
}
