/*
 * Supplies the colors, brushes and pens that schedule section titles are painted with, and does
 * that painting in DrawTitleBackground. The constructor picks one color set from the requested
 * VisualStyle. Office2007 and Office2010 read the Office color scheme, or derive colors from a
 * custom color by its brightness. VS2010 uses fixed values, and every other style takes colors
 * from JNSAU calls, system colors and the Windows color scheme name. DrawTitleBackground reads
 * those fields, chooses between two drawing looks by ScheduleHelper.a(style), and returns the
 * rectangle after any insets. Pens handed out by the GetPen methods are created once and cached
 * until Dispose releases them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Janus.Windows.Common;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Callers read the color fields directly, while the pens built from them are owned here and
    /// freed by Dispose.
    /// </summary>
    internal class ThemeColors
    {
        /// <summary>
        /// Fixed gradient pair used only by DrawTitleBackground for the white table area outside
        /// VS2010; no init method changes them.
        /// </summary>
        private Color brLightBackColorStart = Color.FromArgb(239, 226, 188);
        private Color brLightBackColorEnd = Color.FromArgb(248, 206, 106);
        /// <summary>
        /// Border color for the white table area. Office2010 sets it to DisabledForColor and VS2010
        /// to its own value; other styles keep this initial value.
        /// </summary>
        internal Color BrLightBorderColor = Color.FromArgb(187, 85, 3);

        /// <summary>
        /// These fields keep the default empty Color unless the chosen init path assigns them. For
        /// example, the Office2007 path never sets Lo, LightBackColorEnd or the Highlighted*
        /// colors, and only the theme path in the constructor sets Back_Shade, AccentColor and
        /// Shade.
        /// </summary>
        internal Color AccentColor;
        internal Color BorderColor;
        internal Color CaptionBackColor;
        internal Color CaptionForeColor;
        internal Color CaptionLightColor;
        internal Color DisabledForColor;
        /// <summary>
        /// GetPenBrush reads this to choose its pen color.
        /// </summary>
        internal VisualStyle Style;
        internal Color Back_Shade;
        internal Color HighlightedBackColor;
        internal Color HighlightedBorderColor;
        internal Color HighlightedDarkBorderColor;
        internal Color HighlightedLightBorderColor;
        internal Color HighlightedGradientBackColor;
        internal Color HighlightSelectedBackColorDark;
        internal Color HighlightSelectedBackColorLight;
        internal Color LightBackColorStart;
        internal Color LightBackColorEnd;
        internal Color Lo;
        internal Color Modif;
        internal Color Shade;
        /// <summary>
        /// These hold the scheme and custom color after the constructor has replaced Default and
        /// empty inputs; the Office init methods switch on these values, not on the raw arguments.
        /// </summary>
        private OfficeColorScheme officeColorScheme;
        private Color officeCustomColor;
        internal Color Origin;

        /// <summary>
        /// Created for the first defined element and then repointed with SetParameters, so one
        /// renderer serves every CheckRenderer call.
        /// </summary>
        private System.Windows.Forms.VisualStyles.VisualStyleRenderer visualStyleRenderer;
        /// <summary>
        /// Each pen is created lazily by its GetPen method and released by Dispose.
        /// </summary>
        private System.Drawing.Pen borderPen;
        private System.Drawing.Pen shadePen;
        private System.Drawing.Pen lightPen;
        private System.Drawing.Pen darkPen;
        private System.Drawing.Pen darkDarkPen;

        /// <summary>
        /// Order matters: the scheme and custom-color fallbacks run before any init method reads
        /// the fields. Example: Office2010 with OfficeColorScheme.Default stores whatever
        /// ScheduleHelper.a returns for VisualStyleManager.DefaultOfficeColorScheme, and
        /// InitColorOffice2010 then switches on that stored value.
        /// </summary>
        public ThemeColors(VisualStyle vsStyle, OfficeColorScheme officeColorScheme, Color officeCustomColor)
        {
            if (officeColorScheme == OfficeColorScheme.Default)
                officeColorScheme = ScheduleHelper.a(VisualStyleManager.DefaultOfficeColorScheme);
            // An empty custom color is swapped for the library-wide default before it is stored.
            if (officeCustomColor.IsEmpty)
                officeCustomColor = VisualStyleManager.DefaultOfficeCustomColor;

            this.officeColorScheme = officeColorScheme;
            this.officeCustomColor = officeCustomColor;
            Style = vsStyle;
            if (vsStyle == VisualStyle.Office2007)
                InitColorLightStyle();
            else if (vsStyle == VisualStyle.Office2010)
                InitColorOffice2010();
            else if (vsStyle == VisualStyle.VS2010)
                this.InitColorVS2010Style();
            else
            {
                // Any style other than Office2007, Office2010 and VS2010 lands here, so VS2005 and
                // Office2003 both take this path; the code below separates VS2005.
                this.HighlightedBorderColor = Color.Black;
                // The handle obtained here feeds the following JNSAU reads and is finally passed
                // by ref to JNSAU.a at the end of this block, so any new read from theme must sit
                // between those two calls.
                IntPtr theme = JNSAU.a(IntPtr.Zero, global::a.bcu("ᒫᒾᒽᒽᒸᒷ"));
                // The integers returned are OLE color values, which is why each one goes through
                // ColorTranslator.FromOle.
                int color = JNSAU.bdx(theme, 15);
                Back_Shade = ColorTranslator.FromOle(color);
                // The same color variable is reused as the ref slot for every read, so each result
                // is converted into a field before the next call overwrites it.
                JNSAU.a(theme, 1, 1, 3823, ref color);
                AccentColor = ColorTranslator.FromOle(color);

                this.CaptionLightColor = SystemColors.ControlLightLight;
                this.CaptionForeColor = SystemColors.ControlDark;
                JNSAU.a(theme, 1, 1, 3822, ref color);
                this.Shade = ColorTranslator.FromOle(color);
                JNSAU.a(ref theme);

                // BorderColor is assigned only when the current theme defines this element;
                // otherwise it keeps its previous value.
                VisualStyleElement element = VisualStyleElement.ComboBox.DropDownButton.Normal;
                if (this.CheckRenderer(element))
                    BorderColor = visualStyleRenderer.GetColor(ColorProperty.BorderColor);

                // The Windows theme's color scheme name picks the palette. Any other name, or no
                // active theme, matches no case and leaves these fields unchanged.
                switch (VisualStyleInformation.ColorScheme)
                {
                    case "NormalColor":
                        // VS2005 gets the same neutral values under NormalColor as under
                        // HomeStead; other styles get a scheme-specific set.
                        if (vsStyle == VisualStyle.VS2005)
                        {
                            DisabledForColor = Color.FromArgb(138, 134, 122);
                            LightBackColorEnd = Color.FromArgb(250, 249, 245);
                            Lo = Color.FromArgb(192, 192, 168);
                            Modif = DisabledForColor;
                            Origin = Color.FromArgb(197, 194, 184);
                            LightBackColorStart = Color.FromArgb(197, 194, 184);
                        }
                        else
                        {
                            LightBackColorStart = Color.FromArgb(158, 190, 245);
                            LightBackColorEnd = Color.FromArgb(234, 242, 253);
                            Lo = Color.FromArgb(160, 191, 245);
                            Modif = Color.FromArgb(144, 153, 174);
                            Origin = Color.FromArgb(123, 164, 224);
                            DisabledForColor = Color.FromArgb(0, 45, 150);
                        }
                        break;
                    case "HomeStead":
                        if (vsStyle == VisualStyle.VS2005)
                        {
                            LightBackColorStart = Color.FromArgb(197, 194, 184);
                            DisabledForColor = Color.FromArgb(138, 134, 122);
                            LightBackColorEnd = Color.FromArgb(250, 249, 245);
                            Lo = Color.FromArgb(192, 192, 168);
                            Modif = DisabledForColor;
                            Origin = Color.FromArgb(197, 194, 184);
                        }
                        else
                        {
                            LightBackColorStart = Color.FromArgb(217, 217, 167);
                            LightBackColorEnd = Color.FromArgb(242, 241, 228);
                            Lo = Color.FromArgb(218, 218, 170);
                            Modif = Color.FromArgb(151, 160, 123);
                            Origin = Color.FromArgb(187, 195, 149);
                            DisabledForColor = Color.FromArgb(96, 128, 88);
                        }
                        break;
                    // Metallic ignores the style, so VS2005 also gets this set.
                    case "Metallic":
                        LightBackColorStart = Color.FromArgb(215, 215, 229);
                        LightBackColorEnd = Color.FromArgb(240, 240, 248);
                        Lo = Color.FromArgb(174, 172, 195);
                        Modif = Color.FromArgb(155, 154, 179);
                        Origin = Color.FromArgb(124, 124, 148);
                        DisabledForColor = Color.FromArgb(124, 124, 148);
                        break;
                }
                // Highlight colors are picked after the palette. VS2005 outside Metallic gets the
                // same set InitColorVS2010Style uses. In that set the dark and light selection
                // colors are equal, so the selected gradient in DrawTitleBackground shows as one
                // color. Every other case here gets the second set.
                if (vsStyle == VisualStyle.VS2005 && VisualStyleInformation.ColorScheme != "Metallic")
                {
                    HighlightSelectedBackColorLight = Color.FromArgb(225, 230, 232);
                    HighlightedGradientBackColor = Color.FromArgb(152, 180, 226);
                    HighlightedDarkBorderColor = Color.FromArgb(193, 210, 237);
                    HighlightSelectedBackColorDark = HighlightSelectedBackColorLight;
                    HighlightedLightBorderColor = HighlightedDarkBorderColor;
                    HighlightedBackColor = HighlightedGradientBackColor;
                    CaptionBackColor = HighlightedDarkBorderColor;
                }
                else
                {
                    HighlightSelectedBackColorLight = Color.FromArgb(255, 213, 140);
                    HighlightSelectedBackColorDark = Color.FromArgb(255, 173, 86);
                    HighlightedDarkBorderColor = Color.FromArgb(255, 244, 204);
                    HighlightedLightBorderColor = Color.FromArgb(255, 208, 145);
                    HighlightedGradientBackColor = Color.FromArgb(254, 138, 72);
                    HighlightedBackColor = Color.FromArgb(255, 203, 135);
                    CaptionBackColor = Color.FromArgb(251, 230, 148);
                }
            }
        }

        /// <summary>
        /// Sets the background and disabled colors per scheme, then shared caption colors. Because
        /// of the last two lines, Origin and BrLightBorderColor end up equal to DisabledForColor
        /// whichever case ran, including Silver, which also assigns Origin inside its case.
        /// </summary>
        private void InitColorOffice2010()
        {
            switch (officeColorScheme)
            {
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    LightBackColorStart = Color.FromArgb(207, 221, 238);
                    DisabledForColor = Color.FromArgb(139, 160, 188);
                    break;

                case OfficeColorScheme.Black:
                    LightBackColorStart = Color.FromArgb(191, 191, 191);
                    DisabledForColor = Color.FromArgb(78, 78, 78);

                    break;

                case OfficeColorScheme.Silver:
                    LightBackColorStart = Color.FromArgb(233, 237, 241);
                    DisabledForColor = Color.FromArgb(157, 159, 161);
                    Origin = Color.FromArgb(157, 159, 161);
                    break;

                // For Custom, both colors are derived from officeCustomColor by brightness in
                // SetupCustomColor.
                case OfficeColorScheme.Custom:
                    SetupCustomColor(officeCustomColor);
                    break;
            }

            CaptionLightColor = SystemColors.ControlLightLight;
            CaptionForeColor = SystemColors.ControlDark;
            CaptionBackColor = Color.FromArgb(169, 193, 222);
            HighlightedBorderColor = Color.Black;
            Origin = DisabledForColor;
            BrLightBorderColor = DisabledForColor;
        }

        /// <summary>
        /// The Office2007 path fixes the caption colors first, then takes the rest from the scheme
        /// or, for Custom, from InitOffice7CustomColorStyle.
        /// </summary>
        private void InitColorLightStyle()
        {
            CaptionLightColor = SystemColors.ControlLightLight;
            CaptionForeColor = SystemColors.ControlDark;
            CaptionBackColor = Color.FromArgb(251, 200, 79);
            switch (officeColorScheme)
            {
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    LightBackColorStart = Color.FromArgb(191, 219, 255);
                    DisabledForColor = Color.FromArgb(101, 147, 207);
                    HighlightedBorderColor = Color.FromArgb(111, 157, 217);
                    Origin = Color.FromArgb(154, 198, 255);
                    break;

                case OfficeColorScheme.Black:
                    LightBackColorStart = Color.FromArgb(210, 213, 218);
                    DisabledForColor = Color.FromArgb(137, 137, 137);
                    HighlightedBorderColor = Color.FromArgb(145, 153, 164);
                    Origin = Color.FromArgb(145, 153, 164);
                    break;

                case OfficeColorScheme.Silver:
                    LightBackColorStart = Color.FromArgb(210, 213, 218);
                    DisabledForColor = Color.FromArgb(134, 134, 134);
                    HighlightedBorderColor = Color.FromArgb(145, 153, 164);
                    Origin = Color.FromArgb(110, 109, 143);
                    break;
                case OfficeColorScheme.Custom:
                    InitOffice7CustomColorStyle(officeCustomColor);
                    break;
            }
        }

        /// <summary>
        /// VS2010 uses fixed values only and ignores the Office scheme and the custom color.
        /// </summary>
        private void InitColorVS2010Style()
        {
            LightBackColorStart = Color.FromArgb(206, 212, 233);
            DisabledForColor = Color.FromArgb(133, 145, 162);
            CaptionLightColor = DisabledForColor;
            CaptionForeColor = SystemColors.ControlDark;
            CaptionBackColor = Color.FromArgb(156, 199, 230);
            HighlightedBorderColor = Color.FromArgb(70, 90, 125);
            Origin = DisabledForColor;
            BrLightBorderColor = Color.FromArgb(229, 195, 101);

            LightBackColorEnd = Color.FromArgb(247, 248, 249);
            Lo = Color.FromArgb(206, 212, 223);
            Modif = Color.FromArgb(70, 90, 125);

            HighlightSelectedBackColorLight = Color.FromArgb(225, 230, 232);
            HighlightedGradientBackColor = Color.FromArgb(152, 180, 226);
            HighlightedDarkBorderColor = Color.FromArgb(193, 210, 237);
            HighlightSelectedBackColorDark = HighlightSelectedBackColorLight;
            HighlightedLightBorderColor = HighlightedDarkBorderColor;
            HighlightedBackColor = HighlightedGradientBackColor;
            CaptionBackColor = HighlightedDarkBorderColor;
        }

        /// <summary>
        /// Splits on GetBrightness, the HSL lightness from 0 to 1, which is the mean of the largest
        /// and smallest RGB channel over 255. Example: RGB(0,0,128) gives about 0.25, below 0.35,
        /// so the first branch runs with factors 75 and 18. RGB(240,240,240) gives about 0.94, at
        /// least 0.85, so the color first goes through ScheduleHelper.a with Black and 25 before
        /// the second branch uses it.
        /// </summary>
        private void SetupCustomColor(Color color)
        {
            float b = color.GetBrightness();
            if (b < 0.35)
            {
                LightBackColorStart = ScheduleHelper.a(color, Color.White, 75);
                DisabledForColor = ScheduleHelper.a(color, Color.White, 18);
            }
            else
            {
                if (b >= 0.85f)
                    color = ScheduleHelper.a(color, Color.Black, 25);

                LightBackColorStart = ScheduleHelper.a(color, Color.White, 60);
                DisabledForColor = ScheduleHelper.a(ScheduleHelper.a(color, Color.Black, 15), Color.White, 12);
            }
        }

        /// <summary>
        /// Three brightness bands: at most 0.25, at least 0.75, or between. RGB(0,0,128), at about
        /// 0.251, is just above 0.25 and goes to SetCustomColor1, while RGB(0,0,127), at about
        /// 0.249, goes to InitPrelightColorStyleDarkColor.
        /// </summary>
        private void InitOffice7CustomColorStyle(Color color)
        {
            float b = color.GetBrightness();

            if (b <= 0.25)
                InitPrelightColorStyleDarkColor(color);
            else if (b >= 0.75)
                InitPrelightColorStyleLightColor(color);
            else
                SetCustomColor1(color);
        }

        /// <summary>
        /// Middle band: DisabledForColor is the custom color itself. Origin is computed from an
        /// intermediate color2, built with White and 25, and then passed with Black and 15.
        /// </summary>
        private void SetCustomColor1(Color color)
        {
            LightBackColorStart = ScheduleHelper.a(color, Color.White, 75);
            DisabledForColor = color;
            HighlightedBorderColor = ScheduleHelper.a(color, Color.White, 10);
            Color color2 = ScheduleHelper.a(color, Color.White, 25);
            Origin = ScheduleHelper.a(color2, Color.Black, 15);
        }

        /// <summary>
        /// Dark band: temp keeps the untouched input for DisabledForColor. The other three fields
        /// are computed from the color after it went through ScheduleHelper.a with White and 40.
        /// </summary>
        private void InitPrelightColorStyleDarkColor(Color color)
        {
            Color temp = color;
            color = ScheduleHelper.a(color, Color.White, 40);
            DisabledForColor = ScheduleHelper.a(temp, Color.White, 25);
            LightBackColorStart = ScheduleHelper.a(color, Color.White, 75);
            HighlightedBorderColor = ScheduleHelper.a(color, Color.White, 10);
            Origin = ScheduleHelper.a(color, Color.Black, 15);
        }

        /// <summary>
        /// Light band: the color first goes through ScheduleHelper.a with Black, using 30 when
        /// brightness exceeds 0.95 and 10 otherwise. All four fields are then computed from that
        /// adjusted color.
        /// </summary>
        private void InitPrelightColorStyleLightColor(Color color)
        {
            if (color.GetBrightness() > 0.95)
            {
                color = ScheduleHelper.a(color, Color.Black, 30);
            }
            else
            {
                color = ScheduleHelper.a(color, Color.Black, 10);
            }
            Origin = ScheduleHelper.a(color, Color.Black, 15);
            DisabledForColor = ScheduleHelper.a(color, Color.Black, 10);
            LightBackColorStart = ScheduleHelper.a(color, Color.White, 75);
            HighlightedBorderColor = ScheduleHelper.a(color, Color.White, 10);
        }

        /// <summary>
        /// Returns false and leaves visualStyleRenderer untouched when the current theme lacks the
        /// element. On true, the renderer is set to element, so callers read from
        /// visualStyleRenderer right after the call.
        /// </summary>
        private bool CheckRenderer(VisualStyleElement element)
        {
            if (!VisualStyleRenderer.IsElementDefined(element))
                return false;

            if (visualStyleRenderer == null)
                visualStyleRenderer = new VisualStyleRenderer(element);
            else
                visualStyleRenderer.SetParameters(element);
            return true;
        }

        /// <summary>
        /// Static and independent of any instance's fields. VS2010 gets a fixed color, equal to
        /// InitColorVS2010Style's DisabledForColor. Otherwise the Windows color scheme name
        /// decides, with SystemColors.ControlDark for unknown names or no theme. NormalColor and
        /// HomeStead share one color for every style except Office2003.
        /// </summary>
        public static Color GetCaptionBackColor(VisualStyle vsStyle)
        {
            if (vsStyle == VisualStyle.VS2010)
                return Color.FromArgb(133, 145, 162);

            switch (VisualStyleInformation.ColorScheme)
            {
                case "NormalColor":
                    if (vsStyle != VisualStyle.Office2003)
                        return Color.FromArgb(197, 194, 184);

                    return Color.FromArgb(123, 164, 224);

                case "HomeStead":
                    if (vsStyle != VisualStyle.Office2003)
                        return Color.FromArgb(197, 194, 184);

                    return Color.FromArgb(181, 196, 143);

                case "Metallic":
                    return Color.FromArgb(165, 164, 189);
            }
            return SystemColors.ControlDark;
        }

        /// <summary>
        /// Frees only the cached pens. Nulling each one lets its GetPen method rebuild it if the
        /// instance is used again. Brushes returned by the GetBrush methods belong to the caller.
        /// </summary>
        public void Dispose()
        {
            if (borderPen != null)
            {
                borderPen.Dispose();
                borderPen = null;
            }
            if (lightPen != null)
            {
                lightPen.Dispose();
                lightPen = null;
            }
            if (shadePen != null)
            {
                shadePen.Dispose();
                shadePen = null;
            }
            if (darkPen != null)
            {
                darkPen.Dispose();
                darkPen = null;
            }
            if (darkDarkPen != null)
            {
                darkDarkPen.Dispose();
                darkDarkPen = null;
            }
        }

        /// <summary>
        /// The gradient runs from CaptionLightColor to Back_Shade at the given angle. A rectangle
        /// with zero or negative width or height falls back to a solid Back_Shade brush, because a
        /// gradient brush needs a non-empty rectangle. The caller disposes the result.
        /// </summary>
        public Brush GetBrush(Rectangle rect, float angle)
        {
            if (rect.Width > 0 && rect.Height > 0)
                return new LinearGradientBrush(rect, CaptionLightColor, Back_Shade, angle);
            return new SolidBrush(Back_Shade);
        }

        /// <summary>
        /// Same as the angled overload, but with the colors swapped and a fixed 90 degree angle, so
        /// Back_Shade is at the top. DrawTitleBackground uses this overload for selected sections.
        /// </summary>
        public Brush GetBrush(Rectangle rect)
        {
            Brush result;
            if (rect.Width > 0 && rect.Height > 0)
                result = new LinearGradientBrush(rect, Back_Shade, CaptionLightColor, 90f);
            else
                result = new SolidBrush(Back_Shade);
            
            return result;
        }

        /// <summary>
        /// The gradient runs from a color computed by ScheduleHelper.a from Back_Shade and
        /// CaptionForeColor down to SystemColors.ControlDark; the empty-rectangle fallback is plain
        /// Back_Shade.
        /// </summary>
        public Brush GetBrushShade(Rectangle rect)
        {
            Brush result;
            if (rect.Width > 0 && rect.Height > 0)
                result = new LinearGradientBrush(rect, ScheduleHelper.a(Back_Shade, CaptionForeColor, .5f), SystemColors.ControlDark, 90f);
            else
                result = new SolidBrush(Back_Shade);
            
            return result;
        }

        #region Pens Region

        /// <summary>
        /// Each GetPen method builds its pen on first call from the field values at that moment and
        /// returns the same instance afterwards, so later field changes never reach a cached pen.
        /// Callers must not dispose the returned pen; this object's Dispose does that.
        /// </summary>
        public Pen GetPenBorder()
        {
            if (borderPen == null)
                borderPen = new Pen(BorderColor);

            return borderPen;
        }

        /// <summary>
        /// VS2005 and VS2010 use DisabledForColor. Other styles use a value computed from
        /// Back_Shade and Shade, which only the constructor's theme path sets.
        /// </summary>
        public Pen GetPenBrush()
        {
            if (shadePen == null)
                if (Style == VisualStyle.VS2005 || Style == VisualStyle.VS2010)
                    shadePen = new Pen(DisabledForColor);
                else
                    shadePen = new Pen(ScheduleHelper.a(Back_Shade, Shade, .75f));

            return shadePen;
        }

        public Pen GetPenUpLine()
        {
            if (lightPen == null)
                lightPen = new Pen(CaptionLightColor);

            return lightPen;
        }

        /// <summary>
        /// This pen and GetPenPaintLine both start from CaptionForeColor and Back_Shade and differ
        /// only in the factor: 0.35 here, 0.1 there.
        /// </summary>
        public Pen GetPenDownLine()
        {
            if (darkPen == null)
                darkPen = new Pen(ScheduleHelper.a(CaptionForeColor, Back_Shade, .35f));

            return darkPen;
        }

        public Pen GetPenPaintLine()
        {
            if (darkDarkPen == null)
                darkDarkPen = new Pen(ScheduleHelper.a(CaptionForeColor, Back_Shade, .1f));

            return darkDarkPen;
        } 

        #endregion

        /// <summary>
        /// Draws img centered in rect, with black pixels remapped to color through the remap table;
        /// other colors are drawn as they are. Example: rect at (10,5) sized 100x20 with a 16x16
        /// image gives (10+84/2, 5+4/2) = (52,7). An image larger than rect gets a negative offset
        /// and extends past its edges.
        /// </summary>
        public void DrawImage(Graphics g, Image img, Rectangle rect, Color color)
        {
            ImageAttributes imageAttributes = new ImageAttributes();
            ColorMap colorMap2 = new ColorMap();
            colorMap2.NewColor = color;
            colorMap2.OldColor = Color.Black;
            ColorMap[] map = new ColorMap[] {colorMap2};
            imageAttributes.SetRemapTable(map);
            Rectangle imageRectangle = new Rectangle(rect.Left + (rect.Width - img.Width) / 2, rect.Top + (rect.Height - img.Height) / 2, img.Width, img.Height);
            g.DrawImage(img, imageRectangle, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imageAttributes);
            imageAttributes.Dispose();
            imageAttributes = null;
        }

        /// <summary>
        /// Paints one section title and returns the rectangle after any inner insets. When
        /// ScheduleHelper.a(style) is true, a gradient fill is drawn with edges chosen by
        /// BorderFlags, and the rectangle comes back unchanged. Otherwise a framed look is drawn
        /// with the cached pens and the rectangle shrinks. When isWhiteTableArea is set, a separate
        /// fill is painted last over that resulting rectangle.
        /// </summary>
        internal Rectangle DrawTitleBackground(Graphics g, Rectangle outSectionRect, bool highlighted, bool selected, VisualStyle style, BorderFlags borders, bool isWhiteTableArea)
        {
            if (ScheduleHelper.a(style))
            {
                // The rectangle grows one pixel upward only while the brush is built, which moves
                // the gradient start above the visible area; it is restored before filling.
                outSectionRect.Y -= 1;
                outSectionRect.Height += 1;
                Brush brush;
                // Highlighted and selected together get their own color pair, highlighted alone
                // takes precedence over selected alone, and only the unmarked VS2010 case gets a
                // custom blend.
                if (highlighted && selected)
                    brush = new LinearGradientBrush(outSectionRect, HighlightedGradientBackColor, HighlightedBackColor, 90f);
                else if (highlighted)
                    brush = new LinearGradientBrush(outSectionRect, HighlightedDarkBorderColor, HighlightedLightBorderColor, 90f);
                else if (selected)
                    brush = new LinearGradientBrush(outSectionRect, HighlightSelectedBackColorLight, HighlightSelectedBackColorDark, 90f);
                else if (style == VisualStyle.VS2010)
                {
                    // The gradient bounds are inflated one pixel above and below. The blend keeps
                    // the color close to LightBackColorEnd in the upper part (factor 0.2 at the
                    // top, 0.25 at 35 percent), reaches Lo at the middle and stays there.
                    brush = new LinearGradientBrush(Rectangle.Inflate(outSectionRect,0,1), LightBackColorEnd, Lo, LinearGradientMode.Vertical);
                    Blend blend = new Blend(4);
                    blend.Positions = new[] {0f, .35f, 0.5f, 1f};
                    blend.Factors = new[] {.2f, .25f, 1f, 1f};
                    ((LinearGradientBrush)brush).Blend = blend;
                }
                else
                    brush = new LinearGradientBrush(outSectionRect, LightBackColorEnd, Lo, 90f);

                outSectionRect.Y += 1;
                outSectionRect.Height -= 1;
                g.FillRectangle(brush, outSectionRect);
                // For highlighted or selected sections, a DisabledForColor pen and the rectangle
                // are passed to ScheduleHelper.a and borders is ignored; unmarked sections draw
                // only the edges named in borders.
                if (highlighted || selected)
                {
                    Pen borderPen = new Pen(DisabledForColor);
                    ScheduleHelper.a(g, borderPen, outSectionRect);
                    borderPen.Dispose();
                    borderPen = null;
                }
                else if(style == VisualStyle.VS2010)
                {
                    Pen borderPen = new Pen(Origin);
                    // The left edge is inset 4 pixels at both ends and the right edge 3 at the top
                    // and 5 at the bottom, with Right - 1 as the last pixel column; top and bottom
                    // run the full width. Example: with Top 0 and Bottom 20, the left line spans y
                    // 4 to 16 and the right line y 3 to 15.
                    if ((borders & BorderFlags.Left) != 0)
                        g.DrawLine(borderPen, outSectionRect.Left, outSectionRect.Top + 4, outSectionRect.Left, outSectionRect.Bottom - 4);
                    if ((borders & BorderFlags.Top) != 0)
                        g.DrawLine(borderPen, outSectionRect.Left, outSectionRect.Top, outSectionRect.Right - 1, outSectionRect.Top);
                    if ((borders & BorderFlags.Bottom) != 0)
                        g.DrawLine(borderPen, outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    if ((borders & BorderFlags.Right) != 0)
                        g.DrawLine(borderPen, outSectionRect.Right - 1, outSectionRect.Top + 3, outSectionRect.Right - 1, outSectionRect.Bottom - 5);

                    borderPen.Dispose();
                    borderPen = null;
                }
                else
                {
                    // Outside VS2010, the left and top edges use the cached GetPenUpLine pen, and
                    // only the right and bottom edges use the Origin pen.
                    Pen borderPen = new Pen(Origin);
                    if ((borders & BorderFlags.Left) != 0)
                        g.DrawLine(GetPenUpLine(), outSectionRect.Left, outSectionRect.Top + 4, outSectionRect.Left, outSectionRect.Bottom - 4);
                    if ((borders & BorderFlags.Top) != 0)
                        g.DrawLine(GetPenUpLine(), outSectionRect.Left, outSectionRect.Top, outSectionRect.Right - 1, outSectionRect.Top);
                    if ((borders & BorderFlags.Bottom) != 0)
                        g.DrawLine(borderPen, outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    if ((borders & BorderFlags.Right) != 0)
                        g.DrawLine(borderPen, outSectionRect.Right - 1, outSectionRect.Top + 3, outSectionRect.Right - 1, outSectionRect.Bottom - 5);
                
                    borderPen.Dispose();
                    borderPen = null;
                }

                // Every path above creates its own brush, so it is disposed here once, after the
                // fill.
                brush.Dispose();
                brush = null;
            }
            else
            {
                Brush brush;
                // Selected sections get the Back_Shade-to-CaptionLightColor gradient from top to
                // bottom, and all others the reverse.
                if(selected)
                    brush = GetBrush(outSectionRect);
                else
                    brush = GetBrush(outSectionRect, 90f);
                
                g.FillRectangle(brush, outSectionRect);
                brush.Dispose();
                brush = null;
                // Selected sections get GetPenBrush lines only on the right and bottom, then the
                // rectangle shrinks 2 on every side. Example: 100x20 at (0,0) becomes 96x16 at
                // (2,2).
                if (selected)
                {
                    g.DrawLine(GetPenBrush(), outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    g.DrawLine(GetPenBrush(), outSectionRect.Right - 1, outSectionRect.Top, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    outSectionRect.Inflate(-2, -2);
                }
                else if (highlighted)
                {
                    // The highlight pen is built from a gradient brush one pixel taller than the
                    // rectangle, so each line takes its color from its vertical position. Unlike
                    // the cached pens, this brush and pen are local and disposed below.
                    brush = new LinearGradientBrush(new Rectangle(outSectionRect.X, outSectionRect.Y - 1, outSectionRect.Width, outSectionRect.Height + 1), ScheduleHelper.a(CaptionLightColor, AccentColor, .5f), ScheduleHelper.a(System.Drawing.Color.Red, AccentColor, .35f), 90f);
                    Pen pen = new Pen(brush);
                    g.DrawLine(pen, outSectionRect.Left, outSectionRect.Top, outSectionRect.Right - 1, outSectionRect.Top);
                    g.DrawLine(pen, outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Left, outSectionRect.Top);
                    g.DrawLine(GetPenBrush(), outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    g.DrawLine(GetPenBrush(), outSectionRect.Right - 1, outSectionRect.Top, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    // Three nested frames are drawn by shrinking the rectangle between them:
                    // Inflate(-1,-1), then one off width and height twice. A 100x20 rectangle at
                    // (0,0) ends as 96x16 at (1,1), with 1 pixel taken on the left and top and 3
                    // on the right and bottom.
                    outSectionRect.Inflate(-1, -1);
                    g.DrawLine(pen, outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    g.DrawLine(pen, outSectionRect.Right - 1, outSectionRect.Top, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    outSectionRect.Width -= 1;
                    outSectionRect.Height -= 1;
                    g.DrawLine(pen, outSectionRect.Left, outSectionRect.Top, outSectionRect.Right - 2, outSectionRect.Top);
                    g.DrawLine(pen, outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Left, outSectionRect.Top + 1);
                    g.DrawLine(pen, outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    g.DrawLine(pen, outSectionRect.Right - 1, outSectionRect.Top, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    pen.Dispose();
                    brush.Dispose();
                    outSectionRect.Width -= 1;
                    outSectionRect.Height -= 1;
                }
                else
                {
                    // Unmarked sections get the light pen on the left and top and GetPenBrush on
                    // the right and bottom, then inner right and bottom lines with GetPenDownLine
                    // and GetPenPaintLine. The rectangle shrinks exactly as in the highlighted
                    // case.
                    g.DrawLine(GetPenUpLine(), outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Left, outSectionRect.Top);
                    g.DrawLine(GetPenUpLine(), outSectionRect.Left, outSectionRect.Top, outSectionRect.Right - 1, outSectionRect.Top);
                    g.DrawLine(GetPenBrush(), outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    g.DrawLine(GetPenBrush(), outSectionRect.Right - 1, outSectionRect.Top, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    outSectionRect.Inflate(-1, -1);
                    g.DrawLine(GetPenDownLine(), outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    g.DrawLine(GetPenDownLine(), outSectionRect.Right - 1, outSectionRect.Top, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    outSectionRect.Width -= 1;
                    outSectionRect.Height -= 1;
                    g.DrawLine(GetPenPaintLine(), outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    g.DrawLine(GetPenPaintLine(), outSectionRect.Right - 1, outSectionRect.Top, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    outSectionRect.Width -= 1;
                    outSectionRect.Height -= 1;
                }
            }
            
            // This fill covers the rectangle as the branches above left it, so in the framed look
            // it fills only the inner area.
            if (isWhiteTableArea)
            {
                if (style == VisualStyle.VS2010)
                {
                    Color fromArgb = Color.FromArgb(255, 243, 207);
                    Color fromArgb2 = Color.FromArgb(255, 251, 240);
                    Color fromArgb3 = Color.FromArgb(255, 236, 181);
                    Color fromArgb4 = Color.FromArgb(255, 236, 181);
                    // The area is split into two parts, and for an odd height the lower part is
                    // taller. Example: height 21 gives a top part of 10 rows and a bottom part of
                    // 11 rows starting at Y + 10.
                    int num = outSectionRect.Height / 2;
                    Rectangle rectangle = new Rectangle(outSectionRect.X, outSectionRect.Y, outSectionRect.Width, num);
                    Rectangle rectangle2 = new Rectangle(outSectionRect.X, rectangle.Bottom, outSectionRect.Width, outSectionRect.Height - num);
                                        
                    // Each part is filled only when non-empty, since a gradient brush needs a
                    // non-empty rectangle. A height of 1 leaves the top part unpainted.
                    if (rectangle.Width > 0 && rectangle.Height > 0)
                    {
                        Brush brush2 = new LinearGradientBrush(rectangle, fromArgb2, fromArgb, LinearGradientMode.Vertical);
                        g.FillRectangle(brush2, rectangle);
                        brush2.Dispose();
                        brush2 = null;
                    }
                    // The brush rectangle starts one row above the filled one. fromArgb3 and
                    // fromArgb4 are equal, so the lower part comes out as one color.
                    rectangle2.Y -= 1;
                    if (rectangle2.Width > 0 && rectangle2.Height > 0)
                    {
                        Brush brush2 = new LinearGradientBrush(rectangle2, fromArgb3, fromArgb4, LinearGradientMode.Vertical);
                        rectangle2.Y += 1;
                        g.FillRectangle(brush2, rectangle2);
                        brush2.Dispose();
                        brush2 = null;
                    }

                    // Edges use the same insets as the unmarked VS2010 title above, drawn in
                    // BrLightBorderColor.
                    Pen borderPen = new Pen(BrLightBorderColor);
                    
                    if ((borders & BorderFlags.Left) != 0)
                        g.DrawLine(borderPen, outSectionRect.Left, outSectionRect.Top + 4, outSectionRect.Left, outSectionRect.Bottom - 4);
                    if ((borders & BorderFlags.Top) != 0)
                        g.DrawLine(borderPen, outSectionRect.Left, outSectionRect.Top, outSectionRect.Right - 1, outSectionRect.Top);
                    if ((borders & BorderFlags.Bottom) != 0)
                        g.DrawLine(borderPen, outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    if ((borders & BorderFlags.Right) != 0)
                        g.DrawLine(borderPen, outSectionRect.Right - 1, outSectionRect.Top + 3, outSectionRect.Right - 1, outSectionRect.Bottom - 5);

                    borderPen.Dispose();
                }
                else
                {
                    // The brush spans one row more than the fill. After the fill, only a bottom
                    // line is drawn in BrLightBorderColor, and borders is not consulted.
                    outSectionRect.Height += 1;
                    Brush brush = new LinearGradientBrush(outSectionRect, brLightBackColorStart, brLightBackColorEnd, 90f);
                    outSectionRect.Height -= 1;
                    g.FillRectangle(brush, outSectionRect);
                    brush.Dispose();
                    brush = null;
                    Pen pen3 = new Pen(BrLightBorderColor);
                    g.DrawLine(pen3, outSectionRect.Left, outSectionRect.Bottom - 1, outSectionRect.Right - 1, outSectionRect.Bottom - 1);
                    pen3.Dispose();
                    pen3 = null;
                }
            }
            // The isWhiteTableArea block never changes the rectangle, so callers get the size set
            // by the main branches.
            return outSectionRect;
        }
    }
}
