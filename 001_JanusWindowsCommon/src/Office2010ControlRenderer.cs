/*
 * Supplies an Office 2010 look on top of Office2007ControlRenderer. It does this by filling color
 * fields and overriding several drawing steps. SetColors picks a palette by colorScheme. Custom
 * colors go through a brightness test into one of two palettes built from BaseColor, while Black,
 * Silver and the default Blue use mostly fixed values. The palette is written into this class's
 * fields and into fields inherited from the base. The drawing overrides (edit button states, hot
 * and pressed borders, the light-spot glow and the arrow glyph) read only those fields, so what
 * they paint is whatever SetColors last stored.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Represents an Office2010-style control renderer.
    /// </summary>
    public class Office2010ControlRenderer :  Office2007ControlRenderer
    {
        public static Color RendererBaseColor = Color.FromArgb(70, 90, 125);
        internal Office2010ControlRenderer(OfficeColorScheme colorScheme, Color customColor) : base(colorScheme, customColor)
        {
        }

        /// <summary>
        /// Second glyph color. SetColors clears it first and falls back to GlyphColor when the
        /// chosen palette leaves it empty. The Silver and Blue palettes rely on that fallback; the
        /// Custom and Black palettes set it directly.
        /// </summary>
        public Color GlyphColor2;
        /// <summary>
        /// Start color of the vertical gradient on the hot border's outer edge. Each palette
        /// averages it with HotBorderColor2 into BorderHotColor.
        /// </summary>
        public Color HotBorderColor1;
        /// <summary>
        /// End color of the hot border gradient, which is spread over at least 67 pixels in
        /// DrawBorderHotCore.
        /// </summary>
        public Color HotBorderColor2;
        /// <summary>
        /// Pen color for the ring drawn one pixel inside the hot border. Every palette gives it a
        /// partly transparent white (alpha 168, 178 or 198).
        /// </summary>
        public Color HotInnerBorderColor1;
        /// <summary>
        /// Solid fill for a hot edit button, painted before the light-spot glow.
        /// </summary>
        public Color HotLightColor;
        /// <summary>
        /// Center color of the lower glow ellipse that DrawLightSpotGlow draws over a hot edit
        /// button.
        /// </summary>
        public Color HotLightSpotColor;
        /// <summary>
        /// Solid fill for a pressed edit button. It is set once in SetColors before the scheme
        /// switch, so it is the same for every scheme.
        /// </summary>
        public Color PressedLightColor;
        /// <summary>
        /// Top color of the three inner rings of a pressed border. It is shared by all schemes like
        /// PressedLightColor.
        /// </summary>
        public Color PressedInnerBorderColor1;
        public Color PressedInnerBorderColor2;

        #region Initialization of default colors for known color schemes

        /// <summary>
        /// Rebuilds the whole palette from colorScheme and BaseColor. Clearing GlyphColor2 first
        /// matters because the fallback at the end tests it for Empty; a value left over from an
        /// earlier run would otherwise survive a scheme that does not set it.
        /// </summary>
        protected override void SetColors()
        {
            GlyphColor2 = Color.Empty;
            // The pressed border and pressed fill colors set here sit outside the switch, so no
            // scheme can vary them.
            BorderPressedColor1 = Color.FromArgb(194, 118, 43);
            BorderPressedColor2 = Color.FromArgb(194, 158, 71);
            PressedLightColor = Color.FromArgb(255, 228, 138);
            PressedInnerBorderColor1 = Color.FromArgb(246, 200, 103);
            PressedInnerBorderColor2 = Color.FromArgb(250, 215, 122);

            switch (colorScheme)
            {
                case OfficeColorScheme.Custom:

                    // Custom colors are split by HSL lightness (0 to 1). For example,
                    // RendererBaseColor (70, 90, 125) gives (125 + 70) / 2 / 255 ≈ 0.38, which
                    // takes the light path with the color unchanged.
                    float brithness = this.BaseColor.GetBrightness();
                    // Up to 0.25 uses the dark palette, where selected text is white and the
                    // second glyph color is WhiteSmoke.
                    if (brithness <= 0.25f)
                    {
                        // В этом случае итоговая схема получается слишком тёмной
                        SetDarkColors(this.BaseColor);
                    }
                    else
                    {
                        Color color = BaseColor;
                        // At 0.85 or more, the color is first run through GetShaded with Black and
                        // 25, and only then passed to SetLightColors. Pure white (lightness 1.0)
                        // takes this route; values between 0.25 and 0.85 go to SetLightColors as
                        // they are.
                        if (brithness >= 0.85f) color = VisualStyleControlRenderer.GetShaded(color, Color.Black, 25);

                        // В этом случае итоговая схема получается слишком светлой
                        SetLightColors(color);
                    }
                    break;
                case OfficeColorScheme.Black:
                    SetBlackColors();
                    break;
                case OfficeColorScheme.Silver:
                    SetSilverColors();
                    break;
                // Any scheme other than Custom, Black or Silver falls back to the Blue palette.
                default:
                    SetBlueColors();
                    break;
            }

            // Runs after every branch. Palettes that leave GlyphColor2 empty get the glyph color
            // instead, which is Black in the Silver and Blue palettes.
            if (GlyphColor2.IsEmpty) GlyphColor2 = GlyphColor;
        }


        /// <summary>
        /// Builds a palette for a custom base color that is not very dark. Most surface, text,
        /// border, edit-button and disabled colors come from baseColor through GetShaded, so a
        /// change of base color moves them together. Hot and pressed highlights stay fixed.
        /// </summary>
        private void SetLightColors(Color baseColor)
        {

            // Intermediate border color. BorderColor and BorderRibbonEditColor are both derived
            // from this value rather than from baseColor directly.
            Color borderColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.Black, 15);

            ControlColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 75);
            ScrollBarColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 65);
            ControlTextColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.Black, 66);
            BorderColor = VisualStyleControlRenderer.GetShaded(borderColor, Color.White, 15);
            BorderRibbonEditColor = VisualStyleControlRenderer.GetShaded(borderColor, Color.White, 45);
            BackgroundRibbonEditColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 85);

            HotBorderColor1 = Color.FromArgb(238, 201, 88);
            HotBorderColor2 = Color.FromArgb(241, 212, 73);

            HotInnerBorderColor1 = Color.FromArgb(168, Color.White);
            HotLightColor = Color.FromArgb(249, 225, 137);
            HotLightSpotColor = Color.FromArgb(255, 255, 255);

            EditButtonColor1 = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 75);
            EditButtonColor2 = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 62);
            EditButtonColor3 = Color.Empty;
            EditButtonColor4 = Color.Empty;

            GlyphColor = Color.Black;

            DisabledGlyphColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 60);
            BorderDisabledColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 60);
            DisabledBackgroundColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 85);
            DisabledForegroundColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.FromArgb(144, 144, 144), 75);
            DisabledTextColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.FromArgb(144, 144, 144), 75);

            // Must follow the HotBorderColor1 and HotBorderColor2 assignments above, because it is
            // computed from them.
            BorderHotColor = VisualStyleControlRenderer.GetShaded(HotBorderColor1, HotBorderColor2, 50);

            // Checkbox control.
            CheckBoxBackground = Color.FromArgb(244, 244, 244);
            // Depends on CheckBoxBackground, assigned just before it. CheckBoxInnerBorder1 below
            // in turn depends on this value, so these three lines must stay in this order.
            CheckBoxBorder = VisualStyleControlRenderer.GetShaded(baseColor, CheckBoxBackground, 50);
            CheckBoxInnerColor1 = Color.FromArgb(232, 233, 235);
            CheckBoxInnerColor2 = Color.FromArgb(240, 241, 242);
            CheckBoxInnerBorder1 = VisualStyleControlRenderer.GetShaded(CheckBoxBorder, Color.FromArgb(174, 177, 181), 50);
            CheckBoxInnerBorder2 = Color.White;

            CheckBoxHotBorder = Color.FromArgb(207, 144, 55);
            CheckBoxHotInnerBorder1 = Color.FromArgb(252, 173, 93);
            CheckBoxHotInnerBorder2 = Color.FromArgb(253, 204, 155);
            CheckBoxHotInnerColor1 = Color.FromArgb(250, 237, 200);
            CheckBoxHotInnerColor2 = Color.FromArgb(252, 242, 218);
            CheckBoxHotBackground = Color.FromArgb(252, 241, 194);

            CheckBoxPressedBorder = Color.FromArgb(194, 109, 29);
            CheckBoxPressedInnerBorder1 = Color.FromArgb(252, 165, 88);
            CheckBoxPressedInnerBorder2 = Color.FromArgb(253, 203, 159);
            CheckBoxPressedInnerColor1 = Color.FromArgb(250, 224, 162);
            CheckBoxPressedInnerColor2 = Color.FromArgb(252, 237, 201);
            CheckBoxPressedBackground = Color.FromArgb(252, 231, 189);

            CheckBoxDisabledBackground = Color.White;
            CheckBoxDisabledBorder = Color.FromArgb(174, 177, 181);
            CheckBoxDisabledInnerBorder1 = Color.FromArgb(224, 226, 229);
            CheckBoxDisabledInnerBorder2 = Color.FromArgb(242, 243, 243);
            CheckBoxDisabledInnerColor1 = Color.FromArgb(238, 240, 242);
            CheckBoxDisabledInnerColor2 = Color.FromArgb(252, 252, 252);

            CheckMarkColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 25);
            CheckMarkDisabled = Color.FromArgb(176, 190, 208);

            DisabledGlyphColor = Color.FromArgb(183, 183, 183);
            BorderDisabledColor = Color.FromArgb(204, 204, 204);
            DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
            DisabledForegroundColor = Color.FromArgb(172, 168, 153);
            DisabledTextColor = Color.FromArgb(141, 141, 141);

            // Selection color mixes baseColor with a GetShaded result of a fixed blue and White.
            // Its lightness then picks one of four bands that set the final selection colors.
            SelectedBackColor = VisualStyleControlRenderer.GetShaded(baseColor, VisualStyleControlRenderer.GetShaded(Color.FromArgb(51, 153, 255), Color.White, 50), 25);
            
            // Bands: below 0.5, below 0.6, below 0.7, and 0.7 or more. The darker the band, the
            // larger the White amount passed to GetShaded (55, 45, 35, or none for the last band).
            float brightness = SelectedBackColor.GetBrightness();
            if (brightness < 0.5f)
            {
                // Более светлый цвет для более тёмной схемы
                SelectedBackColor = VisualStyleControlRenderer.GetShaded(SelectedBackColor, Color.White, 55);
                // In each band the inactive color is derived from the already-adjusted
                // SelectedBackColor. The reassignment just above must therefore come first.
                SelectedInactiveBackColor = VisualStyleControlRenderer.GetShaded(SelectedBackColor, Color.FromArgb(240, 240, 240), 40);
            }
            else if (brightness < 0.6f)
            {
                SelectedBackColor = VisualStyleControlRenderer.GetShaded(SelectedBackColor, Color.White, 45);
                // Middle band: 45 toward White for the active color, then 45 toward light gray for
                // the inactive one.
                SelectedInactiveBackColor = VisualStyleControlRenderer.GetShaded(SelectedBackColor, Color.FromArgb(240, 240, 240), 45);
            }
            else if (brightness < 0.7f)
            {
                SelectedBackColor = VisualStyleControlRenderer.GetShaded(SelectedBackColor, Color.White, 35);
                // Upper band: 35 toward White for the active color, then 50 toward light gray for
                // the inactive one.
                SelectedInactiveBackColor = VisualStyleControlRenderer.GetShaded(SelectedBackColor, Color.FromArgb(240, 240, 240), 50);
            }
            else
            {
                // для светлой схемы не надо
                SelectedInactiveBackColor = VisualStyleControlRenderer.GetShaded(SelectedBackColor, Color.FromArgb(240, 240, 240), 60);
            }

            // The light palette always uses black text on selections, active or not.
            SelectedForeColor = Color.Black;
            SelectedInactiveForeColor = Color.Black;

            GlyphColor = Color.Black;
            GlyphColor2 = Color.Black;
        }

        /// Needed for dark schemes
        private void SetDarkColors(Color baseColor)
        {
            // Dark counterpart of SetLightColors. Text, borders, edit buttons and disabled colors
            // are derived from baseColor toward White instead of Black, so they stay readable on a
            // dark base.
            ScrollBarColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 25);
            ControlTextColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 89);
            BorderColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 10);
            BorderRibbonEditColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 57);
            BackgroundRibbonEditColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 78);

            HotBorderColor1 = Color.FromArgb(247, 200, 64);
            HotBorderColor2 = Color.FromArgb(248, 212, 39);

            HotInnerBorderColor1 = Color.FromArgb(198, Color.White);
            HotLightColor = Color.FromArgb(255, 226, 119);
            HotLightSpotColor = Color.FromArgb(255, 255, 255);

            EditButtonColor1 = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 68);
            EditButtonColor2 = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 62);
            EditButtonColor3 = Color.Empty;
            EditButtonColor4 = Color.Empty;

            GlyphColor = Color.Black;

            DisabledGlyphColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 49);
            BorderDisabledColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 63);
            DisabledBackgroundColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 71);
            DisabledForegroundColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 60);
            DisabledTextColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 49);

            // Must come after the hot border colors it is computed from.
            BorderHotColor = VisualStyleControlRenderer.GetShaded(HotBorderColor1, HotBorderColor2, 50);

            // Checkbox control.
            CheckBoxBackground = Color.FromArgb(244, 244, 244);
            // Uses CheckBoxBackground from the line before. CheckBoxInnerBorder1 is then derived
            // from this result.
            CheckBoxBorder = VisualStyleControlRenderer.GetShaded(baseColor, CheckBoxBackground, 50);
            CheckBoxInnerColor1 = Color.FromArgb(232, 233, 235);
            CheckBoxInnerColor2 = Color.FromArgb(240, 241, 242);
            CheckBoxInnerBorder1 = VisualStyleControlRenderer.GetShaded(CheckBoxBorder, Color.FromArgb(174, 177, 181), 50);
            CheckBoxInnerBorder2 = Color.White;

            CheckBoxHotBorder = Color.FromArgb(207, 144, 55);
            CheckBoxHotInnerBorder1 = Color.FromArgb(252, 173, 93);
            CheckBoxHotInnerBorder2 = Color.FromArgb(253, 204, 155);
            CheckBoxHotInnerColor1 = Color.FromArgb(250, 237, 200);
            CheckBoxHotInnerColor2 = Color.FromArgb(252, 242, 218);
            CheckBoxHotBackground = Color.FromArgb(252, 241, 194);

            CheckBoxPressedBorder = Color.FromArgb(194, 109, 29);
            CheckBoxPressedInnerBorder1 = Color.FromArgb(252, 165, 88);
            CheckBoxPressedInnerBorder2 = Color.FromArgb(253, 203, 159);
            CheckBoxPressedInnerColor1 = Color.FromArgb(250, 224, 162);
            CheckBoxPressedInnerColor2 = Color.FromArgb(252, 237, 201);
            CheckBoxPressedBackground = Color.FromArgb(252, 231, 189);

            CheckBoxDisabledBackground = Color.White;
            CheckBoxDisabledBorder = Color.FromArgb(174, 177, 181);
            CheckBoxDisabledInnerBorder1 = Color.FromArgb(224, 226, 229);
            CheckBoxDisabledInnerBorder2 = Color.FromArgb(242, 243, 243);
            CheckBoxDisabledInnerColor1 = Color.FromArgb(238, 240, 242);
            CheckBoxDisabledInnerColor2 = Color.FromArgb(252, 252, 252);

            CheckMarkColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.White, 25);
            CheckMarkDisabled = Color.FromArgb(176, 190, 208);

            DisabledGlyphColor = Color.FromArgb(183, 183, 183);
            BorderDisabledColor = Color.FromArgb(204, 204, 204);
            DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
            DisabledForegroundColor = Color.FromArgb(172, 168, 153);
            DisabledTextColor = Color.FromArgb(141, 141, 141);

            // The active selection color is derived from baseColor and a fixed blue, and is shown
            // with white text. The inactive color on the next lines is derived from this one.
            SelectedBackColor = VisualStyleControlRenderer.GetShaded(baseColor, Color.FromArgb(51, 153, 255), 25);
            SelectedForeColor = Color.White;
            SelectedInactiveBackColor = VisualStyleControlRenderer.GetShaded(SelectedBackColor, Color.FromArgb(240, 240, 240), 75);
            SelectedInactiveForeColor = Color.Black;

            GlyphColor = Color.Black;
            // Light second glyph color for drawing on the dark surfaces.
            GlyphColor2 = Color.WhiteSmoke;
        }
        /// <summary>
        /// Fixed palette for the Black scheme. Besides the shared color set, it fills the base
        /// background gradient fields and the hot and pressed edit-button colors.
        /// </summary>
        private void SetBlackColors()
        {
            ControlColor = Color.FromArgb(106, 106, 106);
            ScrollBarColor = Color.FromArgb(106, 106, 106);
            ControlTextColor = Color.FromArgb(226, 226, 226);
            BorderColor = Color.FromArgb(44, 44, 44);

            BorderRibbonEditColor = Color.FromArgb(145, 145, 145);
            BackgroundRibbonEditColor = Color.FromArgb(198, 198, 198);

            HotBorderColor1 = Color.FromArgb(247, 200, 64);
            HotBorderColor2 = Color.FromArgb(248, 212, 39);

            HotInnerBorderColor1 = Color.FromArgb(198, Color.White);
            HotLightColor = Color.FromArgb(255, 226, 119);
            HotLightSpotColor = Color.FromArgb(255, 255, 255);

            bkgLightColor1 = Color.FromArgb(162, 190, 225);
            bkgLightColor2 = Color.FromArgb(194, 215, 242);

            bkgMediumColor1 = Color.FromArgb(164, 194, 234);
            bkgMediumColor2 = Color.FromArgb(136, 170, 214);

            bkgDarkDarkColor = Color.FromArgb(86, 125, 176);
            bkgDarkDarkColor2 = Color.FromArgb(101, 145, 205);

            EditButtonColor1 = Color.FromArgb(226, 226, 226);
            EditButtonColor2 = Color.FromArgb(196, 196, 196);
            EditButtonColor3 = Color.Empty;
            EditButtonColor4 = Color.Empty;


            DisabledGlyphColor = Color.FromArgb(124, 124, 124);
            BorderDisabledColor = Color.FromArgb(160, 160, 160);
            DisabledBackgroundColor = Color.FromArgb(182, 182, 182);
            DisabledForegroundColor = Color.FromArgb(152, 152, 152);
            DisabledTextColor = Color.FromArgb(124, 124, 124);


            // Computed from the two hot border colors, which are assigned earlier in this method.
            BorderHotColor = VisualStyleControlRenderer.GetShaded(HotBorderColor1, HotBorderColor2, 50);

            EditButtonHot1 = Color.FromArgb(255, 252, 226);
            EditButtonHot2 = Color.FromArgb(255, 232, 150);
            EditButtonHot3 = Color.FromArgb(255, 217, 117);
            EditButtonHot4 = Color.FromArgb(255, 231, 165);
            EditButtonHotInnerBorder = Color.FromArgb(224, 255, 255, 255);

            EditButtonPressed1 = Color.FromArgb(239, 189, 119);
            EditButtonPressed2 = Color.FromArgb(228, 213, 174);
            EditButtonPressed3 = Color.FromArgb(255, 168, 56);
            EditButtonPressed4 = Color.FromArgb(255, 212, 86);

            EditButtonPressedInnerBorder = Color.FromArgb(96, 255, 255, 255);

            // CheckBoxControl.
            CheckBoxInnerColor1 = Color.FromArgb(232, 233, 235);
            CheckBoxInnerColor2 = Color.FromArgb(240, 241, 242);
            CheckBoxInnerBorder1 = Color.FromArgb(182, 184, 186);
            CheckBoxInnerBorder2 = Color.FromArgb(202, 203, 205);
            CheckBoxBorder = Color.FromArgb(137, 139, 140);
            CheckBoxBackground = Color.FromArgb(242, 243, 245);

            CheckBoxHotBorder = Color.FromArgb(207, 144, 55);
            CheckBoxHotInnerBorder1 = Color.FromArgb(252, 173, 93);
            CheckBoxHotInnerBorder2 = Color.FromArgb(253, 204, 155);
            CheckBoxHotInnerColor1 = Color.FromArgb(250, 237, 200);
            CheckBoxHotInnerColor2 = Color.FromArgb(252, 242, 218);
            CheckBoxHotBackground = Color.FromArgb(252, 241, 194);

            CheckBoxPressedBorder = Color.FromArgb(194, 109, 29);
            CheckBoxPressedInnerBorder1 = Color.FromArgb(252, 165, 88);
            CheckBoxPressedInnerBorder2 = Color.FromArgb(253, 203, 159);
            CheckBoxPressedInnerColor1 = Color.FromArgb(250, 224, 162);
            CheckBoxPressedInnerColor2 = Color.FromArgb(252, 237, 201);
            CheckBoxPressedBackground = Color.FromArgb(252, 231, 189);

            CheckBoxDisabledBackground = Color.White;
            CheckBoxDisabledBorder = Color.FromArgb(174, 177, 181);
            CheckBoxDisabledInnerBorder1 = Color.FromArgb(224, 226, 229);
            CheckBoxDisabledInnerBorder2 = Color.FromArgb(242, 243, 243);
            CheckBoxDisabledInnerColor1 = Color.FromArgb(238, 240, 242);
            CheckBoxDisabledInnerColor2 = Color.FromArgb(252, 252, 252);

            CheckMarkColor = Color.FromArgb(112, 114, 115);
            CheckMarkDisabled = Color.FromArgb(176, 190, 208);

            DisabledGlyphColor = Color.FromArgb(183, 183, 183);
            BorderDisabledColor = Color.FromArgb(204, 204, 204);
            DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
            DisabledForegroundColor = Color.FromArgb(172, 168, 153);
            DisabledTextColor = Color.FromArgb(141, 141, 141);


            // The selection color is derived from Black and the fixed blue rather than from
            // BaseColor, so it ignores any custom color.
            SelectedBackColor = VisualStyleControlRenderer.GetShaded(Color.Black, Color.FromArgb(51, 153, 255), 25);
            SelectedForeColor = Color.White;
            SelectedInactiveBackColor = VisualStyleControlRenderer.GetShaded(SelectedBackColor, Color.FromArgb(240, 240, 240), 75);

            GlyphColor = Color.Black;
            // Set directly, so the GlyphColor fallback in SetColors does not apply to this scheme.
            GlyphColor2 = Color.WhiteSmoke;
        }
        /// <summary>
        /// Fixed palette for the Silver scheme. It leaves GlyphColor2 unset, so SetColors fills it
        /// from GlyphColor.
        /// </summary>
        private void SetSilverColors()
        {
            ControlColor = Color.FromArgb(220, 226, 232);
            ControlTextColor = Color.FromArgb(59, 59, 59);
            BorderColor = Color.FromArgb(157, 159, 161);
            ScrollBarColor = Color.FromArgb(220, 226, 232);

            BorderRibbonEditColor = Color.FromArgb(211, 214, 217);
            BackgroundRibbonEditColor = Color.FromArgb(255, 255, 255);

            HotBorderColor1 = Color.FromArgb(241, 202, 88);
            HotBorderColor2 = Color.FromArgb(246, 216, 75);

            HotInnerBorderColor1 = Color.FromArgb(178, Color.White);
            HotLightColor = Color.FromArgb(252, 227, 138);
            HotLightSpotColor = Color.FromArgb(255, 255, 255);

            bkgLightColor1 = Color.FromArgb(162, 190, 225);
            bkgLightColor2 = Color.FromArgb(194, 215, 242);

            bkgMediumColor1 = Color.FromArgb(164, 194, 234);
            bkgMediumColor2 = Color.FromArgb(136, 170, 214);

            bkgDarkDarkColor = Color.FromArgb(86, 125, 176);
            bkgDarkDarkColor2 = Color.FromArgb(101, 145, 205);

            EditButtonColor1 = Color.FromArgb(247, 250, 252);
            EditButtonColor2 = Color.FromArgb(231, 234, 238);
            EditButtonColor3 = Color.Empty;
            EditButtonColor4 = Color.Empty;

            GlyphColor = Color.Black;

            DisabledGlyphColor = Color.FromArgb(203, 206, 209);
            BorderDisabledColor = Color.FromArgb(228, 231, 235);
            DisabledBackgroundColor = Color.FromArgb(250, 250, 250);
            DisabledForegroundColor = Color.FromArgb(94, 94, 94);
            DisabledTextColor = Color.FromArgb(94, 94, 94);


            // Needs HotBorderColor1 and HotBorderColor2 set earlier in this method.
            BorderHotColor = VisualStyleControlRenderer.GetShaded(HotBorderColor1, HotBorderColor2, 50);

            // Checkbox control.
            CheckBoxInnerColor1 = Color.FromArgb(232, 233, 235);
            CheckBoxInnerColor2 = Color.FromArgb(238, 239, 240);
            CheckBoxInnerBorder1 = Color.FromArgb(182, 184, 186);
            CheckBoxInnerBorder2 = Color.FromArgb(202, 203, 205);
            CheckBoxBorder = Color.FromArgb(137, 139, 140);
            CheckBoxBackground = Color.FromArgb(242, 243, 245);

            CheckBoxHotBorder = Color.FromArgb(207, 144, 55);
            CheckBoxHotInnerBorder1 = Color.FromArgb(252, 173, 93);
            CheckBoxHotInnerBorder2 = Color.FromArgb(253, 204, 155);
            CheckBoxHotInnerColor1 = Color.FromArgb(250, 237, 200);
            CheckBoxHotInnerColor2 = Color.FromArgb(252, 242, 218);
            CheckBoxHotBackground = Color.FromArgb(252, 241, 194);

            CheckBoxPressedBorder = Color.FromArgb(194, 109, 29);
            CheckBoxPressedInnerBorder1 = Color.FromArgb(252, 165, 88);
            CheckBoxPressedInnerBorder2 = Color.FromArgb(253, 203, 159);
            CheckBoxPressedInnerColor1 = Color.FromArgb(250, 224, 162);
            CheckBoxPressedInnerColor2 = Color.FromArgb(252, 237, 201);
            CheckBoxPressedBackground = Color.FromArgb(252, 231, 189);

            CheckBoxDisabledBackground = Color.White;
            CheckBoxDisabledBorder = Color.FromArgb(174, 177, 181);
            CheckBoxDisabledInnerBorder1 = Color.FromArgb(224, 226, 229);
            CheckBoxDisabledInnerBorder2 = Color.FromArgb(242, 243, 243);
            CheckBoxDisabledInnerColor1 = Color.FromArgb(238, 240, 242);
            CheckBoxDisabledInnerColor2 = Color.FromArgb(252, 252, 252);

            CheckMarkColor = Color.FromArgb(113, 115, 116);
            CheckMarkDisabled = Color.FromArgb(176, 190, 208);

            DisabledGlyphColor = Color.FromArgb(141, 141, 141);
            BorderDisabledColor = Color.FromArgb(204, 204, 204);
            DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
            DisabledForegroundColor = Color.FromArgb(141, 141, 141);
            DisabledTextColor = Color.FromArgb(141, 141, 141);

            SelectedBackColor = Color.FromArgb(167, 205, 240);
            SelectedForeColor = Color.Black;
            SelectedInactiveBackColor = Color.FromArgb(197, 206, 216);
            SelectedInactiveForeColor = Color.Black;
        }
        /// <summary>
        /// Fixed palette for the Blue scheme, which is also the default for unlisted schemes. It
        /// sets the hot and pressed edit-button colors, with EditButtonHot4 left empty.
        /// </summary>
        private void SetBlueColors()
        {
            ControlColor = Color.FromArgb(207, 221, 238);
            ControlTextColor = Color.FromArgb(30, 57, 91);
            BorderColor = Color.FromArgb(139, 160, 188);

            BorderRibbonEditColor = Color.FromArgb(177, 192, 214);
            BackgroundRibbonEditColor = Color.FromArgb(237, 245, 253);

            HotBorderColor1 = Color.FromArgb(238, 201, 88);
            HotBorderColor2 = Color.FromArgb(241, 212, 73);

            HotInnerBorderColor1 = Color.FromArgb(168, Color.White);
            HotLightColor = Color.FromArgb(249, 225, 137);
            HotLightSpotColor = Color.FromArgb(255, 255, 255);

            bkgLightColor1 = Color.FromArgb(162, 190, 225);
            bkgLightColor2 = Color.FromArgb(194, 215, 242);

            bkgMediumColor1 = Color.FromArgb(164, 194, 234);
            bkgMediumColor2 = Color.FromArgb(136, 170, 214);

            bkgDarkDarkColor = Color.FromArgb(86, 125, 176);
            bkgDarkDarkColor2 = Color.FromArgb(101, 145, 205);

            EditButtonColor1 = Color.FromArgb(236, 245, 253);
            EditButtonColor2 = Color.FromArgb(212, 229, 246);
            EditButtonColor3 = Color.Empty;
            EditButtonColor4 = Color.Empty;

            GlyphColor = Color.Black;

            DisabledGlyphColor = Color.FromArgb(206, 221, 237);
            BorderDisabledColor = Color.FromArgb(206, 221, 237);
            DisabledBackgroundColor = Color.FromArgb(237, 245, 253);
            DisabledForegroundColor = Color.FromArgb(167, 167, 167);
            DisabledTextColor = Color.FromArgb(167, 167, 167);

            // Computed from the hot border colors assigned above.
            BorderHotColor = VisualStyleControlRenderer.GetShaded(HotBorderColor1, HotBorderColor2, 50);

            EditButtonHot1 = Color.FromArgb(251, 235, 169);
            EditButtonHot2 = Color.FromArgb(249, 225, 133);
            EditButtonHot3 = Color.FromArgb(250, 243, 208);
            EditButtonHot4 = Color.Empty;
            EditButtonHotInnerBorder = Color.FromArgb(224, 255, 255, 255);

            EditButtonPressed1 = Color.FromArgb(255, 228, 138);
            EditButtonPressed2 = Color.FromArgb(228, 213, 174);
            EditButtonPressed3 = Color.FromArgb(255, 168, 56);
            EditButtonPressed4 = Color.FromArgb(255, 212, 86);

            // The pressed inner border is a translucent orange here, while the Black palette uses
            // translucent white.
            EditButtonPressedInnerBorder = Color.FromArgb(96, 194, 119, 43);


            // Checkbox control.
            CheckBoxInnerColor1 = Color.FromArgb(232, 233, 235);
            // Derived from CheckBoxInnerColor1, so that line must stay before this one.
            CheckBoxInnerColor2 = VisualStyleControlRenderer.GetShaded(CheckBoxInnerColor1, Color.FromArgb(244, 244, 244), 50);
            CheckBoxInnerBorder1 = Color.FromArgb(162, 172, 185);
            CheckBoxInnerBorder2 = Color.White;
            CheckBoxBorder = Color.FromArgb(171, 193, 222);
            CheckBoxBackground = Color.FromArgb(244, 244, 244);

            CheckBoxHotBorder = Color.FromArgb(207, 144, 55);
            CheckBoxHotInnerBorder1 = Color.FromArgb(252, 173, 93);
            CheckBoxHotInnerBorder2 = Color.FromArgb(253, 204, 155);
            CheckBoxHotInnerColor1 = Color.FromArgb(250, 237, 200);
            CheckBoxHotInnerColor2 = Color.FromArgb(252, 242, 218);
            CheckBoxHotBackground = Color.FromArgb(252, 241, 194);

            CheckBoxPressedBorder = Color.FromArgb(194, 109, 29);
            CheckBoxPressedInnerBorder1 = Color.FromArgb(252, 165, 88);
            CheckBoxPressedInnerBorder2 = Color.FromArgb(253, 203, 159);
            CheckBoxPressedInnerColor1 = Color.FromArgb(250, 224, 162);
            CheckBoxPressedInnerColor2 = Color.FromArgb(252, 237, 201);
            CheckBoxPressedBackground = Color.FromArgb(252, 231, 189);

            CheckBoxDisabledBackground = Color.White;
            CheckBoxDisabledBorder = Color.FromArgb(174, 177, 181);
            CheckBoxDisabledInnerBorder1 = Color.FromArgb(224, 226, 229);
            CheckBoxDisabledInnerBorder2 = Color.FromArgb(242, 243, 243);
            CheckBoxDisabledInnerColor1 = Color.FromArgb(238, 240, 242);
            CheckBoxDisabledInnerColor2 = Color.FromArgb(252, 252, 252);

            CheckMarkColor = Color.FromArgb(72, 105, 148);
            CheckMarkDisabled = Color.FromArgb(176, 190, 208);

            DisabledGlyphColor = Color.FromArgb(141, 141, 141);
            BorderDisabledColor = Color.FromArgb(177, 187, 198);
            DisabledBackgroundColor = Color.FromArgb(239, 239, 239);
            DisabledForegroundColor = Color.FromArgb(172, 168, 153);
            DisabledTextColor = Color.FromArgb(172, 168, 153);

            SelectedBackColor = Color.FromArgb(167, 205, 240);
            SelectedForeColor = Color.Black;
            SelectedInactiveBackColor = Color.FromArgb(197, 206, 216);
            SelectedInactiveForeColor = Color.Black;
        }
        #endregion

        /// <summary>
        /// Fixed at false for every color scheme of this renderer.
        /// </summary>
        protected override bool DrawHighlightOnArrows
        {
            get { return false; }
        }

        /// <summary>
        /// Fills the button with a vertical gradient from EditButtonColor1 to EditButtonColor2. The
        /// brush rectangle reaches one pixel beyond r at the top and bottom, so the filled rows sit
        /// just inside both end colors. For example, a 20-pixel-high r gets a 22-pixel brush
        /// starting at r.Y - 1.
        /// </summary>
        protected override void DrawEditButtonNormal(Graphics g, Rectangle r)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(Rectangle.Inflate(r, 0, 1), EditButtonColor1, EditButtonColor2, LinearGradientMode.Vertical))
            {
                g.FillRectangle(brush, r);
            }
        }
        protected override void DrawEditButtonPressed(Graphics g, Rectangle r)
        {
            // Used only as a size guard. Its height comes out as r.Height - 1, so nothing is drawn
            // when r is one pixel high or less.
            Rectangle r2 = Rectangle.Inflate(r, -1, -1);
            r2.Y -= 1;
            r2.Height += 1;
            if (r2.Height <= 0) return;

            // The fill itself covers r inset by one pixel on every side, leaving the border row
            // free.
            Rectangle rectangle = r;
            rectangle.Inflate(-1, -1);

            Brush backBrush = new SolidBrush(this.PressedLightColor);
            g.FillRectangle(backBrush, rectangle);
            backBrush.Dispose();
        }

        /// <summary>
        /// Same size guard and one-pixel inset as the pressed state. After the solid HotLightColor
        /// fill, the glow is painted over the same inset rectangle.
        /// </summary>
        protected override void DrawEditButtonHot(Graphics g, Rectangle r)
        {
            Rectangle r2 = Rectangle.Inflate(r, -1, -1);
            r2.Y -= 1;
            r2.Height += 1;
            if (r2.Height <= 0) return;

            Rectangle rectangle = r;
            rectangle.Inflate(-1, -1);

            Brush backBrush = new SolidBrush(this.HotLightColor);
            g.FillRectangle(backBrush, rectangle);
            backBrush.Dispose();

            this.DrawLightSpotGlow(g, rectangle, this.HotLightSpotColor);
        }

        /// <summary>
        /// Paints a soft glow inside bounds. It saves the clip and smoothing mode, clips drawing to
        /// bounds, and then fills three gradients, restoring both settings at the end. First comes
        /// a faint white edge glow, then an ellipse centered on the bottom edge, then a fainter
        /// ellipse centered on the top edge.
        /// </summary>
        private void DrawLightSpotGlow(Graphics gr, Rectangle bounds, Color color)
        {
            Rectangle r = Rectangle.Empty;
            r = bounds;
            if (r.Width <= 0 || r.Height <= 0) return;
            // Graphics.Clip returns a copy, so oldClip belongs to this method and is disposed
            // after being set back.
            Region oldClip = gr.Clip;
            Region newClip = new Region(bounds);
            gr.Clip = newClip;
            SmoothingMode oldMode = gr.SmoothingMode;
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            GraphicsPath p = new GraphicsPath();
            p.AddRectangle(r);
            // Rectangle gradient with an empty center and white at alpha 10 on the edges. This
            // gives a barely visible brightening toward the border.
            PathGradientBrush pb = new PathGradientBrush(p);
            pb.CenterColor = Color.Empty;
            pb.SurroundColors = new Color[] { Color.FromArgb(10, Color.White) };
            pb.CenterPoint = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            gr.FillRectangle(pb, bounds);
            p.Dispose();
            pb.Dispose();
            // Ellipse 18 pixels high centered on the bottom edge, widened by a third of the width
            // on each side. For 30 × 20 bounds at (0, 0) this is (-10, 11, 50, 18); the clip keeps
            // only its upper half inside the button.
            r = new Rectangle(bounds.X - bounds.Width / 3, bounds.Top + bounds.Height - 9, bounds.Width + bounds.Width / 3 * 2, 18);
            if (r.Width <= 0 || r.Height <= 0) return;
            p = new GraphicsPath();
            p.AddEllipse(r);
            pb = new PathGradientBrush(p);
            pb.CenterColor = color;
            pb.SurroundColors = new Color[] { Color.FromArgb(0, Color.White) };
            pb.CenterPoint = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            // The same path is filled twice: first with the given color at the center, then with
            // half-transparent white. The two layers together brighten the middle of the bottom
            // edge.
            gr.FillPath(pb, p);
            pb.CenterColor = Color.FromArgb(125, Color.White);
            gr.FillPath(pb, p);
            p.Dispose();
            pb.Dispose();

            // Ellipse 14 pixels high centered on the top edge, with the same side overhang. For 30
            // × 20 bounds at (0, 0) this is (-10, -7, 50, 14).
            r = new Rectangle(bounds.X - bounds.Width / 3, bounds.Top - 7, bounds.Width + bounds.Width / 3 * 2, 14);
            p = new GraphicsPath();
            p.AddEllipse(r);
            pb = new PathGradientBrush(p);
            color = Color.FromArgb(100, Color.White);
            pb.CenterColor = color;
            pb.SurroundColors = new Color[] { Color.Transparent };
            pb.CenterPoint = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            gr.FillPath(pb, p);
            p.Dispose();
            pb.Dispose();
            gr.Clip = oldClip;
            oldClip.Dispose();
            newClip.Dispose();
            gr.SmoothingMode = oldMode;
        }
       


        /// <summary>
        /// Draws the hot border as two rings. First an inner ring, inset by one pixel, in
        /// HotInnerBorderColor1, drawn with the caller's smoothing mode. Then the antialiased outer
        /// ring with a vertical gradient from HotBorderColor1 to HotBorderColor2. The smoothing
        /// mode is restored afterwards.
        /// </summary>
        protected override void DrawBorderHotCore(Graphics g, Rectangle r, bool roundLeftSide, bool roundRightSide)
        {
            SmoothingMode oldMode = g.SmoothingMode;
            Rectangle bounds = Rectangle.Inflate(r, -1, -1);
            using (Pen pen = new Pen(this.HotInnerBorderColor1))
            {
                DrawButtonBorderPath(g, bounds, pen, roundLeftSide, roundRightSide);
            }

            // Main border
            int hh = 67;
            // The gradient is at least 67 pixels tall, and starts one pixel above r. Taller
            // borders stretch it to r.Height + 1 so the bottom row stays inside the brush. For
            // r.Height 22, the border covers only the first 23 of the 67 pixels, so it never
            // reaches HotBorderColor2. For r.Height 80, the brush is 81 tall.
            if (r.Height + 1 > hh) hh = r.Height + 1;
            Rectangle r2 = new Rectangle(r.X, r.Top - 1, r.Width, hh);

            LinearGradientBrush brush;
            brush = new LinearGradientBrush(r2, this.HotBorderColor1, this.HotBorderColor2, LinearGradientMode.Vertical);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(brush))
            {
                DrawButtonBorderPath(g, r, pen, roundLeftSide, roundRightSide);
            }
            brush.Dispose();
            g.SmoothingMode = oldMode;
        }

        /// <summary>
        /// Draws the pressed border in two steps. First the antialiased outer ring, with the same
        /// 67-pixel-minimum gradient rule as the hot border but using BorderPressedColor1 and
        /// BorderPressedColor2. Then three inner rings drawn with the caller's smoothing mode.
        /// </summary>
        protected override void DrawBorderPressedCore(Graphics g, Rectangle bounds, bool roundLeftSide, bool roundRightSide)
        {
            SmoothingMode oldMode = g.SmoothingMode;
            int hh = 67;
            if (bounds.Height + 1 > hh) hh = bounds.Height + 1;
            Rectangle r2 = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, hh);
            LinearGradientBrush brush;
            brush = new LinearGradientBrush(r2, this.BorderPressedColor1, this.BorderPressedColor2, LinearGradientMode.Vertical);

            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(brush))
            {
                DrawButtonBorderPath(g, bounds, pen, roundLeftSide, roundRightSide);
            }
            brush.Dispose();

            // Alphas for the three inner rings, from outside in, so the inner highlight fades
            // toward the center of the button.
            int[] alphas = new int[] { 255, 125, 35 };

            g.SmoothingMode = oldMode;
            for (int i = 0; i < 3; i++)
            {
                // Each pass shrinks bounds by one more pixel before drawing. The rings therefore
                // sit at insets 1, 2 and 3, each with its own vertical gradient from
                // PressedInnerBorderColor1 to PressedInnerBorderColor2.
                bounds.Inflate(-1, -1);
                brush = new LinearGradientBrush(bounds, Color.FromArgb(alphas[i], this.PressedInnerBorderColor1), Color.FromArgb(alphas[i], this.PressedInnerBorderColor2), LinearGradientMode.Vertical);
                using (Pen pen = new Pen(brush))
                {
                    DrawButtonBorderPath(g, bounds, pen, roundLeftSide, roundRightSide);
                }
                brush.Dispose();
            }
        }



        /// <summary>
        /// Draws a triangular arrow as stacked horizontal lines. The size comes from rect.Width / 4
        /// (c): the first row is 2c - 1 pixels wide and each later row is two pixels narrower. A
        /// positive direction stacks rows downward from the wide row, which makes the arrow point
        /// down; otherwise they stack upward from the bottom, which makes it point up.
        /// </summary>
        public override void DrawButtonArrow(Graphics g, Rectangle rect, int direction, bool hot, bool pressed, bool disabled)
        {
            int c = rect.Width / 4;
            if (c <= 0) return;
            // Example with rect.Width 16: c = 4 and the first row is 7 pixels wide. The rows are
            // then 7, 5, 3 and 1 pixels, four rows in all, matching c.
            int height = c * 2 - 1;
            if (height <= 0) return;

            int y;
            if (direction > 0)
            {
                // Pointing down, the wide row is at the top of a c-pixel-high block centered
                // vertically in rect.
                y = rect.Top + (rect.Height - c) / 2;
            }
            else
            {
                // Pointing up, drawing starts on the bottom row of the same centered block. The
                // rows then climb because direction is added to y.
                y = rect.Top + (rect.Height - c) / 2 + c - 1;
            }

            // Centers the widest row horizontally. With width 16 and a 7-pixel row this is
            // rect.Left + 4.
            int x = rect.Left + (rect.Width - height) / 2;
            Pen arrowPen = null;
            // The gradient area is wider and taller than the arrow: x - 3 and 14 wide by 8 tall in
            // the width-16 example. The arrow therefore shows only part of the fade from alpha 80
            // to alpha 245 of GlyphColor.
            Rectangle rectBrush = new Rectangle(x - height / 2, y - c / 2, height * 2, c * 2);


            if (!disabled)
            {
                Color arrowColor1 = Color.FromArgb(80, this.GlyphColor);
                Color arrowColor2 = Color.FromArgb(245, this.GlyphColor);

                LinearGradientBrush arrowBrush = new LinearGradientBrush(rectBrush, arrowColor1, arrowColor2, LinearGradientMode.ForwardDiagonal);
                arrowPen = new Pen(arrowBrush);
                arrowBrush.Dispose();
            }
            else
            {
                // Disabled arrows use a plain pen in DisabledGlyphColor with no gradient. The hot
                // and pressed flags are not read.
                arrowPen = new Pen(this.DisabledGlyphColor);
            }

            // Each pass shifts x right by one and trims two pixels, keeping the rows centered. The
            // pass for width 1 draws a half-pixel line so a single point still shows; the next
            // width is negative and ends the loop.
            while (height >= 0)
            {
                if (height == 1)
                {
                    g.DrawLine(arrowPen, x, y, (float)(x + 0.5), y);
                }
                else
                {
                    g.DrawLine(arrowPen, x, y, x + height - 1, y);
                }
                x++;
                height -= 2;
                // Direction is added to y each row, so a value of ±1 gives adjacent rows.
                y += direction;
            }
            arrowPen.Dispose();
        }
    }
}
