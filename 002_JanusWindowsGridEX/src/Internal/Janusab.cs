/*
 * Draws an item's grid lines with a pen chosen per call: the item's h() style pen when owner.b()
 * is false and h() is non-null, otherwise one cached pen shared by both drawing overloads. The
 * four-argument a draws the bottom separator and a side line inside the bounds, and the
 * three-argument a draws a line just above them. b() releases the cached pen, and the next draw
 * recreates it.
 */
namespace Janus.Windows.GridEX.Internal
{
    internal class Janusab
    {
        private System.Drawing.Color lineColor;
        private Janusq owner;
        private System.Drawing.Pen linePen;

        /// <summary>
        /// Creates the pen on first use and caches it. The Silver-versus-lineColor choice is fixed
        /// at creation, so a later change to owner.b() or lineColor shows only after b() clears the
        /// cache.
        /// </summary>
        private System.Drawing.Pen GetLinePen()
        {
            if (linePen == null)
            {
                if (owner.b())
                {
                    linePen = new System.Drawing.Pen(System.Drawing.Color.Silver);
                }
                else
                {
                    linePen = new System.Drawing.Pen(lineColor);
                }
            }
            return linePen;
        }

        internal virtual void a(System.Drawing.Graphics graphics, Janusac item, System.Drawing.Rectangle bounds, bool rightToLeft)
        {
            System.Drawing.Pen pen;
            // The item's style pen is only borrowed and is never disposed here; only the cached
            // pen is released, by b().
            if (!owner.b() && item.h() != null)
            {
                pen = item.h().GridLinePen;
            }
            else
            {
                pen = GetLinePen();
            }
            bool outlookGroupRow = false;
            // For items whose w is Janusax.g or Janusax.k, the grid is found through ago.a(). A
            // null at any step leaves the flag false, so the plain one-pixel line is drawn
            // instead.
            if (item.w == Janusax.g || item.w == Janusax.k)
            {
                if (item.ago != null && item.ago.a() != null)
                {
                    Janus.Windows.GridEX.GridEX grid = item.ago.a().GridEX;
                    if (grid != null)
                    {
                        outlookGroupRow = grid.GroupRowVisualStyle == Janus.Windows.GridEX.GroupRowVisualStyle.Outlook2003;
                    }
                }
            }
            // Outlook2003 fills a two-pixel band in lineColor across the last two rows. For bounds
            // Y=10, Height=20 that covers y=28 and 29, while the plain line sits at Bottom-1=29,
            // because Bottom itself lies outside the rectangle.
            if (outlookGroupRow)
            {
                System.Drawing.Brush brush = new System.Drawing.SolidBrush(lineColor);
                System.Drawing.Rectangle separator = new System.Drawing.Rectangle(bounds.X, bounds.Bottom - 2, bounds.Width, 2);
                graphics.FillRectangle(brush, separator);
                brush.Dispose();
            }
            else if (item.v())
            {
                graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            }
            // The vertical line goes on the right edge, or on the left edge when rightToLeft is
            // set. The early return only skips the right-edge line.
            if (item.l())
            {
                if (rightToLeft)
                {
                    graphics.DrawLine(pen, bounds.X, bounds.Top, bounds.X, bounds.Bottom - 1);
                    return;
                }
                graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            }
        }

        /// <summary>
        /// When item.d() is true, the line is drawn at bounds.Y-1, one row above the rectangle, so
        /// it lands on the pixels of whatever is painted above.
        /// </summary>
        internal void a(System.Drawing.Graphics graphics, Janusac item, System.Drawing.Rectangle bounds)
        {
            if (item.d())
            {
                System.Drawing.Pen pen;
                if (!owner.b() && item.h() != null)
                {
                    pen = item.h().GridLinePen;
                }
                else
                {
                    pen = GetLinePen();
                }
                graphics.DrawLine(pen, bounds.X, bounds.Y - 1, bounds.Right - 1, bounds.Y - 1);
            }
        }

        /// <summary>
        /// Safe to call repeatedly, since the field is cleared after disposal.
        /// </summary>
        internal void b()
        {
            if (linePen != null)
            {
                linePen.Dispose();
                linePen = null;
            }
        }
    }
}
