/*
 * Paints card captions and supplies their brushes in one of three looks. With an Office 2007
 * renderer it draws a vertical multi-stop gradient with a border. With themes it draws a gradient
 * polygon with cut top corners, outlined in the grid-line color. Otherwise it uses the base
 * Painter. PaintBackground disposes the brush it gets from GetBackBrush, so callers own the
 * brushes returned here.
 */
namespace Janus.Windows.GridEX.Internal
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Janus.Windows.Common;

    internal partial class JNSAC : Painter
    {
        internal JNSAC(IRenderContext owner, DrawingStyle drawingStyle)
            : base(owner, drawingStyle)
        {
        }

        internal override void PaintBackground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            // Rectangle is a struct, so this trim only affects the local copy. Right and Bottom
            // lie one pixel past the area, and the trim keeps the right outline inside: a width of
            // 100 becomes 99.
            rect.Width -= 1;
            if (ds.GetOffice2007Renderer() != null)
            {
                base.PaintBackground(g, item, style, rect, selected, focused);
                // The border box extends one pixel left, up and right: rect (10,20,99,18) gives
                // (9,19,101,19), and a collapsed row adds one more pixel of height, making 20.
                Rectangle shadowRect = new Rectangle(rect.X - 1, rect.Y - 1, rect.Width + 2, rect.Height + 1);

                if (!item.LayoutRow.GridEXRow.Expanded)
                    shadowRect.Height += 1;
                Pen outerPen = new Pen(ds.GetOffice2007Renderer().BorderColor);
                JNSCK.DrawBackground(g, outerPen, shadowRect);
                outerPen.Dispose();
            }
            else if (ds.UseThemes)
            {
                // The brush is fetched before the height trim, so the gradient spans the full
                // height while the shape is one pixel shorter.
                Brush brush = GetBackBrush(rect, item, style, selected, focused);
                rect.Height -= 1;
                GraphicsPath gPath = new GraphicsPath();
                // The outline goes up the left side, cuts each top corner diagonally by two pixels
                // and comes down the right side; the last point closes it at the start.
                Point[] points = new Point[] { 
                    new Point(rect.Left, rect.Bottom),
                    new Point(rect.Left, rect.Top + 2),
                    new Point(rect.Left + 2, rect.Top),
                    new Point(rect.Right - 2, rect.Top),
                    new Point(rect.Right, rect.Top + 2),
                    new Point(rect.Right, rect.Bottom),
                    new Point(rect.Left, rect.Bottom)
                };
                gPath.AddPolygon(points);
                // Antialiasing smooths the diagonal corners. It is reset to Default afterwards so
                // later drawing on the same Graphics is not smoothed.
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillPath(brush, gPath);
                Pen pen = new Pen(ds.ColorTable.GetColor(GridColors.Gridline));
                g.DrawPath(pen, gPath);
                pen.Dispose();
                g.SmoothingMode = SmoothingMode.Default;
                brush.Dispose();            
                gPath.Dispose();
            }
            else
                base.PaintBackground(g, item, style, rect, selected, focused);
        }

        /// <summary>
        /// Returns a new brush that the caller must dispose. Office style with the 2007 renderer
        /// gives a vertical gradient. Office style without the renderer, or themes alone, give a
        /// horizontal one. Every other case defers to the base.
        /// </summary>
        internal override Brush GetBackBrush(Rectangle rect, LayoutItem item, GridEXFormatStyle style, bool selected, bool focused)
        {
            Color backColor = Color.Empty, backColorGradient = Color.Empty;

            if (ds.IsOfficeStyle)
            {
                if (ds.GetOffice2007Renderer() != null)
                {
                    ColorBlend cBlend = null;
                    // Inflate(rect, 0, 1) puts the 90-degree gradient's ends one pixel above and
                    // below the caption. Its two colors show only in the VS2010
                    // selected-and-focused case; every other branch replaces them with
                    // InterpolationColors.
                    LinearGradientBrush _TD =
                        new LinearGradientBrush(Rectangle.Inflate(rect, 0, 1), ds.ColorTable.GetColor(GridColors.SelectedCardCaption), ds.ColorTable.GetColor(GridColors.SelectedCardCaptionGradient), 90F);
                    if (selected && focused)
                    {
                        if (ds.VisualStyle == VisualStyle.VS2010)
                        {
                            // The factors jump from 0.25 to 0.75 between positions 0.4 and 0.45,
                            // giving a sharp color change just above the middle.
                            Blend blend = new Blend();
                            blend.Positions = new float[] { 0.0f, 0.4f, 0.45f, 1.0f };
                            blend.Factors = new float[] { 0.0f, 0.25f, 0.75f, 1.0f };
                            _TD.Blend = blend;
                        }
                        else
                        {
                            cBlend = new ColorBlend();
                            cBlend.Colors = new Color[] 
                            {  
                                ds.ColorTable.GetColor(Office2007Colors.CardCaptionSelected1),
                                ds.ColorTable.GetColor(Office2007Colors.CardCaptionSelected2),
                                ds.ColorTable.GetColor(Office2007Colors.CardCaptionSelected3),
                                ds.ColorTable.GetColor(Office2007Colors.CardCaptionSelected4),
                            };
                            // Two stops at 0.35 make a hard edge: colors 1 to 2 fill the top 35
                            // percent, then colors 3 to 4 fill the rest.
                            cBlend.Positions = new float[] { 0.0f, (float)0.35, (float)0.35, 1.0f };
                        }
                    }
                    else
                    {
                        cBlend = new ColorBlend();
                        cBlend.Colors = new Color[] 
                        {                                                
                            ds.ColorTable.GetColor(Office2007Colors.CardCaption1),                            
                            ds.ColorTable.GetColor(Office2007Colors.CardCaption2),
                            ds.ColorTable.GetColor(Office2007Colors.CardCaption3),                            
                            ds.ColorTable.GetColor(Office2007Colors.CardCaption4),                            
                        };
                        cBlend.Positions = new float[] { 0.0f, (float)0.35, (float)0.35, 1.0f };
                    }

                    // cBlend stays null only in the VS2010 selected-and-focused branch, which
                    // keeps the Blend set above.
                    if (cBlend != null)
                        _TD.InterpolationColors = cBlend;

                    return _TD;                    
                }
                else
                {
                    if (ds.UseThemes)
                    {
                        if (selected)
                        {
                            backColor = ds.ColorTable.GetColor(GridColors.SelectedCardCaption);
                            backColorGradient = ds.ColorTable.GetColor(GridColors.SelectedCardCaptionGradient);
                        }
                        else
                        {
                            backColor = ds.ColorTable.GetColor(GridColors.CardCaption);
                            backColorGradient = ds.ColorTable.GetColor(GridColors.CardCaptionGradient);
                        }
                    }
                    else
                    {
                        // Only a caption that is both selected and focused uses the base brush. A
                        // selected but unfocused caption uses the style colors, like an unselected
                        // one.
                        if (selected)
                            if (focused)
                                return base.GetBackBrush(rect, item, style, selected, focused);
                        backColor = style.GetBackColor();
                        backColorGradient = style.GetBackColorGradient();
                        // When the style has no gradient color, one is derived with JNSCK.Blend
                        // from the back color and black at 0.25.
                        if (backColorGradient.IsEmpty)
                            backColorGradient = JNSCK.Blend(backColor, Color.Black, 0.25f);
                    }
                    // This grows a 99 by 18 rect to 101 by 20, so the gradient's ends sit one
                    // pixel outside the caption.
                    rect.Inflate(1, 1);
                    LinearGradientBrush b = new LinearGradientBrush(rect, backColor, backColorGradient, LinearGradientMode.Horizontal);
                    return b;
                }
            }
            else if (ds.UseThemes)
            {
                rect.Inflate(1, 1);
                if (selected)
                {
                    backColor = ds.ColorTable.GetColor(GridColors.SelectedCardCaption);
                    backColorGradient = ds.ColorTable.GetColor(GridColors.SelectedCardCaptionGradient);
                }
                else
                {
                    backColor = ds.ColorTable.GetColor(GridColors.CardCaption);
                    backColorGradient = ds.ColorTable.GetColor(GridColors.CardCaptionGradient);
                }

                LinearGradientBrush b = new LinearGradientBrush(rect, backColor, backColorGradient, 0.0f);
                return b;
            }
            else
                return base.GetBackBrush(rect, item, style, selected, focused);
        }

        /// <summary>
        /// With themes, the text color depends on selection only, not focus. A new SolidBrush is
        /// returned on each call.
        /// </summary>
        internal override Brush GetForeBrush(GridEXFormatStyle style, LayoutItem item, bool selected, bool focused)
        {
            if (ds.UseThemes)
            {
                if (selected)
                    return new SolidBrush(ds.ColorTable.GetColor(GridColors.SelectedCardCaptionText));
                else
                    return new SolidBrush(ds.ColorTable.GetColor(GridColors.CardCaptionText));
            }
            else
                return base.GetForeBrush(style, item, selected, focused);
        }
    }
}
