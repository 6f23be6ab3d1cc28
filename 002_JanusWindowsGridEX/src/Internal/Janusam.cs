/*
 * Paints item borders in one of three ways, chosen from adx: Office2003, the mode where adx.b is
 * true, and otherwise the Janusi base behaviour, which the aek flat case overrides. The
 * content-rectangle method shrinks the bounds to match the border that each mode draws, then lets
 * item.b adjust the result with ady.a(). Most pens are created and disposed within a single call.
 * The one exception is the border pen from b(), which stays cached until a() disposes it. The
 * three-argument item overload is empty, so this class draws nothing there.
 */
namespace Janus.Windows.GridEX.Internal
{
    internal class Janusam : Janusi
    {
        /// <summary>
        /// Built lazily by b() from the Janusc.i colour and disposed by a(), so the next b() call
        /// rebuilds it with the current colours.
        /// </summary>
        private System.Drawing.Pen borderPen;
        /// <summary>
        /// When true and the format style's Appearance is Flat, the border method draws its own
        /// flat edges instead of deferring to base.
        /// </summary>
        internal bool aek = false;

        internal Janusam(Janusq owner, Janusae styleProvider) : base(owner, styleProvider)
        {
        }

        internal override void a()
        {
            if (borderPen != null)
            {
                borderPen.Dispose();
                borderPen = null;
            }
        }

        internal System.Drawing.Pen b()
        {
            if (borderPen == null)
            {
                borderPen = new System.Drawing.Pen(adx.a().a(Janus.Windows.GridEX.Janusc.i));
            }
            return borderPen;
        }

        /// <summary>
        /// Left empty on purpose, so no drawing happens for this overload.
        /// </summary>
        internal override void a(System.Drawing.Graphics graphics, Janusac item, System.Drawing.Rectangle bounds)
        {
        }

        /// <summary>
        /// Defers to base only when adx.b is false and the style is not Office2003. In both other
        /// modes nothing is drawn.
        /// </summary>
        internal override void a(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, GridEXFormatStyle formatStyle)
        {
            if (!adx.b)
            {
                if (adx.adw == VisualStyle.Office2003)
                {
                    return;
                }
                base.a(graphics, bounds, formatStyle);
            }
        }

        /// <summary>
        /// Office2003 trims one pixel on every side, so (0,0,100,20) becomes (1,1,98,18). The adx.b
        /// mode trims one pixel at the left and top but two at the right and bottom, giving
        /// (1,1,97,17) and leaving room for its stacked right and bottom lines. Only the base path
        /// skips the item.b adjustment.
        /// </summary>
        internal override System.Drawing.Rectangle a(System.Drawing.Rectangle bounds, Janusac item, GridEXFormatStyle formatStyle)
        {
            System.Drawing.Rectangle contentBounds;
            if (adx.adw == VisualStyle.Office2003)
            {
                contentBounds = System.Drawing.Rectangle.Inflate(bounds, -1, -1);
            }
            else if (adx.b)
            {
                contentBounds = new System.Drawing.Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3);
            }
            else
            {
                return base.a(bounds, item, formatStyle);
            }
            contentBounds = item.b(contentBounds, ady.a());
            return contentBounds;
        }

        internal override void a(System.Drawing.Graphics graphics, Janusac item, GridEXFormatStyle formatStyle, System.Drawing.Rectangle bounds)
        {
            if (adx.adw == VisualStyle.Office2003)
            {
                System.Drawing.Pen hotPen;
                // When agi or agh is set, the whole border is one outline in the Janusc.p colour.
                // If d() is true, the outline is extended one pixel upward to cover the line
                // above. The early return skips all agn edge lines.
                if (item.agi || item.agh)
                {
                    hotPen = new System.Drawing.Pen(adx.a().a(Janus.Windows.GridEX.Janusc.p));
                    if (item.d())
                    {
                        bounds.Y = bounds.Y - 1;
                        bounds.Height = bounds.Height + 1;
                    }
                    Janusu.a(graphics, hotPen, bounds);
                    hotPen.Dispose();
                    hotPen = null;
                    return;
                }
                // Each agn bit is tested on its own, so any mix of edges can be drawn. Bits g and
                // h draw white highlights: g draws a left line inset four pixels at each end, and
                // h draws the top line. Bits i, j, b, c, d and e draw in the Janusc.i colour. Bit
                // i is a right line from Y+3 to Bottom-5, j and e both draw the bottom line, and
                // b, c and d draw the left, top and full right edges.
                if ((item.agn & Janus.Windows.GridEX.Janusn.g) == Janus.Windows.GridEX.Janusn.g)
                {
                    graphics.DrawLine(System.Drawing.Pens.White, bounds.X, bounds.Y + 4, bounds.X, bounds.Bottom - 4);
                }
                if ((item.agn & Janus.Windows.GridEX.Janusn.h) == Janus.Windows.GridEX.Janusn.h)
                {
                    graphics.DrawLine(System.Drawing.Pens.White, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
                }
                // Created for each call and disposed before the return below. It is not the cached
                // pen from b().
                System.Drawing.Pen linePen = new System.Drawing.Pen(adx.a().a(Janus.Windows.GridEX.Janusc.i));
                if ((item.agn & Janus.Windows.GridEX.Janusn.i) == Janus.Windows.GridEX.Janusn.i)
                {
                    graphics.DrawLine(linePen, bounds.Right - 1, bounds.Y + 3, bounds.Right - 1, bounds.Bottom - 5);
                }
                if ((item.agn & Janus.Windows.GridEX.Janusn.j) == Janus.Windows.GridEX.Janusn.j)
                {
                    graphics.DrawLine(linePen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                }
                if ((item.agn & Janus.Windows.GridEX.Janusn.b) == Janus.Windows.GridEX.Janusn.b)
                {
                    graphics.DrawLine(linePen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
                }
                if ((item.agn & Janus.Windows.GridEX.Janusn.c) == Janus.Windows.GridEX.Janusn.c)
                {
                    graphics.DrawLine(linePen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
                }
                if ((item.agn & Janus.Windows.GridEX.Janusn.d) == Janus.Windows.GridEX.Janusn.d)
                {
                    graphics.DrawLine(linePen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
                }
                if ((item.agn & Janus.Windows.GridEX.Janusn.e) == Janus.Windows.GridEX.Janusn.e)
                {
                    graphics.DrawLine(linePen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                }
                // Same line above the bounds as the other overloads draw when d() is true.
                if (item.d())
                {
                    graphics.DrawLine(linePen, bounds.X, bounds.Y - 1, bounds.Right - 1, bounds.Y - 1);
                }
                linePen.Dispose();
                return;
            }
            if (adx.b)
            {
                // agi draws only the bottom and right edges with the cached pen, and the Inflate
                // afterwards changes only this method's copy of bounds.
                if (item.agi)
                {
                    graphics.DrawLine(b(), bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                    graphics.DrawLine(b(), bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                    bounds.Inflate(-2, -2);
                    return;
                }
                System.Drawing.Drawing2D.LinearGradientBrush gradientBrush;
                System.Drawing.Pen pen;
                // For agh, the bottom and right edges are drawn first. Then two outlines use
                // vertical (90 degree) gradients: the outer one runs from Janusc.n to Janusc.o
                // over bounds grown by one pixel, and the inner one, one pixel further in, uses
                // colours that Janusu.a derives from those at 0.5 and 0.
                if (item.agh)
                {
                    graphics.DrawLine(b(), bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                    graphics.DrawLine(b(), bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                    bounds.Width = bounds.Width - 1;
                    bounds.Height = bounds.Height - 1;
                    gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(System.Drawing.Rectangle.Inflate(bounds, 1, 1), adx.a().a(Janus.Windows.GridEX.Janusc.n), adx.a().a(Janus.Windows.GridEX.Janusc.o), 90f);
                    pen = new System.Drawing.Pen(gradientBrush);
                    Janusu.a(graphics, pen, bounds);
                    pen.Dispose();
                    gradientBrush.Dispose();
                    bounds.Inflate(-1, -1);
                    gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(System.Drawing.Rectangle.Inflate(bounds, 1, 1), Janusu.a(adx.a().a(Janus.Windows.GridEX.Janusc.n), adx.a().a(Janus.Windows.GridEX.Janusc.o), 0.5f), Janusu.a(System.Drawing.Color.White, adx.a().a(Janus.Windows.GridEX.Janusc.o), 0f), 90f);
                    pen = new System.Drawing.Pen(gradientBrush);
                    Janusu.a(graphics, pen, bounds);
                    pen.Dispose();
                    gradientBrush.Dispose();
                    return;
                }
                // Otherwise the edges are layered: light lines on the left and top, a Janusc.i
                // line on the bottom and right, then two lines nested inside. For bounds
                // (0,0,50,20), the outer right and bottom lines fall at x=49 and y=19. After
                // Inflate(-1,-1), giving (1,1,48,18), the 0.35 lines fall at x=48 and y=18. After
                // the next shrink, giving (1,1,47,17), the 0.1 lines fall at x=47 and y=17.
                graphics.DrawLine(System.Drawing.SystemPens.ControlLightLight, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
                graphics.DrawLine(System.Drawing.SystemPens.ControlLightLight, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
                pen = new System.Drawing.Pen(adx.a().a(Janus.Windows.GridEX.Janusc.i));
                graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                pen.Dispose();
                bounds.Inflate(-1, -1);
                pen = new System.Drawing.Pen(Janusu.a(System.Drawing.SystemColors.ControlDark, adx.a().a(Janus.Windows.GridEX.Janusc.g), 0.35f));
                graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                // Starting at Left-1 undoes the earlier Inflate, so this top line begins at the
                // original left edge.
                if (item.d())
                {
                    graphics.DrawLine(pen, bounds.Left - 1, bounds.Y - 1, bounds.Right - 1, bounds.Y - 1);
                }
                pen.Dispose();
                bounds.Width = bounds.Width - 1;
                bounds.Height = bounds.Height - 1;
                pen = new System.Drawing.Pen(Janusu.a(System.Drawing.SystemColors.ControlDark, adx.a().a(Janus.Windows.GridEX.Janusc.g), 0.1f));
                graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                pen.Dispose();
                bounds.Width = bounds.Width - 1;
                bounds.Height = bounds.Height - 1;
                return;
            }
            if (aek && formatStyle.Appearance == Appearance.Flat)
            {
                System.Drawing.Pen flatPen = null;
                bool ownsPen = false;
                // A pen taken from ControlStyle belongs to that style and is left undisposed. Only
                // the pen built here from formatStyle.ai() mixed with black is marked owned and
                // disposed.
                if (ady is ControlStyle)
                {
                    flatPen = ((ControlStyle)(object)ady).FlatBorderPen;
                }
                else
                {
                    flatPen = new System.Drawing.Pen(Janusu.a(formatStyle.ai(), System.Drawing.Color.Black, 0.5f));
                    ownsPen = true;
                }
                if (item.d())
                {
                    graphics.DrawLine(flatPen, bounds.X, bounds.Y - 1, bounds.Right - 1, bounds.Y - 1);
                }
                graphics.DrawLine(flatPen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                graphics.DrawLine(flatPen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
                if (ownsPen)
                {
                    flatPen.Dispose();
                }
            }
            else
            {
                // Covers every case that is not the Flat appearance with aek set.
                base.a(graphics, item, formatStyle, bounds);
            }
        }
    }
}
