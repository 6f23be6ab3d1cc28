/*
 * Supplies background and text brushes for a cell type whose content drawing is empty. Under the
 * Office2003 style the background is filled here with a vertical gradient. When adx.b is set, a
 * horizontal gradient brush is returned for the base class to use. Otherwise the base class
 * behaviour applies unchanged.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.GridEX.Internal
{
    internal class Janusj : Janusi
    {
        internal Janusj(Janusq owner, Janusae layout) : base(owner, layout)
        {
        }

        /// <summary>
        /// This override is empty, so nothing is drawn for the cell's content.
        /// </summary>
        internal override void a(Graphics graphics, Janusac cell, System.Drawing.Rectangle bounds)
        {
        }

        /// <summary>
        /// Returns a gradient brush for the background when the visual style asks for one.
        /// </summary>
        internal override Brush a(Rectangle bounds, Janusac cell, GridEXFormatStyle formatStyle, bool selected, bool focused)
        {
            if (adx.adw == VisualStyle.Office2003)
            {
                // Rectangle is a value type, so inflating it by one pixel on every side changes
                // only this local copy. The gradient therefore spans slightly past the filled
                // area, running from Janusc.c at the top to Janusc.d at the bottom (90 degrees).
                bounds.Inflate(1, 1);
                LinearGradientBrush brush = new LinearGradientBrush(bounds, adx.a().a(Janusc.c), adx.a().a(Janusc.d), 90f);
                return brush;
            }
            if (adx.b)
            {
                bounds.Inflate(1, 1);
                // An angle of 0 runs the same two colors from left to right instead.
                LinearGradientBrush brush2 = new LinearGradientBrush(bounds, adx.a().a(Janusc.c), adx.a().a(Janusc.d), 0f);
                return brush2;
            }
            return base.a(bounds, cell, formatStyle, selected, focused);
        }

        internal override void b(Graphics graphics, Janusac cell, GridEXFormatStyle formatStyle, Rectangle bounds, bool selected, bool focused)
        {
            if (a(bounds))
            {
                return;
            }
            if (adx.adw == VisualStyle.Office2003)
            {
                Brush brush = this.a(bounds, cell, formatStyle, selected, focused);
                if (brush != null)
                {
                    graphics.FillRectangle(brush, bounds);
                    // The brush is created for each call, so it is disposed here after its single
                    // fill.
                    brush.Dispose();
                }
            }
            else
            {
                base.b(graphics, cell, formatStyle, bounds, selected, focused);
            }
        }

        internal override Brush a(GridEXFormatStyle formatStyle, bool selected, bool focused)
        {
            // Selection and focus are ignored, and the text brush always has the Janusc.e color;
            // the caller disposes it.
            Brush brush = new SolidBrush(adx.a().a(Janusc.e));
            return brush;
        }

        internal override void a(Graphics graphics, Rectangle bounds, GridEXFormatStyle formatStyle)
        {
            if (adx.b)
            {
                return;
            }
            base.a(graphics, bounds, formatStyle);
        }
    }
}
