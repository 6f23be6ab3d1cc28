/*
 * Static helpers for the ribbon's painting and layout code: colour arithmetic, icon and image
 * drawing with enabled and disabled variants, glowing caption text, arrow glyphs, text measurement
 * for two-line captions, and conversions between several colour-scheme and visual-style enums.
 * Drawing helpers paint on a caller-owned Graphics and put back any state they change, such as
 * smoothing mode, selected GDI objects or a borrowed HDC. They create and dispose their own
 * brushes, attributes and handles. CommandButtonDrawImage and DrawButtonImage pick an image source
 * in a fixed priority order and send disabled images through DrawDisabledImage, or through
 * DrawImage(Icon) and the private ObtainBitmap(Icon). Several small wrappers assert a UI or
 * unmanaged-code permission around one framework call and revert it in a finally block. The only
 * shared state is a font-name table that is built lazily.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Has only static members and keeps no state apart from the font-name table below.
	/// </summary>
	internal class RibbonUtilities
	{
		/// <summary>
		/// Maps the seven font family names that IsFontSafe accepts. It is null until the first
		/// call with a named font, and is then filled once and reused.
		/// </summary>
		private static Dictionary<string, int> _fontFamilyDictionary;

		/// <summary>
		/// Adds SM_CXFRAME and SM_CXPADDEDBORDER and uses that sum for both width and height, so
		/// metrics of 4 and 4 give 8 x 8. If either native call throws, the framework's
		/// FrameBorderSize is returned instead.
		/// </summary>
		public static Size SystemFrameBorderSize
		{
			get
			{
				try
				{
					int frameBorderSize = Win32NativeMethods.GetSystemMetrics(Win32NativeMethods.SystemMetric.SM_CXFRAME);
					int frameBorderPaddedSize = Win32NativeMethods.GetSystemMetrics(Win32NativeMethods.SystemMetric.SM_CXPADDEDBORDER);
					return new Size(frameBorderSize + frameBorderPaddedSize, frameBorderSize + frameBorderPaddedSize);
				}
				catch
				{
					return SystemInformation.FrameBorderSize;
				}
			}
		}

		/// <remarks>From http://www.microsoft.com/typography/web/fonts/default.aspx </remarks>
		internal static bool IsFontSafe(Font font)
		{
			// A null font gives false. Otherwise the result is true only when the family name
			// exactly matches a key in the table, using the dictionary's default case-sensitive
			// comparison.
			if (font == null)
				return false;

			string fontFamilyName = font.FontFamily.Name;
			if (fontFamilyName != null)
			{
				// The local dictionary is filled completely before it is assigned to the field, so
				// the field only ever holds a fully populated table.
				if (_fontFamilyDictionary == null)
				{
					Dictionary<string, int> fontFamilyDictionary = new Dictionary<string, int>(7);

					fontFamilyDictionary.Add("Arial", 0);
					fontFamilyDictionary.Add("Verdana", 1);
					fontFamilyDictionary.Add("Times New Roman", 2);
					fontFamilyDictionary.Add("Georgia", 3);
					fontFamilyDictionary.Add("Comic Sans MS", 4);
					fontFamilyDictionary.Add("Trebuchet MS", 5);
					fontFamilyDictionary.Add("Courier New", 6);

                    _fontFamilyDictionary = fontFamilyDictionary;
				}

				int position;
				// Every stored value is in 0..6, so any name found in the table reaches a true
				// case.
				if (_fontFamilyDictionary.TryGetValue(fontFamilyName, out position))
				{
					switch (position)
					{
						case 0:
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
						case 6:
							return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Returns HSL lightness on a 0..240 scale: (max + min) * 240 / 510, where the added 255
		/// rounds the result to the nearest integer. Pure red (255,0,0) gives (255*240+255)/510 =
		/// 120, white gives 240 and black gives 0. Alpha is ignored.
		/// </summary>
		internal static int GetBrightness(Color c)
		{
			int max = Math.Max(Math.Max(c.R, c.G), c.B);
			int min = Math.Min(Math.Min(c.R, c.G), c.B);
			int sum = max + min;
			return (sum * 240 + 255) / (255 * 2);
		}

		/// <summary>
		/// Fills the text as a vector path with high-quality smoothing instead of drawing glyphs,
		/// vertically centred in rect. The foreground style picks the actual fill colour first, and
		/// its ResetFont is called once drawing has finished.
		/// </summary>
		internal static void DrawTextPath(Graphics g, string text, Rectangle rect, Font font,
			Color textColor, Color textLineColor, bool drawTextShadow, RibbonForegroundStyle foregroundStyle)
		{
			textColor = foregroundStyle.GetForeColor(textColor, textLineColor, drawTextShadow);

			GraphicsPath tPath = new GraphicsPath();
			SolidBrush textBrush = new SolidBrush(textColor);

			// The LOGFONT is filled for this Graphics while unmanaged code is asserted. Only its
			// lfLineSpacing is used below.
			Win32NativeMethods.LOGFONT logFont = new Win32NativeMethods.LOGFONT();
			SecurityPermission f1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			f1.Assert();
			try
			{
				font.ToLogFont(logFont, g);
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}

			// The absolute value is taken, so a negative value from the LOGFONT still gives a
			// positive em size for AddString.
			float textSpacing = (float)Math.Abs(logFont.lfLineSpacing) + 0;
			// Centres font.Height inside rect and raises it one pixel. For example rect.Y 10,
			// Height 30 and font.Height 16 give 10 + 7 - 1 = 16.
			int y = rect.Y + (rect.Height - font.Height) / 2 - 1;
			tPath.AddString(text, font.FontFamily, (int)font.Style, textSpacing, new Point(rect.X, y), StringFormat.GenericDefault);

			// The caller's smoothing mode is saved and put back, so the Graphics leaves as it came
			// in.
			SmoothingMode oldsmoth = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.FillPath(textBrush, tPath);
			g.SmoothingMode = oldsmoth;

			textBrush.Dispose();

			foregroundStyle.ResetFont();
		}

		/// <summary>
		/// Moves each channel toward ControlPaint.Light(color) by the fraction colorDegree, using c
		/// - (c - light) * colorDegree. A degree of 0 keeps the input and 1 gives the light colour.
		/// The three-argument FromArgb makes the result fully opaque, whatever the input's alpha.
		/// </summary>
		internal static Color GetLightColor(Color color, float colorDegree)
		{
			Color c2 = color;
			Color lightLightColor = ControlPaint.Light(color);

			int redVal = c2.R - lightLightColor.R;
			int greenVal = c2.G - lightLightColor.G;
			int blueVal = c2.B - lightLightColor.B;
			return Color.FromArgb((byte)(c2.R - (byte)(redVal * colorDegree)),
								  (byte)(c2.G - (byte)(greenVal * colorDegree)),
								  (byte)(c2.B - (byte)(blueVal * colorDegree)));
		}

		/// <summary>
		/// Same formula as GetLightColor, but toward ControlPaint.Dark(color). For example, if the
		/// input red is 200 and the dark colour's red is 100, degree 0.25 gives 200 - 25 = 175. The
		/// result is always opaque.
		/// </summary>
		internal static Color GetDarkerColor(Color color, float colorDegree)
		{
			Color c2 = color;
			Color darkColor = ControlPaint.Dark(color);
			int redVal = c2.R - darkColor.R;
			int greenVal = c2.G - darkColor.G;
			int blueVal = c2.B - darkColor.B;

			return Color.FromArgb((byte)(c2.R - (byte)(redVal * colorDegree)),
								  (byte)(c2.G - (byte)(greenVal * colorDegree)),
								  (byte)(c2.B - (byte)(blueVal * colorDegree)));
		}

		/// <summary>
		/// Blends the colour with white: each channel becomes c * colorDegree + 255 * (1 -
		/// colorDegree). For example R 100 at degree 0.5 gives 50 + 127 = 177. FromArgb throws on
		/// channels outside 0..255, so colorDegree has to stay within 0..1.
		/// </summary>
		internal static Color GetGrayColor(Color color, float colorDegree)
		{
			int i = (int)(255 * (1 - colorDegree));

			return Color.FromArgb((int)(color.R * colorDegree) + i,
								  (int)(color.G * colorDegree) + i,
								  (int)(color.B * colorDegree) + i);
		}

		/// <summary>
		/// Converts the ribbon enum to the common one. Any value not listed, Default included, maps
		/// to Default.
		/// </summary>
		internal static Janus.Windows.Common.OfficeColorScheme GetOfficeColorScheme(OfficeColorScheme officeColorScheme)
		{
			switch (officeColorScheme)
			{
				case OfficeColorScheme.Black:
					return Janus.Windows.Common.OfficeColorScheme.Black;

				case OfficeColorScheme.Blue:
					return Janus.Windows.Common.OfficeColorScheme.Blue;

				case OfficeColorScheme.Custom:
					return Janus.Windows.Common.OfficeColorScheme.Custom;

				case OfficeColorScheme.Silver:
					return Janus.Windows.Common.OfficeColorScheme.Silver;

				default:
					return Janus.Windows.Common.OfficeColorScheme.Default;
			}
		}

		/// <summary>
		/// Office2010 maps across. Every other value, Office2007 included, becomes Office2007.
		/// </summary>
		internal static Janus.Windows.UI.VisualStyle getVisualStyle(VisualStyle visualStyle)
		{
			switch (visualStyle)
			{
				case VisualStyle.Office2007:
					return Janus.Windows.UI.VisualStyle.Office2007;

				case VisualStyle.Office2010:
					return Janus.Windows.UI.VisualStyle.Office2010;

				default:
					return Janus.Windows.UI.VisualStyle.Office2007;
			}
		}

		/// <summary>
		/// Makes magenta pixels transparent in place on the given bitmap and returns that same
		/// instance. Null passes through, and any exception gives null.
		/// </summary>
		public static Bitmap ObtainBitmap(Bitmap playbackBitmap)
		{
			try
			{
				if (playbackBitmap != null)
					playbackBitmap.MakeTransparent(Color.Magenta);

				return playbackBitmap;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Draws the image at its own size, not scaled, centred in rectangle, with two exact
		/// colours swapped. A 16x16 image in a 32x32 rectangle at 0,0 lands at 8,8. An odd leftover
		/// pixel goes to the right and bottom because of integer division.
		/// </summary>
		public static void DrawInternalImage(Graphics g, Image image, Rectangle rectangle, Color oldColor1, Color oldColor2, Color newColor1, Color newColor2)
		{
			ImageAttributes imageAttributes = new ImageAttributes();
			ColorMap colorMap = new ColorMap();
			colorMap.NewColor = newColor1;
			colorMap.OldColor = oldColor1;

			ColorMap colorMap2 = new ColorMap();
			colorMap2.NewColor = newColor2;
			colorMap2.OldColor = oldColor2;

			ColorMap[] remapTable;
			remapTable = new ColorMap[] { colorMap, colorMap2 };

			imageAttributes.SetRemapTable(remapTable);

			Rectangle rect = new Rectangle(rectangle.Left + (rectangle.Width - image.Width) / 2, rectangle.Top + (rectangle.Height - image.Height) / 2, image.Width, image.Height);
			g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
			imageAttributes.Dispose();
			imageAttributes = null;
		}

		/// <summary>
		/// Single-colour variant: only pixels exactly equal to opaque Color.Black are drawn in
		/// newColor, and the image is centred the same way.
		/// </summary>
		public static void DrawInternalImage(Graphics g, Image image, Rectangle rectangle, Color newColor)
		{
			ImageAttributes imageAttributes = new ImageAttributes();
			ColorMap colorMap = new ColorMap();
			colorMap.NewColor = newColor;
			colorMap.OldColor = Color.Black;

			ColorMap[] remapTable;
			remapTable = new ColorMap[] { colorMap };

			imageAttributes.SetRemapTable(remapTable);

			Rectangle rect = new Rectangle(rectangle.Left + (rectangle.Width - image.Width) / 2, rectangle.Top + (rectangle.Height - image.Height) / 2, image.Width, image.Height);
			g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
			imageAttributes.Dispose();
			imageAttributes = null;
		}

		/// <summary>
		/// Finds the top <see cref="System.Windows.Forms.Form"/> in which the <see cref="Control"/> is located.
		/// Needs <see cref="UIPermission"/> security.
		/// </summary>
		internal static Form GetTopForm(Control control)
		{
			// The assertion lets FindForm run for callers that lack the window permission. The
			// finally block reverts it even if FindForm throws.
			UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
			uIPermission.Assert();

			try
			{
				return control.FindForm();
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Gets <see cref="Control.Parent"/> of a <see cref="Control"/>.
		/// Needs <see cref="UIPermission"/> security.
		/// </summary>
		internal static Control GetParent(Control control)
		{
			UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
			uIPermission.Assert();

			try
			{
				return control.Parent;
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		/// <summary>
		/// A security helper for creating Graphics instance.
		/// </summary>
		/// <param name="hdc">
		/// Handle to device context.
		/// </param>
		/// <returns>
		/// A Graphics instance if successful. Returns null otherwise.
		/// </returns>
		internal static Graphics Graphics_FromHdc(IntPtr hdc)
		{
			SecurityPermission f1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			f1.Assert();
			try
			{
				return Graphics.FromHdc(hdc);
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		internal static void SetControlCapture(Control control, bool value)
		{
			// Setting Capture to true sends mouse input to this control until capture is released,
			// for example by passing false here.
			UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
			uIPermission.Assert();

			try
			{
				control.Capture = value;
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		internal static bool SetFocus(Control control)
		{
			UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
			uIPermission.Assert();

			try
			{
				// Returns Focus()'s result, which is false when the control could not take focus.
				return control.Focus();
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Only digit keys get hand-built text. The low 16 bits hold the key code, and the digit
		/// key codes equal the characters '0' to '9'. Modifiers are appended in the fixed order
		/// Ctrl, Shift, Alt, so Ctrl+Shift+5 gives "Ctrl+Shift+5". Every other shortcut is
		/// formatted by the Keys type converter.
		/// </summary>
		public static string ShortcutToText(Shortcut shortcut)
		{
			char k = (char)((int)shortcut & 65535);
			if (k >= '0' && k <= '9')
			{
				string shortCutText = "";
				// The mask keeps only the high 16 modifier bits. 131072, 65536 and 262144 are the
				// Keys values for Control, Shift and Alt.
				int i1 = (int)((int)shortcut & 4294901760L);
				if ((i1 & 131072) != 0)
					shortCutText = shortCutText + "Ctrl+";
				if ((i1 & 65536) != 0)
					shortCutText = shortCutText + "Shift+";
				if ((i1 & 262144) != 0)
					shortCutText = shortCutText + "Alt+";
				shortCutText += k;
				return shortCutText;
			}

			return TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)shortcut);
		}

		/// <summary>
		/// Splits the text into words on whitespace and measures each word, then moves words from
		/// the end onto a second line while that line stays narrower than the first. The first line
		/// always keeps at least one word. Returns the wider of the two lines, never less than
		/// width. For widths 30, 20, 40 with width 50 and marginRight 5: 40 moves, then adding 20
		/// would reach 50, so it stops. The first line (50) exceeds 40 + 5, so the result is 50.
		/// </summary>
		public static int countChars(Graphics g, RibbonTextRenderer ribbonLayoutAlgorithm, string displayText, RibbonForegroundStyle foregroundStyle,
			Font font, int width, int marginRight)
		{
			string[] split = displayText.Split();
			int[] charWidth = new int[split.Length];
			int count;
			for (count = 0; count < split.Length; count++)
				charWidth[count] = (int)ribbonLayoutAlgorithm.MeasureText(g, split[count], foregroundStyle, font, 0, 0).Width;

			int len = 0;
			int sum = 0;

			for (int i2 = 0; i2 < split.Length; i2++)
				len += charWidth[i2];

			int index = 0;
			int spaceWidth = 0;
			// With a single word, that word moves to the second line and the first becomes 0 wide,
			// so the else branch returns max(width, word + marginRight).
			while ((len > sum))
			{
				int ch1 = charWidth[charWidth.Length - 1 - index];
				if ((index != 0 && sum + ch1 >= len))
					break;
				sum += ch1;
				len -= ch1;
				index++;
				if ((index == split.Length - 1))
					break;
			}
			// marginRight counts only against the second line: the first line wins only if it is
			// wider than the second line plus the margin.
			if (len > sum + marginRight)
			{
				if (len < width)
					return width;
				return len + spaceWidth * (split.Length - index - 1);
			}
			else
			{
				if (sum < width)
					return width;
				return sum + spaceWidth * (split.Length - index) + marginRight;
			}
		}

		/// <summary>
		/// Draws a one-pixel outline on the inside edges of Rect, with the right and bottom edges
		/// at Right-1 and Bottom-1. Returns the area inside the outline, so 0,0,10,10 gives
		/// 1,1,8,8. Rect is a value parameter, so the caller's variable is not changed.
		/// </summary>
		public static Rectangle DrawRectangleCorner(Graphics g, Pen pen, Rectangle Rect)
		{
			g.DrawLine(pen, Rect.Left, Rect.Bottom - 1, Rect.Left, Rect.Top);
			g.DrawLine(pen, Rect.Left, Rect.Top, Rect.Right - 1, Rect.Top);

			g.DrawLine(pen, Rect.Left, Rect.Bottom - 1, Rect.Right - 1, Rect.Bottom - 1);
			g.DrawLine(pen, Rect.Right - 1, Rect.Top, Rect.Right - 1, Rect.Bottom - 1);

			Rect.Inflate(-1, -1);
			return Rect;
		}

		/// <summary>
		/// True when an icon or image is set, or when the list has a valid index or contains the
		/// key. A null imageKey is not looked up.
		/// </summary>
		public static bool PreviewAvailable(Icon icon, Image image, ImageList imageList, int imageIndex, string imageKey)
		{
			if (icon != null || image != null)
				return true;

			if (imageList != null)
			{
				if ((imageIndex >= 0) && (imageIndex < imageList.Images.Count))
					return true;

				if ((imageKey != null) && (imageList.Images.ContainsKey(imageKey)))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Text-only buttons never report an image. For Large size the large sources are checked
		/// first and, failing those, the small ones, so a large button with only a small image
		/// still reports true. This is the same fallback order CommandButtonDrawImage draws in.
		/// </summary>
		public static bool ButtonCommandImageAvailable(ButtonCommand button, CommandSizeStyle sizeStyle, ImageList imageList, ImageList largeImageList)
		{
			if (button.Style == CommandStyle.Text) return false;

			if (sizeStyle == CommandSizeStyle.Large)
			{
				if (button.LargeIcon != null || button.LargeImage != null) return true;

				if (largeImageList != null)
				{
					if ((button.LargeImageKey != null) && (largeImageList.Images.ContainsKey(button.LargeImageKey))) return true;

					if ((button.LargeImageIndex >= 0) && (button.LargeImageIndex < largeImageList.Images.Count)) return true;
				}
			}

			if (button.Icon != null || button.Image != null) return true;

			if (imageList != null)
			{
				if ((button.ImageKey != null) && (imageList.Images.ContainsKey(button.ImageKey))) return true;

				if ((button.ImageIndex >= 0) && (button.ImageIndex < imageList.Images.Count)) return true;
			}

			return false;
		}

		/// <summary>
		/// Picks an icon matching r.Size. The icon is used as is if it already matches. Otherwise
		/// new Icon(icon, size) is tried, and if that still does not match, the original is used
		/// and scaled by the draw call. Enabled icons are drawn directly, or via ToBitmap when
		/// drawIconAsImage is set. Disabled ones are converted to a bitmap, scaled to r.Size and
		/// greyed out at r's top-left.
		/// </summary>
		public static void DrawImage(Graphics g, Icon icon, Rectangle r, bool enabled, Color transparent, bool drawIconAsImage)
		{
			Icon originalIcon = null, bmpIcon = null;

			if (icon == null)
				return;

			if (icon.Size == r.Size)
				originalIcon = icon;
			else
			{
				bmpIcon = new Icon(icon, r.Size);
				if (bmpIcon.Size != r.Size)
					originalIcon = icon;
				else
					originalIcon = bmpIcon;
			}

			if (enabled)
			{
				if (drawIconAsImage)
				{
					Image image = originalIcon.ToBitmap();
					g.DrawImage(image, r);
					image.Dispose();
				}
				else
					g.DrawIcon(originalIcon, r);
			}
			else
			{
				// This binds to the private ObtainBitmap(Icon) overload because originalIcon is an
				// Icon. That overload keeps partial alpha.
				Bitmap b = RibbonUtilities.ObtainBitmap(originalIcon);

				// DrawImageDisabled draws at the bitmap's own size, so the bitmap is first
				// rescaled to fill r.
				if (b.Size != r.Size)
				{
					Bitmap scaled = new Bitmap(b, r.Size);
					b.Dispose();
					b = scaled;
				}

				ControlPaint.DrawImageDisabled(g, b, r.X, r.Y, transparent);
				b.Dispose();
				b = null;
			}

			// Only the temporary icon created here is disposed. The caller's icon stays usable.
			if ((bmpIcon != null) && (bmpIcon != icon))
			{
				bmpIcon.Dispose();
				bmpIcon = null;
			}
		}

		/// <summary>
		/// Rows 0 to 2 of the matrix turn each pixel into a luminance grey written equally to R, G
		/// and B. Row 3 keeps alpha, and row 4 adds the overlay colour, which is colorTable.M
		/// blended halfway with black. For example, pixel (200,100,50) has grey about 70, so
		/// overlay (60,70,80) gives about (130,140,150). The image is recoloured into an offscreen
		/// bitmap of its own size, which is then stretched to r.
		/// </summary>
		public static void DrawDisabledImage(Graphics g, Image image, Rectangle r, RibbonColors colorTable)
		{
			Size s = image.Size;
			float[][] imageMatrix = new float[5][];
			Color overlay = Color.FromArgb(100, 110, 127);

			overlay = BlendColors(colorTable.M, Color.Black, 0.5f);

			imageMatrix[0] = new float[5] { 0.2125f, 0.2125f, 0.2125f, 0, 0 };
			imageMatrix[1] = new float[5] { 0.2577f, 0.2577f, 0.2577f, 0, 0 };
			imageMatrix[2] = new float[5] { 0.0361f, 0.0361f, 0.0361f, 0, 0 };
			imageMatrix[3] = new float[5] { 0, 0, 0, 1, 0 };
			float ModR = overlay.R / 255F;
			float ModG = overlay.G / 255F;
			float ModB = overlay.B / 255F;
			imageMatrix[4] = new float[5] { ModR, ModG, ModB, 0, 1 };
			ColorMatrix imageColorMatrix = new ColorMatrix(imageMatrix);
			ImageAttributes imageAttributes = new ImageAttributes();
			imageAttributes.ClearColorKey();
			imageAttributes.SetColorMatrix(imageColorMatrix);
			using (Bitmap b = new Bitmap(image.Width, image.Height))
			{
				using (Graphics gi = Graphics.FromImage(b))
					gi.DrawImage(image, new Rectangle(0, 0, s.Width, s.Height), 0, 0, s.Width, s.Height, GraphicsUnit.Pixel, imageAttributes);

				g.DrawImage(b, r);
			}
			imageAttributes.Dispose();
		}

		public static void DrawButtonImage(Graphics g, Icon icon, Image image, int imageIndex, string imageKey,
			ImageList imageList, Rectangle r, bool enabled, bool drawIconAsImage, RibbonColors colorTable)
		{
			// An empty or inverted target rectangle draws nothing. The sources are tried in
			// priority order: icon, image, list key, list index.
			if ((r.Width <= 0) || (r.Height <= 0))
				return;

			if (icon != null)
			{
				// Disabled icons are greyed against SystemColors.Window.
				RibbonUtilities.DrawImage(g, icon, r, enabled, SystemColors.Window, drawIconAsImage);
				return;
			}

			if (image != null)
			{
				if (enabled)
					g.DrawImage(image, r);
				else
					RibbonUtilities.DrawDisabledImage(g, image, r, colorTable);
			}
			else if (imageList != null)
			{
				if ((imageKey != null) && (imageList.Images.ContainsKey(imageKey)))
				{
					if (enabled)
					{
						// ImageList.Draw is used only when r lies fully inside the clip bounds and
						// exactly matches the list's ImageSize. Any other case draws the list
						// image scaled with Graphics.DrawImage.
						RectangleF clipBound = g.ClipBounds;
						if (clipBound.X <= r.X && clipBound.Right >= r.Right && clipBound.Y <= r.Y && clipBound.Bottom >= r.Bottom)
						{
							if (imageList.ImageSize.Width == r.Width && imageList.ImageSize.Height == r.Height)
								imageList.Draw(g, r.X, r.Y, r.Width, r.Height, imageList.Images.IndexOfKey(imageKey));
							else
								g.DrawImage(imageList.Images[imageKey], r);
						}
						else
							g.DrawImage(imageList.Images[imageKey], r);
					}
					else
						RibbonUtilities.DrawDisabledImage(g, imageList.Images[imageKey], r, colorTable);
				}
				else if ((imageIndex >= 0) && (imageIndex < imageList.Images.Count))
				{
					if (enabled)
					{
						RectangleF clipBound = g.ClipBounds;
						if (clipBound.X <= r.X && clipBound.Right >= r.Right && clipBound.Y <= r.Y && clipBound.Bottom >= r.Bottom)
						{
							if (imageList.ImageSize.Width == r.Width && imageList.ImageSize.Height == r.Height)
								imageList.Draw(g, r.X, r.Y, r.Width, r.Height, imageIndex);
							else
								g.DrawImage(imageList.Images[imageIndex], r);
						}
						else
							g.DrawImage(imageList.Images[imageIndex], r);
					}
					else
						RibbonUtilities.DrawDisabledImage(g, imageList.Images[imageIndex], r, colorTable);
				}
			}
		}

		/// <summary>
		/// Uses the same priority scheme as DrawButtonImage, applied to a ButtonCommand's
		/// properties. In Large size, LargeIcon, LargeImage, then the large list by key and then by
		/// index are tried before falling back to the small sources below. Here the clip test
		/// compares only the horizontal edges.
		/// </summary>
		public static void CommandButtonDrawImage(Graphics g, ButtonCommand button, ImageList largeImageList, ImageList imageList,
			Rectangle r, CommandSizeStyle sizeStyle, bool drawIconAsImage, RibbonColors colorTable)
		{
			if ((r.Width <= 0) || (r.Height <= 0))
				return;

			if (sizeStyle == CommandSizeStyle.Large)
			{
				if (button.LargeIcon != null)
				{
					RibbonUtilities.DrawImage(g, button.LargeIcon, r, button.IsEnabled, SystemColors.Window, drawIconAsImage);
					return;
				}

				Image image = null;

				if (button.LargeImage != null)
					image = button.LargeImage;
				else if (largeImageList != null)
				{
					if ((button.LargeImageKey != null) && (largeImageList.Images.ContainsKey(button.LargeImageKey)))
					{
						if (button.IsEnabled)
						{
							RectangleF clipBound = g.ClipBounds;
							if (clipBound.X <= r.X && clipBound.Right >= r.Right)
							{
								if (largeImageList.ImageSize.Width == r.Width && largeImageList.ImageSize.Height == r.Height)
									largeImageList.Draw(g, r.X, r.Y, r.Width, r.Height, largeImageList.Images.IndexOfKey(button.LargeImageKey));
								else
									g.DrawImage(largeImageList.Images[button.LargeImageKey], r);
							}
							else
								g.DrawImage(largeImageList.Images[button.LargeImageKey], r);

							// The enabled large list image has been drawn, so returning here keeps
							// the small sources from drawing over it.
							return;
						}
						else
							image = largeImageList.Images[button.LargeImageKey];
					}
					else if ((button.LargeImageIndex >= 0) && (button.LargeImageIndex < largeImageList.Images.Count))
					{
						if (button.IsEnabled)
						{
							RectangleF clipBound = g.ClipBounds;
							if (clipBound.X <= r.X && clipBound.Right >= r.Right)
							{
								if (largeImageList.ImageSize.Width == r.Width && largeImageList.ImageSize.Height == r.Height)
									largeImageList.Draw(g, r.X, r.Y, r.Width, r.Height, button.LargeImageIndex);
								else
									g.DrawImage(largeImageList.Images[button.LargeImageIndex], r);
							}
							else
								g.DrawImage(largeImageList.Images[button.LargeImageIndex], r);

							return;
						}
						else
							image = largeImageList.Images[button.LargeImageIndex];
					}
				}
				// At this point image holds either LargeImage or a disabled large-list image.
				// Drawing it ends the method before the small sources are tried.
				if (image != null)
				{
					if (button.IsEnabled)
						g.DrawImage(image, r);
					else if (r.Width > 0 && r.Height > 0)
						RibbonUtilities.DrawDisabledImage(g, image, r, colorTable);

					return;
				}
			}

			// Reached in Small size, or in Large size when no large source was found.
			if (button.Icon != null)
			{
				RibbonUtilities.DrawImage(g, button.Icon, r, button.IsEnabled, SystemColors.Window, drawIconAsImage);
				return;
			}

			Image smallImage = null;

			if (button.Image != null)
				smallImage = button.Image;
			else if (imageList != null)
			{
				if ((button.ImageKey != null) && (imageList.Images.ContainsKey(button.ImageKey)))
				{
					if (button.IsEnabled)
					{
						RectangleF clipBound = g.ClipBounds;
						if (clipBound.X <= r.X && clipBound.Right >= r.Right)
						{
							if (imageList.ImageSize.Width == r.Width && imageList.ImageSize.Height == r.Height)
								imageList.Draw(g, r.X, r.Y, r.Width, r.Height, imageList.Images.IndexOfKey(button.ImageKey));
							else
								g.DrawImage(imageList.Images[button.ImageKey], r);
						}
						else
							g.DrawImage(imageList.Images[button.ImageKey], r);
						return;
					}
					else
						smallImage = imageList.Images[button.ImageKey];
				}
				else if ((button.ImageIndex >= 0) && (button.ImageIndex < imageList.Images.Count))
				{
					if (button.IsEnabled)
					{
						RectangleF clipBound = g.ClipBounds;
						if (clipBound.X <= r.X && clipBound.Right >= r.Right)
						{
							if (imageList.ImageSize.Width == r.Width && imageList.ImageSize.Height == r.Height)
								imageList.Draw(g, r.X, r.Y, r.Width, r.Height, button.ImageIndex);
							else
								g.DrawImage(imageList.Images[button.ImageIndex], r);
						}
						else
							g.DrawImage(imageList.Images[button.ImageIndex], r);
						return;
					}
					else
						smallImage = imageList.Images[button.ImageIndex];
				}
			}

			// smallImage holds either Image or a disabled small-list image. Enabled list images
			// were already drawn and returned above.
			if (smallImage != null)
			{
				if (button.IsEnabled)
					g.DrawImage(smallImage, r);
				else if (r.Width > 0 && r.Height > 0)
					RibbonUtilities.DrawDisabledImage(g, smallImage, r, colorTable);
			}
		}


		public static bool SupportsLayeredWindows()
		{
			// True only when the OS reports layered-window support and the screen depth is at
			// least 16 bits per pixel. Any exception gives false, and the assertion is reverted in
			// finally.
			SecurityPermission f1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			f1.Assert();
			try
			{
				if (!OSFeature.Feature.IsPresent(OSFeature.LayeredWindows))
					return false;
				// A DC for the whole screen is borrowed and released before the depth is compared.
				// 12 is the BITSPIXEL index, as noted inline.
				IntPtr hdc = Win32NativeMethods.GetDC(IntPtr.Zero);
				IntPtr bits = Win32NativeMethods.GetDeviceCaps(hdc, 12 /* BITSPIXEL */);
				int bitpixel = bits.ToInt32();
				Win32NativeMethods.ReleaseDC(IntPtr.Zero, hdc);
				if (bitpixel < 16)
					return false;
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Obtains the Bitmap for an Icon.
		/// </summary>
		private static Bitmap ObtainBitmap(Icon icon)
		{
			// Reads the icon's colour bitmap through GetIconInfo. The two GDI bitmaps that call
			// returns are deleted once Image.FromHbitmap has copied the colour one. Below 32 bits
			// per pixel, the icon's own ToBitmap result is returned. At 32 bits, the pixels are
			// scanned for partial transparency to choose between a reinterpreted ARGB copy and
			// ToBitmap.
			SecurityPermission f1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			f1.Assert();
			try
			{
				Win32NativeMethods.ICONINFO iconInfo = new Win32NativeMethods.ICONINFO();
				Win32NativeMethods.GetIconInfo(icon.Handle, out iconInfo);
				Bitmap bmp = Image.FromHbitmap(iconInfo.hbmColor);
				Win32NativeMethods.DeleteObject(iconInfo.hbmColor);
				Win32NativeMethods.DeleteObject(iconInfo.hbmMask);

				// Fewer than 32 bits per pixel: return the icon as it is.
				if (Image.GetPixelFormatSize(bmp.PixelFormat) < 32)
				{
					bmp.Dispose();
					return icon.ToBitmap();
				}

				// Look for partially transparent pixels; without them the icon is returned as it is.
				BitmapData bmpData;
				Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
				bmpData = bmp.LockBits(rect, ImageLockMode.ReadOnly, bmp.PixelFormat);
				// dstBmp shares the locked pixel memory, read as Format32bppArgb, instead of
				// copying it. This keeps per-pixel alpha that the FromHbitmap result does not
				// expose as alpha.
				Bitmap dstBmp = new Bitmap(bmpData.Width, bmpData.Height, bmpData.Stride, PixelFormat.Format32bppArgb, bmpData.Scan0);
				bool hasAlpha = false;
				for (int y = 0; y <= bmpData.Height - 1; y++)
				{
					for (int x = 0; x <= bmpData.Width - 1; x++)
					{
						//  Alpha pixel data.
						Color p = Color.FromArgb(Marshal.ReadInt32(bmpData.Scan0, bmpData.Stride * y + 4 * x));
						if (p.A > 0 & p.A < 255)
						{
							hasAlpha = true;
							break;
						}
					}
					if (hasAlpha) break;
				}
				bmp.UnlockBits(bmpData);

				Bitmap result;
				// Every returned bitmap is a new Bitmap copy, because dstBmp, bmp and the ToBitmap
				// result are all disposed here.
				if (hasAlpha)
					result = new Bitmap(dstBmp);
				else
					using (Bitmap iconBmp = icon.ToBitmap())
						result = new Bitmap(iconBmp);
				dstBmp.Dispose();
				bmp.Dispose();
				return result;
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		public static void DrawTextGlow(Graphics g, string text, Font font, Rectangle r, int margin, bool drawWindowFrame)
		{
			// On OS version 6.0 with a window frame, the text is drawn as plain white, centred,
			// single-line and with ellipsis trimming. Every other case renders themed glowing text
			// through native GDI.
			if (drawWindowFrame && Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor < 1)
			{
				StringFormat sf = new StringFormat();
				sf.LineAlignment = StringAlignment.Center;
				sf.Alignment = StringAlignment.Center;
				sf.FormatFlags = StringFormatFlags.NoClip;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				sf.FormatFlags |= StringFormatFlags.NoWrap;

				g.DrawString(text, font, Brushes.White, (RectangleF)r, sf);
				sf.Dispose();
				return;
			}

			const int DT_CENTER = 0x00000001;
			const int DT_VCENTER = 0x00000004;
			const int DT_SINGLELINE = 0x00000020;
			const int DT_NOPREFIX = 0x00000800;

			const int DTT_GLOWSIZE = 0x00000800;
			const int DTT_TEXTCOLOR = 0x00000001;
			const int DTT_COMPOSITED = 0x00002000;

			const int SRCCOPY = 0x00CC0020;

			Win32NativeMethods.RECT rcText = new Win32NativeMethods.RECT();
			Win32NativeMethods.RECT rcPaint = new Win32NativeMethods.RECT();
			// The text area is widened by margin on the left and 2 * margin on the right, so that
			// room is left for the glow. For example r from 10 to 110 with margin 8 gives 2 to
			// 126. rcPaint is the same size but at 0,0 in the memory bitmap.
			rcText.Left = r.Left - margin;
			rcText.Right = r.Right + 2 * margin;
			rcText.Top = r.Top;
			rcText.Bottom = r.Bottom;
			rcPaint.Left = 0;
			rcPaint.Top = 0;
			rcPaint.Right = rcText.Right - rcText.Left;
			rcPaint.Bottom = rcText.Bottom - rcText.Top;

			// GetHdc locks g against GDI+ drawing until the ReleaseHdc at the end of the method.
			IntPtr srcDc = g.GetHdc();
			// A new empty HDC.
			IntPtr hdc = Win32NativeMethods.CreateCompatibleDC(srcDc);
			IntPtr paintedBitmap;

			IntPtr oldHdcBmp = IntPtr.Zero;
			IntPtr hFont;
			Win32NativeMethods.BITMAPINFO dib = new Win32NativeMethods.BITMAPINFO();
			// A negative height makes the DIB top-down, so row 0 is the top row. It is 32 bits per
			// pixel and uncompressed, so the glow's alpha is preserved.
			dib.bmiHeader.biHeight = -(rcText.Bottom - rcText.Top);
			dib.bmiHeader.biWidth = rcText.Right - rcText.Left;
			dib.bmiHeader.biPlanes = 1;
			dib.bmiHeader.biSize = Marshal.SizeOf(typeof(Win32NativeMethods.BITMAPINFOHEADER));
			dib.bmiHeader.biBitCount = 32;
			dib.bmiHeader.biCompression = 0;

			// SaveDC returns 0 on failure. In that case nothing is drawn, and only the borrowed
			// HDC is released.
			if (Win32NativeMethods.SaveDC(hdc) != 0)
			{
				paintedBitmap = Win32NativeMethods.CreateDIBSection(hdc, ref dib, 0/* DIB_RGB_COLORS */, 0, IntPtr.Zero, 0);

				if (paintedBitmap != IntPtr.Zero)
				{
					oldHdcBmp = Win32NativeMethods.SelectObject(hdc, paintedBitmap);

					// The HFONT is made from a clone that is disposed at once. The HFONT itself is
					// a separate GDI object, deleted after it is deselected.
					Font fontClone = (Font)font.Clone();
					hFont = fontClone.ToHfont();
					fontClone.Dispose();
					IntPtr oldHdcFont;
					oldHdcFont = Win32NativeMethods.SelectObject(hdc, hFont);
					try
					{
						VisualStyleRenderer wr = new VisualStyleRenderer(VisualStyleElement.Window.Caption.Active);
						Win32NativeMethods.DTTOPTS op = new Win32NativeMethods.DTTOPTS();
						op.dwSize = (uint)Marshal.SizeOf(typeof(Win32NativeMethods.DTTOPTS));
						// DTT_COMPOSITED draws with alpha into the DIB, and the glow size equals
						// margin, which matches the widened text area.
						op.dwFlags = DTT_COMPOSITED | DTT_TEXTCOLOR | DTT_GLOWSIZE;
						op.iGlowSize = margin;

						IntPtr bstr = Marshal.StringToBSTR(text);
						try
						{
							Win32NativeMethods.DrawThemeTextEx(wr.Handle, hdc, 0, 0, bstr, -1, DT_CENTER | DT_SINGLELINE | DT_VCENTER | DT_NOPREFIX, ref rcPaint, ref op);
						}
						finally
						{
							Marshal.FreeBSTR(bstr);
						}

						// Copies the whole memory bitmap onto the target at rcText's position.
						// SRCCOPY replaces that area of the target.
						Win32NativeMethods.BitBlt(srcDc, rcText.Left, rcText.Top, rcText.Right - rcText.Left, rcText.Bottom - rcText.Top, hdc, 0, 0, SRCCOPY);
					}
					catch
					{
						// ignored
					}
					// The original objects are selected back before the bitmap and font are
					// deleted, because GDI objects cannot be deleted while they are selected into
					// a DC.
					Win32NativeMethods.SelectObject(hdc, oldHdcBmp);
					Win32NativeMethods.SelectObject(hdc, oldHdcFont);
					Win32NativeMethods.DeleteObject(paintedBitmap);
					Win32NativeMethods.DeleteObject(hFont);
					// -1 restores the most recently saved state of the memory DC, which SaveDC
					// recorded above.
					Win32NativeMethods.RestoreDC(hdc, new IntPtr(-1));
					Win32NativeMethods.DeleteDC(hdc);
				}
			}
			g.ReleaseHdc(srcDc);
		}

		/// <summary>
		/// Draws a filled triangle as horizontal rows, each 2 pixels narrower and 1 pixel further
		/// along. A positive direction starts with the widest row at the top (pointing down);
		/// otherwise the widest row is at the bottom (pointing up). The width is height/2, forced
		/// odd. Height 10 gives rows of 5, 3 and a 1-pixel tip, centred in rect.
		/// </summary>
		public static void DrawVerticalArrow(Graphics g, int height, Rectangle rect, int direction, Pen pen)
		{
			int size = height / 2;
			if ((size % 2) == 0)
				size -= 1;

			int offsetH = size / 2 + 1;

			int y;
			if (direction > 0) y = rect.Top + (rect.Height - offsetH) / 2;
			else y = rect.Top + (rect.Height - offsetH) / 2 + offsetH - 1;

			int x = rect.Left + (rect.Width - size) / 2;

			for (; size >= 0; x++, size -= 2, y += direction)
				if (size == 1) g.DrawLine(pen, x, y, x + 0.5f, y);
				else g.DrawLine(pen, x, y, x + size - 1, y);
		}

		/// <summary>
		/// The same triangle turned sideways, built from vertical columns. A positive direction
		/// starts with the widest column on the left and steps right, so the tip points right. The
		/// 1-pixel tip is drawn as a short stub back toward the previous column.
		/// </summary>
		public static void DrawHorzArrow(Graphics g, int height, Rectangle rect, int direction, Pen pen)
		{
			int size = height / 2;
			if ((size % 2) == 0)
				size -= 1;

			int offsetH = size / 2 + 1;

			int x;
			if (direction > 0) x = rect.Left + (rect.Width - offsetH) / 2;
			else x = rect.Left + (rect.Width - offsetH) / 2 + offsetH - 1;

			int y = rect.Top + (rect.Height - size) / 2;

			for (; size >= 0; x += direction, size -= 2, y += 1)
				if (size == 1) g.DrawLine(pen, x - direction, y, x, y);
				else g.DrawLine(pen, x, y, x, y + size - 1);
		}

		public static RectangleF MeasureStringCharRanges(Graphics g, string text, Rectangle bounds, Font font)
		{
			// Measures only the last word. Without a space, LastIndexOf gives -1 and the range
			// covers the whole text. In "Paste Special" the space is at 5, so the range is (6, 7),
			// "Special", laid out centred and wrapped within bounds.
			int lastWhitespaceIndex = text.LastIndexOf(" ");
			CharacterRange[] characterRanges = new CharacterRange[] { new CharacterRange(lastWhitespaceIndex + 1, text.Length - lastWhitespaceIndex - 1) };
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.SetMeasurableCharacterRanges(characterRanges);

			Region[] regions = g.MeasureCharacterRanges(text, font, bounds, sf);
			sf.Dispose();
			RectangleF result = regions[0].GetBounds(g);
			foreach (Region region in regions)
				region.Dispose();
			return result;
		}

		public static Rectangle CalculateBaseLineRectangle(Graphics g, RibbonTextRenderer ribbonLayoutAlgorithm,
			string text, Rectangle rect, Font font, int width, bool drawGlow)
		{
			// Trailing separators and punctuation are stripped one per recursive call, so "Save
			// As..." is measured as "Save As". Text that is empty, or that becomes empty, gives
			// Rectangle.Empty.
			if (text.Length == 0)
				return Rectangle.Empty;

			if (Char.IsSeparator(text[text.Length - 1]) || Char.IsPunctuation(text[text.Length - 1]))
			{
				text = text.Substring(0, text.Length - 1);
				return CalculateBaseLineRectangle(g, ribbonLayoutAlgorithm, text, rect, font, width, drawGlow);
			}

			int height = rect.Height / 2;
			height = font.Height + 1; // a fixed value is not enough because font sizes differ.

			// With glow the rectangle is always centred. Its top is rect.Top + font.Height, which
			// is the second text line.
			if (drawGlow)
				return new Rectangle(rect.Left + (rect.Width - width) / 2, rect.Top + height - 1, width, height);

			int lastWhitespaceIndex = text.LastIndexOf(" ");
			int lastWhitespaceIndex1 = text.LastIndexOf("\r\n");
			// A line break is used as the split point only when it comes after the last space and
			// not at the final character.
			if (lastWhitespaceIndex1 > lastWhitespaceIndex && lastWhitespaceIndex1 < text.Length - 1)
				lastWhitespaceIndex = lastWhitespaceIndex1;

			CharacterRange[] characterRanges = new CharacterRange[] { new CharacterRange(lastWhitespaceIndex + 1, text.Length - lastWhitespaceIndex - 1) };
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.SetMeasurableCharacterRanges(characterRanges);

			Region[] regions = g.MeasureCharacterRanges(text, font, rect, sf);
			int f1 = (int)(font.SizeInPoints / 2);

			RectangleF tRect = regions[0].GetBounds(g);
			sf.Dispose();
			foreach (Region region in regions)
				region.Dispose();
			// If the last word starts within 5 pixels of rect's top, the text fits on one line and
			// the rectangle is centred. Otherwise it starts at the last word's right edge, minus
			// half the font size in points.
			if (tRect.Y <= rect.Y + 5)
				return new Rectangle(rect.Left + (rect.Width - width) / 2, rect.Top + height - 1, width, height);
			else
				return new Rectangle((int)tRect.Right - f1, rect.Top + height - 1, width, height);
		}

		public static Color BlendColors(Color color1, Color color2, float blendPercentage)
		{
			// An empty colour on either side returns the other one unchanged.
			if (color1 == Color.Empty)
				return color2;

			if (color2 == Color.Empty)
				return color1;

			// Each channel is color1 * blendPercentage + color2 * (1 - blendPercentage), rounded.
			// (200,100,0) blended with black at 0.5 gives (100,50,0). The result is always opaque.
			float newRed = (color1.R * blendPercentage) + (color2.R * (1 - blendPercentage));
			int x = (int)System.Math.Round(newRed, 0);
			float newGreen = (color1.G * blendPercentage) + (color2.G * (1 - blendPercentage));
			int x1 = (int)System.Math.Round(newGreen, 0);
			float newBlue = (color1.B * blendPercentage) + (color2.B * (1 - blendPercentage));
			int x2 = (int)System.Math.Round(newBlue, 0);

			// Clipping is fun.
			if (x > 255)
				x = 255;
			if (x1 > 255)
				x1 = 255;
			if (x2 > 255)
				x2 = 255;

			return Color.FromArgb(x, x1, x2);
		}

		public static string TagGenerator(object component)
		{
			// Produces "t:<Index>;" and appends "k:'<Key>';" when the key is not empty. A tab at
			// index 2 with key home gives "t:2;k:'home';". Components of any other type give an
			// empty string. Key must not be null.
			string tag = "";
			if (component is RibbonTab)
			{
				RibbonTab ribbonTab = (RibbonTab)component;
				tag = "t:" + ribbonTab.Index + ";";
				if (ribbonTab.Key.Length > 0)
					tag += "k:'" + ribbonTab.Key + "';";
			}
			else if (component is RibbonContextualTab)
			{
				RibbonContextualTab contextualTab = (RibbonContextualTab)component;
				tag = "t:" + contextualTab.Index + ";";
				if (contextualTab.Key.Length > 0)
					tag += "k:'" + contextualTab.Key + "';";
			}
			else if (component is CommandBase)
			{
				CommandBase button = (CommandBase)component;
				tag = "t:" + button.Index + ";";
				if (button.Key.Length > 0)
					tag += "k:'" + button.Key + "';";
			}

			return tag;
		}

		/// <summary>
		/// Converts <see cref="Common.OfficeColorScheme"/> to <see cref="OfficeColorScheme"/>.
		/// </summary>
		internal static OfficeColorScheme ConvertOfficeColorScheme(Common.OfficeColorScheme theme)
		{
			// The two ConvertOfficeColorScheme overloads map the same five names in each
			// direction, so those values round-trip. Unlisted values become Default.
			switch (theme)
			{
				case Common.OfficeColorScheme.Black:
					return OfficeColorScheme.Black;
				case Common.OfficeColorScheme.Blue:
					return OfficeColorScheme.Blue;
				case Common.OfficeColorScheme.Custom:
					return OfficeColorScheme.Custom;
				case Common.OfficeColorScheme.Silver:
					return OfficeColorScheme.Silver;
				case Common.OfficeColorScheme.Default:
				default:
					return OfficeColorScheme.Default;
			}
		}

		/// <summary>
		/// Converts <see cref="OfficeColorScheme"/> to <see cref="Common.OfficeColorScheme"/>.
		/// </summary>
		internal static Common.OfficeColorScheme ConvertOfficeColorScheme(OfficeColorScheme theme)
		{
			switch (theme)
			{
				case OfficeColorScheme.Black:
					return Common.OfficeColorScheme.Black;
				case OfficeColorScheme.Blue:
					return Common.OfficeColorScheme.Blue;
				case OfficeColorScheme.Custom:
					return Common.OfficeColorScheme.Custom;
				case OfficeColorScheme.Silver:
					return Common.OfficeColorScheme.Silver;
				case OfficeColorScheme.Default:
				default:
					return Common.OfficeColorScheme.Default;
			}
		}

		/// <summary>
		/// Converts <see cref="Office2007ColorScheme"/> to <see cref="OfficeColorScheme"/>.
		/// </summary>
		internal static OfficeColorScheme ConvertOfficeColorScheme(Office2007ColorScheme theme)
		{
			// Office2007 scheme values without a counterpart here map to Default.
			switch (theme)
			{
				case Office2007ColorScheme.Black:
					return OfficeColorScheme.Black;
				case Office2007ColorScheme.Blue:
					return OfficeColorScheme.Blue;
				case Office2007ColorScheme.Silver:
					return OfficeColorScheme.Silver;
				case Office2007ColorScheme.Custom:
					return OfficeColorScheme.Custom;
				default:
					return OfficeColorScheme.Default;
			}
		}

		/// <summary>
		/// Converts <see cref="OfficeColorScheme"/> to <see cref="Office2007ColorScheme"/>.
		/// </summary>
		internal static Office2007ColorScheme ConvertToOffice2007OfficeColorScheme(OfficeColorScheme theme)
		{
			switch (theme)
			{
				case OfficeColorScheme.Black:
					return Office2007ColorScheme.Black;
				case OfficeColorScheme.Blue:
					return Office2007ColorScheme.Blue;
				case OfficeColorScheme.Silver:
					return Office2007ColorScheme.Silver;
				case OfficeColorScheme.Custom:
					return Office2007ColorScheme.Custom;
				case OfficeColorScheme.Default:
				default:
					return Office2007ColorScheme.Default;
			}
		}

		public static int CalculateImageLeft(Graphics g, Size imageSize, ref Rectangle rect, int marginRight, HorizontalAlignment previewAlign,
			string displayText, RibbonTextRenderer ribbonLayoutAlgorithm, Font font, RibbonForegroundStyle foregroundStyle)
		{
			// Returns the image's left x and narrows rect, passed by ref, to the text area. Under
			// right-to-left both the text alignment and the image side are mirrored first. Center
			// or any other alignment returns the centred image x and leaves rect unchanged.
			int left = 0;
			StringAlignment alignStyle = ribbonLayoutAlgorithm.Alignment;
			bool rightToLeft = ribbonLayoutAlgorithm.RightToLeft == RightToLeft.Yes;
			if (rightToLeft)
			{
				if (alignStyle == StringAlignment.Far)
					alignStyle = StringAlignment.Near;
				else if (alignStyle == StringAlignment.Near)
					alignStyle = StringAlignment.Far;

				switch (previewAlign)
				{
					case HorizontalAlignment.Left:
						previewAlign = HorizontalAlignment.Right;
						break;
					case HorizontalAlignment.Right:
						previewAlign = HorizontalAlignment.Left;
						break;
				}
			}
			switch (previewAlign)
			{
				case HorizontalAlignment.Left:
					left = rect.Left + 2;

					SizeF stringSize = ribbonLayoutAlgorithm.MeasureText(g, displayText, foregroundStyle, font, marginRight, 0);
					// Text width is measured and increased by 1. For rect 0..100, a 16 px image
					// and 39 px text, centre alignment gives X = 20 + (100 - 16 - 40 - 4) / 2 = 40
					// with width 40, after the image and a 4 px gap.
					int undisplayText = (int)stringSize.Width + 1;
					if (alignStyle == StringAlignment.Center)
					{
						rect.X = rect.X + imageSize.Width + 4 + (rect.Width - imageSize.Width - undisplayText - 4) / 2;
						rect.Width = undisplayText;
					}
					else if (alignStyle == StringAlignment.Far)
					{
						rect.X = rect.Right - (undisplayText);
						rect.Width = undisplayText;
					}
					else
					{
						rect.X = rect.X + imageSize.Width + 4;
						rect.Width = undisplayText;
					}
					return left;
				case HorizontalAlignment.Right:
					// With the image on the right, near-aligned text keeps rect.X and only its
					// width changes. Far-aligned text ends 4 px before the image.
					left = rect.Right - imageSize.Width - 2;
					undisplayText = (int)(ribbonLayoutAlgorithm.MeasureText(g, displayText, foregroundStyle, font, marginRight, 0).Width) + 1;

					if (alignStyle == StringAlignment.Center)
					{
						rect.X += ((rect.Width - undisplayText - imageSize.Width - 4) / 2);
						rect.Width = undisplayText;
					}
					else if (alignStyle == StringAlignment.Far)
					{
						rect.X = rect.Right - imageSize.Width - undisplayText - 4;
						rect.Width = undisplayText;
					}
					else
					{
						rect.Width = undisplayText;
					}

					return left;
				case HorizontalAlignment.Center:
				default:
					return rect.Left + (rect.Width - imageSize.Width) / 2;
			}
		}
	}
}
