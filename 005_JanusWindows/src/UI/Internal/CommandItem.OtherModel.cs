using System.Drawing;

namespace Janus.Windows.UI.Internal
{
    internal partial class CommandItem : ControlItem
    {
        /// <summary>
        /// Fills and outlines the tab outline for the given alignment. Graphics smoothing mode is
        /// restored before returning.
        /// </summary>
        public void Draw(
            System.Drawing.Graphics g,
            Janus.Windows.UI.Tab.TabStripAlignment alignment,
            Color borderColor,
            UIFormatStyle FormatStyle,
            Color backColor,
            JNSCX theme,
            bool selected,
            bool inclusive)
        {
            // An empty or negative rectangle would give a degenerate path and a gradient brush
            // over zero bounds, so drawing is skipped.
            if (this.Bounds.Width <= 0 ||
                this.Bounds.Height <= 0) return;

            Color clrColor = FormatStyle.BackColor;
            Color clrShadow = Color.Empty;
            Color clrLight = Color.Empty;

            // An inclusive themed tab takes both gradient colours from the theme and ignores the
            // format style.
            if (inclusive == true && theme != null)
            {
                clrLight = theme.Bounds;
                clrShadow = theme.cdm;
            }
            else
            {
                if (clrColor.IsEmpty == true)
                {
                    if (theme == null)
                    {
                        clrColor = backColor;
                    }
                    else
                    {
                        clrColor = theme.F;
                    }
                }

                if (inclusive == true)
                {
                    clrLight = clrColor;
                    if (FormatStyle.BackColorGradient.IsEmpty == true)
                    {
                        clrShadow = clrLight;
                    }
                    else
                    {
                        clrShadow = FormatStyle.BackColorGradient;
                    }
                }
                else
                {
                    // The light edge is the back colour blended 30% toward the window colour.
                    clrLight = DrawingHelper.GetColor(clrColor, System.Drawing.SystemColors.Window, 0.30f);
                    // A solid mode makes both gradient ends the same, so the fill comes out flat.
                    if (FormatStyle.BackgroundGradientMode != Janus.Windows.UI.BackgroundGradientMode.Solid)
                    {
                        if (FormatStyle.BackColorGradient.IsEmpty == true)
                        {
                            clrShadow = clrColor;
                        }
                        else
                        {
                            clrShadow = FormatStyle.GetRenderingBackColorGradient();
                        }
                    }
                    else
                    {
                        clrShadow = clrLight;
                    }
                }
            }

            System.Drawing.Brush brushBackground = null;
            System.Drawing.Pen penColor;
            if (theme != null)
            {
                penColor = theme.GetPen();
            }
            else
            {
                penColor = new Pen(borderColor);
            }
            System.Drawing.Drawing2D.SmoothingMode sm = g.SmoothingMode;
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            Rectangle r = this.Bounds;
            switch (alignment)
            {
                case Janus.Windows.UI.Tab.TabStripAlignment.Top:
                    {
                        int left;
                        // The long slant applies only to a first tab that is either left to right
                        // or selected; other tabs get a 5-pixel bevel.
                        if (this.IsFirst == true && (this.ToRightToLeft == false || this.IsSelected == true))
                        {
                            left = r.Left + r.Height;
                        }
                        else
                        {
                            left = r.Left + 5;
                        }
                        // Moved one pixel left so the slant meets the previous tab's edge.
                        left--;

                        // A selected tab is one pixel taller, so it covers the strip's border line
                        // below it.
                        if (selected) r.Height += 1;

                        path.AddLine(left, r.Top, r.Right - 3, r.Top);
                        path.AddLine(r.Right - 3, r.Top, r.Right - 1, r.Top + 2);
                        path.AddLine(r.Right - 1, r.Top + 2, r.Right - 1, r.Bottom);

                        // A selected tab, or the first tab when selected, runs the full slant down
                        // to the bottom edge; others use a short vertical edge.
                        if (this.IsSelected == true ||
                            (selected && this.IsFirst))
                        {
                            path.AddLine(r.Right - 1, r.Bottom, left - r.Height, r.Bottom);
                            path.AddLine(left - r.Height, r.Bottom - 1, left - 5, r.Top + 3);
                            path.AddLine(left - 5, r.Top + 3, left, r.Top);
                        }
                        else
                        {
                            path.AddLine(r.Right - 1, r.Bottom, left - 5, r.Bottom);
                            path.AddLine(left - 5, r.Bottom, left - 5, r.Top + 3);
                            path.AddLine(left - 5, r.Top + 3, left, r.Top);
                        }

                        brushBackground = new System.Drawing.Drawing2D.LinearGradientBrush(path.GetBounds(),
                            clrLight, clrShadow,
                            System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    }
                    break;
                case Janus.Windows.UI.Tab.TabStripAlignment.Bottom:
                    {
                        // Bottom tabs are drawn one pixel higher, mirroring the top case.
                        r.Y -= 1;

                        int left;
                        if (this.IsFirst == true && (this.ToRightToLeft == false || this.IsSelected == true))
                        {
                            left = r.Left + r.Height;
                        }
                        else
                        {
                            left = r.Left + 5;
                        }
                        int bottom = r.Bottom - 1;
                        left--;

                        if (selected)
                        {
                            r.Y -= 1;
                            r.Height += 1;
                        }

                        path.AddLine(left, bottom, r.Right - 3, bottom);
                        path.AddLine(r.Right - 3, bottom, r.Right - 1, bottom - 2);
                        path.AddLine(r.Right - 1, bottom - 2, r.Right - 1, r.Top);

                        if (this.IsSelected == true ||
                            (selected && this.IsFirst))
                        {
                            path.AddLine(r.Right - 1, r.Top, left - r.Height, r.Top);
                            path.AddLine(left - r.Height, r.Top + 1, left - 5, bottom - 3);
                            path.AddLine(left - 5, bottom - 3, left, bottom);
                        }
                        else
                        {
                            path.AddLine(r.Right - 1, r.Top, left - 5, r.Top);
                            path.AddLine(left - 5, r.Top, left - 5, bottom - 3);
                            path.AddLine(left - 5, bottom - 3, left, bottom);
                        }

                        // The gradient rectangle is grown by one pixel upward, so the gradient
                        // does not wrap at the last path row.
                        RectangleF r2 = path.GetBounds();
                        r2.Y = r2.Y -1;
                        r2.Height = r2.Height + 1;
                        brushBackground = new System.Drawing.Drawing2D.LinearGradientBrush(r2,
                            clrLight, clrShadow, -90f);

                        g.FillPath(brushBackground, path);
                    }
                    break;
                case Janus.Windows.UI.Tab.TabStripAlignment.Left:
                    {
                        int top;
                        if (this.IsFirst == true && (this.ToRightToLeft == false || this.IsSelected == true))
                        {
                            top = r.Top + r.Width;
                        }
                        else
                        {
                            top = r.Top + 5;
                        }
                        top--;

                        if (selected) r.Width += 1;

                        path.AddLine(r.Left, top, r.Left, r.Bottom - 3);
                        path.AddLine(r.Left, r.Bottom - 3, r.Left + 2, r.Bottom - 1);
                        path.AddLine(r.Left + 2, r.Bottom - 1, r.Right, r.Bottom - 1);

                        if (this.IsSelected == true ||
                            (selected && this.IsFirst))
                        {
                            path.AddLine(r.Right, r.Bottom, r.Right, top - r.Width);
                            path.AddLine(r.Right, top - r.Width, r.Left + 3, top - 5);
                            path.AddLine(r.Left + 3, top - 5, r.Left, top);
                        }
                        else
                        {
                            path.AddLine(r.Right, r.Bottom, r.Right, top - 5);
                            path.AddLine(r.Right, top - 5, r.Left + 3, top - 5);
                            path.AddLine(r.Left + 3, top - 5, r.Left, top);
                        }

                        brushBackground = new System.Drawing.Drawing2D.LinearGradientBrush(path.GetBounds(),
                            clrShadow, clrLight,
                            180f);

                        g.FillPath(brushBackground, path);
                    }
                    break;
                case Janus.Windows.UI.Tab.TabStripAlignment.Right:
                    {
                        // Right tabs shift one pixel left, mirroring the left case.
                        r.X -= 1;
                        int right = r.Right - 1;

                        int top;
                        if (this.IsFirst == true && (this.ToRightToLeft == false || this.IsSelected == true))
                        {
                            top = r.Top + r.Width;
                        }
                        else
                        {
                            top = r.Top + 5;
                        }
                        top--;

                        if (selected)
                        {
                            r.X -= 1;
                            r.Width += 1;
                        }

                        path.AddLine(right, top, right, r.Bottom - 3);
                        path.AddLine(right, r.Bottom - 3, right - 2, r.Bottom - 1);
                        path.AddLine(right - 2, r.Bottom - 1, r.Left, r.Bottom - 1);

                        if (this.IsSelected == true ||
                            (selected && this.IsFirst))
                        {
                            path.AddLine(r.Left, r.Bottom, r.Left, top - r.Width);
                            path.AddLine(r.Left, top - r.Width, right - 3, top - 5);
                            path.AddLine(right - 3, top - 5, right, top);
                        }
                        else
                        {
                            path.AddLine(r.Left, r.Bottom, r.Left, top - 5);
                            path.AddLine(r.Left, top - 5, right - 3, top - 5);
                            path.AddLine(right - 3, top - 5, right, top);
                        }

                        // Widened by one pixel to the left, so the gradient does not wrap at the
                        // path edge.
                        RectangleF r2 = path.GetBounds();
                        r2.X = r2.X - 1;
                        r2.Width = r2.Width + 1;
                        brushBackground = new System.Drawing.Drawing2D.LinearGradientBrush(r2,
                            clrLight, clrShadow,
                            180f);

                        g.FillPath(brushBackground, path);
                    }
                    break;
            }

            // All alignments reach this shared fill. A null brush here would mean an alignment
            // that matched no case.
            g.FillPath(brushBackground, path);

            // Anti-aliasing is applied only to the outline; the caller's mode is restored on the
            // next line after it.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.DrawPath(penColor, path);

            g.SmoothingMode = sm;
        }
    }
}
