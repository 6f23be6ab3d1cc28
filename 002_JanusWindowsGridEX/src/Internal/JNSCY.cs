/*
 * Paints themed button, spin and status parts onto a GDI+ Graphics by passing its device context
 * to the JNSDJ wrappers, and reports through a() whether the OS theme feature is present and
 * IsThemeActive agrees. Each drawing method asserts unmanaged-code permission and asks JNSDJ.a for
 * a handle to a named class. It then takes the Graphics HDC, draws one part in one state, releases
 * the HDC and hands the handle back to JNSDJ.a by reference. It returns false, or Rectangle.Empty,
 * when no handle is obtained. Most public wrappers only turn up, down and mouse flags into a state
 * number and forward to the four-argument a(graphics, rect, itemType, itemState), which fixes the
 * class to "BUTTON".
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// Summary description for JNSCY.
	/// </summary>
	internal class JNSCY
	{
		/// <summary>
		/// Returns false when the OS lacks the theme feature or when any step throws, so callers
		/// get a plain answer without catching; otherwise IsThemeActive decides.
		/// </summary>
		public static bool a()
		{
			try
			{
				if (!OSFeature.Feature.IsPresent(OSFeature.Themes))
				{
					return false;
				}
				return IsThemeActive();
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Indicates whether visual styles are applied to the current thread.
		/// </summary>
		/// <returns> true if visual styles are applied; otherwise, false.</returns>
		private static bool IsThemeActive()
		{
			// Only bit 0 of the value from JNSDJ.cih is tested: 3 passes and 2 fails. Because &&
			// short-circuits, JNSDJ.a is called only when that bit is set.
			int value = JNSDJ.cih();
			bool styles = ((value & 1) != 0);
			return styles && JNSDJ.a();
		}

		/// <summary>
		/// Builds the flags word from the alignments. Near adds no bit in either direction, so left
		/// and top come from the zero bits. Example: Center horizontally, Far vertically and no
		/// word wrap give 0x40000 | 0x20 | 0x1 | 0x8 = 0x40029.
		/// </summary>
		private static int GetTextFormat(TextAlignment horizontalAlignment, TextAlignment verticalAlignment, bool wordWrap, bool textEndEllipsis)
		{
			// DT_WORD_ELLIPSIS
			int flags = 0x40000;
			// DT_SINGLELINE
			if (!wordWrap) flags |= 0x20;

			switch (horizontalAlignment)
			{
				case TextAlignment.Center:
					// DT_CENTER
					flags |= 0x1;
					break;
				case TextAlignment.Far:
					// DT_RIGHT
					flags |= 0x2;
					break;
			}

			switch (verticalAlignment)
			{
				// Empty falls through to Center, so an unset vertical alignment still centres the
				// text.
				case TextAlignment.Empty:
				case TextAlignment.Center:
					// DT_VCENTER
					flags |= 0x4;
					break;
				case TextAlignment.Far:
					// DT_BOTTOM
					flags |= 0x8;
					break;
			}

			return flags;
		}

		/// <summary>
		/// Draws a themed push button using the passed state.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="rect">The rectangle in which the style button will be drawn.</param>
		/// <param name="Text">The text on the button.</param>
		/// <param name="Font">The font to draw the text in.</param>
		/// <param name="push">Whether the button is pressed.</param>
		/// <param name="mouseIn">Whether the mouse is over the button.</param>
		/// <param name="wordWrap">Words in the text which are too long go to a new line if true.</param>
		/// <param name="disabled">The button is drawn disabled if true.</param>
		public static bool a(Graphics graphics, Rectangle rect, Font Font, string Text, bool push, bool mouseIn, TextAlignment LeftRightAlignment, TextAlignment TopBottomAlignment, bool wordWrap, bool disabled)
		{
			// The assertion lets the native calls below run for callers without unmanaged-code
			// permission. The finally block revokes it on every exit, including the early return
			// when no handle is obtained.
			SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			try
			{
				IntPtr hTheme = JNSDJ.a(IntPtr.Zero, "button");

				if (hTheme == IntPtr.Zero)
					return false;

				IntPtr hdc = graphics.GetHdc();

				// Grows the rectangle by one pixel on each side before drawing, so 10x10 at (5,5)
				// becomes 12x12 at (4,4).
				rect.Inflate(1, 1);

				JNSDJ.bm rect1 = JNSDJ.bm.a(rect);
				// State priority is disabled, then mouse-over, then pushed, then normal. With push
				// and mouseIn both true the state is still 3.
				int nBIS = 1;
				if (disabled)
				{
					nBIS = 4;
				}
				else if (mouseIn)
				{
					nBIS = 3;
				}
				else if (push)
				{
					nBIS = 2;
				}

				// The background for part 1 is drawn before any text, so the text lands on top of
				// it.
				JNSDJ.a(hTheme, hdc, 1, nBIS, rect1, rect1);

				if (Text != null && Text.Length > 0)
				{
					// ToHfont creates a new GDI font handle owned by the caller. It is passed to
					// JNSDJ.b only after the earlier value saved in hOrgFont has been put back
					// into the DC.
					IntPtr fontHandle = Font.ToHfont();

					IntPtr hOrgFont = JNSDJ.b(hdc, fontHandle);

					// The text uses the same part and state as the background, with flags from
					// GetTextFormat; ellipsis and single-line bits come from there.
					int BIE = JNSCY.GetTextFormat(LeftRightAlignment, TopBottomAlignment, wordWrap, false);

					JNSDJ.a(hTheme, hdc, 1, nBIS, Text, Text.Length, BIE, 0, rect1);

					JNSDJ.b(hdc, hOrgFont);

					JNSDJ.b(fontHandle);
				}

				// Releasing the HDC gives the Graphics back for the caller's later GDI+ drawing.
				graphics.ReleaseHdc(hdc);
			
				JNSDJ.a(ref hTheme);

				return true;
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="rect"></param>
		/// <returns></returns>
		public static Rectangle a(Graphics graphics, Rectangle rect)
		{
			SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			try
			{
				IntPtr hTheme = JNSDJ.a(IntPtr.Zero, "button");
				if (hTheme == IntPtr.Zero)
					return Rectangle.Empty;

				IntPtr hdc = graphics.GetHdc();
			
				// Passes part 3, state 1, the rectangle and OuterRect to JNSDJ.b, then turns
				// OuterRect back into a Rectangle instead of drawing anything.
				JNSDJ.bm rect1 = JNSDJ.bm.a(rect);
				int nBIS = 1;
				JNSDJ.bm OuterRect = rect1;

				JNSDJ.b(hTheme, hdc, 3, nBIS, rect1, OuterRect);

				graphics.ReleaseHdc(hdc);
			
				JNSDJ.a(ref hTheme);

				// Width and height add one to the difference between opposite edges, so c = 29 and
				// bze = 10 give a width of 20.
				return new Rectangle(OuterRect.bze, OuterRect.b, OuterRect.c - OuterRect.bze + 1, OuterRect.d - OuterRect.b + 1);
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Forwards unchanged to b with the same arguments.
		/// </summary>
		public static bool a(Graphics graphics, Rectangle rect, bool up, bool down, bool mouseIn, bool checkMark)
		{
			return b(graphics, rect, up, down, mouseIn, checkMark);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="rect"></param>
		/// <param name="up"></param>
		/// <param name="down"></param>
		/// <param name="mouseIn"></param>
		/// <param name="checkMark"></param>
		/// <returns></returns>
		public static bool b(Graphics graphics, Rectangle rect, bool up, bool down, bool mouseIn, bool checkMark)
		{
			SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			try
			{
				IntPtr hTheme = JNSDJ.a(IntPtr.Zero, "button");

				if (hTheme == IntPtr.Zero)
					return false;

				IntPtr hdc = graphics.GetHdc();

				JNSDJ.bm rect1 = JNSDJ.bm.a(rect);
				// Uses three groups of three states: mouse-over gives 9–11, checkMark without
				// mouse-over gives 5–7, and otherwise 1–3. Inside each group down beats up, which
				// beats neither. For example, checkMark and up without the mouse give 6, and the
				// same flags with mouseIn give 10.
				int nBIS;
				if (mouseIn)
				{
					if (down)
					{
						nBIS = 11;
					}
					else if (up)
					{
						nBIS = 10;
					}
					else
					{
						nBIS = 9;
					}
				}
				else if (checkMark)
				{
					if (down)
					{
						nBIS = 7;
					}
					else if (up)
					{
						nBIS = 6;
					}
					else
					{
						nBIS = 5;
					}
				}
				else
				{
					if (down)
					{
						nBIS = 3;
					}
					else if (up)
					{
						nBIS = 2;
					}
					else
					{
						nBIS = 1;
					}
				}

				JNSDJ.a(hTheme, hdc, 3, nBIS, rect1, rect1);

				graphics.ReleaseHdc(hdc);
			
				JNSDJ.a(ref hTheme);

				return true;
			}
			catch
			{
				// Any exception here becomes false; the finally block still revokes the assertion.
				return false;
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		/// <summary>
		/// The shared drawer that most wrappers end in. It draws itemType in itemState from the
		/// "BUTTON" class over rect, without inflating it, and returns false only when no handle is
		/// obtained.
		/// </summary>
		public static bool a(Graphics graphics, Rectangle rect, int itemType, int itemState)
		{
			SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			try
			{
				IntPtr hTheme = JNSDJ.a(IntPtr.Zero, "BUTTON");

				if (hTheme == IntPtr.Zero)
				{
					return false;
				}
				else
				{
					//* 'hdc' is the handle to the device context for which the control is to be painted
					IntPtr hdc = graphics.GetHdc();

					JNSDJ.bm rect1 = JNSDJ.bm.a(rect);
				
					JNSDJ.a(hTheme, hdc, itemType, itemState, rect1, rect1);

					graphics.ReleaseHdc(hdc);
					JNSDJ.a(ref hTheme);

					return true;
				}
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}
			
		/// <summary>
		/// Draws part 1 of the "spin" class. checkMark false forces state 4 whatever the other
		/// flags are; otherwise mouseIn gives 3, up gives 2 and neither gives 1.
		/// </summary>
		internal static bool a(Graphics graphics, Rectangle rect, bool up, bool mouseIn, bool checkMark)
		{
			SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			try
			{
				IntPtr hTheme = JNSDJ.a(IntPtr.Zero, "spin");

				if (hTheme == IntPtr.Zero)
				{
					return false;
				}
				else
				{
					//* 'hdc' is the handle to the device context for which the control is to be painted
					IntPtr hdc = graphics.GetHdc();

					JNSDJ.bm rect1 = JNSDJ.bm.a(rect);
					int itemState = 1;
					if (!checkMark)
						itemState = 4;
					else if (mouseIn)
						itemState = 3;
					else if (up)
						itemState = 2;

					JNSDJ.a(hTheme, hdc, 1, itemState, rect1, rect1);

					graphics.ReleaseHdc(hdc);
					JNSDJ.a(ref hTheme);

					return true;
				}
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="rect"></param>
		/// <param name="up"></param>
		/// <param name="down"></param>
		/// <param name="mouseIn"></param>
		/// <returns></returns>
		public static bool b(Graphics graphics, Rectangle rect, bool up, bool down, bool mouseIn)
		{
			// Part 1 in states 1–4, with priority mouseIn, then down, then up, so down and up
			// together give 3.
			int itemState = 1;
			if (mouseIn == true)
			{
				itemState = 4;
			}
			else if (down == true)
			{
				itemState = 3;
			}
			else if (up == true)
			{
				itemState = 2;
			}

			return a(graphics, rect, 1, itemState);
		}

		public static bool c(Graphics graphics, Rectangle rect, bool up, bool down, bool mouseIn)
		{
			// Same priority as b but offset by four into states 5–8: mouseIn gives 8, down 7, up 6
			// and neither 5.
			int itemState = 5;
			if (mouseIn == true)
			{
				itemState = 8;
			}
			else if (down == true)
			{
				itemState = 7;
			}
			else if (up == true)
			{
				itemState = 6;
			}

			return a(graphics, rect, 1, itemState);
		}

		/// <summary>
		/// Draws part 3 and then part 9 over the same rectangle and state; if the first draw fails,
		/// the second is not tried. downGlyph outranks upGlyph, so both true give state 3.
		/// </summary>
		public static bool a(Graphics graphics, Rectangle rect, bool upGlyph, bool downGlyph)
		{
			int itemstate;
			if (downGlyph == true)
			{
				itemstate = 3;
			}
			else if (upGlyph == true)
			{
				itemstate = 2;
			}
			else
			{
				itemstate = 1;
			}
			if(Janus.Windows.GridEX.Internal.JNSCY.a(graphics, rect, 3, itemstate) == false)
			{
				return false;
			}
			return Janus.Windows.GridEX.Internal.JNSCY.a(graphics, rect, 9, itemstate);
		}

		/// <summary>
		/// Part 6 with states 1–4, priority mouseIn, then down, then up.
		/// </summary>
		public static bool d(Graphics graphics, Rectangle rect, bool up, bool down, bool mouseIn)
		{
			int itemState = 1;
			if (mouseIn == true)
			{
				itemState = 4;
			}
			else if (down == true)
			{
				itemState = 3;
			}
			else if (up == true)
			{
				itemState = 2;
			}

			return JNSCY.a(graphics, rect, 6, itemState);
		}

		/// <summary>
		/// Part 7 with the same state mapping as d.
		/// </summary>
		public static bool e(Graphics graphics, Rectangle rect, bool up, bool down, bool mouseIn)
		{
			int itemState = 1;
			if (mouseIn == true)
			{
				itemState = 4;
			}
			else if (down == true)
			{
				itemState = 3;
			}
			else if (up == true)
			{
				itemState = 2;
			}

			return JNSCY.a(graphics, rect, 7, itemState);
		}

		/// <summary>
		/// Part 1 offset into states 9–12: mouseIn gives 12, down 11, up 10 and neither 9.
		/// </summary>
		public static bool f(Graphics graphics, Rectangle rect, bool up, bool down, bool mouseIn)
		{
			int itemState = 9;
			if (mouseIn == true)
			{
				itemState = 12;
			}
			else if (down == true)
			{
				itemState = 11;
			}
			else if (up == true)
			{
				itemState = 10;
			}

			return JNSCY.a(graphics, rect, 1, itemState);
		}

		/// <summary>
		/// Part 1 in states 13–16 with the same priority, so b, c, f and g each cover their own
		/// block of four states.
		/// </summary>
		public static bool g(Graphics graphics, Rectangle rect, bool up, bool down, bool mouseIn)
		{
			int itemState = 13;
			if (mouseIn == true)
			{
				itemState = 16;
			}
			else if (down == true)
			{
				itemState = 15;
			}
			else if (up == true)
			{
				itemState = 14;
			}

			return JNSCY.a(graphics, rect, 1, itemState);
		}

		/// <summary>
		/// Works like a(upGlyph, downGlyph) but with parts 2 and 8: down gives 3, up 2 and
		/// otherwise 1. Part 8 is drawn only after part 2 succeeds.
		/// </summary>
		public static bool b(Graphics graphics, Rectangle rect, bool up, bool down)
		{
			int itemstate;
			if (down == true)
			{
				itemstate = 3;
			}
			else
			{
				if (up == true)
				{
					itemstate = 2;
				}
				else
				{
					itemstate = 1;
				}
			}

			if(Janus.Windows.GridEX.Internal.JNSCY.a(graphics, rect, 2, itemstate) == false)
			{
				return false;
			}
			return Janus.Windows.GridEX.Internal.JNSCY.a(graphics, rect, 8, itemstate);
		}

		/// <summary>
		/// Part 4 with states 1–4, mapped as in d.
		/// </summary>
		public static bool h(Graphics graphics, Rectangle rect, bool up, bool down, bool mouseIn)
		{
			int itemState = 1;
			if (mouseIn == true)
			{
				itemState = 4;
			}
			else if (down == true)
			{
				itemState = 3;
			}
			else if (up == true)
			{
				itemState = 2;
			}

			return JNSCY.a(graphics, rect, 4, itemState);
		}

		/// <summary>
		/// Part 5 with states 1–4, mapped as in d.
		/// </summary>
		public static bool i(Graphics graphics, Rectangle rect, bool up, bool down, bool mouseIn)
		{
			int itemState = 1;
			if (mouseIn == true)
			{
				itemState = 4;
			}
			else if (down == true)
			{
				itemState = 3;
			}
			else if (up == true)
			{
				itemState = 2;
			}

			return JNSCY.a(graphics, rect, 5, itemState);
		}

		/// <summary>
		/// Draws part 1 of the "status" class. State 4 is chosen whenever mouseIn is false; only
		/// with mouseIn true do down (3), up (2) or neither (1) matter.
		/// </summary>
		public static bool j(Graphics graphics, Rectangle rect, bool up, bool down, bool mouseIn)
		{
			SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			try
			{
				IntPtr hTheme = JNSDJ.a(IntPtr.Zero, "status");

				if (hTheme == IntPtr.Zero)
				{
					return false;
				}
				else
				{
					//* 'hdc' is the handle to the device context for which the control is to be painted
					IntPtr hdc = graphics.GetHdc();

					JNSDJ.bm rect1 = JNSDJ.bm.a(rect);
					int itemState = 1;
					if (mouseIn == false)
					{
						itemState = 4;
					}
					else if (down == true)
					{
						itemState = 3;
					}
					else if (up == true)
					{
						itemState = 2;
					}

					JNSDJ.a(hTheme, hdc, 1, itemState, rect1, rect1);

					graphics.ReleaseHdc(hdc);
					JNSDJ.a(ref hTheme);

					return true;
				}
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Same as j, but draws part 2.
		/// </summary>
		public static bool k(Graphics graphics, Rectangle rect, bool up, bool down, bool mouseIn)
		{
			SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			try
			{
				IntPtr hTheme = JNSDJ.a(IntPtr.Zero, "status");

				if (hTheme == IntPtr.Zero)
				{
					return false;
				}
				else
				{
					//* 'hdc' is the handle to the device context for which the control is to be painted
					IntPtr hdc = graphics.GetHdc();

					JNSDJ.bm rect1 = JNSDJ.bm.a(rect);
					int itemState = 1;
					if (mouseIn == false)
					{
						itemState = 4;
					}
					else if (down == true)
					{
						itemState = 3;
					}
					else if (up == true)
					{
						itemState = 2;
					}

					JNSDJ.a(hTheme, hdc, 2, itemState, rect1, rect1);

					graphics.ReleaseHdc(hdc);
					JNSDJ.a(ref hTheme);

					return true;
				}
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}
	}
}
