/*
 * Supplies Office 2007 color tables and renderers. Each color scheme is a 271-slot Color array
 * indexed by slot number. Silver, Blue and Black fill it from fixed RGB literals, while the Custom
 * scheme blends one custom color toward white or black according to its brightness. The public
 * getters first replace Color.Empty and OfficeColorScheme.Default with the VisualStyleManager
 * defaults. When the resulting pair equals the defaults they return a lazily created static
 * instance, otherwise they build a new one per call. Every builder calls ModifySchemeColors before
 * writing its own slots, and all derived colors come from BlendColors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Janus.Windows.Common
{
    /// <summary>
    /// This class provides color scheme information for the Office 2007 scheme
    /// </summary>
    public class Office2007SchemeInformation : OfficeSchemeInformationBase
    {
        #region Static members
        /// <summary>
        /// Array for the default scheme and default custom color, built on the first request and
        /// reset to null by Clear. The array itself is handed out, not a copy, so every caller on
        /// the default path gets the same instance.
        /// </summary>
        private static Color[] _additionalColors;
        /// <summary>
        /// Scroll bar renderer for the default scheme and custom color. It is created on first use
        /// by GetDefaultOffice2007ScrollbarRenderer and dropped by Clear; renderers for any other
        /// pair are never stored.
        /// </summary>
        private static Office2007ScrollBarRenderer _office2007ScrollBarRenderer;
        /// <summary>
        /// Control renderer for the default scheme and custom color. It follows the same lazy
        /// pattern as the scroll bar cache and is reset by the same Clear call.
        /// </summary>
        private static Office2007ControlRenderer _office2007ControlRenderer;

        /// <summary>
        /// Drops all three caches so the next default request rebuilds them from the
        /// VisualStyleManager defaults in effect at that moment. Arrays and renderers already
        /// handed to callers keep the values they were built with, because only these static
        /// references are cleared.
        /// </summary>
        internal static void Clear()
        {
            // Each cache is reset separately. If one of these assignments were left out, that
            // cache would keep values built from earlier defaults while the other two rebuild.
            _additionalColors = null;
            _office2007ScrollBarRenderer = null;
            _office2007ControlRenderer = null;
        }

        /// <summary>
        /// Lazy getter for the default table. The defaults are read only while the cache is null. A
        /// later change to DefaultOfficeColorScheme or DefaultOfficeCustomColor therefore does not
        /// show up here until Clear runs.
        /// </summary>
        private static Color[] GetAdditionalColors()
        {
            if (_additionalColors == null)
            {
                // Building is done by the two-argument overload with the current defaults. The
                // cached table therefore has the same content as an uncached build for that same
                // scheme and color.
                _additionalColors = GetAdditionalColors(VisualStyleManager.DefaultOfficeColorScheme, VisualStyleManager.DefaultOfficeCustomColor);
            }
            return _additionalColors;
        }

        /// <summary>
        /// Gets office Color Scheme colors.
        /// </summary>
        /// <returns>See <see cref="OfficeColors"/></returns>
        public static Color[] GetSchemeColors()
        {
            // Returns the cached default array directly, without the normalization steps. A call
            // to GetSchemeColors(OfficeColorScheme.Default, Color.Empty) ends at the same
            // instance.
            return GetAdditionalColors();
        }

        /// <summary>
        /// Gets office Color Scheme colors for the specified <see cref="OfficeColorScheme"/>.
        /// </summary>
        /// <param name="officeColorScheme">The <see cref="OfficeColorScheme"/></param>
        /// <returns>See <see cref="OfficeColors"/></returns>
        public static Color[] GetSchemeColors(OfficeColorScheme officeColorScheme)
        {
            // Passing Color.Empty lets the two-argument overload substitute
            // DefaultOfficeCustomColor. A Custom scheme requested through this overload is
            // therefore built from the default custom color.
            return GetSchemeColors(officeColorScheme, Color.Empty);
        }

        /// <summary>
        /// Gets office Color Scheme colors for the specified <see cref="Office2007ColorScheme"/>.
        /// </summary>
        /// <param name="officeColorScheme">The <see cref="Office2007ColorScheme"/></param>
        /// <returns>See <see cref="OfficeColors"/></returns>
        [Obsolete(" Use GetSchemeColors overload that accepts OfficeColorScheme as parameter instead of Office2007ColorScheme")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Color[] GetSchemeColors(Office2007ColorScheme officeColorScheme)
        {
            // officeColorScheme is still an Office2007ColorScheme here, so this call resolves to
            // the obsolete two-argument overload below. That overload converts the enum and then
            // reaches the OfficeColorScheme path.
            return GetSchemeColors(officeColorScheme, Color.Empty);
        }

        /// <summary>
        /// Gets office Color Scheme colors for the specified <see cref="OfficeColorScheme"/> and custom color.
        /// </summary>
        /// <param name="officeColorScheme">The <see cref="OfficeColorScheme"/></param>
        /// <param name="customColor">The <see cref="Color"/> to use for custom color schemes</param>
        /// <returns>See <see cref="OfficeColors"/></returns>
        public static Color[] GetSchemeColors(OfficeColorScheme officeColorScheme, Color customColor)
        {
            // Color.Empty stands for no custom color and is swapped for the default before the
            // cache test below. Without this swap, an omitted color would never match the default
            // and would force a new array on every call.
            if (customColor == Color.Empty)
            {
                customColor = VisualStyleManager.DefaultOfficeCustomColor;
            }
            // Default is resolved to the configured default scheme before the cache test. Default
            // and the explicit default scheme therefore share the cached array.
            if (officeColorScheme == OfficeColorScheme.Default)
            {
                officeColorScheme = VisualStyleManager.DefaultOfficeColorScheme;
            }
            // The cache is used only when both values equal the defaults. The custom color is
            // compared even when the scheme is not Custom. For example, asking for the default
            // scheme with any other color builds a fresh array, whose content matches the cached
            // one whenever the default scheme is Silver, Blue or Black.
            if (officeColorScheme == VisualStyleManager.DefaultOfficeColorScheme&& customColor == VisualStyleManager.DefaultOfficeCustomColor)
            {
                // The shared cached instance. Writes made to it through one caller are seen by
                // every later caller on the default path until Clear replaces it.
                return GetAdditionalColors();
            }
            else
            {
                // Non-default combinations are never cached. Every call allocates and fills a new
                // 271-slot array, which belongs to the caller alone.
                return GetAdditionalColors(officeColorScheme, customColor);
            }
        }

        /// <summary>
        /// Gets office Color Scheme colors. 
        /// </summary>
        /// <param name="officeColorScheme">The <see cref="OfficeColorScheme"/> to use</param>
        /// <param name="customColor">The custom color (used for the <see cref="OfficeColorScheme.Custom"/> scheme)</param>
        /// <returns>See <see cref="OfficeColors"/></returns>
        [Obsolete("Use GetSchemeColors overload that accepts OfficeColorScheme as parameter instead of Office2007ColorScheme")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Color[] GetSchemeColors(Office2007ColorScheme officeColorScheme, Color customColor)
        {
            // The legacy enum is converted by
            // CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom, and the result goes to the
            // OfficeColorScheme overload. customColor passes through unchanged, so Color.Empty and
            // Default are handled only in that overload.
            return GetSchemeColors(CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom(officeColorScheme), customColor);
        }

        /// <summary>
        /// Lazily creates the scroll bar renderer for the default pair. Like the color cache, it
        /// captures the defaults current at creation and keeps them until Clear sets the field back
        /// to null.
        /// </summary>
        private static Office2007ScrollBarRenderer GetDefaultOffice2007ScrollbarRenderer()
        {
            if (_office2007ScrollBarRenderer == null)
            {
                _office2007ScrollBarRenderer = new Office2007ScrollBarRenderer(VisualStyleManager.DefaultOfficeColorScheme, VisualStyleManager.DefaultOfficeCustomColor);
            }

            return _office2007ScrollBarRenderer;
        }

        /// <summary>
        /// Gets as instance of <see cref="Office2007ScrollBarRenderer"/> for the specified <see cref="OfficeColorScheme"/>.
        /// </summary>
        /// <param name="officeColorScheme">The <see cref="OfficeColorScheme"/> to use</param>
        /// <param name="customColor">The custom color (used for the <see cref="OfficeColorScheme.Custom"/> scheme)</param>
        /// <returns>An instance of <see cref="Office2007ScrollBarRenderer"/>.</returns>
        public static Office2007ScrollBarRenderer GetScrollbarRenderer(OfficeColorScheme officeColorScheme, Color customColor)
        {
            // Uses the same normalization as GetSchemeColors. An empty color and the Default
            // scheme are replaced first, so equivalent requests reach the shared renderer instead
            // of constructing a new one.
            if (customColor == Color.Empty)
            {
                customColor = VisualStyleManager.DefaultOfficeCustomColor;
            }
            if (officeColorScheme == OfficeColorScheme.Default)
            {
                officeColorScheme = VisualStyleManager.DefaultOfficeColorScheme;
            }
            // Both values must equal the defaults to reuse the cached renderer. Any other pair
            // gets a new renderer, including the default scheme with a different custom color.
            if (officeColorScheme == VisualStyleManager.DefaultOfficeColorScheme && customColor == VisualStyleManager.DefaultOfficeCustomColor)
            {
                return GetDefaultOffice2007ScrollbarRenderer();
            }
            else
            {
                // The new renderer is not stored. Repeated calls with the same non-default pair
                // each construct their own instance.
                return new Office2007ScrollBarRenderer(officeColorScheme, customColor);
            }
        }

        /// <summary>
        /// Gets as instance of <see cref="Office2007ScrollBarRenderer"/> for the specified <see cref="Office2007ColorScheme"/>.
        /// </summary>
        /// <param name="officeColorScheme">The <see cref="Office2007ColorScheme"/> to use</param>
        /// <param name="customColor">The custom color (used for the <see cref="Office2007ColorScheme.Custom"/> scheme)</param>
        /// <returns>An instance of <see cref="Office2007ScrollBarRenderer"/>.</returns>
        [Obsolete("Use GetScrollbarRenderer overload that accepts OfficeColorScheme as parameter instead of Office2007ColorScheme")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Office2007ScrollBarRenderer GetScrollbarRenderer(Office2007ColorScheme officeColorScheme,Color customColor)
        {
            // Converts the legacy enum with CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom
            // and delegates. The obsolete and current overloads therefore follow one normalization
            // and caching rule.
            return GetScrollbarRenderer(CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom(officeColorScheme), customColor);
        }

        /// <summary>
        /// Control-renderer counterpart of the scroll bar cache. It is built once from the defaults
        /// read at that moment and reused until Clear resets it.
        /// </summary>
        private static Office2007ControlRenderer GetDefaultOffice2007ControlRenderer()
        {
            if (_office2007ControlRenderer == null)
            {
                _office2007ControlRenderer = new Office2007ControlRenderer(VisualStyleManager.DefaultOfficeColorScheme, VisualStyleManager.DefaultOfficeCustomColor);
            }

            return _office2007ControlRenderer;
        }

        /// <summary>
        /// Gets as instance of <see cref="Office2007ControlRenderer"/> for the specified <see cref="Office2007ColorScheme"/>.
        /// </summary>
        /// <param name="officeColorScheme">The <see cref="Office2007ColorScheme"/> to use</param>
        /// <param name="customColor">The custom color (used for the <see cref="Office2007ColorScheme.Custom"/> scheme)</param>
        /// <returns>An instance of <see cref="Office2007ControlRenderer"/>.</returns>
        [Obsolete("Use GetControlRenderer overload that accepts OfficeColorScheme as parameter instead of Office2007ColorScheme")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Office2007ControlRenderer GetControlRenderer(Office2007ColorScheme officeColorScheme,Color customColor)
        {
            // Delegates to the OfficeColorScheme overload after conversion. The custom color is
            // passed as given, Color.Empty included, and is normalized only there.
            return GetControlRenderer(CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom(officeColorScheme), customColor);
        }

        /// <summary>
        /// Gets as instance of <see cref="Office2007ControlRenderer"/> for the specified <see cref="OfficeColorScheme"/>.
        /// </summary>
        /// <param name="officeColorScheme">The <see cref="OfficeColorScheme"/> to use</param>
        /// <param name="customColor">The custom color (used for the <see cref="OfficeColorScheme.Custom"/> scheme)</param>
        /// <returns>An instance of <see cref="Office2007ControlRenderer"/>.</returns>
        public static Office2007ControlRenderer GetControlRenderer(OfficeColorScheme officeColorScheme, Color customColor)
        {
            // Normalizes the inputs exactly as the color and scroll bar getters do. Because the
            // three agree, Default plus Color.Empty yields the cached instance from each of them.
            if (customColor == Color.Empty)
            {
                customColor = VisualStyleManager.DefaultOfficeCustomColor;
            }
            if (officeColorScheme == OfficeColorScheme.Default)
            {
                officeColorScheme = VisualStyleManager.DefaultOfficeColorScheme;
            }
            // Example: suppose the defaults are Blue and some color C that is not Color.Red. A
            // call with (Default, Color.Empty) becomes (Blue, C) and returns the cached renderer,
            // while (Blue, Color.Red) falls to the else branch and gets a new renderer.
            if (officeColorScheme == VisualStyleManager.DefaultOfficeColorScheme && customColor == VisualStyleManager.DefaultOfficeCustomColor)
            {
                return GetDefaultOffice2007ControlRenderer();
            }
            else
            {
                return new Office2007ControlRenderer(officeColorScheme, customColor);
            }
        }

        /// <summary>
        /// Gets Office Color Scheme colors for the specified color scheme and custom color (if the color scheme is <see cref="OfficeColorScheme.Custom"/>.
        /// </summary>
        /// <param name="colorScheme">The color scheme to build additional colors for</param>
        /// <param name="customColor">The custom color (used for the custom color scheme)</param>
        /// <returns>See <see cref="OfficeColors"/></returns>
        private static Color[] GetAdditionalColors(OfficeColorScheme colorScheme, Color customColor)
        {
            // Dispatches on the scheme. Silver, Black and Blue come from fixed literal tables that
            // ignore customColor, while Custom derives its blended slots from customColor.
            // Default, and any enum value not listed, falls to the Blue table.
            switch (colorScheme)
            {
                case OfficeColorScheme.Silver:
                    return GetSilverTheme();

                case OfficeColorScheme.Black:
                    return GetBlackTheme();

                case OfficeColorScheme.Custom:
                    // The only branch that reads customColor. It picks one of three builders by
                    // the color's brightness.
                    return GetCustomTheme(customColor);

                case OfficeColorScheme.Blue:
                case OfficeColorScheme.Default:
                default:
                    return GetBlueTheme();
            }
        }

        /// <summary>
        /// Uses Color.GetBrightness, the HSL lightness: the largest plus the smallest channel,
        /// halved, over 255. Both limits include the boundary on the outer side. Exactly 0.25 goes
        /// to the dark builder, exactly 0.75 goes to the light builder, and anything strictly
        /// between uses the gray builder.
        /// </summary>
        private static Color[] GetCustomTheme(Color customColor)
        {
            float brightness = customColor.GetBrightness();
            // Example: (40, 40, 80) has brightness (80 + 40) / 2 / 255 ≈ 0.235 and takes the dark
            // branch. (128, 0, 0) gives (128 + 0) / 2 / 255 ≈ 0.251, just over the limit, so it
            // falls through to the gray builder.
            if (brightness <= .25)
            {
                return GetDarkCustomTheme(customColor);
            }
            else if (brightness >= .75)
            {
                // Example: (200, 200, 200) has brightness 200 / 255 ≈ 0.784 and is built by the
                // light builder.
                return GetLightCustomTheme(customColor);
            }

            // Reached for brightness strictly between 0.25 and 0.75.
            return GetGrayCustomTheme(customColor);
        }

        /// <summary>
        /// Builds the table for dark custom colors, mostly by mixing toward white. Two bases stay
        /// apart. original is the color as passed, while customColor is reassigned to a 50% blend
        /// toward white. Every later BlendColors(customColor, ...) or BlendColors(darker, ...)
        /// therefore starts from that paler color, and BlendColors(original, ...) starts from the
        /// input.
        /// </summary>
        private static Color[] GetDarkCustomTheme(Color customColor)
        {
            // The array has 271 slots, like every other builder. A slot not assigned below keeps
            // default(Color), which is Color.Empty.
            Color[] colors = new Color[271];

            Color original = customColor;
            // Example for input (40, 40, 80): each channel is c·50/100 + 255·50/100 with integer
            // division. That gives (20 + 127, 20 + 127, 40 + 127) = (147, 147, 167). darker on the
            // next line is this same value.
            customColor = BlendColors(customColor, Color.White, 50);
            Color darker = customColor;
            // darkest is only 25% toward white from the input: (40, 40, 80) becomes (30 + 63, 30 +
            // 63, 60 + 63) = (93, 93, 123). darker4 sits at 10% toward white, while lighter6,
            // lighter9 and lighter12 are the paler tones at 65%, 75% and 90%.
            Color darkest = BlendColors(original, Color.White, 25);
            Color darker4 = BlendColors(original, Color.White, 10);
            // original4 is a plain copy of the input rather than a BlendColors result. It
            // therefore keeps the input's alpha, whereas every blended value is forced opaque.
            Color original4 = original;
            Color lighter6 = BlendColors(original, Color.White, 65);
            Color lighter9 = BlendColors(original, Color.White, 75);
            Color lighter12 = BlendColors(original, Color.White, 90);

            #region New Colors
            // Fills the shared fixed slots first. None of the numbered writes that follow fall in
            // the ranges ModifySchemeColors sets, so those shared values pass through unchanged.
            ModifySchemeColors(colors);

            // Each slot from here on gets one of three kinds of value. It is a fresh blend of
            // original or customColor, one of the named tones above, or a fixed color that does
            // not depend on the input.
            colors[13] = BlendColors(original, Color.White, 10);
            colors[219] = BlendColors(original, Color.White, 40);
            colors[12] = BlendColors(original, Color.White, 35);
            colors[192] = darker;
            colors[14] = darkest;
            colors[11] = lighter6;
            colors[17] = darkest;
            colors[18] = lighter6;
            colors[19] = darker4;
            colors[16] = darkest;
            // customColor is already halfway to white, so a further 60% toward white lands near
            // 80% from the input. Example channel 40: 147·40/100 + 255·60/100 = 58 + 153 = 211. A
            // direct 80% blend of 40 gives 8 + 204 = 212; the one-unit gap comes from truncating
            // twice.
            colors[20] = BlendColors(customColor, Color.White, 60);
            colors[21] = BlendColors(darker, Color.White, 55);
            colors[22] = BlendColors(darker, Color.White, 40);
            colors[23] = BlendColors(darker, Color.White, 90);
            colors[24] = lighter6;
            colors[25] = darker;
            colors[32] = darkest;
            colors[33] = original4;
            colors[26] = BlendColors(darker, Color.White, 65);
            colors[27] = BlendColors(darker, Color.White, 85);
            colors[28] = lighter12;
            colors[29] = Color.White;
            colors[30] = lighter9;
            colors[31] = darkest;
            // Copies the values just stored in slots 32 and 33. These two lines must stay after
            // those assignments, because moved earlier they would copy Color.Empty.
            colors[34] = colors[32];
            colors[35] = colors[33];
            // Slot 167 is assigned this same literal in all six builders. It does not depend on
            // the input.
            colors[167] = Color.FromArgb(254, 209, 94);
            // The dark builder puts plain white in slot 161, as the Black table does. The light
            // and gray builders, Silver and Blue use (166, 164, 164) instead.
            colors[161] = Color.White;
            // (255, 208, 32) matches the Black table for slot 15. The light and gray builders,
            // Silver and Blue all use (253, 170, 0).
            colors[15] = Color.FromArgb(255, 208, 32);
            // Blending toward Color.Black darkens: 10% toward black keeps 90% of each channel.
            // darker (147, 147, 167) becomes (132, 132, 150) through 147·90/100 = 132 and
            // 167·90/100 = 150.
            colors[36] = BlendColors(darker, Color.Black, 10);
            colors[37] = darker4;
            colors[39] = BlendColors(customColor, Color.White, 70);
            colors[40] = BlendColors(customColor, Color.White, 30);
            colors[41] = BlendColors(customColor, Color.White, 10);
            colors[42] = BlendColors(customColor, Color.White, 80);
            colors[205] = darkest;
            colors[206] = original4;
            colors[209] = BlendColors(customColor, Color.White, 75);
            colors[210] = BlendColors(customColor, Color.White, 85);
            colors[207] = BlendColors(customColor, Color.White, 70);
            colors[208] = BlendColors(customColor, Color.White, 50);
            colors[50] = BlendColors(customColor, Color.White, 80);
            colors[51] = BlendColors(customColor, Color.White, 60);
            colors[53] = BlendColors(original, Color.White, 85);
            colors[54] = BlendColors(original, Color.White, 90);
            colors[55] = BlendColors(original, Color.White, 82);
            colors[56] = BlendColors(original, Color.White, 92);
            colors[52] = darker4;
            colors[57] = BlendColors(original, Color.White, 85);
            colors[58] = BlendColors(original, Color.White, 97);
            colors[59] = darker4;
            colors[175] = BlendColors(original, Color.White, 30);
            colors[176] = BlendColors(original, Color.White, 15);
            colors[177] = BlendColors(original, Color.White, 10);
            colors[178] = BlendColors(original, Color.White, 10);
            colors[179] = BlendColors(original, Color.White, 15);
            // One of the few dark-builder slots pushed toward black from the input itself. At 20%,
            // (40, 40, 80) gives (32, 32, 64).
            colors[180] = BlendColors(original, Color.Black, 20);
            colors[181] = BlendColors(original, Color.White, 10);
            colors[62] = darker4;
            colors[63] = BlendColors(original, Color.White, 35);
            colors[64] = BlendColors(original, Color.White, 50);
            colors[65] = BlendColors(original, Color.White, 35);
            colors[182] = BlendColors(customColor, Color.White, 55);
            colors[183] = BlendColors(customColor, Color.White, 40);
            colors[184] = BlendColors(customColor, Color.White, 35);
            colors[185] = BlendColors(customColor, Color.White, 50);
            colors[43] = BlendColors(original, Color.White, 40);
            colors[44] = BlendColors(original, Color.White, 20);
            // Color.FromArgb(alpha, baseColor) keeps White's RGB and sets alpha 32, roughly 13%
            // opacity (32 / 255). Slot 193 gets this same value in every builder except Blue,
            // which uses alpha 128.
            colors[193] = Color.FromArgb(32, Color.White);
            // Four-argument FromArgb puts alpha first. Slots 45, 46, 201, 194 and 195 therefore
            // hold white at alphas 80, 40, 8, 48 and 4, the same values the Black table assigns to
            // these slots.
            colors[45] = Color.FromArgb(80, 255, 255, 255);
            colors[46] = Color.FromArgb(40, 255, 255, 255);
            colors[201] = Color.FromArgb(8, 255, 255, 255);
            colors[194] = Color.FromArgb(48, 255, 255, 255);
            colors[195] = Color.FromArgb(4, 255, 255, 255);
            colors[66] = BlendColors(customColor, Color.White, 30);
            colors[67] = BlendColors(customColor, Color.White, 50);
            colors[68] = BlendColors(customColor, Color.White, 70);
            colors[69] = BlendColors(customColor, Color.White, 50);
            colors[60] = BlendColors(original, Color.White, 25);
            colors[61] = BlendColors(original, Color.White, 35);
            colors[48] = BlendColors(customColor, Color.White, 15);
            colors[49] = BlendColors(customColor, Color.White, 20);
            colors[47] = darkest;
            colors[138] = darker4;
            // Blends toward a mid gray instead of white. From (147, 147, 167), 80% toward (183,
            // 183, 183) gives 147·20/100 + 183·80/100 = 29 + 146 = 175 on red and green. Blue
            // gives 33 + 146 = 179.
            colors[139] = BlendColors(customColor, Color.FromArgb(183, 183, 183), 80);
            colors[140] = lighter12;
            colors[141] = lighter9;
            colors[142] = lighter6;
            colors[143] = lighter12;
            colors[144] = BlendColors(customColor, Color.White, 95);
            colors[145] = BlendColors(customColor, Color.White, 85);
            colors[146] = BlendColors(customColor, Color.White, 75);
            colors[147] = BlendColors(customColor, Color.White, 85);
            colors[148] = BlendColors(original, Color.White, 25);
            colors[149] = BlendColors(original, Color.White, 33);
            colors[150] = BlendColors(original, Color.White, 40);
            colors[151] = BlendColors(original, Color.White, 45);
            colors[152] = BlendColors(original, Color.White, 37);
            colors[153] = BlendColors(original, Color.White, 34);
            colors[204] = BlendColors(original, Color.White, 47);
            colors[154] = BlendColors(original, Color.White, 30);
            colors[155] = BlendColors(original, Color.White, 50);
            colors[156] = BlendColors(original, Color.White, 65);
            // Transparent black (alpha 0) in slot 157, which the Black table shares. The light and
            // gray builders put opaque white here.
            colors[157] = Color.FromArgb(0, 0, 0, 0);
            colors[158] = BlendColors(customColor, Color.FromArgb(146, 146, 146), 80);
            colors[159] = darker;
            colors[160] = lighter6;
            // Slots 249 to 251 take the three deeper tones and 252 is white. Slots 253 to 255
            // repeat the 30%, 50% and 65% blends given to 154 to 156. In every builder the values
            // assigned to 253 to 255 equal those assigned to 154 to 156.
            colors[249] = original4;
            colors[250] = darker4;
            colors[251] = darkest;
            colors[252] = Color.White;
            colors[253] = BlendColors(original, Color.White, 30);
            colors[254] = BlendColors(original, Color.White, 50);
            colors[255] = BlendColors(original, Color.White, 65);
            // The named pressed-state slot is transparent here. The light and gray builders assign
            // white instead.
            colors[StateButtonPressedLightColor] = Color.Transparent;
            // Copied directly rather than blended, so slot 162 keeps the input's alpha as well as
            // its RGB.
            colors[162] = original;
            colors[203] = Color.FromArgb(255, 255, 255);
            colors[163] = BlendColors(original, Color.White, 85);
            colors[164] = BlendColors(original, Color.White, 25);
            colors[165] = BlendColors(original, Color.White, 20);
            colors[166] = BlendColors(original, Color.White, 15);
            colors[196] = BlendColors(original, Color.White, 25);
            colors[197] = Color.White;
            colors[198] = BlendColors(original, Color.White, 87);
            colors[199] = BlendColors(original, Color.White, 78);
            colors[200] = BlendColors(original, Color.White, 97);
            colors[118] = darkest;
            colors[119] = darkest;
            colors[120] = Color.White;
            colors[121] = Color.White;
            colors[122] = lighter6;
            colors[123] = BlendColors(original, Color.White, 35);
            colors[124] = lighter6;
            colors[125] = Color.White;
            colors[168] = darkest;
            colors[169] = darker;
            colors[170] = BlendColors(original, Color.White, 90);
            colors[171] = BlendColors(original, Color.White, 60);
            colors[172] = BlendColors(original, Color.White, 50);
            colors[173] = BlendColors(original, Color.White, 70);
            colors[174] = BlendColors(original, Color.White, 40);
            colors[186] = lighter9;
            colors[187] = darker4;
            colors[188] = original4;
            colors[189] = darker;
            colors[190] = BlendColors(customColor, Color.White, 95);
            colors[191] = darker4;
            colors[7] = lighter9;
            colors[8] = darker;
            colors[9] = darkest;
            colors[10] = darker4;
            // Slots 1, 144 and 190 all get a 95% white blend of the already lightened customColor.
            // That is about 97.5% from the input, so the result is nearly white.
            colors[1] = BlendColors(customColor, Color.White, 95);
            colors[0] = darker4;
            colors[2] = lighter12;
            colors[3] = lighter6;
            colors[4] = lighter9;
            colors[5] = lighter6;
            colors[6] = darker;
            // Slots 116 and 117 receive these two literals in all six builders, independent of
            // scheme or input.
            colors[116] = Color.FromArgb(242, 149, 54);
            colors[117] = Color.FromArgb(255, 227, 149);
            // A 0% blend returns the RGB of its source with alpha forced to 255. Here customColor
            // is already the 50% blend, so slot 211 equals darker. At 5% toward black the next
            // slot keeps 95% of each channel.
            colors[211] = BlendColors(customColor, Color.Black, 0);
            colors[212] = BlendColors(customColor, Color.Black, 5);
            colors[213] = original4;
            colors[214] = darker4;
            colors[215] = BlendColors(customColor, Color.White, 90);
            colors[216] = BlendColors(customColor, Color.White, 75);
            colors[217] = BlendColors(customColor, Color.White, 70);
            colors[218] = BlendColors(customColor, Color.White, 90);
            colors[220] = BlendColors(original, Color.White, 50);
            colors[221] = BlendColors(original, Color.White, 30);
            colors[222] = Color.FromArgb(12, 255, 255, 255);
            colors[223] = Color.FromArgb(16, 255, 255, 255);
            colors[224] = Color.FromArgb(32, 255, 255, 255);
            // The alpha-160 and alpha-96 whites in slots 225 and 226 are assigned identically in
            // all six builders.
            colors[225] = Color.FromArgb(160, Color.White);
            colors[226] = Color.FromArgb(96, Color.White);
            colors[227] = BlendColors(original, Color.White, 35);
            colors[228] = BlendColors(original, Color.White, 35);
            colors[229] = BlendColors(original, Color.White, 40);
            colors[230] = Color.FromArgb(32, 255, 255, 255);
            colors[231] = Color.FromArgb(0, 0, 0, 0);
            colors[232] = BlendColors(original, Color.White, 30);
            colors[233] = BlendColors(original, Color.Black, 20);
            // Near-white (240, 250, 255) at alphas 12 and 16, as in Silver and the other custom
            // builders. Blue and Black use different RGB bases at the same alphas.
            colors[234] = Color.FromArgb(12, 240, 250, 255);
            colors[235] = Color.FromArgb(16, 240, 250, 255);
            // FromArgb(alpha, baseColor) takes the input's RGB at alpha 64, so this translucent
            // tint follows the custom color. Slots 237, 238 and 243 do the same with darker and
            // original at alphas 160, 96 and 48.
            colors[236] = Color.FromArgb(64, original);
            colors[237] = Color.FromArgb(160, darker);
            colors[238] = Color.FromArgb(96, darker);
            colors[239] = BlendColors(original, Color.White, 10);
            colors[240] = BlendColors(original, Color.White, 5);
            colors[241] = BlendColors(original, Color.White, 8);
            colors[242] = Color.FromArgb(20, 255, 255, 255);
            colors[243] = Color.FromArgb(48, original);
            colors[244] = Color.White;
            // Slots 245, 247, 248 and DisabledTextColor pull the color toward fixed grays. From
            // channel 147, 80% toward (144, 144, 144) gives 147·20/100 + 144·80/100 = 29 + 115 =
            // 144.
            colors[245] = BlendColors(customColor, Color.FromArgb(144, 144, 144), 80);
            colors[246] = lighter9;
            colors[247] = BlendColors(customColor, Color.FromArgb(128, 128, 128), 75);
            colors[248] = BlendColors(customColor, Color.FromArgb(96, 96, 96), 80);
            colors[WindowShadowColor] = Color.Black;
            // Example from (147, 147, 167): 75% toward 144 gives 147·25/100 + 144·75/100 = 36 +
            // 108 = 144 on red and green. Blue gives 41 + 108 = 149.
            colors[DisabledTextColor] = BlendColors(customColor, Color.FromArgb(144, 144, 144), 75);
            colors[GroupGlyphColor] = BlendColors(original, Color.White, 30);

            // The status bar slots in this builder blend original, not the lightened customColor,
            // so they stay close to the dark input. At 5% toward white, (40, 40, 80) gives (38 +
            // 12, 38 + 12, 76 + 12) = (50, 50, 88).
            colors[StatusBarBorder] = BlendColors(original, Color.White, 5);

            // The LightPanel slots stay within 10% to 20% toward white of the input. The DarkPanel
            // slots further down use larger white shares, from 25% to 60%.
            colors[StatusBarLightPanelLight] = BlendColors(original, Color.White, 15);
            colors[StatusBarLightPanelLightGradient] = BlendColors(original, Color.White, 15);
            colors[StatusBarLightPanelDark] = BlendColors(original, Color.White, 20);
            colors[StatusBarLightPanelDarkGradient] = BlendColors(original, Color.White, 10);

            colors[StatusBarDarkPanelLight] = BlendColors(original, Color.White, 60);
            colors[StatusBarDarkPanelLightGradient] = BlendColors(original, Color.White, 50);
            colors[StatusBarDarkPanelDark] = BlendColors(original, Color.White, 40);
            colors[StatusBarDarkPanelDarkGradient] = BlendColors(original, Color.White, 25);

            // Gripper pair: the dark slot stays near the input at 10% toward white, and the light
            // slot is fixed opaque white.
            colors[StatusBarGripperDarkColor] = BlendColors(original, Color.White, 10);
            colors[StatusBarGripperLightColor] = Color.FromArgb(255, 255, 255);
            #endregion
            // The caller receives a new array on each call; this builder caches nothing.
            return colors;
        }

        /// <summary>
        /// Builds the table for light custom colors. Here lighter, lightest and lighter4 are blends
        /// toward black at 10%, 25% and 35%. darker6, darker12 and darker16 are blends toward white
        /// at 25%, 40% and 50%. original keeps the input exactly as passed.
        /// </summary>
        private static Color[] GetLightCustomTheme(Color customColor)
        {
            Color[] colors = new Color[271];

            Color original = customColor;
            // Inputs brighter than 0.95 are first pulled 10% toward black. Without this, a pure
            // white input would leave darker6, darker12 and darker16 at 255 on every channel,
            // since white blended toward white does not change. Example: white becomes (229, 229,
            // 229), lighter then becomes 206 per channel, and original stays (255, 255, 255).
            if (customColor.GetBrightness() > .95)
            {
                customColor = BlendColors(customColor, Color.Black, 10);
            }

            // Example for (200, 200, 200): lighter = 180, lightest = 150 and lighter4 = 130 per
            // channel. darker6 = 150 + 63 = 213, darker12 = 120 + 102 = 222, and darker16 = 100 +
            // 127 = 227.
            Color lighter = BlendColors(customColor, Color.Black, 10);
            Color lightest = BlendColors(customColor, Color.Black, 25);
            Color lighter4 = BlendColors(customColor, Color.Black, 35);
            Color darker6 = BlendColors(customColor, Color.White, 25);
            Color darker12 = BlendColors(customColor, Color.White, 40);
            Color darker16 = BlendColors(customColor, Color.White, 50);

            #region New Colors
            // Shared fixed slots first; the numbered writes below never touch the ranges it fills.
            ModifySchemeColors(colors);

            colors[13] = lighter;
            colors[219] = lightest;
            colors[12] = darker6;
            colors[192] = darker16;
            colors[14] = lighter;
            colors[11] = darker6;
            colors[17] = lighter;
            colors[18] = darker12;
            colors[19] = lightest;
            colors[16] = lighter;
            colors[20] = BlendColors(customColor, Color.White, 50);
            // Some slots blend original and others blend customColor. The two bases differ only
            // when the input's brightness was above 0.95 and customColor was darkened.
            colors[21] = BlendColors(original, Color.White, 60);
            colors[22] = BlendColors(original, Color.White, 30);
            colors[23] = BlendColors(original, Color.White, 60);
            colors[24] = darker6;
            // Slots given original carry the input exactly, alpha included. Every BlendColors
            // result, by contrast, is opaque.
            colors[25] = original;
            colors[32] = lighter;
            colors[33] = lighter4;
            colors[26] = BlendColors(original, Color.White, 65);
            colors[27] = BlendColors(original, Color.White, 85);
            colors[28] = darker16;
            colors[29] = Color.White;
            colors[30] = darker12;
            colors[31] = lighter;
            // Copies slots 32 and 33 as set just above. The order matters, just as in the dark
            // builder.
            colors[34] = colors[32];
            colors[35] = colors[33];
            colors[167] = Color.FromArgb(254, 209, 94);
            colors[161] = Color.FromArgb(166, 164, 164);
            colors[15] = Color.FromArgb(253, 170, 0);
            colors[36] = BlendColors(original, Color.Black, 10);
            colors[37] = lightest;
            colors[39] = BlendColors(customColor, Color.White, 70);
            colors[40] = BlendColors(customColor, Color.White, 30);
            colors[41] = BlendColors(customColor, Color.White, 10);
            colors[42] = BlendColors(customColor, Color.White, 80);
            colors[205] = lighter;
            colors[206] = lighter4;
            colors[209] = BlendColors(customColor, Color.White, 80);
            colors[210] = BlendColors(customColor, Color.White, 75);
            colors[207] = BlendColors(customColor, Color.White, 70);
            colors[208] = BlendColors(customColor, Color.White, 50);
            colors[50] = BlendColors(customColor, Color.White, 80);
            colors[51] = BlendColors(customColor, Color.White, 60);
            // Smaller white shares than the dark builder uses for the same slot. Slot 53 gets 50%
            // toward white from customColor here, against 85% from original in the dark builder.
            colors[53] = BlendColors(customColor, Color.White, 50);
            colors[54] = BlendColors(customColor, Color.White, 55);
            colors[55] = BlendColors(customColor, Color.White, 20);
            colors[56] = BlendColors(customColor, Color.White, 60);
            colors[52] = lightest;
            colors[57] = darker12;
            colors[58] = darker16;
            colors[59] = lightest;
            colors[175] = BlendColors(customColor, Color.White, 50);
            colors[176] = BlendColors(customColor, Color.White, 60);
            colors[177] = BlendColors(customColor, Color.White, 50);
            colors[178] = BlendColors(customColor, Color.White, 45);
            colors[179] = BlendColors(customColor, Color.White, 40);
            colors[180] = BlendColors(customColor, Color.White, 30);
            colors[181] = BlendColors(customColor, Color.White, 70);
            colors[62] = lightest;
            colors[63] = darker6;
            colors[64] = darker12;
            colors[65] = darker6;
            colors[182] = BlendColors(customColor, Color.White, 75);
            colors[183] = BlendColors(customColor, Color.White, 55);
            colors[184] = BlendColors(customColor, Color.White, 50);
            colors[185] = BlendColors(customColor, Color.White, 70);
            colors[43] = original;
            colors[44] = lighter;
            colors[193] = Color.FromArgb(32, Color.White);
            // The dark builder puts translucent whites in slots 45, 46, 201, 194 and 195. This
            // builder uses opaque tones blended toward white instead. Slot 193 keeps the alpha-32
            // white that the dark and gray builders also use.
            colors[45] = darker16;
            colors[46] = darker6;
            colors[201] = darker12;
            colors[194] = darker12;
            colors[195] = darker16;
            colors[66] = BlendColors(customColor, Color.White, 40);
            colors[67] = BlendColors(customColor, Color.White, 80);
            colors[68] = BlendColors(customColor, Color.White, 70);
            colors[69] = BlendColors(customColor, Color.White, 80);
            colors[60] = original;
            colors[61] = darker12;
            colors[48] = BlendColors(customColor, Color.White, 50);
            colors[49] = BlendColors(customColor, Color.White, 55);
            colors[47] = lighter;
            colors[138] = lightest;
            colors[139] = BlendColors(customColor, Color.FromArgb(183, 183, 183), 80);
            colors[140] = darker16;
            colors[141] = darker12;
            colors[142] = darker6;
            colors[143] = darker16;
            colors[144] = BlendColors(customColor, Color.White, 95);
            colors[145] = BlendColors(customColor, Color.White, 85);
            colors[146] = BlendColors(customColor, Color.White, 75);
            colors[147] = BlendColors(customColor, Color.White, 85);
            colors[148] = lightest;
            colors[149] = darker6;
            colors[150] = BlendColors(customColor, Color.White, 70);
            colors[151] = BlendColors(customColor, Color.White, 75);
            colors[152] = BlendColors(customColor, Color.White, 60);
            colors[153] = BlendColors(customColor, Color.White, 50);
            // Plain white in slots 204 and 157. The dark builder assigns a 47% blend and
            // transparent black to these slots.
            colors[204] = Color.White;
            colors[154] = lighter4;
            colors[155] = lightest;
            colors[156] = lighter;
            colors[157] = Color.White;
            colors[158] = BlendColors(customColor, Color.FromArgb(146, 146, 146), 80);
            colors[159] = original;
            colors[160] = darker6;
            colors[249] = lighter4;
            colors[250] = lightest;
            colors[251] = lighter;
            colors[252] = Color.White;
            colors[253] = lighter4;
            colors[254] = lightest;
            colors[255] = lighter;
            // The named pressed-state slot is opaque white in this builder, as in the gray one.
            colors[StateButtonPressedLightColor] = Color.White;
            colors[162] = lighter4;
            colors[203] = lighter4;
            colors[163] = darker12;
            colors[164] = BlendColors(customColor, Color.White, 70);
            colors[165] = BlendColors(customColor, Color.White, 75);
            colors[166] = BlendColors(customColor, Color.White, 60);
            colors[196] = BlendColors(customColor, Color.White, 75);
            colors[197] = darker16;
            colors[198] = darker16;
            colors[199] = darker12;
            colors[200] = darker16;
            colors[118] = lighter;
            colors[119] = lighter;
            colors[120] = Color.White;
            colors[121] = Color.White;
            colors[122] = darker6;
            colors[123] = original;
            colors[124] = darker6;
            colors[125] = Color.White;
            colors[168] = lighter;
            colors[169] = original;
            colors[170] = darker16;
            colors[171] = original;
            colors[172] = BlendColors(customColor, Color.White, 30);
            colors[173] = darker12;
            colors[174] = lighter;
            colors[186] = darker12;
            colors[187] = lightest;
            colors[188] = lighter4;
            colors[189] = original;
            colors[190] = BlendColors(customColor, Color.White, 95);
            colors[191] = lightest;
            colors[7] = darker12;
            colors[8] = original;
            colors[9] = lighter;
            colors[10] = lightest;
            colors[1] = BlendColors(customColor, Color.White, 95);
            colors[0] = lightest;
            colors[2] = darker16;
            colors[3] = original;
            colors[4] = darker12;
            colors[5] = darker6;
            colors[6] = original;
            colors[116] = Color.FromArgb(242, 149, 54);
            colors[117] = Color.FromArgb(255, 227, 149);
            // A 0% blend copies customColor's RGB with alpha forced to 255. The 5% black blend in
            // the next slot keeps 95% of each channel.
            colors[211] = BlendColors(customColor, Color.Black, 0);
            colors[212] = BlendColors(customColor, Color.Black, 5);
            colors[213] = lighter4;
            colors[214] = lightest;
            colors[215] = BlendColors(customColor, Color.White, 90);
            colors[216] = BlendColors(customColor, Color.White, 75);
            colors[217] = BlendColors(customColor, Color.White, 70);
            colors[218] = BlendColors(customColor, Color.White, 90);
            colors[220] = BlendColors(customColor, Color.White, 85);
            colors[221] = BlendColors(customColor, Color.White, 70);
            colors[222] = Color.FromArgb(12, 255, 255, 255);
            colors[223] = Color.FromArgb(16, 255, 255, 255);
            colors[224] = Color.FromArgb(32, 255, 255, 255);
            colors[225] = Color.FromArgb(160, Color.White);
            colors[226] = Color.FromArgb(96, Color.White);
            colors[227] = BlendColors(customColor, Color.White, 40);
            colors[228] = BlendColors(customColor, Color.White, 50);
            colors[229] = BlendColors(customColor, Color.White, 70);
            colors[230] = Color.FromArgb(32, 255, 255, 255);
            colors[231] = Color.FromArgb(0, 0, 0, 0);
            colors[232] = lighter;
            colors[233] = lightest;
            colors[234] = Color.FromArgb(12, 240, 250, 255);
            colors[235] = Color.FromArgb(16, 240, 250, 255);
            // Slots 236 to 238 hold fixed translucent whites here rather than tints of the input
            // as in the dark builder. Slot 243 is transparent black.
            colors[236] = Color.FromArgb(32, 255, 255, 255);
            colors[237] = Color.FromArgb(160, Color.White);
            colors[238] = Color.FromArgb(96, Color.White);
            colors[239] = lighter;
            colors[240] = lighter;
            colors[241] = original;
            colors[242] = Color.FromArgb(20, 255, 255, 255);
            colors[243] = Color.FromArgb(0, 0, 0, 0);
            // Slot 244 mixes 75% toward (128, 128, 128). From channel 200 that is 200·25/100 +
            // 128·75/100 = 50 + 96 = 146.
            colors[244] = BlendColors(customColor, Color.FromArgb(128, 128, 128), 75);
            colors[245] = BlendColors(customColor, Color.FromArgb(144, 144, 144), 80);
            colors[246] = lighter4;
            colors[247] = BlendColors(customColor, Color.FromArgb(128, 128, 128), 75);
            colors[248] = BlendColors(customColor, Color.FromArgb(96, 96, 96), 80);
            colors[WindowShadowColor] = Color.Black;
            colors[DisabledTextColor] = BlendColors(customColor, Color.FromArgb(144, 144, 144), 75);
            // GroupGlyphColor and StatusBarBorder go 20% toward black, the opposite direction from
            // most slots here. Channel 200 becomes 160.
            colors[GroupGlyphColor] = BlendColors(customColor, Color.Black, 20);

            colors[StatusBarBorder] = BlendColors(customColor, Color.Black, 20);

            // Status panel slots blend customColor toward white between 0% and 70%. At 60%,
            // channel 200 gives 80 + 153 = 233.
            colors[StatusBarLightPanelLight] = BlendColors(customColor, Color.White, 60);
            colors[StatusBarLightPanelLightGradient] = BlendColors(customColor, Color.White, 40);
            colors[StatusBarLightPanelDark] = BlendColors(customColor, Color.White, 30);
            colors[StatusBarLightPanelDarkGradient] = BlendColors(customColor, Color.White, 70);

            colors[StatusBarDarkPanelLight] = BlendColors(customColor, Color.White, 60);
            colors[StatusBarDarkPanelLightGradient] = BlendColors(customColor, Color.White, 50);
            colors[StatusBarDarkPanelDark] = BlendColors(customColor, Color.White, 25);
            // A 0% blend again yields customColor's RGB at full alpha, so this panel slot is the
            // opaque form of the (possibly darkened) input.
            colors[StatusBarDarkPanelDarkGradient] = BlendColors(customColor, Color.White, 0);

            // 30% toward black: channel 200 becomes 140. The light gripper slot stays fixed white,
            // as in every custom builder.
            colors[StatusBarGripperDarkColor] = BlendColors(customColor, Color.Black, 30);
            colors[StatusBarGripperLightColor] = Color.FromArgb(255, 255, 255);
            #endregion
            // A new array per call, owned by the caller.
            return colors;
        }

        /// <summary>
        /// Builds the table for mid-brightness custom colors around customColor, which this builder
        /// never reassigns. lighter is 25% toward white, darker and darker2 are 25% and 50% toward
        /// black, and darker4, darker6 and darker12 are 50%, 75% and 90% toward white. darker9 is
        /// the input unchanged, alpha included.
        /// </summary>
        private static Color[] GetGrayCustomTheme(Color customColor)
        {
            Color[] colors = new Color[271];
            // Example for (128, 0, 0): lighter = (96 + 63, 63, 63) = (159, 63, 63). darker = (96,
            // 0, 0), darker2 = (64, 0, 0), and darker4 = (64 + 127, 127, 127) = (191, 127, 127).
            Color lighter = BlendColors(customColor, Color.White, 25);
            Color darker9 = customColor;
            Color darker = BlendColors(customColor, Color.Black, 25);
            Color darker2 = BlendColors(customColor, Color.Black, 50);
            Color darker4 = BlendColors(customColor, Color.White, 50);
            Color darker6 = BlendColors(customColor, Color.White, 75);
            Color darker12 = BlendColors(customColor, Color.White, 90);

            #region New Colors
            ModifySchemeColors(colors);

            // As in the other builders, the shared fixed slots are set first and the numbered
            // writes start afterward.
            colors[13] = darker9;
            colors[219] = darker;
            colors[12] = darker4;
            colors[192] = darker12;
            colors[14] = darker9;
            colors[11] = darker4;
            colors[17] = darker9;
            colors[18] = darker6;
            colors[19] = darker;
            colors[16] = darker9;
            // Several slots stack a second white blend on lighter. From 159, 70% toward white
            // gives 159·30/100 + 255·70/100 = 47 + 178 = 225.
            colors[20] = BlendColors(lighter, Color.White, 70);
            colors[21] = BlendColors(lighter, Color.White, 80);
            colors[22] = BlendColors(lighter, Color.White, 60);
            colors[23] = BlendColors(lighter, Color.White, 90);
            colors[24] = darker6;
            colors[25] = lighter;
            colors[32] = darker9;
            colors[33] = darker2;
            colors[26] = BlendColors(lighter, Color.White, 80);
            colors[27] = BlendColors(lighter, Color.White, 90);
            colors[28] = BlendColors(lighter, Color.White, 70);
            colors[29] = Color.White;
            colors[30] = darker6;
            // 10% toward black from lighter: (159, 63, 63) becomes (143, 56, 56).
            colors[31] = BlendColors(lighter, Color.Black, 10);
            // Copies slots 32 and 33 set just above; moved earlier, these would copy Color.Empty.
            colors[34] = colors[32];
            colors[35] = colors[33];
            colors[167] = Color.FromArgb(254, 209, 94);
            colors[161] = Color.FromArgb(166, 164, 164);
            colors[15] = Color.FromArgb(253, 170, 0);
            colors[36] = BlendColors(lighter, Color.Black, 10);
            colors[37] = darker;
            // Copies slot 20, which must already be assigned by this point. It therefore holds the
            // same 70% white blend of lighter.
            colors[39] = colors[20];
            colors[40] = BlendColors(lighter, Color.White, 60);
            colors[41] = BlendColors(lighter, Color.White, 45);
            colors[42] = BlendColors(lighter, Color.White, 60);
            colors[205] = darker9;
            colors[206] = darker2;
            colors[209] = darker12;
            // Pushes darker12 slightly back toward black. From channel 0, darker12 is 229, then 5%
            // toward black gives 217 and 10% gives 206.
            colors[210] = BlendColors(darker12, Color.Black, 5);
            colors[207] = BlendColors(darker12, Color.Black, 10);
            colors[208] = darker6;
            colors[50] = BlendColors(customColor, Color.White, 90);
            colors[51] = BlendColors(customColor, Color.White, 70);
            colors[53] = darker12;
            colors[54] = darker12;
            colors[55] = darker6;
            colors[56] = darker12;
            colors[52] = darker;
            colors[57] = darker6;
            colors[58] = darker12;
            colors[59] = darker;
            colors[175] = BlendColors(customColor, Color.White, 70);
            colors[176] = BlendColors(customColor, Color.White, 80);
            colors[177] = BlendColors(customColor, Color.White, 70);
            colors[178] = BlendColors(customColor, Color.White, 65);
            colors[179] = BlendColors(customColor, Color.White, 60);
            colors[180] = BlendColors(customColor, Color.White, 50);
            colors[181] = BlendColors(customColor, Color.White, 85);
            colors[62] = darker;
            colors[63] = darker4;
            colors[64] = darker6;
            colors[65] = darker4;
            colors[182] = BlendColors(customColor, Color.White, 85);
            colors[183] = BlendColors(customColor, Color.White, 75);
            colors[184] = BlendColors(customColor, Color.White, 70);
            colors[185] = BlendColors(customColor, Color.White, 75);
            colors[43] = lighter;
            colors[44] = darker9;
            // The same alpha-32 white as the dark and light builders.
            colors[193] = Color.FromArgb(32, Color.White);
            colors[45] = darker12;
            colors[46] = darker4;
            colors[201] = darker6;
            colors[194] = darker6;
            colors[195] = darker12;
            colors[66] = BlendColors(customColor, Color.White, 40);
            colors[67] = BlendColors(customColor, Color.White, 80);
            colors[68] = BlendColors(customColor, Color.White, 70);
            colors[69] = BlendColors(customColor, Color.White, 80);
            colors[60] = lighter;
            colors[61] = darker6;
            colors[48] = BlendColors(customColor, Color.White, 50);
            colors[49] = BlendColors(customColor, Color.White, 55);
            colors[47] = darker9;
            colors[138] = darker;
            // From (128, 0, 0), 80% toward (183, 183, 183) gives (25 + 146, 146, 146) = (171, 146,
            // 146).
            colors[139] = BlendColors(customColor, Color.FromArgb(183, 183, 183), 80);
            colors[140] = darker12;
            colors[141] = darker6;
            colors[142] = darker4;
            colors[143] = darker12;
            colors[144] = BlendColors(customColor, Color.White, 95);
            colors[145] = BlendColors(customColor, Color.White, 85);
            colors[146] = BlendColors(customColor, Color.White, 75);
            colors[147] = BlendColors(customColor, Color.White, 85);
            colors[148] = darker;
            colors[149] = darker4;
            colors[150] = BlendColors(customColor, Color.White, 70);
            colors[151] = BlendColors(customColor, Color.White, 75);
            colors[152] = BlendColors(customColor, Color.White, 60);
            colors[153] = BlendColors(customColor, Color.White, 50);
            colors[204] = Color.White;
            // Slots 154 to 156 get darker2, darker and darker9. Slots 249 to 251 and 253 to 255
            // repeat those three, with 252 set to white.
            colors[154] = darker2;
            colors[155] = darker;
            colors[156] = darker9;
            colors[157] = Color.White;
            colors[158] = BlendColors(customColor, Color.FromArgb(146, 146, 146), 80);
            colors[159] = lighter;
            colors[160] = darker4;
            colors[249] = darker2;
            colors[250] = darker;
            colors[251] = darker9;
            colors[252] = Color.White;
            colors[253] = darker2;
            colors[254] = darker;
            colors[255] = darker9;
            // Opaque white in the named pressed-state slot, as in the light builder.
            colors[StateButtonPressedLightColor] = Color.White;
            colors[162] = darker2;
            colors[203] = darker2;
            colors[163] = darker6;
            colors[164] = BlendColors(customColor, Color.White, 70);
            colors[165] = BlendColors(customColor, Color.White, 75);
            colors[166] = BlendColors(customColor, Color.White, 60);
            colors[196] = BlendColors(customColor, Color.White, 75);
            colors[197] = darker12;
            colors[198] = darker12;
            colors[199] = darker6;
            colors[200] = darker12;
            colors[118] = darker9;
            colors[119] = darker9;
            colors[120] = Color.White;
            colors[121] = Color.White;
            colors[122] = darker4;
            colors[123] = lighter;
            colors[124] = darker4;
            colors[125] = Color.White;
            colors[168] = darker9;
            colors[169] = lighter;
            colors[170] = darker12;
            colors[171] = lighter;
            colors[172] = BlendColors(customColor, Color.White, 30);
            colors[173] = darker6;
            colors[174] = darker9;
            colors[186] = darker6;
            colors[187] = darker;
            colors[188] = darker2;
            colors[189] = lighter;
            colors[190] = BlendColors(customColor, Color.White, 95);
            colors[191] = darker;
            colors[7] = darker6;
            colors[8] = lighter;
            colors[9] = darker9;
            colors[10] = darker;
            colors[1] = BlendColors(customColor, Color.White, 95);
            colors[0] = darker;
            colors[2] = darker12;
            colors[3] = lighter;
            colors[4] = darker6;
            colors[5] = darker4;
            colors[6] = lighter;
            colors[116] = Color.FromArgb(242, 149, 54);
            colors[117] = Color.FromArgb(255, 227, 149);
            // A 0% blend gives customColor's RGB at alpha 255. This can differ from darker9 only
            // in alpha, since darker9 is the input as passed.
            colors[211] = BlendColors(customColor, Color.Black, 0);
            colors[212] = BlendColors(customColor, Color.Black, 5);
            colors[213] = darker2;
            colors[214] = darker;
            colors[215] = BlendColors(customColor, Color.White, 90);
            colors[216] = BlendColors(customColor, Color.White, 75);
            colors[217] = BlendColors(customColor, Color.White, 70);
            colors[218] = BlendColors(customColor, Color.White, 90);
            colors[220] = BlendColors(customColor, Color.White, 85);
            colors[221] = BlendColors(customColor, Color.White, 70);
            colors[222] = Color.FromArgb(12, 255, 255, 255);
            colors[223] = Color.FromArgb(16, 255, 255, 255);
            colors[224] = Color.FromArgb(32, 255, 255, 255);
            colors[225] = Color.FromArgb(160, Color.White);
            colors[226] = Color.FromArgb(96, Color.White);
            colors[227] = BlendColors(customColor, Color.White, 40);
            colors[228] = BlendColors(customColor, Color.White, 50);
            colors[229] = BlendColors(customColor, Color.White, 70);
            colors[230] = Color.FromArgb(32, 255, 255, 255);
            colors[231] = Color.FromArgb(0, 0, 0, 0);
            // Slots 232, 239, 240 and 246 reuse the unchanged input, so they also keep its alpha.
            colors[232] = darker9;
            colors[233] = darker;
            colors[234] = Color.FromArgb(12, 240, 250, 255);
            colors[235] = Color.FromArgb(16, 240, 250, 255);
            colors[236] = Color.FromArgb(32, 255, 255, 255);
            colors[237] = Color.FromArgb(160, Color.White);
            colors[238] = Color.FromArgb(96, Color.White);
            colors[239] = darker9;
            colors[240] = darker9;
            colors[241] = lighter;
            colors[242] = Color.FromArgb(20, 255, 255, 255);
            colors[243] = Color.FromArgb(0, 0, 0, 0);
            // Slots 244, 245, 247 and 248 mix toward fixed grays. From red 128, 75% toward 128
            // stays 32 + 96 = 128, while green 0 becomes 0 + 96 = 96.
            colors[244] = BlendColors(customColor, Color.FromArgb(128, 128, 128), 75);
            colors[245] = BlendColors(customColor, Color.FromArgb(144, 144, 144), 80);
            colors[246] = darker9;
            colors[247] = BlendColors(customColor, Color.FromArgb(128, 128, 128), 75);
            colors[248] = BlendColors(customColor, Color.FromArgb(96, 96, 96), 80);
            colors[WindowShadowColor] = Color.Black;
            colors[DisabledTextColor] = BlendColors(customColor, Color.FromArgb(144, 144, 144), 75);
            // GroupGlyphColor and StatusBarBorder sit 10% toward white from the input. (128, 0, 0)
            // gives (115 + 25, 25, 25) = (140, 25, 25).
            colors[GroupGlyphColor] = BlendColors(customColor, Color.White, 10);

            colors[StatusBarBorder] = BlendColors(customColor, Color.White, 10);

            // The panel slots range from 15% to 85% toward white. At 80%, red 128 gives 25 + 204 =
            // 229.
            colors[StatusBarLightPanelLight] = BlendColors(customColor, Color.White, 80);
            colors[StatusBarLightPanelLightGradient] = BlendColors(customColor, Color.White, 70);
            colors[StatusBarLightPanelDark] = BlendColors(customColor, Color.White, 65);
            colors[StatusBarLightPanelDarkGradient] = BlendColors(customColor, Color.White, 85);

            colors[StatusBarDarkPanelLight] = BlendColors(customColor, Color.White, 80);
            colors[StatusBarDarkPanelLightGradient] = BlendColors(customColor, Color.White, 60);
            colors[StatusBarDarkPanelDark] = BlendColors(customColor, Color.White, 40);
            colors[StatusBarDarkPanelDarkGradient] = BlendColors(customColor, Color.White, 15);

            // The dark gripper slot is 10% toward black: (128, 0, 0) becomes (115, 0, 0).
            colors[StatusBarGripperDarkColor] = BlendColors(customColor, Color.Black, 10);
            colors[StatusBarGripperLightColor] = Color.FromArgb(255, 255, 255);
            #endregion
            return colors;
        }

        /// <summary>
        /// Mixes two colors channel by channel. Each channel is source·(100 − p)/100 +
        /// target·p/100, with the two terms truncated separately by integer division. The result
        /// comes from the three-argument Color.FromArgb, so it is always opaque whatever either
        /// input's alpha. Example: (200, 100, 50) at 25% toward White gives 150 + 63 = 213, 75 + 63
        /// = 138 and 37 + 63 = 100.
        /// </summary>
        private static Color BlendColors(Color source, Color target, int percentage)
        {
            // Percentages above 100 are capped. A request for 150 therefore returns exactly the
            // target's RGB, just as 100 does.
            if (percentage > 100)
            {
                percentage = 100;
            }

            // Truncating each term separately can land one below the exact mix. Blending 255 with
            // 255 at 50% gives 127 + 127 = 254, not 255.
            int red = source.R * (100 - percentage) / 100 + target.R * percentage / 100;
            int green = source.G * (100 - percentage) / 100 + target.G * percentage / 100;
            int blue = source.B * (100 - percentage) / 100 + target.B * percentage / 100;

            // For percentages from 0 to 100 each term is at most its share of 255, so the sum
            // stays within range. These caps hold the channels at 255 before Color.FromArgb, which
            // accepts only 0 to 255.
            if (red > 255)
            {
                red = 255;
            }
            if (green > 255)
            {
                green = 255;
            }
            if (blue > 255)
            {
                blue = 255;
            }
            // Alpha is not passed, so the result is fully opaque even when source or target was
            // translucent.
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Fixed table for the Silver scheme. After the shared slots, every slot is a literal and
        /// no custom color is involved. Four-argument FromArgb calls take alpha first, and the
        /// two-argument form keeps White's RGB with a new alpha.
        /// </summary>
        private static Color[] GetSilverTheme()
        {
            Color[] colors = new Color[271];
            ModifySchemeColors(colors);

            //OFFICE 2007 Silver Colors
            colors[167] = Color.FromArgb(254, 209, 94);
            colors[161] = Color.FromArgb(166, 164, 164);
            colors[15] = Color.FromArgb(253, 170, 0);
            colors[219] = Color.FromArgb(150, 166, 191);
            colors[13] = Color.FromArgb(190, 190, 190);
            colors[192] = Color.FromArgb(176, 250, 255);
            colors[12] = Color.FromArgb(208, 212, 221);
            colors[14] = Color.FromArgb(194, 194, 194);
            colors[11] = Color.FromArgb(222, 221, 222);
            colors[17] = Color.FromArgb(111, 112, 116);
            colors[18] = Color.FromArgb(198, 250, 255);
            colors[19] = Color.FromArgb(169, 171, 179);
            colors[16] = Color.FromArgb(190, 190, 190);
            colors[20] = Color.FromArgb(243, 245, 249);
            colors[21] = Color.FromArgb(225, 230, 238);
            colors[22] = Color.FromArgb(213, 219, 231);
            colors[23] = Color.FromArgb(249, 249, 249);
            colors[24] = Color.FromArgb(223, 227, 239);
            colors[25] = Color.FromArgb(195, 199, 209);
            colors[32] = Color.FromArgb(190, 191, 193);
            colors[33] = Color.FromArgb(133, 133, 133);
            colors[26] = Color.FromArgb(250, 251, 252);
            colors[27] = Color.FromArgb(243, 244, 247);
            colors[28] = Color.FromArgb(238, 240, 245);
            colors[29] = Color.FromArgb(247, 249, 249);
            colors[30] = Color.FromArgb(223, 227, 239);
            colors[31] = Color.FromArgb(179, 185, 199);
            // Silver assigns slots 34 and 35 the same literals as 32 and 33, which matches what
            // the custom builders do by copying.
            colors[34] = Color.FromArgb(190, 191, 193);
            colors[35] = Color.FromArgb(133, 133, 133);
            colors[36] = Color.FromArgb(183, 183, 183);
            colors[37] = Color.FromArgb(145, 145, 145);
            colors[39] = Color.FromArgb(246, 249, 249);
            colors[40] = Color.FromArgb(206, 212, 220);
            colors[41] = Color.FromArgb(196, 203, 214);
            colors[42] = Color.FromArgb(224, 227, 226);
            colors[205] = Color.FromArgb(188, 193, 213);
            colors[206] = Color.FromArgb(142, 178, 179);
            colors[209] = Color.FromArgb(245, 248, 248);
            colors[210] = Color.FromArgb(242, 244, 247);
            colors[207] = Color.FromArgb(238, 241, 245);
            colors[208] = Color.FromArgb(234, 235, 235);
            colors[50] = Color.FromArgb(247, 249, 250);
            colors[51] = Color.FromArgb(225, 230, 239);
            colors[53] = Color.FromArgb(241, 241, 243);
            colors[54] = Color.FromArgb(240, 242, 242);
            colors[55] = Color.FromArgb(231, 234, 238);
            colors[56] = Color.FromArgb(246, 247, 248);
            colors[52] = Color.FromArgb(170, 175, 180);
            colors[57] = Color.FromArgb(232, 234, 236);
            colors[58] = Color.FromArgb(240, 241, 242);
            colors[59] = Color.FromArgb(169, 177, 184);
            colors[175] = Color.FromArgb(233, 238, 247);
            colors[176] = Color.FromArgb(231, 232, 235);
            colors[177] = Color.FromArgb(218, 220, 223);
            colors[178] = Color.FromArgb(212, 214, 218);
            colors[179] = Color.FromArgb(202, 205, 209);
            colors[180] = Color.FromArgb(186, 193, 202);
            colors[181] = Color.FromArgb(233, 238, 247);
            colors[62] = Color.FromArgb(114, 120, 128);
            colors[63] = Color.FromArgb(222, 221, 222);
            colors[64] = Color.FromArgb(187, 186, 186);
            colors[65] = Color.FromArgb(222, 221, 222);
            colors[182] = Color.FromArgb(243, 244, 245);
            colors[183] = Color.FromArgb(229, 230, 232);
            colors[184] = Color.FromArgb(221, 224, 229);
            colors[185] = Color.FromArgb(244, 247, 251);
            colors[43] = Color.FromArgb(194, 195, 197);
            colors[44] = Color.FromArgb(174, 174, 176);
            colors[193] = Color.FromArgb(32, Color.White);
            colors[45] = Color.FromArgb(215, 217, 219);
            // (128, 223, 225, 229) is a tint at alpha 128, about half opacity (128 / 255). The
            // other slots around it here are opaque.
            colors[46] = Color.FromArgb(128, 223, 225, 229);
            colors[201] = Color.FromArgb(218, 220, 224);
            colors[194] = Color.FromArgb(231, 231, 232);
            colors[195] = Color.FromArgb(238, 239, 241);
            colors[66] = Color.FromArgb(180, 185, 192);
            colors[67] = Color.FromArgb(240, 240, 240);
            colors[68] = Color.FromArgb(224, 224, 224);
            colors[69] = Color.FromArgb(230, 229, 229);
            colors[60] = Color.FromArgb(172, 175, 183);
            colors[61] = Color.FromArgb(208, 212, 221);
            colors[48] = Color.FromArgb(217, 222, 230);
            colors[49] = Color.FromArgb(214, 219, 227);
            colors[47] = Color.FromArgb(194, 201, 212);
            colors[138] = Color.FromArgb(124, 124, 124);
            colors[139] = Color.FromArgb(183, 183, 183);
            colors[140] = Color.FromArgb(219, 223, 228);
            colors[141] = Color.FromArgb(216, 221, 226);
            colors[142] = Color.FromArgb(180, 185, 194);
            colors[143] = Color.FromArgb(205, 210, 216);
            colors[144] = Color.FromArgb(240, 243, 246);
            colors[145] = Color.FromArgb(234, 237, 241);
            colors[146] = Color.FromArgb(224, 228, 232);
            colors[147] = Color.FromArgb(232, 235, 239);
            colors[148] = Color.FromArgb(169, 174, 180);
            colors[149] = Color.FromArgb(207, 212, 217);
            colors[150] = Color.FromArgb(222, 226, 229);
            colors[151] = Color.FromArgb(224, 228, 231);
            colors[152] = Color.FromArgb(216, 220, 225);
            colors[153] = Color.FromArgb(210, 215, 220);
            colors[204] = Color.FromArgb(250, 250, 250);
            colors[154] = Color.FromArgb(69, 69, 69);
            colors[155] = Color.FromArgb(108, 121, 137);
            colors[156] = Color.FromArgb(137, 155, 177);
            colors[157] = Color.FromArgb(255, 255, 255);
            colors[158] = Color.FromArgb(137, 137, 137);
            colors[159] = Color.FromArgb(176, 185, 195);
            colors[160] = Color.FromArgb(185, 190, 197);
            // Slots 249 to 251 and 253 to 255 repeat the literals given to 154 to 156, and slot
            // 252 repeats slot 157's white.
            colors[249] = Color.FromArgb(69, 69, 69);
            colors[250] = Color.FromArgb(108, 121, 137);
            colors[251] = Color.FromArgb(137, 155, 177);
            colors[252] = Color.FromArgb(255, 255, 255);
            colors[253] = Color.FromArgb(69, 69, 69);
            colors[254] = Color.FromArgb(108, 121, 137);
            colors[255] = Color.FromArgb(137, 155, 177);
            // Opaque white in the named pressed-state slot.
            colors[StateButtonPressedLightColor] = Color.FromArgb(255, 255, 255);
            colors[162] = Color.FromArgb(73, 83, 92);
            colors[203] = Color.FromArgb(73, 83, 92);
            colors[163] = Color.FromArgb(241, 242, 245);
            colors[164] = Color.FromArgb(203, 208, 215);
            colors[165] = Color.FromArgb(204, 209, 216);
            colors[166] = Color.FromArgb(194, 200, 208);
            colors[118] = Color.FromArgb(120, 120, 120);
            colors[119] = Color.FromArgb(120, 120, 120);
            colors[120] = Color.White;
            colors[121] = Color.FromArgb(255, 255, 255);
            colors[122] = Color.FromArgb(176, 176, 176);
            colors[123] = Color.FromArgb(140, 140, 140);
            colors[124] = Color.FromArgb(178, 178, 178);
            colors[125] = Color.White;
            colors[168] = Color.FromArgb(125, 125, 125);
            colors[169] = Color.FromArgb(186, 186, 186);
            colors[170] = Color.FromArgb(239, 234, 235);
            colors[171] = Color.FromArgb(188, 192, 202);
            colors[172] = Color.FromArgb(176, 183, 193);
            colors[173] = Color.FromArgb(232, 234, 234);
            colors[174] = Color.FromArgb(152, 152, 153);
            colors[186] = Color.FromArgb(228, 228, 240);
            colors[187] = Color.FromArgb(145, 153, 164);
            colors[188] = Color.FromArgb(118, 118, 118);
            colors[189] = Color.FromArgb(175, 176, 179);
            colors[190] = Color.FromArgb(250, 250, 250);
            colors[191] = Color.FromArgb(141, 148, 157);
            colors[7] = Color.FromArgb(204, 204, 204);
            colors[8] = Color.FromArgb(183, 183, 183);
            colors[9] = Color.FromArgb(149, 149, 149);
            colors[10] = Color.FromArgb(124, 124, 124);
            colors[1] = Color.FromArgb(250, 250, 250);
            colors[0] = Color.FromArgb(134, 134, 134);
            colors[2] = Color.FromArgb(239, 239, 239);
            colors[3] = Color.FromArgb(197, 197, 197);
            colors[4] = Color.FromArgb(235, 235, 235);
            colors[5] = Color.FromArgb(212, 216, 231);
            colors[6] = Color.FromArgb(198, 198, 198);
            colors[116] = Color.FromArgb(242, 149, 54);
            colors[117] = Color.FromArgb(255, 227, 149);
            colors[196] = Color.FromArgb(207, 221, 226);
            colors[197] = Color.FromArgb(235, 240, 245);
            colors[198] = Color.FromArgb(236, 240, 245);
            colors[199] = Color.FromArgb(203, 210, 219);
            colors[200] = Color.FromArgb(240, 244, 249);
            colors[211] = Color.FromArgb(126, 136, 148);
            colors[212] = Color.FromArgb(118, 123, 130);
            colors[213] = Color.FromArgb(57, 62, 69);
            colors[214] = Color.FromArgb(95, 103, 115);
            colors[215] = Color.FromArgb(220, 223, 227);
            colors[216] = Color.FromArgb(200, 205, 211);
            colors[217] = Color.FromArgb(188, 194, 200);
            colors[218] = Color.FromArgb(229, 232, 236);
            colors[220] = Color.FromArgb(237, 241, 245);
            colors[221] = Color.FromArgb(216, 227, 240);
            colors[222] = Color.FromArgb(12, 255, 255, 255);
            colors[223] = Color.FromArgb(16, 255, 255, 255);
            colors[224] = Color.FromArgb(32, 255, 255, 255);
            colors[225] = Color.FromArgb(160, Color.White);
            colors[226] = Color.FromArgb(96, Color.White);
            colors[227] = Color.FromArgb(200, 205, 212);
            colors[228] = Color.FromArgb(179, 189, 204);
            colors[229] = Color.FromArgb(215, 221, 229);
            colors[230] = Color.FromArgb(32, 255, 255, 255);
            // Transparent black in slot 231, assigned the same way in all six builders.
            colors[231] = Color.FromArgb(0, 0, 0, 0);
            colors[232] = Color.FromArgb(153, 158, 164);
            colors[233] = Color.FromArgb(115, 121, 130);
            colors[234] = Color.FromArgb(12, 240, 250, 255);
            colors[235] = Color.FromArgb(16, 240, 250, 255);
            colors[236] = Color.FromArgb(32, 255, 255, 255);
            colors[237] = Color.FromArgb(160, Color.White);
            colors[238] = Color.FromArgb(96, Color.White);
            colors[239] = Color.FromArgb(151, 156, 160);
            colors[240] = Color.FromArgb(149, 154, 160);
            colors[241] = Color.FromArgb(173, 178, 184);
            colors[242] = Color.FromArgb(20, 255, 255, 255);
            colors[243] = Color.FromArgb(0, 0, 0, 0);
            colors[244] = Color.FromArgb(105, 112, 120);
            colors[245] = Color.FromArgb(160, 160, 160);
            colors[246] = Color.FromArgb(61, 106, 170);
            colors[247] = Color.FromArgb(61, 106, 170);
            colors[248] = Color.FromArgb(113, 111, 122);
            // Silver is the one builder that puts a non-black literal in WindowShadowColor. The
            // other five assign black.
            colors[WindowShadowColor] = Color.FromArgb(156, 144, 177);
            colors[DisabledTextColor] = Color.FromArgb(141, 141, 141);
            colors[GroupGlyphColor] = Color.FromArgb(101, 104, 112);

            colors[StatusBarBorder] = Color.FromArgb(172, 175, 183);

            colors[StatusBarLightPanelLight] = Color.FromArgb(231, 232, 235);
            colors[StatusBarLightPanelLightGradient] = Color.FromArgb(181, 187, 199);
            colors[StatusBarLightPanelDark] = Color.FromArgb(169, 175, 182);
            colors[StatusBarLightPanelDarkGradient] = Color.FromArgb(201, 203, 208);

            colors[StatusBarDarkPanelLight] = Color.FromArgb(231, 232, 235);
            colors[StatusBarDarkPanelLightGradient] = Color.FromArgb(182, 187, 199);
            colors[StatusBarDarkPanelDark] = Color.FromArgb(165, 171, 175);
            colors[StatusBarDarkPanelDarkGradient] = Color.FromArgb(175, 181, 187);

            colors[StatusBarGripperDarkColor] = Color.FromArgb(112, 118, 126);
            colors[StatusBarGripperLightColor] = Color.FromArgb(205, 208, 217);

            // A new array on each call; the caching happens in the public getters, not here.
            return colors;
        }
        /// <summary>
        /// Fixed table for Blue. GetAdditionalColors also returns it for Default and for any scheme
        /// value it does not list. Unlike the other five builders, its numbered writes include slot
        /// 38.
        /// </summary>
        private static Color[] GetBlueTheme()
        {
            Color[] colors = new Color[271];
            ModifySchemeColors(colors);

            //Office2007 Blue theme Colors
            colors[167] = Color.FromArgb(254, 209, 94);
            colors[161] = Color.FromArgb(166, 164, 164);
            colors[15] = Color.FromArgb(253, 170, 0);
            colors[219] = Color.FromArgb(153, 167, 187);
            colors[12] = Color.FromArgb(191, 219, 255);
            colors[13] = Color.FromArgb(141, 178, 227);
            colors[192] = Color.FromArgb(181, 249, 255);
            colors[14] = Color.FromArgb(194, 194, 194);
            colors[11] = Color.FromArgb(182, 206, 238);
            colors[17] = Color.FromArgb(101, 147, 207);
            colors[18] = Color.FromArgb(192, 249, 255);
            colors[19] = Color.FromArgb(135, 161, 194);
            colors[16] = Color.FromArgb(140, 178, 228);
            colors[20] = Color.FromArgb(223, 236, 247);
            colors[21] = Color.FromArgb(209, 223, 240);
            colors[22] = Color.FromArgb(199, 216, 237);
            colors[23] = Color.FromArgb(231, 242, 255);
            colors[24] = Color.FromArgb(194, 216, 241);
            colors[25] = Color.FromArgb(192, 216, 239);
            colors[32] = Color.FromArgb(197, 210, 223);
            colors[33] = Color.FromArgb(158, 191, 219);
            colors[26] = Color.FromArgb(228, 239, 253);
            colors[27] = Color.FromArgb(232, 240, 252);
            colors[28] = Color.FromArgb(220, 234, 251);
            colors[29] = Color.FromArgb(220, 232, 248);
            colors[30] = Color.FromArgb(200, 224, 255);
            colors[31] = Color.FromArgb(211, 234, 255);
            // Blue gives slots 34 and 35 their own literals rather than repeating 32 and 33.
            colors[34] = Color.FromArgb(173, 199, 222);
            colors[35] = Color.FromArgb(126, 173, 211);
            colors[36] = Color.FromArgb(165, 191, 213);
            colors[37] = Color.FromArgb(148, 185, 213);
            colors[205] = Color.FromArgb(189, 207, 226);
            colors[206] = Color.FromArgb(177, 230, 235);
            colors[209] = Color.FromArgb(242, 246, 251);
            colors[210] = Color.FromArgb(227, 235, 245);
            colors[207] = Color.FromArgb(215, 227, 241);
            colors[208] = Color.FromArgb(214, 237, 253);
            colors[39] = Color.FromArgb(221, 233, 249);
            colors[40] = Color.FromArgb(199, 218, 243);
            colors[41] = Color.FromArgb(186, 209, 240);
            colors[42] = Color.FromArgb(214, 238, 254);
            // Slot 38 is written only in this builder's numbered assignments.
            colors[38] = Color.FromArgb(170, 195, 217);
            colors[50] = Color.FromArgb(248, 241, 255);
            colors[51] = Color.FromArgb(219, 230, 245);
            colors[53] = Color.FromArgb(200, 219, 238);
            colors[54] = Color.FromArgb(201, 221, 246);
            colors[55] = Color.FromArgb(192, 212, 237);
            colors[56] = Color.FromArgb(208, 225, 247);
            colors[52] = Color.FromArgb(150, 180, 218);
            colors[57] = Color.FromArgb(212, 230, 248);
            colors[58] = Color.FromArgb(236, 243, 251);
            colors[59] = Color.FromArgb(185, 208, 237);
            colors[62] = Color.FromArgb(59, 90, 130);
            colors[63] = Color.FromArgb(177, 198, 225);
            colors[64] = Color.FromArgb(194, 217, 247);
            colors[65] = Color.FromArgb(176, 203, 239);
            colors[175] = Color.FromArgb(219, 244, 254);
            colors[176] = Color.FromArgb(227, 235, 246);
            colors[177] = Color.FromArgb(218, 233, 253);
            colors[178] = Color.FromArgb(213, 229, 250);
            colors[179] = Color.FromArgb(217, 231, 249);
            colors[180] = Color.FromArgb(202, 222, 247);
            colors[181] = Color.FromArgb(238, 239, 253);
            colors[182] = Color.FromArgb(227, 231, 236);
            colors[183] = Color.FromArgb(222, 229, 237);
            colors[184] = Color.FromArgb(216, 225, 236);
            colors[185] = Color.FromArgb(227, 231, 236);
            colors[66] = Color.FromArgb(192, 198, 206);
            colors[67] = Color.FromArgb(204, 214, 226);
            colors[68] = Color.FromArgb(212, 222, 236);
            colors[69] = Color.FromArgb(204, 216, 232);
            colors[60] = Color.FromArgb(176, 207, 247);
            colors[61] = Color.FromArgb(224, 230, 236);
            colors[43] = Color.FromArgb(186, 204, 226);
            colors[44] = Color.FromArgb(154, 179, 213);
            // Slot 193 is white at alpha 128 here, where every other builder uses alpha 32.
            colors[193] = Color.FromArgb(128, Color.White);
            colors[45] = Color.FromArgb(222, 231, 244);
            colors[46] = Color.FromArgb(195, 213, 236);
            colors[201] = Color.FromArgb(201, 217, 238);
            colors[194] = Color.FromArgb(224, 230, 239);
            colors[195] = Color.FromArgb(198, 210, 226);
            colors[48] = Color.FromArgb(178, 205, 237);
            colors[49] = Color.FromArgb(170, 197, 234);
            colors[47] = Color.FromArgb(126, 161, 205);
            colors[138] = Color.FromArgb(103, 140, 189);
            colors[139] = Color.FromArgb(183, 183, 183);
            colors[140] = Color.FromArgb(222, 235, 254);
            colors[141] = Color.FromArgb(219, 234, 254);
            colors[142] = Color.FromArgb(193, 213, 241);
            colors[143] = Color.FromArgb(207, 224, 247);
            colors[144] = Color.FromArgb(240, 243, 246);
            colors[145] = Color.FromArgb(236, 239, 246);
            colors[146] = Color.FromArgb(223, 228, 231);
            colors[147] = Color.FromArgb(231, 233, 238);
            colors[148] = Color.FromArgb(155, 175, 202);
            colors[149] = Color.FromArgb(191, 211, 235);
            colors[150] = Color.FromArgb(215, 229, 247);
            colors[151] = Color.FromArgb(212, 225, 243);
            colors[152] = Color.FromArgb(198, 216, 238);
            colors[153] = Color.FromArgb(183, 202, 230);
            colors[204] = Color.FromArgb(255, 255, 255);
            colors[154] = Color.FromArgb(101, 101, 101);
            colors[155] = Color.FromArgb(121, 140, 166);
            colors[156] = Color.FromArgb(139, 168, 205);
            colors[157] = Color.FromArgb(248, 249, 250);
            colors[158] = Color.FromArgb(155, 155, 155);
            colors[159] = Color.FromArgb(179, 192, 209);
            colors[160] = Color.FromArgb(188, 197, 208);
            // Slots 249 to 251 and 253 to 255 repeat the literals of 154 to 156. Slot 252 repeats
            // slot 157.
            colors[249] = Color.FromArgb(101, 101, 101);
            colors[250] = Color.FromArgb(121, 140, 166);
            colors[251] = Color.FromArgb(139, 168, 205);
            colors[252] = Color.FromArgb(248, 249, 250);
            colors[253] = Color.FromArgb(101, 101, 101);
            colors[254] = Color.FromArgb(121, 140, 166);
            colors[255] = Color.FromArgb(139, 168, 205);
            // The named pressed-state slot reuses the (248, 249, 250) literal also given to slots
            // 157 and 252.
            colors[StateButtonPressedLightColor] = Color.FromArgb(248, 249, 250);
            colors[162] = Color.FromArgb(31, 73, 125);
            colors[203] = Color.FromArgb(31, 73, 125);
            colors[164] = Color.FromArgb(187, 210, 239);
            colors[165] = Color.FromArgb(190, 212, 240);
            colors[166] = Color.FromArgb(176, 201, 234);
            colors[118] = Color.FromArgb(100, 113, 136);
            colors[119] = Color.FromArgb(100, 113, 136);
            colors[120] = Color.White;
            colors[121] = Color.FromArgb(255, 255, 255);
            colors[122] = Color.FromArgb(160, 178, 200);
            colors[123] = Color.FromArgb(130, 154, 185);
            colors[124] = Color.FromArgb(178, 181, 200);
            colors[125] = Color.White;
            colors[163] = Color.FromArgb(233, 234, 238);
            colors[168] = Color.FromArgb(135, 156, 175);
            colors[169] = Color.FromArgb(135, 169, 195);
            colors[170] = Color.FromArgb(183, 200, 224);
            colors[171] = Color.FromArgb(136, 167, 208);
            colors[172] = Color.FromArgb(118, 153, 200);
            colors[173] = Color.FromArgb(178, 212, 254);
            colors[174] = Color.FromArgb(128, 128, 128);
            colors[186] = Color.FromArgb(201, 217, 239);
            colors[187] = Color.FromArgb(158, 187, 221);
            colors[188] = Color.FromArgb(118, 118, 118);
            colors[189] = Color.FromArgb(116, 153, 203);
            colors[190] = Color.FromArgb(192, 249, 255);
            colors[191] = Color.FromArgb(119, 147, 185);
            colors[7] = Color.FromArgb(192, 198, 214);
            colors[8] = Color.FromArgb(166, 178, 203);
            colors[9] = Color.FromArgb(128, 148, 186);
            colors[10] = Color.FromArgb(85, 116, 167);
            colors[1] = Color.FromArgb(250, 250, 250);
            colors[0] = Color.FromArgb(134, 134, 134);
            colors[2] = Color.FromArgb(233, 238, 238);
            colors[3] = Color.FromArgb(197, 197, 197);
            colors[4] = Color.FromArgb(221, 231, 238);
            colors[5] = Color.FromArgb(221, 231, 238);
            colors[6] = Color.FromArgb(225, 234, 240);
            colors[116] = Color.FromArgb(242, 149, 54);
            colors[117] = Color.FromArgb(255, 227, 149);
            colors[196] = Color.FromArgb(207, 224, 245);
            colors[197] = Color.FromArgb(232, 241, 252);
            colors[198] = Color.FromArgb(233, 241, 252);
            colors[199] = Color.FromArgb(210, 225, 244);
            colors[200] = Color.FromArgb(235, 243, 253);
            colors[211] = Color.FromArgb(141, 178, 227);
            colors[212] = Color.FromArgb(140, 161, 189);
            colors[213] = Color.FromArgb(15, 49, 104);
            colors[214] = Color.FromArgb(26, 82, 173);
            colors[215] = Color.FromArgb(223, 235, 246);
            colors[216] = Color.FromArgb(209, 223, 240);
            colors[217] = Color.FromArgb(199, 216, 237);
            colors[218] = Color.FromArgb(232, 242, 255);
            colors[220] = Color.FromArgb(234, 242, 255);
            colors[221] = Color.FromArgb(210, 228, 254);
            colors[222] = Color.FromArgb(12, 255, 255, 255);
            colors[223] = Color.FromArgb(16, 255, 255, 255);
            colors[224] = Color.FromArgb(32, 255, 255, 255);
            colors[225] = Color.FromArgb(160, Color.White);
            colors[226] = Color.FromArgb(96, Color.White);
            colors[227] = Color.FromArgb(192, 212, 237);
            colors[228] = Color.FromArgb(160, 194, 242);
            colors[229] = Color.FromArgb(202, 223, 239);
            colors[230] = Color.FromArgb(32, 255, 255, 255);
            colors[231] = Color.FromArgb(0, 0, 0, 0);
            colors[232] = Color.FromArgb(148, 184, 227);
            colors[233] = Color.FromArgb(122, 168, 223);
            // Blue's low-alpha tints use (200, 240, 255) at alphas 12 and 16. Silver and the
            // custom builders use (240, 250, 255) in these slots.
            colors[234] = Color.FromArgb(12, 200, 240, 255);
            colors[235] = Color.FromArgb(16, 200, 240, 255);
            colors[236] = Color.FromArgb(32, 255, 255, 255);
            colors[237] = Color.FromArgb(160, Color.White);
            colors[238] = Color.FromArgb(96, Color.White);
            colors[239] = Color.FromArgb(161, 190, 228);
            colors[240] = Color.FromArgb(162, 191, 227);
            colors[241] = Color.FromArgb(175, 205, 223);
            colors[242] = Color.FromArgb(20, 255, 255, 255);
            colors[243] = Color.FromArgb(0, 0, 0, 0);
            colors[244] = Color.FromArgb(105, 112, 120);
            colors[245] = Color.FromArgb(160, 160, 160);
            colors[246] = Color.FromArgb(61, 106, 170);
            colors[247] = Color.FromArgb(160, 160, 160);
            colors[248] = Color.FromArgb(100, 110, 127);
            // WindowShadowColor is black, as in the Black table and the custom builders.
            colors[WindowShadowColor] = Color.Black;
            colors[DisabledTextColor] = Color.FromArgb(172, 168, 153);
            colors[GroupGlyphColor] = Color.FromArgb(102, 142, 175);

            colors[StatusBarBorder] = Color.FromArgb(86, 125, 176);

            colors[StatusBarLightPanelLight] = Color.FromArgb(215, 230, 249);
            colors[StatusBarLightPanelLightGradient] = Color.FromArgb(199, 220, 248);
            colors[StatusBarLightPanelDark] = Color.FromArgb(179, 208, 245);
            colors[StatusBarLightPanelDarkGradient] = Color.FromArgb(221, 233, 248);

            colors[StatusBarDarkPanelLight] = Color.FromArgb(197, 220, 248);
            colors[StatusBarDarkPanelLightGradient] = Color.FromArgb(167, 202, 247);
            colors[StatusBarDarkPanelDark] = Color.FromArgb(144, 182, 234);
            colors[StatusBarDarkPanelDarkGradient] = Color.FromArgb(116, 149, 194);

            colors[StatusBarGripperDarkColor] = Color.FromArgb(69, 93, 128);
            colors[StatusBarGripperLightColor] = Color.FromArgb(177, 201, 232);
            // Returns a new array; Blue is also what the cached default holds whenever the default
            // scheme resolves to this branch.
            return colors;
        }



        /// <summary>
        /// Fixed table for Black. It shares several choices with the dark custom builder: white at
        /// alphas 80, 40, 8, 48 and 4 in slots 45, 46, 201, 194 and 195, transparent black in 157,
        /// and white in 161.
        /// </summary>
        private static Color[] GetBlackTheme()
        {
            Color[] colors = new Color[271];
            ModifySchemeColors(colors);

            //Office2007 Black theme Colors
            colors[167] = Color.FromArgb(254, 209, 94);
            colors[161] = Color.FromArgb(255, 255, 255);
            colors[15] = Color.FromArgb(255, 208, 32);
            colors[219] = Color.FromArgb(147, 163, 187);
            colors[12] = Color.FromArgb(83, 83, 83);
            colors[13] = Color.FromArgb(190, 190, 190);
            colors[192] = Color.FromArgb(181, 249, 255);
            colors[14] = Color.FromArgb(194, 194, 194);
            colors[11] = Color.FromArgb(125, 125, 125);
            colors[17] = Color.FromArgb(76, 83, 92);
            colors[18] = Color.FromArgb(199, 249, 254);
            colors[19] = Color.FromArgb(58, 58, 58);
            colors[16] = Color.FromArgb(190, 190, 190);
            colors[20] = Color.FromArgb(212, 216, 222);
            colors[21] = Color.FromArgb(193, 198, 207);
            colors[22] = Color.FromArgb(180, 187, 197);
            colors[23] = Color.FromArgb(229, 235, 235);
            colors[24] = Color.FromArgb(182, 184, 184);
            colors[25] = Color.FromArgb(156, 158, 158);
            colors[32] = Color.FromArgb(174, 176, 180);
            colors[33] = Color.FromArgb(129, 129, 129);
            colors[26] = Color.FromArgb(236, 238, 240);
            colors[27] = Color.FromArgb(231, 233, 236);
            colors[28] = Color.FromArgb(227, 229, 233);
            colors[29] = Color.FromArgb(244, 246, 246);
            colors[30] = Color.FromArgb(170, 171, 171);
            colors[31] = Color.FromArgb(109, 110, 110);
            colors[34] = Color.FromArgb(174, 176, 180);
            colors[35] = Color.FromArgb(129, 129, 129);
            colors[36] = Color.FromArgb(160, 160, 160);
            colors[37] = Color.FromArgb(160, 160, 160);
            colors[39] = Color.FromArgb(244, 244, 245);
            colors[40] = Color.FromArgb(193, 198, 207);
            colors[41] = Color.FromArgb(185, 192, 201);
            colors[42] = Color.FromArgb(236, 236, 236);
            colors[205] = Color.FromArgb(198, 193, 214);
            colors[206] = Color.FromArgb(116, 141, 187);
            colors[209] = Color.FromArgb(246, 246, 246);
            colors[210] = Color.FromArgb(214, 220, 228);
            colors[207] = Color.FromArgb(203, 210, 221);
            colors[208] = Color.FromArgb(235, 235, 235);
            colors[50] = Color.FromArgb(248, 241, 255);
            colors[51] = Color.FromArgb(219, 230, 245);
            colors[53] = Color.FromArgb(214, 222, 223);
            colors[54] = Color.FromArgb(219, 226, 228);
            colors[55] = Color.FromArgb(210, 217, 219);
            colors[56] = Color.FromArgb(224, 229, 231);
            colors[52] = Color.FromArgb(154, 159, 164);
            colors[57] = Color.FromArgb(218, 226, 226);
            colors[58] = Color.FromArgb(247, 247, 247);
            colors[59] = Color.FromArgb(172, 172, 172);
            colors[62] = Color.FromArgb(47, 47, 47);
            colors[63] = Color.FromArgb(77, 77, 77);
            colors[64] = Color.FromArgb(102, 102, 102);
            colors[65] = Color.FromArgb(64, 64, 64);
            colors[175] = Color.FromArgb(74, 74, 74);
            colors[176] = Color.FromArgb(67, 71, 82);
            colors[177] = Color.FromArgb(65, 68, 79);
            colors[178] = Color.FromArgb(62, 66, 76);
            colors[179] = Color.FromArgb(58, 61, 69);
            colors[180] = Color.FromArgb(47, 47, 47);
            colors[181] = Color.FromArgb(62, 62, 62);
            colors[182] = Color.FromArgb(155, 157, 162);
            colors[183] = Color.FromArgb(151, 152, 156);
            colors[184] = Color.FromArgb(146, 146, 146);
            colors[185] = Color.FromArgb(154, 154, 154);
            colors[66] = Color.FromArgb(146, 146, 146);
            colors[67] = Color.FromArgb(159, 159, 159);
            colors[68] = Color.FromArgb(171, 171, 171);
            colors[69] = Color.FromArgb(153, 153, 153);
            colors[60] = Color.FromArgb(65, 65, 65);
            colors[61] = Color.FromArgb(83, 83, 83);
            colors[43] = Color.FromArgb(84, 86, 90);
            colors[44] = Color.FromArgb(37, 37, 37);
            colors[193] = Color.FromArgb(32, Color.White);
            // Four-argument form with alpha first: white at alpha 80, about 31% opacity. The next
            // slots use alphas 40, 8, 48 and 4.
            colors[45] = Color.FromArgb(80, 255, 255, 255);
            colors[46] = Color.FromArgb(40, 255, 255, 255);
            colors[201] = Color.FromArgb(8, 255, 255, 255);
            colors[194] = Color.FromArgb(48, 255, 255, 255);
            colors[195] = Color.FromArgb(4, 255, 255, 255);
            colors[48] = Color.FromArgb(141, 144, 147);
            colors[49] = Color.FromArgb(133, 135, 137);
            colors[47] = Color.FromArgb(93, 96, 100);
            colors[138] = Color.FromArgb(124, 124, 124);
            colors[139] = Color.FromArgb(183, 183, 183);
            colors[140] = Color.FromArgb(219, 223, 228);
            colors[141] = Color.FromArgb(223, 226, 232);
            colors[142] = Color.FromArgb(180, 185, 194);
            colors[143] = Color.FromArgb(205, 210, 216);
            colors[144] = Color.FromArgb(240, 243, 246);
            colors[145] = Color.FromArgb(234, 237, 241);
            colors[146] = Color.FromArgb(224, 228, 232);
            colors[147] = Color.FromArgb(232, 235, 239);
            colors[148] = Color.FromArgb(67, 66, 65);
            colors[149] = Color.FromArgb(81, 81, 82);
            colors[150] = Color.FromArgb(99, 98, 98);
            colors[151] = Color.FromArgb(103, 102, 103);
            colors[152] = Color.FromArgb(90, 89, 90);
            colors[153] = Color.FromArgb(84, 84, 85);
            colors[204] = Color.FromArgb(107, 108, 113);
            colors[154] = Color.FromArgb(129, 128, 128);
            colors[155] = Color.FromArgb(135, 143, 153);
            colors[156] = Color.FromArgb(159, 170, 184);
            // Transparent black in slot 157, as the dark custom builder assigns.
            colors[157] = Color.FromArgb(0, 0, 0, 0);
            colors[158] = Color.FromArgb(117, 119, 121);
            colors[159] = Color.FromArgb(114, 116, 118);
            colors[160] = Color.FromArgb(98, 99, 101);
            colors[249] = Color.FromArgb(54, 53, 53);
            colors[250] = Color.FromArgb(59, 66, 74);
            colors[251] = Color.FromArgb(79, 87, 99);
            colors[252] = Color.FromArgb(155, 161, 168);
            colors[253] = Color.FromArgb(129, 128, 128);
            colors[254] = Color.FromArgb(135, 143, 153);
            colors[255] = Color.FromArgb(159, 170, 184);
            // (20, 20, 20) is an opaque near-black in the pressed-state slot. The other builders
            // use white, near-white or transparent here.
            colors[StateButtonPressedLightColor] = Color.FromArgb(20, 20, 20);
            colors[162] = Color.FromArgb(70, 70, 70);
            colors[203] = Color.FromArgb(255, 255, 255);
            colors[163] = Color.FromArgb(233, 234, 238);
            colors[164] = Color.FromArgb(67, 70, 82);
            colors[165] = Color.FromArgb(59, 62, 68);
            colors[166] = Color.FromArgb(47, 47, 47);
            colors[118] = Color.FromArgb(120, 120, 120);
            colors[119] = Color.FromArgb(120, 120, 120);
            colors[120] = Color.White;
            colors[121] = Color.FromArgb(255, 255, 255);
            colors[122] = Color.FromArgb(176, 176, 176);
            colors[123] = Color.FromArgb(140, 140, 140);
            colors[124] = Color.FromArgb(178, 178, 178);
            colors[125] = Color.White;
            colors[168] = Color.FromArgb(124, 124, 124);
            colors[169] = Color.FromArgb(148, 148, 148);
            colors[170] = Color.FromArgb(231, 233, 234);
            colors[171] = Color.FromArgb(173, 177, 184);
            colors[172] = Color.FromArgb(158, 163, 172);
            colors[173] = Color.FromArgb(213, 215, 216);
            colors[174] = Color.FromArgb(128, 128, 128);
            colors[186] = Color.FromArgb(228, 228, 240);
            colors[187] = Color.FromArgb(145, 153, 164);
            colors[188] = Color.FromArgb(118, 118, 118);
            colors[189] = Color.FromArgb(54, 54, 54);
            colors[190] = Color.FromArgb(190, 190, 190);
            colors[191] = Color.FromArgb(137, 135, 133);
            colors[7] = Color.FromArgb(204, 204, 204);
            colors[8] = Color.FromArgb(183, 183, 183);
            colors[9] = Color.FromArgb(149, 149, 149);
            colors[10] = Color.FromArgb(124, 124, 124);
            colors[1] = Color.FromArgb(250, 250, 250);
            colors[0] = Color.FromArgb(134, 134, 134);
            colors[2] = Color.FromArgb(239, 239, 239);
            colors[3] = Color.FromArgb(197, 197, 197);
            colors[4] = Color.FromArgb(235, 235, 235);
            colors[5] = Color.FromArgb(225, 225, 225);
            colors[6] = Color.FromArgb(201, 201, 201);
            colors[116] = Color.FromArgb(242, 149, 54);
            colors[117] = Color.FromArgb(255, 227, 149);
            colors[196] = Color.FromArgb(64, 64, 64);
            colors[197] = Color.FromArgb(255, 255, 255);
            colors[198] = Color.FromArgb(224, 229, 235);
            colors[199] = Color.FromArgb(203, 203, 223);
            colors[200] = Color.FromArgb(250, 255, 255);
            colors[211] = Color.FromArgb(126, 136, 148);
            colors[212] = Color.FromArgb(118, 123, 130);
            colors[213] = Color.FromArgb(52, 52, 52);
            colors[214] = Color.FromArgb(87, 87, 87);
            colors[215] = Color.FromArgb(220, 223, 227);
            colors[216] = Color.FromArgb(200, 205, 211);
            colors[217] = Color.FromArgb(188, 194, 200);
            colors[218] = Color.FromArgb(229, 232, 236);
            colors[220] = Color.FromArgb(116, 128, 142);
            colors[221] = Color.FromArgb(74, 88, 106);
            // Black tints slots 222 and 223 with (210, 232, 255) at alphas 12 and 16. The other
            // five builders use white at these alphas.
            colors[222] = Color.FromArgb(12, 210, 232, 255);
            colors[223] = Color.FromArgb(16, 210, 232, 255);
            colors[224] = Color.FromArgb(32, 255, 255, 255);
            colors[225] = Color.FromArgb(160, Color.White);
            colors[226] = Color.FromArgb(96, Color.White);
            colors[227] = Color.FromArgb(86, 96, 109);
            colors[228] = Color.FromArgb(88, 95, 104);
            colors[229] = Color.FromArgb(95, 101, 108);
            // Alpha 20 here, where the other five builders give slot 230 white at alpha 32.
            colors[230] = Color.FromArgb(20, 255, 255, 255);
            colors[231] = Color.FromArgb(0, 0, 0, 0);
            colors[232] = Color.FromArgb(128, 128, 128);
            colors[233] = Color.FromArgb(0, 0, 0);
            // The tints in slots 234 and 235 use the darker base (55, 84, 128) at the same alphas
            // 12 and 16 as the other tables.
            colors[234] = Color.FromArgb(12, 55, 84, 128);
            colors[235] = Color.FromArgb(16, 55, 84, 128);
            // Translucent blacks at alpha 64 in slot 236 and alpha 48 in slot 243. The dark custom
            // builder puts tints of its input at those alphas in the same slots.
            colors[236] = Color.FromArgb(64, 0, 0, 0);
            colors[237] = Color.FromArgb(160, 96, 96, 96);
            colors[238] = Color.FromArgb(96, 96, 96, 96);
            colors[239] = Color.FromArgb(34, 36, 41);
            colors[240] = Color.FromArgb(21, 21, 21);
            colors[241] = Color.FromArgb(29, 29, 29);
            colors[242] = Color.FromArgb(20, 255, 255, 255);
            colors[243] = Color.FromArgb(48, 0, 0, 0);
            colors[244] = Color.FromArgb(255, 255, 255);
            colors[245] = Color.FromArgb(225, 225, 225);
            colors[246] = Color.FromArgb(174, 209, 255);
            colors[247] = Color.FromArgb(225, 225, 225);
            colors[248] = Color.FromArgb(100, 104, 108);
            colors[WindowShadowColor] = Color.Black;
            colors[DisabledTextColor] = Color.FromArgb(141, 141, 141);
            colors[GroupGlyphColor] = Color.FromArgb(101, 104, 112);

            colors[StatusBarBorder] = Color.FromArgb(65, 65, 65);

            colors[StatusBarLightPanelLight] = Color.FromArgb(67, 71, 82);
            colors[StatusBarLightPanelLightGradient] = Color.FromArgb(59, 62, 70);
            colors[StatusBarLightPanelDark] = Color.FromArgb(47, 48, 48);
            colors[StatusBarLightPanelDarkGradient] = Color.FromArgb(60, 60, 60);

            colors[StatusBarDarkPanelLight] = Color.FromArgb(198, 197, 198);
            colors[StatusBarDarkPanelLightGradient] = Color.FromArgb(180, 180, 180);
            colors[StatusBarDarkPanelDark] = Color.FromArgb(154, 156, 156);
            // The dark-panel gradient end (61, 71, 83) is much darker than the three dark-panel
            // values before it.
            colors[StatusBarDarkPanelDarkGradient] = Color.FromArgb(61, 71, 83);

            colors[StatusBarGripperDarkColor] = Color.FromArgb(37, 37, 37);
            colors[StatusBarGripperLightColor] = Color.FromArgb(255, 255, 255);

            // A new array per call, like every builder.
            return colors;
        }



        /// <summary>
        /// Writes the slots that every scheme shares: 70 to 115 and 126 to 137, all fixed literals.
        /// Each builder calls it right after allocating its array. Every numbered write in the
        /// builders lies outside these ranges, so these values come through unchanged in all six
        /// tables.
        /// </summary>
        private static void ModifySchemeColors(Color[] colors)
        {
            colors[70] = Color.FromArgb(222, 208, 156);
            colors[71] = Color.FromArgb(192, 167, 118);
            colors[72] = Color.FromArgb(223, 215, 188);
            colors[77] = Color.FromArgb(255, 255, 247);
            colors[78] = Color.FromArgb(255, 243, 93);
            colors[73] = Color.FromArgb(255, 252, 217);
            colors[74] = Color.FromArgb(255, 231, 141);
            colors[75] = Color.FromArgb(255, 215, 72);
            colors[76] = Color.FromArgb(255, 231, 147);
            // White at alpha 90, about 35% opacity (90 / 255); slot 79 is the one translucent
            // entry among the shared slots.
            colors[79] = Color.FromArgb(90, Color.White);
            colors[84] = Color.FromArgb(139, 118, 84);
            colors[85] = Color.FromArgb(196, 185, 168);
            colors[86] = Color.FromArgb(253, 185, 112);
            colors[87] = Color.FromArgb(239, 137, 64);
            colors[90] = Color.FromArgb(245, 120, 21);
            colors[91] = Color.FromArgb(239, 125, 51);
            colors[92] = Color.FromArgb(224, 164, 98);
            colors[93] = Color.FromArgb(253, 170, 0);
            colors[94] = Color.FromArgb(253, 173, 21);
            // Four-argument forms put alpha first. Slot 88 is (254, 168, 84) at full alpha 255,
            // and slot 89 is (255, 224, 128) at alpha 220, about 86% opacity.
            colors[88] = Color.FromArgb(255, 254, 168, 84);
            colors[89] = Color.FromArgb(220, 255, 224, 128);
            // Slots 95 and 96 repeat the literals of slots 84 and 85.
            colors[95] = Color.FromArgb(139, 118, 84);
            colors[96] = Color.FromArgb(196, 185, 168);
            colors[97] = Color.FromArgb(252, 220, 180);
            colors[98] = Color.FromArgb(252, 179, 94);
            colors[100] = Color.FromArgb(249, 145, 43);
            colors[101] = Color.FromArgb(253, 207, 106);
            colors[102] = Color.FromArgb(249, 192, 103);
            colors[103] = Color.FromArgb(252, 206, 89);
            colors[104] = Color.FromArgb(255, 207, 46);
            // (254, 234, 156) with alpha written out as 255, the same opacity the three-argument
            // form gives.
            colors[99] = Color.FromArgb(255, 254, 234, 156);
            colors[105] = Color.FromArgb(142, 129, 101);
            colors[106] = Color.FromArgb(212, 197, 173);
            colors[107] = Color.FromArgb(247, 180, 110);
            colors[108] = Color.FromArgb(235, 152, 84);
            colors[111] = Color.FromArgb(231, 132, 51);
            colors[112] = Color.FromArgb(252, 177, 84);
            colors[113] = Color.FromArgb(246, 168, 53);
            colors[114] = Color.FromArgb(250, 209, 135);
            colors[115] = Color.FromArgb(254, 174, 56);
            colors[109] = Color.FromArgb(253, 182, 21);
            colors[110] = Color.FromArgb(254, 209, 101);
            colors[80] = Color.FromArgb(219, 195, 117);
            colors[82] = Color.FromArgb(178, 143, 93);
            colors[83] = Color.FromArgb(172, 132, 86);
            colors[81] = Color.FromArgb(177, 127, 76);
            colors[126] = Color.FromArgb(255, 237, 39);
            colors[127] = Color.FromArgb(255, 255, 255);
            colors[128] = Color.FromArgb(235, 190, 90);
            colors[129] = Color.FromArgb(222, 168, 21);
            // Slots 129 and 130 share one literal, as do 135 and 136, 132 and 137, and 127 and 133
            // (white).
            colors[130] = Color.FromArgb(222, 168, 21);
            colors[131] = Color.FromArgb(255, 237, 0);
            colors[132] = Color.FromArgb(251, 135, 0);
            colors[133] = Color.FromArgb(255, 255, 255);
            colors[134] = Color.FromArgb(186, 144, 85);
            colors[135] = Color.FromArgb(166, 96, 0);
            colors[136] = Color.FromArgb(166, 96, 0);
            colors[137] = Color.FromArgb(251, 135, 0);
        }
        #endregion
    }
}
