/*
 * Holds the palette for one Office 2007 color scheme and paints explorer bar surfaces with it. The
 * constructor resolves Default and an empty custom color to the VisualStyleManager defaults, then
 * SetSchemeColors fills the fields once: fixed RGB values for Blue, Silver and Black, or, for
 * Custom, colors derived from the base color through SetCustomColors and one of three brightness
 * branches. The Draw methods only read those fields, so a different scheme needs a new instance.
 * Field names do not always match their use; for example, DrawContentBackground fills with
 * groupBorderColor.
 */
namespace Janus.Windows.ExplorerBar
{
	using System.Drawing;
	using System.Drawing.Drawing2D;

	internal class ColorScheme
	{
		private Color buttonBorderColor;
		private Color buttonBackgroundColor;
		private Color buttonBackgroundColorGradient;
		private Color groupBorderColor;
		private Color groupBackgroundColor;
		private Color groupBackgroundColorGradient;
		public Color GroupCaptionColor;
		public Color SelectionBorderColor;
		/// <summary>
		/// The two selection colors are set ahead of the scheme switch, so every scheme, Custom
		/// included, shares them; DrawItemBackground fills with the gradient one and outlines with
		/// the other.
		/// </summary>
		private Color SelectionBackgroundColorGradient;		
		private Color SelectionBackgroundColor;
        private Office2007ColorScheme officeColorScheme;
        private Color officeCustomColor;
        internal ColorScheme(Office2007ColorScheme officeColorScheme, Color officeCustomColor) {
            // Default is resolved before anything is stored, so the palette follows the
            // application-wide setting as it is at construction; later changes to that setting do
            // not reach an existing instance.
            if (officeColorScheme == Office2007ColorScheme.Default)
            {
                officeColorScheme = HelperFunctions.ConvertColorScheme(Janus.Windows.Common.VisualStyleManager.DefaultOffice2007ColorScheme);
            }
            // An empty custom color counts as none given, and the default custom color becomes the
            // base the Custom branch derives from.
            if (officeCustomColor.IsEmpty)
            {
                officeCustomColor = Janus.Windows.Common.VisualStyleManager.DefaultOffice2007CustomColor;
            }
            this.officeColorScheme = officeColorScheme;
            this.officeCustomColor = officeCustomColor;
            // Must run after both fields are stored, because the switch reads officeColorScheme
            // and the Custom branch reads officeCustomColor.
            this.SetSchemeColors();
        }
		
		private void SetSchemeColors() {
            this.SelectionBackgroundColorGradient = Color.FromArgb(255, 231, 162);
            this.SelectionBackgroundColor = Color.FromArgb(255, 189, 105);
            // A scheme value with no case of its own leaves the eight scheme colors at
            // Color.Empty, the struct default.
            switch (this.officeColorScheme) {
                default:
                    break;
                case Office2007ColorScheme.Default:
                case Office2007ColorScheme.Blue:
                    this.buttonBorderColor = Color.FromArgb(0x65, 0x93, 0xcf);
                    this.groupBorderColor = Color.FromArgb(0x76, 0x99, 0xc7);
                    this.buttonBackgroundColor = Color.FromArgb(0xb8, 0xcf, 0xe9);
                    this.buttonBackgroundColorGradient = Color.FromArgb(0x90, 0xb6, 0xea);
                    this.groupBackgroundColor = Color.FromArgb(0x74, 0x95, 0xc2);
                    this.groupBackgroundColorGradient = Color.FromArgb(0xd5, 0xe4, 0xf2);
                    this.GroupCaptionColor = Color.FromArgb(0x9a, 0xc6, 0xff);
                    this.SelectionBorderColor = Color.FromArgb(0xad, 0xd1, 0xff);
                    break;
                case Office2007ColorScheme.Silver:
                    this.buttonBorderColor = Color.FromArgb(0x86, 0x86, 0x86);
                    this.groupBorderColor = Color.FromArgb(0xc6, 0xc9, 210);
                    this.buttonBackgroundColor = Color.FromArgb(0xb2, 0xb7, 0xc2);
                    this.buttonBackgroundColorGradient = Color.FromArgb(0xcd, 0xd3, 0xd7);
                    this.groupBackgroundColor = Color.FromArgb(0xae, 180, 0xba);
                    this.groupBackgroundColorGradient = Color.FromArgb(0xee, 0xee, 0xf4);
                    this.GroupCaptionColor = Color.FromArgb(110, 0x6d, 0x8f);
                    this.SelectionBorderColor = Color.FromArgb(0xc5, 0xc7, 0xd1);
                    break;
                case Office2007ColorScheme.Black:
                    this.buttonBorderColor = Color.FromArgb(0x89, 0x89, 0x89);
                    this.groupBorderColor = Color.FromArgb(0xbc, 0xbf, 0xc8);
                    this.buttonBackgroundColor = Color.FromArgb(0x9e, 160, 160);
                    this.buttonBackgroundColorGradient = Color.FromArgb(0x75, 0x76, 0x76);
                    this.groupBackgroundColor = Color.FromArgb(60, 60, 60);
                    this.groupBackgroundColorGradient = Color.FromArgb(0xeb, 0xeb, 0xeb);
                    this.GroupCaptionColor = Color.FromArgb(110, 0x6d, 0x8f);
                    this.SelectionBorderColor = Color.FromArgb(0xc7, 0xcb, 0xd1);
                    break;
                case Office2007ColorScheme.Custom:
                    this.SetCustomColors(this.officeCustomColor);
                    break;
            }
        }

        /// <summary>
        /// Branches on the HSL lightness from Color.GetBrightness, 0 to 1. Traced: (40,40,40) gives
        /// about 0.16, the dark branch; (128,128,128) about 0.50, the gray branch; (200,200,200)
        /// about 0.78, the light branch. Exactly 0.25 goes dark and exactly 0.75 goes light.
        /// </summary>
        private void SetCustomColors(Color c) {
            float brightness = c.GetBrightness();
            if (brightness <= 0.25) {
                this.SetDarkCustomColors(c);
            } else if (brightness >= 0.75) {
                this.SetLightCustomColors(c);
            } else {
                this.SetGrayCustomColors(c);
            }
        }

        /// <summary>
        /// The group border is the base blended with white at weight 40, and every other color
        /// except the button border (weight 25 from the base) is derived from that blend rather
        /// than from the dark base itself.
        /// </summary>
        private void SetDarkCustomColors(Color c) {
            Color baseColor = c;
            Color color2 = HelperFunctions.BlendColors(c, Color.White, 40);
            Color color3 = color2;
            Color color4 = HelperFunctions.BlendColors(baseColor, Color.White, 0x19);
            this.buttonBorderColor = color4;
            this.groupBorderColor = color3;
            this.buttonBackgroundColor = HelperFunctions.BlendColors(color2, Color.White, 60);
            this.buttonBackgroundColorGradient = HelperFunctions.BlendColors(color2, Color.White, 0x37);
            this.groupBackgroundColor = HelperFunctions.BlendColors(color2, Color.White, 5);
            this.groupBackgroundColorGradient = HelperFunctions.BlendColors(color3, Color.White, 80);
            this.GroupCaptionColor = HelperFunctions.BlendColors(color3, Color.Black, 15);
            this.SelectionBorderColor = HelperFunctions.BlendColors(color2, Color.White, 0x23);
        }

        /// <summary>
        /// The base is first blended with black, at weight 30 above brightness 0.95 (white, at 1.0,
        /// takes this path) and at 10 otherwise. The untouched base, kept in color, supplies the
        /// group border, groupBackgroundColorGradient and the caption; the blended c supplies the
        /// button colors and selection border, and the button border gets a second blend with
        /// black.
        /// </summary>
        private void SetLightCustomColors(Color c) {
            Color color = c;
            if (c.GetBrightness() > 0.95) {
                c = HelperFunctions.BlendColors(c, Color.Black, 30);
            } else {
                c = HelperFunctions.BlendColors(c, Color.Black, 10);
            }
            Color color2 = HelperFunctions.BlendColors(c, Color.Black, 10);
            this.buttonBorderColor = color2;
            this.groupBorderColor = color;
            this.buttonBackgroundColor = HelperFunctions.BlendColors(c, Color.White, 60);
            this.buttonBackgroundColorGradient = HelperFunctions.BlendColors(c, Color.White, 0x37);
            this.groupBackgroundColor = HelperFunctions.BlendColors(c, Color.White, 5);
            this.groupBackgroundColorGradient = HelperFunctions.BlendColors(color, Color.White, 80);
            this.GroupCaptionColor = HelperFunctions.BlendColors(color, Color.Black, 15);
            this.SelectionBorderColor = HelperFunctions.BlendColors(c, Color.White, 0x23);
        }

        /// <summary>
        /// The base itself is the button border and the source of the button colors, while its
        /// blend with white at weight 25 serves as group border, groupBackgroundColorGradient and
        /// caption source.
        /// </summary>
        private void SetGrayCustomColors(Color c) {
            Color color = HelperFunctions.BlendColors(c, Color.White, 0x19);
            Color color2 = color;
            this.buttonBorderColor = c;
            this.groupBorderColor = color2;
            this.buttonBackgroundColor = HelperFunctions.BlendColors(c, Color.White, 60);
            this.buttonBackgroundColorGradient = HelperFunctions.BlendColors(c, Color.White, 0x37);
            this.groupBackgroundColor = HelperFunctions.BlendColors(c, Color.White, 5);
            this.groupBackgroundColorGradient = HelperFunctions.BlendColors(color2, Color.White, 80);
            this.GroupCaptionColor = HelperFunctions.BlendColors(color2, Color.Black, 15);
            this.SelectionBorderColor = HelperFunctions.BlendColors(c, Color.White, 0x23);
        }

		public void DrawContentBackground(Graphics graphics, Rectangle rect, Rectangle clipRect)
		{
		    using (Brush brush = new SolidBrush(this.groupBorderColor))
		    {
		        graphics.FillRectangle(brush, clipRect);
		    }
		}

        /// <summary>
        /// Draws a group header by filling the radius-4 path from CreateRoundedPath with a solid or
        /// vertical gradient brush; rounded variants are also outlined and get thick diagonal
        /// strokes at the top corners.
        /// </summary>
        public void DrawGroupBackground(Graphics graphics, Rectangle clientRect, bool useGradient, HeaderRoundCorners roundCorners)
        {
            int r = 4;
            GraphicsPath path = HelperFunctions.CreateRoundedPath(clientRect, roundCorners, r);
            RectangleF ef = path.GetBounds();
            Rectangle rectangle = new Rectangle((int) ef.Left, (int) ef.Top, (int) ef.Width, (int) ef.Height);
            // Empty bounds leave nothing to paint; the path is disposed here because the later
            // disposals are not reached.
            if ((rectangle.Height == 0) || (rectangle.Width == 0))
            {
                path.Dispose();
                return;
            }

            Brush brush = null;
            // Growing the brush rectangle one pixel up and left, so bounds (10,20,100,24) become
            // (9,19,101,25), keeps the top and left edge pixels inside the span of the
            // LinearGradientBrush, which repeats its colors outside its rectangle.
            rectangle.Y--;
            rectangle.Height++;
            rectangle.X--;
            rectangle.Width++;
            if (!useGradient)
            {
                brush = new SolidBrush(this.buttonBackgroundColor);
            }
            else
            {
                // Vertical mode puts buttonBackgroundColorGradient at the top and
                // groupBackgroundColor at the bottom.
                brush = new LinearGradientBrush(rectangle, this.buttonBackgroundColorGradient, this.groupBackgroundColor, LinearGradientMode.Vertical);
            }
            // Square corners fill clientRect directly instead of the path.
            if (roundCorners == HeaderRoundCorners.None)
            {
                graphics.FillRectangle(brush, clientRect);
                path.Dispose();
            }
            else
            {
                SmoothingMode smoothingMode = graphics.SmoothingMode;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                Pen pen = new Pen(brush);
                graphics.FillPath(brush, path);
                graphics.DrawPath(pen, path);
                // The wider pen affects only the corner strokes. With clientRect at (0,0) and r =
                // 4 the left stroke runs from (1,4) to (4,1) and the right from (Right-5,1) to
                // (Right-2,4).
                pen.Width = 4f;
                if ((roundCorners == HeaderRoundCorners.Left) || (roundCorners == HeaderRoundCorners.Both))
                {
                    graphics.DrawLine(pen, clientRect.Left + 1, (clientRect.Top + r), (clientRect.Left + r), (clientRect.Top + 1));
                }
                if ((roundCorners == HeaderRoundCorners.Right) || (roundCorners == HeaderRoundCorners.Both))
                {
                    graphics.DrawLine(pen, ((clientRect.Right - r) - 1), (clientRect.Top + 1), (clientRect.Right - 2), (clientRect.Top + r));
                }
                // Restoring the caller's smoothing mode keeps later drawing on this Graphics from
                // being antialiased by this call.
                graphics.SmoothingMode = smoothingMode;
                pen.Dispose();
                path.Dispose();
            }
            brush.Dispose();
        }

        /// <summary>
        /// An empty or negative clip returns before any brush is made; otherwise only clipRectangle
        /// is filled, with groupBackgroundColorGradient as a solid color.
        /// </summary>
        public void DrawGroupContainerBackground(Graphics graphics, Rectangle rect, Rectangle clipRectangle, bool isCollapsed, bool useGradient)
        {
            if ((clipRectangle.Height <= 0) || (clipRectangle.Width <= 0))
            {
                return;
            }
            using (Brush brush = new SolidBrush(this.groupBackgroundColorGradient))
            {
                graphics.FillRectangle(brush, clipRectangle);
            }
        }

        /// <summary>
        /// The pressed look is drawn only when the item is both pressed and highlighted; a zero or
        /// negative size draws nothing.
        /// </summary>
        public void DrawItemBackground(Graphics graphics, Rectangle rect, bool highlighted, bool pressed)
        {
            if (!pressed || !highlighted)
            {
                return;
            }
            if ((rect.Width > 0) && (rect.Height > 0))
            {
                using (Brush brush = new SolidBrush(this.SelectionBackgroundColorGradient))
                {
                    graphics.FillRectangle(brush, rect);
                }
                using (Pen pen = new Pen(this.SelectionBackgroundColor))
                {
                    HelperFunctions.DrawBorder(graphics, pen, rect);
                }
            }
        }

		/// <summary>
		/// Returns the rectangle HelperFunctions.DrawBorder hands back after outlining rect in
		/// buttonBorderColor.
		/// </summary>
		public Rectangle DrawGroupContainerBorder(Graphics graphics, Rectangle rect)
        {
            using (Pen pen = new Pen(this.buttonBorderColor)) {
                rect = HelperFunctions.DrawBorder(graphics, pen, rect);
            }
            return rect;
        }
	}
}
