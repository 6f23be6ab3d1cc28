/*
 * Draws Windows visual-style parts (tabs, rebar and toolbar backgrounds, buttons, combo boxes,
 * scroll bars, progress bars, status grips, check boxes) and hand-built gradient backgrounds for
 * tabs, menus, task panes and explorer-bar groups. Themed drawing goes through BRARORA calls on an
 * HDC taken from Graphics.GetHdc and handed back with ReleaseHdc. Most static methods open a theme
 * class, draw and close it within one call. Several instance methods share the cached hTabTheme
 * handle instead: DrawTabBackground opens it and ReleaseGUIResources closes it. IsStandardView and
 * the instance color fields choose between system-themed output and custom gradient colors.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using Janus.Windows.EditControls;
using Janus.Windows.UI.Tab;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
    internal partial class Janust
	{
		#region Constants
		// GUI Constants
		#region ComboBox
		private const string COMBOBOX_CLASSNAME = "COMBOBOX";
		/// <summary>
		/// Has the same value as the part id 1 that DrawComboBoxTheme draws from the class named
		/// above.
		/// </summary>
		private const int CP_DROPDOWNBUTTON = 1;
		#endregion

		#region Scrollbar
		/// <summary>
		/// Theme class that DrawScrollBarPart opens for every scroll bar element it draws.
		/// </summary>
		private const string SCROLLBAR_CLASSNAME = "SCROLLBAR";
		// SBP State
		// ABS (Arrow)
		private const int ABS_UPNORMAL = 1;
		/// <summary>
		/// Arrow states come in blocks of four (normal, hot, pressed, disabled) per direction: up
		/// 1-4, down 5-8, left 9-12, right 13-16. Each DrawScrollBar*Arrow method stays inside its
		/// own block.
		/// </summary>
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
		// SCRBS (Thumb box)
		private const int SCRBS_NORMAL = 1;
		/// <summary>
		/// Thumb states 1-4. The thumb drawing methods take no enabled flag, so they only produce 1
		/// to 3.
		/// </summary>
		private const int SCRBS_HOT = 2;
		private const int SCRBS_PRESSED = 3;
		private const int SCRBS_DISABLED = 4;
		#endregion

		#region Button
		/// <summary>
		/// These values match the state numbers that DrawButtonTheme picks for the Button class,
		/// part 1.
		/// </summary>
		private const int PBS_NORMAL = 1;
		private const int PBS_HOT = 2;
		private const int PBS_PRESSED = 3;
		private const int PBS_DISABLED = 4;
		private const int PBS_DEFAULTED = 5;
		#endregion

		#region Scrollbar Parts
		// SBP Parts
		private const int SBP_ARROWBTN = 1;
		/// <summary>
		/// DrawScrollBarPart receives these as the part id. A thumb is drawn twice on the same
		/// rectangle, first as THUMBBTN and then as GRIPPER.
		/// </summary>
		private const int SBP_THUMBBTNHORZ = 2;
		private const int SBP_THUMBBTNVERT = 3;
		private const int SBP_LOWERTRACKHORZ = 4;
		private const int SBP_UPPERTRACKHORZ = 5;
		private const int SBP_LOWERTRACKVERT = 6;
		private const int SBP_UPPERTRACKVERT = 7;
		private const int SBP_GRIPPERHORZ = 8;
		private const int SBP_GRIPPERVERT = 9;
		#endregion

		#region CheckBox
		/// <summary>
		/// Three blocks of four: unchecked 1-4, checked 5-8, mixed 9-12. Inside each block the
		/// order is normal, hot, pressed, disabled, which is the order DrawCheckBox applies after
		/// it picks the block from the CheckState.
		/// </summary>
		private const int CBS_UNCHECKEDNORMAL = 1;
		private const int CBS_UNCHECKEDHOT = 2;
		private const int CBS_UNCHECKEDPRESSED = 3;
		private const int CBS_UNCHECKEDDISABLED = 4;
		private const int CBS_CHECKEDNORMAL = 5;
		private const int CBS_CHECKEDHOT = 6;
		private const int CBS_CHECKEDPRESSED = 7;
		private const int CBS_CHECKEDDISABLED = 8;
		private const int CBS_MIXEDNORMAL = 9;
		private const int CBS_MIXEDHOT = 10;
		private const int CBS_MIXEDPRESSED = 11;
		private const int CBS_MIXEDDISABLED = 12;
		#endregion
		#endregion

        /// <summary>
        /// Colors read by the instance drawing methods below. DrawBackground uses the tab and
        /// selected-tab pairs, DrawDockTabStrip and DrawDockTabHandle use the dock colors,
        /// GetMenuBrush uses the menu colors and BorderPen uses the border colors.
        /// </summary>
        internal Color buttonBorderColor;
        internal Color menuHighlightBorderColor;
        internal Color tabHeaderEndColor;
        internal Color tabHeaderStartColor;
        internal Color selectedTabEndColor;
        internal Color selectedTabStartColor;
        internal Color selectedTabHeaderEndColor;
        internal Color selectedTabHeaderStartColor;
        internal Color tabEndColor;
        internal Color tabStartColor;
        internal Color tabMiddleEndColor;
        internal Color tabMiddleStartColor;
        private Color standardBorderColor;
        internal Color menuBarEndColor;
        internal Color menuBarStartColor;
        internal Color tabGradientEndColor;
        internal Color tabGradientStartColor;
        internal Color selectedTabBorderColor;
        internal Color tabBorderColor;
        internal Color borderColor;
        internal Color dockTabStripColor;
        internal Color tabHandleEndColor;
        internal Color tabHandleStartColor;
        internal Color buttonPressedStartColor;
        internal Color buttonPressedEndColor;
        internal Color menuPressedColor;
        internal Color highlightBorderColor;
        internal Color menuHighlightPressedColor;
        internal Color overflowButtonColor;
        internal Color overflowGlyphColor;
        internal Color selectedTabHeaderForeColor;
        internal Color tabHeaderForeColor;
        internal Color formCaptionStartColor;
        internal Color formCaptionEndColor;
        internal Color messageCaptionTextColor;

        /// <summary>
        /// When true, BorderPen switches to standardBorderColor, DrawTaskPaneCaptionsBackground
        /// draws banded system-colored lines, and the resize grip and tracking border come from the
        /// Status theme. When false those methods draw custom gradients, dots or a highlight
        /// outline.
        /// </summary>
        public bool IsStandardView = false;
        /// <summary>
        /// DrawTabBackground compares this to "Tab" ignoring case. Any other value, null included,
        /// makes it close and reopen hTabTheme on every call.
        /// </summary>
        private string LastTheme;
        /// <summary>
        /// Chooses between the two fixed line palettes in DrawTaskPaneCaptionsBackground.
        /// </summary>
        private bool _isDefaultTheme;
        private bool _isThemed;
        /// <summary>
        /// Cached Tab-class theme handle. It is opened lazily by DrawTabBackground and closed by
        /// ReleaseGUIResources. DrawThemedExpandedButton and DrawColumn draw nothing while it is
        /// zero. DrawGroupLines, DrawSplitButton, DrawCheckBox and GetTabText* use it without
        /// checking, so DrawTabBackground must run first.
        /// </summary>
        private IntPtr hTabTheme;

        /// <summary>
        /// Opens a Button theme handle with no window and reads system color index 13, converting
        /// the OLE value to a Color. It then compares the exact RGB against three fixed triples,
        /// each mapped to a fixed result; any other color yields Color.Empty. The handle is opened
        /// and closed on every get, so nothing is cached.
        /// </summary>
        public static Color DefaultMenuHighlightColor
        {
            get
            {
                IntPtr hbtnpTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Button");
                int nRawColor = BRARORA.GetThemeSysColor(hbtnpTheme, 13);
                Color cvsColor = System.Drawing.ColorTranslator.FromOle(nRawColor);
                Color cvsReturnColor = Color.Empty;

                // Only exact component matches count and alpha is ignored, so a color off by one
                // in any channel falls through to Empty. Example: a system color of (49,106,197)
                // returns (166,195,246).
                if (cvsColor.R == 49 && cvsColor.G == 106 && cvsColor.B == 197)
                {
                    cvsReturnColor = Color.FromArgb(166, 195, 246);
                }
                else if (cvsColor.R == 147 && cvsColor.G == 160 && cvsColor.B == 112)
                {
                    cvsReturnColor = Color.FromArgb(210, 223, 174);
                }
                else if (cvsColor.R == 178 && cvsColor.G == 180 && cvsColor.B == 191)
                {
                    cvsReturnColor = Color.FromArgb(218, 218, 231);
                }
                BRARORA.CloseThemeData(ref hbtnpTheme);
                hbtnpTheme = IntPtr.Zero;
                return cvsReturnColor;
            }
        }

        /// <summary>
        /// Same lookup as DefaultMenuHighlightColor with a different output table. Example:
        /// (49,106,197) maps to (106,140,203).
        /// </summary>
        public static Color DefaultMenuHighlightEndColor
        {
            get
            {
                IntPtr hbtnpTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Button");
                int nRawColor = BRARORA.GetThemeSysColor(hbtnpTheme, 13);
                Color cvsColor = System.Drawing.ColorTranslator.FromOle(nRawColor);
                Color cvsReturnColor = Color.Empty;

                if (cvsColor.R == 49 && cvsColor.G == 106 && cvsColor.B == 197)
                {
                    cvsReturnColor = Color.FromArgb(106, 140, 203);
                }
                else if (cvsColor.R == 147 && cvsColor.G == 160 && cvsColor.B == 112)
                {
                    cvsReturnColor = Color.FromArgb(96, 128, 88);
                }
                else if (cvsColor.R == 178 && cvsColor.G == 180 && cvsColor.B == 191)
                {
                    cvsReturnColor = Color.FromArgb(106, 109, 143);
                }

                BRARORA.CloseThemeData(ref hbtnpTheme);
                hbtnpTheme = IntPtr.Zero;
                return cvsReturnColor;
            }
        }

        /// <summary>
        /// Builds a new SolidBrush on each call, and the caller owns and must dispose it. If no
        /// triple matches, the brush color is Color.Empty, which has zero alpha, so fills with it
        /// are invisible.
        /// </summary>
        public static Brush DefaultMenuHighlightBrush()
        {
            IntPtr hbtnpTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Button");
            int nRawColor = BRARORA.GetThemeSysColor(hbtnpTheme, 13);
            Color cvsColor = System.Drawing.ColorTranslator.FromOle(nRawColor);
            Color cvsReturnColor = Color.Empty;

            if (cvsColor.R == 49 && cvsColor.G == 106 && cvsColor.B == 197)
            {
                cvsReturnColor = Color.FromArgb(196, 219, 249);
            }
            else if (cvsColor.R == 147 && cvsColor.G == 160 && cvsColor.B == 112)
            {
                cvsReturnColor = Color.FromArgb(209, 222, 173);
            }
            else if (cvsColor.R == 178 && cvsColor.G == 180 && cvsColor.B == 191)
            {
                cvsReturnColor = Color.FromArgb(219, 218, 228);
            }

            BRARORA.CloseThemeData(ref hbtnpTheme);
            hbtnpTheme = IntPtr.Zero;
            SolidBrush res = new SolidBrush(cvsReturnColor);

            return res;
        }

        /// <summary>
        /// Same three-way lookup as the members above, returning a border color, or Color.Empty
        /// when the system color matches none of the triples.
        /// </summary>
        public static Color DefaultMenuHighlightBorderColor()
        {
            IntPtr hbtnpTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Button");
            int nRawColor = BRARORA.GetThemeSysColor(hbtnpTheme, 13);
            Color cvsColor = System.Drawing.ColorTranslator.FromOle(nRawColor);
            Color cvsReturnColor = Color.Empty;

            if (cvsColor.R == 49 && cvsColor.G == 106 && cvsColor.B == 197)
            {
                cvsReturnColor = Color.FromArgb(42, 102, 201);
            }
            else if (cvsColor.R == 147 && cvsColor.G == 160 && cvsColor.B == 112)
            {
                cvsReturnColor = Color.FromArgb(116, 134, 94);
            }
            else if (cvsColor.R == 178 && cvsColor.G == 180 && cvsColor.B == 191)
            {
                cvsReturnColor = Color.FromArgb(122, 121, 153);
            }

            BRARORA.CloseThemeData(ref hbtnpTheme);
            hbtnpTheme = IntPtr.Zero;
            return cvsReturnColor;
        }

        /// <summary>
        /// Renders part partId in state stateId of the Tab theme. With offscreen set it draws into
        /// a bitmap of the rectangle's size placed at the origin and then copies that bitmap to g.
        /// Otherwise it draws straight to g's HDC in device coordinates.
        /// </summary>
        private void DrawTabBackground(Graphics g, Rectangle rectangle, bool paintAsChildTab, int partId, int stateId, bool offscreen)
		{
			#region Draw Tab Control
			// Lazy open. Once a handle exists it is reopened only when LastTheme does not equal
			// "Tab"; the close comes first so the old handle is not lost.
			if (hTabTheme == IntPtr.Zero)
				hTabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Tab");
			else if (string.Compare(LastTheme, "Tab", true) != 0)
			{
				BRARORA.CloseThemeData(ref hTabTheme);
                hTabTheme = IntPtr.Zero;

				hTabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Tab");
			}
			
			if (offscreen)
			{
				#region Offscreen

                // Bitmap needs a positive size, so a rectangle that is empty in either direction
                // draws nothing.
                if (rectangle.Width > 0 && rectangle.Height > 0)
                {
                    Bitmap image = new Bitmap(rectangle.Width, rectangle.Height);
                    Graphics bitG = System.Drawing.Graphics.FromImage(image);

                    // The HDC must be released before bitG is used again with GDI+; the DrawLine
                    // below depends on that order.
                    IntPtr hdc = bitG.GetHdc();
                    Rectangle boundaryRect = new Rectangle(0, 0, rectangle.Width, rectangle.Height);
                    BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(boundaryRect);
					
                    BRARORA.DrawThemeBackground(hTabTheme, hdc, partId, stateId, boundRect, boundRect);
                    bitG.ReleaseHdc(hdc);


                    // Takes the color of the rightmost column at row 5 and paints the bottom-right
                    // pixel with it, since the segment from (w-1,h-1) to (w-1,h) covers that
                    // pixel. Example: an 80x20 rectangle samples (79,5) and repaints (79,19). With
                    // a height of 5 or less, GetPixel throws ArgumentOutOfRangeException.
                    using (Pen p = new Pen(image.GetPixel(rectangle.Width - 1, 5)))
                        bitG.DrawLine(p, rectangle.Width - 1, rectangle.Height - 1, rectangle.Width - 1, rectangle.Height);

                    // Copies the bitmap at pixel size to the rectangle's top-left corner, with no
                    // scaling.
                    g.DrawImageUnscaled(image, rectangle);

                    image.Dispose();
                    image = null;

                    bitG.Dispose();
                    bitG = null;
                }
				#endregion
			}
			else
			{
				// Drawing through the HDC does not apply g's world transform, so the rectangle
				// must already be in device coordinates. DrawTabPart is the method that adds the
				// translation by hand.
				IntPtr hdc = g.GetHdc();
				BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(rectangle);

				BRARORA.DrawThemeBackground(hTabTheme, hdc, partId, stateId, boundRect, boundRect);
                
				g.ReleaseHdc(hdc);
			}
			#endregion
		}

        private Pen _borderPen;
        /// <summary>
        /// Cached pen owned by this object; callers use it but must not dispose it.
        /// </summary>
        public Pen BorderPen
        {
            get
            {
                if (IsStandardView)
                {
                    // In standard view the pen is rebuilt whenever its color differs from
                    // standardBorderColor, and the old pen is disposed first.
                    if (_borderPen == null || _borderPen.Color != standardBorderColor)
                    {
                        if (_borderPen != null)
                            _borderPen.Dispose();
                        _borderPen = new Pen(standardBorderColor);
                    }
                }

                // Outside standard view a pen is made once from buttonBorderColor. It keeps its
                // color, even one left over from standard view, until ReleaseGUIResources clears
                // _borderPen.
                if (_borderPen == null)
                    _borderPen = new Pen(buttonBorderColor);

                return _borderPen;
            }
        }

        /// <summary>
        /// Fills r with a two-color gradient chosen by selection and hot state, then optionally
        /// outlines it with BorderPen.
        /// </summary>
        public void DrawBackground(Graphics g, Rectangle r, bool IsSelected, bool IsHot, bool DrawBorder, bool DrawFocusStyle, bool drawGradient)
        {
            LinearGradientBrush brst = null;
            
            // With DrawBorder false nothing is drawn at all, including the focus outline.
            if (!DrawBorder)
                return;
            
            if (r.Width > 0 && r.Height > 0)
            {                    
                // drawGradient only picks the direction, vertical when true and horizontal when
                // false; a gradient is drawn either way.
                LinearGradientMode mode = LinearGradientMode.Vertical;
                
                if (!drawGradient)
                    mode = LinearGradientMode.Horizontal;
                
                // Selected plus hot is tested first, so it wins over either flag alone. The End
                // color is passed as the brush's first color, so it sits at the top for vertical
                // mode or the left for horizontal.
                if (IsSelected && IsHot != false)
                    brst = new LinearGradientBrush(r, selectedTabHeaderEndColor, selectedTabHeaderStartColor, mode);
                else if (IsSelected)
                {
                    brst = new LinearGradientBrush(r, selectedTabEndColor, selectedTabStartColor, mode);
                }
                else if (IsHot)
                    brst = new LinearGradientBrush(r, tabHeaderEndColor, tabHeaderStartColor, mode);
                else
                    brst = new LinearGradientBrush(r, tabGradientEndColor, tabGradientStartColor, mode);

                if (brst != null)
                {
                    g.FillRectangle(brst, r);

                    brst.Dispose();
                    brst = null;
                }
            }
                
            // The outline is drawn after the fill so it stays on top. The pen comes from BorderPen
            // and is not disposed here.
            if (DrawFocusStyle)
                Janusf.a(g, BorderPen, r);
        }

        /// <summary>
        /// Opens the Rebar theme for this call only and draws part 1 when expanded or part 2
        /// otherwise, both in state 1. If the class cannot be opened it draws nothing.
        /// </summary>
        public static void DrawExpandedButton(Graphics g, Rectangle r, bool IsExpanded)
		{
			#region Draw Tab Control
            IntPtr hRebarTheme;

            hRebarTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Rebar");
			
            if (hRebarTheme == IntPtr.Zero)
				return;

            IntPtr hdc = g.GetHdc();
            BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(r);
			if (IsExpanded)
                BRARORA.DrawThemeBackground(hRebarTheme, hdc, 1, 1, boundRect, boundRect);
			else
                BRARORA.DrawThemeBackground(hRebarTheme, hdc, 2, 1, boundRect, boundRect);
            g.ReleaseHdc(hdc);

			BRARORA.CloseThemeData(ref hRebarTheme);
            hRebarTheme = IntPtr.Zero;
			#endregion		
		}

        /// <summary>
        /// Uses the cached Tab handle, drawing part 5 when expanded and part 6 otherwise. It draws
        /// nothing until DrawTabBackground has opened the handle.
        /// </summary>
        public void DrawThemedExpandedButton(Graphics g, Rectangle r, bool IsExpanded)
        {
            if (hTabTheme == IntPtr.Zero)
                return;

            IntPtr hdc = g.GetHdc();
            BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(r);
            if (IsExpanded)
                BRARORA.DrawThemeBackground(hTabTheme, hdc, 5, 1, boundRect, boundRect);
            else
                BRARORA.DrawThemeBackground(hTabTheme, hdc, 6, 1, boundRect, boundRect);
            
            g.ReleaseHdc(hdc);
        }

        /// <summary>
        /// ExpandStyle doubles as the theme state for part 1 of the cached handle, for both the
        /// cell and the optional button rectangle.
        /// </summary>
        public void DrawColumn(Graphics g, Rectangle CellBounds, int ExpandStyle, bool expanded, Rectangle ExpandedButtonRect)
		{

			#region Draw Tab Control
			if (hTabTheme == IntPtr.Zero)
				return;
			
			IntPtr hdc = g.GetHdc();
			BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(CellBounds);

			// Expanded cells in style 3 are remapped to state 2. Example: ExpandStyle 3 collapsed
			// draws state 3, while ExpandStyle 3 expanded draws state 2.
			if (ExpandStyle == 3 && expanded != false)
                BRARORA.DrawThemeBackground(hTabTheme, hdc, 1, 2, boundRect, boundRect);
			else
                BRARORA.DrawThemeBackground(hTabTheme, hdc, 1, ExpandStyle, boundRect, boundRect);

			// The button rectangle always uses the unmapped ExpandStyle, so an expanded style-3
			// cell gets state 2 and its button state 3. Both exits release the HDC.
			if (!ExpandedButtonRect.IsEmpty)
			{
				boundRect = BRARORA.Rect.FromRectangle(ExpandedButtonRect);
				
                BRARORA.DrawThemeBackground(hTabTheme, hdc, 1, ExpandStyle, boundRect, boundRect);

				g.ReleaseHdc(hdc);
				return;
			}

		    g.ReleaseHdc(hdc);
			#endregion

		}

        /// <summary>
        /// Uses the uxtheme call that lets hWnd's parent paint its own background into the area r
        /// covers. This path builds a RECT through BRARORA.FromRectangle and passes it by
        /// reference, unlike the Rect used elsewhere.
        /// </summary>
        public static void FillParentBackground(Graphics g, Rectangle r, IntPtr hWnd)
		{
			IntPtr hdc = g.GetHdc();
            BRARORA.RECT boundRect = BRARORA.FromRectangle(r);
            BRARORA.DrawThemeParentBackground(hWnd, hdc, ref boundRect);
			
			g.ReleaseHdc(hdc);
        }

        /// <summary>
        /// Draws the group frame as part 4 of the cached handle. Each call paints the whole frame
        /// but is clipped to one segment, which leaves a gap where the caption text sits.
        /// </summary>
        public void DrawGroupLines(Graphics g, Rectangle r, Rectangle textRect, Janus.Windows.EditControls.FrameStyle frame, Janus.Windows.EditControls.TextAlignment textAlignment)
		{
			// The frame starts 6 pixels below the top of r and loses the same 6 pixels of height.
			r.Y += 6; 
			r.Height -= 6;

			IntPtr hdc = g.GetHdc();
			// boundRect is taken before the Inflate below, so every call paints the full frame and
			// only the clip rectangles are narrowed.
			BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(r);
			if (frame == Janus.Windows.EditControls.FrameStyle.Top)
			{
				// Narrows r by 2 pixels on each side, which affects only the clip rectangles built
				// after this line.
				r.Inflate(-2, 0);

				// Near alignment skips the left segment and Far skips the right one; any other
				// alignment draws both. A Rectangle's third argument is a width, so the left clip
				// uses textRect.X as its width.
				if (textAlignment != TextAlignment.Near)
				{
					Rectangle lr = new Rectangle(r.X, r.Y, textRect.X, 1);
                    BRARORA.Rect lineRect = BRARORA.Rect.FromRectangle(lr);

                    BRARORA.DrawThemeBackground(hTabTheme, hdc, 4, 1, boundRect, lineRect);
				}
				
				if (textAlignment != TextAlignment.Far)
				{
					Rectangle rr = new Rectangle(textRect.Right, r.Y, r.Right - 1, 1);
                    BRARORA.Rect lineRect = BRARORA.Rect.FromRectangle(rr);

                    BRARORA.DrawThemeBackground(hTabTheme, hdc, 4, 1, boundRect, lineRect);
				}
			}
			else
			{
				// Three clips: left of the text, right of the text, and below the text's bottom.
				// Example: r (0,0,200,100) becomes (0,6,200,94); with text spanning x 10-60 and
				// ending at y 20, the clips are (0,6,10,94), (60,6,200,94) and (0,20,200,94).
				Rectangle lr = new Rectangle(r.X, r.Y, textRect.X, r.Height);
                BRARORA.Rect lineRect = BRARORA.Rect.FromRectangle(lr);

                BRARORA.DrawThemeBackground(hTabTheme, hdc, 4, 1, boundRect, lineRect);
				

				lr = new Rectangle(textRect.Right, r.Y, r.Width, r.Height);
                lineRect = BRARORA.Rect.FromRectangle(lr);

                BRARORA.DrawThemeBackground(hTabTheme, hdc, 4, 1, boundRect, lineRect);

				lr = new Rectangle(r.X, textRect.Bottom, r.Width, r.Height);
                lineRect = BRARORA.Rect.FromRectangle(lr);

                BRARORA.DrawThemeBackground(hTabTheme, hdc, 4, 1, boundRect, lineRect);
			}

			g.ReleaseHdc(hdc);
        }

        /// <summary>
        /// A special group gets a top-to-bottom gradient whose colors depend on the Button system
        /// color; any other group gets a solid color derived from the EXPLORERBAR theme. There is
        /// no size check, and LinearGradientBrush rejects an empty rectangle.
        /// </summary>
        public static void DrawExplorerBarGroupBackground(Graphics g, Rectangle r, bool IsSpecial)
        {
            Color StartColor = Color.Empty;
            Color EndColor = Color.Empty;

            Brush vItem = null;

            if (IsSpecial)
            {
                IntPtr hbtnpTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Button");
                int nRawColor = BRARORA.GetThemeSysColor(hbtnpTheme, 13);
                Color cvsColor = System.Drawing.ColorTranslator.FromOle(nRawColor);
                
                // If no triple matches, both colors stay Color.Empty and the gradient fill is
                // fully transparent.
                if (cvsColor.R == 49 && cvsColor.G == 106 && cvsColor.B == 197)
                {
                    StartColor = Color.FromArgb(221, 236, 254);
                    EndColor = Color.FromArgb(185, 208, 241);
                }
                else if (cvsColor.R == 147 && cvsColor.G == 160 && cvsColor.B == 112)
                {
                    StartColor = Color.FromArgb(230, 234, 208);
                    EndColor = Color.FromArgb(217, 227, 187);
                }
                else if (cvsColor.R == 178 && cvsColor.G == 180 && cvsColor.B == 191)
                {
                    StartColor = Color.FromArgb(227, 227, 236);
                    EndColor = Color.FromArgb(212, 213, 229);
                }

                BRARORA.CloseThemeData(ref hbtnpTheme);

                // An angle of 90 degrees runs StartColor at the top to EndColor at the bottom.
                vItem = new LinearGradientBrush(r, StartColor, EndColor, 90);
            }
            else
            {
                int color = 0;
                       
                // This local shadows the hTabTheme field, so the cached handle is not touched. The
                // EXPLORERBAR class is opened and closed here, and property 3802 is read from part
                // 5, state 1.
                IntPtr hTabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "EXPLORERBAR");
                BRARORA.GetThemeColor(hTabTheme, 5, 1, 3802, ref color);
                StartColor = System.Drawing.ColorTranslator.FromOle(color);
                BRARORA.CloseThemeData(ref hTabTheme);
                            
                // The color passed is Janusf.a applied to the window color, the theme color and
                // 0.05f.
                vItem = new SolidBrush(Janusf.a(SystemColors.Window, StartColor, 0.05f));
            }
            
            if (vItem != null)
            {
                g.FillRectangle(vItem, r);

                vItem.Dispose();
                vItem = null;
            }
        }

        /// <summary>
        /// Always fills r with a vertical gradient. A special group takes its pair from the Button
        /// system-color lookup, and any other group takes both ends from the EXPLORERBAR theme.
        /// </summary>
        public static void DrawSpecialGroupBackground(Graphics g, Rectangle r, bool isSpecial)
        {
            Color StartColor = Color.Empty;
            Color EndColor = Color.Empty;
            int color = 0;

            if (isSpecial)
            {
                IntPtr hbtnpTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Button");
                int nRawColor = BRARORA.GetThemeSysColor(hbtnpTheme, 13);
                Color cvsColor = System.Drawing.ColorTranslator.FromOle(nRawColor);
                
                if (cvsColor.R == 49 && cvsColor.G == 106 && cvsColor.B == 197)
                {
                    StartColor = Color.FromArgb(221, 236, 254);
                    EndColor = Color.FromArgb(74, 122, 201);
                }
                else if (cvsColor.R == 147 && cvsColor.G == 160 && cvsColor.B == 112)
                {
                    StartColor = Color.FromArgb(243, 242, 231);
                    EndColor = Color.FromArgb(159, 171, 128);
                }
                else if (cvsColor.R == 178 && cvsColor.G == 180 && cvsColor.B == 191)
                {
                    StartColor = Color.FromArgb(238, 238, 244);
                    EndColor = Color.FromArgb(162, 162, 181);
                }

                BRARORA.CloseThemeData(ref hbtnpTheme);
            }
            else
            {
                // Reads properties 3810 and 3811 of part 1, state 1 into the same color variable.
                // If a read leaves it at 0, FromOle gives black.
                IntPtr hTabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "EXPLORERBAR");
                BRARORA.GetThemeColor(hTabTheme, 1, 1, 3810, ref color);
                StartColor = ColorTranslator.FromOle(color);

                BRARORA.GetThemeColor(hTabTheme, 1, 1, 3811, ref color);
                EndColor = ColorTranslator.FromOle(color);

                BRARORA.CloseThemeData(ref hTabTheme);
            }

            Brush vItem = new LinearGradientBrush(r, StartColor, EndColor, 90);
            g.FillRectangle(vItem, r);

            vItem.Dispose();
            vItem = null;
        }

        /// <summary>
        /// Returns a new brush that the caller must dispose. A selected tab reads property 3803 of
        /// part 4, state 1 from the cached handle; an unselected tab uses GrayText without touching
        /// the theme.
        /// </summary>
        public SolidBrush GetTabTextBrush(bool selected)
        {
            int color = 0;

            if (selected)
            {
                BRARORA.GetThemeColor(hTabTheme, 4, 1, 3803, ref color);
                return new System.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromOle(color));
            }
            return new System.Drawing.SolidBrush(System.Drawing.SystemColors.GrayText);
        }

        /// <summary>
        /// partFocused takes priority and returns a field color without a theme call. Otherwise
        /// property 3822 of part 4 is read for state 1 when selected and state 2 when not.
        /// </summary>
        public Color GetTabTextColor(bool selected, bool partFocused)
        {
            if (partFocused)
                return selectedTabHeaderForeColor;

            int color = 0;

			if (selected)
				BRARORA.GetThemeColor(hTabTheme, 4, 1, 3822, ref color);
            else
				BRARORA.GetThemeColor(hTabTheme, 4, 2, 3822, ref color);
            return System.Drawing.ColorTranslator.FromOle(color);
        }

        /// <summary>
        /// Fills bounds with dockTabStripColor using a brush made and disposed within the call.
        /// </summary>
        public void DrawDockTabStrip(Graphics g, Rectangle bounds)
		{
			Brush bSolid = new System.Drawing.SolidBrush(dockTabStripColor);
			if (bSolid != null)
			{
				g.FillRectangle(bSolid, bounds);

				bSolid.Dispose();
				bSolid = null;
			}
		}

        /// <summary>
        /// The size guard is needed because LinearGradientBrush throws on a zero width or height.
        /// tabHandleEndColor is at the top and tabHandleStartColor at the bottom.
        /// </summary>
        public void DrawDockTabHandle(Graphics g, Rectangle r)
        {
            if (r.Width > 0 && r.Height > 0)
            {
                LinearGradientBrush brst = new LinearGradientBrush(r, tabHandleEndColor, tabHandleStartColor, LinearGradientMode.Vertical);
                if (brst != null)
                {
                    g.FillRectangle(brst, r);

                    brst.Dispose();
                    brst = null;
                }
            }
        }

        /// <summary>
        /// Returns a new brush owned by the caller. It returns null when the item is neither
        /// highlighted nor pressed, enabled or not, so callers must check for null.
        /// </summary>
        public Brush GetMenuBrush(bool enabled, bool highlighted, bool pressed)
        {
			// A disabled item that is hot or pressed gets the flat dock strip color instead of a
			// highlight color.
			if (!enabled)
			{
				if (pressed || highlighted)
				{
					return new System.Drawing.SolidBrush(dockTabStripColor);
				}
			}

			Brush b = null;
			
			// Highlighted and pressed together use menuHighlightPressedColor. Highlighted alone
			// uses highlightBorderColor and pressed alone uses menuPressedColor.
			if (highlighted)
			{
				if (pressed)
					b = new SolidBrush(menuHighlightPressedColor);
				else
					b = new SolidBrush(highlightBorderColor);
			}
			else if (pressed)
				b = new SolidBrush(menuPressedColor);

			return b;
		}




        /// <summary>
        /// Outside standard view this draws one vertical gradient from menuBarStartColor to
        /// menuBarEndColor. In standard view it fills with the system control color and adds shaded
        /// one-pixel lines at the top and bottom.
        /// </summary>
        public void DrawTaskPaneCaptionsBackground(Graphics g, Rectangle rectangle)
        {
			if (!IsStandardView)
			{
				// The size check only guards the gradient brush; the early return below runs
				// either way.
				if (rectangle.Width > 0 && rectangle.Height > 0)
				{
					LinearGradientBrush b = new LinearGradientBrush(rectangle, menuBarStartColor, menuBarEndColor, LinearGradientMode.Vertical);
					g.FillRectangle(b, rectangle);

					b.Dispose();
				}

				return;
			}

            // Eleven lines follow: five on rows Y to Y+4 and six on rows Bottom-6 to Bottom-1,
            // each colored from one of two fixed palettes chosen by _isDefaultTheme. Example: a
            // rectangle at Y 0 with height 20 gets lines on rows 0-4 and 14-19. Below a height of
            // 11 the groups overlap and the bottom lines, drawn later, win.
            g.FillRectangle(System.Drawing.SystemBrushes.Control, rectangle);

			Color _borderColor;

			if (!_isDefaultTheme)
			{
				_borderColor = System.Drawing.Color.FromArgb(149, 147, 133);
			}
			else
			{
				_borderColor = System.Drawing.Color.FromArgb(138, 139, 143);
			}
			

            Pen pen = new Pen(_borderColor);

            g.DrawLine(pen, rectangle.X, rectangle.Y, rectangle.Right, rectangle.Y);
            pen.Dispose();
            pen = null;

			if (!_isDefaultTheme)
			{
				_borderColor = System.Drawing.Color.FromArgb(192, 193, 188);
			}
			else
			{
				_borderColor = System.Drawing.Color.FromArgb(181, 182, 186);
			}

			pen = new Pen(_borderColor);
            g.DrawLine(pen, rectangle.X, rectangle.Y +1, rectangle.Right, rectangle.Y + 1);
            pen.Dispose();
            pen = null;

			if (!_isDefaultTheme)
			{
				_borderColor = System.Drawing.Color.FromArgb(216, 215, 205);
			}
			else
			{
				_borderColor = System.Drawing.Color.FromArgb(203, 204, 208);
			}

			pen = new Pen(_borderColor);
            g.DrawLine(pen, rectangle.X, rectangle.Y +2 , rectangle.Right, rectangle.Y + 2);
            pen.Dispose();
            pen = null;

			if (!_isDefaultTheme)
			{
				_borderColor = System.Drawing.Color.FromArgb(232, 229, 212);
			}
			else
			{
				_borderColor = System.Drawing.Color.FromArgb(219, 220, 225);
			}

			pen = new Pen(_borderColor);
			g.DrawLine(pen, rectangle.X, rectangle.Y + 3, rectangle.Right, rectangle.Y + 3);
			pen.Dispose();
			pen = null;
			
			if (!_isDefaultTheme)
			{
				_borderColor = System.Drawing.Color.FromArgb(238, 235, 217);
			}
			else
			{
				_borderColor = System.Drawing.Color.FromArgb(224, 225, 230);
			}

			pen = new Pen(_borderColor);
			g.DrawLine(pen, rectangle.X, rectangle.Y + 4, rectangle.Right, rectangle.Y + 4);
			pen.Dispose();
			pen = null;

            if (!_isDefaultTheme)
            {
                _borderColor = System.Drawing.Color.FromArgb(234, 230, 211);
            }
            else
            {
                _borderColor = System.Drawing.Color.FromArgb(216, 217, 223);
            }

            pen = new Pen(_borderColor);
            g.DrawLine(pen, rectangle.X, rectangle.Bottom - 6, rectangle.Right, rectangle.Bottom - 6);
            pen.Dispose();
            pen = null;

            if (!_isDefaultTheme)
            {
                _borderColor = System.Drawing.Color.FromArgb(231, 228, 209);
            }
            else
            {
                _borderColor = System.Drawing.Color.FromArgb(212, 213, 219);
            }
            
            pen = new Pen(_borderColor);
            g.DrawLine(pen, rectangle.X, rectangle.Bottom - 5, rectangle.Right, rectangle.Bottom - 5);
            pen.Dispose();
            pen = null;


            if (!_isDefaultTheme)
            {
                _borderColor = System.Drawing.Color.FromArgb(227, 225, 205);
            }
            else
            {
                _borderColor = System.Drawing.Color.FromArgb(206, 207, 213);
            }
            
            pen = new Pen(_borderColor);
            g.DrawLine(pen, rectangle.X, rectangle.Bottom - 4, rectangle.Right, rectangle.Bottom - 4);
            pen.Dispose();
            pen = null;


            if (!_isDefaultTheme)
            {
                _borderColor = System.Drawing.Color.FromArgb(221, 219, 199);
            }
            else
            {
                _borderColor = System.Drawing.Color.FromArgb(211, 211, 216);
            }
            
            pen = new Pen(_borderColor);
            g.DrawLine(pen, rectangle.X, rectangle.Bottom - 3, rectangle.Right, rectangle.Bottom - 3);
            pen.Dispose();
            pen = null;


            if (!_isDefaultTheme)
            {
                _borderColor = System.Drawing.Color.FromArgb(217, 214, 192);
            }
            else
            {
                _borderColor = System.Drawing.Color.FromArgb(200, 201, 208);
            }
            
            pen = new Pen(_borderColor);
            g.DrawLine(pen, rectangle.X, rectangle.Bottom - 2, rectangle.Right, rectangle.Bottom - 2);
            pen.Dispose();
            pen = null;


            if (!_isDefaultTheme)
            {
                _borderColor = System.Drawing.Color.FromArgb(223, 220, 202);
            }
            else
            {
                _borderColor = System.Drawing.Color.FromArgb(209, 210, 215);
            }
            
            pen = new Pen(_borderColor);
            g.DrawLine(pen, rectangle.X, rectangle.Bottom - 1, rectangle.Right, rectangle.Bottom - 1);
            
            pen.Dispose();
            pen = null;

        }

		/// <summary>
		/// Opens the ToolBar theme for this call and draws part 1 with toolBarState passed straight
		/// through as the state. If the class cannot be opened it draws nothing.
		/// </summary>
		public static void DrawToolbar(Graphics g, Rectangle rectangle, int toolBarState)
		{
			#region Draw Tab Control
			IntPtr hTabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "ToolBar");
			
			if (hTabTheme == IntPtr.Zero)
				return;

			IntPtr hdc = g.GetHdc();
			BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(rectangle);

			BRARORA.DrawThemeBackground(hTabTheme, hdc, 1, toolBarState, boundRect, boundRect);

			g.ReleaseHdc(hdc);

			BRARORA.CloseThemeData(ref hTabTheme);
			hTabTheme = IntPtr.Zero;
			#endregion
		}

        /// <summary>
        /// Value is a percentage. Negative values draw nothing, and values above 100 are not
        /// clamped, so the fill then runs past the bar.
        /// </summary>
        public void DrawProgressBar(Graphics g, Rectangle rectangle, int Value)
		{
			if (Value < 0)
				return;

			#region Draw Tab Control
			IntPtr hTabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Progress");
			
			if (hTabTheme == IntPtr.Zero)
				return;

            // The bar shrinks by 2 pixels on each side, and the fill area shrinks a further 3 on
            // each side before gaining one pixel of width. Example: (0,0,110,20) becomes a bar of
            // (2,2,106,16) and a fill of (5,5,101,10).
            rectangle.Inflate(-2, -2);
            Rectangle r = rectangle;
            r.Inflate(-3, -3);
			r.Width++;

			// Multiplies before dividing, so integer truncation loses as little as possible.
			// Example: a width of 101 at Value 50 gives 5050/100 = 50, and Value 0 gives an empty
			// fill.
			r.Width = r.Width * Value / 100;
			
			IntPtr hdc = g.GetHdc();
			BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(rectangle);

			// Part 1 is drawn over the whole bar first, then part 3 over the scaled fill, so the
			// fill appears on top.
			BRARORA.DrawThemeBackground(hTabTheme, hdc, 1, 1, boundRect, boundRect);

			boundRect = BRARORA.Rect.FromRectangle(r);
			BRARORA.DrawThemeBackground(hTabTheme, hdc, 3, 1, boundRect, boundRect);

            g.ReleaseHdc(hdc);

			BRARORA.CloseThemeData(ref hTabTheme);
			hTabTheme = IntPtr.Zero;
			#endregion
		}

        /// <summary>
        /// Paints three rows of dots as a triangle in the bottom-right corner: 3 dots on the row 4
        /// pixels above the bottom, 2 on the row 8 above, and 1 on the row 12 above, spaced 4
        /// pixels apart. Example: r (0,0,16,16) gets dots at x 12, 8 and 4 on y 12, x 12 and 8 on y
        /// 8, and x 12 on y 4.
        /// </summary>
        private void DrawPlainSizeGrip(Graphics g, Rectangle r)
		{
			#region Pencils
			Brush bSolid = null;
			Brush bSolidLight = null;
			Brush bSolidDark = null;
			#endregion
			
			bSolid = new SolidBrush(Color.FromArgb(40, 50, 71));
			bSolidLight = new SolidBrush(Color.FromArgb(249, 249, 251));
			bSolidDark = new SolidBrush(Color.FromArgb(97, 116, 142));

			Rectangle box = r;
			box.Width -= 4;
			Rectangle rect;
			for (int i = 0; i < 3; i++)
			{
				// Each dot is a dark 2x2 square, a light 2x2 square shifted one pixel down and
				// right, and a 1x1 dark pixel at the shifted corner, which gives a raised look.
				rect = new Rectangle(box.Right, box.Bottom - 4, 2, 2);
				g.FillRectangle(bSolid, rect);
				rect.Offset(1, 1);
				g.FillRectangle(bSolidLight, rect);
				rect.Size = new Size(1, 1);
				g.FillRectangle(bSolidDark, rect);

				box.Width -= 4;
			}
			
			// Restores the width for the next row and moves up 4 pixels by reducing the height.
			// The single dot below then sits 8 pixels above this raised bottom.
			box.Width = r.Width - 4;
			box.Height -= 4;
			for (int i = 0; i < 2; i++)
			{
				rect = new Rectangle(box.Right, box.Bottom - 4, 2, 2);
				g.FillRectangle(bSolid, rect);
				rect.Offset(1, 1);
				g.FillRectangle(bSolidLight, rect);
				rect.Size = new Size(1, 1);
				g.FillRectangle(bSolidDark, rect);

				box.Width -= 4;
			}

			box.Width = r.Width - 4;
			rect = new Rectangle(box.Right, box.Bottom - 8, 2, 2);
			g.FillRectangle(bSolid, rect);
			rect.Offset(1, 1);
			g.FillRectangle(bSolidLight, rect);
			rect.Size = new Size(1, 1);
			g.FillRectangle(bSolidDark, rect);

			bSolid.Dispose();
			bSolid = null;

			bSolidLight.Dispose();
			bSolidLight = null;

			bSolidDark.Dispose();
			bSolidDark = null;
		}

        /// <summary>
        /// Outside standard view this draws the hand-made dot grip; in standard view it opens the
        /// Status theme for this call only.
        /// </summary>
        public void DrawResizeGrip(Graphics g, Rectangle r)
		{
			if (!IsStandardView)
			{
				DrawPlainSizeGrip(g, r);
				return;
			}
			
			IntPtr hTabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Status");
			
			if (hTabTheme == IntPtr.Zero)
				return;

			IntPtr hdc = g.GetHdc();

			// Widens the rectangle 2 pixels to the right before drawing part 3, state 1 of the
			// Status class.
			r.Width += 2;
			BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(r);
			
			BRARORA.DrawThemeBackground(hTabTheme, hdc, 3, 1, boundRect, boundRect);

            g.ReleaseHdc(hdc);

			BRARORA.CloseThemeData(ref hTabTheme);
			hTabTheme = IntPtr.Zero;
		}

        /// <summary>
        /// Outside standard view this outlines r through Janusf.a with a highlight-colored pen that
        /// is disposed here. In standard view it draws part 1 of the Status class, or nothing if
        /// the class cannot be opened.
        /// </summary>
        public void DrawTrackingBorder(Graphics g, Rectangle r)
		{
			Pen vPen;

			if (!IsStandardView)
			{
				vPen = new Pen(System.Drawing.SystemColors.Highlight);
				Janusf.a(g, vPen, r);
				
				vPen.Dispose();
				vPen = null;
				return;
			}
			
			IntPtr hTabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Status");
			
			if (hTabTheme == IntPtr.Zero)
				return;

			IntPtr hdc = g.GetHdc();

			BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(r);
			
			BRARORA.DrawThemeBackground(hTabTheme, hdc, 1, 1, boundRect, boundRect);

            g.ReleaseHdc(hdc);

			BRARORA.CloseThemeData(ref hTabTheme);
			hTabTheme = IntPtr.Zero;
		}


		#region
        /// <summary>
        /// tabStripState and partId are passed, in that order, as the part and state arguments of
        /// DrawTabBackground. For the top alignment, drawGradient goes in as its offscreen flag.
        /// For the other alignments the strip is drawn horizontally into a bitmap, then turned to
        /// face its edge.
        /// </summary>
        public void DrawPainForm(Graphics g, Rectangle r, TabStripAlignment alignment, int tabStripState, int partId, bool drawGradient)
		{
			if (alignment == TabStripAlignment.Top)
			{
				DrawTabBackground(g, r, true, tabStripState, partId, drawGradient);
			}
			else 
			{
				// Empty rectangles are skipped because the Bitmap constructor needs a positive
				// size.
				if (r.Height > 0 && r.Width > 0)
				{
					Bitmap image = null;
					Graphics offscreen = null;

					if (alignment == TabStripAlignment.Bottom)
					{
						// Flipped vertically
						Rectangle rect = new Rectangle(0, 0, r.Width, r.Height);
                    
						image = new System.Drawing.Bitmap(r.Width, r.Height);
						offscreen = System.Drawing.Graphics.FromImage(image);

						DrawTabBackground(offscreen, rect, false, tabStripState, partId, drawGradient);

						image.RotateFlip(RotateFlipType.Rotate180FlipX);
					}
					else if (alignment == TabStripAlignment.Right)
					{
						// Rotated 90 degrees clockwise
						Rectangle rect = new Rectangle(0, 0, r.Height, r.Width);
                    
						// The bitmap is built with width and height swapped so the theme draws a
						// horizontal strip, and rotating it restores r's shape. Example: r 30x200
						// gives a 200x30 bitmap that becomes 30x200.
						image = new System.Drawing.Bitmap(r.Height, r.Width);
						offscreen = System.Drawing.Graphics.FromImage(image);

						DrawTabBackground(offscreen, rect, false, tabStripState, partId, drawGradient);

						image.RotateFlip(RotateFlipType.Rotate90FlipNone);
					}
					else
					{
						// Rotated 90 degrees clockwise and flipped horizontally
						Rectangle rect = new Rectangle(0, 0, r.Height, r.Width);

						image = new System.Drawing.Bitmap(r.Height, r.Width);
						offscreen = System.Drawing.Graphics.FromImage(image);
						DrawTabBackground(offscreen, rect, false, tabStripState, partId, drawGradient);

						image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipX);
					}

					// The finished bitmap is copied at pixel size to r's top-left corner.
					g.DrawImageUnscaled(image, r);

					image.Dispose();
					image = null;

					offscreen.Dispose();
					offscreen = null;
				}
			}
		}
		#endregion

        /// <summary>
        /// Draws one part of the Tab theme in state 1, through a handle opened and closed within
        /// this call.
        /// </summary>
        public static void DrawTabPart(Graphics g, Rectangle rectangle, int partId)
        {
            IntPtr hTabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Tab");
			
            if (hTabTheme == IntPtr.Zero)
                return;

            // HDC drawing ignores the Graphics transform, so the translation is added to the
            // rectangle by hand. Only the offset is applied, truncated to whole pixels, and any
            // scaling or rotation is lost.
            rectangle.Offset((int)g.Transform.OffsetX, (int)g.Transform.OffsetY);

            IntPtr hdc = g.GetHdc();

            BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(rectangle);

            
            BRARORA.DrawThemeBackground(hTabTheme, hdc, partId, 1, boundRect, boundRect);

            g.ReleaseHdc(hdc);
            BRARORA.CloseThemeData(ref hTabTheme);
            hTabTheme = IntPtr.Zero;
        }

        // A tab item (part TABP_TABITEM) of the Tab theme class in the given state (1 normal, 2 hot, 3 selected,
        // 4 disabled, 5 focused).
        public static void DrawTabItem(Graphics g, Rectangle rectangle, int stateId)
        {
            // Uses its own handle rather than the cached field, and unlike DrawTabPart it does not
            // add the transform offset.
            IntPtr hTabTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Tab");

            if (hTabTheme == IntPtr.Zero)
                return;

            IntPtr hdc = g.GetHdc();
            BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(rectangle);
            BRARORA.DrawThemeBackground(hTabTheme, hdc, 1, stateId, boundRect, boundRect);
            g.ReleaseHdc(hdc);
            BRARORA.CloseThemeData(ref hTabTheme);
        }

        /// <summary>
        /// Opens the Button class for this call and draws part 1 in a state chosen by the flags, in
        /// the PBS order declared above. If the class cannot be opened it draws nothing.
        /// </summary>
        public void DrawButtonTheme(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown, bool IsEnabled, bool IsDefault)
        {
            IntPtr hButtonTheme = BRARORA.OpenThemeData(IntPtr.Zero, "Button");
            if (hButtonTheme == IntPtr.Zero)
                return;

            IntPtr hdc = g.GetHdc();


			// Grows the rectangle by one pixel on every side before drawing.
			r.Inflate(1, 1);

			
			BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(r);

			int state = 1;

			// Disabled wins over everything else. Pressed needs both down and over, and down or
			// over alone counts as hot. Example: the mouse held down and dragged off the button
			// gives state 2, not 3. The default state applies only when nothing else does.
			if (!IsEnabled)
				state = 4;
			else if (IsMouseDown && IsMouseOver != false)
				state = 3;
			else if (IsMouseOver || IsMouseDown)
				state = 2;
			else if (IsDefault)
				state = 5;
				
			BRARORA.DrawThemeBackground(hButtonTheme, hdc, 1, state, boundRect, boundRect);

            g.ReleaseHdc(hdc);

            BRARORA.CloseThemeData(ref hButtonTheme);
            hButtonTheme = IntPtr.Zero;
        }

        /// <summary>
        /// Returns false when the COMBOBOX class cannot be opened, so the caller can draw some
        /// other way. Pressed outranks hot without needing the pointer to be over the control.
        /// </summary>
        public static bool DrawComboBoxTheme(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown, bool IsEnabled)
        {
            IntPtr hButtonTheme = BRARORA.OpenThemeData(IntPtr.Zero, COMBOBOX_CLASSNAME);
            if (hButtonTheme == IntPtr.Zero)
                return false;

            IntPtr hdc = g.GetHdc();

			BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(r);

			int state = 1;

			if (!IsEnabled)
				state = 4;
			else if (IsMouseDown)
				state = 3;
			else if (IsMouseOver)
				state = 2;
				
			BRARORA.DrawThemeBackground(hButtonTheme, hdc, 1, state, boundRect, boundRect);

            g.ReleaseHdc(hdc);

            BRARORA.CloseThemeData(ref hButtonTheme);
            hButtonTheme = IntPtr.Zero;
            return true;
        }

        /// <summary>
        /// Each track method maps disabled to 4, pressed to 3 and hot to 2, with normal 1
        /// otherwise, and returns DrawScrollBarPart's result.
        /// </summary>
        public static bool DrawScrollBarLowerHorizontalTrack(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown, bool IsEnabled)
        {
            int state = 1;

            if (!IsEnabled)
                state = 4;
            else if (IsMouseDown)
                state = 3;
            else if (IsMouseOver)
                state = 2;

            return DrawScrollBarPart(g, r, SBP_LOWERTRACKHORZ, state);
        }

        /// <summary>
        /// There is no disabled state. The gripper is drawn over the thumb on the same rectangle,
        /// and only when the thumb drew; otherwise this returns false.
        /// </summary>
        public static bool DrawScrollBarHorizontalThumb(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown)
        {
            int state;

            if (IsMouseDown)
                state = 3;
            else if (IsMouseOver)
                state = 2;
            else
                state = 1;

            if (!DrawScrollBarPart(g, r, SBP_THUMBBTNHORZ, state))
                return false;

            return DrawScrollBarPart(g, r, SBP_GRIPPERHORZ, state);
        }

        public static bool DrawScrollBarUpperHorizontalTrack(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown, bool IsEnabled)
        {
            int state = 1;

            if (!IsEnabled)
                state = 4;
            else if (IsMouseDown)
                state = 3;
            else if (IsMouseOver)
                state = 2;

            return DrawScrollBarPart(g, r, SBP_UPPERTRACKHORZ, state);
        }

        /// <summary>
        /// Opens and closes the SCROLLBAR class on every call, so a thumb costs two opens. Returns
        /// false when the class cannot be opened, and true once the part has been drawn.
        /// </summary>
        public static bool DrawScrollBarPart(Graphics g, Rectangle r, int partId, int stateId)
        {
            IntPtr hScrollBarTheme = BRARORA.OpenThemeData(IntPtr.Zero, SCROLLBAR_CLASSNAME);
            if (hScrollBarTheme == IntPtr.Zero)
                return false;

            IntPtr hdc = g.GetHdc();

            BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(r);

            BRARORA.DrawThemeBackground(hScrollBarTheme, hdc, partId, stateId, boundRect, boundRect);

            g.ReleaseHdc(hdc);

            BRARORA.CloseThemeData(ref hScrollBarTheme);
            hScrollBarTheme = IntPtr.Zero;
            return true;
        }

        /// <summary>
        /// States 5 to 8 are the ABS_DOWN block, in the same normal, hot, pressed, disabled order.
        /// </summary>
        public static bool DrawScrollBarDownArrow(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown, bool IsEnabled)
        {
            int state = 5;

            if (!IsEnabled)
                state = 8;
            else if (IsMouseDown)
                state = 7;
            else if (IsMouseOver)
                state = 6;

            return DrawScrollBarPart(g, r, SBP_ARROWBTN, state);
        }

        public static bool DrawScrollBarRightArrow(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown, bool IsEnabled)
        {
            int state = ABS_RIGHTNORMAL;

            if (!IsEnabled)
                state = ABS_RIGHTDISABLED;
            else if (IsMouseDown)
                state = ABS_RIGHTPRESSED;
            else if (IsMouseOver)
                state = ABS_RIGHTHOT;

            return DrawScrollBarPart(g, r, SBP_ARROWBTN, state);
        }

        /// <summary>
        /// States 9 to 12 are the ABS_LEFT block.
        /// </summary>
        public static bool DrawScrollBarLeftArrow(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown, bool IsEnabled)
        {
            int state = 9;

            if (!IsEnabled)
                state = 12;
            else if (IsMouseDown)
                state = 11;
            else if (IsMouseOver)
                state = 10;

            return DrawScrollBarPart(g, r, SBP_ARROWBTN, state);
        }

        /// <summary>
        /// States 1 to 4 are the ABS_UP block.
        /// </summary>
        public static bool DrawScrollBarUpArrow(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown, bool IsEnabled)
        {
            int state = 1;

            if (!IsEnabled)
                state = 4;
            else if (IsMouseDown)
                state = 3;
            else if (IsMouseOver)
                state = 2;

            return DrawScrollBarPart(g, r, SBP_ARROWBTN, state);
        }

        public static bool DrawScrollBarLowerVerticalTrack(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown, bool IsEnabled)
        {
            int state = 1;

            if (!IsEnabled)
                state = 4;
            else if (IsMouseDown)
                state = 3;
            else if (IsMouseOver)
                state = 2;

            return DrawScrollBarPart(g, r, SBP_LOWERTRACKVERT, state);
        }

        public static bool DrawScrollBarVerticalThumb(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown)
        {
            int state;

            if (IsMouseDown)
                state = 3;
            else if (IsMouseOver)
                state = 2;
            else
                state = 1;

            if (!DrawScrollBarPart(g, r, SBP_THUMBBTNVERT, state))
                return false;

            return DrawScrollBarPart(g, r, SBP_GRIPPERVERT, state);
        }

        public static bool DrawScrollBarUpperVerticalTrack(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown, bool IsEnabled)
        {
            int state = 1;

            if (!IsEnabled)
                state = 4;
            else if (IsMouseDown)
                state = 3;
            else if (IsMouseOver)
                state = 2;

            return DrawScrollBarPart(g, r, SBP_UPPERTRACKVERT, state);
        }

        /// <summary>
        /// Draws part 2 of the cached handle without checking that it is open. Selection moves the
        /// state into the upper block, 5 to 8 instead of 1 to 4, and inside each block disabled,
        /// pressed and hot are tested in that order.
        /// </summary>
        public void DrawSplitButton(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown, bool IsSelected, bool IsEnabled)
        {
            IntPtr hdc = g.GetHdc();

			BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(r);

			int state;

			if (IsSelected)
			{
				if (!IsEnabled)
					state = 8;
				else if (IsMouseDown)
					state = 7;
				else if (IsMouseOver)
					state = 6;
				else
					state = 5;
			}
			else if (!IsEnabled)
				state = 4;
			else if (IsMouseDown)
				state = 3;
			else if (IsMouseOver)
				state = 2;
			else
				state = 1;

			BRARORA.DrawThemeBackground(hTabTheme, hdc, 2, state, boundRect, boundRect);

            g.ReleaseHdc(hdc);
        }

        /// <summary>
        /// Draws part 3 of the cached handle using the CBS numbering declared above. Any CheckState
        /// other than Checked or Unchecked falls into the mixed block, 9 to 12.
        /// </summary>
        public void DrawCheckBox(Graphics g, Rectangle r, bool IsMouseOver, bool IsMouseDown, CheckState CheckStyle, bool IsEnabled)
		{
            IntPtr hdc = g.GetHdc();

			BRARORA.Rect boundRect = BRARORA.Rect.FromRectangle(r);

			int state;

			if (CheckStyle == CheckState.Checked)
			{
				if (!IsEnabled)
					state = 8;
				else if (IsMouseDown)
					state = 7;
				else if (IsMouseOver)
					state = 6;
				else
					state = 5;
			}
			else if (CheckStyle == CheckState.Unchecked)
			{
				if (!IsEnabled)
					state = 4;
				else if (IsMouseDown)
					state = 3;
				else if (IsMouseOver)
					state = 2;
				else
					state = 1;
			}
			else if (!IsEnabled)
				state = 12;
			else if (IsMouseDown)
				state = 11;
			else if (IsMouseOver)
				state = 10;
			else
				state = 9;
			
            BRARORA.DrawThemeBackground(hTabTheme, hdc, 3, state, boundRect, boundRect);

            g.ReleaseHdc(hdc);
        }

        /// <summary>
        /// Disposes the cached pen and closes the cached Tab handle, zeroing both. The next
        /// BorderPen get and the next DrawTabBackground call recreate them. Until then, methods
        /// that check hTabTheme draw nothing.
        /// </summary>
        public void ReleaseGUIResources()
        {
            if (_borderPen != null)
            {
                _borderPen.Dispose();
                _borderPen = null;
            }

            if (hTabTheme != IntPtr.Zero)
            {
                BRARORA.CloseThemeData(ref hTabTheme);
                hTabTheme = IntPtr.Zero;
            }
        }
	}
}
