/*
 * Builds the 44-slot colour palette that dock panels read through the PanelColors indexer. Refresh
 * fills it in one of two ways. With the Office2003 style and themes in use, it first tries
 * LoadThemeColors, which writes fixed RGB values when the ExplorerBar theme colour matches one of
 * three known triples. Otherwise it derives the colours from scheme colours through SchemeColor
 * and Janusf.a, with one branch for Office2003 and one for every other style. Setting VisualStyle
 * or UseThemes to a new value reruns Refresh, and the indexer returns whatever the last Refresh
 * left in the array.
 */
using System;
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.UI.Dock
{
    internal class PanelColorTable
    {
        /// <summary>
        /// Size of the palette: every PanelColors value read through the indexer must cast to
        /// 0..43, or the array access throws IndexOutOfRangeException.
        /// </summary>
        private const int ColorCount = 44;

        private PanelVisualStyle visualStyle;
        private bool useThemes;
        /// <summary>
        /// Protected, so derived types can read and overwrite the slots directly without going
        /// through Refresh.
        /// </summary>
        protected Color[] colors = new Color[ColorCount];
        /// <summary>
        /// Cleared at the start of each Refresh and set only by the first RGB match in
        /// LoadThemeColors, so it reflects the most recent Refresh only.
        /// </summary>
        private bool isOliveTheme;

        // The colour scheme whose colours the palette mixes; without one, the system colours.
        internal JanusColorScheme ColorScheme;

        /// <summary>
        /// Casts the enum to its int value and returns that slot; there is no range check beyond
        /// the array's own.
        /// </summary>
        internal Color this[PanelColors color]
        {
            get { return colors[(int)color]; }
        }

        internal PanelVisualStyle VisualStyle
        {
            get { return visualStyle; }
            set
            {
                // The value is compared first, so assigning the current style skips the rebuild;
                // changing both VisualStyle and UseThemes to new values runs Refresh twice.
                if (visualStyle != value)
                {
                    visualStyle = value;
                    Refresh();
                }
            }
        }

        internal bool UseThemes
        {
            get { return useThemes; }
            set
            {
                if (useThemes != value)
                {
                    useThemes = value;
                    Refresh();
                }
            }
        }

        internal bool IsOliveTheme
        {
            get { return isOliveTheme; }
        }

        /// <summary>
        /// Every scheme-based colour in Refresh goes through here, passing the ColorScheme field
        /// with the name to JNSCB.a.
        /// </summary>
        private Color SchemeColor(ColorName name)
        {
            return JNSCB.a(name, ColorScheme);
        }

        private bool ThemesAvailable()
        {
            // UseThemes is tested first, so ThemeSupport.d is not called at all while the flag is
            // false.
            return useThemes && Janus.Windows.UI.Internal.ThemeSupport.d();
        }

        /// <summary>
        /// Rebuilds the array in place, so readers of the indexer see the new colours as soon as it
        /// returns.
        /// </summary>
        internal void Refresh()
        {
            // Reset before any branch runs, so falling back to computed colours after an
            // olive-themed run does not leave the flag set.
            isOliveTheme = false;
            // LoadThemeColors writes nothing when it returns false, so execution continues below;
            // the computed palette then writes every slot except 38 and 43, which keep their
            // earlier values.
            if (visualStyle == PanelVisualStyle.Office2003 && ThemesAvailable() && LoadThemeColors())
                return;

            Color selectedBack = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Control), SchemeColor(ColorName.Highlight), 0.1f);
            Color lightBack = Janus.Windows.UI.Janusf.a(selectedBack, SchemeColor(ColorName.Window), 0.33f);
            // Mean of the three channels scaled to 0..1; for example, lightBack (240, 240, 240)
            // gives 720 / 3 / 255 ≈ 0.94.
            float brightness = (lightBack.R + lightBack.G + lightBack.B) / 3f / 255f;
            // With 0.94 this branch runs: darken = 0.94 - 0.45 = 0.49, so Janusf.a gets factor 1 -
            // 0.49 = 0.51 with Color.Black. A brightness below 0.85 just uses lightBack as
            // selectedBack.
            if (brightness >= 0.85f)
            {
                float darken = brightness - 0.45f;
                selectedBack = Janus.Windows.UI.Janusf.a(Janus.Windows.UI.Janusf.a(selectedBack, Color.Black, 1f - darken), SchemeColor(ColorName.Window), 0.33f);
            }
            else
            {
                selectedBack = lightBack;
            }
            // Computed once and reused for slot 15 below, and for slots 33, 34 and 16 in the
            // Office2003 branch.
            Color hotBack = Janus.Windows.UI.Janusf.a(Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Control), SchemeColor(ColorName.Highlight), 0.8f), SchemeColor(ColorName.Window), 0.53f);

            // The slots set from here down to slot 42 are shared by every style; the two style
            // branches below fill the remaining slots except 38 and 43.
            colors[41] = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.ControlDark), SystemColors.ControlLightLight, 0.7f);
            colors[26] = SchemeColor(ColorName.ControlDark);
            colors[2] = SchemeColor(ColorName.ControlText);
            colors[5] = SchemeColor(ColorName.Window);
            colors[27] = SchemeColor(ColorName.ControlDark);
            colors[11] = SchemeColor(ColorName.Window);
            // Read from SystemColors rather than through SchemeColor, so this slot does not follow
            // ColorScheme; the same holds for part of slot 41, and for slots 6 and 35 in the
            // non-Office2003 branch.
            colors[9] = SystemColors.AppWorkspace;
            colors[8] = SchemeColor(ColorName.ControlText);
            colors[25] = SchemeColor(ColorName.ControlText);
            colors[14] = SchemeColor(ColorName.HighlightText);
            colors[17] = Color.Empty;
            colors[31] = SchemeColor(ColorName.Control);
            colors[32] = SchemeColor(ColorName.ControlText);
            colors[30] = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Control), Color.Black, 0.54f);
            colors[36] = SchemeColor(ColorName.Highlight);
            colors[37] = SchemeColor(ColorName.Control);
            colors[39] = SchemeColor(ColorName.ControlText);
            colors[18] = selectedBack;
            colors[15] = hotBack;
            colors[12] = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Highlight), SchemeColor(ColorName.Window), 0.5f);
            colors[42] = SchemeColor(ColorName.GrayText);

            // Office2003 reaches this point when themes are off or unavailable, or when no theme
            // colour matched; the early return skips the values for other styles.
            if (visualStyle == PanelVisualStyle.Office2003)
            {
                colors[21] = SchemeColor(ColorName.Control);
                colors[22] = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Control), SchemeColor(ColorName.Window), 0.21f);
                colors[0] = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Control), SchemeColor(ColorName.Window), 0.27f);
                colors[1] = SchemeColor(ColorName.Control);
                colors[3] = SchemeColor(ColorName.Control);
                colors[4] = SchemeColor(ColorName.ControlDark);
                colors[6] = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Control), SchemeColor(ColorName.Window), 0.21f);
                colors[7] = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Control), SchemeColor(ColorName.Window), 0.96f);
                colors[23] = SchemeColor(ColorName.Window);
                colors[24] = SchemeColor(ColorName.Control);
                colors[28] = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Control), SchemeColor(ColorName.Window), 0.21f);
                colors[33] = hotBack;
                colors[34] = hotBack;
                colors[35] = SchemeColor(ColorName.ControlText);
                colors[20] = SchemeColor(ColorName.ControlText);
                colors[10] = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Window), SchemeColor(ColorName.Control), 0.5f);
                colors[19] = selectedBack;
                colors[13] = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Highlight), SchemeColor(ColorName.Window), 0.5f);
                colors[16] = hotBack;
                colors[29] = Color.White;
                // Copies the value just stored in slot 28, so slot 28 has to be assigned before
                // this line.
                colors[40] = colors[28];
                return;
            }

            // For every other style, several slots that the Office2003 branch fills with real
            // colours are set to Color.Empty instead.
            colors[21] = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Control), SchemeColor(ColorName.Info), 0.5f);
            colors[22] = Color.Empty;
            colors[0] = SchemeColor(ColorName.Control);
            colors[1] = Color.Empty;
            colors[3] = SchemeColor(ColorName.ControlDark);
            colors[4] = Color.Empty;
            colors[6] = SystemColors.ControlLight;
            colors[7] = Color.Empty;
            colors[23] = SchemeColor(ColorName.Control);
            colors[24] = Color.Empty;
            colors[28] = SchemeColor(ColorName.Control);
            colors[33] = SchemeColor(ColorName.ActiveCaption);
            colors[34] = Color.Empty;
            colors[35] = SystemColors.ActiveCaptionText;
            colors[20] = Color.Empty;
            colors[10] = SchemeColor(ColorName.Control);
            colors[19] = Color.Empty;
            colors[13] = Color.Empty;
            colors[16] = Color.Empty;
            colors[29] = Janus.Windows.UI.Janusf.a(SchemeColor(ColorName.Control), SchemeColor(ColorName.Info), 0.5f);
            colors[40] = Color.Empty;
        }

        /// <summary>
        /// Returns true only when the theme colour matches one of three exact RGB triples, after
        /// writing every slot except 43. Any other colour closes the theme handle and returns false
        /// before any slot is written.
        /// </summary>
        private bool LoadThemeColors()
        {
            IntPtr theme = Janus.Windows.UI.BRARORA.OpenThemeData(IntPtr.Zero, "ExplorerBar");
            // Reads system colour index 13 from the ExplorerBar theme and converts the OLE value
            // to a Color; only R, G and B are compared below.
            Color highlight = ColorTranslator.FromOle(Janus.Windows.UI.BRARORA.GetThemeSysColor(theme, 13));

            // Each channel must match exactly: (147, 160, 113), for example, fails all three tests
            // and ends in the false return.
            if (highlight.R == 147 && highlight.G == 160 && highlight.B == 112)
            {
                isOliveTheme = true;
                colors[41] = Color.FromArgb(96, 128, 88);
                colors[21] = Color.FromArgb(217, 217, 167);
                colors[22] = Color.FromArgb(242, 241, 228);
                colors[37] = Color.Empty;
                colors[38] = Color.Empty;
                colors[39] = Color.Black;
                colors[26] = Color.FromArgb(96, 128, 88);
                colors[0] = Color.FromArgb(237, 242, 212);
                colors[1] = Color.FromArgb(181, 196, 143);
                colors[2] = Color.Black;
                colors[3] = Color.FromArgb(175, 192, 130);
                colors[4] = Color.FromArgb(99, 122, 68);
                colors[5] = Color.White;
                colors[27] = Color.FromArgb(116, 134, 94);
                colors[9] = Color.FromArgb(151, 160, 123);
                colors[6] = Color.FromArgb(242, 241, 228);
                colors[7] = Color.FromArgb(218, 218, 170);
                colors[8] = Color.Black;
                colors[23] = Color.FromArgb(234, 240, 207);
                colors[24] = Color.FromArgb(177, 192, 140);
                colors[25] = Color.Black;
                colors[28] = Color.FromArgb(242, 241, 228);
                colors[31] = colors[23];
                colors[32] = colors[25];
                colors[40] = Color.FromArgb(242, 241, 228);
                colors[30] = Color.Black;
                // Derived from slots 21 and 22 set earlier in this branch, so those assignments
                // must come first; the third branch copies slot 28 instead.
                colors[10] = Janus.Windows.UI.Janusf.a(colors[21], colors[22], 0.5f);
            }
            else if (highlight.R == 178 && highlight.G == 180 && highlight.B == 191)
            {
                colors[41] = Color.FromArgb(106, 109, 146);
                colors[21] = Color.FromArgb(215, 215, 229);
                colors[22] = Color.FromArgb(243, 243, 247);
                colors[37] = Color.Empty;
                colors[38] = Color.Empty;
                colors[39] = Color.Black;
                colors[26] = Color.FromArgb(124, 124, 148);
                colors[0] = Color.FromArgb(240, 240, 248);
                colors[1] = Color.FromArgb(147, 145, 176);
                colors[2] = Color.Black;
                colors[3] = Color.FromArgb(168, 167, 191);
                colors[4] = Color.FromArgb(112, 111, 145);
                colors[5] = Color.White;
                colors[27] = Color.FromArgb(122, 121, 153);
                colors[9] = Color.FromArgb(155, 154, 179);
                colors[6] = Color.FromArgb(243, 243, 247);
                colors[7] = Color.FromArgb(216, 216, 230);
                colors[8] = Color.Black;
                colors[23] = Color.FromArgb(225, 226, 236);
                colors[24] = Color.FromArgb(149, 147, 177);
                colors[25] = Color.Black;
                colors[28] = Color.FromArgb(243, 243, 247);
                colors[31] = colors[23];
                colors[32] = colors[25];
                colors[40] = Color.FromArgb(243, 243, 247);
                colors[30] = Color.Black;
                colors[10] = Janus.Windows.UI.Janusf.a(colors[21], colors[22], 0.5f);
            }
            else if (highlight.R == 49 && highlight.G == 106 && highlight.B == 197)
            {
                colors[41] = Color.FromArgb(106, 140, 203);
                colors[21] = Color.FromArgb(158, 190, 245);
                colors[22] = Color.FromArgb(196, 218, 250);
                colors[37] = Color.Empty;
                colors[38] = Color.Empty;
                colors[39] = Color.Black;
                colors[26] = Color.FromArgb(0, 45, 150);
                colors[0] = Color.FromArgb(218, 234, 253);
                colors[1] = Color.FromArgb(123, 164, 224);
                colors[2] = Color.Black;
                colors[3] = Color.FromArgb(89, 135, 214);
                colors[4] = Color.FromArgb(0, 45, 150);
                colors[5] = Color.White;
                colors[27] = Color.FromArgb(42, 102, 201);
                colors[9] = Color.FromArgb(144, 153, 174);
                colors[6] = Color.FromArgb(196, 218, 250);
                colors[7] = Color.FromArgb(160, 191, 245);
                colors[8] = Color.Black;
                colors[23] = Color.FromArgb(203, 225, 252);
                colors[24] = Color.FromArgb(125, 165, 224);
                colors[25] = Color.Black;
                colors[28] = Color.FromArgb(196, 218, 250);
                colors[10] = colors[28];
                colors[31] = colors[23];
                colors[32] = colors[25];
                colors[40] = Color.FromArgb(196, 218, 250);
                colors[30] = Color.Black;
            }
            else
            {
                Janus.Windows.UI.BRARORA.CloseThemeData(ref theme);
                return false;
            }

            // Slots 42 and 36 copy slots 1 and 26 written by whichever branch matched, so this
            // tail must run after the branch; the remaining slots here get the same fixed values
            // for all three matches.
            colors[42] = colors[1];
            colors[29] = Color.White;
            colors[33] = Color.FromArgb(255, 213, 140);
            colors[34] = Color.FromArgb(255, 166, 76);
            colors[35] = Color.Black;
            colors[18] = Color.FromArgb(255, 255, 220);
            colors[19] = Color.FromArgb(247, 192, 91);
            colors[20] = Color.Black;
            colors[36] = colors[26];
            colors[11] = SystemColors.Window;
            colors[12] = Color.FromArgb(232, 127, 8);
            colors[13] = Color.FromArgb(247, 218, 124);
            colors[14] = Color.Black;
            colors[15] = Color.FromArgb(251, 230, 148);
            colors[16] = Color.FromArgb(238, 149, 21);
            colors[17] = Color.Black;
            // The OpenThemeData handle is closed here and on the no-match path, so both exits
            // release it.
            Janus.Windows.UI.BRARORA.CloseThemeData(ref theme);
            return true;
        }
    }
}
