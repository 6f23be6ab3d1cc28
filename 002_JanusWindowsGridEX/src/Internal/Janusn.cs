/*
 * Paints only the background of a cell type whose content overrides are empty. When adx.b is set,
 * the background is a vertical gradient from Janusc.a to Janusc.b; otherwise the base class paints
 * it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.GridEX.Internal
{
    internal class Janusn : Janusi
    {
        internal Janusn(Janusq owner, Janusae layout) : base(owner, layout)
        {
        }

        internal override void a(Graphics graphics, Janusac cell, GridEXFormatStyle formatStyle, Rectangle bounds)
        {
        }

        internal override void a(Graphics graphics, Janusac cell, Rectangle bounds)
        {
        }

        /// <summary>
        /// Draws the background, with a vertical gradient when the visual style asks for one.
        /// </summary>
        internal override void b(Graphics graphics, Janusac cell, GridEXFormatStyle formatStyle, Rectangle bounds, bool selected, bool focused)
        {
            if (a(bounds))
            {
                return;
            }
            if (adx.b)
            {
                // The brush rectangle is one pixel larger on every side than the filled area, and
                // the brush is disposed right after its single fill.
                Brush brush = new LinearGradientBrush(System.Drawing.Rectangle.Inflate(bounds, 1, 1), adx.a().a(Janusc.a), adx.a().a(Janusc.b), 90f);
                graphics.FillRectangle(brush, bounds);
                brush.Dispose();
            }
            else
            {
                // Selected and focused are always passed as false, so this background never shows
                // selection or focus.
                base.b(graphics, cell, formatStyle, bounds, false, false);
            }
        }

        internal override void a(Graphics graphics, Janusac cell, GridEXFormatStyle formatStyle, Rectangle bounds, bool selected, bool focused)
        {
        }
    }
}
