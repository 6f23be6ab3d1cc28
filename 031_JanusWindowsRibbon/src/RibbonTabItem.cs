/*
 * Lays out and paints one tab header in the ribbon's tab row for a RibbonTab, and exposes
 * accessibility data and a default action for it. CalculateFullItemWidth measures a desired width
 * from the text, an optional small image, fixed padding and, for a lone tab in a contextual group,
 * the group header's width, then hands it to AssignItemWidth. ComputeLayout later receives the
 * granted width, builds areaBounds, imageArea and textAreaBounds, and ends with
 * ComputeImageAndTextBounds, which centers the content; MoveHeaderTo shifts those rectangles when
 * the row scrolls. Paint reads the same rectangles and drawsImage, so measure and layout must run
 * before it. It picks a background routine by selected, hot and active state, visual style,
 * contextual flag and dark scheme, then draws the image and the text, with a separate antialiased
 * text path when the tab renders on glass.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class RibbonTabItem : LayoutItem
    {
        #region private fields
        /// <summary>
        /// The <see cref="RibbonTab"/> object which this
        /// <see cref="RibbonTabItem"/> instance represents.
        /// </summary>
        private RibbonTab tab;

        /// <summary>
        /// Flag which indicates whether this tab is a tab
        /// within a contextual tab group.
        /// </summary>
        private bool contextualTab;

        /// <summary>
        /// An integer which indicates the additional width necessary
        /// to accomodate additional spacing of the tab.
        /// </summary>
        public int spacingWidth;

        /// <summary>
        /// An integer which indicates the minimal width of the tab.
        /// </summary>
        private int minimumWidth;
        #endregion
        #region constructors
        /// <summary>
        /// contextualTab decides which background branches Paint and the Draw helpers take. When it
        /// is true, DrawActiveTabBack, DrawSelectedTabBack and DrawHotTabBack2010 cast
        /// tab.ParentCommandContainer to RibbonContextualTab directly, so the tab's parent must be
        /// one. The base receives null for its first and third arguments.
        /// </summary>
        public RibbonTabItem(RibbonTab tab, Ribbon ribbon, bool contextualTab)
            : base(null, ribbon, null)
        {
            // Ribbon is set here as well as passed to the base; RendersOnGlass, Invalidate and
            // several Draw helpers read this property.
            Ribbon = ribbon;
            this.tab = tab;
            this.contextualTab = contextualTab;
        }

        /// <summary>
        /// Ordinary tabs use this overload, which passes false for contextualTab.
        /// </summary>
        public RibbonTabItem(RibbonTab tab, Ribbon ribbon)
            : this(tab, ribbon, false)
        {
        }
        #endregion
        #region accessability
        /// <summary>
        /// Falls back in order: the tab's own AccessibleName if it is non-empty, else Text if it is
        /// non-empty, else Name. For example, AccessibleName "" and Text "Home" give "Home". The
        /// base name is used only when there is no tab at all.
        /// </summary>
        public override string AccessibleName
        {
            get
            {
                string text;

                if (tab != null && tab.AccessibleName != null && tab.AccessibleName.Length > 0)
                {
                    return tab.AccessibleName;
                }

                else if (tab != null)
                {
                    text = tab.Text;

                    if (text != null && text.Length > 0)
                    {
                        return text;
                    }

                    // Name is returned even when it is null or empty; once a tab exists there is
                    // no further fallback to the base name.
                    return tab.Name;
                }

                return base.AccessibleName;
            }
        }

        public RibbonTab Tab
        {
            get
            {
                return tab;
            }
        }

        public override AccessibleRole AccessibleRole
        {
            get
            {
                return AccessibleRole.PageTab;
            }
        }

        /// <summary>
        /// The verb reported here is carried out by DoDefaultAction below.
        /// </summary>
        public override string DefaultAcction
        {
            get
            {
                return "SetTab";
            }
        }

        /// <summary>
        /// Selecting the underlying RibbonTab is the whole action; with no tab the call does
        /// nothing.
        /// </summary>
        public override void DoDefaultAction()
        {
            if (tab != null)
            {
                tab.Selected = true;
            }
        }

        /// <summary>
        /// Checks whether the <see cref="RibbonTab"/> is drawn on glass
        /// under the <see cref="VisualStyle.Office2010"/>.
        /// </summary>
        public bool RendersOnGlass
        {
            get
            {
                // The Ribbon null check comes first so the later calls never run on a null ribbon.
                // All four conditions must hold; Invalidate, Paint and DrawHotTabBack2010 branch
                // on the result.
                return (Ribbon != null && VisualStyle == VisualStyle.Office2010 && Ribbon.IsFrameOnGlass() && Ribbon.IsCompositionEnabled);
            }
        }
        #endregion
        #region overrides
        /// <summary>
        /// Paint uses this value to decide whether to draw the selected background, so it is
        /// narrower than tab.Selected.
        /// </summary>
        public override bool Selected
        {
            get
            {
                if (tab != null && tab.Ribbon != null)
                {
                    // With no visible tabs in the ribbon, no header is shown as selected.
                    if (tab.Ribbon.HasNoVisibleTabs())
                    {
                        return false;
                    }

                    // A minimized ribbon reports its tab as unselected unless tab.Ribbon.G()
                    // returns true; a tab with no ribbon also falls through to false.
                    if (!tab.Ribbon.Minimized || tab.Ribbon.G())
                    {
                        return tab.Selected;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// keyTip must not be null, since its Length is read first.
        /// </summary>
        public override Point GetKeyTipLocation(Graphics g,
            RibbonTextRenderer textRenderer,
            Font font,
            string keyTip)
        {
            // Every single-character key tip is measured as one space, so all of them get the same
            // width and position for a given font.
            if (keyTip.Length == 1)
            {
                keyTip = " ";
            }

            // x centers the measured width horizontally in areaBounds. y is the top of a
            // font-height line centered vertically, plus one more font height. Example: area (100,
            // 0, 60, 24), measured width 8 and font height 14 give x = 100 + 26 = 126 and y = 0 +
            // 5 + 14 = 19.
            int width = (int)textRenderer.MeasureText(g, keyTip, font, 0, 0).Width;
            int x = areaBounds.X + (areaBounds.Width - width) / 2;
            int y = areaBounds.Y + (areaBounds.Height - font.Height) / 2 + font.Height;

            return new Point(x, y);
        }
        /// <summary>
        /// Must run before ComputeLayout and Paint, because it sets drawsImage, which both read. It
        /// dereferences tab without a check. Example: text measuring 40.6 gives 40 + 1 = 41; with a
        /// 16-pixel small image add 16 + 4 to get 61; the fixed 13 makes 74.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g,
            RibbonTextRenderer textRender, Font font)
        {
            // drawsImage depends on whether RibbonUtilities.PreviewAvailable finds an icon, image,
            // or image-list entry for the tab.
            drawsImage = RibbonUtilities.PreviewAvailable(tab.Icon, tab.Image, Owner.GetImageList(this.Command), tab.ImageIndex, tab.ImageKey);
            Width = ((int)textRender.MeasureText(g, tab.Text, tab.ForegroundStyle, font, 0, 0).Width) + 1;
            if (drawsImage)
            {
                // The 4-pixel gap matches the tabTextOffset that ComputeLayout adds after the
                // image.
                Width += Owner.SmallImageSize.Width + 4;
            }
            Width += 13;

            #region Recalculate width for contextual headers
            // Only a contextual tab that is the sole visible tab in its group is widened. A
            // temporary ContextualTabGroupItem measures the group header, and its width becomes a
            // floor for this tab.
            if (tab.ParentCommandContainer is RibbonContextualTab)
            {
                RibbonContextualTab ct = tab.ParentCommandContainer as RibbonContextualTab;

                if (ct.VisibleTabCount == 1)
                {
                    ContextualTabGroupItem headerItem = new ContextualTabGroupItem(
                        tab.ParentCommandContainer as RibbonContextualTab,
                        Owner);

                    headerItem.CalculateFullItemWidth(g, textRender, font);

                    int headerItemWidth = headerItem.Width;

                    if (headerItemWidth > Width)
                    {
                        minimumWidth = headerItemWidth;
                        // Example: header 90 against tab 74 sets both Width and minimumWidth to
                        // 90.
                        Width = headerItemWidth;
                    }
                    else
                    {
                        // The tab is already wide enough, so Width stays as measured. The header
                        // width is still kept as a floor for ComputeLayout.
                        minimumWidth = headerItemWidth;
                    }
                }
            }
            #endregion

            // spacingWidth is cleared on every measure. It is public, so it can be set between
            // measuring and ComputeLayout, which adds it to the text cap and the tab width.
            spacingWidth = 0;

            // Passes the final measured width to the base class.
            base.AssignItemWidth(Width);
        }
        // Moves the tab header, with its image and text, to x (the tab row scrolling its tabs).
        internal void MoveHeaderTo(int x)
        {
            // dx comes from the current X, so a repeated call with the same x moves nothing.
            // imageArea is left alone when empty, because offsetting Rectangle.Empty would give a
            // zero-size rectangle at a non-zero X that IsEmpty no longer reports as empty.
            int dx = x - areaBounds.X;
            areaBounds.Offset(dx, 0);
            if (!imageArea.IsEmpty)
            {
                imageArea.Offset(dx, 0);
            }
            textAreaBounds.Offset(dx, 0);
        }

        /// <summary>
        /// Uses drawsImage and minimumWidth from CalculateFullItemWidth. Example: left 10, width
        /// 74, spacingWidth 0, 16-pixel image, text 41 gives extraWidth 82 and text at x 30 with
        /// width 41. localWidth is then 71 + 8 − 10 = 69, which is under 74, so areaBounds is 69
        /// wide before centering.
        /// </summary>
        public override void ComputeLayout(Graphics g,
            RibbonTextRenderer textRenderer,
            int left, int top, int width, int itemHeight)
        {
            int tabTextOffset = 0;

            if (drawsImage)
            {
                // The image sits at the left edge of the tab and is centered vertically in
                // itemHeight.
                imageArea = new Rectangle(
                           left,
                           top + (itemHeight - Owner.SmallImageSize.Height) / 2,
                           Owner.SmallImageSize.Width,
                           Owner.SmallImageSize.Height);

                tabTextOffset += Owner.SmallImageSize.Width + 4;
            }
            else
            {
                // Rectangle.Empty keeps MoveHeaderTo from shifting a stale image area.
                imageArea = Rectangle.Empty;
            }

            // The text width is capped at the granted width plus spacing plus 8 pixels of padding,
            // so long text is clipped rather than widening the tab without limit.
            int extraWidth = width + spacingWidth + 8;//For left and right padding

            // Measured with Owner.Font, whereas CalculateFullItemWidth measures with its font
            // argument.
            int desiredWidth = ((int)textRenderer.MeasureText(g, tab.Text, tab.ForegroundStyle, Owner.Font, 0, 0).Width) + 1;

            if (desiredWidth > extraWidth)
            {
                textAreaBounds = new Rectangle(left + tabTextOffset, top, extraWidth, itemHeight);
            }
            else
            {
                textAreaBounds = new Rectangle(left + tabTextOffset, top, desiredWidth, itemHeight);
            }

            // The width runs from left to the text's right edge, plus 8 pixels of padding and the
            // extra spacing.
            int localWidth = textAreaBounds.Right + 8 + spacingWidth - left;

            //Snap to width, if the width is greater than the desired width
            if (width > 0 && localWidth > width + spacingWidth)
            {
                // Only reached for a positive width. A width of 0 or less keeps the
                // content-derived width.
                localWidth = width;
            }

            // The floor is applied after the snap, so a contextual header width wins over the
            // granted width. For example, minimumWidth 90 and width 74 give 90.
            if (localWidth < minimumWidth)
            {
                localWidth = minimumWidth;
            }

            areaBounds = new Rectangle(left, top, localWidth, itemHeight);

            // Re-centers the image and text inside the final areaBounds; only their X and Width
            // change, never Y.
            ComputeImageAndTextBounds();
        }
        /// <summary>
        /// Centers the content in areaBounds with a 2-pixel bias, never closer than 2 pixels to the
        /// left edge, then trims the text width to fit. Example with an image: tab 69, image 16,
        /// text 41 gives (69 − 16 − 41) / 2 + 2 = 8, and 41 + 16 + 4 = 61 fits. Example without an
        /// image: tab 30, text 41 gives −11 / 2 + 2 = −3, clamped to 2, and the text width is cut
        /// to 26.
        /// </summary>
        internal void ComputeImageAndTextBounds()
        {
            int tabWidth = areaBounds.Width;
            int textWidth = textAreaBounds.Width;

            if (drawsImage)
            {
                int tabIconX = (tabWidth - imageArea.Width - textWidth) / 2 + 2;
                if (tabIconX < 2)
                {
                    tabIconX = 2;
                }

                tabIconX = tabIconX + areaBounds.X;

                imageArea.X = tabIconX;
                // Text starts 2 pixels after the image, while the width check below reserves 4
                // pixels beside the image.
                textAreaBounds.X = imageArea.Right + 2;

                if ((textWidth + imageArea.Width + 4) > tabWidth)
                {
                    textAreaBounds.Width = tabWidth - imageArea.Width - 4;
                }
            }
            else
            {
                int tabTextX = (tabWidth - textWidth) / 2 + 2;
                if (tabTextX < 2)
                {
                    tabTextX = 2;
                }

                tabTextX = tabTextX + areaBounds.X;

                textAreaBounds.X = tabTextX;

                if (textWidth > tabWidth - 4)
                {
                    textAreaBounds.Width = tabWidth - 4;
                }
            }
        }

        public override void Invalidate()
        {
            // On glass the repaint request goes to the ribbon through InvalidateTitleBar(true),
            // and the item's own invalidation is skipped.
            if (RendersOnGlass)
            {
                Ribbon.InvalidateTitleBar(true);
                return;
            }
            base.Invalidate();
        }
        /// <summary>
        /// Selected and Hot backgrounds exclude each other. The Active background is drawn after
        /// either, so it paints on top. The image and text come last. foreColor is a local copy, so
        /// overriding it affects only this call.
        /// </summary>
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer,
            RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRect)
        {
            if (Selected)
            {
                // A selected contextual tab under VisualStyle.Office2007 is tinted with its
                // group's BackColor. The color stays Color.Empty when the parent is not a
                // RibbonContextualTab.
                if (contextualTab && VisualStyle == VisualStyle.Office2007)
                {
                    Color cntxBackColor = Color.Empty;
                    if (tab.ParentCommandContainer is RibbonContextualTab)
                    {
                        cntxBackColor = ((RibbonContextualTab)tab.ParentCommandContainer).BackColor;
                    }
                    DrawTabBack2007(g, areaBounds, cntxBackColor, colorScheme.D);
                }
                else if (VisualStyle == VisualStyle.Office2007)
                {
                    DrawSelectedTabBack2007(g, colorScheme);
                }
                else
                {
                    DrawSelectedTabBack(g, colorScheme);
                }
            }
            else if (Hot)
            {
                // Non-contextual tabs, and any tab in VisualStyle.Office2010, take the standard
                // hot look. Contextual tabs in other styles use the group's BackColor as the base
                // color instead.
                if (!contextualTab ||
                   VisualStyle == VisualStyle.Office2010)
                {
                    if (VisualStyle == VisualStyle.Office2007)
                    {
                        // The dark-scheme check picks between DrawHotTabBack and
                        // DrawHotTabBackOffice2007; both receive the same color arguments.
                        if (tab.Ribbon.IsDarkScheme())
                        {
                            DrawHotTabBack(g, areaBounds, colorScheme.E, colorScheme.B, colorScheme.C);
                        }
                        else
                        {
                            DrawHotTabBackOffice2007(g, areaBounds, colorScheme.E, colorScheme.B, colorScheme.C);
                        }
                    }
                    else
                    {
                        if (RendersOnGlass && Owner.Ribbon != null && Owner.Ribbon.IsDarkScheme())
                        {
                            // Hot text on glass under a dark scheme is drawn in white for this
                            // paint only.
                            foreColor = Color.White;
                        }
                        DrawHotTabBack2010(g, areaBounds, colorScheme);
                    }
                }
                else
                {
                    Color cntxBackColor = Color.Empty;
                    if (tab.ParentCommandContainer is RibbonContextualTab)
                    {
                        cntxBackColor = ((RibbonContextualTab)tab.ParentCommandContainer).BackColor;
                    }

                    if (tab.Ribbon.IsDarkScheme())
                    {
                        // Same choice of routine as the non-contextual case, but with the group
                        // color and colorScheme.D in place of colorScheme.E and C.
                        DrawHotTabBack(g, areaBounds, cntxBackColor, colorScheme.B, colorScheme.D);
                    }
                    else
                    {
                        DrawHotTabBackOffice2007(g, areaBounds, cntxBackColor, colorScheme.B, colorScheme.D);
                    }
                }
            }

            // The Active overlay is independent of the Selected and Hot branches above and can
            // stack on either.
            if (Active)
            {
                if (VisualStyle == VisualStyle.Office2007)
                {
                    DrawTabBack2007(g, areaBounds, colorScheme.E, colorScheme.D);
                }
                else
                {
                    DrawActiveTabBack(g, colorScheme);
                }
            }

            if (drawsImage)
            {
                // Draws into the imageArea computed by ComputeLayout, dimmed or not according to
                // tab.CommandEnabled.
                RibbonUtilities.DrawButtonImage(g, tab.Icon, tab.Image, tab.ImageIndex,
                    tab.ImageKey, Owner.GetImageList(this.Command), imageArea,
                    tab.CommandEnabled, false, colorScheme);
            }

            if (RendersOnGlass)
            {
                // On glass the text font comes from the tab's ForegroundStyle. Off glass the
                // supplied font is passed straight to the renderer.
                Font f = tab.ForegroundStyle.GetFont(font);
                if (RibbonUtilities.IsFontSafe(f))
                {
                    RibbonTextRenderer renderer = new RibbonTextRenderer(false);
                    // Both Graphics settings are saved first and restored afterwards in reverse
                    // order, because g belongs to the caller's paint pass.
                    TextRenderingHint hint = g.TextRenderingHint;
                    SmoothingMode mode = g.SmoothingMode;
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    renderer.DrawText(g, tab.Text, textAreaBounds, tab.ForegroundStyle, f, foreColor, colorScheme.en, tab.CommandEnabled);
                    renderer.ResetFormat();
                    g.SmoothingMode = mode;
                    g.TextRenderingHint = hint;
                }
                else
                {
                    // When RibbonUtilities.IsFontSafe rejects the font, the text is drawn through
                    // RibbonUtilities.DrawTextPath instead of a renderer.
                    RibbonUtilities.DrawTextPath(g, tab.Text, textAreaBounds, f, foreColor, colorScheme.en,
                    tab.CommandEnabled, tab.ForegroundStyle);
                }
            }
            else
            {
                textRenderer.DrawText(g, tab.Text, textAreaBounds, tab.ForegroundStyle, font, foreColor, colorScheme.en,
                    tab.CommandEnabled);
            }
        }
        #endregion
        #region private methods
        /// <summary>
        /// Fills the inside, draws flared bottom corners and a rounded top outline, adds inner edge
        /// shading, then either glow layers when Hot or soft outer right edges otherwise. Example
        /// for areaBounds (0, 0, 60, 24): r is (0, 0, 60, 25) and innerR is (1, 0, 58, 25), because
        /// the inset's top shift is undone by Y − 1.
        /// </summary>
        private void DrawSelectedTabBack2007(Graphics g, RibbonColors colorScheme)
        {
            SmoothingMode oldMode = g.SmoothingMode;

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Rectangle r = areaBounds;
            r.Height += 1;
            Rectangle innerR = r;
            innerR.Inflate(-1, -1);
            innerR.Height += 2;
            innerR.Y -= 1;

            if (Selected)
            {
                // LinearGradientBrush cannot be built on an empty rectangle, hence the size check.
                if (innerR.Height > 0 && innerR.Width > 0)
                {
                    using (Brush brush = new LinearGradientBrush(innerR, colorScheme.ao,
                            colorScheme.ap, LinearGradientMode.ForwardDiagonal))
                    {
                        g.FillRectangle(brush, innerR);
                    }
                }
            }

            // One pen variable is reused and reassigned for each drawing stage below.
            Pen pen = null;

            //Colors
            Color cornerColor = colorScheme.C;
            Color borderColor2007Light;
            Color borderColor2007Mid;
            Color borderColor2007Dark;

            // Color.Empty here tells the steps at the borderColor2007Dark and borderColor2007Mid
            // checks below to skip the inner edge lines when hot.
            if (Hot)
            {
                borderColor2007Light = colorScheme.cK;
                borderColor2007Mid = Color.Empty;
                borderColor2007Dark = Color.Empty;
            }
            else
            {
                borderColor2007Light = colorScheme.C;
                borderColor2007Dark = Color.FromArgb(255, colorScheme.dq);
                borderColor2007Mid = Color.FromArgb(128, colorScheme.dq);
            }

            // draw bottom corners
            pen = new Pen(cornerColor);
            // bottom left
            g.DrawArc(pen, r.X - 5, r.Bottom - 7, 6, 6, 90, -90);

            // bottom right
            g.DrawArc(pen, r.Right - 1, r.Bottom - 7, 6, 6, 180, -90);
            pen.Dispose();

            // draw top half
            pen = new Pen(borderColor2007Light);

            g.DrawArc(pen, r.X + 1, r.Y, 6, 6, -180, 90);
            g.DrawLine(pen, r.X + 3, r.Y, r.Right - 3, r.Y);
            g.DrawArc(pen, r.Right - 7, r.Y, 6, 6, -90, 90);
            g.DrawLine(pen, r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 3);
            g.DrawLine(pen, r.X + 1, r.Bottom - 3, r.X + 1, r.Y + 2);
            pen.Dispose();

            // The inner edge lines are drawn one pixel inside the outline.
            r.Inflate(-1, -1);

            if (!borderColor2007Dark.IsEmpty)
            {
                // The brush rectangle extends Width / 4 above and below r. The blend keeps the
                // color transparent for the first quarter of that span, reaches full color at the
                // middle and eases to half at the end.
                using (LinearGradientBrush brush3 = new LinearGradientBrush(
                           Rectangle.Inflate(r, 0, r.Width / 4), Color.Transparent, borderColor2007Dark, LinearGradientMode.Vertical))
                {
                    Blend blend3 = new Blend();
                    blend3.Factors = new float[] { 0F, 0F, 1F, .5F };
                    blend3.Positions = new float[] { 0F, .25F, .5F, 1F };
                    brush3.Blend = blend3;
                    pen = new Pen(brush3);

                    g.DrawLine(pen, r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 2);
                    g.DrawLine(pen, r.Right - 1, r.Bottom - 2, r.Right, r.Bottom - 1);
                }

                pen.Dispose();
            }

            if (!borderColor2007Mid.IsEmpty)
            {
                pen = new Pen(borderColor2007Mid);

                g.DrawLine(pen, r.X + 1, r.Y + 2, r.X + 1, r.Bottom - 2);
                g.DrawLine(pen, r.X + 1, r.Bottom - 2, r.X, r.Bottom - 1);

                pen.Dispose();
            }

            if (Hot)
            {
                // Hot glow uses colorScheme.cL. Side lines fade from alpha 64 to 255, the top line
                // is at 127, and one-pixel inner bands are at 80.
                r = areaBounds;
                Color glowColor = colorScheme.cL;

                Brush glowBrush = new LinearGradientBrush(r, Color.FromArgb(64, glowColor),
                    Color.FromArgb(255, glowColor), LinearGradientMode.Vertical);
                pen = new Pen(glowBrush);
                g.DrawLine(pen, r.X + 1, r.Y + 2, r.X + 1, r.Bottom - 1);
                g.DrawLine(pen, r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 1);
                glowBrush.Dispose();
                pen.Dispose();

                pen = new Pen(Color.FromArgb(127, glowColor));
                g.DrawLine(pen, r.X + 4, r.Y, r.Right - 4, r.Y);
                pen.Dispose();

                glowBrush = new SolidBrush(Color.FromArgb(80, glowColor));
                // Smoothing is turned off so the one-pixel fills land on whole pixels. It stays
                // off until the saved mode is restored at the end.
                g.SmoothingMode = SmoothingMode.None;
                g.FillRectangle(glowBrush, r.X + 3, r.Y + 1, r.Width - 5, 2);
                g.FillRectangle(glowBrush, r.X + 2, r.Y + 2, 1, r.Height - 2);
                g.FillRectangle(glowBrush, r.Right - 2, r.Y + 2, 1, r.Height - 2);
                glowBrush.Dispose();

                // Four gradient lines just outside both edges blend the hot tab into its
                // surroundings; they are built from borderColor2007Light, which is colorScheme.cK
                // when hot.
                DrawGradientLine(g, areaBounds.Right, areaBounds.Y + 3, areaBounds.Bottom - 2,
                    Color.FromArgb(120, borderColor2007Light), Color.FromArgb(150, borderColor2007Light));
                DrawGradientLine(g, areaBounds.Right + 1, areaBounds.Y + 5, areaBounds.Bottom - 1,
                    Color.FromArgb(50, borderColor2007Light), Color.FromArgb(100, borderColor2007Light));
                DrawGradientLine(g, areaBounds.X, areaBounds.Y + 3, areaBounds.Bottom - 2,
                    Color.FromArgb(50, borderColor2007Light), Color.FromArgb(100, borderColor2007Light));
                DrawGradientLine(g, areaBounds.X - 1, areaBounds.Y + 5, areaBounds.Bottom - 1,
                    Color.FromArgb(50, borderColor2007Light), Color.FromArgb(100, borderColor2007Light));

                // Two-pixel bell-shaped glow strips at Right and at X − 1 share one brush, whose
                // gradient follows the first rectangle.
                r = new Rectangle(areaBounds.Right, areaBounds.Y + 4, 2, areaBounds.Height - 5);
                LinearGradientBrush sideBrush = new LinearGradientBrush(r, Color.FromArgb(60, glowColor),
                    Color.FromArgb(140, glowColor), LinearGradientMode.Vertical);
                sideBrush.SetSigmaBellShape(0.5f);
                g.FillRectangle(sideBrush, r);
                r = new Rectangle(areaBounds.X - 1, r.Y, r.Width, r.Height);
                g.FillRectangle(sideBrush, r);
                sideBrush.Dispose();
            }
            else
            {
                // Without hot state, only the two outer lines on the right side are drawn.
                g.SmoothingMode = SmoothingMode.None;
                DrawGradientLine(g, areaBounds.Right, areaBounds.Y + 3, areaBounds.Bottom - 2,
                    Color.FromArgb(80, borderColor2007Light), Color.FromArgb(110, borderColor2007Light));
                DrawGradientLine(g, areaBounds.Right + 1, areaBounds.Y + 5, areaBounds.Bottom - 1,
                    Color.FromArgb(30, borderColor2007Light), Color.FromArgb(80, borderColor2007Light));
            }

            pen.Dispose();

            g.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Draws the active overlay in three passes: a blended fill inside a chamfered outline, a
        /// rounded border with outward bottom arcs, and an inner glass border one pixel further in.
        /// For a contextual tab the parent must be a RibbonContextualTab, because it is cast
        /// directly.
        /// </summary>
        private void DrawActiveTabBack(Graphics graphics, RibbonColors colorScheme)
        {
            SmoothingMode oldMode = graphics.SmoothingMode;
            Rectangle rect = areaBounds;
            rect.Height += 1;
            // For areaBounds height H, rect2 becomes (X + 1, Y − 1, W − 2, H + 3) and rect ends at
            // height H + 2 for the fill path.
            Rectangle rect2 = rect;
            rect2.Inflate(-1, 0);
            rect2.Height += 2;
            rect2.Y--;
            GraphicsPath myPath = new GraphicsPath();
            rect.Height += 1;
            myPath.AddLine(rect.X + 2, rect.Y, rect.Right - 2, rect.Y);
            myPath.AddLine(rect.Right - 2, rect.Y, rect.Right - 1, rect.Y + 1);
            myPath.AddLine(rect.Right - 1, rect.Y + 1, rect.Right - 1, rect.Bottom - 1);
            myPath.AddLine(rect.Right - 1, rect.Bottom - 1, rect.X, rect.Bottom - 1);
            myPath.AddLine(rect.X + 1, rect.Bottom - 1, rect.X + 1, rect.Y + 1);
            myPath.AddLine(rect.X + 1, rect.Y + 1, rect.X + 2, rect.Y);
            Color cntxBackColor = Color.Empty;
            if (contextualTab)
            {
                cntxBackColor = ((RibbonContextualTab)tab.ParentCommandContainer).BackColor;
            }
            if (rect2.Height > 0 && rect2.Width > 0)
            {
                Color backColor = colorScheme.aM;
                if (contextualTab)
                {
                    // Contextual tabs replace colorScheme.aM with the group color blended halfway
                    // toward white at alpha 120.
                    backColor = Color.FromArgb(120, RibbonUtilities.BlendColors(cntxBackColor, Color.White, 0.5f));
                }
                using (LinearGradientBrush innerBrush = new LinearGradientBrush(rect2, backColor, colorScheme.ap, LinearGradientMode.Vertical))
                {
                    Blend blend = new Blend(4);
                    blend.Positions = new float[] { 0, 0.33f, 0.5f, 1.0f };
                    blend.Factors = new float[] { 0.0f, 0.1f, 0.5f, 1.0f };
                    innerBrush.Blend = blend;
                    graphics.FillPath(innerBrush, myPath);
                    // An extra one-pixel row at rect.Bottom − 2, one pixel wider than rect, is
                    // filled with the same brush.
                    graphics.FillRectangle(innerBrush, rect.X, rect.Bottom - 2, rect.Width + 1, 1);
                }
                if (contextualTab)
                {
                    RibbonFormPainter.a(graphics, rect, RibbonUtilities.BlendColors(Color.White, cntxBackColor, 0.85f));
                }
            }
            myPath.Dispose();

            // rect is brought back to the areaBounds height for the border path, whose bottom arcs
            // start outside both sides.
            rect.Height -= 2;
            myPath = new GraphicsPath();
            myPath.AddArc(rect.X - 4, rect.Bottom - 4, 4, 4, 90, -90);
            myPath.AddLine(rect.X, rect.Bottom - 3, rect.X, rect.Y + 2);
            myPath.AddArc(rect.X, rect.Y, 4, 4, -180, 90);
            myPath.AddLine(rect.X + 3, rect.Y, rect.Right - 3, rect.Y);
            myPath.AddArc(rect.Right - 5, rect.Y, 4, 4, -90, 90);
            myPath.AddLine(rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3);
            myPath.AddArc(rect.Right - 1, rect.Bottom - 4, 4, 4, 180, -90);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Color penColor = Color.FromArgb(223, 159, 2);
            if (contextualTab)
            {
                penColor = RibbonUtilities.BlendColors(Color.White, cntxBackColor, 0.3f);
                using (Pen pen = new Pen(penColor))
                {
                    graphics.DrawPath(pen, myPath);
                }
            }
            else
            {
                // The non-contextual border fades from a fixed RGB color to
                // Ribbon.GetHotTabBorderFootColor() over a rectangle one pixel larger on every
                // side.
                Brush borderBrush = new LinearGradientBrush(Rectangle.Inflate(rect, 1, 1), penColor, Ribbon.GetHotTabBorderFootColor(), LinearGradientMode.Vertical);
                using (Pen pen = new Pen(borderBrush))
                {
                    graphics.DrawPath(pen, myPath);
                }

                borderBrush.Dispose();
            }

            myPath.Dispose();
            // The inner glass border path uses the same shape, inset by one pixel.
            rect.Inflate(-1, -1);
            myPath = new GraphicsPath();
            myPath.AddArc(rect.X - 4, rect.Bottom - 3, 4, 4, 90, -90);
            myPath.AddLine(rect.X, rect.Bottom - 3, rect.X, rect.Y + 2);
            myPath.AddArc(rect.X, rect.Y, 4, 4, -180, 90);
            myPath.AddLine(rect.X + 3, rect.Y, rect.Right - 3, rect.Y);
            myPath.AddArc(rect.Right - 5, rect.Y, 4, 4, -90, 90);
            myPath.AddLine(rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3);
            myPath.AddArc(rect.Right - 1, rect.Bottom - 3, 4, 4, 180, -90);

            {
                Rectangle rectangle = rect;
                rectangle.Y -= 1;
                rectangle.Height += 1;
                // The glass color fades to alpha 60 toward the bottom.
                Color strongGlassColor = !contextualTab ? colorScheme.aM : RibbonUtilities.BlendColors(cntxBackColor, Color.White, 0.4F);
                using (Brush brush = new LinearGradientBrush(rectangle, strongGlassColor, Color.FromArgb(60, strongGlassColor), LinearGradientMode.Vertical))
                {
                    using (Pen pen = new Pen(brush))
                    {
                        graphics.DrawPath(pen, myPath);
                    }
                }

                myPath.Dispose();

                graphics.SmoothingMode = oldMode;
            }
        }

        /// <summary>
        /// Selected background for styles other than VisualStyle.Office2007. It fills a chamfered
        /// shape, draws a rounded border with outward bottom arcs and, for contextual tabs, adds a
        /// tinted top glow and a white inner border. For areaBounds height H, rect2 is (X + 1, Y, W
        /// − 2, H + 1).
        /// </summary>
        private void DrawSelectedTabBack(Graphics g, RibbonColors colorScheme)
        {
            SmoothingMode oldMode = g.SmoothingMode;
            Rectangle rect = areaBounds;
            rect.Height += 1;
            Rectangle rect2 = rect;
            rect2.Inflate(-1, -1);
            rect2.Height += 2;
            rect2.Y--;
            GraphicsPath myPath = new GraphicsPath();
            rect.Height += 1;
            myPath.AddLine(rect.X + 2, rect.Y, rect.Right - 2, rect.Y);
            myPath.AddLine(rect.Right - 2, rect.Y, rect.Right - 1, rect.Y + 1);
            myPath.AddLine(rect.Right - 1, rect.Y + 1, rect.Right - 1, rect.Bottom - 1);
            myPath.AddLine(rect.Right - 1, rect.Bottom - 1, rect.X, rect.Bottom - 1);
            myPath.AddLine(rect.X + 1, rect.Bottom - 1, rect.X + 1, rect.Y + 1);
            myPath.AddLine(rect.X + 1, rect.Y + 1, rect.X + 2, rect.Y);
            Color cntxBackColor = Color.Empty;
            if (contextualTab)
            {
                cntxBackColor = ((RibbonContextualTab)tab.ParentCommandContainer).BackColor;
            }
            if (rect2.Height > 0 && rect2.Width > 0)
            {
                Color color = colorScheme.ao;
                if (contextualTab)
                {
                    // The contextual glow rectangle extends Ribbon.bgq − 5 pixels above the tab (0
                    // with no ribbon) and reaches halfway down. If it has no area the method
                    // returns before changing the smoothing mode or drawing anything.
                    int num = (Ribbon != null) ? Ribbon.bgq - 5 : 0;
                    Rectangle r2 = new Rectangle(rect.X + 1, rect.Y - num, rect.Width - 2, rect.Height / 2 + num);
                    if (r2.Width <= 0 || r2.Height <= 0)
                    {
                        return;
                    }

                    LinearGradientBrush linearGradientBrush = new LinearGradientBrush(r2, Color.FromArgb(192, RibbonUtilities.GetGrayColor(cntxBackColor, 0.8f)), Color.Transparent, LinearGradientMode.Vertical);
                    // r2 sets only the gradient's extent; the fill covers rect2, so below r2 the
                    // brush continues at its end color, which is transparent.
                    g.FillRectangle(linearGradientBrush, rect2);
                    linearGradientBrush.Dispose();
                    // On contextual tabs the colorScheme.ao base is lowered to alpha 100 so the
                    // glow underneath shows through.
                    color = Color.FromArgb(100, color);
                }

                using (LinearGradientBrush innerBrush = new LinearGradientBrush(rect2, color, colorScheme.ap, LinearGradientMode.Vertical))
                {
                    if (contextualTab)
                    {
                        Blend blend = new Blend(4);
                        blend.Positions = new float[4] { 0f, 0.25f, 0.5f, 1f };
                        blend.Factors = new float[4] { 0f, 0.5f, 1f, 1f };
                        innerBrush.Blend = blend;
                    }

                    g.FillPath(innerBrush, myPath);
                    g.FillRectangle(innerBrush, rect.X, rect.Bottom - 2, rect.Width + 1, 1);
                }

                if (contextualTab)
                {
                    RibbonFormPainter.a(g, rect, RibbonUtilities.BlendColors(Color.White, cntxBackColor, 0.85f));
                }

            }

            myPath.Dispose();
            rect.Height -= 2;
            myPath = new GraphicsPath();
            myPath.AddArc(rect.X - 4, rect.Bottom - 4, 4, 4, 90, -90);
            myPath.AddLine(rect.X, rect.Bottom - 3, rect.X, rect.Y + 2);
            myPath.AddArc(rect.X, rect.Y, 4, 4, -180, 90);
            myPath.AddLine(rect.X + 3, rect.Y, rect.Right - 3, rect.Y);
            myPath.AddArc(rect.Right - 5, rect.Y, 4, 4, -90, 90);
            myPath.AddLine(rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3);
            myPath.AddArc(rect.Right - 1, rect.Bottom - 4, 4, 4, 180, -90);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Color borderColor = colorScheme.C;
            if (contextualTab)
            {
                // The contextual border takes colorScheme.C blended with the group color at 0.1,
                // then with white at 0.6.
                borderColor = RibbonUtilities.BlendColors(borderColor, cntxBackColor, 0.1f);
                borderColor = RibbonUtilities.BlendColors(borderColor, Color.White, 0.6f);
            }

            Pen pen = new Pen(borderColor);
            g.DrawPath(pen, myPath);
            pen.Dispose();
            myPath.Dispose();

            // Contextual tabs get a second path one pixel inside, with its bottom arcs raised to
            // Bottom − 5, stroked white fading from alpha 200 to transparent.
            if (contextualTab)
            {
                rect.Inflate(-1, -1);
                myPath = new GraphicsPath();
                myPath.AddArc(rect.X - 4, rect.Bottom - 5, 4, 4, 90, -90);
                myPath.AddLine(rect.X, rect.Bottom - 3, rect.X, rect.Y + 2);
                myPath.AddArc(rect.X, rect.Y, 4, 4, -180, 90);
                myPath.AddLine(rect.X + 3, rect.Y, rect.Right - 3, rect.Y);
                myPath.AddArc(rect.Right - 5, rect.Y, 4, 4, -90, 90);
                myPath.AddLine(rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3);
                myPath.AddArc(rect.Right - 1, rect.Bottom - 5, 4, 4, 180, -90);

                Rectangle rect3 = rect;
                rect3.Y--;
                rect3.Height++;
                using (Brush brush = new LinearGradientBrush(rect3, Color.FromArgb(200, Color.White), Color.Transparent, LinearGradientMode.Vertical))
                {
                    pen = new Pen(brush);
                    g.DrawPath(pen, myPath);
                    pen.Dispose();
                }
                myPath.Dispose();
            }

            g.SmoothingMode = oldMode;
        }

        /// <summary>
        /// The brush rectangle starts one pixel above top and is two pixels taller than the line,
        /// so the gradient spans slightly beyond both ends. Example: top 3 and bottom 22 give a
        /// brush rectangle at Y 2 with height 21. If bottom is below top − 1 the height is 0 or
        /// less and nothing is drawn, because LinearGradientBrush rejects empty rectangles.
        /// </summary>
        private void DrawGradientLine(Graphics g, int x, int top, int bottom, Color startColor, Color endColor)
        {
            Rectangle lineRect = new Rectangle(x, top - 1, 1, bottom - top + 2);
            if (lineRect.Width <= 0 || lineRect.Height <= 0)
            {
                return;
            }

            LinearGradientBrush brush = new LinearGradientBrush(lineRect, startColor, endColor, LinearGradientMode.Vertical);
            Pen pen = new Pen(brush);
            g.DrawLine(pen, x, top, x, bottom);
            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Hot background for VisualStyle.Office2010. Example for rect (X, Y, W, H): r ends as (X +
        /// 2, Y + 1, W − 4, H − 1). On glass a contextual tab gets no fill, only the border and
        /// highlight lines.
        /// </summary>
        private void DrawHotTabBack2010(Graphics g, Rectangle rect, RibbonColors colorScheme)
        {
            Rectangle r = rect;
            r.Inflate(-2, -2);
            r.Height += 2;
            r.Y -= 1;
            r.Height += 1;

            Color cntxBackColor = Color.Empty;
            if (contextualTab)
            {
                cntxBackColor = ((RibbonContextualTab)tab.ParentCommandContainer).BackColor;
            }

            Color highlightColor = Color.FromArgb(204, Color.White);

            if (!RendersOnGlass)
            {
                Color topColor = colorScheme.E;
                Color bottomColor = colorScheme.cL;
                Blend blend;
                if (contextualTab)
                {
                    topColor = Color.FromArgb(190, RibbonUtilities.BlendColors(Color.White, cntxBackColor, 0.8f));
                    blend = new Blend(4);
                    blend.Positions = new float[] { 0f, 0.33f, 0.4f, 1f };
                    blend.Factors = new float[] { 0f, 0.6f, 0.8f, 1f };
                }
                else
                {
                    blend = new Blend(3);
                    blend.Positions = new float[] { 0f, 0.33f, 1f };
                    blend.Factors = new float[] { 0f, 1f, 1f };
                }

                // The brush is created before r moves down one pixel and shrinks by one, so the
                // gradient follows the unshifted rectangle.
                LinearGradientBrush backBrush = new LinearGradientBrush(r, topColor, bottomColor, LinearGradientMode.Vertical);
                r.Y += 1;
                r.Height -= 1;
                backBrush.Blend = blend;
                g.FillRectangle(backBrush, r);
                backBrush.Dispose();
            }
            else if (!contextualTab)
            {
                Color topColor;
                Color bottomColor;
                if (Ribbon.IsDarkScheme())
                {
                    highlightColor = Color.FromArgb(140, Color.White);
                    topColor = Color.FromArgb(75, Color.White);
                    bottomColor = colorScheme.cK;
                }
                else
                {
                    highlightColor = Color.FromArgb(220, Color.White);
                    topColor = Color.FromArgb(25, colorScheme.cK);
                    bottomColor = Color.FromArgb(150, Color.White);
                }

                Blend blend = new Blend(4);
                blend.Positions = new float[] { 0f, 0.33f, 0.4f, 1f };
                blend.Factors = new float[] { 0f, 0.5f, 0.66f, 1f };
                LinearGradientBrush backBrush = new LinearGradientBrush(r, topColor, bottomColor, LinearGradientMode.Vertical);
                r.Y += 1;
                r.Height -= 1;
                backBrush.Blend = blend;
                g.FillRectangle(backBrush, r);
                backBrush.Dispose();
            }

            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The contextual border uses colorScheme.cK blended with the group color at 0.3.
            Color borderColor = colorScheme.cK;
            if (contextualTab)
            {
                borderColor = RibbonUtilities.BlendColors(borderColor, cntxBackColor, 0.3f);
            }

            Pen borderPen = new Pen(borderColor);
            Pen highlightPen = new Pen(highlightColor);
            g.DrawArc(borderPen, rect.X, rect.Y, 4, 4, -180, 90);
            g.DrawArc(borderPen, rect.Right - 5, rect.Y, 4, 4, -90, 90);
            g.DrawArc(highlightPen, rect.X + 1, rect.Y + 1, 4, 4, -180, 90);
            g.DrawArc(highlightPen, rect.Right - 6, rect.Y + 1, 4, 4, -90, 90);
            // Only the corner arcs are antialiased. The caller's mode is restored before the
            // straight edges, and each edge has a highlight line one pixel inside it.
            g.SmoothingMode = oldMode;

            g.DrawLine(borderPen, rect.X + 2, rect.Y, rect.Right - 3, rect.Y);
            g.DrawLine(highlightPen, rect.X + 2, rect.Y + 1, rect.Right - 3, rect.Y + 1);
            g.DrawLine(borderPen, rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 1);
            g.DrawLine(highlightPen, rect.Right - 2, rect.Y + 2, rect.Right - 2, rect.Bottom - 1);
            g.DrawLine(borderPen, rect.X, rect.Bottom - 1, rect.X, rect.Y + 2);
            g.DrawLine(highlightPen, rect.X + 1, rect.Bottom - 1, rect.X + 1, rect.Y + 2);
            borderPen.Dispose();
            highlightPen.Dispose();
        }

        /// <summary>
        /// Layers, from bottom to top: a faint white-to-bg1 fill of the expanded tab shape, a
        /// rounded glow over the top half, a radial bg1 glow rising from below, and a gradient
        /// border in borderColor. The caller's smoothing mode is restored at the end.
        /// </summary>
        private void DrawHotTabBack(Graphics g,
            Rectangle rect, Color bg1, Color bg2, Color borderColor)
        {
            SmoothingMode oldMode = g.SmoothingMode;

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            GraphicsPath path = GetExpandedTabPath(rect);

            Brush brush = new LinearGradientBrush(Rectangle.Inflate(rect, 1, 1),
                                                               Color.FromArgb(48, Color.White),
                                                               Color.FromArgb(48, bg1),
                                                               LinearGradientMode.Vertical);
            g.FillPath(brush, path);
            brush.Dispose();

            Rectangle gr = rect;
            gr.Width -= 1;
            // For rect (0, 0, 60, 24) the top glow area is (0, 0, 59, 12); its two arcs have
            // diameter 12 and form a pill shape.
            gr.Height = gr.Height / 2;
            Brush brush2 = new LinearGradientBrush(
                Rectangle.Inflate(gr, 1, 1),
                Color.FromArgb(80, Color.White),
                Color.FromArgb(0, Color.White),
                LinearGradientMode.Vertical);

            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(gr.X, gr.Y, gr.Height, gr.Height, 90, 180);
            gp.AddLine(gr.X + gr.Height / 2, gr.Y, gr.Right - gr.Height / 2, gr.Y);
            gp.AddArc(gr.Right - gr.Height, gr.Y, gr.Height, gr.Height, 270, 180);
            gp.AddLine(gr.Right - gr.Height / 2, gr.Bottom - 1, gr.X + gr.Height / 2, gr.Bottom - 1);
            g.FillPath(brush2, gp);
            brush2.Dispose();
            gp.Dispose();

            // The glow ellipse is wider than the tab by Width / 8 on each side and starts a third
            // of the height above the bottom. Its height is two thirds of the tab's, so half of it
            // lies below the tab. For rect (0, 0, 60, 24) it is (−7, 16, 67, 16).
            gr = new Rectangle(
                rect.X - rect.Width / 8,
                rect.Bottom - rect.Height / 3,
                rect.Width + rect.Width / 4,
                2 * rect.Height / 3);

            GraphicsPath p2 = new GraphicsPath();
            p2.AddEllipse(gr);

            PathGradientBrush brush3 = new PathGradientBrush(p2);
            brush3.CenterPoint = new PointF(gr.X + gr.Width / 2, gr.Y + gr.Height / 2);
            brush3.CenterColor = Color.FromArgb(255, bg1);
            brush3.SurroundColors = new Color[] { Color.Transparent };
            Blend b = new Blend();
            b.Positions = new float[] { 0F, 0.5F, 1F };
            b.Factors = new float[] { 0, 0.4F, 1F };
            brush3.Blend = b;

            // The radial fill is clipped to rect by FillRectangle and drawn without smoothing;
            // antialiasing is switched back on for the border path.
            g.SmoothingMode = SmoothingMode.None;
            g.FillRectangle(brush3, rect);
            brush3.Dispose();
            p2.Dispose();
            g.SmoothingMode = SmoothingMode.AntiAlias;
            //highlight
            brush = new LinearGradientBrush(
                Rectangle.Inflate(rect, 1, 1),
                Color.FromArgb(64, borderColor),
                Color.FromArgb(128, borderColor),
                LinearGradientMode.Vertical);

            Pen pen = new Pen(brush);
            g.DrawPath(pen, path);
            pen.Dispose();
            brush.Dispose();
            path.Dispose();

            g.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Hot background used under VisualStyle.Office2007 when the scheme is not dark. It draws a
        /// gray-tinted bg1 fill inside a one-pixel inset path, then a radial bg2 glow centered at
        /// the top middle. After that come a bell-shaped white band, white glass lines on the sides
        /// and top, and a borderColor outline.
        /// </summary>
        private void DrawHotTabBackOffice2007(Graphics g, Rectangle rect,
            Color bg1, Color bg2, Color borderColor)
        {
            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            GraphicsPath path1 = GetExpandedTabPath(rect);

            Rectangle r = rect;
            Rectangle bottomR = new Rectangle(r.X + 1, r.Y + 1, r.Width - 2, r.Height - 1);
            GraphicsPath path2 = GetExpandedTabPath(bottomR);

            using (Brush bottomBrush = new LinearGradientBrush(
                r, Color.FromArgb(64, RibbonUtilities.GetGrayColor(bg1, 0.7f)),
                Color.FromArgb(160, RibbonUtilities.GetGrayColor(bg1, 0.6f)), LinearGradientMode.Vertical))
            { g.FillPath(bottomBrush, path2); }

            using (GraphicsPath path3 = new GraphicsPath())
            {
                // The ellipse is 8 pixels narrower than the tab and twice its height, centered on
                // the top edge, so only its lower half overlaps the tab.
                path3.AddEllipse(rect.X + 4, rect.Y - rect.Height,
                    rect.Width - 8, rect.Height * 2);

                using (PathGradientBrush pathBrush = new PathGradientBrush(path3))
                {
                    pathBrush.CenterColor = bg2;
                    pathBrush.SurroundColors = new Color[] { Color.FromArgb(0, bg2) };
                    pathBrush.CenterPoint = new PointF(rect.X + rect.Width / 2, rect.Y);
                    Blend b = new Blend();
                    b.Positions = new float[] { 0, 0.6F, 1 };
                    b.Factors = new float[] { 0, 0.75F, 1 };
                    pathBrush.Blend = b;
                    g.FillPath(pathBrush, path1);

                    pathBrush.Dispose();

                    // The glass band covers the middle half of the tab's height, brightest at its
                    // center because of the bell-shaped blend.
                    Rectangle r1 = new Rectangle(rect.X + 1, rect.Y + rect.Height / 4,
                        rect.Width - 2, rect.Height / 2);

                    using (LinearGradientBrush glass = new LinearGradientBrush(r1,
                                                                Color.Transparent,
                                                                Color.FromArgb(64, Color.White),
                        LinearGradientMode.Vertical))
                    {
                        glass.SetSigmaBellShape(0.5f);
                        g.FillRectangle(glass, r1);
                    }

                    using (LinearGradientBrush glassLeftLine = new LinearGradientBrush(
                               rect, Color.FromArgb(32, Color.White),
                               Color.FromArgb(192, Color.White),
                               LinearGradientMode.Vertical))
                    {
                        glassLeftLine.SetSigmaBellShape(0.5f);
                        Pen p = new Pen(glassLeftLine);

                        g.DrawLine(p, rect.X + 1, rect.Y + 2, rect.X + 1, rect.Bottom - 2);
                        g.DrawLine(p, rect.Right - 2, rect.Y + 2, rect.Right - 2, rect.Bottom - 2);
                        // The third vertical line at rect.Right lies one pixel outside the outline
                        // drawn by path1.
                        g.DrawLine(p, rect.Right, rect.Y + 2, rect.Right, rect.Bottom - 2);
                        p.Dispose();
                    }

                    using (LinearGradientBrush glassTopLine = new LinearGradientBrush(
                               rect, Color.FromArgb(96, Color.White),
                               Color.FromArgb(160, Color.White),
                               LinearGradientMode.Horizontal))
                    {
                        glassTopLine.SetSigmaBellShape(0.5f);
                        Pen p = new Pen(glassTopLine);

                        g.DrawLine(p, rect.X + 2, rect.Y + 1, rect.Right - 3, rect.Y + 1);
                        p.Dispose();
                    }

                    Pen pen = new Pen(borderColor);
                    g.DrawPath(pen, path1);
                    pen.Dispose();

                    path1.Dispose();
                    path2.Dispose();
                    g.SmoothingMode = oldMode;
                }
            }
        }

        /// <summary>
        /// Draws a tab in a given tint: a gray-shaded gradient fill one pixel taller than rect and
        /// inset one pixel on each side, darker and lighter inner edges, a three-pixel white sheen
        /// at the top, and a GetTabPath outline in borderColor.
        /// </summary>
        private void DrawTabBack2007(Graphics g,
            Rectangle rect, Color backColor, Color borderColor)
        {
            SmoothingMode oldMode = g.SmoothingMode;

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            GraphicsPath path1 = GetTabPath(rect);

            //Draw background                    
            Rectangle r = rect;
            r.Height += 1;
            r.Inflate(-1, 0);

            using (Brush brush = new LinearGradientBrush(r,
                                                               RibbonUtilities.GetGrayColor(backColor, 0.5f),
                                                               RibbonUtilities.GetGrayColor(backColor, 0.2f),
                                                               LinearGradientMode.Vertical))
            {
                g.FillRectangle(brush, r);
            }

            Pen pen = new Pen(Color.FromArgb(120, backColor));
            g.DrawLine(pen, rect.X + 1, rect.Y + 2, rect.X + 1, rect.Bottom - 2);
            g.DrawLine(pen, rect.X + 1, rect.Bottom - 2, rect.X, rect.Bottom - 1);
            pen.Dispose();

            pen = new Pen(Color.FromArgb(160, RibbonUtilities.GetGrayColor(backColor, 0.75f)));
            g.DrawLine(pen, rect.Right - 2, rect.Y + 2, rect.Right - 2, rect.Bottom - 2);
            g.DrawLine(pen, rect.Right - 2, rect.Bottom - 2, rect.Right - 1, rect.Bottom - 1);
            pen.Dispose();

            r = new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 1, 3);

            Brush glassLeftLine = new LinearGradientBrush(
                r,
                Color.Transparent,
                Color.FromArgb(160, Color.White),
                LinearGradientMode.Vertical);

            g.FillRectangle(glassLeftLine, r);
            glassLeftLine.Dispose();

            pen = new Pen(borderColor);
            g.DrawPath(pen, path1);
            pen.Dispose();
            path1.Dispose();

            g.SmoothingMode = oldMode;
        }
        /// <summary>
        /// Builds a closed tab outline with 6-pixel arcs. The bottom arcs sit outside rect (at X −
        /// 6 and at Right − 1) and curve outward, so the tab's foot flares. Example for rect (10,
        /// 0, 60, 24): the first arc's box is (4, 18, 6, 6). The caller owns the returned path and
        /// must dispose it. The method is virtual, so derived types can supply another shape.
        /// </summary>
        internal virtual GraphicsPath GetTabPath(Rectangle rect)
        {
            GraphicsPath path = new GraphicsPath();

            path.AddArc(rect.X - 6, rect.Bottom - 6, 6, 6, 90, -90);
            path.AddLine(rect.X, rect.Bottom - 2, rect.X, rect.Y + 2);
            path.AddArc(rect.X, rect.Y, 6, 6, 180, 90);
            path.AddLine(rect.X + 2, rect.Y, rect.Right - 3, rect.Y);
            path.AddArc(rect.Right - 7, rect.Y, 6, 6, -90, 90);
            path.AddLine(rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 2);
            path.AddArc(rect.Right - 1, rect.Bottom - 6, 6, 6, 180, -90);

            return path;
        }

        /// <summary>
        /// Open outline made of the left side from r.Bottom upward, two 6-pixel top corner arcs and
        /// the right side down to r.Bottom, with no bottom edge and no flare. FillPath closes it
        /// implicitly. The caller owns and disposes the returned path.
        /// </summary>
        internal GraphicsPath GetExpandedTabPath(Rectangle r)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddLine(r.X, r.Bottom, r.X, r.Y + 2);
            path.AddArc(r.X, r.Y, 6, 6, 180, 90);
            path.AddLine(r.X + 2, r.Y, r.Right - 3, r.Y);
            path.AddArc(r.Right - 7, r.Y, 6, 6, -90, 90);
            path.AddLine(r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom);
            return path;
        }
        #endregion
    }
}
