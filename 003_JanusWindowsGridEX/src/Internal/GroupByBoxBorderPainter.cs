/*
 * Paints only the background of the group-by box; the adornment, gridline and foreground overrides
 * are empty, so they draw nothing. The Office2007 visual style gets a vertical gradient that
 * reaches the gradient color at mid-height and holds it. Other themed styles get a plain
 * top-to-bottom gradient, and everything else falls back to the base background.
 */
namespace Janus.Windows.GridEX.Internal
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Janus.Windows.Common;

    internal class GroupByBoxBorderPainter : Painter
    {
        internal GroupByBoxBorderPainter(IRenderContext owner, DrawingStyle drawingStyle)
            : base(owner, drawingStyle)
        {
        }

        internal override void PaintAddornments(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect)
        {
            ;
        }

        internal override void PaintGridlines(Graphics g, LayoutItem item, Rectangle rect)
        {
            ;
        }

        internal override void PaintBackground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            // Empty rectangles return before a gradient brush is built.
            if (this.ZeroSize(rect))
                return;

            if (ds.VisualStyle == VisualStyle.Office2007)
            {
                LinearGradientBrush lgBrush = new LinearGradientBrush(
                    Rectangle.Inflate(rect, 1, 1),
                    ds.ColorTable.GetColor(GridColors.GroupByBox),
                    ds.ColorTable.GetColor(GridColors.GroupByBoxGradient),
                    90);

                // Factors 0, 1, 1 at positions 0, 0.5, 1: in a 40-pixel box with 42-pixel brush
                // bounds, the color reaches GroupByBoxGradient 20 pixels down and stays flat
                // below.
                Blend blend = new Blend();
                blend.Factors = new float[] { 0f, 1f, 1f};
                blend.Positions = new float[] { 0f, 0.5f, 1f };
                lgBrush.Blend = blend;

                g.FillRectangle(lgBrush, rect);
                lgBrush.Dispose();
            }
            else if (ds.UseThemes)
            {
                Brush b = new LinearGradientBrush(
                    Rectangle.Inflate(rect, 1, 1),
                    ds.ColorTable.GetColor(GridColors.GroupByBox),
                    ds.ColorTable.GetColor(GridColors.GroupByBoxGradient),
                    90);
                g.FillRectangle(b, rect);
                b.Dispose();
            }
            else
                base.PaintBackground(g, item, style, rect, false, false);
        }

        internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            ;
        }
    }
}
