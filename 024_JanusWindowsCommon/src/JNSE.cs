/*
 * Shows a popup tip for a JanusSuperTip: it measures header, body and footer sections, creates a
 * borderless topmost window at the cursor or a given point, and paints it on WM_PAINT or, with
 * layered windows, as an alpha-blended bitmap with shadow and fade-in. MeasureTip must run before
 * PaintTip, since it fills the bounds fields that painting reads. a() or b(Point) arm the tip;
 * showTimer waits initialDelay, ToggleTip shows it and reuses showTimer for autoPopDelay, and the
 * next toggle hides it via o(). While shown the instance filters application messages, so mouse
 * presses hide it.
 */
namespace Janus.Windows.Common
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
        using System.Security;
        using System.Security.Permissions;
	using System.Resources;
	using System.Runtime.CompilerServices;

        internal class JNSE : NativeWindow, IMessageFilter
        {
            private const int WM_ACTIVATE = 6;
            private const int WM_PAINT = 15;
            private const int WM_ACTIVATEAPP = 28;
            private const int WM_SETCURSOR = 32;
            private const int WM_MOUSEACTIVATE = 33;
            private const int WM_NCHITTEST = 132;
            private const int WM_NCLBUTTONDOWN = 161;
            private const int WM_NCLBUTTONDBLCLK = 163;
            private const int WM_NCRBUTTONDOWN = 164;
            private const int WM_NCRBUTTONDBLCLK = 166;
            private const int WM_NCMBUTTONDOWN = 167;
            private const int WM_NCMBUTTONDBLCLK = 169;
            private const int WM_LBUTTONDOWN = 513;
            private const int WM_LBUTTONDBLCLK = 515;
            private const int WM_RBUTTONDOWN = 516;
            private const int WM_RBUTTONDBLCLK = 518;
            private const int WM_MBUTTONDOWN = 519;
            private const int WM_MBUTTONDBLCLK = 521;
            /// <summary>
            /// 1025 is WM_USER (1024) + 1; WndProc hides the tip when this message reaches the
            /// window.
            /// </summary>
            private const int WM_HIDETIP = 1025;
            private const int HTTRANSPARENT = -1;
            private const int MA_NOACTIVATE = 3;
            private const uint IDC_ARROW = 32512;
            private const int BITSPIXEL = 12;
            private const uint SWP_NOSIZE = 0x0001;
            private const uint SWP_NOACTIVATE = 0x0010;
            private const uint SWP_NOOWNERZORDER = 0x0200;
            private const int ULW_ALPHA = 2;

            private bool hasShadow;
            private Bitmap bottomRightShadow;
            private Bitmap bottomLeftShadow;
            private Bitmap topRightShadow;
            private Font textFont;
            private SuperTipSettings settings;
            private bool useDefaultTextRendering;
            private Rectangle headerTextBounds;
            private Rectangle bodyTextBounds;
            private Rectangle footerTextBounds;
            private Rectangle headerImageBounds;
            private Rectangle bodyImageBounds;
            private Rectangle footerImageBounds;
            private Rectangle separatorBounds;
            private bool allowShadow;
            /// <summary>
            /// When false, GetOpacity ignores the fading opacity and returns a fixed 150;
            /// InitializeTimers sets it to true.
            /// </summary>
            public bool dj;
            /// <summary>
            /// Base vertical padding added to the header text height in MeasureTip; the constructor
            /// sets it to 6.
            /// </summary>
            public int dk;
            private Color gradientColor;
            private Color borderColor;
            private Color separatorColor;
            private Font headerFont;
            private Font footerFont;
            private JanusSuperTip superTip;
            internal Control dv;
            private int initialDelay;
            private int autoPopDelay;
            private bool showAlways;
            private Timer popOutTimer;
            private bool isShown;
            /// <summary>
            /// Set once a show request is armed; a further request while it is set toggles the tip
            /// at once instead of restarting the delay. o() and p() clear it.
            /// </summary>
            public bool eb;
            private Timer showTimer;
            private Timer fadeTimer;
            /// <summary>
            /// True while showTimer is counting autoPopDelay rather than initialDelay, so its next
            /// tick hides the tip instead of showing it.
            /// </summary>
            private bool autoPopPending;
            private EventHandler shownHandler;
            /// <summary>
            /// Screen position and size of the tip window: MeasureTip supplies the size,
            /// AdjustLocation the position, and RenderLayeredWindow and c(Point) use both.
            /// </summary>
            private Rectangle bounds = Rectangle.Empty;
            /// <summary>
            /// Starting alpha for the fade-in; o() and p() reset it to 20 so each showing fades up
            /// from the same level.
            /// </summary>
            private int opacity = 20;
            private bool allowFade = true;
            /// <summary>
            /// Explicit placement point; when empty the tip is placed 16 pixels below the cursor
            /// instead.
            /// </summary>
            public Point du = Point.Empty;

            /// <summary>
            /// Delays and showAlways are read once here; later changes go through the accessor
            /// pairs below rather than back to superTip.
            /// </summary>
            internal JNSE (JanusSuperTip superTip, SuperTipSettings settings)
            {
                this.InitializeTimers();
                this.superTip = superTip;
                this.autoPopDelay = superTip.AutoPopDelay;
                this.initialDelay = superTip.InitialDelay;
                this.showAlways = superTip.ShowAlways;
                this.textFont = superTip.e();
                this.headerFont = superTip.c();
                this.footerFont = superTip.d();
                this.useDefaultTextRendering = true;
                this.dk = 6;
                this.allowShadow = true;
                this.settings = settings;

                // The Office2007 style takes gradient, border and separator colors from the
                // scheme's color table; other styles use system colors and leave gradientColor
                // unset, which only the Office2007 branch of PaintTip reads.
                if (settings.ToolTipStyle == ToolTipStyle.Office2007) {
                        Color[] the2007Colors = Office2007SchemeInformation.GetSchemeColors (superTip.Office2007ColorScheme, superTip.Office2007CustomColor);

                        this.gradientColor = the2007Colors [186];
                        this.borderColor = the2007Colors [188];
                        this.separatorColor = the2007Colors [187];
                    } else {
                        this.borderColor = SystemColors.WindowFrame;
                        this.separatorColor = SystemColors.ControlDark;
                    }
            }

            /// <summary>
            /// With dj true, the value InitializeTimers sets, this returns the fading opacity,
            /// which the fade keeps between 20 and 255.
            /// </summary>
            private int GetOpacity()
            {
                if (this.dj) {
                        return this.opacity;
                    } else {
                        return 150;
                    }
            }

            private void SetOpacity (int value)
            {
                this.opacity = value;
            }

            /// <summary>
            /// Draws a rounded outline: the four straight edges stop 2 pixels short of each corner
            /// and 4x4 antialiased quarter arcs close the gaps, after which the previous smoothing
            /// mode is restored.
            /// </summary>
            private void DrawBorder (Graphics g, Rectangle rect)
            {
                Pen pen = new Pen (this.borderColor);

                g.DrawLine (pen, rect.X + 2, rect.Y, rect.Right - 3, rect.Y);
                g.DrawLine (pen, rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3);
                g.DrawLine (pen, rect.Right - 3, rect.Bottom - 1, rect.X + 2, rect.Bottom - 1);
                g.DrawLine (pen, rect.X, rect.Bottom - 3, rect.X, rect.Y + 2);

                SmoothingMode oldMode = g.SmoothingMode;

                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawArc (pen, rect.X, rect.Y, 4, 4, -180, 90);
                g.DrawArc (pen, rect.Right - 5, rect.Y, 4, 4, -90, 90);
                g.DrawArc (pen, rect.X, rect.Bottom - 5, 4, 4, 180, -90);
                g.DrawArc (pen, rect.Right - 5, rect.Bottom - 5, 4, 4, 90, -90);
                g.SmoothingMode = oldMode;
                pen.Dispose();
            }

            /// <summary>
            /// Reads the image, text and separator bounds computed by MeasureTip, so it must not
            /// run before the tip has been measured.
            /// </summary>
            private void PaintTip (Graphics g, Rectangle rect)
            {
                // With a shadow, the last 4 pixels on the right and bottom are left for
                // DrawShadow; e.g. a 200x100 area paints a 196x96 tip body.
                if (this.hasShadow) {
                        rect.Width -= 4;
                        rect.Height -= 4;
                    }

                // Stops when the window is no larger than the shadow margin, so nothing is drawn
                // into a zero or negative area.
                if ((rect.Width <= 0) || (rect.Height <= 0)) {
                        return;
                    }

                if (this.hasShadow) {
                        this.DrawShadow (g, rect);
                    }

                Brush brush;

                if  (settings.ToolTipStyle == ToolTipStyle.Office2007) {
                brush = new LinearGradientBrush (rect, Color.White, this.gradientColor, LinearGradientMode.Vertical);
                }
                else {
                brush = new SolidBrush (superTip.BackColor);
                }

                // The fill is inset by 1 pixel so the border drawn afterwards sits on the outer
                // edge.
                g.FillRectangle (brush, Rectangle.Inflate (rect, -1, -1));
                brush.Dispose();
                this.DrawBorder (g, rect);

                JNSC textPainter = new JNSC (!this.useDefaultTextRendering);

                textPainter.a (StringAlignment.Near);
                textPainter.b (StringAlignment.Center);

                // settings.b, settings.c and settings.a supply the header, footer and body images
                // in that order, the same pairing MeasureTip uses when it fills the matching
                // bounds.
                Image image = this.settings.b (superTip);

                this.DrawSection (g, textPainter, image, settings.HeaderText, headerFont, this.headerImageBounds, this.headerTextBounds, superTip.HeaderForeColor);
                textPainter.a (true);

                image = this.settings.c (superTip);
                this.DrawSection (g, textPainter, image, settings.FooterText, footerFont, this.footerImageBounds, this.footerTextBounds, superTip.FooterForeColor);

                // The else case is exactly the case in which MeasureTip delegates to
                // MeasureSimpleTip (settings.d() true and no word wrap), so tips laid out there
                // keep the centered setting.
                if ((settings.WordWrap) || (!this.b().d())) {
                        textPainter.b (StringAlignment.Near);
                        textPainter.a (true);
                    } else {
                        textPainter.b (StringAlignment.Center);
                        textPainter.a (false);
                    }

                image = settings.a (this.superTip);
                this.DrawSection (g, textPainter, image, settings.Text, textFont, this.bodyImageBounds, this.bodyTextBounds, superTip.ForeColor);

                // MeasureTip assigns separatorBounds only when a footer text or footer image
                // exists.
                if (!this.separatorBounds.IsEmpty) {
                        this.DrawFooterSeparator (g);
                    }
            }

            /// <summary>
            /// Draws an optional image from its full source rectangle into imageBounds, then the
            /// text if it is non-empty, through the shared JNSC instance with whatever alignment
            /// the caller last set.
            /// </summary>
            private void DrawSection (Graphics g, JNSC textPainter, Image image, string text, Font font, Rectangle imageBounds, Rectangle textBounds, Color foreColor)
            {
                if (!(image == null)) {
                        g.DrawImage (image, imageBounds, new Rectangle (0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                    }

                if (text.Length > 0) {
                        textPainter.a (g, text, textBounds, font, foreColor);
                    }
            }

            /// <summary>
            /// Draws a two-pixel etched line at the top of separatorBounds: a separator-colored
            /// line with a white line directly beneath it, both starting 3 pixels in from the left.
            /// </summary>
            private void DrawFooterSeparator (Graphics g)
            {
                Pen pen = new Pen (this.separatorColor);

                g.DrawLine (pen, this.separatorBounds.Left + 3, this.separatorBounds.Top, this.separatorBounds.Width - 6, this.separatorBounds.Top);
                g.DrawLine (Pens.White, this.separatorBounds.Left + 3, this.separatorBounds.Top + 1, this.separatorBounds.Width - 6, this.separatorBounds.Top + 1);
                pen.Dispose();
            }

            /// <summary>
            /// Paints the shadow in the margin outside rect: a top-right corner tile, a gradient
            /// strip down the right side, a bottom-left tile, a strip along the bottom and a
            /// bottom-right tile. The strips fade from alpha 70 beside the tip to 0 away from it,
            /// shaped by the three-point blend.
            /// </summary>
            private void DrawShadow (Graphics g, Rectangle rect)
            {
                Color startColor = Color.FromArgb (70, Color.Black);
                Color endColor = Color.FromArgb (0, Color.Black);
                LinearGradientBrush brush;
                Rectangle shadowRect;
                Blend blend = new Blend (3);

                blend.Positions = new float[] {(float)0.0, (float)0.6, (float)1.0};
                blend.Factors = new float[] {(float)0.0, (float)0.4, (float)1.0};

                // Pieces are skipped when the tip is too short or narrow for them; e.g. a height
                // of 6 draws the corner tile but not the right strip, which would start 9 pixels
                // down with height -4.
                if (rect.Height >= 5) {
                        shadowRect = new Rectangle (rect.Right - 1, rect.Top + 4, 5, 5);
                        g.DrawImageUnscaled (this.GetTopRightShadow(), shadowRect);

                        if (rect.Height >= 8) {
                                shadowRect = new Rectangle (rect.Right - 1, rect.Top + 9, 6, rect.Height - 10);
                                brush = new LinearGradientBrush (shadowRect, startColor, endColor, (float)0.0);
                                brush.Blend = blend;
                                g.FillRectangle (brush, shadowRect);
                                brush.Dispose();
                            }
                    }

                if (rect.Width >= 5) {
                        shadowRect = new Rectangle (rect.Left + 4, rect.Bottom - 1, 5, 5);
                        g.DrawImageUnscaled (this.GetBottomLeftShadow(), shadowRect);
                        shadowRect = new Rectangle (rect.Left + 9, rect.Bottom - 1, rect.Width - 9, 6);
                        brush = new LinearGradientBrush (shadowRect, startColor, endColor, (float)90.0);
                        brush.Blend = blend;
                        g.FillRectangle (brush, shadowRect);
                        brush.Dispose();
                    }

                shadowRect = new Rectangle (rect.Right, rect.Bottom - 1, 5, 5);
                g.DrawImageUnscaled (this.GetBottomRightShadow(), shadowRect);
            }

            /// <summary>
            /// Wraps Graphics.FromHdc in an UnmanagedCode permission assert that finally reverts
            /// even if creation throws; the caller disposes the returned Graphics.
            /// </summary>
            internal static Graphics a (IntPtr hdc)
            {
                SecurityPermission permission = new SecurityPermission (SecurityPermissionFlag.UnmanagedCode);

                permission.Assert();

                try {
                    return Graphics.FromHdc (hdc);
                } finally {
                    SecurityPermission.RevertAssert();
                }
            }

            /// <summary>
            /// Computes the window size and, as side effects, the image and text bounds of header,
            /// body and footer and the separator position used by PaintTip. Layout runs top to
            /// bottom with cursorTop advancing past each section; the width is the largest of
            /// header, footer and preferred body width.
            /// </summary>
            private Size MeasureTip (bool isSemiTransparent)
            {
                // Tips without word wrap for which settings.d() is true use the one-row layout of
                // MeasureSimpleTip instead.
                if ((settings.d()) && (!settings.WordWrap)) {
                        return this.MeasureSimpleTip (isSemiTransparent);
                    }

                IntPtr dcLocked = JNSG.a (IntPtr.Zero);
                Graphics graphics = JNSE.a (dcLocked);
                JNSC textPainter = new JNSC (!this.useDefaultTextRendering);

                textPainter.a (StringAlignment.Near);
                textPainter.b (StringAlignment.Center);

                int headerHeight = 0;
                int footerHeight = 0;
                int bodyHeight = 0;
                int bodyWidth = 0;
                // cursorTop starts at 1 and moves 1 lower with a shadow; cursorLeft 3 is the left
                // inset every section starts from.
                int cursorTop = 1;
                int cursorLeft = 3;
                int tempCursorLeft = cursorLeft;

                if (this.hasShadow)
                  cursorTop++;

                int padX = dk;

                Image bodyImage = settings.a (superTip);
                Image headerIconImage = settings.b (superTip);
                Image footerIconImage = settings.c (superTip);

                // Header padding grows from dk to dk + 2 when a body follows, e.g. 6 becomes 8.
                if ((bodyImage != null) || (settings.Text.Length > 0))
                    padX += 2;

                if ((settings.HeaderText.Length > 0) || (headerIconImage != null))
                  {
                    SizeF headerTextSize = textPainter.a (graphics, settings.HeaderText, this.headerFont, 0, 0);

                    // Example: header text 100x15 with a body and dk 6 gives headerHeight 23 and,
                    // with no icon, bodyWidth 108 and headerTextBounds starting at x 3 with width
                    // 105.
                    headerHeight = (int) headerTextSize.Height + padX;

                    if (headerIconImage != null)
                      {
                        Size headerIconSize = headerIconImage.Size;

                        headerTextSize.Width += headerIconSize.Width + 9;

                        // An icon taller than the text sets the height instead, leaving 3 pixels
                        // above and below, and the icon is centered vertically in the header.
                        if (headerHeight < headerIconSize.Height + 6)
                          {
                              headerHeight = headerIconSize.Height + 6;
                          }

                        this.headerImageBounds = new Rectangle (cursorLeft + 4, cursorTop + (headerHeight - headerIconSize.Height) / 2, headerIconSize.Width, headerIconSize.Height);
                        tempCursorLeft += headerIconSize.Width + 9;
                      }

                    bodyWidth = (int) headerTextSize.Width + 8;
                    this.headerTextBounds = new Rectangle (tempCursorLeft, cursorTop, bodyWidth - tempCursorLeft, headerHeight);
                    cursorTop += headerHeight;
                    tempCursorLeft = cursorLeft;

                  }

                // The footer is measured twice: here only for its width, so the body can widen to
                // it, and again after the body for its height and bounds.
                int footerWidth = 0;

                if ((settings.FooterText.Length > 0) || (footerIconImage != null))
                  {
                    SizeF footerTextSize = textPainter.a (graphics, settings.FooterText, this.footerFont, 0, 0);

                    footerWidth = (int) footerTextSize.Width + 8;
                    if (footerIconImage != null)
                      {
                        footerWidth += footerIconImage.Width + 9;
                      }

                    if (footerWidth > bodyWidth)
                      {
                        bodyWidth = footerWidth;
                      }
                  }

                // Without an explicit BodyWidth the body aims for three times the header/footer
                // width, e.g. 108 becomes 324; a body image beside text adds its width plus 12,
                // e.g. 32 gives 368.
                int preferredDropDownWidth = bodyWidth * 3;

                if (superTip.BodyWidth > 0)
                  {
                    preferredDropDownWidth = superTip.BodyWidth;
                  }

                if (bodyImage != null)
                  {
                    int minBodyWidth = bodyImage.Width;

                    if (settings.Text.Length > 0)
                      {
                        preferredDropDownWidth += minBodyWidth + 12;
                      }
                  }

                // The result is never narrower than the header or footer, and the preferred width
                // only widens the tip when a body text or image exists.
                if (bodyWidth > preferredDropDownWidth)
                  {
                    preferredDropDownWidth = bodyWidth;
                  }

                if (bodyWidth < preferredDropDownWidth)
                  {
                    if ((settings.Text.Length > 0) || (bodyImage != null))
                      {
                        bodyWidth = preferredDropDownWidth;
                      }
                  }

                // Measure body text.

                if ((settings.Text.Length > 0) || (bodyImage != null))
                  {
                    // Text width is the body width less 18 pixels of margin and, with an image,
                    // less the image width plus 11; e.g. 368 with a 32-pixel image leaves 307.
                    int maxBodyTextWidth = bodyWidth - 18;

                    tempCursorLeft = cursorLeft + 9;

                    Size iconSize = Size.Empty;

                    if (bodyImage != null)
                      {
                        iconSize = bodyImage.Size;

                        bodyHeight = iconSize.Height + 12;
                        maxBodyTextWidth -= iconSize.Width + 11;
                      }

                    textPainter.a (true);

                    SizeF bodyTextSize = textPainter.a (graphics, settings.Text, this.textFont, maxBodyTextWidth, 0);

                    // Body height is the larger of image height + 12 and measured text height +
                    // 10, the text being measured against maxBodyTextWidth.
                    if (bodyHeight < (int) bodyTextSize.Height + 10)
                      {
                        bodyHeight = (int) bodyTextSize.Height + 10;
                      }

                    if (bodyImage != null)
                      {
                        this.bodyImageBounds = new Rectangle (cursorLeft + 11, cursorTop + 4, iconSize.Width, iconSize.Height);
                        tempCursorLeft += iconSize.Width + 12;
                      }

                    this.bodyTextBounds = new Rectangle (tempCursorLeft, cursorTop + 4, maxBodyTextWidth, bodyHeight);
                    cursorTop += bodyHeight;
                  }

                // Measure footer text.

                tempCursorLeft = cursorLeft;

                if ((settings.FooterText.Length > 0) || (footerIconImage != null))
                  {
                    // The separator occupies the last 2 pixels above the footer and spans the full
                    // body width.
                    this.separatorBounds = new Rectangle (cursorLeft, cursorTop - 2, bodyWidth, 2);

                    SizeF footerTextSize = textPainter.a (graphics, settings.FooterText, this.footerFont, 0, 0);

                    // Footer height is text height + 15, or icon height + 13 when that is larger,
                    // with the icon centered vertically in it.
                    footerHeight = (int) footerTextSize.Height + 15;

                    if (footerIconImage != null)
                      {
                        Size footerIconSize = footerIconImage.Size;

                        if (footerHeight < footerIconSize.Height + 13)
                          {
                              footerHeight = footerIconSize.Height + 13;
                          }

                        this.footerImageBounds = new Rectangle (cursorLeft + 4, cursorTop + (footerHeight - footerIconSize.Height) / 2, footerIconSize.Width, footerIconSize.Height);
                        tempCursorLeft += footerIconSize.Width + 9;
                      }

                    this.footerTextBounds = new Rectangle (tempCursorLeft, cursorTop, bodyWidth - tempCursorLeft, footerHeight);
                  }

                // Height is the sum of the three section heights; the starting cursorTop offset is
                // not added.
                Size result = new Size (bodyWidth, headerHeight + bodyHeight + footerHeight);

                graphics.Dispose();
                JNSG.mf (IntPtr.Zero, dcLocked);

                // The shadow margin adds 4 pixels of width and 6 of height; PaintTip takes 4 off
                // each before drawing the tip body.
                if (isSemiTransparent)
                  {
                    result.Width += 4;
                    result.Height += 6;
                  } 

                return result;
            }

            /// <summary>
            /// Lays out only the body text and body image on one row, with no header, footer or
            /// separator, filling bodyImageBounds and bodyTextBounds. Width is text width + image
            /// width + 9 + 5; height is text height + 4, or image height + 6 if larger; e.g. text
            /// 80x14 with a 16x16 image gives 110x22.
            /// </summary>
            private Size MeasureSimpleTip (bool isSemiTransparent)
            {
                // Measure size of tip window

                IntPtr dcLocked = JNSG.a (IntPtr.Zero);
                Graphics graphics = JNSE.a (dcLocked);
            JNSC textPainter = new JNSC ((this.useDefaultTextRendering == false));

                textPainter.a (StringAlignment.Near);
                textPainter.b (StringAlignment.Center);

                int footerHeight = 0;
                int footerWidth = 0;
                int cursorTop = 1;
                int cursorLeft = 3;
                int tempCursorLeft = cursorLeft;

                if (this.hasShadow)
                    cursorTop++;

                Image footerIconImage = settings.a (superTip);

                // With neither text nor image the size stays 0x0, plus the shadow margin when
                // requested.
                if ((settings.Text.Length > 0) || (footerIconImage != null))
                  {
                    SizeF footerTextSize = textPainter.a (graphics, settings.Text, this.textFont, 0, 0);

                    footerHeight = (int) footerTextSize.Height + 4;

                    if (footerIconImage != null)
                      {
                        Size footerIconSize = footerIconImage.Size;

                        footerTextSize.Width += footerIconSize.Width + 9;

                        if (footerHeight < footerIconSize.Height + 6)
                          {
                              footerHeight = footerIconSize.Height + 6;
                          }

                        this.bodyImageBounds = new Rectangle (cursorLeft + 4, cursorTop + (footerHeight - footerIconSize.Height) / 2, footerIconSize.Width, footerIconSize.Height);
                        tempCursorLeft += footerIconSize.Width + 9;
                      }

                    footerWidth = (int) footerTextSize.Width + 5;
                    this.bodyTextBounds = new Rectangle (tempCursorLeft, cursorTop, footerWidth - tempCursorLeft, footerHeight);
                  }

                Size result = new Size (footerWidth, footerHeight);

                graphics.Dispose();
                JNSG.mf (IntPtr.Zero, dcLocked);

                if (isSemiTransparent)
                  {
                    result.Width += 4;
                    result.Height += 6;
                  }

                return result;
            }

            public SuperTipSettings b()
            {
                return this.settings;
            }

            /// <summary>
            /// Forces creation of the control's handle so a valid handle can be passed to JNSG.b
            /// together with this window's handle.
            /// </summary>
            internal void a (Control control)
            {
                if (!control.IsHandleCreated) {
                        control.CreateControl();
                    }

                JNSG.b (this.Handle, control.Handle);
            }

            /// <summary>
            /// Shadow tiles are built lazily on first use and then kept for the life of the
            /// instance.
            /// </summary>
            private Image GetTopRightShadow()
            {
                if (this.topRightShadow == null) {
                        this.CreateTopRightShadow();
                    }

                return this.topRightShadow;
            }

            private Image GetBottomLeftShadow()
            {
                if (this.bottomLeftShadow == null) {
                        this.CreateBottomLeftShadow();
                    }

                return this.bottomLeftShadow;
            }

            private Image GetBottomRightShadow()
            {
                if (this.bottomRightShadow == null) {
                        this.CreateBottomRightShadow();
                    }

                return this.bottomRightShadow;
            }

            /// <summary>
            /// Builds a 5x5 black tile (Color.Empty has zero RGB) whose alpha at pixel (x, y)
            /// averages x*70/4 and (4-y)*70/4 with integer division: 70 at (4,0), 35 at (2,2), 0 at
            /// (0,4).
            /// </summary>
            private void CreateBottomLeftShadow()
            {
                Bitmap temp = new Bitmap (5, 5);
                int alphaValue = 70;
                int i;
                int j;

                for (i = 0; i < 5; i++) {
                    for (j = 0; j < 5; j++) {
                            int topHorzAlpha = (i * alphaValue) / 4;
                            int bottomHorzAlpha = ((4 - j) * alphaValue) / 4;
                            int alpha = (topHorzAlpha + bottomHorzAlpha) / 2;
                            Color color = Color.FromArgb (alpha, Color.Empty);

                            temp.SetPixel (i, j, color);
                        }
                }

                this.bottomLeftShadow = temp;
            }

            /// <summary>
            /// The same blend mirrored: pixel (x, y) averages (4-x)*70/4 and y*70/4, so alpha is 70
            /// at (0,4), where the right strip begins below, and 0 at (4,0).
            /// </summary>
            private void CreateTopRightShadow()
            {
                Bitmap temp = new Bitmap (5, 5);
                int alphaStep = 70;
                int i;
                int j;

                for (i = 0; i < 5; i++) {
                        for (j = 4; j >= 0; j += -1) {
                                int leftVertAlpha = ((4 - j) * alphaStep) / 4;
                                int rightVertAlpha = (i * alphaStep) / 4;
                                int alpha = (leftVertAlpha + rightVertAlpha) / 2;
                                Color color = Color.FromArgb (alpha, Color.Empty);

                                temp.SetPixel (j, i, color);
                            }
                    }

                this.topRightShadow = temp;
            }

            /// <summary>
            /// Uses a step of 65 and fades away from the top-left: alpha at (x, y) averages
            /// (4-x)*65/4 and (4-y)*65/4, giving 65 at (0,0), 32 at (2,2) and 0 at (4,4).
            /// </summary>
            private void CreateBottomRightShadow()
            {
		  Bitmap temp = new Bitmap( 5, 5 );

		  int alphaStep = 65;

		  for ( int i = 0; i < 5 ; i++ )
                  {
			for ( int j = 4; j >= 0 ; j-- )
                        {
			      int leftVertAlpha = ( ( 4 - j ) * alphaStep ) / 4;
			      int rightVertAlpha = ( ( 4 - i ) * alphaStep ) / 4;
			      int alpha = ( leftVertAlpha + rightVertAlpha ) / 2;
			      Color color = Color.FromArgb( alpha, Color.Empty );

			      temp.SetPixel( j, i, color );
			      }
		  }

		  this.bottomRightShadow = temp;
              }

		/// <summary>
		/// Reports support only when the OS feature is present and the depth queried with BITSPIXEL
		/// is at least 16 bits; any exception also yields false.
		/// </summary>
		private static bool IsLayeredWindowSupported()
            {
                  SecurityPermission sp = new SecurityPermission (SecurityPermissionFlag.UnmanagedCode);
                  sp.Assert();

                try {
                        if (!OSFeature.Feature.IsPresent (OSFeature.LayeredWindows)) {
                                return false;
                            }

                        IntPtr desktopHandle = JNSG.a (IntPtr.Zero);
                        IntPtr desktopDepthHandle = JNSG.a (desktopHandle, BITSPIXEL);
                        int depth = desktopDepthHandle.ToInt32();

                        JNSG.mf (IntPtr.Zero, desktopHandle);

                        if (depth < 16) {
                                return false;
                            }

                        return true;
                    } catch {
                        return false;
                    } finally {
                        SecurityPermission.RevertAssert();
                    }
            }

		/// <summary>
		/// Requires bounds.Size to be set already. The tip shifts left if it would pass the working
		/// area's right edge, never starts left of it, and moves above the point if it would pass
		/// the bottom. E.g. cursor (1900, 500), width 200, right edge 1920: x becomes 1720, y 516.
		/// </summary>
		private void AdjustLocation (Point location)
            {
                int x = location.X;
                int y = location.Y;

                if (this.du.IsEmpty) {
                        y += 16;
                    }

                // Screen.GetWorkingArea uses the screen containing the point, excluding taskbars
                // and docked bars.
                Rectangle screen = Screen.GetWorkingArea (location);

                if (x + this.bounds.Width > screen.Right) {
                        x = screen.Right - this.bounds.Width;
                    }

                if (x < screen.X) {
                        x = screen.X;
                    }

                if (y + this.bounds.Height > screen.Bottom) {
                        y -= this.bounds.Height;
                    }

                bounds.X = x;
                bounds.Y = y;
            }

		/// <summary>
		/// Measures, positions and creates the native window, then raises the shown event and
		/// starts the fade. Shadow and fade both need layered windows; without them the window is
		/// drawn only through WM_PAINT.
		/// </summary>
		private void CreateTipWindow()
            {
                bool isLayeredWindowSupported = (JNSE.IsLayeredWindowSupported() == true);

                this.hasShadow = ((isLayeredWindowSupported) && (this.allowShadow));
                this.bounds.Size = this.MeasureTip (this.hasShadow);

                if (this.du.IsEmpty) {
                        this.AdjustLocation (Cursor.Position);
                    } else {
                        this.AdjustLocation (this.du);
                    }

                CreateParams pa = new CreateParams();

                pa.X = this.bounds.X;
                pa.Y = this.bounds.Y;
                // int.MinValue is the 0x80000000 bit, WS_POPUP, giving a window without caption or
                // border.
                pa.Style = int.MinValue;
                pa.Height = this.bounds.Height;
                pa.Width = this.bounds.Width;
                pa.Parent = IntPtr.Zero;
                // WS_EX_TOOLWINDOW keeps the tip off the taskbar; WS_EX_LAYERED, added when
                // supported, is what lets RenderLayeredWindow apply per-pixel alpha.
                pa.ExStyle = 0x00000080 //WS_EX_TOOLWINDOW 
	                   + 0x00000008 //WS_EX_TOPMOST 
				 ;
                if (isLayeredWindowSupported) {
                        pa.ExStyle += 0x00080000; //WS_EX_LAYERED
                    }

                base.CreateHandle (pa);

                JNSG.mg (this.Handle, 4);
                this.OnShown (EventArgs.Empty);

                if (!this.allowFade) {
                        return;
                    }

                if (!(isLayeredWindowSupported)) {
                        return;
                    }

                // Auto-popping tips fade in on timer ticks from the current opacity, while
                // showAlways tips are rendered fully opaque at once; fadeTimer is recreated here
                // because o() disposes it.
                if (!(this.showAlways)) {
                        if (this.fadeTimer == null) {
                                this.fadeTimer = new Timer();
                                this.fadeTimer.Interval = 70;
                                this.fadeTimer.Tick += new EventHandler (OnFadeTimerTick);
                            }

                        this.fadeTimer.Start();

                        return;
                    }

                else {
                this.SetOpacity (255);
                this.RenderLayeredWindow();
                }
            }

            internal int k()
            {
                return this.initialDelay;
            }

            internal void b (int value)
            {
                this.initialDelay = value;
            }

            internal int l()
            {
                return this.autoPopDelay;
            }

            internal void c (int value)
            {
                this.autoPopDelay = value;
            }

            internal bool m()
            {
                return this.showAlways;
            }

            internal void c (bool value)
            {
                this.showAlways = value;
            }

            /// <summary>
            /// Arms the tip for a control at the cursor position.
            /// </summary>
            public void b (Control control)
            {
                this.a (control, Point.Empty);
            }

            /// <summary>
            /// Arms the tip at an explicit point without changing the recorded control: the first
            /// call starts showTimer for initialDelay, or shows at once when it is 0, and a call
            /// while armed toggles immediately.
            /// </summary>
            internal void b (Point location)
            {
                this.du = location;

                if (this.eb) {
                        this.ToggleTip();

                        return;
                    }

                this.eb = true;

                this.showTimer.Stop();

                if (this.initialDelay > 0) {
                        this.showTimer.Interval = this.initialDelay;
                        this.showTimer.Start();
                    } else {
                        this.ToggleTip();
                    }
            }

            /// <summary>
            /// Like b(Point) but also records the control whose top-level window's activation hides
            /// the tip; a null control skips the delay and toggles at once.
            /// </summary>
            public void a (Control control, Point location)
            {
                this.du = location;

                if (this.eb) {
                        this.ToggleTip();

                        return;
                    }

                this.eb = true;

                this.showTimer.Stop();

                this.dv = control;

                if ((this.initialDelay > 0) && (control != null)) {
                        this.showTimer.Interval = this.initialDelay;
                        this.showTimer.Start();
                    } else {
                        this.ToggleTip();
                    }
            }

            /// <summary>
            /// Registers this instance as a message filter under an UnmanagedCode assert before
            /// creating the window, so presses are caught for as long as the tip is visible.
            /// </summary>
            private void ShowTip()
            {
                SecurityPermission sp = new SecurityPermission (SecurityPermissionFlag.UnmanagedCode);

                sp.Assert();

                try {
                        Application.AddMessageFilter (this);
                    } finally {
                        SecurityPermission.RevertAssert();
                    }

                this.CreateTipWindow();
                JNSG.c (JNSG.a (IntPtr.Zero, IDC_ARROW));
                this.isShown = true;
            }

            /// <summary>
            /// Moves an existing tip window to location without resizing or activating it, and
            /// redraws it fully opaque when it is layered with a shadow.
            /// </summary>
            public void c (Point location)
            {
                this.SetOpacity (255);

                this.allowFade = false;

                this.bounds.Location = location;
                JNSG.a (this.Handle, IntPtr.Zero, location.X, location.Y, 0, 0, SWP_NOSIZE + SWP_NOACTIVATE + SWP_NOOWNERZORDER);

                if (this.hasShadow) {
                        this.RenderLayeredWindow();
                    }

                this.allowFade = true;
            }

            /// <summary>
            /// Hides the tip while keeping the instance reusable: clears the armed state, stops
            /// showTimer, resets opacity and autopop state and disposes fadeTimer. When shown, it
            /// destroys the window and starts a 10 ms popOutTimer whose tick removes the message
            /// filter; o() is itself called from PreFilterMessage, so the filter is not removed
            /// during that call.
            /// </summary>
            internal void o()
            {
                this.eb = false;

                if (this.showTimer != null)
                  {
                    this.showTimer.Stop();
                  }

                this.SetOpacity (20);

                this.autoPopPending = false;

                if (this.fadeTimer != null) {
                        this.fadeTimer.Stop();

                        if (this.fadeTimer != null) {
                                this.fadeTimer.Dispose();
                                this.fadeTimer = null;
                            }
                    }

                if (!(this.isShown)) {
                        return;
                    }

                JNSG.mg (this.Handle, 0);
                base.DestroyHandle();
                this.popOutTimer = new Timer();
                this.popOutTimer.Tick += new EventHandler (this.OnPopOutTimerTick);
                this.popOutTimer.Interval = 10;
                this.popOutTimer.Start();

                this.isShown = false;
            }

            /// <summary>
            /// Full teardown: like o() but also disposes showTimer, removes the message filter at
            /// once with any failure ignored, and disposes a pending popOutTimer. Afterwards
            /// showTimer and fadeTimer are both null.
            /// </summary>
            internal void p()
            {
                this.eb = false;

                if (this.showTimer != null) {
                        this.showTimer.Stop();

                        if (this.showTimer != null) {
                                this.showTimer.Dispose();
                                this.showTimer = null;
                            }
                    }

                if (this.fadeTimer != null) {
                        this.fadeTimer.Stop();

                        if (this.fadeTimer != null) {
                                this.fadeTimer.Dispose();
                                this.fadeTimer = null;
                            }
                    }

                this.SetOpacity (20);

                this.autoPopPending = false;

                if (!this.isShown) {
                        return;
                    }

                JNSG.mg (this.Handle, 0);
                base.DestroyHandle();

                SecurityPermission sp = new SecurityPermission (SecurityPermissionFlag.UnmanagedCode);

                sp.Assert();

                try {
                        try {
                                Application.RemoveMessageFilter (this);
                            } catch {
                            }
                    } finally {
                        SecurityPermission.RevertAssert();
                    }

                if (this.popOutTimer != null) {
                        this.popOutTimer.Stop();

                        if (this.popOutTimer != null) {
                                this.popOutTimer.Dispose();
                                this.popOutTimer = null;
                            }
                    }

                this.isShown = false;
            }

            /// <summary>
            /// Removes the message filter, ignoring failures, then disposes the one-shot timer; the
            /// field is cleared first so a later tick finds nothing to dispose.
            /// </summary>
            private void OnPopOutTimerTick (object sender, EventArgs e)
            {
                 SecurityPermission sp = new SecurityPermission (SecurityPermissionFlag.UnmanagedCode);
                 sp.Assert();

                try {
                    try {
                            Application.RemoveMessageFilter (this);
                        } catch {
                        }
                    } finally {
                        SecurityPermission.RevertAssert();
                    }

                Timer timer;

                if (this.popOutTimer != null) {
                        timer = this.popOutTimer;
                        this.popOutTimer = null;
                        timer.Stop();
                        timer.Dispose();
                    }
            }

            internal bool q()
            {
                return this.isShown;
            }

            /// <summary>
            /// Acts only when value differs from the shown state: true shows at once without any
            /// delay, false hides through o().
            /// </summary>
            internal void d (bool value)
            {
                if (!this.isShown != !value) {
                        if (value) {
                                this.ShowTip();
                            } else {
                                this.o();
                            }
                    }
            }

            [SecurityPermission (SecurityAction.LinkDemand , UnmanagedCode = true)]
	    protected override void WndProc (ref Message m)
	    {
            // Any button press on the tip or any WM_ACTIVATEAPP hides it, as does WM_HIDETIP sent
            // to the window.
            if (m.Msg == WM_HIDETIP) {
                    this.o();
                } else {
                    switch(m.Msg)
			{
                        case WM_NCHITTEST:
                            // HTTRANSPARENT lets mouse input pass through to the window beneath
                            // the tip.
                            m.Result = new IntPtr (HTTRANSPARENT);
                            break;
                        case WM_NCLBUTTONDOWN:
                        case WM_NCRBUTTONDOWN:
                        case WM_NCMBUTTONDOWN:
                        case WM_LBUTTONDOWN:
                        case WM_RBUTTONDOWN:
                        case WM_MBUTTONDOWN:
                            this.o();
                            break;
                        case WM_ACTIVATEAPP:
                            this.o();
                            break;
                        case WM_MOUSEACTIVATE:
                            // MA_NOACTIVATE keeps a click from activating the tip and taking focus
                            // from the application's window.
                            m.Result = (IntPtr) MA_NOACTIVATE;
                            break;
                        case WM_PAINT:
                            this.PaintWindow (m);
                            break;
                        case WM_SETCURSOR:
                            JNSG.c (JNSG.a (IntPtr.Zero, IDC_ARROW));
                            break;
			default:
                     		  base.WndProc (ref m);
			break;
			}
                    }
            }

            /// <summary>
            /// Paints the whole tip, shadow included, into a 32-bit ARGB bitmap so per-pixel alpha
            /// is kept, then passes it with the window's screen position, size and GetOpacity as
            /// constant alpha to the JNSG.a call with ULW_ALPHA. Each fade step and each move
            /// redraws from scratch.
            /// </summary>
            private void RenderLayeredWindow()
            {
                Bitmap temp = new Bitmap (this.bounds.Width, this.bounds.Height, PixelFormat.Format32bppArgb);
                Graphics tempGraphics = Graphics.FromImage (temp);
                Rectangle rect = new Rectangle (0, 0, this.bounds.Width, this.bounds.Height);

                // Antialiased text is set only when default text rendering is off, matching the
                // JNSC instances created with !useDefaultTextRendering.
                if (!this.useDefaultTextRendering)
                   tempGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                this.PaintTip (tempGraphics, rect);

                IntPtr ptrSrc = JNSG.a (IntPtr.Zero);
                IntPtr ptrDest = JNSG.b (ptrSrc);
                IntPtr hBitmap = temp.GetHbitmap (Color.FromArgb (0));
                IntPtr ohBitmap = JNSG.a (ptrDest, hBitmap);

                JNSG.w srcLoc;

                srcLoc.a = this.bounds.X;
                srcLoc.b = this.bounds.Y;

                JNSG.w destLoc;

                destLoc.a = 0;
                destLoc.b = 0;

                JNSG.x size;

                size.a = this.bounds.Width;
                size.b = this.bounds.Height;

                JNSG.y blend = new JNSG.y();

                blend.a = 0;
                // The opacity is cast to a byte, so it has to stay within 0..255; the fade clamps
                // it at 255.
                blend.c = (byte) this.GetOpacity();
                blend.b = 0;
                blend.d = 1;

                JNSG.a (this.Handle, ptrSrc, ref srcLoc, ref size, ptrDest, ref destLoc, 0, ref blend, ULW_ALPHA);
                JNSG.a (ptrDest, ohBitmap);
                JNSG.mf (IntPtr.Zero, ptrSrc);
                JNSG.d (hBitmap);
                JNSG.me (ptrDest);
                tempGraphics.Dispose();
                temp.Dispose();
             }

		/// <summary>
		/// Handles WM_PAINT by painting into an off-screen bitmap of the window size and copying it
		/// in one DrawImageUnscaled, so the window is never seen half drawn; JNSG.mh is paired with
		/// the JNSG.a call that supplied dcSource.
		/// </summary>
		protected void PaintWindow (Message message)
            {
                JNSG.z lParam = new JNSG.z();
                IntPtr dcSource = JNSG.a (message.HWnd, ref lParam);
                JNSG.e rc = new JNSG.e();

                JNSG.a (message.HWnd, ref rc);

                // rc.c - rc.a and rc.d - rc.b serve as the width and height of the painted area.
                Rectangle r = new Rectangle (0, 0, rc.c - rc.a, rc.d - rc.b);
                Graphics graphics = JNSE.a (dcSource);
                Bitmap temp = new Bitmap (r.Width, r.Height);
                Graphics tempGraphics = Graphics.FromImage (temp);

            if (!this.useDefaultTextRendering)
                  tempGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                this.PaintTip (tempGraphics, r);
                graphics.DrawImageUnscaled (temp, 0, 0);
                tempGraphics.Dispose();
                temp.Dispose();
                graphics.Dispose();
                JNSG.mh (message.HWnd, ref lParam);
            }

            /// <summary>
            /// Runs before any other setup in the constructor; the 70 ms fade interval is the same
            /// one CreateTipWindow uses when it recreates fadeTimer.
            /// </summary>
            private void InitializeTimers()
            {
                this.dj = true;
                this.showTimer = new Timer();
                this.showTimer.Tick += new EventHandler (OnShowTimerTick);
                this.fadeTimer = new Timer();
                this.fadeTimer.Interval = 70;
                this.fadeTimer.Tick += new EventHandler (OnFadeTimerTick);
            }

            /// <summary>
            /// Each 70 ms tick raises opacity by 80 and clamps at 255, e.g. 20, 100, 180, 255,
            /// stopping after the third tick.
            /// </summary>
            private void OnFadeTimerTick (object sender, EventArgs e)
            {
                if (this.GetOpacity() + 80 < 255) {
                        this.SetOpacity (this.GetOpacity() + 80);
                    } else {
                        this.SetOpacity (255);
                    }

                this.RenderLayeredWindow();

                if (this.GetOpacity() >= 255) {
                        fadeTimer.Stop();
                    }
            }

            /// <summary>
            /// Stops showTimer before toggling, because ToggleTip may restart it for the autopop
            /// period.
            /// </summary>
            private void OnShowTimerTick (object sender, EventArgs e)
            {
                if (this.showTimer != null) {
                        this.showTimer.Stop();
                    }

                this.ToggleTip();
            }

            /// <summary>
            /// showTimer serves both delays: the first toggle shows the tip and, unless showAlways,
            /// restarts the timer with autoPopDelay and sets autoPopPending, so the next tick or
            /// toggle hides it through o().
            /// </summary>
            private void ToggleTip()
            {
                if (!(this.autoPopPending)) {
                        this.ShowTip();

                        if (!(this.showAlways)) {
                                this.showTimer.Interval = this.autoPopDelay;
                                this.autoPopPending = true;
                                this.showTimer.Start();
                            }
                    } else {
                        this.o();
                    }
            }

            /// <summary>
            /// Sees every message of the application's loop while the tip is shown; returning false
            /// lets each one through unchanged.
            /// </summary>
            bool IMessageFilter.PreFilterMessage (ref Message m)
            {
            switch (m.Msg) {
                // WM_ACTIVATE for the recorded control's top-level window, or for the control
                // itself when it has none, hides the tip.
                case WM_ACTIVATE:
                        if (this.dv != null) {
                                UIPermission up = new UIPermission (UIPermissionWindow.AllWindows);
                                up.Assert();

                                try {
                                        if (this.dv.TopLevelControl != null) {
                                                if (m.HWnd == this.dv.TopLevelControl.Handle) {
                                                        this.o();
                                                    }
                                            } else if (this.dv.Handle == m.HWnd) {
                                                    this.o();
                                                }
                                    } finally {
                                        UIPermission.RevertAssert();
                                    }
                            }

                        break;
                // Any mouse button press or double-click anywhere in the application hides the
                // tip.
                case WM_NCLBUTTONDOWN:
                case WM_NCLBUTTONDBLCLK:
                case WM_NCRBUTTONDOWN:
                case WM_NCRBUTTONDBLCLK:
                case WM_NCMBUTTONDOWN:
                case WM_NCMBUTTONDBLCLK:
                case WM_LBUTTONDOWN:
                case WM_LBUTTONDBLCLK:
                case WM_RBUTTONDOWN:
                case WM_RBUTTONDBLCLK:
                case WM_MBUTTONDOWN:
                case WM_MBUTTONDBLCLK:
			this.o();
                        break;
                }

                return false;
            }

            /// <summary>
            /// Synchronized locks the instance while the handler list is combined or removed.
            /// </summary>
            [MethodImpl (MethodImplOptions.Synchronized)]
            public void a (EventHandler value)
            {
                this.shownHandler = (EventHandler) Delegate.Combine (this.shownHandler, value);
            }

            [MethodImpl (MethodImplOptions.Synchronized)]
            public void b (EventHandler value)
            {
                this.shownHandler = (EventHandler) Delegate.Remove (this.shownHandler, value);
            }

            /// <summary>
            /// Raised by CreateTipWindow once the window handle exists, before any fade starts.
            /// </summary>
            protected virtual void OnShown (EventArgs e)
            {
                if (shownHandler != null) {
                        this.shownHandler (this, e);
                    }
            }
        }
}
