/*
 * Places the quick access bar in the ribbon's header area, next to a header layout handler. It
 * uses a fixed 22-pixel height, keeps a 14-pixel gap between the items and the customize button,
 * and sizes the bar to its content. The items are drawn on a shaped background whose left end
 * follows a circular arc. ComputeLayout positions everything, then calls Shrink once for each
 * entry beyond 18, counting the customize button. Invalidate and screen-point conversion go
 * through the header layout handler.
 */
namespace Janus.Windows.Ribbon
{
    using Janus.Windows.Ribbon.Internal;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal class JNSCP : JNSCO
    {
        /// <summary>
        /// Header layout object; Invalidate calls its bky, and PointToScreen offsets points by the
        /// size returned from its a().
        /// </summary>
        private JNSAV headerLayoutHandler;
        /// <summary>
        /// Area covered by the command items alone, without the gap or the buttons; OnPaint draws
        /// the shaped background only over this area.
        /// </summary>
        private Rectangle itemsBounds;

        public JNSCP(Ribbon ribbon, JNSAV headerLayoutHandler) : base(ribbon)
        {
            this.headerLayoutHandler = headerLayoutHandler;
        }

        /// <summary>
        /// Like the base Shrink, but it also narrows itemsBounds to the remaining shown items and
        /// sets baz.Width to the new total. The overflow item goes after the items plus the
        /// 14-pixel gap. Example: remaining widths 22 and 22 give itemsBounds a width of 44 and put
        /// the overflow item at baz.X + 58.
        /// </summary>
        public override void Shrink(Graphics g)
        {
            if((this.bbe != null) && this.bbe.mf)
            {
                this.bbe.mf = false;
            }
            if(this.bbf == null)
            {
                this.bbf = new JNSAN(this.bba, this);
            }
            for(int i = this.bbb.Count - 1; i >= 0; i--)
            {
                JNSI item = this.bbb[i];
                if(item.mf)
                {
                    item.mf = false;
                    break;
                }
            }
            int num = 0;
            new JNST(!this.bba.UseCompatibleTextRendering);
            using(IEnumerator<JNSI> enumerator = this.bbb.GetEnumerator())
            {
                while(enumerator.MoveNext())
                {
                    JNSI current = enumerator.Current;
                    if(current.mf)
                    {
                        num += current.mj;
                    }
                }
            }
            this.itemsBounds = new Rectangle(this.baz.X, this.baz.Y, num, this.baz.Height);
            if(num > 0)
            {
                num += 14;
            }
            if((this.bbe != null) && this.bbe.mf)
            {
                num += this.bbe.mj;
            }
            if(this.bbf != null)
            {
                this.bbf.CalculateFullItemWidth(g, null, null);
                this.bbf.ComputeLayout(g, null, this.baz.X + num, this.baz.Y, this.bbf.mj, this.baz.Height);
                num += this.bbf.mj;
            }
            this.baz.Width = num;
        }

        /// <summary>
        /// Lays out at (x, y) with a fixed height of 22, and items get the full height. When
        /// anything is present, the bar starts 2 pixels right of x with 2 extra pixels of width,
        /// and the items begin 2 pixels further in. A 14-pixel gap precedes the customize button.
        /// </summary>
        public override void ComputeLayout(Graphics g, int x, int y)
        {
            if(this.bbc)
            {
                this.bmy();
            }
            if((this.bbb.Count > 0) || this.bba.ShowCustomizeButton)
            {
                int width = 0;
                int height = 22;
                // The overflow item is dropped only when there is something to lay out.
                this.bbf = null;
                JNST jnst = new JNST(!this.bba.UseCompatibleTextRendering);
                using(IEnumerator<JNSI> enumerator = this.bbb.GetEnumerator())
                {
                    while(enumerator.MoveNext())
                    {
                        JNSI current = enumerator.Current;
                        current.CalculateFullItemWidth(g, jnst, this.bba.Font);
                        width += current.mj;
                    }
                }
                this.itemsBounds = new Rectangle(x, y, width, height);
                if(width > 0)
                {
                    width += 14;
                }
                if(this.bbe != null)
                {
                    this.bbe.CalculateFullItemWidth(g, jnst, this.bba.Font);
                    width += this.bbe.mj;
                }
                if(width > 0)
                {
                    width += 2;
                    x += 2;
                }
                this.baz = new Rectangle(x, y, width, height);
                x += 2;
                using(IEnumerator<JNSI> enumerator2 = this.bbb.GetEnumerator())
                {
                    while(enumerator2.MoveNext())
                    {
                        JNSI j = enumerator2.Current;
                        j.ComputeLayout(g, null, x, y, j.mj, height);
                        j.mf = true;
                        x += j.me.Width;
                    }
                }
                x += 14;
                if(this.bbe != null)
                {
                    this.bbe.ComputeLayout(g, null, x, y, this.bbe.mj, height);
                    this.bbe.mf = true;
                }
                // Example: 20 items plus a customize button make 21 entries, so Shrink runs 3
                // times. The first call also hides the customize button, which leaves 17 items and
                // the overflow item shown.
                int num3 = this.bbb.Count;
                if(this.bbe != null)
                {
                    num3++;
                }
                for(int i = 18; i < num3; i++)
                {
                    this.Shrink(g);
                }
            }
            else
            {
                this.baz = Rectangle.Empty;
            }
        }

        /// <summary>
        /// Same hit-test order as the base class: shown customize button, then overflow item, then
        /// shown items.
        /// </summary>
        internal override JNSI GetItemAt(Point pt)
        {
            if(((this.bbe != null) && this.bbe.mf) && this.bbe.me.Contains(pt))
            {
                return this.bbe;
            }
            if((this.bbf != null) && this.bbf.me.Contains(pt))
            {
                return this.bbf;
            }
            if(this.bbb != null)
            {
                foreach(JNSI i in this.bbb)
                {
                    if(i.mf && i.me.Contains(pt))
                    {
                        return i;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the outline of the items background. The left side follows a circle of the given
        /// diameter whose box ends one pixel right of bounds.X. In OnPaint the diameter equals
        /// itemsBounds.X, so that box starts at or next to x = 0, at the ribbon top. The right end
        /// is a semicircle as tall as bounds, and straight top and bottom edges join the two ends.
        /// The path is left open; FillPath closes it implicitly.
        /// </summary>
        private GraphicsPath CreateItemsPath(Rectangle bounds, int diameter)
        {
            Rectangle rectangle = new Rectangle(bounds.X - diameter + 1, 0, diameter, diameter);
            Point point = new Point(rectangle.X + (rectangle.Width / 2), rectangle.Y + (rectangle.Height / 2));
            float startAngle = -90f;
            Point point2 = new Point();
            Point point3 = new Point();
            GraphicsPath path = new GraphicsPath();
            // When bounds are shorter than the radius, the arc is cut where the circle crosses the
            // top and bottom edges. Asin gives the angle of each crossing, cosine and sine place
            // the points, and the top crossing angle becomes the arc start in degrees. Example:
            // diameter 60 centres the circle at (30, 30), so a bottom edge at y = 22 gives
            // asin(-8/30).
            if(bounds.Height < (diameter / 2))
            {
                double num5 = Math.Asin((bounds.Bottom - point.Y) / (diameter / 2.0));
                point3.X = point.X + Convert.ToInt32(Math.Cos(num5) * diameter / 2.0);
                point3.Y = point.Y + Convert.ToInt32(Math.Sin(num5) * diameter / 2.0);
                num5 = Math.Asin((bounds.Y - point.Y) / (diameter / 2.0));
                point2.X = point.X + Convert.ToInt32(Math.Cos(num5) * diameter / 2.0);
                point2.Y = point.Y + Convert.ToInt32(Math.Sin(num5) * diameter / 2.0);
                startAngle = (float)(num5 / 6.2831853071795862);
                startAngle *= 360f;
            }
            else
            {
                // Otherwise a vertical line at the circle's centre runs from the top edge down to
                // half a diameter above the bottom, and the arc starts at -90 degrees, the top of
                // the circle.
                point2 = new Point(point.X, bounds.Y);
                point3 = new Point(bounds.X, bounds.Bottom);
                path.AddLine(point.X, bounds.Y, point.X, bounds.Bottom - (diameter / 2));
            }
            // Sweeping back from the start angle to 0 degrees ends the arc at the circle's
            // rightmost point, where the bottom edge continues.
            path.AddArc(rectangle, startAngle, -startAngle);
            path.AddLine(point3.X, point3.Y, bounds.Right - 1, point3.Y);
            // A sweep of -180 from 90 degrees traces the right-hand semicircle from bottom, over
            // the right edge, to top, centred on bounds.Right.
            path.AddArc(bounds.Right - (bounds.Height / 2), bounds.Top, bounds.Height, bounds.Height, 90f, -180f);
            path.AddLine(bounds.Right - 1, bounds.Y, point2.X, bounds.Y);
            return path;
        }

        public override void OnPaint(Graphics g, JNSAT colorScheme, Rectangle clipRectangle)
        {
            if((this.baz.Width > 0) && (this.baz.Height > 0))
            {
                Pen pen;
                GraphicsPath path;
                bool flag = this.bba.n();
                if((this.itemsBounds.Width > 0) && (this.itemsBounds.Height > 0))
                {
                    SmoothingMode smoothingMode = g.SmoothingMode;
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    Rectangle rect = this.itemsBounds;
                    rect.Inflate(0, 1);
                    rect.Height--;
                    pen = new Pen(colorScheme.di);
                    rect.X--;
                    rect.Width++;
                    GraphicsPath path2 = this.CreateItemsPath(rect, this.itemsBounds.X);
                    rect.X++;
                    rect.Width--;
                    g.DrawPath(pen, path2);
                    pen.Dispose();
                    path2.Dispose();
                    rect = this.itemsBounds;
                    rect.Height--;
                    path = this.CreateItemsPath(rect, this.itemsBounds.X);
                    LinearGradientBrush brush;
                    Blend blend = new Blend();
                    // When the ribbon's n() is true, the gradient reaches the end colour at the
                    // midpoint and eases back to 75% at the bottom. Otherwise it peaks three
                    // quarters down and falls back to 25%.
                    if(flag)
                    {
                        brush = new LinearGradientBrush(this.itemsBounds, colorScheme.ae, colorScheme.af, LinearGradientMode.Vertical);
                        blend.Positions = new float[] { 0f, 0.5f, 1f };
                        blend.Factors = new float[] { 0f, 1f, 0.75f };
                        brush.Blend = blend;
                    }
                    else
                    {
                        brush = new LinearGradientBrush(this.itemsBounds, colorScheme.dj, colorScheme.dk, LinearGradientMode.Vertical);
                        blend.Positions = new float[] { 0f, 0.75f, 1f };
                        blend.Factors = new float[] { 0f, 1f, 0.25f };
                        brush.Blend = blend;
                    }
                    path.GetBounds();
                    g.FillPath(brush, path);
                    pen = new Pen(Color.FromArgb(64, colorScheme.di));
                    // The faint line extends past the items by a seventh of itemsBounds.X on the
                    // left and an eighth of it on the right.
                    g.DrawLine(pen, rect.X - (this.itemsBounds.X / 7), rect.Y + 2, rect.Right + (this.itemsBounds.X / 8), rect.Y + 2);
                    pen.Dispose();
                    Brush brush2 = new LinearGradientBrush(this.itemsBounds, colorScheme.ac, colorScheme.ad, LinearGradientMode.Vertical);
                    Pen pen2 = new Pen(brush2);
                    g.DrawPath(pen2, path);
                    pen2.Dispose();
                    brush2.Dispose();
                    brush.Dispose();
                    path.Dispose();
                    g.SmoothingMode = smoothingMode;
                    JNST textRenderer = new JNST(!this.bba.UseCompatibleTextRendering);
                    foreach(JNSI enumerator2 in this.bbb)
                    {
                        if(enumerator2.mf)
                        {
                            enumerator2.Paint(g, textRenderer, this.bba.ft, this.bba.Font, this.bba.ForeColorDark, clipRectangle);
                        }
                    }
                }
                if((this.bbe != null) && this.bbe.mf)
                {
                    this.bbe.Paint(g, null, this.bba.ft, null, Color.Empty, clipRectangle);
                }
                if(this.bbf != null)
                {
                    this.bbf.Paint(g, null, this.bba.ft, null, Color.Empty, clipRectangle);
                }
            }
        }

        /// <summary>
        /// Forwards to the header layout handler's bky instead of invalidating ribbon bounds, and
        /// does nothing while the ribbon's kh is set.
        /// </summary>
        internal override void Invalidate()
        {
            if((this.headerLayoutHandler != null) && !this.bba.kh)
            {
                this.headerLayoutHandler.bky();
            }
        }

        /// <summary>
        /// Popup-hosted items convert through their own window. For other items, unless the
        /// ribbon's i() is true, the point is first shifted up and left by the size from the
        /// handler's a(). The base class then converts it, and when l() is true the resulting
        /// screen X moves left by that width once more.
        /// </summary>
        internal override Point PointToScreen(JNSI item, Point clientPt)
        {
            if(item.a() is PopupMenuWindow)
            {
                return item.a().PointToScreen(clientPt);
            }
            if(!this.bba.i())
            {
                clientPt.Y -= this.headerLayoutHandler.a().Height;
                clientPt.X -= this.headerLayoutHandler.a().Width;
            }
            Point point = base.PointToScreen(item, clientPt);
            if(this.bba.l())
            {
                point = new Point(point.X - this.headerLayoutHandler.a().Width, point.Y);
            }
            return point;
        }
    }
}
