/*
 * Decides whether themed drawing is available and paints themed headers, menu items, scroll bar
 * pieces, combo box buttons and glyphs onto a Graphics surface. Each drawing method asks UxThemeNativeMethods for
 * a handle by class name string and returns false, or an empty rectangle, when that handle is
 * zero. Otherwise it takes the device context from the Graphics and passes UxThemeNativeMethods a part number and
 * a state number worked out from its flags. It then releases the context and gives the handle to
 * UxThemeNativeMethods.CloseThemeData. Text drawing shares GetTextFlags, and most scroll bar methods only pick numbers and
 * delegate to one SCROLLBAR painter.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Designer.Internal
{
	internal class ThemePainter
	{
		/// <summary>
		/// Returns true only when the platform reports theme support and IsThemeActive agrees.
		/// Unmanaged code permission is asserted before that check, and any exception is turned
		/// into false instead of propagating.
		/// </summary>
		public static bool IsThemingAvailable()
		{
			try
			{
				if (!OSFeature.Feature.IsPresent(OSFeature.Themes))
				{
					return false;
				}
				SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
				securityPermission.Assert();
				return ThemePainter.IsThemeActive();
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Both conditions must hold: bit 1 of the value from UxThemeNativeMethods.GetThemeAppProperties must be set and UxThemeNativeMethods.IsThemeActive()
		/// must return true.
		/// </summary>
		private static bool IsThemeActive()
		{
			int appProperties = UxThemeNativeMethods.GetThemeAppProperties();
			bool controlsThemed = (appProperties & 1) != 0;
			return controlsThemed && UxThemeNativeMethods.IsThemeActive();
		}

		/// <summary>
		/// Starts from a fixed base bit. No word wrap adds 32, horizontal Center adds 1 and Far
		/// adds 2, and vertical Empty or Center adds 4 while Far adds 8. Near adds nothing on
		/// either axis. Example: Center, Empty and no wrap give 262144 | 32 | 1 | 4 = 262181.
		/// </summary>
		private static int GetTextFlags(TextAlignment horizontalAlignment, TextAlignment verticalAlignment, bool wordWrap, bool reserved)
		{
			int flags = 262144;
			if (!wordWrap)
			{
				flags |= 32;
			}
			TextAlignment textAlignment = horizontalAlignment;
			switch (textAlignment)
			{
			case TextAlignment.Center:
				flags |= 1;
				break;
			case TextAlignment.Far:
				flags |= 2;
				break;
			}
			TextAlignment textAlignment2 = verticalAlignment;
			switch (textAlignment2)
			{
			case TextAlignment.Empty:
			case TextAlignment.Center:
				flags |= 4;
				break;
			case TextAlignment.Far:
				flags |= 8;
				break;
			}
			return flags;
		}

		/// <summary>
		/// Draws part 1 and then, if the text is non-empty, the text over the same rectangle.
		/// Pressed wins over hot, so the state is 3, 2 or else 1. When there is no theme handle the
		/// Graphics is never touched.
		/// </summary>
		public static bool a(Graphics g, Rectangle bounds, Font font, string text, bool hot, bool pressed, TextAlignment horizontalAlignment, TextAlignment verticalAlignment, bool wordWrap)
		{
			IntPtr theme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "GridHeader");
			if (theme == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = g.GetHdc();
			UxThemeNativeMethods.RECT rect = UxThemeNativeMethods.RECT.FromRectangle(bounds);
			int state = 1;
			if (pressed)
			{
				state = 3;
			}
			else if (hot)
			{
				state = 2;
			}
			UxThemeNativeMethods.DrawThemeBackground(theme, hdc, 1, state, rect, rect);
			if (text != null && text.Length > 0)
			{
				// ToHfont creates an unmanaged font handle that the caller owns. The value UxThemeNativeMethods.SelectObject
				// returns is passed back to it before hFont goes to UxThemeNativeMethods.DeleteObject, and every text path in
				// this class keeps that order.
				IntPtr hFont = font.ToHfont();
				IntPtr oldFont = UxThemeNativeMethods.SelectObject(hdc, hFont);
				int textFlags = ThemePainter.GetTextFlags(horizontalAlignment, verticalAlignment, wordWrap, false);
				UxThemeNativeMethods.DrawThemeText(theme, hdc, 1, state, text, text.Length, textFlags, 0, rect);
				UxThemeNativeMethods.SelectObject(hdc, oldFont);
				UxThemeNativeMethods.DeleteObject(hFont);
			}
			// The device context must be released before the Graphics is used again. The theme
			// handle goes to UxThemeNativeMethods.CloseThemeData only after all drawing is done.
			g.ReleaseHdc(hdc);
			UxThemeNativeMethods.CloseThemeData(theme);
			return true;
		}

		/// <summary>
		/// Fills its own vertical gradient from ControlLightLight to a theme colour. When not hot
		/// it adds translucent edge lines, then draws an optional image at the start of the content
		/// and the text after it.
		/// </summary>
		public static bool a(Graphics g, Rectangle bounds, Font font, string text, bool hot, bool pressed, TextAlignment horizontalAlignment, TextAlignment verticalAlignment, bool wordWrap, SortOrder sortOrder, ImageList imageList, int imageIndex)
		{
			IntPtr hTheme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "GridHeader");
			if (hTheme == IntPtr.Zero)
			{
				return false;
			}
			UxThemeNativeMethods.RECT pRect = UxThemeNativeMethods.RECT.FromRectangle(bounds);
			int state = 1;
			if (pressed)
			{
				state = 3;
			}
			else if (hot)
			{
				state = 2;
			}
			// The colour number from UxThemeNativeMethods.GetThemeSysColor becomes the gradient's end colour. After that,
			// colorRef is reused as the output of the later lookups.
			int colorRef = UxThemeNativeMethods.GetThemeSysColor(hTheme, 15);
			Color color = ColorTranslator.FromOle(colorRef);
			UxThemeNativeMethods.GetThemeColor(hTheme, 1, state, 3822, ref colorRef);
			Color color2 = ColorTranslator.FromOle(colorRef);
			Brush brush = new LinearGradientBrush(bounds, SystemColors.ControlLightLight, color, 90f);
			g.FillRectangle(brush, bounds);
			brush.Dispose();
			// When not hot, pRect.c and pRect.d each grow by one. Lines with alpha 100 and 50 are
			// drawn along one pair of edges, and lines with alpha 150 and 50 along the opposite
			// pair. The enlarged pRect is what the content step below starts from.
			if (!hot)
			{
				pRect.right++;
				pRect.bottom++;
				UxThemeNativeMethods.GetThemeColor(hTheme, 1, state, 3805, ref colorRef);
				color2 = ColorTranslator.FromOle(colorRef);
				Pen pen = new Pen(Color.FromArgb(100, color2));
				g.DrawLine(pen, pRect.left, pRect.bottom - 2, pRect.left, pRect.top + 1);
				g.DrawLine(pen, pRect.left, pRect.top + 1, pRect.right - 1, pRect.top + 1);
				pen.Dispose();
				pen = new Pen(Color.FromArgb(50, color2));
				g.DrawLine(pen, pRect.left + 1, pRect.bottom - 2, pRect.left + 1, pRect.top + 1);
				g.DrawLine(pen, pRect.left + 1, pRect.top + 2, pRect.right - 1, pRect.top + 2);
				pen.Dispose();
				UxThemeNativeMethods.GetThemeColor(hTheme, 1, state, 3806, ref colorRef);
				// A separate variable keeps colorRef holding the 3806 result, which is used for
				// the innermost pair of lines drawn last.
				int borderColorRef = 0;
				UxThemeNativeMethods.GetThemeColor(hTheme, 1, state, 3822, ref borderColorRef);
				color2 = ColorTranslator.FromOle(borderColorRef);
				pen = new Pen(Color.FromArgb(150, color2));
				g.DrawLine(pen, pRect.left, pRect.bottom - 2, pRect.right - 2, pRect.bottom - 2);
				g.DrawLine(pen, pRect.right - 2, pRect.top + 1, pRect.right - 2, pRect.bottom - 2);
				pen.Dispose();
				color2 = ColorTranslator.FromOle(colorRef);
				pen = new Pen(Color.FromArgb(50, color2));
				g.DrawLine(pen, pRect.left + 2, pRect.bottom - 3, pRect.right - 3, pRect.bottom - 3);
				g.DrawLine(pen, pRect.right - 3, pRect.top + 2, pRect.right - 3, pRect.bottom - 3);
				pen.Dispose();
			}
			IntPtr hdc = g.GetHdc();
			// contentRect begins as a copy of pRect, and both the image and the text are placed
			// from it.
			UxThemeNativeMethods.RECT contentRect = pRect;
			UxThemeNativeMethods.GetThemeBackgroundContentRect(hTheme, hdc, 1, state, pRect, contentRect);
			if (imageList != null && imageIndex != -1)
			{
				Image image = null;
				// An index outside the list throws here. The empty catch leaves image null, so the
				// image is skipped but the text still draws.
				try
				{
					image = imageList.Images[imageIndex];
				}
				catch
				{
				}
				if (image != null)
				{
					// GDI+ calls on a Graphics fail while its device context is held. That is why
					// the context is released around DrawImage and taken again afterwards.
					g.ReleaseHdc(hdc);
					Region region = new Region(new Rectangle(contentRect.left, contentRect.top, contentRect.right - contentRect.left, contentRect.bottom - contentRect.top));
					Region clip = g.Clip;
					g.Clip = region;
					// The image keeps its list size and is centred vertically. With b = 10, d = 30
					// and height 16, its top is 10 + (30 - 10 + 1 - 16) / 2 = 12 under integer
					// division. The clip keeps it inside contentRect, and the earlier clip is put
					// back afterwards.
					g.DrawImage(image, contentRect.left, contentRect.top + (contentRect.bottom - contentRect.top + 1 - imageList.ImageSize.Height) / 2, imageList.ImageSize.Width, imageList.ImageSize.Height);
					g.Clip = clip;
					region.Dispose();
					region = null;
					contentRect.left += imageList.ImageSize.Width + 2;
					bounds.Width -= imageList.ImageSize.Width + 2;
					hdc = g.GetHdc();
				}
			}
			if (text != null && text.Length > 0)
			{
				// Two units come off contentRect.c before the text is drawn into it.
				contentRect.right -= 2;
				IntPtr hFont = font.ToHfont();
				IntPtr oldFont = UxThemeNativeMethods.SelectObject(hdc, hFont);
				int textFlags = ThemePainter.GetTextFlags(horizontalAlignment, verticalAlignment, wordWrap, false);
				UxThemeNativeMethods.DrawThemeText(hTheme, hdc, 1, state, text, text.Length, textFlags, 0, contentRect);
				UxThemeNativeMethods.SelectObject(hdc, oldFont);
				UxThemeNativeMethods.DeleteObject(hFont);
			}
			g.ReleaseHdc(hdc);
			UxThemeNativeMethods.CloseThemeData(hTheme);
			return true;
		}

		/// <summary>
		/// Builds the result from pRect2 after the part 3 call, with width right - left + 1 and height bottom
		/// - top + 1. So left = 4 and right = 20 give a width of 17. An empty rectangle means there was no
		/// MENU handle.
		/// </summary>
		public static Rectangle a(Graphics g, Rectangle bounds)
		{
			IntPtr theme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "MENU");
			if (theme == IntPtr.Zero)
			{
				return Rectangle.Empty;
			}
			IntPtr hdc = g.GetHdc();
			UxThemeNativeMethods.RECT pRect = UxThemeNativeMethods.RECT.FromRectangle(bounds);
			int state = 1;
			UxThemeNativeMethods.RECT pRect2 = pRect;
			UxThemeNativeMethods.GetThemeBackgroundContentRect(theme, hdc, 3, state, pRect, pRect2);
			g.ReleaseHdc(hdc);
			UxThemeNativeMethods.CloseThemeData(theme);
			return new Rectangle(pRect2.left, pRect2.top, pRect2.right - pRect2.left + 1, pRect2.bottom - pRect2.top + 1);
		}

		/// <summary>
		/// Uses part 8 when not selected and part 12 when selected, and the state is always 1.
		/// Image and text start 4 units in from left.
		/// </summary>
		public static bool a(Graphics g, Rectangle bounds, Font font, string text, bool selected, TextAlignment horizontalAlignment, TextAlignment verticalAlignment, bool wordWrap, ImageList imageList, int imageIndex)
		{
			IntPtr theme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "MENU");
			if (theme == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = g.GetHdc();
			UxThemeNativeMethods.RECT pRect = UxThemeNativeMethods.RECT.FromRectangle(bounds);
			int state = 1;
			int part;
			if (!selected)
			{
				part = 8;
			}
			else
			{
				part = 12;
			}
			UxThemeNativeMethods.DrawThemeBackground(theme, hdc, part, state, pRect, pRect);
			UxThemeNativeMethods.RECT ab = pRect;
			ab.left += 4;
			if (imageList != null && imageIndex != -1)
			{
				// A zero result (S_OK) means the image was drawn and moves the text start past it.
				// Either way the text is drawn next.
				IntPtr drawn = UxThemeNativeMethods.DrawThemeIcon(theme, hdc, part, state, ab, imageList.Handle, imageIndex);
				if (drawn == IntPtr.Zero)
				{
					ab.left += imageList.ImageSize.Width + 2;
				}
			}
			if (text != null && text.Length > 0)
			{
				ab.right -= 2;
				IntPtr hFont = font.ToHfont();
				IntPtr oldFont = UxThemeNativeMethods.SelectObject(hdc, hFont);
				int textFlags = ThemePainter.GetTextFlags(horizontalAlignment, verticalAlignment, wordWrap, false);
				UxThemeNativeMethods.DrawThemeText(theme, hdc, part, state, text, text.Length, textFlags, 0, ab);
				UxThemeNativeMethods.SelectObject(hdc, oldFont);
				UxThemeNativeMethods.DeleteObject(hFont);
			}
			g.ReleaseHdc(hdc);
			UxThemeNativeMethods.CloseThemeData(theme);
			return true;
		}

		/// <summary>
		/// Passes every argument unchanged to b.
		/// </summary>
		public static bool a(Graphics g, Rectangle bounds, bool hot, bool pressed, bool sorted, bool hover)
		{
			return ThemePainter.b(g, bounds, hot, pressed, sorted, hover);
		}

		/// <summary>
		/// Draws part 3 with three groups of states. Sorted gives 9 to 11, otherwise hover gives 5
		/// to 7, otherwise 1 to 3. Each group runs plain, hot, pressed, with pressed winning over
		/// hot. Any exception is swallowed and reported as false.
		/// </summary>
		public static bool b(Graphics g, Rectangle bounds, bool hot, bool pressed, bool sorted, bool hover)
		{
			try
			{
				IntPtr theme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "GridHeader");
				if (theme == IntPtr.Zero)
				{
					return false;
				}
				IntPtr hdc = g.GetHdc();
				UxThemeNativeMethods.RECT rect = UxThemeNativeMethods.RECT.FromRectangle(bounds);
				int state;
				if (sorted)
				{
					if (pressed)
					{
						state = 11;
					}
					else if (hot)
					{
						state = 10;
					}
					else
					{
						state = 9;
					}
				}
				else if (hover)
				{
					if (pressed)
					{
						state = 7;
					}
					else if (hot)
					{
						state = 6;
					}
					else
					{
						state = 5;
					}
				}
				else if (pressed)
				{
					state = 3;
				}
				else if (hot)
				{
					state = 2;
				}
				else
				{
					state = 1;
				}
				UxThemeNativeMethods.DrawThemeBackground(theme, hdc, 3, state, rect, rect);
				g.ReleaseHdc(hdc);
				UxThemeNativeMethods.CloseThemeData(theme);
				return true;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Every scroll bar helper below ends here, and part and state are passed through
		/// untouched. False means there was no SCROLLBAR handle.
		/// </summary>
		public static bool DrawScrollBarPart(Graphics g, Rectangle bounds, int part, int state)
		{
			IntPtr theme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "SCROLLBAR");
			if (theme == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = g.GetHdc();
			UxThemeNativeMethods.RECT rect = UxThemeNativeMethods.RECT.FromRectangle(bounds);
			UxThemeNativeMethods.DrawThemeBackground(theme, hdc, part, state, rect, rect);
			g.ReleaseHdc(hdc);
			UxThemeNativeMethods.CloseThemeData(theme);
			return true;
		}

		/// <summary>
		/// Draws COMBOBOX part 1. Disabled outranks pressed, which outranks hot, giving 4, 3, 2 or
		/// else 1.
		/// </summary>
		public static bool DrawComboBoxButton(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			IntPtr theme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "COMBOBOX");
			if (theme == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = g.GetHdc();
			UxThemeNativeMethods.RECT rect = UxThemeNativeMethods.RECT.FromRectangle(bounds);
			int state = 1;
			if (!enabled)
			{
				state = 4;
			}
			else if (pressed)
			{
				state = 3;
			}
			else if (hot)
			{
				state = 2;
			}
			UxThemeNativeMethods.DrawThemeBackground(theme, hdc, 1, state, rect, rect);
			g.ReleaseHdc(hdc);
			UxThemeNativeMethods.CloseThemeData(theme);
			return true;
		}

		/// <summary>
		/// Draws BUTTON part 2, with state 2 when expanded and 1 otherwise.
		/// </summary>
		public static bool a(Graphics g, Rectangle bounds, bool expanded)
		{
			IntPtr theme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "BUTTON");
			if (theme == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = g.GetHdc();
			UxThemeNativeMethods.RECT rect = UxThemeNativeMethods.RECT.FromRectangle(bounds);
			int state;
			if (expanded)
			{
				state = 2;
			}
			else
			{
				state = 1;
			}
			UxThemeNativeMethods.DrawThemeBackground(theme, hdc, 2, state, rect, rect);
			g.ReleaseHdc(hdc);
			UxThemeNativeMethods.CloseThemeData(theme);
			return true;
		}

		/// <summary>
		/// Draws GridHeader part 2, with state 2 when hot and 1 otherwise.
		/// </summary>
		public static bool a(Graphics g, Rectangle bounds, bool hot, bool pressed)
		{
			IntPtr theme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "GridHeader");
			if (theme == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = g.GetHdc();
			UxThemeNativeMethods.RECT rect = UxThemeNativeMethods.RECT.FromRectangle(bounds);
			int state;
			if (hot)
			{
				state = 2;
			}
			else
			{
				state = 1;
			}
			UxThemeNativeMethods.DrawThemeBackground(theme, hdc, 2, state, rect, rect);
			g.ReleaseHdc(hdc);
			UxThemeNativeMethods.CloseThemeData(theme);
			return true;
		}

		/// <summary>
		/// Uses part 1 with states 1 to 4. The methods c, f and g use the same part, offset by 4, 8
		/// and 12. Disabled, pressed, hot and plain keep the same order inside each block of four,
		/// so c yields 5 to 8.
		/// </summary>
		public static bool b(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int state = 1;
			if (disabled)
			{
				state = 4;
			}
			else if (pressed)
			{
				state = 3;
			}
			else if (hot)
			{
				state = 2;
			}
			return ThemePainter.DrawScrollBarPart(g, bounds, 1, state);
		}

		public static bool c(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int state = 5;
			if (disabled)
			{
				state = 8;
			}
			else if (pressed)
			{
				state = 7;
			}
			else if (hot)
			{
				state = 6;
			}
			return ThemePainter.DrawScrollBarPart(g, bounds, 1, state);
		}

		/// <summary>
		/// Draws two layers in one rectangle with a shared state: part 3, then part 9. If the first
		/// call returns false, the second is never attempted.
		/// </summary>
		public static bool b(Graphics g, Rectangle bounds, bool hot, bool pressed)
		{
			int state;
			if (pressed)
			{
				state = 3;
			}
			else if (hot)
			{
				state = 2;
			}
			else
			{
				state = 1;
			}
			bool drawn = ThemePainter.DrawScrollBarPart(g, bounds, 3, state);
			if (!drawn)
			{
				return false;
			}
			return ThemePainter.DrawScrollBarPart(g, bounds, 9, state);
		}

		/// <summary>
		/// Part 6 here and part 7 in e, and parts 4 and 5 in h and i, all use the plain 1 to 4
		/// state mapping.
		/// </summary>
		public static bool d(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int state = 1;
			if (disabled)
			{
				state = 4;
			}
			else if (pressed)
			{
				state = 3;
			}
			else if (hot)
			{
				state = 2;
			}
			return ThemePainter.DrawScrollBarPart(g, bounds, 6, state);
		}

		public static bool e(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int state = 1;
			if (disabled)
			{
				state = 4;
			}
			else if (pressed)
			{
				state = 3;
			}
			else if (hot)
			{
				state = 2;
			}
			return ThemePainter.DrawScrollBarPart(g, bounds, 7, state);
		}

		public static bool f(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int state = 9;
			if (disabled)
			{
				state = 12;
			}
			else if (pressed)
			{
				state = 11;
			}
			else if (hot)
			{
				state = 10;
			}
			return ThemePainter.DrawScrollBarPart(g, bounds, 1, state);
		}

		public static bool g(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int state = 13;
			if (disabled)
			{
				state = 16;
			}
			else if (pressed)
			{
				state = 15;
			}
			else if (hot)
			{
				state = 14;
			}
			return ThemePainter.DrawScrollBarPart(g, bounds, 1, state);
		}

		/// <summary>
		/// Same two-layer pattern as b, using parts 2 and 8.
		/// </summary>
		public static bool c(Graphics g, Rectangle bounds, bool hot, bool pressed)
		{
			int state;
			if (pressed)
			{
				state = 3;
			}
			else if (hot)
			{
				state = 2;
			}
			else
			{
				state = 1;
			}
			bool drawn = ThemePainter.DrawScrollBarPart(g, bounds, 2, state);
			if (!drawn)
			{
				return false;
			}
			return ThemePainter.DrawScrollBarPart(g, bounds, 8, state);
		}

		public static bool h(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int state = 1;
			if (disabled)
			{
				state = 4;
			}
			else if (pressed)
			{
				state = 3;
			}
			else if (hot)
			{
				state = 2;
			}
			return ThemePainter.DrawScrollBarPart(g, bounds, 4, state);
		}

		public static bool i(Graphics g, Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int state = 1;
			if (disabled)
			{
				state = 4;
			}
			else if (pressed)
			{
				state = 3;
			}
			else if (hot)
			{
				state = 2;
			}
			return ThemePainter.DrawScrollBarPart(g, bounds, 5, state);
		}

		/// <summary>
		/// Draws MENU part 1 and turns not enabled into state 4, then pressed into 3 and hot into
		/// 2, else 1. The method k is identical except that it draws part 2.
		/// </summary>
		public static bool j(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			IntPtr theme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "MENU");
			if (theme == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = g.GetHdc();
			UxThemeNativeMethods.RECT rect = UxThemeNativeMethods.RECT.FromRectangle(bounds);
			int state = 1;
			if (!enabled)
			{
				state = 4;
			}
			else if (pressed)
			{
				state = 3;
			}
			else if (hot)
			{
				state = 2;
			}
			UxThemeNativeMethods.DrawThemeBackground(theme, hdc, 1, state, rect, rect);
			g.ReleaseHdc(hdc);
			UxThemeNativeMethods.CloseThemeData(theme);
			return true;
		}

		public static bool k(Graphics g, Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			IntPtr theme = UxThemeNativeMethods.OpenThemeData(IntPtr.Zero, "MENU");
			if (theme == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = g.GetHdc();
			UxThemeNativeMethods.RECT rect = UxThemeNativeMethods.RECT.FromRectangle(bounds);
			int state = 1;
			if (!enabled)
			{
				state = 4;
			}
			else if (pressed)
			{
				state = 3;
			}
			else if (hot)
			{
				state = 2;
			}
			UxThemeNativeMethods.DrawThemeBackground(theme, hdc, 2, state, rect, rect);
			g.ReleaseHdc(hdc);
			UxThemeNativeMethods.CloseThemeData(theme);
			return true;
		}
	}
}
