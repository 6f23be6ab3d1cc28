/*
 * Paints one of the three small buttons at the edge of a ribbon gallery (scroll up, scroll down or
 * expand) and describes it for accessibility. The ribbon calls c with a Graphics and a color set,
 * and c picks the Office 2010 painter or the default painter from the ribbon's visual style. Each
 * painter first draws a hot or pushed look, an idle clickable look or a disabled look, chosen from
 * the inherited Hot, Pushed and clickable state, and then draws the arrow glyph for the button
 * type. Changing Hot or Pushed invalidates only this button's areaBounds on the ribbon, so the
 * next paint shows the new state. The accessible name and role come from the button type and, for
 * the expand button, from the gallery's text or name.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;


namespace Janus.Windows.Ribbon {
    /// <summary>
    /// The owning ribbon, the gallery and the button type are fixed at construction. Painting reads
    /// the inherited areaBounds and clickable state.
    /// </summary>
    internal class GalleryScrollButton : ButtonArea {
        /// <summary>
        /// Null is tolerated by CurrentVisualStyle and Repaint, which both check for it before use.
        /// </summary>
        private Ribbon ribbon;
        private ScrollButtonType buttonType;
        /// <summary>
        /// Read only by AccessibleName, and only for the Expand button.
        /// </summary>
        private Gallery gallery;

        internal enum ScrollButtonType {
            ScrollUp = 0,
            ScrollDown = 1,
            Expand = 2
        }

        /// <summary>
        /// Falls back to Office2007 when there is no ribbon, so a button without a ribbon is
        /// painted by PaintDefault.
        /// </summary>
        public VisualStyle CurrentVisualStyle {
            get {
                if (ribbon != null) {
                    return ribbon.VisualStyle;
                } else
                    return VisualStyle.Office2007;
            }
        }

        public ScrollButtonType ButtonType {
            get {
                return buttonType;
            }
        }

        /// <summary>
        /// Entry point for painting. Only Office2010 has a dedicated painter; every other style,
        /// including the Office2007 fallback, goes to PaintDefault.
        /// </summary>
        public void c(Graphics graphics, RibbonColors colors) {
            if (CurrentVisualStyle == VisualStyle.Office2010) {
                PaintOffice2010(graphics, colors);
            } else {
                PaintDefault(graphics, colors);
            }
        }
        /// <summary>
        /// Used to initialize a new ScrollButton object. Specify the control to which this object belongs and the style
        /// of the button.
        /// </summary>
        public GalleryScrollButton(Ribbon ribbon, Gallery gallery, ScrollButtonType buttonType)
            : base(ribbon) {
            // The ribbon is also passed to the base constructor. The fields keep it here for
            // invalidation, visual style and color scheme lookups.
            this.ribbon = ribbon;
            this.buttonType = buttonType;
            this.gallery = gallery;
        }

        /// <summary>
        /// Handles the HoverEffect on the object appropriately
        /// </summary>
        public override bool Hot {
            get {
                return base.Hot;
            }
            set {
                // Comparing first skips the invalidation when the value does not change, for
                // example when repeated mouse moves keep setting Hot to true.
                if (Hot != value) {
                    base.Hot = value;
                    //Invalidate
                    Repaint();
                }
            }
        }

        /// <summary>
        /// Handles the ClickedEffect on the object appropriately
        /// </summary>
        public override bool Pushed {
            get {
                return base.Pushed;
            }
            set {
                // Same guard as Hot: only a real change of the pushed state causes a repaint.
                if (Pushed != value) {
                    base.Pushed = value;
                    //Invalidate
                    Repaint();
                }
            }
        }
        /// <summary>
        /// Forces the container Ribbon to repaint this object
        /// </summary>
        private void Repaint() {
            // Invalidates only this button's rectangle rather than the whole ribbon. Nothing
            // happens when the button has no ribbon.
            if (ribbon != null)
                ribbon.Invalidate(areaBounds);
        }

        /// <summary>
        /// Returns borderflags as appropriate to the scroll button type
        /// </summary>
        private BorderFlags ButtonBorderFlags {
            get {
                // Expand maps to BottomRight, ScrollUp to TopRight, and ScrollDown or any other
                // value to None. The Office 2010 painter passes these flags to each border call,
                // apart from the idle and disabled ScrollDown cases, which draw their two side
                // lines by hand.
                switch (this.buttonType) {
                    case ScrollButtonType.Expand:
                        return BorderFlags.BottomRight;
                    case ScrollButtonType.ScrollUp:
                        return BorderFlags.TopRight;
                    default:
                        return BorderFlags.None;
                }
            }
        }

        /// <summary>
        /// Paints the button for the Office2010 visual style
        /// </summary>
        /// <param name="graphics">A graphics object capable of painting over the ribbon</param>
        /// <param name="colors">Ribbon scheme to use</param>
        private void PaintOffice2010(Graphics graphics, RibbonColors colors) {

            // Three states, checked in order: hot and clickable (pushed or hover), clickable but
            // not hot, and not clickable. The arrow glyph below is drawn after whichever state was
            // painted.
            if (Hot && clickable) {
                if (Pushed) {

                    Rectangle bounds = this.areaBounds;

                    //We need to draw the initial rectangle so that we don't have to worry about
                    //the transparency of the brush we'll use to fill the hot pushed rectangle
                    Rectangle innerBounds = this.areaBounds;
                    // Shrinking by one pixel on each side turns a 20x22 button into an 18x20 fill
                    // at offset (1,1). This leaves the outer pixel ring free for the gradient
                    // border drawn next.
                    innerBounds.Inflate(-1, -1);
                    Brush fillBrush = new SolidBrush(colors.aZ);
                    graphics.FillRectangle(fillBrush, innerBounds);
                    fillBrush.Dispose();

                    //Draw the initial rectangle to give a darker hue
                    LinearGradientBrush gradientBrush = new LinearGradientBrush(bounds,
                        colors.aX, colors.aY, LinearGradientMode.Vertical);
                    Pen gradientPen = new Pen(gradientBrush);
                    RibbonFormPainter.a(graphics, bounds, gradientPen, this.ButtonBorderFlags);
                    gradientBrush.Dispose();
                    gradientPen.Dispose();

                    //Decorative rectangles
                    int[] alphas = new int[] { 255, 125, 35 };

                    //Set smoothing mode so that the border is anti-aliased
                    System.Drawing.Drawing2D.SmoothingMode oldSmoothingMode = graphics.SmoothingMode;
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    for (int i = 0; i < 3; i++) {
                        bounds.Inflate(-1, -1);
                        gradientBrush = new LinearGradientBrush(innerBounds,
                         Color.FromArgb(alphas[i], colors.bf), Color.FromArgb(alphas[i], colors.bg), LinearGradientMode.Vertical);
                        gradientPen = new Pen(gradientBrush);
                        RibbonFormPainter.a(graphics, bounds, gradientPen, this.ButtonBorderFlags);
                        gradientBrush.Dispose();
                        gradientPen.Dispose();
                    }
                    // Restores the caller's smoothing mode so that later drawing on the shared
                    // Graphics is not anti-aliased unexpectedly.
                    graphics.SmoothingMode = oldSmoothingMode;
                } else {
                    //The extra pixels help us draw a separation line, scroll buttons have a separation line only
                    //when hot.
                    Rectangle gradientBounds = Rectangle.Inflate(this.areaBounds, -1, -1);
                    // Example: areaBounds (0,0,20,22) inflates to (1,1,18,20), and this shift
                    // gives Y 0 and Height 21, so the gradient starts one pixel above the inner
                    // area.
                    gradientBounds.Y -= 1;
                    gradientBounds.Height += 1;
                    //Just in case...
                    if (gradientBounds.Height <= 0) {
                        // A gradient brush cannot be built on a zero-height rectangle. Returning
                        // here also skips the arrow glyph.
                        return;
                    }

                    Rectangle bounds = this.areaBounds;


                    bounds.Inflate(-1, -1);
                    Brush fillBrush = new SolidBrush(colors.aM);
                    graphics.FillRectangle(fillBrush, bounds);
                    fillBrush.Dispose();
                    RibbonFormPainter.e(graphics, bounds, colors.aS);

                    // The aQ border is drawn one pixel inside the edge, and the gradient outline
                    // below covers the full areaBounds outside it.
                    Rectangle borderBounds = Rectangle.Inflate(this.areaBounds, -1, -1);
                    using (Pen borderPen = new Pen(colors.aQ))
                        RibbonFormPainter.a(graphics, borderBounds, borderPen, this.ButtonBorderFlags);

                    LinearGradientBrush gradientBrush = new LinearGradientBrush(gradientBounds,
                        colors.aJ, colors.aK, LinearGradientMode.Vertical);
                    using (Pen gradientPen = new Pen(gradientBrush))
                        RibbonFormPainter.a(graphics, this.areaBounds, gradientPen, this.ButtonBorderFlags);
                    gradientBrush.Dispose();

                }

            } else if (clickable) {
                // Idle but clickable: a vertical gradient fill plus a single border. The brush
                // rectangle starts one pixel above the fill so the gradient is offset slightly.
                Pen borderPen = new Pen(colors.ax);
                Rectangle bounds = this.areaBounds;
                Rectangle gradientBounds = bounds;
                gradientBounds.Y -= 1;
                gradientBounds.Height += 1;
                using (Brush backgroundBrush = new LinearGradientBrush(gradientBounds,
                    colors.cb, colors.cd, LinearGradientMode.Vertical))
                    graphics.FillRectangle(backgroundBrush, bounds);
                // ScrollDown draws only its left and right edges. Right - 1 and Bottom - 1 are
                // used because Rectangle.Right and Bottom lie one past the last pixel; for X 0 and
                // Width 20, the right line is at x 19.
                if (this.buttonType == GalleryScrollButton.ScrollButtonType.ScrollDown) {
                    graphics.DrawLine(borderPen, this.areaBounds.X, this.areaBounds.Y, this.areaBounds.X, this.areaBounds.Bottom - 1);
                    graphics.DrawLine(borderPen, this.areaBounds.Right - 1, this.areaBounds.Y, this.areaBounds.Right - 1, this.areaBounds.Bottom - 1);
                } else {
                    RibbonFormPainter.a(graphics, this.areaBounds, borderPen, this.ButtonBorderFlags);
                }
                borderPen.Dispose();
            } else {
                // Disabled: no fill, only the border in a different color, shaped the same way as
                // in the idle state.
                Pen borderPen = new Pen(colors.ay);
                if (this.buttonType == GalleryScrollButton.ScrollButtonType.ScrollDown) {
                    graphics.DrawLine(borderPen, this.areaBounds.X, this.areaBounds.Y, this.areaBounds.X, this.areaBounds.Bottom - 1);
                    graphics.DrawLine(borderPen, this.areaBounds.Right - 1, this.areaBounds.Y, this.areaBounds.Right - 1, this.areaBounds.Bottom - 1);
                } else {
                    RibbonFormPainter.a(graphics, this.areaBounds, borderPen, this.ButtonBorderFlags);
                }
                borderPen.Dispose();
            }



            // The glyph is drawn in every state that reaches this point, inset one pixel from the
            // button edge.
            Rectangle arrowBounds = this.areaBounds;
            arrowBounds.Inflate(-1, -1);

            Color arrowColor = colors.aq;
            // The Silver scheme replaces the arrow color used by DrawVerticalArrow below.
            if (ribbon.EffectiveOfficeColorScheme == Janus.Windows.Ribbon.OfficeColorScheme.Silver)
                arrowColor = colors.ca;


            switch (this.buttonType) {
                case GalleryScrollButton.ScrollButtonType.Expand:
                    //Draw horizontal arrow and prepare to draw the three dot ellipsis
                    //Width of horizontal arrow
                    int width = arrowBounds.Width / 2;
                    bool isEven = (width % 2 == 0);
                    // Make sure the horizontal length is always odd
                    if (isEven)
                        width -= 1;

                    int height = width / 2 + 1;

                    // The extra 2 in the vertical centering leaves room for the arrow that is
                    // drawn 2 pixels lower, below the bar.
                    int ylocation = arrowBounds.Top + (arrowBounds.Height - height - 2) / 2;
                    int xlocation = arrowBounds.X + (arrowBounds.Width - width) / 2;

                    Pen arrowPen = null;
                    if (clickable) {
                        // The gradient rectangle is twice the bar's width and height, offset up
                        // and left by half of each, so the diagonal fade from alpha 80 to alpha
                        // 245 black runs across the bar.
                        Rectangle gradientBounds = new Rectangle((xlocation - width / 2), (ylocation - height / 2), width * 2, height * 2);
                        Color startColor = Color.FromArgb(80, Color.Black);
                        Color endColor = Color.FromArgb(245, Color.Black);
                        LinearGradientBrush arrowBrush = new LinearGradientBrush(gradientBounds, startColor, endColor, LinearGradientMode.ForwardDiagonal);
                        arrowPen = new Pen(arrowBrush);
                        arrowBrush.Dispose();
                    } else {
                        arrowPen = new Pen(colors.aq);
                    }

                    // The bar runs from one pixel left of xlocation to xlocation + width. It is
                    // the top stroke of the expand glyph.
                    graphics.DrawLine(arrowPen, xlocation - 1, ylocation, xlocation + width, ylocation);
                    arrowPen.Dispose();

                    // The arrow is moved 2 pixels down so it sits under the bar. Expand and
                    // ScrollDown pass direction 1, and ScrollUp passes -1.
                    arrowBounds.Offset(0, 2);

                    RibbonFormPainter.DrawVerticalArrow(graphics, arrowBounds, 1, clickable, arrowColor);
                    break;
                case GalleryScrollButton.ScrollButtonType.ScrollDown:
                    RibbonFormPainter.DrawVerticalArrow(graphics, arrowBounds, 1, clickable, arrowColor);
                    break;
                case GalleryScrollButton.ScrollButtonType.ScrollUp:
                    RibbonFormPainter.DrawVerticalArrow(graphics, arrowBounds, -1, clickable, arrowColor);
                    break;

            }
        }

        /// <summary>
        /// Paints the button for the visual styles other than Office2010
        /// </summary>
        /// <param name="graphics">A graphics object capable of painting over the ribbon</param>
        /// <param name="colors">Ribbon scheme to use</param>
        private void PaintDefault(Graphics graphics, RibbonColors colors) {

            #region Hot and pushed
            // The hot look is drawn entirely by RibbonFormPainter helpers. The pushed and hover
            // cases differ only in which helper is called.
            if (this.Hot && clickable) {
                if (Pushed) {
                    RibbonFormPainter.a(graphics, this.areaBounds, colors, true);
                } else {
                    RibbonFormPainter.e(graphics, this.areaBounds, colors, true);
                }
            } else if (clickable) {
                // Idle clickable: an outer corner border, then a white highlight one pixel inside
                // it that fades from alpha 10 at the top to alpha 130 at the bottom, then two
                // stacked gradient fills.
                Pen borderPen = new Pen(colors.ax);
                RibbonUtilities.DrawRectangleCorner(graphics, borderPen, this.areaBounds);
                borderPen.Dispose();

                Rectangle bounds = this.areaBounds;
                bounds.Inflate(-1, -1);

                Brush highlightBrush = new LinearGradientBrush(bounds,
                        Color.FromArgb(10, Color.White),
                        Color.FromArgb(130, Color.White), LinearGradientMode.Vertical);

                Pen highlightPen = new Pen(highlightBrush);
                RibbonUtilities.DrawRectangleCorner(graphics, highlightPen, bounds);
                highlightBrush.Dispose();
                highlightPen.Dispose();

                //Make a better color combination
                bounds.Inflate(-1, -1);

                // Example: an inner height of 17 gives a top half of 8 and a bottom of 17 - 8 = 9,
                // so the bottom half takes the odd pixel.
                Rectangle topBounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height / 2);
                Rectangle bottomBounds = new Rectangle(bounds.X, topBounds.Bottom, bounds.Width, (bounds.Bottom - topBounds.Bottom));

                //Making sure we don't go through unexpected problems
                if (topBounds.Width <= 0 || topBounds.Height <= 0)
                    return;

                Brush topBrush = new LinearGradientBrush(topBounds,
                        colors.cb, colors.cc, LinearGradientMode.Vertical);

                graphics.FillRectangle(topBrush, topBounds);
                topBrush.Dispose();

                Brush bottomBrush = new LinearGradientBrush(bottomBounds,
                        colors.cd, colors.ce, LinearGradientMode.Vertical);

                graphics.FillRectangle(bottomBrush, bottomBounds);
                bottomBrush.Dispose();
            } else {
                // Disabled uses the same layout as the idle state, with its own border color and
                // its own four gradient colors.
                Pen borderPen = new Pen(colors.W);
                RibbonUtilities.DrawRectangleCorner(graphics, borderPen, this.areaBounds);
                borderPen.Dispose();

                Rectangle bounds = this.areaBounds;
                bounds.Inflate(-1, -1);

                Brush highlightBrush = new LinearGradientBrush(bounds,
                        Color.FromArgb(10, Color.White),
                        Color.FromArgb(130, Color.White), LinearGradientMode.Vertical);

                Pen highlightPen = new Pen(highlightBrush);
                RibbonUtilities.DrawRectangleCorner(graphics, highlightPen, bounds);
                highlightBrush.Dispose();
                highlightPen.Dispose();

                //Make a better color combination
                bounds.Inflate(-1, -1);

                // Same split as the idle branch: the bottom half gets any odd pixel.
                Rectangle topBounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height / 2);
                Rectangle bottomBounds = new Rectangle(bounds.X, topBounds.Bottom, bounds.Width, (bounds.Bottom - topBounds.Bottom));

                //Making sure we don't go through unexpected problems
                if (topBounds.Width <= 0 || topBounds.Height <= 0)
                    return;

                Brush topBrush = new LinearGradientBrush(topBounds,
                        colors.cf, colors.cg, LinearGradientMode.Vertical);

                graphics.FillRectangle(topBrush, topBounds);
                topBrush.Dispose();

                Brush bottomBrush = new LinearGradientBrush(bottomBounds,
                        colors.ch, colors.ci, LinearGradientMode.Vertical);

                graphics.FillRectangle(bottomBrush, bottomBounds);
                bottomBrush.Dispose();
            }
            #endregion

            #region Draw the arrows
            // Each glyph is drawn twice: first a semi-transparent white shadow at an offset, then
            // the arrow on top. The arrow color depends only on clickable, not on the color
            // scheme.
            Pen shadowPen = new Pen(Color.FromArgb(130, Color.White));
            Pen arrowPen;
            if (clickable) {
                arrowPen = new Pen(colors.bZ);
            } else {
                arrowPen = new Pen(colors.ca);
            }


            Rectangle arrowBounds = this.areaBounds;
            arrowBounds.Inflate(-1, -1);

            Rectangle shadowBounds = arrowBounds;

            switch (this.buttonType) {
                case GalleryScrollButton.ScrollButtonType.Expand:
                    //Width of horizontal arrow
                    int width = arrowBounds.Width / 2;
                    bool isEven = (width % 2 == 0);
                    // Make sure the horizontal length is always odd
                    if (isEven)
                        width -= 1;

                    int height = width / 2 + 1;

                    int ylocation = arrowBounds.Top + (arrowBounds.Height - height - 2) / 2;
                    int xlocation = arrowBounds.X + (arrowBounds.Width - width) / 2;

                    //Horizontal arrow
                    graphics.DrawLine(arrowPen, xlocation, ylocation, xlocation + width - 1, ylocation);

                    // A faint white line one pixel under the bar acts as its highlight. The
                    // try/finally disposes the pen even if drawing throws.
                    Pen pen = new Pen(Color.FromArgb(30, Color.White));
                    try {
                        graphics.DrawLine(pen, xlocation, ylocation + 1, xlocation + width - 1, ylocation + 1);
                    } finally {
                        if (pen != null)
                            ((IDisposable)(pen)).Dispose();
                    }
                    // The shadow is offset 3 pixels and the arrow 2, so the shadow appears one
                    // pixel below the arrow.
                    shadowBounds.Offset(0, 3);
                    arrowBounds.Offset(0, 2);

                    RibbonUtilities.DrawVerticalArrow(graphics, shadowBounds.Width, shadowBounds, 1, shadowPen);
                    RibbonUtilities.DrawVerticalArrow(graphics, arrowBounds.Width, arrowBounds, 1, arrowPen);
                    break;
                case GalleryScrollButton.ScrollButtonType.ScrollDown:
                    // For ScrollDown the shadow sits one pixel below the arrow. For ScrollUp it
                    // sits one pixel above it.
                    shadowBounds.Offset(0, 1);

                    RibbonUtilities.DrawVerticalArrow(graphics, shadowBounds.Width, shadowBounds, 1, shadowPen);
                    RibbonUtilities.DrawVerticalArrow(graphics, arrowBounds.Width, arrowBounds, 1, arrowPen);
                    break;
                case GalleryScrollButton.ScrollButtonType.ScrollUp:
                    shadowBounds.Offset(0, -1);

                    RibbonUtilities.DrawVerticalArrow(graphics, shadowBounds.Width, shadowBounds, -1, shadowPen);
                    RibbonUtilities.DrawVerticalArrow(graphics, arrowBounds.Width, arrowBounds, -1, arrowPen);
                    break;

            }
            #endregion
            // Both pens are created after the early returns, so they are disposed on every path
            // that creates them.
            arrowPen.Dispose();
            shadowPen.Dispose();
        }

        /// <summary>
        /// Expand reports the gallery's Text, or its Name when Text is null or empty, and falls
        /// back to the base name when there is no gallery. Scroll buttons report fixed English
        /// labels.
        /// </summary>
        public override string AccessibleName {
            get {
                if (this.buttonType == GalleryScrollButton.ScrollButtonType.Expand) {
                    if (this.gallery != null) {
                        string name = this.gallery.Text;
                        if (name == null || name.Length == 0) {
                            name = this.gallery.Name;
                        }
                        return name;
                    }
                    return base.AccessibleName;
                }
                if (this.buttonType == GalleryScrollButton.ScrollButtonType.ScrollDown) {
                    return "Scroll Down";
                }
                if (this.buttonType == GalleryScrollButton.ScrollButtonType.ScrollUp) {
                    return "Scroll Up";
                }
                return base.AccessibleName;
            }
        }

        /// <summary>
        /// The Expand button opens a grid-style dropdown, so it reports ButtonDropDownGrid. Both
        /// scroll buttons report PushButton.
        /// </summary>
        public override System.Windows.Forms.AccessibleRole AccessibleRole {
            get {
                if (this.buttonType == GalleryScrollButton.ScrollButtonType.Expand) {
                    return System.Windows.Forms.AccessibleRole.ButtonDropDownGrid;
                }
                return System.Windows.Forms.AccessibleRole.PushButton;
            }
        }

    }
}
