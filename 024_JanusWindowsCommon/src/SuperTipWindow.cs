/*
 * Draws and runs a borderless popup tooltip window with an optional header, body and footer, each
 * of which may have an image and text. Show arms a delay timer, and each tick of that timer goes
 * through InitializeTooltip: the first tick opens the window and rearms the same timer with the
 * auto-pop delay, and the next tick closes it. Open measures the content, which also fills the
 * layout rectangles that the drawing code reads, then places and creates the window. When layered
 * windows are available, the content is rendered into an ARGB bitmap with a drop shadow and fades
 * in. While the window is open, it is registered as an application message filter so that clicks
 * and activation changes elsewhere close it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
	internal class SuperTipWindow : NativeWindow, IMessageFilter
	{
		/// <summary>
		/// Set on each open when the system supports layered windows and shadows are enabled; it
		/// reserves a 4-pixel margin for the shadow in both layout and drawing.
		/// </summary>
		private bool useShadow;

		/// <summary>
		/// Shadow corner tiles are built lazily on first use and then reused on every repaint.
		/// </summary>
		private Bitmap bottomRightShadow;

		private Bitmap bottomLeftShadow;

		private Bitmap topRightShadow;

		private Font textFont;

		private SuperTipSettings tipSettings;

		/// <summary>
		/// Holds the window's screen position and its measured size, with the shadow included;
		/// UpdateLayeredWindowRegion paints exactly this area.
		/// </summary>
		private Rectangle bounds = Rectangle.Empty;

		private bool systemTextRendering;

		/// <summary>
		/// These layout rectangles are filled by MeasureSuperTip or PlainText and read by
		/// DrawTooltip, so measuring must happen before any drawing.
		/// </summary>
		private Rectangle headerTextBounds;

		private Rectangle bodyTextBounds;

		private Rectangle footerTextBounds;

		private Rectangle headerImageBounds;

		private Rectangle bodyImageBounds;

		private Rectangle footerImageBounds;

		private Rectangle separatorBounds;

		private bool shadowEnabled;

		public bool fadeEnabled;

		public int headerPadding;

		private Color gradientColor;

		private Color borderColor;

		private Color separatorColor;

		private Font headerFont;

		private Font footerFont;

		private JanusSuperTip tip;

		internal Control owner;

		private int initialDelay;

		private int autoPopDelay;

		private bool showAlways;

		/// <summary>
		/// Constant alpha passed to UpdateLayeredWindow; it starts at 20 and is raised in steps by
		/// the fade timer.
		/// </summary>
		private int opacity = 20;

		/// <summary>
		/// MoveTo clears this flag only while it repositions the window.
		/// </summary>
		private bool fadeOnShow = true;

		/// <summary>
		/// When this is empty, the tooltip follows the cursor and drops 16 pixels below it;
		/// otherwise it is placed at this screen point.
		/// </summary>
		public Point location = Point.Empty;

		/// <summary>
		/// Removes the message filter on a later tick after Close, so that removal does not happen
		/// inside the PreFilterMessage call that triggered Close.
		/// </summary>
		private System.Windows.Forms.Timer filterTimer;

		private bool isOpen;

		/// <summary>
		/// Set by Show and cleared by Close and Destroy; a second Show while it is set skips the
		/// delay and acts at once.
		/// </summary>
		public bool showPending;

		/// <summary>
		/// One timer serves both the initial delay and the auto-pop delay; autoPopStarted tells
		/// TimerElapsed which of the two has run out.
		/// </summary>
		private System.Windows.Forms.Timer delayTimer;

		private System.Windows.Forms.Timer fadeTimer;

		/// <summary>
		/// After the window opens, this records that the delay timer is now counting down to close
		/// it.
		/// </summary>
		private bool autoPopStarted;

		public event EventHandler Shown;

		private int RequestedRegionOpacity
		{
			get
			{
				// When fading is off, a fixed partial opacity of 150 is returned no matter what
				// value is stored.
				if (!fadeEnabled)
				{
					return 150;
				}
				return opacity;
			}
			set
			{
				opacity = value;
			}
		}

		internal SuperTipWindow(JanusSuperTip superTip, SuperTipSettings settings)
		{
			// Timers are created first, so that Show can use delayTimer right away.
			CreateTimer();
			tip = superTip;
			autoPopDelay = superTip.AutoPopDelay;
			initialDelay = superTip.InitialDelay;
			showAlways = superTip.ShowAlways;
			textFont = superTip.GetActualToolTipFont();
			headerFont = superTip.GetActualFont();
			footerFont = superTip.GetActuFooterFont();
			systemTextRendering = true;
			headerPadding = 6;
			shadowEnabled = true;
			tipSettings = settings;
			// Only the Office2007 style reads its gradient, border and separator colors from the
			// color scheme; other styles use system colors for the border and separator.
			if (settings.ToolTipStyle == ToolTipStyle.Office2007)
			{
				Color[] schemeColors = Office2007SchemeInformation.GetSchemeColors(superTip.Office2007ColorScheme, superTip.Office2007CustomColor);
				gradientColor = schemeColors[186];
				borderColor = schemeColors[188];
				separatorColor = schemeColors[187];
			}
			else
			{
				borderColor = SystemColors.WindowFrame;
				separatorColor = SystemColors.ControlDark;
			}
		}

		/// <summary>
		/// Despite its name, this draws the whole rounded border. The four edges stop 2 or 3 pixels
		/// short of each corner, and 4x4 antialiased arcs close the gaps. The caller's smoothing
		/// mode is restored afterwards.
		/// </summary>
		private void DrawTopLeftMargins(Graphics g, Rectangle TooltipRectangle)
		{
			Pen pen = new Pen(borderColor);
			g.DrawLine(pen, TooltipRectangle.X + 2, TooltipRectangle.Y, TooltipRectangle.Right - 3, TooltipRectangle.Y);
			g.DrawLine(pen, TooltipRectangle.Right - 1, TooltipRectangle.Y + 2, TooltipRectangle.Right - 1, TooltipRectangle.Bottom - 3);
			g.DrawLine(pen, TooltipRectangle.Right - 3, TooltipRectangle.Bottom - 1, TooltipRectangle.X + 2, TooltipRectangle.Bottom - 1);
			g.DrawLine(pen, TooltipRectangle.X, TooltipRectangle.Bottom - 3, TooltipRectangle.X, TooltipRectangle.Y + 2);
			System.Drawing.Drawing2D.SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			g.DrawArc(pen, TooltipRectangle.X, TooltipRectangle.Y, 4, 4, -180, 90);
			g.DrawArc(pen, TooltipRectangle.Right - 5, TooltipRectangle.Y, 4, 4, -90, 90);
			g.DrawArc(pen, TooltipRectangle.X, TooltipRectangle.Bottom - 5, 4, 4, 180, -90);
			g.DrawArc(pen, TooltipRectangle.Right - 5, TooltipRectangle.Bottom - 5, 4, 4, 90, -90);
			g.SmoothingMode = smoothingMode;
			pen.Dispose();
		}

		private void DrawTooltip(Graphics g, Rectangle rect)
		{
			// The 4-pixel strip on the right and bottom is left for DrawShadow, so a 200x100
			// window draws a 196x96 body.
			if (useShadow)
			{
				rect.Width -= 4;
				rect.Height -= 4;
			}
			if (rect.Width > 0 && rect.Height > 0)
			{
				if (useShadow)
				{
					DrawShadow(g, rect);
				}
				Brush brush;
				if (tipSettings.ToolTipStyle == ToolTipStyle.Standard)
				{
					brush = new SolidBrush(tip.BackColor);
				}
				else
				{
					brush = new LinearGradientBrush(rect, Color.White, gradientColor, LinearGradientMode.Vertical);
				}
				// The fill is inset by one pixel so that the border drawn next is not covered.
				g.FillRectangle(brush, Rectangle.Inflate(rect, -1, -1));
				brush.Dispose();
				DrawTopLeftMargins(g, rect);
				// Sections are drawn in this order: the header with no wrap and centered
				// vertically, the footer with word wrap, and then the body with a wrap mode that
				// depends on the settings.
				TextFormatter format = new TextFormatter(!systemTextRendering);
				format.Alignment = StringAlignment.Near;
				format.LineAlignment = StringAlignment.Center;
				Image image = tipSettings.GetHeaderImage(tip);
				DrawBox(g, format, image, tipSettings.HeaderText, headerFont, headerImageBounds, headerTextBounds, tip.HeaderForeColor);
				format.WordWrap = true;
				image = tipSettings.GetFooterImage(tip);
				DrawBox(g, format, image, tipSettings.FooterText, footerFont, footerImageBounds, footerTextBounds, tip.FooterForeColor);
				if (tipSettings.WordWrap || !Settings.CanUseHeader_Footer())
				{
					format.LineAlignment = StringAlignment.Near;
					format.WordWrap = true;
				}
				else
				{
					format.LineAlignment = StringAlignment.Center;
					format.WordWrap = false;
				}
				image = tipSettings.GetImage(tip);
				DrawBox(g, format, image, tipSettings.Text, textFont, bodyImageBounds, bodyTextBounds, tip.ForeColor);
				// separatorBounds is set only when MeasureSuperTip lays out a footer.
				if (!separatorBounds.IsEmpty)
				{
					DrawDelimiter(g);
				}
			}
		}

		/// <summary>
		/// The image is scaled into its rectangle. Text is drawn only when the string is non-empty,
		/// so the caller must pass a non-null string.
		/// </summary>
		private void DrawBox(Graphics g, TextFormatter format, Image img, string text, Font font, Rectangle imageRectangle, Rectangle textRectangle, Color textColor)
		{
			if (img != null)
			{
				g.DrawImage(img, imageRectangle, new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
			}
			if (text.Length > 0)
			{
				format.DrawText(g, text, textRectangle, font, textColor);
			}
		}

		private void DrawDelimiter(Graphics g)
		{
			Pen pen = new Pen(separatorColor);
			// The dark line is drawn first, and the white line one pixel below gives the separator
			// an etched look.
			g.DrawLine(pen, separatorBounds.Left + 3, separatorBounds.Top, separatorBounds.Width - 6, separatorBounds.Top);
			g.DrawLine(Pens.White, separatorBounds.Left + 3, separatorBounds.Top + 1, separatorBounds.Width - 6, separatorBounds.Top + 1);
			pen.Dispose();
		}

		/// <summary>
		/// The shadow is drawn in the margin outside the body rectangle. It uses a corner tile at
		/// the top right, a gradient strip down the right side, a corner tile and a gradient strip
		/// along the bottom, and a corner tile at the bottom right. The blend keeps the shadow
		/// light near the edge and fades it out over the strip.
		/// </summary>
		private void DrawShadow(Graphics g, Rectangle Rect)
		{
			Color shadowColor = Color.FromArgb(70, Color.Black);
			Color clearColor = Color.FromArgb(0, Color.Black);
			LinearGradientBrush linearGradientBrush = null;
			Rectangle rect = default(Rectangle);
			Blend blend = new Blend(3);
			blend.Positions = new float[] { 0f, 0.6f, 1f };
			blend.Factors = new float[] { 0f, 0.4f, 1f };
			// On short bodies the right-side pieces are skipped. The tile needs a height of 5 and
			// the strip needs a height of 8, because the strip height is Rect.Height - 10.
			if (Rect.Height >= 5)
			{
				rect = new Rectangle(Rect.Right - 1, Rect.Top + 4, 5, 5);
				g.DrawImageUnscaled(TopRightShadowImage, rect);
				if (Rect.Height >= 8)
				{
					rect = new Rectangle(Rect.Right - 1, Rect.Top + 9, 6, Rect.Height - 10);
					linearGradientBrush = new LinearGradientBrush(rect, shadowColor, clearColor, 0f);
					linearGradientBrush.Blend = blend;
					g.FillRectangle(linearGradientBrush, rect);
					linearGradientBrush.Dispose();
				}
			}
			if (Rect.Width >= 5)
			{
				rect = new Rectangle(Rect.Left + 4, Rect.Bottom - 1, 5, 5);
				g.DrawImageUnscaled(BottomLeftShadowImage, rect);
				rect = new Rectangle(Rect.Left + 9, Rect.Bottom - 1, Rect.Width - 9, 6);
				linearGradientBrush = new LinearGradientBrush(rect, shadowColor, clearColor, 90f);
				linearGradientBrush.Blend = blend;
				g.FillRectangle(linearGradientBrush, rect);
				linearGradientBrush.Dispose();
			}
			rect = new Rectangle(Rect.Right, Rect.Bottom - 1, 5, 5);
			g.DrawImageUnscaled(BottomRightShadowImage, rect);
		}

		/// <summary>
		/// Asserts unmanaged-code permission only for the FromHdc call. The caller owns the
		/// returned Graphics and the device context, and must dispose and release both.
		/// </summary>
		internal static Graphics GRAPHICS_FROM_HDC(nint hdc)
		{
			new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
			try
			{
				return Graphics.FromHdc(hdc);
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Computes the window size and fills every layout rectangle. Layout runs top to bottom:
		/// header, then body, then footer, with a 3-pixel left margin and a top offset of 1, or 2
		/// when there is a shadow. The shadow adds 4 to the width and 6 to the height.
		/// </summary>
		private Size MeasureSuperTip(bool withShadow)
		{
			// When this returns true, only the body is laid out, through PlainText.
			if (tipSettings.CanUseHeader_Footer())
			{
				return PlainText(withShadow);
			}
			nint hdc = WinApi.GetDC(IntPtr.Zero);
			Graphics graphics = GRAPHICS_FROM_HDC(hdc);
			TextFormatter format = new TextFormatter(!systemTextRendering);
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			int bodyHeight = 0;
			int headerHeight = 0;
			int footerHeight = 0;
			int width = 0;
			int top = 1;
			int margin = 3;
			int left = margin;
			if (useShadow)
			{
				top++;
			}
			int headerSpacing = headerPadding;
			Image bodyImage = tipSettings.GetImage(tip);
			Image headerImage = tipSettings.GetHeaderImage(tip);
			Image footerImage = tipSettings.GetFooterImage(tip);
			if (bodyImage != null || tipSettings.Text.Length > 0)
			{
				// When a body follows, the header gets 2 extra pixels: with the default padding of
				// 6 and a 16-pixel header text, the header is 24 pixels high.
				headerSpacing += 2;
			}
			if (tipSettings.HeaderText.Length > 0 || headerImage != null)
			{
				SizeF headerSize = format.MeasureText(graphics, tipSettings.HeaderText, headerFont, 0, 0);
				headerHeight = (int)headerSize.Height + headerSpacing;
				if (headerImage != null)
				{
					Size imageSize = headerImage.Size;
					headerSize.Width += (float)(imageSize.Width + 9);
					// The header is at least 6 pixels taller than its image. A 32-pixel image
					// raises the 24-pixel header in the earlier example to 38, and the image is
					// centered in it.
					if (headerHeight < imageSize.Height + 6)
					{
						headerHeight = imageSize.Height + 6;
					}
					headerImageBounds = new Rectangle(margin + 4, top + (headerHeight - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
					left += imageSize.Width + 9;
				}
				// Example: a header text 100 wide plus a 32-wide image plus 9 gives 141, and
				// adding 8 makes the width 149.
				width = (int)headerSize.Width + 8;
				headerTextBounds = new Rectangle(left, top, width - left, headerHeight);
				top += headerHeight;
			}
			int footerWidth = 0;
			// The footer is measured early here only so that it can widen the tooltip; its height
			// is computed after the body.
			if (tipSettings.FooterText.Length > 0 || footerImage != null)
			{
				SizeF footerSize = format.MeasureText(graphics, tipSettings.FooterText, footerFont, 0, 0);
				footerWidth = (int)footerSize.Width + 8;
				if (footerImage != null)
				{
					footerWidth += footerImage.Width + 9;
				}
				if (footerWidth > width)
				{
					width = footerWidth;
				}
			}
			// By default the body is three times the header or footer width: with a width of 149
			// it is 447, leaving 429 for text after the 18-pixel margins. A positive tip.BodyWidth
			// replaces this default.
			int bodyWidth = width * 3;
			if (tip.BodyWidth > 0 && !tipSettings.CanUseHeader_Footer())
			{
				bodyWidth = tip.BodyWidth;
			}
			if (bodyImage != null)
			{
				int imageWidth = bodyImage.Width;
				if (tipSettings.Text.Length > 0)
				{
					bodyWidth += imageWidth + 12;
				}
			}
			if (width > bodyWidth)
			{
				bodyWidth = width;
			}
			// The window only grows to the body width when there is body content; a header-only
			// tip keeps its header width.
			if (width < bodyWidth && (tipSettings.Text.Length > 0 || bodyImage != null))
			{
				width = bodyWidth;
			}
			if (tipSettings.Text.Length > 0 || bodyImage != null)
			{
				int textWidth = width - 18;
				left = margin + 9;
				Size imageSize = Size.Empty;
				if (bodyImage != null)
				{
					imageSize = bodyImage.Size;
					bodyHeight = imageSize.Height + 12;
					textWidth -= imageSize.Width + 11;
				}
				format.WordWrap = true;
				SizeF textSize;
				// Without a header, a footer or a fixed body width, the width is still 0, so the
				// text is measured unconstrained and its measured width sets the window width.
				if (width <= 0)
				{
					textSize = format.MeasureText(graphics, tipSettings.Text, textFont, 0, 0);
					textWidth = (int)textSize.Width;
					width = textWidth + 18;
				}
				else
				{
					textSize = format.MeasureText(graphics, tipSettings.Text, textFont, textWidth, 0);
				}
				if (bodyHeight < (int)textSize.Height + 10)
				{
					bodyHeight = (int)textSize.Height + 10;
				}
				if (bodyImage != null)
				{
					bodyImageBounds = new Rectangle(margin + 11, top + 4, imageSize.Width, imageSize.Height);
					left += imageSize.Width + 12;
				}
				bodyTextBounds = new Rectangle(left, top + 4, textWidth, bodyHeight);
				top += bodyHeight;
			}
			left = margin;
			if (tipSettings.FooterText.Length > 0 || footerImage != null)
			{
				// The separator sits 2 pixels above the footer, across the full content width.
				separatorBounds = new Rectangle(margin, top - 2, width, 2);
				SizeF footerSize = format.MeasureText(graphics, tipSettings.FooterText, footerFont, 0, 0);
				// The footer gets 15 pixels of padding, or the image height plus 13 when that is
				// larger.
				footerHeight = (int)footerSize.Height + 15;
				if (footerImage != null)
				{
					Size imageSize = footerImage.Size;
					if (footerHeight < imageSize.Height + 13)
					{
						footerHeight = imageSize.Height + 13;
					}
					footerImageBounds = new Rectangle(margin + 4, top + (footerHeight - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
					left += imageSize.Width + 9;
				}
				footerTextBounds = new Rectangle(left, top, width - left, footerHeight);
			}
			Size result = new Size(width, headerHeight + bodyHeight + footerHeight);
			graphics.Dispose();
			WinApi.ReleaseDC(IntPtr.Zero, hdc);
			if (withShadow)
			{
				result.Width += 4;
				result.Height += 6;
			}
			return result;
		}

		/// <summary>
		/// Lays out only the body, as one row of image and text. The height is the text height plus
		/// 4, or the image height plus 6 when that is larger. The width is the text width plus 5,
		/// plus the image width and 9 when there is an image. With word wrap on, text wraps at
		/// tip.BodyWidth.
		/// </summary>
		private Size PlainText(bool withShadow)
		{
			nint hdc = WinApi.GetDC(IntPtr.Zero);
			Graphics graphics = GRAPHICS_FROM_HDC(hdc);
			TextFormatter format = new TextFormatter(!systemTextRendering);
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			format.WordWrap = tipSettings.WordWrap;
			int maxWidth = 0;
			if (format.WordWrap)
			{
				maxWidth = tip.BodyWidth;
			}
			int height = 0;
			int width = 0;
			int top = 1;
			int margin = 3;
			int left = margin;
			if (useShadow)
			{
				top++;
			}
			Image image = tipSettings.GetImage(tip);
			if (tipSettings.Text.Length > 0 || image != null)
			{
				SizeF textSize = format.MeasureText(graphics, tipSettings.Text, textFont, maxWidth, 0);
				height = (int)textSize.Height + 4;
				if (image != null)
				{
					Size size = image.Size;
					textSize.Width += (float)(size.Width + 9);
					if (height < size.Height + 6)
					{
						height = size.Height + 6;
					}
					bodyImageBounds = new Rectangle(margin + 4, top + (height - size.Height) / 2, size.Width, size.Height);
					left += size.Width + 9;
				}
				width = (int)textSize.Width + 5;
				bodyTextBounds = new Rectangle(left, top, width - left, height);
			}
			Size result = new Size(width, height);
			graphics.Dispose();
			WinApi.ReleaseDC(IntPtr.Zero, hdc);
			if (withShadow)
			{
				result.Width += 4;
				result.Height += 6;
			}
			return result;
		}

		public SuperTipSettings Settings
		{
			get
			{
				return tipSettings;
			}
		}

		/// <summary>
		/// Makes sure the control has a native handle, then reparents the tooltip window under it.
		/// </summary>
		internal void SetOwner(Control control)
		{
			if (!control.IsHandleCreated)
			{
				control.CreateControl();
			}
			WinApi.SetParent(Handle, control.Handle);
		}

		private Image TopRightShadowImage
		{
			get
			{
				if (topRightShadow == null)
				{
					CreateTopRightShadow();
				}
				return topRightShadow;
			}
		}

		private Image BottomLeftShadowImage
		{
			get
			{
				if (bottomLeftShadow == null)
				{
					CreateBottomLeftShadow();
				}
				return bottomLeftShadow;
			}
		}

		private Image BottomRightShadowImage
		{
			get
			{
				if (bottomRightShadow == null)
				{
					CreateBottomRightShadow();
				}
				return bottomRightShadow;
			}
		}

		/// <summary>
		/// Fills a 5x5 tile whose alpha is the average of a horizontal ramp and a vertical ramp,
		/// each going from 0 to 70. Here, pixel (4,0) gets 70 and pixel (0,4) gets 0. The top-right
		/// tile mirrors this and is strongest at (0,4).
		/// </summary>
		private void CreateBottomLeftShadow()
		{
			Bitmap bitmap = new Bitmap(5, 5);
			int maxAlpha = 70;
			for (int x = 0; x < 5; x++)
			{
				for (int y = 0; y < 5; y++)
				{
					int alphaX = x * maxAlpha / 4;
					int alphaY = (4 - y) * maxAlpha / 4;
					int alpha = (alphaX + alphaY) / 2;
					Color color = Color.FromArgb(alpha, Color.Empty);
					bitmap.SetPixel(x, y, color);
				}
			}
			bottomLeftShadow = bitmap;
		}

		private void CreateTopRightShadow()
		{
			Bitmap bitmap = new Bitmap(5, 5);
			int maxAlpha = 70;
			for (int y = 0; y < 5; y++)
			{
				for (int x = 4; x >= 0; x--)
				{
					int alphaX = (4 - x) * maxAlpha / 4;
					int alphaY = y * maxAlpha / 4;
					int alpha = (alphaX + alphaY) / 2;
					Color color = Color.FromArgb(alpha, Color.Empty);
					bitmap.SetPixel(x, y, color);
				}
			}
			topRightShadow = bitmap;
		}

		private void CreateBottomRightShadow()
		{
			Bitmap bitmap = new Bitmap(5, 5);
			// This corner is slightly lighter, peaking at 65 at (0,0) and falling to 0 at (4,4).
			int maxAlpha = 65;
			for (int y = 0; y < 5; y++)
			{
				for (int x = 4; x >= 0; x--)
				{
					int alphaX = (4 - x) * maxAlpha / 4;
					int alphaY = (4 - y) * maxAlpha / 4;
					int alpha = (alphaX + alphaY) / 2;
					Color color = Color.FromArgb(alpha, Color.Empty);
					bitmap.SetPixel(x, y, color);
				}
			}
			bottomRightShadow = bitmap;
		}

		/// <summary>
		/// Returns false when the OS has no layered-window feature, when the value read from the
		/// device capabilities as the color depth is below 16, or when any step throws.
		/// </summary>
		private static bool GET_LAYERED_COMPATIBLE()
		{
			new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
			try
			{
				if (!OSFeature.Feature.IsPresent(OSFeature.LayeredWindows))
				{
					return false;
				}
				nint hdc = WinApi.GetDC(IntPtr.Zero);
				IntPtr handle = WinApi.GetDeviceCaps(hdc, 12);
				int colorDepth = handle.ToInt32();
				WinApi.ReleaseDC(IntPtr.Zero, hdc);
				if (colorDepth < 16)
				{
					return false;
				}
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Places the measured bounds inside the working area of the screen that contains the
		/// point. x is clamped to the right edge and then the left edge. If the bottom would
		/// overflow, the tooltip flips above the point. Example: a cursor at y 1000, a height of
		/// 100 and a working-area bottom of 1040 give y 1016, which overflows and becomes 916.
		/// </summary>
		private void GetTooltipPosition(Point CursorPosition)
		{
			int x = CursorPosition.X;
			int y = CursorPosition.Y;
			if (location.IsEmpty)
			{
				y += 16;
			}
			Rectangle workingArea = Screen.GetWorkingArea(CursorPosition);
			if (x + bounds.Width > workingArea.Right)
			{
				x = workingArea.Right - bounds.Width;
			}
			if (x < workingArea.X)
			{
				x = workingArea.X;
			}
			if (y + bounds.Height > workingArea.Bottom)
			{
				y -= bounds.Height;
			}
			bounds.X = x;
			bounds.Y = y;
		}

		/// <summary>
		/// Creates the native window at the measured size and position with no parent. When layered
		/// windows are supported, it adds an extra extended style, which UpdateLayeredWindowRegion
		/// and the fade need.
		/// </summary>
		private void CreateTooltipWindow()
		{
			bool layered = GET_LAYERED_COMPATIBLE();
			useShadow = layered && shadowEnabled;
			bounds.Size = MeasureSuperTip(useShadow);
			if (location.IsEmpty)
			{
				GetTooltipPosition(Cursor.Position);
			}
			else
			{
				GetTooltipPosition(location);
			}
			CreateParams createParams = new CreateParams
			{
				X = bounds.X,
				Y = bounds.Y,
				Style = int.MinValue,
				Height = bounds.Height,
				Width = bounds.Width,
				Parent = IntPtr.Zero,
				ExStyle = 136,
				Caption = string.Empty
			};
			if (layered)
			{
				createParams.ExStyle += 524288;
			}
			CreateHandle(createParams);
			WinApi.ShowWindow(Handle, 4);
			OnShown(EventArgs.Empty);
			// With ShowAlways the tooltip appears at full opacity at once. Otherwise the fade
			// timer is started, and it is recreated if Close disposed it.
			if (fadeOnShow && layered)
			{
				if (showAlways)
				{
					RequestedRegionOpacity = 255;
					UpdateLayeredWindowRegion();
				}
				else
				{
					if (fadeTimer == null)
					{
						fadeTimer = new System.Windows.Forms.Timer();
						fadeTimer.Interval = 70;
						fadeTimer.Tick += this.HandleAnimateTimer;
					}
					fadeTimer.Start();
				}
			}
		}

		internal int InitialDelay
		{
			get
			{
				return initialDelay;
			}
			set
			{
				initialDelay = value;
			}
		}

		internal int AutoPopDelay
		{
			get
			{
				return autoPopDelay;
			}
			set
			{
				autoPopDelay = value;
			}
		}

		internal bool ShowAlways
		{
			get
			{
				return showAlways;
			}
			set
			{
				showAlways = value;
			}
		}

		public void Show(Control ctrl)
		{
			Show(ctrl, Point.Empty);
		}

		/// <summary>
		/// A second call while a show is pending runs InitializeTooltip immediately: it opens the
		/// window, or closes it if auto-pop has already started. A zero initial delay opens at
		/// once.
		/// </summary>
		internal void Show(Point point)
		{
			location = point;
			if (showPending)
			{
				InitializeTooltip();
				return;
			}
			showPending = true;
			delayTimer.Stop();
			if (initialDelay > 0)
			{
				delayTimer.Interval = initialDelay;
				delayTimer.Start();
			}
			else
			{
				InitializeTooltip();
			}
		}

		/// <summary>
		/// Same flow as Show(Point), but it records the owner for PreFilterMessage. The initial
		/// delay applies only when a control is given.
		/// </summary>
		public void Show(Control ctrl, Point point)
		{
			location = point;
			if (showPending)
			{
				InitializeTooltip();
				return;
			}
			showPending = true;
			delayTimer.Stop();
			owner = ctrl;
			if (initialDelay > 0 && ctrl != null)
			{
				delayTimer.Interval = initialDelay;
				delayTimer.Start();
			}
			else
			{
				InitializeTooltip();
			}
		}

		/// <summary>
		/// The message filter is registered before the window is created, so input that arrives
		/// while the tooltip opens is already watched.
		/// </summary>
		private void Open()
		{
			new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
			try
			{
				Application.AddMessageFilter(this);
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
			CreateTooltipWindow();
			WinApi.SetCursor(WinApi.LoadCursor(IntPtr.Zero, 32512u));
			isOpen = true;
		}

		/// <summary>
		/// Repositions an open window at full opacity. The layered content is updated because a
		/// layered window's position comes from UpdateLayeredWindow.
		/// </summary>
		public void MoveTo(Point point)
		{
			RequestedRegionOpacity = 255;
			fadeOnShow = false;
			bounds.Location = point;
			WinApi.SetWindowPos(Handle, IntPtr.Zero, point.X, point.Y, 0, 0, 529u);
			if (useShadow)
			{
				UpdateLayeredWindowRegion();
			}
			fadeOnShow = true;
		}

		/// <summary>
		/// Resets the pending, fade and auto-pop state so that a later Show starts over. The window
		/// is hidden and destroyed, but the message filter is removed on a timer tick 10 ms later.
		/// </summary>
		internal void Close()
		{
			showPending = false;
			if (delayTimer != null)
			{
				delayTimer.Stop();
			}
			RequestedRegionOpacity = 20;
			autoPopStarted = false;
			if (fadeTimer != null)
			{
				fadeTimer.Stop();
				if (fadeTimer != null)
				{
					fadeTimer.Dispose();
					fadeTimer = null;
				}
			}
			if (isOpen)
			{
				WinApi.ShowWindow(Handle, 0);
				DestroyHandle();
				filterTimer = new System.Windows.Forms.Timer();
				filterTimer.Tick += this.UnregisterMessageFilter;
				filterTimer.Interval = 10;
				filterTimer.Start();
				isOpen = false;
			}
		}

		public override void DestroyHandle()
		{
			// Mono only: its DestroyWindow takes every NativeWindow for a control's own and throws InvalidCastException
			// for this one; the window is hidden by then, so its handle is released instead.
			try
			{
				base.DestroyHandle();
			}
			catch (InvalidCastException)
			{
				ReleaseHandle();
			}
		}

		/// <summary>
		/// Full teardown: unlike Close, this disposes both timers and removes the message filter
		/// synchronously. Show depends on delayTimer, so it cannot run after this.
		/// </summary>
		internal void Destroy()
		{
			showPending = false;
			if (delayTimer != null)
			{
				delayTimer.Stop();
				if (delayTimer != null)
				{
					delayTimer.Dispose();
					delayTimer = null;
				}
			}
			if (fadeTimer != null)
			{
				fadeTimer.Stop();
				if (fadeTimer != null)
				{
					fadeTimer.Dispose();
					fadeTimer = null;
				}
			}
			RequestedRegionOpacity = 20;
			autoPopStarted = false;
			if (isOpen)
			{
				WinApi.ShowWindow(Handle, 0);
				DestroyHandle();
				new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
				try
				{
					Application.RemoveMessageFilter(this);
				}
				catch
				{
				}
				finally
				{
					System.Security.CodeAccessPermission.RevertAssert();
				}
				if (filterTimer != null)
				{
					filterTimer.Stop();
					if (filterTimer != null)
					{
						filterTimer.Dispose();
						filterTimer = null;
					}
				}
				isOpen = false;
			}
		}

		private void UnregisterMessageFilter(object sender, EventArgs e)
		{
			new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
			try
			{
				Application.RemoveMessageFilter(this);
			}
			catch
			{
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
			if (filterTimer != null)
			{
				System.Windows.Forms.Timer timer = filterTimer;
				filterTimer = null;
				timer.Stop();
				timer.Dispose();
			}
		}

		/// <summary>
		/// Setting the property only acts when the value changes, so opening twice or closing twice
		/// does nothing.
		/// </summary>
		internal bool IsOpen
		{
			get
			{
				return isOpen;
			}
			set
			{
				if (isOpen != value)
				{
					if (value)
					{
						Open();
					}
					else
					{
						Close();
					}
				}
			}
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
		protected override void WndProc(ref Message m)
		{
			// This private message closes the tooltip before any other handling.
			if (m.Msg == 1025)
			{
				Close();
				return;
			}
			switch (m.Msg)
			{
			case 15:
				DrawLayeredWindowRegion(m);
				break;
			// These messages close the tooltip.
			case 28:
			case 161:
			case 164:
			case 167:
			case 513:
			case 516:
			case 519:
				Close();
				break;
			// Keeps the same cursor that Open sets while the pointer is over the tooltip.
			case 32:
				WinApi.SetCursor(WinApi.LoadCursor(IntPtr.Zero, 32512u));
				break;
			// These two messages get fixed results instead of the default handling.
			case 33:
				m.Result = (IntPtr)3;
				break;
			case 132:
				m.Result = new IntPtr(-1);
				break;
			default:
				base.WndProc(ref m);
				break;
			}
		}

		/// <summary>
		/// Renders the tooltip into an off-screen ARGB bitmap and pushes it to the layered window
		/// at the bounds position. SourceConstantAlpha carries the current fade opacity. The old
		/// bitmap is selected back into the memory DC before the GDI bitmap and the DC are deleted.
		/// </summary>
		private void UpdateLayeredWindowRegion()
		{
			Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format32bppArgb);
			Graphics graphics = Graphics.FromImage(bitmap);
			Rectangle rect = new Rectangle(0, 0, bounds.Width, bounds.Height);
			if (!systemTextRendering)
			{
				graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			DrawTooltip(graphics, rect);
			nint screenDc = WinApi.GetDC(IntPtr.Zero);
			nint memoryDc = WinApi.CreateCompatibleDC(screenDc);
			nint hbitmap = bitmap.GetHbitmap(Color.FromArgb(0));
			nint oldBitmap = WinApi.SelectObject(memoryDc, hbitmap);
			WinApi.POINTAPI position = default(WinApi.POINTAPI);
			position.x = bounds.X;
			position.y = bounds.Y;
			WinApi.POINTAPI source = default(WinApi.POINTAPI);
			source.x = 0;
			source.y = 0;
			WinApi.SIZEAPI size = default(WinApi.SIZEAPI);
			size.cx = bounds.Width;
			size.cy = bounds.Height;
			WinApi.BLENDFUNCTION blend = default(WinApi.BLENDFUNCTION);
			blend.BlendOp = 0;
			blend.SourceConstantAlpha = (byte)RequestedRegionOpacity;
			blend.BlendFlags = 0;
			blend.AlphaFormat = 1;
			WinApi.UpdateLayeredWindow(Handle, screenDc, ref position, ref size, memoryDc, ref source, 0, ref blend, 2);
			WinApi.SelectObject(memoryDc, oldBitmap);
			WinApi.ReleaseDC(IntPtr.Zero, screenDc);
			WinApi.DeleteObject(hbitmap);
			WinApi.DeleteDC(memoryDc);
			graphics.Dispose();
			bitmap.Dispose();
		}

		/// <summary>
		/// Paint path: the tooltip is drawn into a bitmap the size of the window rectangle and then
		/// copied to the paint DC in one step. BeginPaint and EndPaint bracket the work.
		/// </summary>
		protected void DrawLayeredWindowRegion(Message m)
		{
			WinApi.PAINTSTRUCT paintStruct = default(WinApi.PAINTSTRUCT);
			nint hdc = WinApi.BeginPaint(m.HWnd, ref paintStruct);
			WinApi.RECTx windowRect = default(WinApi.RECTx);
			WinApi.GetWindowRect(m.HWnd, ref windowRect);
			Rectangle rectangle = new Rectangle(0, 0, windowRect.Right - windowRect.Left, windowRect.Bottom - windowRect.Top);
			Graphics graphics = GRAPHICS_FROM_HDC(hdc);
			Bitmap bitmap = new Bitmap(rectangle.Width, rectangle.Height);
			Graphics graphics2 = Graphics.FromImage(bitmap);
			if (!systemTextRendering)
			{
				graphics2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			DrawTooltip(graphics2, rectangle);
			graphics.DrawImageUnscaled(bitmap, 0, 0);
			graphics2.Dispose();
			bitmap.Dispose();
			graphics.Dispose();
			WinApi.EndPaint(m.HWnd, ref paintStruct);
		}

		private void CreateTimer()
		{
			fadeEnabled = true;
			delayTimer = new System.Windows.Forms.Timer();
			delayTimer.Tick += this.TimerElapsed;
			fadeTimer = new System.Windows.Forms.Timer();
			fadeTimer.Interval = 70;
			fadeTimer.Tick += this.HandleAnimateTimer;
		}

		/// <summary>
		/// Each 70 ms tick adds 80 to the opacity, clamped at 255: 20 becomes 100, then 180, then
		/// 255, so a fade takes three ticks. The timer stops once the opacity is full.
		/// </summary>
		private void HandleAnimateTimer(object sender, EventArgs e)
		{
			if (RequestedRegionOpacity + 80 < 255)
			{
				RequestedRegionOpacity += 80;
			}
			else
			{
				RequestedRegionOpacity = 255;
			}
			UpdateLayeredWindowRegion();
			if (RequestedRegionOpacity >= 255)
			{
				fadeTimer.Stop();
			}
		}

		private void TimerElapsed(object sender, EventArgs e)
		{
			if (delayTimer != null)
			{
				delayTimer.Stop();
			}
			InitializeTooltip();
		}

		/// <summary>
		/// The first call opens the window. Unless ShowAlways is set, it then reuses delayTimer for
		/// the auto-pop delay, where 0 becomes 10 ms. The next call, from that timer or from a
		/// repeated Show, closes the window.
		/// </summary>
		private void InitializeTooltip()
		{
			if (!autoPopStarted)
			{
				Open();
				if (!showAlways)
				{
					delayTimer.Interval = autoPopDelay == 0 ? 10 : autoPopDelay;
					autoPopStarted = true;
					delayTimer.Start();
				}
			}
			else
			{
				Close();
			}
		}

		/// <summary>
		/// This sees every message of the thread while the tooltip is open. It always returns
		/// false, so messages still reach their targets.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			switch (m.Msg)
			{
			// When an owner is set, this message closes the tooltip only when it targets the
			// owner's top-level window, or the owner itself if it has no top-level control.
			case 6:
				if (owner != null)
				{
					System.Security.Permissions.UIPermission uIPermission = new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionWindow.AllWindows);
					uIPermission.Assert();
					try
					{
						if (owner.TopLevelControl != null)
						{
							if (m.HWnd == owner.TopLevelControl.Handle)
							{
								Close();
								return false;
							}
							return false;
						}
						if (owner.Handle == m.HWnd)
						{
							Close();
							return false;
						}
						return false;
					}
					finally
					{
						System.Security.CodeAccessPermission.RevertAssert();
					}
				}
				break;
			// These messages close the tooltip wherever they are sent in the application.
			case 161:
			case 163:
			case 164:
			case 166:
			case 167:
			case 169:
			case 513:
			case 515:
			case 516:
			case 518:
			case 519:
			case 521:
				Close();
				break;
			}
			return false;
		}

		protected virtual void OnShown(EventArgs e)
		{
			if (Shown != null)
			{
				Shown(this, e);
			}
		}
	}
}
