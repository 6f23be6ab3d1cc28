/*
 * Adds a one-pixel outline in the header border colour to the sort-header adornments, only for
 * Office2007 headers that are neither hot nor pressed.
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
	internal class ColumnHeaderItemPainter : SortHeaderPainter
	{
		internal ColumnHeaderItemPainter(IRenderContext owner, DrawingStyle drawingStyle) : base(owner, drawingStyle)
		{
		}


		internal override void PaintAddornments(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect)
		{
			base.PaintAddornments(g, item, style, rect);
			
			if (ds.VisualStyle == VisualStyle.Office2007 && !item.Hot && !item.Pressed)
			{
				// The pen is made on each call and disposed right after the outline.
				var thePen = new Pen(this.ds.ColorTable.GetColor(GridColors.HeaderBorder));
				JNSCK.DrawBackground(g, thePen, rect);
				thePen.Dispose();
			}
		}
	}
}
