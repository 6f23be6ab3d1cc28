/*
 * Paints the parts of a side-panel group header and animates a group sliding open or shut.
 * RenderGroup narrows the header rectangle for the expand and close buttons, then draws the
 * background, buttons, image, caption and focus rectangle. It picks between gradient painting and
 * themed painting by whether the group header area is themed. RenderExpandButton prefers a custom
 * image from it, else falls back to a look chosen by visual style, and hands VS2010 to
 * RenderExpandButton2010Style. AnimateCollapseGroup renders the whole control into off-screen
 * bitmaps, then slides a strip of that image 15 pixels per step paced by TimeOut while jr is set,
 * and finally shrinks the cached client rectangle ie and repaints.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Represents an ExplorerBar.
	/// </summary>
	public partial class ExplorerBar : System.Windows.Forms.Control, JNST, ISupportInitialize, IVisualStyleManagerListener, IJanusXmlLayoutsSupport, IMessageFilter, ISupportVisualStyles, IPersistComponentSettings
	{
		#region Public method

		internal void RenderExpandButton2010Style(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, bool expanded, bool highlighted)
		{
			// The glyph always occupies an 8x8 box centered in bounds and lifted one pixel; for
			// example bounds (10,20,16,16) gives X = 10 + (16 - 8) / 2 = 14 and Y = 20 + (16 - 8)
			// / 2 - 1 = 23, so hotBox is (14,23,8,8).
			System.Drawing.Rectangle hotBox = new Rectangle(0,0,8,8);	 
			hotBox.X = bounds.X + ((bounds.Width - hotBox.Width) / 2);
			hotBox.Y = bounds.Y + ((bounds.Height - hotBox.Height) / 2) -1;
			// Reassigning bounds makes every point computed below relative to the 8x8 box rather
			// than the whole button area.
			bounds = hotBox;
	
            // Highlighted glyphs are handed entirely to JNSH, using b when expanded and a when
            // collapsed; only the unhighlighted look is drawn by hand here.
            if (highlighted)
            {
                if (expanded)
                    JNSH.b(g, hotBox);
                else
                    JNSH.a(g, hotBox);
            }
            else
            {
                GraphicsPath path = new GraphicsPath();
                // Collapsed: an outlined gray triangle pointing right; with the example box
                // (14,23,8,8) its corners are (14,23), (18,27) and (14,31).
                if (!expanded)
                {
                    path.StartFigure();
                    path.AddLine(new Point(bounds.X, bounds.Y), new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
                    path.AddLine(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2), new Point(bounds.X, bounds.Bottom));
                    path.AddLine(new Point(bounds.X, bounds.Bottom), new Point(bounds.X, bounds.Y));
                    path.CloseFigure();
                    // The smoothing mode is saved and restored so the caller's Graphics keeps its
                    // own setting after the anti-aliased stroke.
                    SmoothingMode sm = g.SmoothingMode;
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.DrawPath(System.Drawing.Pens.Gray, path);
                    g.SmoothingMode = sm;
                }
                else
                {
                    // Expanded: the box is raised one more pixel, so the example box becomes
                    // (14,22,8,8) with Bottom 30, and every point below is taken from that shifted
                    // box.
                    bounds.Y -= 1;
                    path.StartFigure();
                    path.AddLine(new Point(bounds.X, bounds.Bottom), new Point(bounds.X + bounds.Width / 2 + 1, bounds.Bottom));
                    path.AddLine(new Point(bounds.X + bounds.Width / 2 + 1, bounds.Bottom), new Point(bounds.X + bounds.Width / 2 + 1, bounds.Y + bounds.Height / 2 - 1));
                    path.AddLine(new Point(bounds.X + bounds.Width / 2 + 1, bounds.Y + bounds.Height / 2 - 1), new Point(bounds.X, bounds.Bottom));
                    path.CloseFigure();
                    SmoothingMode sm = g.SmoothingMode;
                    g.SmoothingMode = SmoothingMode.AntiAlias;

                    Point[] poly;

                    // Filled triangle in RGB 80,80,80; with the example box its corners are
                    // (13,30), (19,30) and (19,24), a right angle at the bottom right with the
                    // slanted side facing up and left.
                    poly = new Point[] {
					                   new Point(bounds.X - 1, bounds.Bottom),
									   new Point(bounds.X + bounds.Width / 2 + 1, bounds.Bottom),
									   new Point(bounds.X + bounds.Width / 2 + 1, bounds.Y + bounds.Height / 2 - 2)                                               
									   };

                    System.Drawing.Brush brush;
                    // The brush is created per call and disposed right after the fill.
                    brush = new System.Drawing.SolidBrush(Color.FromArgb(80, 80, 80));
                    g.FillPolygon(brush, poly);
                    brush.Dispose(); brush = null;

                    // A black outline is traced over the fill as a smaller six-sided shape; with
                    // the example box its points are (15,30), (18,30), (19,29), (19,26), (18,26)
                    // and (15,29).
                    poly = new Point[] {
											new Point(bounds.X + 1, bounds.Bottom),
											new Point(bounds.X + bounds.Width / 2, bounds.Bottom),
											new Point(bounds.X + bounds.Width / 2 + 1, bounds.Bottom - 1),
											new Point(bounds.X + bounds.Width / 2 + 1, bounds.Y + bounds.Height / 2),
											new Point(bounds.X + bounds.Width / 2 , bounds.Y + bounds.Height / 2),
											new Point(bounds.X + 1 , bounds.Bottom - 1)                                               
										};
                    g.DrawPolygon(System.Drawing.Pens.Black, poly);
                    g.SmoothingMode = sm;
                }
                path.Dispose();

            }
		}

		/// <summary>
		/// Renders the expand button of an <see cref="ExplorerBarGroup"/> to a specified <see cref="Graphics"/> object.
		/// </summary>
		/// <param name="g"><see cref="Graphics"/> object to draw the button to.</param>
		/// <param name="group"><see cref="ExplorerBarGroup"/> whose button is drawn.</param>
		/// <param name="highlighted">Whether the button is drawn highlighted.</param>
		/// <param name="formatStyle">Style used to draw the button.</param>
		/// <param name="expand">Whether the expanded image is drawn.</param>
		private void RenderExpandButton(Graphics g, ExplorerBarGroup group, bool highlighted, ExplorerBarFormatStyle formatStyle, bool expand)
		{
            // A group counts as enabled only when both it and the control are enabled; the value
            // feeds the renderer calls and picks the gray glyph color at the end.
            bool enabled = group.Enabled && this.Enabled;
            // Nothing is drawn for groups that cannot expand or whose expand button bounds are
            // Rectangle.Empty.
            if (group.Expandable && group.ExpandButtonBounds != Rectangle.Empty)
            {
                System.Drawing.Image image = null;
                
                // The expand argument, not group.Expanded, picks between the expanded and
                // collapsed image pairs; AnimateCollapseGroup passes the opposite of
                // group.Expanded here.
                if (expand)
                {
                    // If the group is expanded, use the expando button image.
                    if (it != null)
                    {
                        // A non-empty key that it.Images contains wins over the index, and the
                        // index is used only when it lies in 0..Count-1; otherwise image stays
                        // null and built-in drawing follows.
                        if (group.ExpandButtonImageKey.Length > 0 && it.Images.ContainsKey(group.ExpandButtonImageKey))
                        {
                            image = it.Images[group.ExpandButtonImageKey];
                        }
                        else if (group.ExpandButtonImageIndex >= 0 && group.ExpandButtonImageIndex < it.Images.Count)
                        {
                            image = it.Images[group.ExpandButtonImageIndex];
                        }
                    }
                }
                else
                {
                    // If the group is collapsed, use the collapsed button image.
                    if (it != null)
                    {
                        // Same key-then-index order as above, for the collapsed image pair.
                        if (group.CollapsedButtonImageKey.Length > 0 && it.Images.ContainsKey(group.CollapsedButtonImageKey))
                        {
                            image = it.Images[group.CollapsedButtonImageKey];
                        }
                        else if (group.CollapsedButtonImageIndex >= 0 && group.CollapsedButtonImageIndex < it.Images.Count)
                        {
                            image = it.Images[group.CollapsedButtonImageIndex];
                        }
                    }
                }

				// A supplied image is drawn at its own pixel size, cropped from its top-left
				// corner to the button size, and replaces all built-in drawing.
				if (image != null)
				{
					// Draw the appropriate row expandos image.
					g.DrawImage(image, group.ExpandButtonBounds, 0, 0, group.ExpandButtonBounds.Width, group.ExpandButtonBounds.Height, GraphicsUnit.Pixel);
				}
				else
				{
					// The header's visual style picks the button look, and vssEnabled tells
					// whether the group header area is painted with system themes.
					VisualStyle visualStyle = GetVisualStyle(ExplorerArea.GroupHeader);

					// Use custom rendering if necessary.
					// If System Windows Visual Styles enabled, then use them to draw rows expandos.
                    bool vssEnabled = IsAreaThemed(ThemedArea.GroupHeader);

                    // Office2007, Office2010, Office2003, unthemed VS2005 and unthemed default
                    // styles break out and go on to the arrow glyph after the switch; VS2010,
                    // themed VS2005 and themed default styles return because their drawing is
                    // already complete.
                    switch (visualStyle)
                    {
                        case VisualStyle.Office2007:
                            this.GetRenderer().PaintButton(g, group.ExpandButtonBounds, highlighted, enabled);
                            break;
                        case VisualStyle.Office2010:
                            this.GetRenderer2().PaintButton(g, group.ExpandButtonBounds, highlighted, enabled);
                            break;
                        case VisualStyle.Office2003:
                            // Themed Office2003 goes to jp.a; the unthemed look only paints a box
                            // when highlighted and leaves the button bare otherwise.
                            if (vssEnabled)
                            {
                                jp.a(g, group.ExpandButtonBounds, highlighted, enabled);
                            }
                            else if (highlighted)
                            {
                                // The highlight box is filled with CurrentThemeGroupHeader and
                                // outlined in the theme highlight color, or in
                                // SystemColors.Highlight when there is no current theme.
                                Brush fill = new SolidBrush(CurrentThemeGroupHeader);
                                if (fill != null)
                                    g.FillRectangle(fill, group.ExpandButtonBounds);
                                Color themeExpandButtonBorderColor = SystemColors.Highlight;
                                if (CurrentTheme != null)
                                    themeExpandButtonBorderColor = CurrentTheme.HighlightColor;
                                Pen border = new Pen(themeExpandButtonBorderColor);
                                // try/finally disposes the pen even if the border call throws.
                                try
                                {
                                    JNSV.a(g, border, group.ExpandButtonBounds);
                                }
                                finally
                                {
                                    if (border != null)
                                        ((IDisposable)border).Dispose();
                                }
                                fill.Dispose(); fill = null;
                            }
                            break;
                        case VisualStyle.VS2010:
                            // VS2010 uses the triangle glyph and returns, so the generic arrow
                            // below is never drawn over it.
                            RenderExpandButton2010Style(g, group.ExpandButtonBounds, expand, highlighted);
                            return;
                        case VisualStyle.VS2005:
                            if (vssEnabled)
                            {
                                // When drawing VS from 2005, be sure to use the error free opened and closed glyphs
                                VisualStyleElement treeViewElement;
                                // The themed tree-view glyph follows group.Expanded, not the
                                // expand argument.
                                if (group.Expanded)
                                {
                                    treeViewElement = VisualStyleElement.TreeView.Glyph.Opened;
                                }
                                else
                                {
                                    treeViewElement = VisualStyleElement.TreeView.Glyph.Closed;
                                }
                                VisualStyleRenderer renderer = new VisualStyleRenderer(treeViewElement);
                                renderer.DrawBackground(g, group.ExpandButtonBounds);
                                return;
                            }
                            break;
                        default:
                            if (vssEnabled)
                            {
                                // The themed default path passes SpecialGroup so jp.a can draw the
                                // whole button itself, then returns; unthemed styles get the
                                // JNSV.a frame and continue to the arrow.
                                jp.a(g, group.ExpandButtonBounds, group.SpecialGroup, expand, highlighted, enabled);
                                return;
                            }
                            else
                                JNSV.a(g, group.ExpandButtonBounds, highlighted, formatStyle, false);
                            break;
                    }

					// The arrow glyph comes from JNSN via JNSV.a; VS2005 uses a separate expanded
					// glyph, and VS2005 or VS2010 a separate collapsed one. Any exception while
					// loading leaves img null and no arrow is drawn.
					System.Drawing.Image img = null;
					if (expand)
					{
                        try
                        {
                            if (this.VisualStyle != VisualStyle.VS2005)
                                img = JNSV.a(JNSN.b());
                            else
                                img = JNSV.a(JNSN.e());
                        }
                        catch { }
					}
					else if (!expand)
					{
                        try
                        {
                            if ((this.VisualStyle != VisualStyle.VS2005) && (this.VisualStyle != VisualStyle.VS2010))
                                img = JNSV.a(JNSN.a());
                            else
                                img = JNSV.a(JNSN.d());
                        } 
                        catch { }
					}

                    // The arrow is tinted across the whole button bounds.
                    Rectangle rect = group.ExpandButtonBounds;

					// Glyph color: disabled groups use the gray text color; special groups use the
					// control text color when highlighted or with a VS2005 or VS2010 header style;
					// all others use the format style's fore color.
					if (img != null)
					{
						if (enabled)
						{
							if (group.SpecialGroup && (highlighted || visualStyle == VisualStyle.VS2005 || visualStyle == VisualStyle.VS2010))
                                DrawImageTransparent(g, img, rect, CurrentTheme != null ? CurrentTheme.ControlTextColor : SystemColors.ControlText);
							else
								DrawImageTransparent(g, img, rect, formatStyle.ForeColor);
						}
						else
							DrawImageTransparent(g, img, rect, CurrentTheme != null ? CurrentTheme.GrayTextColor : SystemColors.GrayText);
					}
				}
			}
		}

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [Description("The background color for the control.")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false), DefaultValue("")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        internal Color RightForeColor
        {
            get
            {
                // The theme's text color replaces only the default SystemColors.ControlText; any
                // other ForeColor that was set explicitly is returned unchanged.
                if (this.ForeColor == SystemColors.ControlText && CurrentTheme != null)
                    return CurrentTheme.ControlTextColor;
                return base.ForeColor;
            }
        }

        internal Color RightBackColor
        {
            get
            {
                // The theme's window color is used only while BackColor is still the default
                // SystemColors.Window, which is when ShouldSerializeBackColor returns false.
                if (!ShouldSerializeBackColor() && CurrentTheme != null)
                    return CurrentTheme.WindowColor;
                return this.BackColor;
            }
        }

        /// <summary>
        /// Gets or sets the paint style of the group.  When using Windows XP Visual Styles it determines which Windows XP theme is used.
        /// </summary>
        [Category("Appearance"), DefaultValue(BackgroundThemeStyle.ControlBackground), Description("Determines which predefined background is used to draw an area when using Windows XP Visual Styles.")]
        public BackgroundThemeStyle BackgroundThemeStyle
        {
            get { return jo; }
            set
            {
                // None is rejected with ArgumentException; setting the same value does nothing,
                // and a new value repaints the control and its children.
                if (value == BackgroundThemeStyle.None)
                    throw new ArgumentException();
                if (jo != value)
                {
                    jo = value;
                    Invalidate(true);
                }
            }
        }

        /// <summary>
        /// This method is not relevant for this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // BackColor is serialized only when it differs from SystemColors.Window, the same
            // value that ResetBackColor restores.
            return !BackColor.Equals(SystemColors.Window);
        }

        /// <summary>
        /// This method is not relevant for this class.
        /// </summary>
        public override void ResetBackColor()
        {
            BackColor = SystemColors.Window;
        }

		/// <summary>
		/// Renders the gradient background of a group header to a specified <see cref="Graphics"/> object.
		/// </summary>
		/// <param name="graphics">Graphics object to draw the background to.</param>
		/// <param name="itemRect">Drawing area available to draw.</param>
		/// <param name="format">Style desired to draw.</param>
        private void RenderGradientBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle itemRect, ExplorerBarFormatStyle format)
		{
			// Empty or negative-sized rectangles are skipped before any brush or path is built.
			if (itemRect.Width <= 0 || itemRect.Height <= 0)
				return;

            Brush b = format.GetBrush(itemRect);
            VisualStyle visualStyle = GetVisualStyle(ExplorerArea.GroupHeader);
            // Size passed to JNSV.a and used as the corner offset below: 4 pixels for Office2003
            // headers and 2 for the rest.
            int size = 2;

            if (visualStyle == VisualStyle.Office2003)
                size = 4;

            // Get a path along the border of the desired region.
            HeaderRoundCorners headerRounding = this.hr;
            // When hr is None, Office2003 headers are still rounded on the left; every other style
            // keeps None.
            if (headerRounding == HeaderRoundCorners.None)
            {
                if (visualStyle == VisualStyle.Office2003)
                    headerRounding = HeaderRoundCorners.Left;
                else
                    headerRounding = HeaderRoundCorners.None;
            }
            // The same border path is used both to fill the header and, for Office2003, to stroke
            // its outline.
            GraphicsPath headerItemBorderPath = JNSV.a(itemRect, headerRounding, size);

            if (b != null)
            {
                graphics.FillPath(b, headerItemBorderPath);
            }

            // Office2003 strokes the path with the brush, anti-aliased, then widens the pen to 4
            // pixels and draws a diagonal across each rounded top corner. For itemRect
            // (0,0,200,24) the left line runs from (1,4) to (4,1) and the right one from (195,1)
            // to (198,4).
            if (visualStyle == VisualStyle.Office2003 && b != null)
            {
                SmoothingMode smooth = ((System.Drawing.Graphics)graphics).SmoothingMode;
                ((System.Drawing.Graphics)graphics).SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                // Draw a rounded rectangle shape for the table column header.
                Pen outline = new Pen(b);
                graphics.DrawPath(outline, headerItemBorderPath);
                if (visualStyle == VisualStyle.Office2003) outline.Width = 4;

                if (headerRounding == HeaderRoundCorners.Left || headerRounding == HeaderRoundCorners.Both)
                    graphics.DrawLine(outline, itemRect.Left + 1, itemRect.Top + size, itemRect.Left + size, itemRect.Top + 1);

                if (headerRounding == HeaderRoundCorners.Right || headerRounding == HeaderRoundCorners.Both)
                    graphics.DrawLine(outline, itemRect.Right - size - 1, itemRect.Top + 1, itemRect.Right - 2, itemRect.Top + size);
                outline.Dispose(); outline = null;
                ((System.Drawing.Graphics)graphics).SmoothingMode = smooth;

            }
            // The path is disposed here, and the smoothing mode was already restored above.
            headerItemBorderPath.Dispose(); headerItemBorderPath = null;
		}

        /// <summary>
        /// Mirrors Near and Far when RightToLeft is Yes, so a near image or caption sits on the
        /// right; Center and any other value pass through unchanged.
        /// </summary>
        private Alignment RightImageAlignment(Alignment align)
        {
            if (RightToLeft == RightToLeft.Yes)
            {
                if (align == Alignment.Far)
                    align = Alignment.Near;
                else if (align == Alignment.Near)
                    align = Alignment.Far;
            }
            return align;
        }

		/// <summary>
		/// Renders an <see cref="ExplorerBarGroup"/> to a specified <see cref="Graphics"/> object.
		/// </summary>
		/// <param name="graphics"><see cref="Graphics"/> object to draw the <see cref="ExplorerBarGroup"/> to.</param>
		/// <param name="group"><see cref="ExplorerBarGroup"/> to draw.</param>
		/// <param name="itemRect"><see cref="Rectangle"/> area to be rendered on.</param>
		/// <param name="formatStyle">ExplorerBarFormatStyle that describes the style and colors to be used to draw the item.</param>
		/// <param name="renderText">Whether the caption text is drawn.</param>
		private void RenderGroup(System.Drawing.Graphics graphics, ExplorerBarGroup group, Rectangle itemRect, ExplorerBarFormatStyle formatStyle, bool renderText)
		{
			// Groups with a hidden caption draw nothing here, not even buttons or a focus
			// rectangle.
			if (!group.ShowGroupCaption) return;

			Rectangle textBounds = itemRect;
			Rectangle bounds = itemRect;
            bool drawingWrapper = false;
            bool useVSS = IsAreaThemed(ThemedArea.GroupHeader);

            // bounds loses the expand button's right offset and then the close box width, and is
            // shifted right when either button sits on the left. For example, itemRect
            // (0,0,200,24) with ExpandButtonRight 24 on the left gives (24,0,176,24), and a 16
            // pixel close box on the right makes the width 160.
            if (group.Expandable)
            {
                Rectangle eBounds = group.Title;
                if (eBounds.Height > 0 && group.ExpandButtonBounds != Rectangle.Empty)
                {
                    bounds.Width -= group.ExpandButtonRight;
                    if (group.ExpandButtonAlignment == ButtonAlignment.Left)
                        bounds.X += group.ExpandButtonRight;
                }
            }
            if (group.ShowCloseButton && group.CloseBoxBounds != Rectangle.Empty)
            {
                bounds.Width = bounds.Width - group.CloseBoxBounds.Width;
                if (group.CloseButtonAlignment == ButtonAlignment.Left)
                    bounds.X =  bounds.X + group.CloseBoxBounds.Width;
		
            }

			textBounds = bounds;
			// Text is inset 2 pixels on every side, except that VS2005 and VS2010 keep the full
			// height.
			if ((this.VisualStyle != VisualStyle.VS2005) && (this.VisualStyle != VisualStyle.VS2010))
				textBounds.Inflate(-2, -2);
			else
				textBounds.Inflate(-2, 0);

			// When no Graphics is passed in, one is created on the control and disposed at the
			// end.
			if (graphics == null)
			{
				graphics = this.CreateGraphics();
				drawingWrapper = true;
			}

			bool e = Enabled && group.Enabled;
			
			bool showup = false;

            // A format style without a foreground theme style takes the control's jz; this changes
            // the style object that was passed in.
            if (formatStyle.ForegroundThemeStyle == ForegroundThemeStyle.None)
                formatStyle.ForegroundThemeStyle = jz;

			if (e)
			{
                // Focus or SelectedFocus on an enabled group sets showup, which becomes the
                // highlighted flag for the buttons and the theme background. For themed headers
                // with the Item foreground style, it also sets Below on the style.
                if (group.GroupState == ItemState.Focus || group.GroupState == ItemState.SelectedFocus)
				{
					showup = true;
                    if (useVSS && formatStyle.ForegroundThemeStyle == ForegroundThemeStyle.Item)
						formatStyle.Below = TriState.True;
				}
			}
            // Gradient background and buttons are painted here when headers are unthemed or the
            // style has no background theme style; the themed branch below paints its own
            // background before its buttons.
            if (!useVSS || formatStyle.BackgroundThemeStyle == BackgroundThemeStyle.None)
            {
                RenderGradientBackground(graphics, itemRect, formatStyle);

                if (group.Expandable)
                {
                    RenderExpandButton(graphics, group, showup, formatStyle, group.Expanded);
                }

                if (group.ShowCloseButton)
                {
                    this.RenderCloseButton(graphics, group, formatStyle);
                }

            }

			System.Drawing.Image imageToDraw = GetImage(group);
            Rectangle imageBounds = Rectangle.Empty;

            // Image placement: the image is centered vertically in itemRect when itemRect is
            // taller than the image, otherwise it ends 2 pixels above the bottom. Horizontally it
            // sits 5 pixels in from the near or far edge of bounds, or is centered.
            if (imageToDraw != null || group.Icon != null)
			{
				Size imageSize = ImageIcon(group);
                int imageHeight = imageSize.Height;
                int imageWidth = imageSize.Width;
                int topLeftY = 0;

                if (itemRect.Height > imageHeight)
                {
                    // For example, itemRect Top 10 and Height 24 with a 16 pixel image gives Y =
                    // (24 - 16) / 2 + 10 = 14.
                    topLeftY = ((itemRect.Height - imageHeight) / 2) + itemRect.Top;
                }
                else
                {
                    topLeftY = (itemRect.Bottom - 2) - imageHeight;
                }
                
				// bounds.X plus half of the spare width in bounds; a width of 176 with a 16 pixel
				// image adds 80.
				int topLeftX = bounds.X + (bounds.Width - imageWidth) / 2;

                Alignment imgAlign = RightImageAlignment(group.ImageAlignment);
				
				// Near: the image goes at bounds.X + 5 and the text starts 6 pixels after it. With
				// bounds.X 24 and a 16 pixel image, the image sits at 29, the text starts at 51
				// and textBounds loses 22 pixels of width.
				if (imgAlign == Alignment.Near)
				{
					imageBounds = new Rectangle(bounds.X + 5, topLeftY, imageWidth, imageHeight);
                    textBounds.X = imageBounds.Right + 6;
                    textBounds.Width -= (imageBounds.Width + 6);
				}
				else if (imgAlign == Alignment.Far)
				{
					// Far: the image ends 5 pixels before bounds.Right, and the text loses the
					// image width plus 9 pixels.
					imageBounds = new Rectangle(bounds.Right - imageWidth - 5, topLeftY, imageWidth, imageHeight);
                    textBounds.Width -= (imageBounds.Width + 9);
				}
				else
				{
					imageBounds = new Rectangle(topLeftX, topLeftY, imageWidth, imageHeight);
				}

                // Unthemed headers draw the image now; themed headers draw it after the theme
                // background further down, so the background does not cover it.
                if (!useVSS)
                {
                    // An Icon wins over an image. A disabled icon is converted to a bitmap of the
                    // target size, drawn with the disabled effect over the style's back color, and
                    // the bitmap is disposed.
                    if (group.Icon != null)
                    {
                        // Render using icon.
                        if (e)
                        {
                            graphics.DrawIcon(group.Icon, imageBounds);
                        }
                        else
                        {
                            Bitmap disabledImage = new Bitmap(group.Icon.ToBitmap(), imageBounds.Size);
                            ControlPaint.DrawImageDisabled(graphics, disabledImage, imageBounds.X, imageBounds.Y, formatStyle.BackColor);
                            disabledImage.Dispose(); disabledImage = null;
                        }


                    }
                    else
                    {
                        if (e)
                        {
                            // Key lookup comes first and the index second. it.Draw is used only
                            // when the index is valid and its image size equals imageBounds;
                            // otherwise imageToDraw is stretched into imageBounds.
                            int imageIndex = GroupImageKeyIndex(group);
                            if (imageIndex == -1)
                            {
                                imageIndex = this.GroupImageIndex(group);
                            }
                            if ((imageIndex >=0) && (it != null) && (imageIndex < it.Images.Count) && it.ImageSize.Equals(imageBounds.Size))
                            {
                                it.Draw(graphics, imageBounds.X, imageBounds.Y, imageBounds.Width, imageBounds.Height, imageIndex);
                            }
                            else
                            {
                                graphics.DrawImage(imageToDraw, imageBounds);
                            }
                        }
                        else
                        {
                            // Disabled images use the disabled effect on imageToDraw directly,
                            // skipping the indexed draw.
                            ControlPaint.DrawImageDisabled(graphics, imageToDraw, imageBounds.X, imageBounds.Y, formatStyle.BackColor);
                        }
                    }
                }
			}


            // The text renderer is given jd, an alignment mirrored for right-to-left, vertical
            // centering and ellipsis trimming; it is released with ua at the end.
            JNSL tr = new JNSL(!this.UseCompatibleTextRendering);
            tr.c(this.jd);

			Alignment txtAlign = RightImageAlignment(group.TextAlignment);

			if (txtAlign == Alignment.Near)
				tr.a(System.Drawing.StringAlignment.Near);
			else if (txtAlign == Alignment.Far)
				tr.a(StringAlignment.Far);
			else
				tr.a(StringAlignment.Center);
			
			tr.b(StringAlignment.Center);
			tr.a(StringTrimming.EllipsisCharacter);

			Font font = formatStyle.GetFont(this.Font);

            // Unthemed text is drawn only if the style supplies a fore brush, and renderText is
            // then cleared.
            if (!useVSS)
			{
			
				if (renderText)
				{
                    if (formatStyle.GetForeBrush() != null)
                    {
                        tr.a(graphics, group.Text, textBounds, (System.Drawing.Font)font, formatStyle.GetForeBrush());
                    }
					renderText = false;
				}
				
			}

            // Themed drawing order is theme background, text, buttons, then icon or image, with
            // each later step painted over the earlier ones.
            if (useVSS)
            {
                this.DrawThemeBackground(graphics, formatStyle.BackgroundThemeStyle, itemRect, itemRect, ExplorerArea.GroupHeader, showup, false, e, group.Expandable);

                if (renderText)
                {
                    // Themed text goes through DrawThemedTextWithFont; the plain fore brush is
                    // used only when the style still has no foreground theme style after the jz
                    // default above.
                    if (formatStyle.ForegroundThemeStyle != ForegroundThemeStyle.None)
                    {
                        DrawThemedTextWithFont(graphics, group.Text, font, formatStyle, textBounds, ExplorerArea.GroupHeader, tr, showup, e);
                    }
                    else
                    {
                        if (formatStyle.GetForeBrush() != null)
                        {
                            tr.a(graphics, group.Text, textBounds, (System.Drawing.Font)font, formatStyle.GetForeBrush());
                        }
                    }
                }

                if (group.Expandable)
                {
                    RenderExpandButton(graphics, group, showup, formatStyle, group.Expanded);
                }

                if (group.ShowCloseButton)
                {
                    this.RenderCloseButton(graphics, group, formatStyle);
                }

                if (group.Icon != null)
                {
                    // Render using icon.
                    if (e)
                    {
                        graphics.DrawIcon(group.Icon, imageBounds);
                    }
                    else
                    {
                        Bitmap disabledImage = new Bitmap(group.Icon.ToBitmap(), imageBounds.Size);
                        ControlPaint.DrawImageDisabled(graphics, disabledImage, imageBounds.X, imageBounds.Y, formatStyle.BackColor);
                        disabledImage.Dispose(); disabledImage = null;
                    }

                }
                else if (imageToDraw != null)
                {
                    if (e)
                    {
                        int imageIndex = GroupImageKeyIndex(group);
                        if (imageIndex == -1)
                        {
                            imageIndex = this.GroupImageIndex(group);
                        }
                        if ((imageIndex >=0) && (it != null) && (imageIndex < it.Images.Count) && it.ImageSize.Equals(imageBounds.Size))
                        {
                            it.Draw(graphics, imageBounds.X, imageBounds.Y, imageBounds.Width, imageBounds.Height, imageIndex);
                        }
                        else
                        {
                            graphics.DrawImage(imageToDraw, imageBounds);
                        }
                    }
                    else
                    {
                        ControlPaint.DrawImageDisabled(graphics, imageToDraw, imageBounds.X, imageBounds.Y, formatStyle.BackColor);
                    }
                }
            }

            // The dotted focus rectangle, inset 2 pixels inside itemRect, appears only when focus
            // cues are shown, the control contains focus, this group is ki and hp is set.
            if (ShowFocusRectangle && this.ContainsFocus && (object)group == ki && hp)
            {
                Color c = SystemColors.ControlText;
                if (CurrentTheme != null)
                {
                    c = CurrentTheme.ControlTextColor;
                }
                Pen p = new Pen(c);
                p.DashStyle = DashStyle.Dot;
                Rectangle r = itemRect;
                r.Inflate(-2, -2);
                JNSV.a(graphics, p, r);
                p.Dispose(); p = null;
            }

            // Releases the text renderer and the format style's resources; a Graphics created
            // above is disposed last.
            tr.ua();
            formatStyle.un();
			if (drawingWrapper)
			{
				graphics.Dispose();
				graphics = null;
			}
		}

		/// <summary>
		/// Induces a collapse animation of an <see cref="ExplorerBarGroup"/>.
		/// </summary>
		/// <param name="group"><see cref="ExplorerBarGroup"/> to collapse.</param>
		private void AnimateCollapseGroup(ExplorerBarGroup group)
		{
			// jr is set for the length of the animation and cleared before the final repaint.
			jr = true;
	
			// Tick stamp that TimeOut compares against; it is reset each time a step fires, so
			// steps are spaced by TimeOut's shrinking interval.
			long collapseTickStamp = DateTime.Now.Ticks;
			System.Drawing.Bitmap animatedBitmap = null;
			System.Drawing.Bitmap bgBitmap = null;
			bool scrollBarHidden = false;
	
			// The previous ie is kept to repaint the background in every frame, and ie is
			// refreshed to the current client area. Its height is reduced by the group height once
			// the slide ends.
			Rectangle oldClientRect = ie;
			ie = this.ClientRectangle;

			System.Drawing.Graphics bitmapGraphics = null;
			System.Drawing.Graphics bufferGraphics = null;
			System.Drawing.Graphics bgImageGraphics = null;
			System.Drawing.Graphics animImageGraphics = null;
			System.Drawing.Graphics graph = this.CreateGraphics();
			BufferedGraphics bGraph = null;
			BufferedGraphics bgGraph = null;
			
			BufferedGraphicsContext current = BufferedGraphicsManager.Current;
			SetupBuffer();

			Boolean stop = true;
			int rowDeduct = 0;

            if (this.kc && this.jp == null)
                this.jp = new JNSW();

			
            ExplorerBarFormatStyle renderStyle; ExplorerBarFormatStyle bgRStyle;
            // Special groups build their styles from hb and hg, other groups from ha and hf;
            // bgRStyle is used to draw the buttons straight onto the screen.
            if (group.SpecialGroup)
            {
                renderStyle = new ExplorerBarFormatStyle(hb);
                bgRStyle = renderStyle.a(hg);
            }
            else
            {
                renderStyle = new ExplorerBarFormatStyle(ha);
                bgRStyle = renderStyle.a(hf);
            }

            if (this.IsAreaThemed(ThemedArea.Background) && this.jp == null)
                this.jp = new JNSW();
			
			// Not expanded: the rendered content below the title slides upward until the group
			// body is gone.
			if (!group.Expanded)
			{
				group.anim = true;
				// The buttons are repainted on screen first, highlighted, with the expand argument
				// set opposite to group.Expanded.
				this.RenderExpandButton(graph, group, true, bgRStyle, true);
                if (group.ShowCloseButton)
                {
                    this.RenderCloseButton(graph, group, bgRStyle);
                }

				if (ie.Width <= 0 || ie.Height <= 0)
				{
					group.anim = false;
					jr = false;
					graph.Dispose();
					bgRStyle.un();
					renderStyle.un();
					return;
				}


				// Both bitmaps are as tall as the client area plus the group. animatedBitmap holds
				// the fully rendered control, and bgBitmap is the surface that is copied to the
				// screen each frame.
				animatedBitmap = new System.Drawing.Bitmap(ie.Width, ie.Height + group.Bounds.Height, graph);
				bgBitmap = new System.Drawing.Bitmap(ie.Width, ie.Height + group.Bounds.Height, graph);

				bitmapGraphics = System.Drawing.Graphics.FromImage(bgBitmap);
				bgImageGraphics = bitmapGraphics;
				// Each bitmap is wrapped in a BufferedGraphics from the current context; drawing
				// goes to the buffer, and Render copies the buffer into the bitmap's Graphics.
				bgGraph = current.Allocate(bitmapGraphics, new Rectangle(0,0,ie.Width, ie.Height + group.Bounds.Height));
				bitmapGraphics = bgGraph.Graphics;

				bufferGraphics = System.Drawing.Graphics.FromImage(animatedBitmap);
				animImageGraphics = bufferGraphics;
				bGraph = current.Allocate(bufferGraphics, new Rectangle(0,0, ie.Width, ie.Height + group.Bounds.Height));
				bufferGraphics = bGraph.Graphics;

                if (this.VisualStyle != VisualStyle.Office2003)
				{
                    if (this.VisualStyle != VisualStyle.Standard || !this.IsAreaThemed(ThemedArea.Items))
                        bufferGraphics.TextRenderingHint = TextRenderingHint.AntiAlias;
				}

				Rectangle imageRect = new Rectangle(0, 0, ie.Width, ie. Bottom + group.Bounds.Height);
				// The magenta fill and MakeTransparent(Color.Magenta) leave every pixel not
				// painted by background or groups transparent when the strip is copied.
				bufferGraphics.FillRectangle(Brushes.Magenta, imageRect);
				this.RenderBackground(bufferGraphics, imageRect);
				this.RenderGroups(bufferGraphics, imageRect);
				this.RenderGroups(bitmapGraphics, imageRect);
				bGraph.Render();
				bgGraph.Render();
				animatedBitmap.MakeTransparent(Color.Magenta);

				if (this.Effect == Effect.Fade)
				{
					RenderFade(bufferGraphics, group.Bounds, 190);
				}

                // Screen drawing is clipped to the area below the group's title: the full width
                // with one column, or only the group's column otherwise, so the title and other
                // columns stay still.
                if (this.Columns <= 1)
                    graph.Clip = new Region(new Rectangle(ie.X, group.Title.Bottom, ie.Width, ie.Height - group.Title.Bottom));
                else
                    graph.Clip = new Region(new Rectangle(group.Bounds.X, group.Title.Bottom, group.Bounds.Width, ie.Height - group.Title.Bottom));

				Rectangle cRect = ClientRectangle;
				// drawRect starts at the title bottom and moves up 15 pixels per step; every frame
				// copies the strip of animatedBitmap that begins at Title.Bottom into it.
				Rectangle drawRect = new Rectangle(cRect.Left, group.Title.Bottom, ClientRectangle.Width, animatedBitmap.Height);
				
				while(stop)
				{
					// The loop spins on the calling thread, checking TimeOut on every pass, and
					// draws a frame only when the interval has elapsed.
					if (this.TimeOut(collapseTickStamp))
					{
						// We know the timer timed out so update our time stamp for the next time.
						collapseTickStamp = DateTime.Now.Ticks;

						// perform a simple linear animation
						rowDeduct += 15;
						drawRect.Y -= 15;

						// Example: a group height of 100 gives rowDeduct values 15, 30, ..., 105,
						// so the seventh step ends the loop and snaps drawRect.Y to Title.Bottom -
						// 100 + 1.
						if (rowDeduct >= group.Bounds.Height)
						{
							group.anim = false;
                            Rectangle gTitle = group.Title;
							drawRect.Y = gTitle.Bottom - group.Bounds.Height + 1;
							stop = false;
						}

						// Each frame repaints the background into the composition buffer, draws
						// the moved strip over it, renders the buffer into bgBitmap and draws it
						// unscaled at (0,0) through the clip.
						this.RenderBackground(bitmapGraphics, oldClientRect);

						bitmapGraphics.DrawImage(animatedBitmap, drawRect, drawRect.Left, group.Title.Bottom, drawRect.Width, drawRect.Height, GraphicsUnit.Pixel);
					
						bgGraph.Render(); 
						graph.DrawImageUnscaled(bgBitmap, 0, 0);
					}
				}

				// After the slide, ie loses the group height, jr is cleared and the control is
				// repainted and updated normally.
				ie.Height -= group.Bounds.Height;
				group.anim = false;
				jr = false;
				Refresh(graph);
				this.Invalidate(true);
				this.Update();
			}
			else
			{
				// Expanded: Refresh runs first so the layout includes the open group. If that made
				// the vertical scroll bar appear, the bar is hidden during the slide, il is set,
				// and the layout is recalculated at the end.
				bool vScrollBarState = this.gl.Visible;
				Refresh(graph);
				bool vScrollBarState2 = this.gl.Visible;
				if (vScrollBarState2 != vScrollBarState)
				{
					if (vScrollBarState2)
					{
						gl.Visible = false;
						this.il = true;
						scrollBarHidden = true;
					}
				}
          
				// The buttons are painted with the expand argument false, the opposite of
				// group.Expanded, before the slide starts.
				this.RenderExpandButton(graph, group, true, bgRStyle, false);
		
				if (group.ShowCloseButton)
				{
					RenderCloseButton(graph, group, bgRStyle);
				}
                if (ie.Width <= 0 || ie.Height <= 0)
                {
                    jr = false;
                    graph.Dispose();
                    bgRStyle.un();
                    renderStyle.un();
                    return;
                }

				animatedBitmap = new System.Drawing.Bitmap(ie.Width, ie.Height + group.Bounds.Bottom, graph); 
				bufferGraphics = System.Drawing.Graphics.FromImage(animatedBitmap);
				animImageGraphics = bufferGraphics;
				bGraph = current.Allocate(bufferGraphics,new Rectangle(0,0,ie.Width, ie.Height + group.Bounds.Height));
				bufferGraphics = bGraph.Graphics;

                if (this.VisualStyle != VisualStyle.Office2003)
				{
                    if (this.VisualStyle != VisualStyle.Standard || !this.IsAreaThemed(ThemedArea.Items))
                        bufferGraphics.TextRenderingHint = TextRenderingHint.AntiAlias;
				}

				bgBitmap = new System.Drawing.Bitmap(ie.Width, ie.Height + group.Bounds.Bottom, graph); 
				bitmapGraphics = System.Drawing.Graphics.FromImage(bgBitmap);
				bgImageGraphics = bitmapGraphics;
				bgGraph = current.Allocate(bitmapGraphics,new Rectangle(0,0,ie.Width, ie.Height + group.Bounds.Height));
				bitmapGraphics = bgGraph.Graphics;

				Rectangle imageRect = new Rectangle(0, 0, ClientRectangle.Width, ie.Height + group.Bounds.Bottom);
				bufferGraphics.FillRectangle(Brushes.Magenta, imageRect);
				this.RenderBackground(bufferGraphics, imageRect);
				this.RenderGroups(bufferGraphics, imageRect);
				this.RenderGroups(bitmapGraphics, imageRect);
				bGraph.Render();
				bgGraph.Render();
				animatedBitmap.MakeTransparent(Color.Magenta);

				if (this.Effect == Effect.Fade)
				{
					RenderFade(bufferGraphics, group.Bounds,190);
				}

                if (this.Columns <= 1)
                    graph.Clip = new Region(new Rectangle(ie.X, group.Title.Bottom, ie.Width, ie.Height - group.Title.Bottom));
                else
                    graph.Clip = new Region(new Rectangle(group.Title.X, group.Title.Bottom, group.Title.Width, ie.Height - group.Title.Bottom));

				Rectangle cRect = ClientRectangle;
				// drawRect starts one group height above the title bottom and moves down 15 pixels
				// per step until it rests at Title.Bottom.
				Rectangle drawRect = new Rectangle(cRect.Left, group.Title.Bottom - group.Bounds.Height, ClientRectangle.Width, animatedBitmap.Height);

				while(stop)
				{
					if (this.TimeOut(collapseTickStamp))
					{
						// perform a simple linear animation
						collapseTickStamp = DateTime.Now.Ticks;

						drawRect.Y += 15;
		
						// The stop test looks one step ahead: for a height of 100 it checks 15,
						// 30, ..., 90, 105, so the seventh step snaps drawRect.Y to Title.Bottom
						// and ends the loop.
						if (rowDeduct + 15 >= group.Bounds.Height)
						{
							drawRect.Y = group.Title.Bottom;
							stop = false;
						}

                        rowDeduct += 15;

                        this.RenderBackground(bitmapGraphics, oldClientRect);

						bitmapGraphics.DrawImage(animatedBitmap, drawRect, drawRect.Left, group.Title.Bottom, drawRect.Width, drawRect.Height, GraphicsUnit.Pixel);
					
						bgGraph.Render(); 
						graph.DrawImageUnscaled(bgBitmap, 0, 0);
					}
				}
				jr = false;
				// The scroll bar gets back the visibility it had after Refresh. RecalculateLayout
				// runs only when the bar was hidden above; otherwise the control is just
				// invalidated.
				gl.Visible = vScrollBarState2;	
				ie.Height -= group.Bounds.Height;	
				if (scrollBarHidden)
					RecalculateLayout();	
				else
					this.Invalidate(true);
				
                this.Update();
			}

			// The buffers, the bitmap Graphics objects, both bitmaps and the screen Graphics are
			// disposed, and un is called on both format styles.
			if (bGraph != null)
				bGraph.Dispose();
			if (bgGraph != null)
				bgGraph.Dispose();
			if (bitmapGraphics != null)
				bitmapGraphics.Dispose();
			if (bgImageGraphics != null)
				bgImageGraphics.Dispose();
			if (animImageGraphics != null)
				animImageGraphics.Dispose();
			if (bgBitmap != null)
				bgBitmap.Dispose();
			if (animatedBitmap != null)
				animatedBitmap.Dispose();
			if (bufferGraphics != null)
				bufferGraphics.Dispose();
			if (graph != null)
				graph.Dispose();
            bgRStyle.un();
            renderStyle.un();
		}

		/// <summary>
		/// Returns true once js milliseconds (10000 DateTime ticks each) have passed since
		/// tickStart, and then lowers js by 5, so each later step comes sooner; with js at 50 the
		/// waits would be 50, 45, 40 ms and so on.
		/// </summary>
		internal bool TimeOut(long tickStart)
		{
			long diff = DateTime.Now.Ticks - tickStart;
			if (diff >= js * (long)10000)
			{
				js -= 5;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Determines wether borders should be drawn around a <see cref="ExplorerBarGroup"/>
		/// </summary>
		[DefaultValue(true), Category("Appearance"), Description("Indicates whether a border is drawn around a group.")]
		public bool ShowGroupBorder
		{
			get
			{
				return jt;
			}
			set
			{
				if (jt != value)
				{
					jt = value;

					// With jf set, a border change recalculates the layout; otherwise the control
					// is only repainted.
					if (jf)
						RecalculateLayout();
					else
						Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Determines which effect used when groups are being expanded/collapsed.
		/// </summary>
		[DefaultValue(Effect.Fade), Description("Indicates which effect to use when groups are expanded/collapsed."), Category("Behavior")]
		public Effect Effect
		{
			get 
			{
				return ju;
			}
			set
			{
				// The value is stored without a repaint; AnimateCollapseGroup reads it on each
				// animation to decide whether to apply RenderFade.
				ju = value;
			}
		}

		#endregion Public method
	}
}
