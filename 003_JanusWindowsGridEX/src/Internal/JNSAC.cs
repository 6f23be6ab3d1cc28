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
            rect.Width -= 1;
            if (ds.a() != null)
            {
                base.PaintBackground(g, item, style, rect, selected, focused);
                Rectangle shadowRect = new Rectangle(rect.X - 1, rect.Y - 1, rect.Width + 2, rect.Height + 1);

                if (!item.LayoutRow.GridEXRow.Expanded)
                    shadowRect.Height += 1;
                Pen outerPen = new Pen(ds.a().BorderColor);
                JNSCK.DrawBackground(g, outerPen, shadowRect);
                outerPen.Dispose();
            }
            else if (ds.cal)
            {
                Brush brush = GetBackBrush(rect, item, style, selected, focused);
                rect.Height -= 1;
                GraphicsPath gPath = new GraphicsPath();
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
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillPath(brush, gPath);
                Pen pen = new Pen(ds.a().a(GridColors.Gridline));
                g.DrawPath(pen, gPath);
                pen.Dispose();
                g.SmoothingMode = SmoothingMode.Default;
                brush.Dispose();            
                gPath.Dispose();
            }
            else
                base.PaintBackground(g, item, style, rect, selected, focused);
        }

        internal override Brush GetBackBrush(Rectangle rect, LayoutItem item, GridEXFormatStyle style, bool selected, bool focused)
        {
            Color backColor = Color.Empty, backColorGradient = Color.Empty;

            if (ds.a())
            {
                if (ds.a() != null)
                {
                    ColorBlend cBlend = null;
                    LinearGradientBrush _TD =
                        new LinearGradientBrush(Rectangle.Inflate(rect, 0, 1), ds.a().a(GridColors.SelectedCardCaption), ds.a().a(GridColors.SelectedCardCaptionGradient), 90F);
                    if (selected && focused)
                    {
                        if (ds.a() == VisualStyle.VS2010)
                        {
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
                                ds.a().a(Office2007Colors.CardCaptionSelected1),
                                ds.a().a(Office2007Colors.CardCaptionSelected2),
                                ds.a().a(Office2007Colors.CardCaptionSelected3),
                                ds.a().a(Office2007Colors.CardCaptionSelected4),
                            };
                            cBlend.Positions = new float[] { 0.0f, (float)0.35, (float)0.35, 1.0f };
                        }
                    }
                    else
                    {
                        cBlend = new ColorBlend();
                        cBlend.Colors = new Color[] 
                        {                                                
                            ds.a().a(Office2007Colors.CardCaption1),                            
                            ds.a().a(Office2007Colors.CardCaption2),
                            ds.a().a(Office2007Colors.CardCaption3),                            
                            ds.a().a(Office2007Colors.CardCaption4),                            
                        };
                        cBlend.Positions = new float[] { 0.0f, (float)0.35, (float)0.35, 1.0f };
                    }

                    if (cBlend != null)
                        _TD.InterpolationColors = cBlend;

                    return _TD;                    
                }
                else
                {
                    if (ds.cal)
                    {
                        if (selected)
                        {
                            backColor = ds.a().a(GridColors.SelectedCardCaption);
                            backColorGradient = ds.a().a(GridColors.SelectedCardCaptionGradient);
                        }
                        else
                        {
                            backColor = ds.a().a(GridColors.CardCaption);
                            backColorGradient = ds.a().a(GridColors.CardCaptionGradient);
                        }
                    }
                    else
                    {
                        if (selected)
                            if (focused)
                                return base.GetBackBrush(rect, item, style, selected, focused);
                        backColor = style.BackColor;
                        backColorGradient = style.BackColorGradient;
                        if (backColorGradient.IsEmpty)
                            backColorGradient = JNSCK.Blend(backColor, Color.Black, 0.25f);
                    }
                    rect.Inflate(1, 1);
                    LinearGradientBrush b = new LinearGradientBrush(rect, backColor, backColorGradient, LinearGradientMode.Horizontal);
                    return b;
                }
            }
            else if (ds.cal)
            {
                rect.Inflate(1, 1);
                if (selected)
                {
                    backColor = ds.a().a(GridColors.SelectedCardCaption);
                    backColorGradient = ds.a().a(GridColors.SelectedCardCaptionGradient);
                }
                else
                {
                    backColor = ds.a().a(GridColors.CardCaption);
                    backColorGradient = ds.a().a(GridColors.CardCaptionGradient);
                }

                LinearGradientBrush b = new LinearGradientBrush(rect, backColor, backColorGradient, 0.0f);
                return b;
            }
            else
                return base.GetBackBrush(rect, item, style, selected, focused);
        }

        internal override Brush GetForeBrush(GridEXFormatStyle style, LayoutItem item, bool selected, bool focused)
        {
            if (ds.cal)
            {
                if (selected)
                    return new SolidBrush(ds.a().a(GridColors.SelectedCardCaptionText));
                else
                    return new SolidBrush(ds.a().a(GridColors.CardCaptionText));
            }
            else
                return base.GetForeBrush(style, item, selected, focused);
        }
    }
}
