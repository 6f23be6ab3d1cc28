/*
 * Paints grid pieces with the Windows visual-styles API, and watches mouse messages for a Janusak
 * target. Janusc's drawing methods all open theme data for a class name ("BUTTON", "HEADER",
 * "SCROLLBAR" and so on) with no window handle. Most then take the Graphics' device context, draw
 * one part in one state, release the context and close the theme data. If the theme cannot be
 * opened they return false, or Rectangle.Empty for the content-rectangle query, so callers can
 * fall back to their own painting. The b() check tells callers whether themed drawing is worth
 * trying at all. Januss is a message filter that calls target.o() for six message codes and lets
 * every message continue.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.GridEX;
namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// Holds only static members. The literal part and state numbers passed to Januse match the
	/// named constants below, so those constants show what each literal selects.
	/// </summary>
	internal class Janusc
	{
        #region Constants

		/// <summary>
		/// The DT_ values are text-format bits that GetTextFormatFlags combines by their literal
		/// values. The groups after them are theme class names, each followed by the part and state
		/// ids used with that class.
		/// </summary>
		private const int DT_SINGLELINE = 32;

		private const int DT_CENTER = 1;

		private const int DT_RIGHT = 2;

		private const int DT_BOTTOM = 8;

		private const int DT_VCENTER = 4;

		private const int DT_WORD_ELLIPSIS = 262144;

		private const string CLASS_BUTTON = "BUTTON";

		private const int BP_PUSHBUTTON = 1;

		private const int BP_CHECKBOX = 3;

		private const int PBS_NORMAL = 1;

		private const int PBS_HOT = 2;

		private const int PBS_PRESSED = 3;

		private const int PBS_DISABLED = 4;

		private const int CBS_UNCHECKEDNORMAL = 1;

		private const int CBS_UNCHECKEDHOT = 2;

		private const int CBS_UNCHECKEDPRESSED = 3;

		private const int CBS_CHECKEDNORMAL = 5;

		private const int CBS_CHECKEDHOT = 6;

		private const int CBS_CHECKEDPRESSED = 7;

		private const int CBS_MIXEDNORMAL = 9;

		private const int CBS_MIXEDHOT = 10;

		private const int CBS_MIXEDPRESSED = 11;

		private const string CLASS_SCROLLBAR = "SCROLLBAR";

		private const int SBP_ARROWBTN = 1;

		private const int SBP_THUMBBTNHORZ = 2;

		private const int SBP_THUMBBTNVERT = 3;

		private const int SBP_LOWERTRACKHORZ = 4;

		private const int SBP_UPPERTRACKHORZ = 5;

		private const int SBP_LOWERTRACKVERT = 6;

		private const int SBP_UPPERTRACKVERT = 7;

		private const int SBP_GRIPPERHORZ = 8;

		private const int SBP_GRIPPERVERT = 9;

		private const int ABS_UPNORMAL = 1;

		private const int ABS_UPHOT = 2;

		private const int ABS_UPPRESSED = 3;

		private const int ABS_UPDISABLED = 4;

		private const int ABS_DOWNNORMAL = 5;

		private const int ABS_DOWNHOT = 6;

		private const int ABS_DOWNPRESSED = 7;

		private const int ABS_DOWNDISABLED = 8;

		private const int ABS_LEFTNORMAL = 9;

		private const int ABS_LEFTHOT = 10;

		private const int ABS_LEFTPRESSED = 11;

		private const int ABS_LEFTDISABLED = 12;

		private const int ABS_RIGHTNORMAL = 13;

		private const int ABS_RIGHTHOT = 14;

		private const int ABS_RIGHTPRESSED = 15;

		private const int ABS_RIGHTDISABLED = 16;

		private const string CLASS_HEADER = "HEADER";

		private const int HP_HEADERITEM = 1;

		private const int HP_HEADERITEMLEFT = 2;

		private const int HP_HEADERITEMRIGHT = 3;

		private const int HP_HEADERSORTARROW = 4;

		private const int HIS_NORMAL = 1;

		private const int HIS_HOT = 2;

		private const string CLASS_TREEVIEW = "TREEVIEW";

		private const int TVP_GLYPH = 2;

		private const int GLPS_CLOSED = 1;

		private const int GLPS_OPENED = 2;

		private const string CLASS_EXPLORERBAR = "EXPLORERBAR";

		private const int EBP_NORMALGROUPHEAD = 8;

		private const int EBP_SPECIALGROUPHEAD = 12;

		private const int EBP_NORMALGROUPCOLLAPSE = 6;

		private const int EBP_NORMALGROUPEXPAND = 7;

		private const int EBP_SPECIALGROUPCOLLAPSE = 10;

		private const int EBP_SPECIALGROUPEXPAND = 11;

		private const string CLASS_COMBOBOX = "COMBOBOX";

		private const int CP_DROPDOWNBUTTON = 1;

		private const string CLASS_SPIN = "SPIN";

		private const int SPNP_UP = 1;

		private const int SPNP_DOWN = 2;

        #endregion
        
        #region Methods

		/// <summary>
		/// Returns false when the OS reports no theme support or when anything throws, including
		/// the permission assert. It returns true only if the application's theme properties and
		/// IsAppThemed both allow themed drawing.
		/// </summary>
		public static bool b()
		{
			try
			{
				if (!OSFeature.Feature.IsPresent(OSFeature.Themes))
				{
					return false;
				}
				// The assert covers the unmanaged calls made by IsThemeActive under code-access
				// security. It lasts only for the rest of this method's frame.
				new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
				return Janusc.IsThemeActive();
			}
			catch
			{
			}
			return false;
		}

		private static bool IsThemeActive()
		{
			int themeAppProperties = Janus.Windows.GridEX.Januse.GetThemeAppProperties();
			// Only the lowest bit of the theme app properties is tested. If it is clear,
			// IsAppThemed is never called, because && short-circuits.
			bool flag = (themeAppProperties & 1) != 0;
			return flag && Janus.Windows.GridEX.Januse.IsAppThemed();
		}

		/// <summary>
		/// Builds the format for DrawThemeText. Word ellipsis is always set, and single-line is
		/// added when wordWrap is false. Near adds no alignment bit on either axis, and an Empty
		/// vertical alignment is centred like Center. For example, Center/Empty with no wrap gives
		/// 262144|32|1|4 = 262181. The last parameter is not read.
		/// </summary>
		private static int GetTextFormatFlags(TextAlignment horizontalAlignment, TextAlignment verticalAlignment, bool wordWrap, bool unusedFlag)
		{
			int flags = 262144;
			if (!wordWrap)
			{
				flags |= 32;
			}
			switch (horizontalAlignment)
			{
				case TextAlignment.Center:
					flags |= 1;
					break;
				case TextAlignment.Far:
					flags |= 2;
					break;
			}
			switch (verticalAlignment)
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
		/// Draws a push button (part 1) with optional text and returns true once drawn. The state
		/// is pressed (3) over hot (2) over normal (1), matching the PBS_ constants.
		/// </summary>
		public static bool a(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Font font, string text, bool hot, bool pressed, TextAlignment horizontalAlignment, TextAlignment verticalAlignment, bool wordWrap)
		{
			IntPtr themeData = Janus.Windows.GridEX.Januse.OpenThemeData(IntPtr.Zero, "BUTTON");
			if (themeData == IntPtr.Zero)
			{
				return false;
			}
			// GDI+ drawing on this Graphics cannot run while the HDC is held, so every GDI+ call
			// in these methods comes before GetHdc or after ReleaseHdc.
			IntPtr hdc = graphics.GetHdc();
			Janus.Windows.GridEX.Januse.l rect = Janus.Windows.GridEX.Januse.l.a(bounds);
			int partId = 1;
			if (pressed)
			{
				partId = 3;
			}
			else if (hot)
			{
				partId = 2;
			}
			Janus.Windows.GridEX.Januse.DrawThemeBackground(themeData, hdc, 1, partId, rect, rect);
			if (text != null && text.Length > 0)
			{
				// A new GDI font is created for each call. It is selected into the DC so
				// DrawThemeText uses it, then the previous font is put back before it is deleted.
				IntPtr hFont = font.ToHfont();
				IntPtr oldFont = Janus.Windows.GridEX.Januse.SelectObject(hdc, hFont);
				int format = Janusc.GetTextFormatFlags(horizontalAlignment, verticalAlignment, wordWrap, false);
				Janus.Windows.GridEX.Januse.DrawThemeText(themeData, hdc, 1, partId, text, text.Length, format, 0, rect);
				Janus.Windows.GridEX.Januse.SelectObject(hdc, oldFont);
				Janus.Windows.GridEX.Januse.DeleteObject(hFont);
			}
			graphics.ReleaseHdc(hdc);
			Janus.Windows.GridEX.Januse.CloseThemeData(ref themeData);
			return true;
		}

		/// <summary>
		/// Draws a button-styled cell with optional image and text. It runs in three phases: GDI+
		/// fills a vertical gradient from ControlLightLight to the theme-derived face colour; then,
		/// when not hot, it draws edge lines; only after that does it take the HDC for the themed
		/// text. The theme background itself is not drawn here.
		/// </summary>
		public static bool a(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Font font, string text, bool hot, bool pressed, TextAlignment horizontalAlignment, TextAlignment verticalAlignment, bool wordWrap, SortOrder sortOrder, ImageList imageList, int imageIndex)
		{
			IntPtr themeData = Janus.Windows.GridEX.Januse.OpenThemeData(IntPtr.Zero, "BUTTON");
			if (themeData == IntPtr.Zero)
			{
				return false;
			}
			Janus.Windows.GridEX.Januse.l rect = Janus.Windows.GridEX.Januse.l.a(bounds);
			int partId = 1;
			if (pressed)
			{
				partId = 3;
			}
			else if (hot)
			{
				partId = 2;
			}
			int colorValue = 0;
			colorValue = Janus.Windows.GridEX.Januse.GetThemeSysColor(themeData, 15);
			Color faceColor = Janusp.a(SystemColors.ControlLightLight, SystemColors.Control, 0.25f);
			faceColor = ColorTranslator.FromOle(colorValue);
			
			// The edge colour is read from theme property 3822 for the chosen state. It is
			// overwritten in the not-hot branch before it is used.
			Janus.Windows.GridEX.Januse.GetThemeColor(themeData, 1, partId, 3822, ref colorValue);
			Color edgeColor = ColorTranslator.FromOle(colorValue);
			
			Color foreColor = Janusp.a(System.Drawing.Color.White, faceColor, 0.85f);
			Color gradientColor = Janusp.a(SystemColors.ControlDark, faceColor, 0.3f);
			gradientColor = faceColor;
			
			Brush brush = new LinearGradientBrush(bounds, SystemColors.ControlLightLight, gradientColor, 90f);
			graphics.FillRectangle(brush, bounds);
			brush.Dispose();
			
			Pen pen;
			// Here rect.zc and rect.b are the left and top and rect.c and rect.d the right and
			// bottom, as the Rectangle built from them further down shows. The right and bottom
			// are grown by one. The left and top get an alpha-100 line with an alpha-50 line one
			// pixel inside. The right and bottom get an alpha-150 line with an alpha-50 line one
			// pixel inside.
			if (!hot)
			{
				rect.c++;
				rect.d++;
				Janus.Windows.GridEX.Januse.GetThemeColor(themeData, 1, partId, 3805, ref colorValue);
				edgeColor = ColorTranslator.FromOle(colorValue);
				pen = new Pen(Color.FromArgb(100, edgeColor));
				graphics.DrawLine(pen, rect.zc, rect.d - 2, rect.zc, rect.b + 1);
				graphics.DrawLine(pen, rect.zc, rect.b + 1, rect.c - 1, rect.b + 1);
				pen.Dispose();
				pen = new Pen(Color.FromArgb(50, edgeColor));
				graphics.DrawLine(pen, rect.zc + 1, rect.d - 2, rect.zc + 1, rect.b + 1);
				graphics.DrawLine(pen, rect.zc + 1, rect.b + 2, rect.c - 1, rect.b + 2);
				pen.Dispose();
				// colorValue keeps the 3806 colour while hintColor takes the 3822 colour. The
				// alpha-150 lines use hintColor, and the inner alpha-50 lines later use
				// colorValue.
				Janus.Windows.GridEX.Januse.GetThemeColor(themeData, 1, partId, 3806, ref colorValue);
				int hintColor = 0;
				Janus.Windows.GridEX.Januse.GetThemeColor(themeData, 1, partId, 3822, ref hintColor);
				edgeColor = ColorTranslator.FromOle(hintColor);
				pen = new Pen(Color.FromArgb(150, edgeColor));
				graphics.DrawLine(pen, rect.zc, rect.d - 2, rect.c - 2, rect.d - 2);
				graphics.DrawLine(pen, rect.c - 2, rect.b + 1, rect.c - 2, rect.d - 2);
				pen.Dispose();
				edgeColor = ColorTranslator.FromOle(colorValue);
				pen = new Pen(Color.FromArgb(50, edgeColor));
				graphics.DrawLine(pen, rect.zc + 2, rect.d - 3, rect.c - 3, rect.d - 3);
				graphics.DrawLine(pen, rect.c - 3, rect.b + 2, rect.c - 3, rect.d - 3);
				pen.Dispose();
			}
			IntPtr hdc = graphics.GetHdc();
			Janus.Windows.GridEX.Januse.l contentRect = rect;
			// The theme's content area for this button state, in contentRect, is where the image
			// and text are placed.
			Janus.Windows.GridEX.Januse.GetThemeBackgroundContentRect(themeData, hdc, 1, partId, rect, contentRect);
			if (imageList != null && imageIndex != -1)
			{
				Image image = null;
				// A bad index or a missing image leaves image null, so drawing just skips the
				// picture instead of failing.
				try
				{
					image = imageList.Images[imageIndex];
				}
				catch
				{
				}
				if (image != null)
				{
					// The HDC is released so GDI+ can draw the image clipped to the content area,
					// then it is taken back for the text. The old clip is restored before the
					// region is disposed.
					graphics.ReleaseHdc(hdc);
					Region region = new Region(new System.Drawing.Rectangle(contentRect.zc, contentRect.b, contentRect.c - contentRect.zc, contentRect.d - contentRect.b));
					Region clip = graphics.Clip;
					graphics.Clip = region;
					// Centres the image vertically. For example, top 0, bottom 20 and a 16-pixel
					// image give y = 0 + (20 + 1 - 16) / 2 = 2.
					graphics.DrawImage(image, contentRect.zc, contentRect.b + (contentRect.d - contentRect.b + 1 - imageList.ImageSize.Height) / 2, imageList.ImageSize.Width, imageList.ImageSize.Height);
					graphics.Clip = clip;
					region.Dispose();
					region = null;
					// Moves the text start right by the image width plus a 2-pixel gap, so the
					// text does not overlap the image.
					contentRect.zc += imageList.ImageSize.Width + 2;
					bounds.Width -= imageList.ImageSize.Width + 2;
					hdc = graphics.GetHdc();
				}
			}
			if (text != null && text.Length > 0)
			{
				contentRect.c -= 2;
				IntPtr hFont = font.ToHfont();
				IntPtr oldFont = Janus.Windows.GridEX.Januse.SelectObject(hdc, hFont);
				int format = Janusc.GetTextFormatFlags(horizontalAlignment, verticalAlignment, wordWrap, false);
				Janus.Windows.GridEX.Januse.DrawThemeText(themeData, hdc, 1, partId, text, text.Length, format, 0, contentRect);
				Janus.Windows.GridEX.Januse.SelectObject(hdc, oldFont);
				Janus.Windows.GridEX.Januse.DeleteObject(hFont);
			}
			graphics.ReleaseHdc(hdc);
			Janus.Windows.GridEX.Januse.CloseThemeData(ref themeData);
			return true;
		}

		/// <summary>
		/// Returns the header content area for part 3, state 1, as a System.Drawing.Rectangle. It
		/// returns Rectangle.Empty if the HEADER theme cannot be opened.
		/// </summary>
		public static System.Drawing.Rectangle a(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
		{
			IntPtr themeData = Janus.Windows.GridEX.Januse.OpenThemeData(IntPtr.Zero, "HEADER");
			if (themeData == IntPtr.Zero)
			{
				return System.Drawing.Rectangle.Empty;
			}
			IntPtr hdc = graphics.GetHdc();
			Janus.Windows.GridEX.Januse.l rect = Janus.Windows.GridEX.Januse.l.a(bounds);
			int partId = 1;
			Janus.Windows.GridEX.Januse.l contentRect = rect;
			Janus.Windows.GridEX.Januse.GetThemeBackgroundContentRect(themeData, hdc, 3, partId, rect, contentRect);
			graphics.ReleaseHdc(hdc);
			Janus.Windows.GridEX.Januse.CloseThemeData(ref themeData);
			// Width and height are computed inclusively, so left 2 and right 97 give a width of
			// 96.
			return new System.Drawing.Rectangle(contentRect.zc, contentRect.b, contentRect.c - contentRect.zc + 1, contentRect.d - contentRect.b + 1);
		}

		/// <summary>
		/// Draws an explorer-bar group header: part 8 normally, or part 12 when special, always in
		/// state 1. It then draws an optional theme icon and text indented 4 pixels from the left
		/// edge.
		/// </summary>
		public static bool a(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, System.Drawing.Font font, string text, bool special, TextAlignment horizontalAlignment, TextAlignment verticalAlignment, bool wordWrap, ImageList imageList, int imageIndex)
		{
			IntPtr themeData = Janus.Windows.GridEX.Januse.OpenThemeData(IntPtr.Zero, "EXPLORERBAR");
			if (themeData == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = graphics.GetHdc();
			Janus.Windows.GridEX.Januse.l rect = Janus.Windows.GridEX.Januse.l.a(bounds);
			int partId = 1;
			int part;
			if (!special)
			{
				part = 8;
			}
			else
			{
				part = 12;
			}
			Janus.Windows.GridEX.Januse.DrawThemeBackground(themeData, hdc, part, partId, rect, rect);
			Janus.Windows.GridEX.Januse.l textRect = rect;
			textRect.zc += 4;
			// The text is shifted past the icon (width plus 2 pixels) only when DrawThemeIcon
			// returns IntPtr.Zero. Any other return leaves the text at the 4-pixel indent.
			if (imageList != null && imageIndex != -1 && Janus.Windows.GridEX.Januse.DrawThemeIcon(themeData, hdc, part, partId, textRect, imageList.Handle, imageIndex) == IntPtr.Zero)
			{
				textRect.zc += imageList.ImageSize.Width + 2;
			}
			if (text != null && text.Length > 0)
			{
				textRect.c -= 2;
				IntPtr hFont = font.ToHfont();
				IntPtr oldFont = Janus.Windows.GridEX.Januse.SelectObject(hdc, hFont);
				int format = Janusc.GetTextFormatFlags(horizontalAlignment, verticalAlignment, wordWrap, false);
				Janus.Windows.GridEX.Januse.DrawThemeText(themeData, hdc, part, partId, text, text.Length, format, 0, textRect);
				Janus.Windows.GridEX.Januse.SelectObject(hdc, oldFont);
				Janus.Windows.GridEX.Januse.DeleteObject(hFont);
			}
			graphics.ReleaseHdc(hdc);
			Janus.Windows.GridEX.Januse.CloseThemeData(ref themeData);
			return true;
		}

		/// <summary>
		/// Forwards unchanged to the checkbox overload a with the same arguments.
		/// </summary>
		public static bool b(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool mixed, bool isChecked)
		{
			return Janusc.a(graphics, bounds, hot, pressed, mixed, isChecked);
		}

		/// <summary>
		/// Draws a checkbox (part 3). Mixed takes priority over checked, and within each, pressed
		/// wins over hot. Mixed gives states 9–11, checked 5–7 and unchecked 1–3, matching the CBS_
		/// constants. Any exception makes it return false.
		/// </summary>
		public static bool a(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool mixed, bool isChecked)
		{
			try
			{
				IntPtr themeData = Janus.Windows.GridEX.Januse.OpenThemeData(IntPtr.Zero, "BUTTON");
				if (themeData == IntPtr.Zero)
				{
					return false;
				}
				IntPtr hdc = graphics.GetHdc();
				Janus.Windows.GridEX.Januse.l rect = Janus.Windows.GridEX.Januse.l.a(bounds);
				int partId;
				if (mixed)
				{
					if (pressed)
					{
						partId = 11;
					}
					else if (hot)
					{
						partId = 10;
					}
					else
					{
						partId = 9;
					}
				}
				else if (isChecked)
				{
					if (pressed)
					{
						partId = 7;
					}
					else if (hot)
					{
						partId = 6;
					}
					else
					{
						partId = 5;
					}
				}
				else if (pressed)
				{
					partId = 3;
				}
				else if (hot)
				{
					partId = 2;
				}
				else
				{
					partId = 1;
				}
				Janus.Windows.GridEX.Januse.DrawThemeBackground(themeData, hdc, 3, partId, rect, rect);
				graphics.ReleaseHdc(hdc);
				Janus.Windows.GridEX.Januse.CloseThemeData(ref themeData);
				return true;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// The shared SCROLLBAR painter: it draws the given part and state as passed. The scrollbar
		/// helpers below only pick these two numbers and delegate here, so each of their calls
		/// opens and closes theme data once.
		/// </summary>
		public static bool a(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, int part, int state)
		{
			IntPtr themeData = Janus.Windows.GridEX.Januse.OpenThemeData(IntPtr.Zero, "SCROLLBAR");
			if (themeData == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = graphics.GetHdc();
			Janus.Windows.GridEX.Januse.l rect = Janus.Windows.GridEX.Januse.l.a(bounds);
			Janus.Windows.GridEX.Januse.DrawThemeBackground(themeData, hdc, part, state, rect, rect);
			graphics.ReleaseHdc(hdc);
			Janus.Windows.GridEX.Januse.CloseThemeData(ref themeData);
			return true;
		}

		/// <summary>
		/// Combo drop-down button (part 1). A false enabled gives state 4, ahead of pressed (3) and
		/// hot (2). Unlike the scrollbar helpers, this takes enabled rather than disabled.
		/// </summary>
		public static bool k(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			IntPtr themeData = Janus.Windows.GridEX.Januse.OpenThemeData(IntPtr.Zero, "COMBOBOX");
			if (themeData == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = graphics.GetHdc();
			Janus.Windows.GridEX.Januse.l rect = Janus.Windows.GridEX.Januse.l.a(bounds);
			int partId = 1;
			if (!enabled)
			{
				partId = 4;
			}
			else if (pressed)
			{
				partId = 3;
			}
			else if (hot)
			{
				partId = 2;
			}
			Janus.Windows.GridEX.Januse.DrawThemeBackground(themeData, hdc, 1, partId, rect, rect);
			graphics.ReleaseHdc(hdc);
			Janus.Windows.GridEX.Januse.CloseThemeData(ref themeData);
			return true;
		}

		/// <summary>
		/// Tree expand/collapse glyph (part 2): state 2 when expanded, 1 when collapsed.
		/// </summary>
		public static bool a(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool expanded)
		{
			IntPtr themeData = Janus.Windows.GridEX.Januse.OpenThemeData(IntPtr.Zero, "TREEVIEW");
			if (themeData == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = graphics.GetHdc();
			Janus.Windows.GridEX.Januse.l rect = Janus.Windows.GridEX.Januse.l.a(bounds);
			int partId;
			if (expanded)
			{
				partId = 2;
			}
			else
			{
				partId = 1;
			}
			Janus.Windows.GridEX.Januse.DrawThemeBackground(themeData, hdc, 2, partId, rect, rect);
			graphics.ReleaseHdc(hdc);
			Janus.Windows.GridEX.Januse.CloseThemeData(ref themeData);
			return true;
		}

		/// <summary>
		/// Draws BUTTON part 2, which has no named constant here. The state is 2 when hot and 1
		/// otherwise; pressed does not change it.
		/// </summary>
		public static bool c(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed)
		{
			IntPtr themeData = Janus.Windows.GridEX.Januse.OpenThemeData(IntPtr.Zero, "BUTTON");
			if (themeData == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = graphics.GetHdc();
			Janus.Windows.GridEX.Januse.l rect = Janus.Windows.GridEX.Januse.l.a(bounds);
			int partId;
			if (hot)
			{
				partId = 2;
			}
			else
			{
				partId = 1;
			}
			Janus.Windows.GridEX.Januse.DrawThemeBackground(themeData, hdc, 2, partId, rect, rect);
			graphics.ReleaseHdc(hdc);
			Janus.Windows.GridEX.Januse.CloseThemeData(ref themeData);
			return true;
		}

		/// <summary>
		/// Scrollbar arrow (part 1) in the up range, states 1–4. Disabled wins over pressed, and
		/// pressed over hot. The local partId is passed as the state argument.
		/// </summary>
		public static bool j(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int partId = 1;
			if (disabled)
			{
				partId = 4;
			}
			else if (pressed)
			{
				partId = 3;
			}
			else if (hot)
			{
				partId = 2;
			}
			return Janusc.a(graphics, bounds, 1, partId);
		}

		/// <summary>
		/// Down arrow: same priority as the up arrow, shifted to states 5–8.
		/// </summary>
		public static bool i(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int partId = 5;
			if (disabled)
			{
				partId = 8;
			}
			else if (pressed)
			{
				partId = 7;
			}
			else if (hot)
			{
				partId = 6;
			}
			return Janusc.a(graphics, bounds, 1, partId);
		}

		/// <summary>
		/// Vertical thumb (part 3), then its gripper (part 9) in the same state. The gripper is
		/// skipped, and false returned, if the thumb could not be drawn. There is no disabled
		/// state.
		/// </summary>
		public static bool b(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed)
		{
			int partId;
			if (pressed)
			{
				partId = 3;
			}
			else if (hot)
			{
				partId = 2;
			}
			else
			{
				partId = 1;
			}
			bool drawn = Janusc.a(graphics, bounds, 3, partId);
			if (!drawn)
			{
				return false;
			}
			return Janusc.a(graphics, bounds, 9, partId);
		}

		/// <summary>
		/// Vertical lower track (part 6), states 1–4 with disabled over pressed over hot.
		/// </summary>
		public static bool h(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int partId = 1;
			if (disabled)
			{
				partId = 4;
			}
			else if (pressed)
			{
				partId = 3;
			}
			else if (hot)
			{
				partId = 2;
			}
			return Janusc.a(graphics, bounds, 6, partId);
		}

		/// <summary>
		/// Vertical upper track (part 7), with the same state choice as the lower track.
		/// </summary>
		public static bool g(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int partId = 1;
			if (disabled)
			{
				partId = 4;
			}
			else if (pressed)
			{
				partId = 3;
			}
			else if (hot)
			{
				partId = 2;
			}
			return Janusc.a(graphics, bounds, 7, partId);
		}

		/// <summary>
		/// Left arrow: part 1, states 9–12.
		/// </summary>
		public static bool f(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int partId = 9;
			if (disabled)
			{
				partId = 12;
			}
			else if (pressed)
			{
				partId = 11;
			}
			else if (hot)
			{
				partId = 10;
			}
			return Janusc.a(graphics, bounds, 1, partId);
		}

		/// <summary>
		/// Right arrow: part 1, states 13–16.
		/// </summary>
		public static bool e(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int partId = 13;
			if (disabled)
			{
				partId = 16;
			}
			else if (pressed)
			{
				partId = 15;
			}
			else if (hot)
			{
				partId = 14;
			}
			return Janusc.a(graphics, bounds, 1, partId);
		}

		/// <summary>
		/// Horizontal counterpart of the vertical thumb: part 2, then gripper part 8 only if the
		/// thumb succeeded.
		/// </summary>
		public static bool a(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed)
		{
			int partId;
			if (pressed)
			{
				partId = 3;
			}
			else if (hot)
			{
				partId = 2;
			}
			else
			{
				partId = 1;
			}
			bool drawn = Janusc.a(graphics, bounds, 2, partId);
			if (!drawn)
			{
				return false;
			}
			return Janusc.a(graphics, bounds, 8, partId);
		}

		/// <summary>
		/// Horizontal lower track (part 4), states 1–4.
		/// </summary>
		public static bool d(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int partId = 1;
			if (disabled)
			{
				partId = 4;
			}
			else if (pressed)
			{
				partId = 3;
			}
			else if (hot)
			{
				partId = 2;
			}
			return Janusc.a(graphics, bounds, 4, partId);
		}

		/// <summary>
		/// Horizontal upper track (part 5), states 1–4.
		/// </summary>
		public static bool c(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool disabled)
		{
			int partId = 1;
			if (disabled)
			{
				partId = 4;
			}
			else if (pressed)
			{
				partId = 3;
			}
			else if (hot)
			{
				partId = 2;
			}
			return Janusc.a(graphics, bounds, 5, partId);
		}

		/// <summary>
		/// Spin up button (part 1). A false enabled gives state 4 ahead of pressed and hot. This
		/// overload has the same parameter types as the scrollbar helpers but the opposite sense in
		/// its last flag.
		/// </summary>
		public static bool b(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			IntPtr themeData = Janus.Windows.GridEX.Januse.OpenThemeData(IntPtr.Zero, "SPIN");
			if (themeData == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = graphics.GetHdc();
			Janus.Windows.GridEX.Januse.l rect = Janus.Windows.GridEX.Januse.l.a(bounds);
			int partId = 1;
			if (!enabled)
			{
				partId = 4;
			}
			else if (pressed)
			{
				partId = 3;
			}
			else if (hot)
			{
				partId = 2;
			}
			Janus.Windows.GridEX.Januse.DrawThemeBackground(themeData, hdc, 1, partId, rect, rect);
			graphics.ReleaseHdc(hdc);
			Janus.Windows.GridEX.Januse.CloseThemeData(ref themeData);
			return true;
		}

		/// <summary>
		/// Spin down button (part 2), with the same state rules as the up button.
		/// </summary>
		public static bool a(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool hot, bool pressed, bool enabled)
		{
			IntPtr themeData = Janus.Windows.GridEX.Januse.OpenThemeData(IntPtr.Zero, "SPIN");
			if (themeData == IntPtr.Zero)
			{
				return false;
			}
			IntPtr hdc = graphics.GetHdc();
			Janus.Windows.GridEX.Januse.l rect = Janus.Windows.GridEX.Januse.l.a(bounds);
			int partId = 1;
			if (!enabled)
			{
				partId = 4;
			}
			else if (pressed)
			{
				partId = 3;
			}
			else if (hot)
			{
				partId = 2;
			}
			Janus.Windows.GridEX.Januse.DrawThemeBackground(themeData, hdc, 2, partId, rect, rect);
			graphics.ReleaseHdc(hdc);
			Janus.Windows.GridEX.Januse.CloseThemeData(ref themeData);
			return true;
		}
        #endregion
    }
	
	/// <summary>
	/// Message filter that calls target.o() before six kinds of message are dispatched.
	/// </summary>
	internal class Januss : IMessageFilter
	{
        #region Variables

        /// <summary>
        /// Must be non-null whenever one of the watched message codes arrives, since it is
        /// dereferenced without a check.
        /// </summary>
        private Janusak target;

        #endregion

        #region Methods
		
		/// <summary>
		/// Returns false in every case, so no message is swallowed. The six listed codes only
		/// trigger target.o() first, and all other codes pass straight through.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			switch (m.Msg)
			{
			case 161:
			case 164:
			case 167:
			case 513:
			case 516:
			case 519:
				target.o();
				break;
			}
			return false;
		}
        #endregion
    }
}
