/*
 * Paints scroll bar arrows, thumbs and tracks through the Windows visual styles API. Each public
 * Draw method turns its hot, pressed and disabled flags into a state number of the SCROLLBAR theme
 * class. It passes that state and a part number to DrawBackground, which draws on the Graphics'
 * device context using the theme handle held in m_renderMode. IsOpen reports whether that handle
 * is set, and Close releases it; drawing calls use whatever handle is stored.
 */
using System;
using System.Drawing;

namespace Janus.Windows.ExplorerBar.Internal
{
	internal class ScrollBarThemeRenderer
	{
		public bool IsOpen
		{
			get
			{
				return m_renderMode != IntPtr.Zero;
			}
		}

		#region Render Parts and States

		private const string ThemeClass = "SCROLLBAR";

		/// <summary>
		/// Part numbers of the SCROLLBAR theme class; all four arrows share SBP_ARROWBTN and differ
		/// only by state.
		/// </summary>
		private const int SBP_ARROWBTN = 1;
		private const int SBP_THUMBBTNHORZ = 2;
		private const int SBP_THUMBBTNVERT = 3;
		private const int SBP_LOWERTRACKHORZ = 4;
		private const int SBP_UPPERTRACKHORZ = 5;
		private const int SBP_LOWERTRACKVERT = 6;
		private const int SBP_UPPERTRACKVERT = 7;
		private const int SBP_GRIPPERHORZ = 8;
		private const int SBP_GRIPPERVERT = 9;

		/// <summary>
		/// Arrow states come in runs of four per direction (normal, hot, pressed, disabled), so up
		/// uses 1 to 4 and right uses 13 to 16.
		/// </summary>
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

		/// <summary>
		/// Thumb, track and gripper parts share these four states.
		/// </summary>
		private const int SCRBS_NORMAL = 1;
		private const int SCRBS_HOT = 2;
		private const int SCRBS_PRESSED = 3;
		private const int SCRBS_DISABLED = 4;

		#endregion

		/// <summary>
		/// Theme handle; IntPtr.Zero means no theme data is held.
		/// </summary>
		private IntPtr m_renderMode;

        public void Close()
        {
            // No native call is made when the handle is zero.
            if (m_renderMode != IntPtr.Zero)
            {
                NativeMethods.CloseThemeData(ref m_renderMode);
            }
        }

        /// <summary>
        /// GetHdc locks the Graphics for GDI+ drawing until ReleaseHdc, so nothing else may draw on
        /// g in between. The same rectangle is passed as both the draw area and the clip.
        /// </summary>
        public void DrawBackground(Graphics g, Rectangle rectangle, int part, int state)
        {
            IntPtr hDC = g.GetHdc();
            NativeMethods.RECT r;
            r = NativeMethods.RECT.FromRectangle(rectangle);
            NativeMethods.DrawThemeBackground(m_renderMode,
                hDC,
                part, state, r, r);

            g.ReleaseHdc(hDC);
        }

		public void DrawUpArrow (Graphics g, Rectangle rectangle, bool hot, bool pressed, bool disabled)
		{
			// Flags are checked in priority order: disabled, then pressed, then hot. A hot and
			// pressed button draws ABS_UPPRESSED, and disabled overrides both.
			int state = ABS_UPNORMAL;

			if (disabled)
				state = ABS_UPDISABLED;
			else if (pressed)
				state = ABS_UPPRESSED;
			else if (hot)
				state = ABS_UPHOT;

			DrawBackground (g, rectangle, SBP_ARROWBTN, state);
		}

		public void DrawDownArrow (Graphics g, Rectangle rectangle, bool hot, bool pressed, bool disabled)
		{
			int state = ABS_DOWNNORMAL;

			if (disabled)
				state = ABS_DOWNDISABLED;
			else if (pressed)
				state = ABS_DOWNPRESSED;
			else if (hot)
				state = ABS_DOWNHOT;

			DrawBackground (g, rectangle, SBP_ARROWBTN, state);
		}

		/// <summary>
		/// Thumbs have no disabled state, and pressed beats hot. The gripper is drawn second on the
		/// same rectangle, so it lands on top of the thumb.
		/// </summary>
		public void DrawVerticalThumb (Graphics g, Rectangle rectangle, bool hot, bool pressed)
		{
			int state = pressed ? SCRBS_PRESSED : (hot ? SCRBS_HOT : SCRBS_NORMAL);

			DrawBackground (g, rectangle, SBP_THUMBBTNVERT, state);
			DrawBackground (g, rectangle, SBP_GRIPPERVERT, state);
		}

		/// <summary>
		/// Lower and upper tracks differ only in part number; the state priority is the same as for
		/// the arrows.
		/// </summary>
		public void DrawLowerVerticalTrack(Graphics g, Rectangle rectangle, bool hot, bool pressed, bool disabled)
		{
			int state = SCRBS_NORMAL;

			if (disabled)
				state = SCRBS_DISABLED;
			else if (pressed)
				state = SCRBS_PRESSED;
			else if (hot)
				state = SCRBS_HOT;

			DrawBackground(g, rectangle, SBP_LOWERTRACKVERT, state);
		}

		public void DrawUpperVerticalTrack(Graphics g, Rectangle rectangle, bool hot, bool pressed, bool disabled)
		{
			int state = SCRBS_NORMAL;

			if (disabled)
				state = SCRBS_DISABLED;
			else if (pressed)
				state = SCRBS_PRESSED;
			else if (hot)
				state = SCRBS_HOT;

			DrawBackground(g, rectangle, SBP_UPPERTRACKVERT, state);
		}

		/// <summary>
		/// Left and right arrows follow the up and down pattern, each with its own run of states.
		/// </summary>
		public void DrawLeftArrow (Graphics g, Rectangle rectangle, bool hot, bool pressed, bool disabled)
		{
			int state = ABS_LEFTNORMAL;

			if (disabled)
				state = ABS_LEFTDISABLED;
			else if (pressed)
				state = ABS_LEFTPRESSED;
			else if (hot)
				state = ABS_LEFTHOT;

			DrawBackground(g, rectangle, SBP_ARROWBTN, state);
		}

		public void DrawRightArrow (Graphics g, Rectangle rectangle, bool hot, bool pressed, bool disabled)
		{
			int state = ABS_RIGHTNORMAL;

			if (disabled)
				state = ABS_RIGHTDISABLED;
			else if (pressed)
				state = ABS_RIGHTPRESSED;
			else if (hot)
				state = ABS_RIGHTHOT;

			DrawBackground(g, rectangle, SBP_ARROWBTN, state);
		}

		/// <summary>
		/// Horizontal counterpart of DrawVerticalThumb, using the HORZ part numbers.
		/// </summary>
		public void DrawHorizontalThumb(Graphics g, Rectangle rectangle, bool hot, bool pressed)
		{
			int state = pressed ? SCRBS_PRESSED : (hot ? SCRBS_HOT : SCRBS_NORMAL);

			DrawBackground(g, rectangle, SBP_THUMBBTNHORZ, state);
			DrawBackground(g, rectangle, SBP_GRIPPERHORZ, state);
		}

		public void DrawLowerHorizontalTrack(Graphics g, Rectangle rectangle, bool hot, bool pressed, bool disabled)
		{
			int state = SCRBS_NORMAL;

			if (disabled)
				state = SCRBS_DISABLED;
			else if (pressed)
				state = SCRBS_PRESSED;
			else if (hot)
				state = SCRBS_HOT;

			DrawBackground (g, rectangle, SBP_LOWERTRACKHORZ, state);
		}

		public void DrawUpperHorizontalTrack (Graphics g, Rectangle rectangle, bool hot, bool pressed, bool disabled)
		{
			int state = SCRBS_NORMAL;

			if (disabled)
				state = SCRBS_DISABLED;
			else if (pressed)
				state = SCRBS_PRESSED;
			else if (hot)
				state = SCRBS_HOT;

			DrawBackground (g, rectangle, SBP_UPPERTRACKHORZ, state);
		}
	}
}
