using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
    internal partial class JNSCM
    {
        /// <summary>
        /// The casts to JNSBZ throw InvalidCastException for any other JNSCA type. The inflate
        /// widens the area by one pixel on each side before filling and outlining.
        /// </summary>
        public void a(Graphics at, Rectangle au, JNSCA av)
        {
            au.Inflate(1, 1);
            Pen pen = null;
            if (((JNSBZ)av).b())
            {
                Brush brush = this.a(((JNSBZ)av).b(), true, ((JNSBZ)av).c());
                if (brush != null)
                {
                    at.FillRectangle(brush, au);
                    brush.Dispose();
                    brush = null;
                }
                pen = new Pen(this.bry);
            }
            else
            {
                pen = new Pen(JNSCB.a(SystemColors.ControlDark, SystemColors.Window, 0.9f));
            }
            JNSCB.a(at, pen, au);
            pen.Dispose();
            pen = null;
        }
        /// <summary>
        /// Draws a grip bar: a hot or pressed state reuses the Office 2007 button, otherwise a
        /// 3-pixel top band, a gradient body and a bottom line. Four 2x2 dots, 5 pixels apart, are
        /// then centred over a 17-pixel span.
        /// </summary>
        internal void a(Graphics at, JNSBZ au)
        {
            int num = 17;
            Rectangle azp = au.azp;
            azp = Rectangle.Inflate(azp, -1, 0);
            // Example: an inner width of 41 gives num2 = X + (41 - 17) / 2 = X + 12, and the dots
            // start at X + 12, 17, 22 and 27.
            int num2 = azp.X + (azp.Width - num) / 2;
            int num3 = azp.Y + (azp.Height - 2) / 2;
            if (au.c() || au.d())
            {
                this.a(at, azp, Color.Empty, au.c() || au.d(), false, true, true);
            }
            else
            {
                Color m = Color.Empty;
                Color n = Color.Empty;
                Color o = Color.Empty;
                m = this.M;
                n = this.N;
                o = this.O;
                using (Brush brush = new SolidBrush(m))
                {
                    Rectangle rect = new Rectangle(azp.X, azp.Y, azp.Width, 3);
                    at.FillRectangle(brush, rect);
                }
                Rectangle rect2 = new Rectangle(azp.X, azp.Y + 3, azp.Width, azp.Height - 4);
                using (Brush brush2 = new Drawing.LinearGradientBrush(rect2, Color.FromArgb(153, n), n, Drawing.LinearGradientMode.Vertical))
                {
                    at.FillRectangle(brush2, rect2);
                }
                using (Pen pen = new Pen(o))
                {
                    at.DrawLine(pen, azp.X + 1, azp.Bottom - 1, azp.Right - 2, azp.Bottom - 1);
                }
            }
            for (int i = 0; i < 4; i++)
            {
                using (Brush brush3 = new SolidBrush(this.Q))
                {
                    at.FillRectangle(brush3, new Rectangle(num2 + 1, num3 + 1, 2, 2));
                }
                using (Brush brush4 = new SolidBrush(this.P))
                {
                    at.FillRectangle(brush4, new Rectangle(num2, num3, 2, 2));
                }
                num2 += 5;
            }
        }
        /// <summary>
        /// Draws a row of shadowed dots across the middle half of the part, one every 4 pixels.
        /// Example: a width of 40 gives 20 / 4 = 5 dots starting 10 pixels in.
        /// </summary>
        public void b(Graphics at, JNSBZ au)
        {
            Rectangle azp = au.azp;
            azp.Inflate(-1, -1);
            Brush brush = this.a(true, au.d(), au.c());
            if (brush == null)
            {
                brush = new SolidBrush(this.M);
            }
            if (brush != null)
            {
                at.FillRectangle(brush, azp);
                brush.Dispose();
                brush = null;
            }
            if (au.d() || au.c())
            {
                using (Pen pen = this.a(au.c(), au.d()))
                {
                    azp = JNSCB.a(at, pen, azp);
                }
            }
            int num = azp.Left + (azp.Width - azp.Width / 2) / 2;
            Brush brush2 = new SolidBrush(this.P);
            Brush brush3 = new SolidBrush(this.Q);
            // brush3 is never disposed, unlike brush2.
            for (int i = azp.Width / 2; i >= 4; i -= 4)
            {
                Rectangle rectangle = new Rectangle(num, azp.Top + 2, 2, 2);
                at.FillRectangle(brush2, rectangle);
                rectangle.Offset(1, 1);
                at.FillRectangle(brush3, rectangle);
                num += 4;
            }
            brush2.Dispose();
            brush2 = null;
        }
        /// <summary>
        /// With ax set, one band is drawn per row entry, each at its own height and stacked
        /// downward from au's top. Otherwise a single band fills au.
        /// </summary>
        public void a(Graphics at, Rectangle au, bool av, bool aw, bool ax, System.Collections.ArrayList ay, VisualStyle az)
        {
            if (ax)
            {
                Rectangle rectangle = au;
                foreach (Janus.Windows.UI.CommandBars.JNSBW current in ay)
                {
                    rectangle.Height = current.b;
                    this.DrawBandBackground(at, rectangle, av, aw, az);
                    rectangle.Y += current.b;
                }
            }
            else
            {
                this.DrawBandBackground(at, au, av, aw, az);
            }
        }
        /// <summary>
        /// Draws a small themed window frame: the caption in av, then 3-pixel left, right and
        /// bottom edges. A close button is drawn when aw is given.
        /// </summary>
        public void a(Graphics at, Rectangle au, Rectangle av, JNSBZ aw)
        {
            VisualStyleElement element = VisualStyleElement.Window.SmallCaption.Active;
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, av);
            }
            Rectangle rect = au;
            rect.Y += av.Height;
            rect.Height -= av.Height;
            rect.Width = 3;
            element = VisualStyleElement.Window.SmallFrameLeft.Active;
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, rect);
            }
            rect = au;
            rect.Y += av.Height;
            rect.Height -= av.Height;
            rect.X = au.Right - 3;
            rect.Width = 3;
            element = VisualStyleElement.Window.SmallFrameRight.Active;
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, rect);
            }
            rect = au;
            rect.Y = au.Bottom - 3;
            rect.Height = 3;
            // The bottom edge is drawn with the SmallFrameRight element.
            element = VisualStyleElement.Window.SmallFrameRight.Active;
            if (this.SetElement(element))
            {
                this.renderer.DrawBackground(at, rect);
            }
            if (aw != null)
            {
                Rectangle azp = aw.azp;
                JNSCB.a(true, aw.c(), aw.d());
                azp.Inflate(-2, -2);
                this.e(at, azp, aw.c(), aw.c() && aw.d(), true);
            }
        }
    }
}
