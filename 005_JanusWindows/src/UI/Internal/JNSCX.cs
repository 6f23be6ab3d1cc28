#if FRAMEWORK3 && THEME
using System;

using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.EditControls;
using Janus.Windows.UI.CommandBars;
using FrameStyle = Janus.Windows.EditControls.FrameStyle;

namespace Janus.Windows.UI.Internal
{
    /// <summary>
    /// Managed wrapper to Classic X theme provider
    /// </summary>
    internal partial class JNSCX
    {
        #region Fields

        // Theme style.
        public bool Office11Style = true;

        internal Color SelectOutlineColor;
        internal Color CheckedTextColor;
        internal Color PressedGradientLightColor;
        internal Color PressedGradientDarkColor;
        internal Color PressedCheckedGradientLight;
        internal Color PressedCheckedGradientDark;
        internal Color PressedUncheckedGradientLight;
        internal Color PressedUncheckedGradientDark;
        internal Color GripperHighlightColor;
        internal Color BarGripperLightColor;
        internal Color GripperUpColor;
        internal Color ToolStripBorderColor;
        internal Color MainMenuBarColor;
        internal Color SelectedUncheckedGradientLight;
        internal Color SelectedUncheckedGradientDark;
        internal Color SelectedColor;
        internal Color SelectedGradientLightColor;
        internal Color SelectedGradientDarkColor;
        internal Color PressedColorOutlineColor;
        internal Color SelectedCheckedGradientLight;
        internal Color SelectedCheckedGradientDark;
        internal Color LightSelectedGradientLight;
        internal Color LightSelectedGradientDark;
        internal Color JanusBlue;
        internal Color MainMenuGradientColor;
        internal Color InnerGripperLineColor;
        internal Color PressedColor;
        internal Color PressedOutlineColor;
        internal Color ButtonSeparatorColor;
        internal Color CommandBarGripperDarkColor;
        internal Color CommandBarTextColor;
        internal Color DisabledTextColor;
        internal Color GripperDownColor;
        internal Color TrackBarArrowColor;
        internal Color BarGripperDarkColor;
        #endregion

        #region Constructors

        private string className = "";
        private bool isWindows8 = false;
        private bool isWindows8block = false;
        private IntPtr p_OfficeTheme = IntPtr.Zero;


        internal JNSCX(string className, bool Office11Style)
        {
            this.className = className;
            this.Office11Style = !Office11Style;


            int nTextColor;
            System.Drawing.Color WinColor;

            if (string.Compare(className, BRARORA.VSMENU, true) == 0)
            {

                p_OfficeTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.CURRENT_MENU);
                nTextColor = BRARORA.GetThemeSysColor(p_OfficeTheme, 13);

                WinColor = System.Drawing.ColorTranslator.FromOle(nTextColor);
                if (WinColor.R == 49 && WinColor.G == 106 && WinColor.B == 197)
                {
                    if (this.Office11Style)
                    {
                        SelectedUncheckedGradientLight = Color.FromArgb(243, 244, 247);
                        SelectedUncheckedGradientDark = Color.FromArgb(233, 230, 207);
                    }
                    else
                    {
                        SelectedUncheckedGradientLight = Color.FromArgb(158, 190, 245);
                        SelectedUncheckedGradientDark = Color.FromArgb(195, 218, 249);
                    }
                }
                else if (WinColor.R == 147 && WinColor.G == 160 && WinColor.B == 112)
                {   // Olive menu colors
                    if (this.Office11Style)
                    {
                        SelectedUncheckedGradientLight = Color.FromArgb(243, 244, 247);
                        SelectedUncheckedGradientDark = Color.FromArgb(233, 230, 207);
                    }
                    else
                    {
                        SelectedUncheckedGradientLight = Color.FromArgb(217, 217, 167);
                        SelectedUncheckedGradientDark = Color.FromArgb(241, 240, 227);
                    }
                }

                else if (WinColor.R == 178 && WinColor.G == 180 && WinColor.B == 191) // Silver menu colors
                {
                    isWindows8 = true;
                    if (this.Office11Style)
                    {
                        SelectedUncheckedGradientLight = Color.FromArgb(244, 244, 238);
                        SelectedUncheckedGradientDark = Color.FromArgb(224, 225, 235);
                    }
                    else
                    {
                        SelectedUncheckedGradientLight = Color.FromArgb(215, 215, 229);
                        SelectedUncheckedGradientDark = Color.FromArgb(242, 242, 247);
                    }
                }

                BRARORA.CloseThemeData(ref p_OfficeTheme);
                p_OfficeTheme = IntPtr.Zero;
                return;
            }
            if (Office11Style)
            {
                p_OfficeTheme = BRARORA.OpenThemeData(IntPtr.Zero, className);
                nTextColor = BRARORA.GetThemeSysColor(p_OfficeTheme, 13);
                WinColor = System.Drawing.ColorTranslator.FromOle(nTextColor);
                if (WinColor.R == 49 && WinColor.G == 106 && WinColor.B == 197)
                {
                    SelectOutlineColor = Color.FromArgb(0, 45, 150);
                    SelectedColor = Color.FromArgb(223, 237, 255);
                    SelectedGradientLightColor = Color.FromArgb(123, 164, 224);
                    SelectedGradientDarkColor = Color.FromArgb(59, 97, 156);
                    PressedColorOutlineColor = Color.FromArgb(117, 166, 241);
                    SelectedCheckedGradientLight = Color.FromArgb(0, 53, 145);
                    SelectedCheckedGradientDark = Color.FromArgb(246, 246, 246);
                    LightSelectedGradientLight = Color.FromArgb(227, 239, 255);
                    LightSelectedGradientDark = Color.FromArgb(135, 173, 228);
                    JanusBlue = Color.FromArgb(203, 221, 246);
                    MainMenuGradientColor = Color.FromArgb(121, 161, 220);
                    ButtonSeparatorColor = Color.FromArgb(169, 199, 240);
                    CommandBarGripperDarkColor = Color.FromArgb(39, 65, 118);
                    CommandBarTextColor = Color.FromArgb(106, 140, 203);
                    DisabledTextColor = Color.FromArgb(166, 195, 246);
                    GripperDownColor = Color.FromArgb(196, 218, 250);
                    BarGripperDarkColor = Color.FromArgb(127, 157, 185);
                    GripperUpColor = Color.FromArgb(234, 242, 253);
                    CheckedTextColor = Color.FromArgb(0, 0, 128);
                    ToolStripBorderColor = Color.FromArgb(196, 218, 250);
                }
                else if (WinColor.R == 147 && WinColor.G == 160 && WinColor.B == 112) // Olive menu colors
                {
                    isWindows8block = true;
                    SelectOutlineColor = Color.FromArgb(96, 128, 88);
                    SelectedColor = Color.FromArgb(244, 247, 222);

                    SelectedGradientLightColor = Color.FromArgb(181, 196, 143);
                    SelectedGradientDarkColor = Color.FromArgb(96, 128, 88);
                    PressedColorOutlineColor = Color.FromArgb(176, 194, 140);

                    SelectedCheckedGradientLight = Color.FromArgb(96, 119, 107);
                    SelectedCheckedGradientDark = Color.FromArgb(244, 244, 238);
                    LightSelectedGradientLight = Color.FromArgb(255, 255, 237);
                    LightSelectedGradientDark = Color.FromArgb(184, 199, 146);
                    JanusBlue = Color.FromArgb(230, 230, 209);
                    MainMenuGradientColor = Color.FromArgb(164, 180, 120);
                    ButtonSeparatorColor = Color.FromArgb(197, 212, 159);
                    CommandBarGripperDarkColor = Color.FromArgb(81, 94, 51);
                    CommandBarTextColor = Color.FromArgb(96, 128, 88);
                    DisabledTextColor = Color.FromArgb(210, 223, 174);
                    GripperDownColor = Color.FromArgb(242, 241, 228);
                    BarGripperDarkColor = Color.FromArgb(164, 185, 127);
                    GripperUpColor = Color.FromArgb(240, 240, 248);
                    GripperUpColor = Color.FromArgb(242, 241, 228);
                    CheckedTextColor = Color.FromArgb(96, 128, 88);
                    ToolStripBorderColor = Color.FromArgb(230, 229, 198);
                }
                else if (WinColor.R == 178 && WinColor.G == 180 && WinColor.B == 191) // Silver menu colors
                {
                    SelectOutlineColor = Color.FromArgb(124, 124, 148);
                    SelectedColor = Color.FromArgb(245, 246, 252);
                    SelectedGradientLightColor = Color.FromArgb(147, 145, 176);
                    SelectedGradientDarkColor = Color.FromArgb(124, 124, 148);
                    PressedColorOutlineColor = Color.FromArgb(179, 178, 200);

                    SelectedCheckedGradientLight = Color.FromArgb(118, 116, 146);
                    SelectedCheckedGradientDark = Color.FromArgb(253, 250, 255);
                    LightSelectedGradientLight = Color.FromArgb(249, 249, 255);
                    LightSelectedGradientDark = Color.FromArgb(159, 157, 185);
                    JanusBlue = Color.FromArgb(215, 215, 226);
                    MainMenuGradientColor = Color.FromArgb(128, 126, 158);
                    ButtonSeparatorColor = Color.FromArgb(192, 192, 211);
                    CommandBarGripperDarkColor = Color.FromArgb(84, 84, 117);
                    CommandBarTextColor = Color.FromArgb(106, 109, 143);
                    DisabledTextColor = Color.FromArgb(218, 218, 231);
                    GripperDownColor = Color.FromArgb(243, 243, 247);
                    BarGripperDarkColor = Color.FromArgb(165, 172, 178);
                    GripperUpColor = Color.FromArgb(240, 240, 248);
                    CheckedTextColor = Color.FromArgb(75, 75, 111);
                    ToolStripBorderColor = Color.FromArgb(229, 229, 238);
                }

                PressedGradientLightColor = Color.FromArgb(255, 213, 140);
                PressedGradientDarkColor = Color.FromArgb(255, 173, 86);
                PressedCheckedGradientLight = Color.FromArgb(255, 244, 204);
                PressedCheckedGradientDark = Color.FromArgb(255, 208, 145);
                PressedUncheckedGradientLight = Color.FromArgb(254, 138, 72);
                PressedUncheckedGradientDark = Color.FromArgb(255, 203, 135);
                GripperHighlightColor = Color.FromArgb(255, 198, 60);
                BarGripperLightColor = Color.FromArgb(230, 139, 44);
                InnerGripperLineColor = Color.FromArgb(255, 238, 194);
                PressedColor = Color.FromArgb(255, 192, 111);
                PressedOutlineColor = Color.FromArgb(254, 128, 62);
                TrackBarArrowColor = Color.FromArgb(255, 245, 220);
            }
            else
            {
                p_OfficeTheme = BRARORA.OpenThemeData(IntPtr.Zero, className);

                IntPtr hMenuTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.CURRENT_WINDOW_MENU);
                int colorDark = 0;
                BRARORA.GetThemeColor(hMenuTheme, 1, 1, 3801, ref colorDark);
                MainMenuBarColor = System.Drawing.ColorTranslator.FromOle(colorDark);
                hMenuTheme = BRARORA.CloseThemeData(ref hMenuTheme);
            }


        }

        #endregion

        #region Implementation

        /// <summary>
        /// Gets the default disabled text color of the current visual style.
        /// </summary>
        public static Color DefaultDisabledTextColor
        {
            get
            {
                IntPtr hOfficeTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.CURRENT_MENU);
                int nTextColor = BRARORA.GetThemeSysColor(hOfficeTheme, 13);

                Color WinColor = System.Drawing.ColorTranslator.FromOle(nTextColor);
                Color color = Color.Empty;
                if (WinColor.R == 49 && WinColor.G == 106 && WinColor.B == 197)
                {
                    color = Color.FromArgb(166, 195, 246);
                }
                else if (WinColor.R == 147 && WinColor.G == 160 && WinColor.B == 112) // Olive menu colors
                {

                    color = Color.FromArgb(210, 223, 174);
                }

                else if (WinColor.R == 178 && WinColor.G == 180 && WinColor.B == 191) // Silver menu colors
                {
                    color = Color.FromArgb(218, 218, 231);
                }

                BRARORA.CloseThemeData(ref hOfficeTheme);
                hOfficeTheme = IntPtr.Zero;
                return color;

            }
        }

        /// <summary>
        /// Gets the default command bar text color of the current visual style.
        /// </summary>
        public static Color DefaultCommandBarTextColor
        {
            get
            {
                IntPtr hOfficeTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.CURRENT_MENU);
                int nTextColor = BRARORA.GetThemeSysColor(hOfficeTheme, 13);

                Color WinColor = System.Drawing.ColorTranslator.FromOle(nTextColor);
                Color color = Color.Empty;
                if (WinColor.R == 49 && WinColor.G == 106 && WinColor.B == 197)
                {
                    color = Color.FromArgb(106, 140, 203);
                }
                else if (WinColor.R == 147 && WinColor.G == 160 && WinColor.B == 112) // Olive menu colors
                {
                    color = Color.FromArgb(96, 128, 88);
                }
                else if (WinColor.R == 178 && WinColor.G == 180 && WinColor.B == 191) // Silver menu colors
                {
                    color = Color.FromArgb(106, 109, 143);
                }
                BRARORA.CloseThemeData(ref hOfficeTheme);
                hOfficeTheme = IntPtr.Zero;
                return color;

            }
        }

        /// <summary>
        /// Gets a brush with the checked background color of the current visual style.
        /// </summary>
        public static Brush GetCheckedBackgroundBrush()
        {
            IntPtr hOfficeTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.CURRENT_MENU);
            int nTextColor = BRARORA.GetThemeSysColor(hOfficeTheme, 13);

            Color WinColor = System.Drawing.ColorTranslator.FromOle(nTextColor);
            Color color = Color.Empty;
            if (WinColor.R == 49 && WinColor.G == 106 && WinColor.B == 197)
            {
                color = Color.FromArgb(196, 219, 249);
            }
            else if (WinColor.R == 147 && WinColor.G == 160 && WinColor.B == 112) // Olive menu colors
            {
                color = Color.FromArgb(209, 222, 173);
            }
            else if (WinColor.R == 178 && WinColor.G == 180 && WinColor.B == 191) // Silver menu colors
            {
                color = Color.FromArgb(219, 218, 228);
            }
            BRARORA.CloseThemeData(ref hOfficeTheme);
            hOfficeTheme = IntPtr.Zero;

            return new SolidBrush(color);
        }

        /// <summary>
        /// Gets the default pressed color of the current visual style.
        /// </summary>
        public static Color GetDefaultPressedColor()
        {
            IntPtr hOfficeTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.CURRENT_MENU);
            int nTextColor = BRARORA.GetThemeSysColor(hOfficeTheme, 13);

            Color WinColor = System.Drawing.ColorTranslator.FromOle(nTextColor);
            Color color = Color.Empty;
            if (WinColor.R == 49 && WinColor.G == 106 && WinColor.B == 197)
            {
                color = Color.FromArgb(42, 102, 201);
            }
            else if (WinColor.R == 147 && WinColor.G == 160 && WinColor.B == 112) // Olive menu colors
            {
                color = Color.FromArgb(116, 134, 94);
            }

            else if (WinColor.R == 178 && WinColor.G == 180 && WinColor.B == 191) // Silver menu colors
            {
                color = Color.FromArgb(122, 121, 153);
            }
            BRARORA.CloseThemeData(ref hOfficeTheme);
            hOfficeTheme = IntPtr.Zero;
            return color;
        }


        /// <summary>
        /// Draws a themed part, optionally through an off-screen bitmap.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> to draw on.</param>
        /// <param name="isChecked">Not used.</param>
        /// <param name="partId">The theme part.</param>
        /// <param name="state">The theme state.</param>
        /// <param name="vertical">Whether to draw into a bitmap first.</param>
        void DrawThemeBackground(Graphics g, Rectangle rect, bool isChecked,
            int partId, int state, bool vertical)
        {
            if (p_OfficeTheme == IntPtr.Zero)
            {
                p_OfficeTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.TAB);
            }
            else if (string.Compare(className, BRARORA.TAB, true) != 0)
            {
                BRARORA.CloseThemeData(ref p_OfficeTheme);
                p_OfficeTheme = IntPtr.Zero;
                p_OfficeTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.TAB);
            }

            if (vertical)
            {
                if (rect.Width > 0 && rect.Height > 0)
                {
                    Bitmap bm = new Bitmap(rect.Width, rect.Height);
                    System.Drawing.Graphics bg = System.Drawing.Graphics.FromImage(bm);
                    IntPtr hdcbg = bg.GetHdc();

                    Rectangle rectbg = new Rectangle(0, 0, rect.Width, rect.Height);
                    BRARORA.RECT rbg = BRARORA.RECT.FromXywh(rectbg);
                    BRARORA.DrawThemeBackground(p_OfficeTheme, hdcbg, partId, state, rbg, rbg);
                    DrawingHelper.Graphics_ReleaseHdc(bg, hdcbg);
                    using (Pen pen = new Pen(bm.GetPixel(rect.Width - 1, 5)))
                    {

                        bg.DrawLine(pen, rect.Width - 1, rect.Height - 1, rect.Width - 1, rect.Height);
                    }

                    g.DrawImageUnscaled(bm, rect);
                    bm.Dispose(); bm = null;
                    bg.Dispose(); bg = null;
                }
            }

            else
            {
                IntPtr hdc = g.GetHdc();
                BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
                BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, partId, state, r, r);
                DrawingHelper.Graphics_ReleaseHdc(g, hdc);
            }
        }


        System.Drawing.Pen SelectedOutlinePen = null;
        /// <summary>
        /// Gets the default visual style color
        /// </summary>
        public System.Drawing.Pen GetSelectedOutlinePen
        {
            get
            {
                if (Office11Style)
                    SelectedOutlinePen = new Pen(MainMenuBarColor);

                if (SelectedOutlinePen == null)

                    SelectedOutlinePen = new Pen(SelectOutlineColor);

                return SelectedOutlinePen;
            }
        }

        /// <summary>
        /// Draws the background specific for a selected MenuStrip item (Application menu).
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> to draw on.</param>
        /// <param name="isChecked">Is the menu item checked?</param>
        /// <param name="isMousePressed">Is the menu item pressed?</param>
        /// <param name="themed">Whether anything is drawn at all.</param>
        /// <param name="select">Whether the blend is applied to the selection gradient.</param>
        /// <param name="draw">Whether the outline is drawn.</param>
        /// <param name="vertical">Whether the gradient runs vertically.</param>
        public void DrawGradientGlyphBackground(Graphics g, Rectangle rect, bool isChecked, bool isMousePressed,
            bool themed, bool select, bool draw, bool vertical)
        {
            System.Drawing.Drawing2D.LinearGradientBrush LGBrush = null;

            if (!themed) return;

            if (rect.Width > 0 && rect.Height > 0)
            {
                System.Drawing.Drawing2D.LinearGradientMode gradmode;

                gradmode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;

                if (!vertical)
                    gradmode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;

                if (isChecked && isMousePressed != false)
                {
                    // pressed and checked
                    LGBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect,
                    PressedUncheckedGradientLight, PressedUncheckedGradientDark, gradmode);
                }
                else if (isChecked)
                {
                    // checked
                    LGBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect,
                    PressedCheckedGradientLight, PressedCheckedGradientDark, gradmode);
                }
                else if (isMousePressed)
                {
                    // pressed

                    LGBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect,
                    PressedGradientLightColor, PressedGradientDarkColor, gradmode);
                }
                else
                {
                    LGBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect,
                    SelectedColor, SelectedGradientLightColor, gradmode);
                    if (select)
                    {
                        System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend(4);
                        blend.Positions = new float[] { 0.0F, 0.53F, 0.53F, 1.0F };
                        if (!isWindows8block)
                            blend.Factors = new float[] { 0F, 0.17F, 0.19F, 1F };
                        else
                            blend.Factors = new float[] { 0F, 0.6F, 0.6F, 1F };
                        LGBrush.Blend = blend;
                    }

                }
                if (LGBrush != null)
                {
                    g.FillRectangle(LGBrush, rect);
                    LGBrush.Dispose();
                    LGBrush = null;
                }
            }



            if (draw)
            {


                DrawingHelper.DrawRectangle(g, GetSelectedOutlinePen, rect);
            }
        }



        /// <summary>
        /// Draws the background specific for a selected MenuStrip item (Application menu).
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> to draw on.</param>
        /// <param name="isChecked">Is the menu item checked?</param>
        /// <param name="isMousePressed">Is the menu item pressed?</param>
        /// <param name="themed">Whether anything is drawn at all.</param>
        /// <param name="draw">Whether the outline is drawn.</param>
        /// <param name="vertical">Whether the gradient runs vertically.</param>
        public void DrawGradientGlyphBackground(Graphics g, Rectangle rect, bool isChecked, bool isMousePressed,
            bool themed, bool draw, bool vertical)
        {
            System.Drawing.Drawing2D.LinearGradientBrush LGBrush = null;

            if (!themed) return;

            if (rect.Width > 0 && rect.Height > 0)
            {
                System.Drawing.Drawing2D.LinearGradientMode gradmode;

                gradmode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;

                if (!vertical)
                    gradmode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;

                if (isChecked && isMousePressed != false)
                {
                    // pressed and checked
                    LGBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect,
                    PressedUncheckedGradientLight, PressedUncheckedGradientDark, gradmode);
                }
                else if (isChecked)
                {
                    // checked
                    LGBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect,
                    PressedCheckedGradientLight, PressedCheckedGradientDark, gradmode);
                }
                else if (isMousePressed)
                {
                    // pressed

                    LGBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect,
                    PressedGradientLightColor, PressedGradientDarkColor, gradmode);
                }
                else
                {
                    LGBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect,
                    SelectedColor, SelectedGradientLightColor, gradmode);
                }
                if (LGBrush != null)
                {
                    g.FillRectangle(LGBrush, rect);
                    LGBrush.Dispose();
                    LGBrush = null;
                }
            }



            if (draw)
            {


                DrawingHelper.DrawRectangle(g, GetSelectedOutlinePen, rect);
            }
        }



        /// <summary>
        /// Draws a divider bar
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> surrounding the divider.</param>
        /// <param name="vertical">Is the bar oriented vertically?</param>
        public static void DrawSplitBar(Graphics g, Rectangle rect, bool vertical)
        {
            IntPtr hMenuTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.VSMENU);
            if (hMenuTheme == IntPtr.Zero) return;

            IntPtr hdc = g.GetHdc();
            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            if (vertical)
            {
                BRARORA.DrawThemeBackground(hMenuTheme, hdc, 1, 1, r, r);
            }
            else
            {
                BRARORA.DrawThemeBackground(hMenuTheme, hdc, 2, 1, r, r);
            }
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);

            BRARORA.CloseThemeData(ref hMenuTheme);
            hMenuTheme = IntPtr.Zero;
        }

        /// <summary>
        /// Draws a separator with the current theme.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> surrounding the separator.</param>
        /// <param name="vertical">Is the separator oriented vertically?</param>
        public void DrawSeparator(Graphics g, Rectangle rect, bool vertical)
        {
            if (p_OfficeTheme == IntPtr.Zero) return;

            IntPtr hdc = g.GetHdc();
            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            if (vertical)
            {
                BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, 5, 1, r, r);
            }
            else
            {
                BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, 6, 1, r, r);
            }
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
        }

        /// <summary>
        /// Draws a button with the current theme, and its drop-down part when one is given.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> of the button.</param>
        /// <param name="state">The theme state.</param>
        /// <param name="splitPressed">Draws a pressed button as hot.</param>
        /// <param name="dropDownRect">The drop-down part, or an empty rectangle.</param>
        public void DrawButtonBackground(Graphics g, Rectangle rect, int state, bool splitPressed, Rectangle dropDownRect)
        {
            if (p_OfficeTheme == IntPtr.Zero) return;

            IntPtr hdc = g.GetHdc();
            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            if (state == 3 && splitPressed != false)
            {
                BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, 1, 2, r, r);
            }
            else
            {
                BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, 1, state, r, r);
            }
            if (!dropDownRect.IsEmpty)
            {
                r = BRARORA.RECT.FromXywh(dropDownRect);
                BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, 1, state, r, r);
            }
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
        }

        /// <summary>
        /// Draws the themed background of the parent window.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> to draw on.</param>
        /// <param name="hwnd">The handle of the child window.</param>
        public static void DrawParentBackground(Graphics g, Rectangle rect, IntPtr hwnd)
        {
            IntPtr hdc = g.GetHdc();
            BRARORA.RECT r = BRARORA.FromRectangle(rect);
            BRARORA.DrawThemeParentBackground(hwnd, hdc, ref r);
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
        }

        /// <summary>
        /// Draws a themed frame around a rectangle, leaving out the text area.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The bounds of the frame.</param>
        /// <param name="textRect">The area of the caption.</param>
        /// <param name="frameStyle">The frame style.</param>
        /// <param name="textAlignment">The alignment of the caption.</param>
        public void DrawFrame(Graphics g, Rectangle rect, Rectangle textRect, FrameStyle frameStyle, TextAlignment textAlignment)
        {
            rect.Y += 6;
            rect.Height -= 6;
            IntPtr hdc = g.GetHdc();
            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            if (frameStyle == FrameStyle.Top)
            {
                rect.Inflate(-2, 0);
                Rectangle lineRect;
                BRARORA.RECT clip;
                if (textAlignment != TextAlignment.Near)
                {
                    lineRect = new Rectangle(rect.X, rect.Y, textRect.X, 1);
                    clip = BRARORA.RECT.FromXywh(lineRect);
                    BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, 4, 1, r, clip);
                }
                if (textAlignment != TextAlignment.Far)
                {
                    lineRect = new Rectangle(textRect.Right, rect.Y, rect.Right - 1, 1);
                    clip = BRARORA.RECT.FromXywh(lineRect);
                    BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, 4, 1, r, clip);
                }
            }
            else
            {
                Rectangle clipRect = new Rectangle(rect.X, rect.Y, textRect.X, rect.Height);
                BRARORA.RECT clip = BRARORA.RECT.FromXywh(clipRect);
                BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, 4, 1, r, clip);
                clipRect = new Rectangle(textRect.Right, rect.Y, rect.Width, rect.Height);
                clip = BRARORA.RECT.FromXywh(clipRect);
                BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, 4, 1, r, clip);
                clipRect = new Rectangle(rect.X, textRect.Bottom, rect.Width, rect.Height);
                clip = BRARORA.RECT.FromXywh(clipRect);
                BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, 4, 1, r, clip);
            }
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
        }


        /// <summary>
        /// Draws a pivot gripper
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> surrounding the pivot.</param>
        /// <param name="themed">Whether to use the colors of the current visual style.</param>
        public static void DrawPivotGripper(Graphics g, Rectangle rect, bool themed)
        {
            Color WindowColor = Color.Empty;
            Color BorderColor = Color.Empty;

            Brush brush = null;

            if (themed)
            {
                IntPtr hMenuTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.CURRENT_MENU);
                int nColor = BRARORA.GetThemeSysColor(hMenuTheme, 13);
                Color WinColor = ColorTranslator.FromOle(nColor);
                if (WinColor.R == 49 && WinColor.G == 106 && WinColor.B == 197)
                {
                    WindowColor = Color.FromArgb(221, 236, 254);
                    BorderColor = Color.FromArgb(185, 208, 241);
                }
                else if (WinColor.R == 147 && WinColor.G == 160 && WinColor.B == 112) // Olive menu colors
                {
                    WindowColor = Color.FromArgb(230, 234, 208);
                    BorderColor = Color.FromArgb(217, 227, 187);
                }
                else if (WinColor.R == 178 && WinColor.G == 180 && WinColor.B == 191) // Silver menu colors
                {
                    WindowColor = Color.FromArgb(227, 227, 236);
                    BorderColor = Color.FromArgb(212, 213, 229);
                }
                BRARORA.CloseThemeData(ref hMenuTheme);
                brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, WindowColor, BorderColor, 90F);
            }
            else
            {
                int nTextColor = 0;
                IntPtr hOfficeTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.VSOFFICE);

                BRARORA.GetThemeColor(hOfficeTheme, 5, 1, 3802, ref nTextColor);
                WindowColor = ColorTranslator.FromOle(nTextColor);
                BRARORA.CloseThemeData(ref hOfficeTheme);

                brush = new SolidBrush(DrawingHelper.BlendColors(SystemColors.Window, WindowColor,
                             0.05f));
            }


            if (brush != null)
            {
                g.FillRectangle(brush, rect);
                brush.Dispose();
                brush = null;
            }
        }

        /// <summary>
        /// Draws a TeaBar sideWallBack
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> surrounding the pivot.</param>
        /// <param name="themed">Whether to use the colors of the current visual style.</param>
        public static void DrawSideWallBackground(Graphics g, Rectangle rect, bool themed)
        {
            Color WindowColor = System.Drawing.Color.Empty;
            Color BorderColor = System.Drawing.Color.Empty;

            int nTextColor = 0;
            if (themed)
            {
                IntPtr hMenuTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.CURRENT_MENU);
                int nColor = BRARORA.GetThemeSysColor(hMenuTheme, 13);
                Color WinColor = ColorTranslator.FromOle(nColor);
                if (WinColor.R == 49 && WinColor.G == 106 && WinColor.B == 197)
                {
                    WindowColor = Color.FromArgb(221, 236, 254);
                    BorderColor = Color.FromArgb(74, 122, 201);
                }
                else if (WinColor.R == 147 && WinColor.G == 160 && WinColor.B == 112) // Olive menu colors
                {
                    WindowColor = Color.FromArgb(243, 242, 231);
                    BorderColor = Color.FromArgb(159, 171, 128);
                }
                else if (WinColor.R == 178 && WinColor.G == 180 && WinColor.B == 191) // Silver menu colors
                {
                    WindowColor = Color.FromArgb(238, 238, 244);
                    BorderColor = Color.FromArgb(162, 162, 181);
                }
                BRARORA.CloseThemeData(ref hMenuTheme);
            }
            else
            {
                IntPtr hOfficeTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.VSOFFICE);
                BRARORA.GetThemeColor(hOfficeTheme, 1, 1, 3810, ref nTextColor);
                WindowColor = ColorTranslator.FromOle(nTextColor);
                BRARORA.GetThemeColor(hOfficeTheme, 1, 1, 3811, ref nTextColor);
                BorderColor = ColorTranslator.FromOle(nTextColor);
                BRARORA.CloseThemeData(ref hOfficeTheme);
            }

            Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, WindowColor, BorderColor,
                90F);
            g.FillRectangle(brush, rect);
            brush.Dispose();
            brush = null;
        }


        public SolidBrush GetMenuTextBrush(bool isEnabled)
        {
            int textColor = 0;

            if (isEnabled)
            {
                BRARORA.GetThemeColor(p_OfficeTheme, 4, 1, 3803, ref textColor);
                return new SolidBrush(ColorTranslator.FromOle(textColor));
            }
            return new SolidBrush(SystemColors.GrayText);
        }

        public Color GetRebarButtonTextColor(bool isEnabled, bool isSelected)
        {
            if (isSelected) return CommandBarTextColor;

            int textColor = 0;

            if (isEnabled)
            {
                BRARORA.GetThemeColor(p_OfficeTheme, 4, 1, 3822, ref textColor);
            }
            else
                BRARORA.GetThemeColor(p_OfficeTheme, 4, 2, 3822, ref textColor);
            return ColorTranslator.FromOle(textColor);
        }

        /// <summary>
        /// Draw the light pressed background.
        /// </summary>
        /// <param name="g">The Graphics object to draw on.</param>
        /// <param name="r">The rectangle to draw into.</param>
        public void DrawLightPressedBackground(Graphics g, Rectangle r)
        {
            Brush brush = new SolidBrush(SelectedCheckedGradientDark);
            if (brush != null)
            {
                g.FillRectangle(brush, r);
                brush.Dispose();
                brush = null;
            }
        }

        /// <summary>
        /// Gets the linear gradient brush for light selected background.
        /// </summary>
        /// <param name="r">The rectangle that will be painted.</param>
        /// <returns>A LinearGradientBrush for use in painting.</returns>
        public Brush GetLightSelectedBrush(System.Drawing.Rectangle r)
        {
            System.Drawing.Drawing2D.LinearGradientBrush b =
                new System.Drawing.Drawing2D.LinearGradientBrush(r, LightSelectedGradientLight,
                LightSelectedGradientDark,
                System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
            System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend(5);

            float softShoulder = (float)12 / r.Width;
            float hardShoulder = (float)24 / r.Width;
            if (hardShoulder > 1)
                hardShoulder = 1;

            blend.Positions = new float[]{0F, softShoulder, softShoulder, hardShoulder, 1F};
            if (!isWindows8block)
                blend.Factors = new float[] { 0F, 0.2F, 0.21F, 1F, 1F };
            else
                blend.Factors = new float[] { 0F, 0.7F, 0.71F, 1F, 1F };

            b.Blend = blend;

            return b;
        }

        /// <summary>
        /// Gets the linear gradient brush for light pressed background.
        /// </summary>
        /// <param name="r">The rectangle that will be painted.</param>
        /// <returns>A LinearGradientBrush for use in painting.</returns>
        public Brush GetLightPressedBrush(System.Drawing.Rectangle r)
        {
            r.Width -= 1;
            System.Drawing.Drawing2D.LinearGradientBrush b =
                new System.Drawing.Drawing2D.LinearGradientBrush(r, JanusBlue,
                MainMenuGradientColor,
                System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
            System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend(5);

            float softShoulder = (float)13 / r.Width;
            float hardShoulder = (float)25 / r.Width;
            if (hardShoulder > 1)
                hardShoulder = 1;

            blend.Positions = new float[]{0F, softShoulder, softShoulder, hardShoulder, 1F};
            if (!isWindows8block)
                blend.Factors = new float[] { 0F, 0.5F, 0.51F, 1F, 1F };
            else
                blend.Factors = new float[] { 0F, 0.7F, 0.71F, 1F, 1F };

            b.Blend = blend;

            return b;
        }

        public void DrawLightSelectedBackground(Graphics g, Rectangle r)
        {
            if (r.Width > 0 && r.Height > 0)
            {
                System.Drawing.Drawing2D.LinearGradientBrush LGBrush =
                    new System.Drawing.Drawing2D.LinearGradientBrush(r, LightSelectedGradientLight,
                    LightSelectedGradientDark, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

                if (LGBrush != null)
                {
                    g.FillRectangle(LGBrush, r);
                    LGBrush.Dispose();
                    LGBrush = null;
                }
            }
        }

        public Brush GetMenuBrush(bool isMenuBar, bool isSelected, bool isPressed)
        {
            if (!isMenuBar)
            {
                if (isPressed || isSelected)
                {
                    return new SolidBrush(SelectedCheckedGradientDark);
                }
            }

            Brush brush = null;
            if (isSelected)
            {
                if (isPressed)
                {
                    brush = new SolidBrush(PressedOutlineColor);
                }
                else
                {
                    brush = new SolidBrush(PressedColor);
                }
            }
            else if (isPressed)
                brush = new SolidBrush(InnerGripperLineColor);

            return brush;
        }

        public void DrawDisabledButtonBorder(Graphics g, Rectangle r, CommandItem pt)
        {
            r.Inflate(2, 2);
            Pen pen = null;
            if (((ControlItem)pt).b())
            {
                Brush brush = this.GetMenuBrush(((ControlItem)pt).b(), true, pt.c());
                if (brush != null)
                {
                    g.FillRectangle(brush, r);
                    brush.Dispose();
                    brush = null;
                }
                pen = new Pen(CheckedTextColor);
            }
            else
            {
                pen = new Pen(DrawingHelper.BlendColors(SystemColors.ControlDark, SystemColors.Window, 0.9f));
            }

            DrawingHelper.DrawRectangle(g, pen, r);
            pen.Dispose();
            pen = null;
        }

        public void DrawPressedButtonBorder(Graphics g, ControlItem pt)
        {
            Rectangle r = pt.Bounds;
            r.Inflate(-1, -1);
            Brush brush = this.GetMenuBrush(true, pt.d(), pt.c());
            if (brush == null)
                brush = new SolidBrush(ButtonSeparatorColor);

            if (brush != null)
            {
                g.FillRectangle(brush, r);
                brush.Dispose();
                brush = null;
            }

            if (pt.d() || pt.c())
                r =
                    DrawingHelper.DrawRectangle(
                        g,
                        this.GetSelectedOutlinePen,
                        r);

            int centerX = r.Left + (r.Width - r.Width/2)/2;
            Brush dotBrush = new SolidBrush(CommandBarGripperDarkColor);
            Brush dotBrush2 = SystemBrushes.Window;

            for (int i = r.Width/2; i >= 4; i -= 4)
            {
                System.Drawing.Rectangle rr = new System.Drawing.Rectangle(centerX, r.Top + 2, 2, 2);
                g.FillRectangle(dotBrush, rr);
                rr.Offset(1, 1);
                g.FillRectangle(dotBrush2, rr);
                centerX += 4;
            }
            dotBrush.Dispose(); dotBrush = null;
        }

        /// <summary>
        /// Draws the background of the main menu bar.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        public void DrawMainMenu(Graphics g, Rectangle rect)
        {
            if (!Office11Style)
            {
                if (rect.Width > 0 && rect.Height > 0)
                {
                    System.Drawing.Drawing2D.LinearGradientBrush LGBrush =
                        new System.Drawing.Drawing2D.LinearGradientBrush(rect, SelectedUncheckedGradientDark,
                        SelectedUncheckedGradientLight, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    g.FillRectangle(LGBrush, rect);
                    LGBrush.Dispose();
                }
                return;
            }

            g.FillRectangle(SystemBrushes.Control, rect);

            System.Drawing.Color borderColor;
            if (!isWindows8)
                borderColor = System.Drawing.Color.FromArgb(149, 147, 133);
            else
                borderColor = System.Drawing.Color.FromArgb(138, 139, 143);

            Pen pen = new Pen(borderColor);
            g.DrawLine(pen, rect.X, rect.Y, rect.Right, rect.Y);
            pen.Dispose(); pen = null;

            if (!isWindows8)
                borderColor = System.Drawing.Color.FromArgb(192, 193, 188);
            else
                borderColor = System.Drawing.Color.FromArgb(181, 182, 186);
            pen = new Pen(borderColor);
            g.DrawLine(pen, rect.X, rect.Y + 1, rect.Right, rect.Y + 1);
            pen.Dispose(); pen = null;

            if (!isWindows8)
                borderColor = System.Drawing.Color.FromArgb(216, 215, 205);
            else
                borderColor = System.Drawing.Color.FromArgb(203, 204, 208);
            pen = new Pen(borderColor);
            g.DrawLine(pen, rect.X, rect.Y + 2, rect.Right, rect.Y + 2);
            pen.Dispose(); pen = null;

            if (!isWindows8)
                borderColor = System.Drawing.Color.FromArgb(232, 229, 212);
            else
                borderColor = System.Drawing.Color.FromArgb(219, 220, 225);
            pen = new Pen(borderColor);
            g.DrawLine(pen, rect.X, rect.Y + 3, rect.Right, rect.Y + 3);
            pen.Dispose(); pen = null;

            if (!isWindows8)
                borderColor = System.Drawing.Color.FromArgb(238, 235, 217);
            else
                borderColor = System.Drawing.Color.FromArgb(224, 225, 230);
            pen = new Pen(borderColor);
            g.DrawLine(pen, rect.X, rect.Y + 4, rect.Right, rect.Y + 4);
            pen.Dispose(); pen = null;

            if (!isWindows8)
                borderColor = System.Drawing.Color.FromArgb(234, 230, 211);
            else
                borderColor = System.Drawing.Color.FromArgb(216, 217, 223);
            pen = new Pen(borderColor);
            g.DrawLine(pen, rect.X, rect.Bottom - 6, rect.Right, rect.Bottom - 6);
            pen.Dispose(); pen = null;

            if (!isWindows8)
                borderColor = System.Drawing.Color.FromArgb(231, 228, 209);
            else
                borderColor = System.Drawing.Color.FromArgb(212, 213, 219);
            pen = new Pen(borderColor);
            g.DrawLine(pen, rect.X, rect.Bottom - 5, rect.Right, rect.Bottom - 5);
            pen.Dispose(); pen = null;

            if (!isWindows8)
                borderColor = System.Drawing.Color.FromArgb(227, 225, 205);
            else
                borderColor = System.Drawing.Color.FromArgb(206, 207, 213);
            pen = new Pen(borderColor);
            g.DrawLine(pen, rect.X, rect.Bottom - 4, rect.Right, rect.Bottom - 4);
            pen.Dispose(); pen = null;

            if (!isWindows8)
                borderColor = System.Drawing.Color.FromArgb(221, 219, 199);
            else
                borderColor = System.Drawing.Color.FromArgb(211, 211, 216);
            pen = new Pen(borderColor);
            g.DrawLine(pen, rect.X, rect.Bottom - 3, rect.Right, rect.Bottom - 3);
            pen.Dispose(); pen = null;

            if (!isWindows8)
                borderColor = System.Drawing.Color.FromArgb(217, 214, 192);
            else
                borderColor = System.Drawing.Color.FromArgb(200, 201, 208);
            pen = new Pen(borderColor);
            g.DrawLine(pen, rect.X, rect.Bottom - 2, rect.Right, rect.Bottom - 2);
            pen.Dispose(); pen = null;

            if (!isWindows8)
                borderColor = System.Drawing.Color.FromArgb(223, 220, 202);
            else
                borderColor = System.Drawing.Color.FromArgb(209, 210, 215);
            pen = new Pen(borderColor);
            g.DrawLine(pen, rect.X, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
            pen.Dispose(); pen = null;
        }

        /// <summary>
        /// Draws the background for the dock area background.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> where dock area is.</param>
        /// <param name="gradientRect">One of the edges of the dock area. Used to draw gradient in the dock area.</param>
        /// <param name="hasSideStrip"></param>
        /// <param name="dock"></param>
        public void DrawDockAreaBackground(Graphics g, Rectangle rect, Rectangle gradientRect,
            bool hasSideStrip, DockStyle dock)
        {
            if (rect.Width == 0 || rect.Height == 0)
                return;
            System.Drawing.Drawing2D.LinearGradientBrush b = null;
            System.Drawing.Drawing2D.Blend blend = null;
            Pen pen = null;

            if (!Office11Style)
            {
                SolidBrush brush = null;
                switch (dock)
                {
                    case DockStyle.Top:
                    case DockStyle.Bottom:
                        brush = new SolidBrush(SelectedUncheckedGradientDark);
                        g.FillRectangle(brush, rect);
                        gradientRect.Width = 700;
                        b =
                            new System.Drawing.Drawing2D.LinearGradientBrush(gradientRect,
                            SelectedUncheckedGradientLight, SelectedUncheckedGradientDark,
                            System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                        g.FillRectangle(b, gradientRect);
                        break;
                    case DockStyle.Left:
                        brush = new SolidBrush(SelectedUncheckedGradientLight);
                        g.FillRectangle(brush, rect);
                        break;
                    case DockStyle.Right:
                        brush = new SolidBrush(SelectedUncheckedGradientDark);
                        g.FillRectangle(brush, rect);
                        break;
                }
                if (brush != null)
                {
                    brush.Dispose();
                    brush = null;
                }
            }
            else
            {
                gradientRect.Height = rect.Height;
                gradientRect.Y = rect.Y;

                if (isWindows8)
                {
                    b = new System.Drawing.Drawing2D.LinearGradientBrush(gradientRect,
                                 SelectedUncheckedGradientLight, SelectedUncheckedGradientDark,
                                 System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                    g.FillRectangle(b, rect);
                }
                else
                {
                    b =
                        new System.Drawing.Drawing2D.LinearGradientBrush(gradientRect, SelectedUncheckedGradientLight,
                        SelectedUncheckedGradientDark,
                        System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
                    blend = new System.Drawing.Drawing2D.Blend(4);
                    blend.Positions = new float[]{0F, 0.33F, 0.66F, 1F};
                    blend.Factors = new float[]{0F, 0.5F, 0.75F, 1F};

                    b.Blend = blend;
                    g.FillRectangle(b, rect);
                    b.Dispose();
                    b = null;

                    if (hasSideStrip)
                    {
                        if (dock == DockStyle.Top)
                            rect.Y = rect.Bottom - 3;

                        pen = new Pen(Color.FromArgb(233, 232, 221));
                        g.DrawLine(pen, rect.X, rect.Y, rect.Right - 1, rect.Y);
                        pen.Dispose();
                        pen = null;
                        rect.Y += 1;
                        pen = new Pen(Color.FromArgb(224, 223, 208));
                        g.DrawLine(pen, rect.X, rect.Y, rect.Right - 1, rect.Y);
                        pen.Dispose();
                        pen = null;
                        rect.Y += 1;
                        pen = new Pen(Color.FromArgb(205, 202, 187));
                        g.DrawLine(pen, rect.X, rect.Y, rect.Right - 1, rect.Y);
                        pen.Dispose();
                        pen = null;
                    }
                    else
                    {
                        if (dock == DockStyle.Left)
                            rect.X = rect.Right - 3;

                        pen = new Pen(Color.FromArgb(233, 232, 221));
                        g.DrawLine(pen, rect.X, rect.Y, rect.X, rect.Bottom - 1);
                        pen.Dispose();
                        pen = null;
                        rect.X += 1;
                        pen = new Pen(Color.FromArgb(224, 223, 208));
                        g.DrawLine(pen, rect.X, rect.Y, rect.X, rect.Bottom - 1);
                        pen.Dispose();
                        pen = null;
                        rect.X += 1;
                        pen = new Pen(Color.FromArgb(205, 202, 187));
                        g.DrawLine(pen, rect.X, rect.Y, rect.X, rect.Bottom - 1);
                        pen.Dispose();
                        pen = null;
                    }
                }
            }
            if (b != null)
            {
                b.Dispose(); b = null;
            }
        }


        /// <summary>
        /// Draws the checkmark of a menu item.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object to draw on.</param>
        /// <param name="rect">The <see cref="Rectangle"/> to draw on.</param>
        /// <param name="state"></param>
        public static void DrawCheckMark(Graphics g, Rectangle rect, int state)
        {
            IntPtr hTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.MENU);
            if (hTheme == IntPtr.Zero)
                return;

            IntPtr hdc = g.GetHdc();

            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            BRARORA.DrawThemeBackground(hTheme, hdc, 1, state, r, r);

            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
            BRARORA.CloseThemeData(ref hTheme);
            hTheme = IntPtr.Zero;
        }


        /// <summary>
        /// Draws a bar gripper
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">Not used.</param>
        /// <param name="barRect">The track of the bar.</param>
        /// <param name="gripperContentRect">The gripper.</param>
        public void DrawBarGripper(Graphics g,
            Rectangle rect,
            Rectangle barRect,
            Rectangle gripperContentRect,
            Orientation orientation,
            TickStyle tickStyle, bool enabled, bool down, bool select, bool focused)
        {
            IntPtr hTrackBarTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.CURRENT_TRACKBAR);
            if (hTrackBarTheme == IntPtr.Zero) return;
            int state = 1;
            if (!enabled)
                state = 5;
            else if (select && down != false)
                state = 3;
            else if (down || select)
                state = 2;
            else if (focused)
                state = 4;
            IntPtr hdc = g.GetHdc();
            BRARORA.RECT r;
            if (orientation == Orientation.Horizontal)
            {
                r = BRARORA.RECT.FromXywh(barRect);
                BRARORA.DrawThemeBackground(hTrackBarTheme, hdc, 1, 1, r, r);

                r = BRARORA.RECT.FromXywh(gripperContentRect);
                switch (tickStyle)
                {
                    case TickStyle.None:
                    case TickStyle.BottomRight:
                        BRARORA.DrawThemeBackground(hTrackBarTheme, hdc, 4, state, r, r);
                        break;
                    case TickStyle.TopLeft:
                        BRARORA.DrawThemeBackground(hTrackBarTheme, hdc, 5, state, r, r);
                        break;
                    case TickStyle.Both:
                        BRARORA.DrawThemeBackground(hTrackBarTheme, hdc, 3, state, r, r);
                        break;
                }
            }
            else
            {
                r = BRARORA.RECT.FromXywh(barRect);
                BRARORA.DrawThemeBackground(hTrackBarTheme, hdc, 2, 1, r, r);

                r = BRARORA.RECT.FromXywh(gripperContentRect);
                switch (tickStyle)
                {
                    case TickStyle.None:
                    case TickStyle.BottomRight:
                        BRARORA.DrawThemeBackground(hTrackBarTheme, hdc, 8, state, r, r);
                        break;
                    case TickStyle.TopLeft:
                        BRARORA.DrawThemeBackground(hTrackBarTheme, hdc, 7, state, r, r);
                        break;
                    case TickStyle.Both:
                        BRARORA.DrawThemeBackground(hTrackBarTheme, hdc, 6, state, r, r);
                        break;
                }
            }
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
            BRARORA.CloseThemeData(ref hTrackBarTheme);
            hTrackBarTheme = IntPtr.Zero;
        }

        public void DrawProgressGripper(Graphics g, Rectangle rect, int percentDone)
        {
            if (percentDone < 0)
                return;

            IntPtr hProgressBarTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.PROGRESS);
            if (hProgressBarTheme == IntPtr.Zero)
                return;

            rect.Inflate(-2, -2);
            Rectangle contentRect = rect;
            contentRect.Inflate(-3, -3);
            contentRect.Width += 1;
            contentRect.Width = contentRect.Width * percentDone / 100;

            IntPtr hdc = g.GetHdc();
            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            BRARORA.DrawThemeBackground(hProgressBarTheme, hdc, 1, 1, r, r);
            r = BRARORA.RECT.FromXywh(contentRect);
            BRARORA.DrawThemeBackground(hProgressBarTheme, hdc, 3, 1, r, r);
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
            BRARORA.CloseThemeData(ref hProgressBarTheme);

            hProgressBarTheme = IntPtr.Zero;
        }

        /// <summary>
        /// Draws the shadow that's displayed when a ContextMenu shows.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object to draw with.</param>
        /// <param name="rect">The bounds of the shadow.</param>
        private void DrawClassicContextMenuShadow(Graphics g, Rectangle rect)
        {
            Brush brush = null;
            Brush brush2 = null;
            Brush brush3 = null;

            brush = new SolidBrush(Color.FromArgb(40, 50, 71));
            brush2 = new SolidBrush(Color.FromArgb(249, 249, 251));
            brush3 = new SolidBrush(Color.FromArgb(97, 116, 142));


            Rectangle r = rect;

            // draw top-right corner
            r.Width -= 4;
            Rectangle r2;
            for (int i = 0; i < 3; i++)
            {
                r2 = new Rectangle(r.Right, r.Bottom - 4, 2, 2);
                g.FillRectangle(brush, r2);
                r2.Offset(1, 1);
                g.FillRectangle(brush2, r2);
                r2.Size = new Size(1, 1);
                g.FillRectangle(brush3, r2);
                r.Width -= 4;
            }

            // draw right border
            r.Width = rect.Width - 4;
            r.Height -= 4;
            for (int i = 0; i < 2; i++)
            {
                r2 = new Rectangle(r.Right, r.Bottom - 4, 2, 2);
                g.FillRectangle(brush, r2);
                r2.Offset(1, 1);
                g.FillRectangle(brush2, r2);
                r2.Size = new Size(1, 1);
                g.FillRectangle(brush3, r2);
                r.Width -= 4;
            }

            // draw lower right corner
            r.Width = rect.Width - 4;
            r2 = new Rectangle(r.Right, r.Bottom - 8, 2, 2);
            g.FillRectangle(brush, r2);
            r2.Offset(1, 1);
            g.FillRectangle(brush2, r2);
            r2.Size = new Size(1, 1);
            g.FillRectangle(brush3, r2);

            brush.Dispose(); brush = null;
            brush2.Dispose(); brush2 = null;
            brush3.Dispose(); brush3 = null;
        }

        /// <summary>
        /// Draws the glyph that indicates that Chevron shows that the toolbar can be expanded or collapsed.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object to draw with.</param>
        /// <param name="rect">The <see cref="Rectangle"/> to draw on.</param>
        public void DrawChevron(Graphics g, Rectangle rect)
        {
            if (!Office11Style)
            {
                DrawClassicContextMenuShadow(g, rect);
                return;
            }

            IntPtr hTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.OFFICE_COMMANDBAR);
            if (hTheme == IntPtr.Zero)
                return;

            IntPtr hdc = g.GetHdc();

            rect.Width += 2;
            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            BRARORA.DrawThemeBackground(hTheme, hdc, 3, 1, r, r);

            DrawingHelper.Graphics_ReleaseHdc(g, hdc);

            BRARORA.CloseThemeData(ref hTheme);
            hTheme = IntPtr.Zero;
        }

        /// <summary>
        /// Draws a focus rectangle.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> to draw on.</param>
        public void DrawFocusRectangle(Graphics g, Rectangle rect)
        {

            if (!Office11Style)
            {
                Pen pen = new Pen(System.Drawing.SystemColors.Highlight);

                DrawingHelper.DrawRectangle(g, pen, rect);
                pen.Dispose();
                pen = null;
                return;
            }

            IntPtr hTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.OFFICE_COMMANDBAR);
            if (hTheme == IntPtr.Zero)
                return;

            IntPtr hdc = g.GetHdc();

            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            BRARORA.DrawThemeBackground(hTheme, hdc, 1, 1, r, r);
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);

            BRARORA.CloseThemeData(ref hTheme);
            hTheme = IntPtr.Zero;
        }

        public static void DrawEdge(Graphics g, Rectangle rect, Rectangle splitCoords, ControlItem bandButton)
        {
            IntPtr hMenuBarTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.DragGripBrush);
            if (hMenuBarTheme == IntPtr.Zero) return;
            IntPtr hdc = g.GetHdc();

            BRARORA.RECT r = BRARORA.RECT.FromXywh(splitCoords);
            BRARORA.DrawThemeBackground(hMenuBarTheme, hdc, 2, 1, r, r);

            Rectangle edge = rect;
            edge.Y += splitCoords.Height;
            edge.Height -= splitCoords.Height;
            edge.Width = 3;
            r = BRARORA.RECT.FromXywh(edge);
            BRARORA.DrawThemeBackground(hMenuBarTheme, hdc, 10, 1, r, r);

            edge = rect;
            edge.Y += splitCoords.Height;
            edge.Height -= splitCoords.Height;
            edge.X = rect.Right - 3;
            edge.Width = 3;
            r = BRARORA.RECT.FromXywh(edge);
            BRARORA.DrawThemeBackground(hMenuBarTheme, hdc, 11, 1, r, r);

            edge = rect;
            edge.Y = rect.Bottom - 3;
            edge.Height = 3;
            r = BRARORA.RECT.FromXywh(edge);
            BRARORA.DrawThemeBackground(hMenuBarTheme, hdc, 12, 1, r, r);

            if (bandButton != null)
            {
                Rectangle r2 = bandButton.Bounds;
                int state = DrawingHelper.GetRebarPartState(true, bandButton.c(), bandButton.d());
                r2.Inflate(-2, -2);
                r = BRARORA.RECT.FromXywh(r2);
                BRARORA.DrawThemeBackground(hMenuBarTheme, hdc, 19, state, r, r);
            }

            DrawingHelper.Graphics_ReleaseHdc(g, hdc);

            hMenuBarTheme = BRARORA.CloseThemeData(ref hMenuBarTheme);
        }

        /// <summary>
        /// Draws the background for a TabFlag tab.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object with which to draw.</param>
        /// <param name="rect">The <see cref="Rectangle"/> to draw on.</param>
        /// <param name="flagsStyle">The alignment of the tab.</param>
        /// <param name="partId">The theme part.</param>
        /// <param name="state">The theme state.</param>
        /// <param name="vertical">Whether to draw into a bitmap first.</param>
        public void DrawFlagsTabBackground(Graphics g, Rectangle rect, Janus.Windows.UI.Tab.TabStripAlignment flagsStyle, int partId, int state, bool vertical)
        {
            if (flagsStyle == Janus.Windows.UI.Tab.TabStripAlignment.Top)
            {
                DrawThemeBackground(g, rect, true, partId, state, vertical);
                return;
            }

            if (rect.Height <= 0 || rect.Width <= 0)
                return;

            Image bitmap = null;
            Graphics hdcMem = null;

            if (flagsStyle == Janus.Windows.UI.Tab.TabStripAlignment.Bottom)
            {
                Rectangle myrect = new Rectangle(0, 0, rect.Width, rect.Height);
                bitmap = new Bitmap(rect.Width, rect.Height);
                hdcMem = Graphics.FromImage(bitmap);

                DrawThemeBackground(hdcMem, myrect, false, partId, state, vertical);
                bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
            }


            else if (flagsStyle == Janus.Windows.UI.Tab.TabStripAlignment.Right)
            {
                Rectangle myrect = new Rectangle(0, 0, rect.Height, rect.Width);
                bitmap = new Bitmap(rect.Height, rect.Width);
                hdcMem = Graphics.FromImage(bitmap);

                DrawThemeBackground(hdcMem, myrect, false, partId, state, vertical);
                bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);

            }
            else
            {
                Rectangle myrect = new Rectangle(0, 0, rect.Height, rect.Width);
                bitmap = new Bitmap(rect.Height, rect.Width);
                hdcMem = Graphics.FromImage(bitmap);

                DrawThemeBackground(hdcMem, myrect, false, partId, state, vertical);
                bitmap.RotateFlip(RotateFlipType.Rotate90FlipX);
            }

            g.DrawImageUnscaled(bitmap, rect);
            bitmap.Dispose(); bitmap = null;
            hdcMem.Dispose(); hdcMem = null;

        }

        /// <summary>
        /// Draws a 3d separator part.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="partId"></param>
        public static void Draw3dSeparator(Graphics g, Rectangle rect, int partId)
        {
            // Test for theme support.
            IntPtr hTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.TAB);
            if (hTheme == IntPtr.Zero)
                return;

            rect.Offset((int)g.Transform.OffsetX, (int)g.Transform.OffsetY);
            IntPtr hdc = g.GetHdc();
            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);

            BRARORA.DrawThemeBackground(hTheme, hdc, partId, 1, r, r);

            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
            BRARORA.CloseThemeData(ref hTheme);
            hTheme = IntPtr.Zero;
        }

        /// <summary>
        /// Draws a push button with the current theme.
        /// </summary>
        public void DrawButton(Graphics g, Rectangle rect, bool isSelected, bool isPressed, bool enabled, bool isDefault)
        {
            IntPtr hTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.BUTTON);
            if (hTheme == IntPtr.Zero)
                return;

            IntPtr hdc = g.GetHdc();
            rect.Inflate(1, 1);
            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            int state = 1;
            if (!enabled)
                state = 4;
            else if (isPressed && isSelected != false)
                state = 3;
            else if (isSelected || isPressed)
                state = 2;
            else if (isDefault)
                state = 5;
            BRARORA.DrawThemeBackground(hTheme, hdc, 1, state, r, r);
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
            BRARORA.CloseThemeData(ref hTheme);
            hTheme = IntPtr.Zero;
        }

        public static bool DrawComboButton(Graphics g, Rectangle rect, bool isHot, bool isPressed, bool enabled)
        {
            IntPtr hTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.CURRENT_COMBO);
            if (hTheme == IntPtr.Zero) return false;

            IntPtr hdc = g.GetHdc();
            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            int state = 1;
            if (!enabled)
                state = 4;
            else if (isPressed)
                state = 3;
            else if (isHot)
                state = 2;
            BRARORA.DrawThemeBackground(hTheme, hdc, 1, state, r, r);
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);

            BRARORA.CloseThemeData(ref hTheme);
            hTheme = IntPtr.Zero;
            return true;
        }

        public static bool DrawLowerHorizontalTrack(Graphics g, Rectangle rect, bool isHot, bool isPressed, bool disabled)
        {
            int state = 1;
            if (disabled)
                state = 4;
            else if (isPressed)
                state = 3;
            else if (isHot)
                state = 2;

            return DrawThemePart(g, rect, 4, state);
        }

        public static bool DrawHorizontalThumb(Graphics g, Rectangle rect, bool isHot, bool isPressed)
        {
            int state;
            if (isPressed) state = 3;
            else if (isHot) state = 2;
            else state = 1;

            bool success = DrawThemePart(g, rect, 2, state);
            if (!success)
                return false;

            return DrawThemePart(g, rect, 8, state);
        }

        public static bool DrawUpperHorizontalTrack(Graphics g, Rectangle rect, bool isHot, bool isPressed, bool disabled)
        {
            int state = 1;
            if (disabled)
                state = 4;
            else if (isPressed)
                state = 3;
            else if (isHot)
                state = 2;

            return DrawThemePart(g, rect, 5, state);
        }

        public static bool DrawThemePart(Graphics g, Rectangle rect, int partId, int state)
        {
            IntPtr hTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.SCROLLBAR);
            if (hTheme == IntPtr.Zero) return false;

            IntPtr hdc = g.GetHdc();

            BRARORA.RECT rr = BRARORA.RECT.FromXywh(rect);
            BRARORA.DrawThemeBackground(hTheme, hdc, partId, state, rr, rr);

            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
            BRARORA.CloseThemeData(ref hTheme);
            hTheme = IntPtr.Zero;
            return true;
        }

        public static bool DrawDownArrow(Graphics g, Rectangle rect, bool isHot, bool isPressed, bool enabled)
        {
            int state = 5;
            if (!enabled) state = 8;
            else if (isPressed) state = 7;
            else if (isHot) state = 6;

            return DrawThemePart(g, rect, 1, state);
        }

        public static bool DrawRightArrow(Graphics g, Rectangle rect, bool isHot, bool isPressed, bool enabled)
        {
            int state = 13;
            if (!enabled) state = 16;
            else if (isPressed) state = 15;
            else if (isHot) state = 14;

            return DrawThemePart(g, rect, 1, state);
        }

        public static void DrawDockTabGlyph(Graphics g, Rectangle rect, bool isSelected, bool isPressed, bool enabled)
        {
            IntPtr hTheme = BRARORA.OpenThemeData(IntPtr.Zero, BRARORA.DragGripBrush);
            if (hTheme == IntPtr.Zero)
                return;

            IntPtr hdc = g.GetHdc();

            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            int state = DrawingHelper.GetRebarPartState(enabled, isSelected, isPressed);
            BRARORA.DrawThemeBackground(hTheme, hdc, 19, state, r, r);
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);

            hTheme = BRARORA.CloseThemeData(ref hTheme);
        }

        public static bool DrawLeftArrow(Graphics g, Rectangle rect, bool isHot, bool isPressed, bool enabled)
        {
            int state = 9;
            if (!enabled) state = 12;
            else if (isPressed) state = 11;
            else if (isHot) state = 10;

            return DrawThemePart(g, rect, 1, state);
        }

        public static bool DrawUpArrow(Graphics g, Rectangle rect, bool isHot, bool isPressed, bool enabled)
        {
            int state = 1;
            if (!enabled) state = 4;
            else if (isPressed) state = 3;
            else if (isHot) state = 2;

            return DrawThemePart(g, rect, 1, state);
        }

        public static bool DrawLowerVerticalTrack(Graphics g, Rectangle rect, bool isHot, bool isPressed, bool disabled)
        {
            int state = 1;
            if (disabled)
                state = 4;
            else if (isPressed)
                state = 3;
            else if (isHot)
                state = 2;

            return DrawThemePart(g, rect, 6, state);
        }

        public static bool DrawVerticalThumb(Graphics g, Rectangle rect, bool isHot, bool isPressed)
        {
            int state;
            if (isPressed) state = 3;
            else if (isHot) state = 2;
            else state = 1;

            bool success = DrawThemePart(g, rect, 3, state);
            if (!success)
                return false;

            return DrawThemePart(g, rect, 9, state);
        }

        public static bool DrawUpperVerticalTrack(Graphics g, Rectangle rect, bool isHot, bool isPressed, bool disabled)
        {
            int state = 1;
            if (disabled)
                state = 4;
            else if (isPressed)
                state = 3;
            else if (isHot)
                state = 2;

            return DrawThemePart(g, rect, 7, state);
        }

        public void DrawRadioButton(Graphics g, Rectangle rect, bool isHot, bool isPressed, bool isChecked, bool enabled)
        {
            IntPtr hdc = g.GetHdc();
            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            int state;
            if (isChecked)
            {
                if (!enabled) state = 8;
                else if (isPressed) state = 7;
                else if (isHot) state = 6;
                else state = 5;
            }
            else if (!enabled) state = 4;
            else if (isPressed) state = 3;
            else if (isHot) state = 2;
            else state = 1;

            BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, 2, state, r, r);
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
        }

        /// <summary>
        /// Draws the specified CheckBox state.
        /// </summary>
        public void DrawCheckBox(Graphics g, Rectangle rect, bool isHot, bool isPressed, CheckState checkState, bool enabled)
        {
            IntPtr hdc = g.GetHdc();
            BRARORA.RECT r = BRARORA.RECT.FromXywh(rect);
            int state;
            if (checkState == CheckState.Checked)
            {
                if (!enabled) state = 8;
                else if (isPressed) state = 7;
                else if (isHot) state = 6;
                else state = 5;
            }
            else if (checkState == CheckState.Unchecked)
            {
                if (!enabled) state = 4;
                else if (isPressed) state = 3;
                else if (isHot) state = 2;
                else state = 1;
            }
            else if (!enabled) state = 12;
            else if (isPressed) state = 11;
            else if (isHot) state = 10;
            else state = 9;

            BRARORA.DrawThemeBackground(p_OfficeTheme, hdc, 3, state, r, r);
            DrawingHelper.Graphics_ReleaseHdc(g, hdc);
        }


        /// <summary>
        /// Releases the outline pen and the theme handle.
        /// </summary>
        public void ReleaseTheme()
        {
            if (SelectedOutlinePen != null)
            {
                SelectedOutlinePen.Dispose();
                SelectedOutlinePen = null;
            }

            if (p_OfficeTheme != IntPtr.Zero)
            {
                BRARORA.CloseThemeData(ref p_OfficeTheme);
                p_OfficeTheme = IntPtr.Zero;
            }
        }
        #endregion
    }
}
#endif
