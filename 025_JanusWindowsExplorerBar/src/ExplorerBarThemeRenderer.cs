/*
 * Holds the colour palette of an explorer bar and turns it into GDI+ pens and brushes, blending
 * pairs of colours with get_color, then paints text and round chevron buttons with them. Callers
 * fill the internal colour fields first. Most pens and brushes are then built on first use and
 * cached, so changing a colour later has no effect until DisposeResources clears the cache. The
 * title and item text brushes are instead rebuilt on every call, and the Create methods hand out
 * new brushes that the caller must dispose. IsThemingEnabled is a static check of whether visual
 * styles are active.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Janus.Windows.ExplorerBar
{
	internal class ExplorerBarThemeRenderer
	{
		private const string ThemeClass = "EXPLORERBAR";

        /// <summary>
        /// Glyph images for the chevron. Black pixels in them are repainted in the state colour
        /// when drawn. A null image means only the circle is drawn, or nothing at all for the
        /// expanded overload.
        /// </summary>
        private Image m_ChevronImageLarge;
        private Image m_ChevronDownLarge;
        private Image m_ChevronUpLarge;

		/// <summary>
		/// Palette read by every pen, brush and blend below; a Color.Empty here makes get_color
		/// return the other colour unchanged.
		/// </summary>
		internal Color back_base_color;
		internal Color border_color;
		internal Color back_color;
		internal Color title_color;
		internal Color title_hot_color;
		internal Color chevron_border_color;
		internal Color header_end_color;
		internal Color line_color;
		internal Color header_start_color;
		internal Color border_shade_color;
		internal Color item_back_color;
		internal Color item_text_color;
		internal Color special_title_color;
		internal Color special_title_hot_color;

        /// <summary>
        /// Cached GDI+ objects, created lazily by their properties and released by
        /// DisposeResources.
        /// </summary>
        Brush title_brush;
        Brush item_text_brush;
        Pen line_pen;
        Pen header_border_pen;
        Pen border_pen;
        Pen inner_border_pen;
        Brush item_back_brush;
        Brush chevron_hot_brush;
        Brush chevron_brush;
        Pen chevron_border_pen;

		/// <summary>
		/// Returns true only when the OS supports themes, the caller holds unmanaged code
		/// permission, and IsAppThemed agrees. The permission demand throws a SecurityException
		/// when denied, and that or any other exception turns into false.
		/// </summary>
		public static bool IsThemingEnabled ()
		{
			try
			{
				if (!OSFeature.Feature.IsPresent(OSFeature.Themes))
				{
					return false;
				}
				
				SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
				sp.Demand();
				
				return IsAppThemed();
			}
			catch 
			{
				return false;
			}
		}

		private static bool IsAppThemed()
		{
			int retValue = NativeMethods.GetThemeAppProperties();
			// Requires the lowest flag bit returned by GetThemeAppProperties as well as
			// IsAppThemed; if either is missing the result is false.
			bool HasAppThemesApiFlag = !((retValue & 1) == 0);
			
			return HasAppThemesApiFlag && NativeMethods.IsAppThemed();
		}

        /// <summary>
        /// These two caches are also released by DisposeResources.
        /// </summary>
        Brush back_brush;
        Brush panel_back_brush;

        /// <summary>
        /// Disposes and nulls each cached pen and brush, so the next property read rebuilds it from
        /// the current colours. A second call finds everything null and does nothing. Brushes
        /// returned by the Create methods are not tracked here.
        /// </summary>
        public void DisposeResources()
        {
            if(line_pen != null)
            {
                line_pen.Dispose();
                line_pen = null;
            }
            if(border_pen != null)
            {
                border_pen.Dispose();
                border_pen = null;
            }
            if(item_back_brush != null)
            {
                item_back_brush.Dispose();
                item_back_brush = null;
            }
            if(header_border_pen != null)
            {
                header_border_pen.Dispose();
                header_border_pen = null;
            }
            if(inner_border_pen != null)
            {
                inner_border_pen.Dispose();
                inner_border_pen = null;
            }
            if(title_brush != null)
            {
                title_brush.Dispose();
                title_brush = null;
            }
            if(item_text_brush != null)
            {
                item_text_brush.Dispose();
                item_text_brush = null;
            }
            if(chevron_brush != null)
            {
                chevron_brush.Dispose();
                chevron_brush = null;
            }
            if(chevron_hot_brush != null)
            {
                chevron_hot_brush.Dispose();
                chevron_hot_brush = null;
            }
            if(chevron_border_pen != null)
            {
                chevron_border_pen.Dispose();
                chevron_border_pen = null;
            }
            if(back_brush != null)
            {
                back_brush.Dispose();
                back_brush = null;
            }
            if(panel_back_brush != null)
            {
                panel_back_brush.Dispose();
                panel_back_brush = null;
            }
        }

		public Brush BackgroundBrush
		{
			get
			{
				if (back_brush == null)
					back_brush = new SolidBrush(back_color);
				
				return back_brush;
			}
		}

		public Brush PanelBackBrush
		{
			get
			{
				// Blends 5% of the system window colour into 95% of back_base_color. With a white
				// window and a base of (100,120,200) the result is (108,127,203); for red,
				// 255*0.05+100*0.95=107.75, which rounds to 108.
				if (panel_back_brush == null)
					panel_back_brush = new SolidBrush (get_color (SystemColors.Window, back_base_color, 0.05f));
				
				return panel_back_brush;
			}
		}

		internal Color PanelBackAlphaColor
		{
			get
			{
				// Same blend as PanelBackBrush but with alpha 100 out of 255, built fresh on each
				// read since a Color needs no disposal.
				return Color.FromArgb(100, get_color(SystemColors.Window, back_base_color, 0.05f));
			}
		}

		/// <summary>
		/// Brush for Text of Item
		/// </summary>
        public Brush GetTitleBrush(bool hot)
        {
            // The previous title brush is disposed on every call, so a brush returned earlier must
            // not be used after the next call.
            if (title_brush != null)
            {
                title_brush.Dispose();
                title_brush = null;
            }
            
            // The hot case lightens title_color by 0.75 and mixes 90% of that with 10% white; the
            // normal case uses title_hot_color as is.
            if (hot)
                title_brush = new SolidBrush(get_color(ControlPaint.Light(title_color, 0.75f), Color.White, 0.9f));
            else
                title_brush = new SolidBrush(title_hot_color);

            return title_brush;
		}

		/// <summary>
		/// Brush for Text of Sub Item
		/// </summary>
        public Brush GetItemTextBrush(bool hot)
        {
            // Disposes the previous brush the same way GetTitleBrush does, so only the latest
            // returned brush is valid.
            if (item_text_brush != null)
            {
                item_text_brush.Dispose();
                item_text_brush = null;
            }
            
            // An exact match on one particular back colour selects a separate pair of text
            // colours. Color equality also compares whether a colour is named, so a named colour
            // with the same ARGB values takes the other branch.
            if(this.back_color == Color.FromArgb(140, 170, 230))
            {
                if (hot)
                    item_text_brush = new SolidBrush(get_color(ControlPaint.Light(title_color, 0.75f), Color.White, 0.9f));
                else
                    item_text_brush = new SolidBrush(item_text_color);	
            }
            else if (hot)
                item_text_brush = new SolidBrush(get_color(ControlPaint.Light(title_color, 0.75f), header_end_color, 0.9f));
            else
                item_text_brush = new SolidBrush(get_color(ControlPaint.Dark(title_color, 0.1f), Color.White, 0.9f));

            return item_text_brush;
		}

        /// <summary>
        /// Returns a new vertical gradient (90 degrees, top to bottom) from header_start_color to
        /// header_end_color; the caller owns it and must dispose it.
        /// </summary>
        public Brush CreateHeaderBrush(Rectangle bounds)
        {
            Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, header_start_color, header_end_color, (float)90);

            return brush;
        }

        /// <summary>
        /// Same as CreateHeaderBrush with the two colours swapped, so the end colour is at the top
        /// and the start colour at the bottom.
        /// </summary>
        public Brush CreateReversedHeaderBrush(Rectangle bounds)
        {
            Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, header_end_color, header_start_color, (float)90);

            return brush;
        }

        public Pen LinePen
        {
            get
            {
                if (line_pen == null)
                    line_pen = new Pen(get_color(header_end_color, line_color, 0.75f));
            
                return line_pen;
            }
        }

        public Pen HeaderBorderPen
        {
            get
            {
                if (header_border_pen == null)
                    header_border_pen = new Pen(header_start_color);

                return header_border_pen;
            }
        }

        public Pen BorderPen
        {
            get
            {
                if (border_pen == null)
                    border_pen = new Pen(get_color(border_shade_color, header_end_color, 0.35f));
            
                return border_pen; 
            }
        }

        public Pen InnerBorderPen
        {
            get
            {
                if (inner_border_pen == null)
                    inner_border_pen = new Pen(get_color(border_shade_color, header_end_color, 0.1f));
            
                return inner_border_pen;
            }
        }

        public Brush ItemBackBrush
        {
            get
            {
                if (item_back_brush == null)
                    item_back_brush = new SolidBrush(item_back_color); 
            
                return item_back_brush;
            }
        }

        /// <summary>
        /// Mixes two colours channel by channel, giving color1 the weight alpha and color2 the
        /// weight 1 - alpha. The colours' own alpha channels are ignored and the result is opaque.
        /// For (255,0,0) and (0,0,255) at 0.25, red is 63.75, rounded to 64, and blue is 191.25,
        /// rounded to 191, giving (64,0,191).
        /// </summary>
        public Color get_color(Color color1, Color color2, float alpha)
        {
            // An empty colour counts as absent, so the other one is returned unblended whatever
            // alpha is.
            if(color1 == Color.Empty)
                return color2;
            if(color2 == Color.Empty)
                return color1;
            
            float red = color1.R * alpha + color2.R * (1f - alpha);
            // Math.Round with no mode rounds halves to even, so 126.5 becomes 126 and 127.5
            // becomes 128.
            int RedTotal = (int)Math.Round((double)red, 0);
            float green = color1.G * alpha + color2.G * (1f - alpha);
            int GreenTotal = (int)Math.Round((double)green, 0);
            float blue = color1.B * alpha + color2.B * (1f - alpha);
            int BlueTotal = (int)Math.Round((double)blue, 0);

            // Clamping only covers the top of the range. With alpha outside 0 to 1 a channel can
            // go negative, and Color.FromArgb then throws ArgumentException.
            if(RedTotal > 255)
                RedTotal = 255;
            if(GreenTotal > 255)
                GreenTotal = 255;

            if(BlueTotal > 255)
                BlueTotal = 255;
          
            return Color.FromArgb(RedTotal, GreenTotal, BlueTotal);
        }

        /// <summary>
        /// Angle 0 makes the three fade brushes horizontal, left to right. Fade in runs from the
        /// window colour to a 70/30 mix of the header start and title colours. Each call returns a
        /// new brush for the caller to dispose.
        /// </summary>
        public Brush CreateFadeInBrush(Rectangle bounds)
        {
            return new System.Drawing.Drawing2D.LinearGradientBrush(bounds, SystemColors.Window, get_color(header_start_color, title_color, 0.7f), (float)0);
        }

        /// <summary>
        /// Runs from title_color on the left to a mix of 25% header start and 75% title colour on
        /// the right.
        /// </summary>
        public Brush CreateTitleBarBrush(Rectangle bounds)
        {
            return new System.Drawing.Drawing2D.LinearGradientBrush(bounds, title_color, get_color(header_start_color, title_color, 0.25f), (float)0);
        }

        /// <summary>
        /// Mirror of CreateFadeInBrush, running from the blend on the left to the window colour on
        /// the right.
        /// </summary>
        public Brush CreateFadeOutBrush(Rectangle bounds)
        {
            return new System.Drawing.Drawing2D.LinearGradientBrush(bounds, get_color(header_start_color, title_color, 0.7f), SystemColors.Window, (float)0);
        }

        /// <summary>
        /// Draws nothing for null or empty text, or for a width of zero or less. Enabled text uses
        /// the title or item brush, which its getter rebuilds on each call. Disabled text uses a
        /// GrayText brush created and disposed within this call.
        /// </summary>
        public void DrawText(Graphics g, Font font, string text, bool isTitle, Rectangle bounds, StringFormat format, bool hot, bool enabled)
        {
            if (text != null && text.Length > 0)
            {
                if(enabled)
                {	
                    Brush brush;
                
                    if(isTitle)
                        brush = GetTitleBrush(hot);
                    else
                        brush = GetItemTextBrush(hot);

                    if (bounds.Width > 0)
                        g.DrawString(text, font, brush, bounds, format);
                }
                else
                {
                    if(bounds.Width > 0)
                    {
                        Brush grayBrush = new SolidBrush(SystemColors.GrayText);
                        g.DrawString(text, font, grayBrush, bounds, format);

                        grayBrush.Dispose();
                        grayBrush = null;
                    }
                }
            }
        }

        /// <summary>
        /// The three chevron objects use alpha 192 of 255, so the background shows through a
        /// little. The hot brush takes title_color and the normal one takes title_hot_color.
        /// </summary>
        public Brush ChevronHotBrush
        {
            get
            {
                if (chevron_hot_brush == null)
                    chevron_hot_brush = new SolidBrush(Color.FromArgb(192, title_color));

                return chevron_hot_brush;
            }
        }

        public Brush ChevronBrush
        {
            get
            {
                if (chevron_brush == null)
                    chevron_brush = new SolidBrush(Color.FromArgb(192, title_hot_color));

                return chevron_brush;
            }
        }

        public Pen ChevronBorderPen
        {
            get
            {
                if (chevron_border_pen == null)
                    chevron_border_pen = new Pen(Color.FromArgb(192, chevron_border_color), 1f);

                return chevron_border_pen;
            }
        }

        #region Rendering Methods

        /// <summary>
        /// Draws with m_ChevronImageLarge even when it is null; in that case only the circle is
        /// painted and true is still returned.
        /// </summary>
        public bool DrawChevron(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
        {
            return DrawChevron(g, bounds, hot, pressed, enabled, m_ChevronImageLarge);
        }

        public bool DrawChevron(Graphics g, Rectangle bounds, bool hot, bool expanded, bool pressed, bool enabled)
        {
            Image image;
            
            // Expanded picks the down glyph and collapsed picks the up glyph. A missing image
            // returns false and skips drawing entirely.
            if(expanded)
                image = m_ChevronDownLarge;
            else
                image = m_ChevronUpLarge;

            return (image != null) && DrawChevron(g, bounds, hot, pressed, enabled, image);
        }

        private bool DrawChevron(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled, Image image)
        {
            // Shrinks the longer side to match the shorter one, keeping the top-left corner, so
            // the ellipse is a circle; 20 by 16 becomes 16 by 16.
            if (bounds.Width != bounds.Height)
            {
                if (bounds.Width > bounds.Height)
                {
                    bounds.Width = bounds.Height;
                }
                else
                {
                    bounds.Height = bounds.Width;
                }
            }
            
            Brush backBrush;

            if (hot)
                backBrush = ChevronHotBrush;
            else
                backBrush = ChevronBrush;

            g.FillEllipse(backBrush, bounds);
            // Anti-aliasing is switched on only for the outline, then set to Default rather than
            // back to the mode the Graphics had before.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.DrawEllipse(ChevronBorderPen, bounds);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            // The glyph is positioned one pixel right and one pixel down from the circle's box.
            bounds.Offset(1, 1);

            Color glyphColor;

            // Disabled wins over every other flag. After that, hot and pressed gives the lightened
            // white mix, hot alone gives title_hot_color, pressed alone gives
            // chevron_border_color, and neither gives title_color.
            if (!enabled)
                glyphColor = SystemColors.InactiveCaptionText;
            else if (hot)
            {
                if (pressed)
                    glyphColor = this.get_color(ControlPaint.Light(title_color, 0.75f), Color.White, 0.9f);
                else
                    glyphColor = title_hot_color;
            }
            else if (pressed)
                glyphColor = chevron_border_color;
            else
                glyphColor = title_color;

            if (image != null)
            {
                System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
                System.Drawing.Imaging.ColorMap colorMap = new System.Drawing.Imaging.ColorMap();
                // Only pure black pixels of the glyph are replaced by the state colour; all other
                // pixels, including transparent ones, are drawn unchanged.
                colorMap.NewColor = glyphColor;
                colorMap.OldColor = System.Drawing.Color.Black;
                System.Drawing.Imaging.ColorMap[] mapArray = new System.Drawing.Imaging.ColorMap[1];
                mapArray[0] = colorMap;
                System.Drawing.Imaging.ColorMap[] remapTable = mapArray;

                attributes.SetRemapTable(remapTable);
                // Centres the image at its own size using integer division: a 16-pixel box and a
                // 9-pixel image put the image 3 pixels in, leaving the odd pixel on the right.
                Rectangle destination = new System.Drawing.Rectangle(bounds.Left + (bounds.Width - image.Width) / 2, bounds.Top + (bounds.Height - image.Height) / 2, image.Width, image.Height);
                g.DrawImage(image, destination, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel, attributes);
                attributes.Dispose();
            }

            return true;
        }


        /// <summary>
        /// Uses the same black-to-colour remap and centring as the chevron glyph, for any image.
        /// The image must not be null, since its size is read directly.
        /// </summary>
        public void DrawRecoloredImage(Graphics g, Image image, Rectangle bounds, Color color)
        {
            System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
            System.Drawing.Imaging.ColorMap colorMap = new System.Drawing.Imaging.ColorMap();
            colorMap.NewColor = color;
            colorMap.OldColor = System.Drawing.Color.Black;
            System.Drawing.Imaging.ColorMap[] mapArray = new System.Drawing.Imaging.ColorMap[1];
            mapArray[0] = colorMap;
            System.Drawing.Imaging.ColorMap[] remapTable = mapArray;

            attributes.SetRemapTable(remapTable);
            Rectangle destination = new System.Drawing.Rectangle(bounds.Left + (bounds.Width - image.Width) / 2, bounds.Top + (bounds.Height - image.Height) / 2, image.Width, image.Height);
            g.DrawImage(image, destination, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel, attributes);
            attributes.Dispose();
        }

        #endregion
    }
}
