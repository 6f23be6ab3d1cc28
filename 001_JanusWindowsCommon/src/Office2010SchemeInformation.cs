/*
 * Builds and hands out the color tables and renderers for the Office 2010 look. Each table is a
 * 286-entry Color array indexed by integer slot constants, the ones declared here (271 to 285)
 * plus ones inherited from OfficeSchemeInformationBase. CreateSchemeColors picks one builder per
 * OfficeColorScheme, and every builder first runs CopyCommonColors and then overwrites the slots
 * its scheme uses. The public getters turn the Default scheme and a Color.Empty custom color into
 * the VisualStyleManager defaults, and for that default pair they return lazily created static
 * instances; any other pair gets a fresh object. ResetRenderers drops the three static caches so
 * the next call rebuilds them from the current defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.Common;

/// <summary>
/// Provides information about colors for a particular scheme.
/// </summary>
public class Office2010SchemeInformation : OfficeSchemeInformationBase
{
    #region Member Consts

    #region Added in Version 2010
    /// <summary>
    /// State Button in Office 2010 Style
    /// </summary>
    public const int StateButtonGlyphBorder = 271;
    /// <summary>
    /// State Button in Office 2010 Style
    /// </summary>
    public const int StateButtonBorder = 272;
    /// <summary>
    /// QuickAccessBar in Office 2010 Style
    /// </summary>
    public const int QABarLightBorderColor = 273;
    /// <summary>
    /// MenuResizeBar
    /// </summary>
    public const int MenuResizeBarBackground = 274;
    /// <summary>
    /// Separator Line
    /// </summary>
    public const int SeparatorLineGradientColor = 275;
    /// <summary>
    /// Separator Line
    /// </summary>
    public const int SeparatorLineLightColor = 276;
    /// <summary>
    /// Separator Line
    /// </summary>
    public const int SeparatorLineLightGradientColor = 277;
    /// <summary>
    /// Shrink Image Border Gradient
    /// </summary>
    public const int ShrinkImageBorderGradient = 278;

    /// <summary>
    /// Close Button
    /// </summary>
    public const int CloseButtonBorder = 279;
    /// <summary>
    /// Close Button
    /// </summary>
    public const int CloseButtonHotColor = 280;
    /// <summary>
    /// Close Button
    /// </summary>
    public const int CloseButtonHotGradientColor = 281;
    /// <summary>
    /// Close Button
    /// </summary>
    public const int CloseButtonPressedColor = 282;

    /// <summary>
    /// StatusBar Border Light
    /// </summary>
    public const int StatusBarBorderLight = 283;

    /// <summary>
    /// Group Spot Light Color
    /// </summary>
    public const int GroupSpotLightColor = 284;

    /// <summary>
    /// Gallery Disabled Border
    /// </summary>
    public const int GalleryDisabledBorder = 285;
    #endregion

    #endregion

    #region Fields

    /// <summary>
    /// Shared renderer for the default scheme and default custom color.
    /// GetOffice2010ControlRendererInternal creates it on first request and ResetRenderers clears
    /// it; null means it has not been built yet.
    /// </summary>
    private static Office2010ControlRenderer office2010ControlRenderer;
    /// <summary>
    /// Shared scroll bar renderer with the same lifetime as office2010ControlRenderer.
    /// GetOffice2010ScrollbarRendererInternal fills it and ResetRenderers sets it back to null.
    /// </summary>
    private static Office2010ScrollBarRenderer office2010ScrollBarRenderer;
    /// <summary>
    /// Creates the default-scheme control renderer on first use. VisualStyleManager's defaults are
    /// read only when the instance is built, so a later change to those defaults shows up only
    /// after ResetRenderers has nulled the field.
    /// </summary>
    private static Office2010ControlRenderer GetOffice2010ControlRendererInternal()
    {
        // The field is null before the first call and again after ResetRenderers; in both cases a
        // renderer is built here from the defaults in effect at that moment.
        if (office2010ControlRenderer == null)
        {
            // The renderer receives the resolved default scheme and custom color, the same pair
            // that GetControlRenderer compares against before it returns this instance.
            office2010ControlRenderer = new Office2010ControlRenderer(VisualStyleManager.DefaultOfficeColorScheme,
                                                                      VisualStyleManager.DefaultOfficeCustomColor);
        }
        // Returns the same instance on every call until the cache is reset.
        return office2010ControlRenderer;
    }

    /// <summary>
    /// Serves callers of the older Office2007ColorScheme enum. CommonHelperFunctions converts the
    /// scheme and the call is forwarded unchanged, so caching and default handling are those of the
    /// OfficeColorScheme overload. EditorBrowsable(Never) hides the overload from IntelliSense.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use GetControlRenderer overload that accepts OfficeColorScheme as parameter instead of Office2007ColorScheme")]
    public static Office2010ControlRenderer GetControlRenderer(Office2007ColorScheme officeColorScheme, Color customColor)
    {
        // The custom color is passed through as given, so Color.Empty is still replaced by the
        // default custom color in the overload this forwards to.
        return GetControlRenderer(CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom(officeColorScheme), customColor);
    }

    /// <param name="officeColorScheme">Color scheme</param>
    /// <param name="customColor">Used only if specified scheme is Custom, can be Color.Empty if scheme is not Custom</param>
    /// <returns>Renderer for specified parameters</returns>
    public static Office2010ControlRenderer GetControlRenderer(OfficeColorScheme officeColorScheme, Color customColor)
    {
        // Color.Empty means no custom color and is swapped for the default custom color before any
        // comparison, so it can still reach the shared-instance test below. Color equality also
        // compares known-color and name state, so Color.FromArgb(0, 0, 0, 0) does not count as
        // Color.Empty here.
        if (customColor == Color.Empty)
            customColor = VisualStyleManager.DefaultOfficeCustomColor;

        // OfficeColorScheme.Default is resolved to the configured default scheme here, so the
        // renderer built below never receives Default from this path.
        if (officeColorScheme == OfficeColorScheme.Default)
            officeColorScheme = VisualStyleManager.DefaultOfficeColorScheme;

        // Only the exact default pair is served from the cache. Example: (Default, Color.Empty)
        // becomes (DefaultOfficeColorScheme, DefaultOfficeCustomColor) and returns the shared
        // renderer. If the default is Blue, (Black, Color.Empty) gets a new renderer. A
        // non-default custom color skips the cache even when the scheme is not Custom.
        if (officeColorScheme == VisualStyleManager.DefaultOfficeColorScheme
            &&
            customColor == VisualStyleManager.DefaultOfficeCustomColor)
            return GetOffice2010ControlRendererInternal();

        // Any other pair gets a new renderer on every call. The renderer is not stored, so
        // repeated calls with the same arguments return different objects.
        return new Office2010ControlRenderer(officeColorScheme, customColor);
    }

    /// <summary>
    /// Clears the scheme color table and both renderers together, so all three are rebuilt from the
    /// VisualStyleManager defaults on their next request. Instances handed out earlier are left as
    /// they are; they are simply no longer returned.
    /// </summary>
    internal static void ResetRenderers()
    {
        // The cached color table is cleared as well, so GetSchemeColors() rebuilds it from the
        // current defaults.
        office2010SchemeColors = null;
        office2010ScrollBarRenderer = null;
        office2010ControlRenderer = null;
    }

    #endregion

    #region GetSchemeColors()

    /// <summary>
    /// Cached table for the default scheme, built on the first GetSchemeColors() call. It is
    /// nullable because it stays null until then and again after ResetRenderers.
    /// </summary>
    private static Color[]? office2010SchemeColors;
    /// <summary>
    /// Scroll bar counterpart of GetOffice2010ControlRendererInternal: it builds the renderer from
    /// the current defaults on first use and returns the same object afterwards.
    /// </summary>
    private static Office2010ScrollBarRenderer GetOffice2010ScrollbarRendererInternal()
    {
        if (office2010ScrollBarRenderer == null)
            office2010ScrollBarRenderer = new Office2010ScrollBarRenderer(VisualStyleManager.DefaultOfficeColorScheme,
                                                                          VisualStyleManager.DefaultOfficeCustomColor);

        // The same scroll bar renderer is returned until ResetRenderers runs.
        return office2010ScrollBarRenderer;
    }

    /// <summary>
    /// Builds the default-scheme color table on first use. The array itself is returned, not a
    /// copy, so every caller of GetSchemeColors() shares it, and a write into it is visible to
    /// later callers until ResetRenderers.
    /// </summary>
    private static Color[] GetOffice2010SchemeColorsInternal()
    {
        // The table goes through the same CreateSchemeColors dispatch as any explicit scheme,
        // using the defaults read at this moment.
        if (office2010SchemeColors == null)
            office2010SchemeColors = CreateSchemeColors(VisualStyleManager.DefaultOfficeColorScheme, VisualStyleManager.DefaultOfficeCustomColor);

        return office2010SchemeColors;
    }
    /// <summary>
    /// Gets Color array that represents Office 2010 scheme colors for specified scheme
    /// </summary>
    public static Color[] GetSchemeColors(OfficeColorScheme officeColorScheme, Color customColor)
    {
        // Same handling as GetControlRenderer: an empty custom color becomes the default one. The
        // color only changes the result when the resolved scheme is Custom.
        if (customColor == Color.Empty)
            customColor = VisualStyleManager.DefaultOfficeCustomColor;

        // Resolving Default here means CreateSchemeColors receives a concrete scheme whenever the
        // configured default is one.
        if (officeColorScheme == OfficeColorScheme.Default)
            officeColorScheme = VisualStyleManager.DefaultOfficeColorScheme;

        // This overload never uses the cache. Even the default pair produces a freshly built
        // array, which the caller can change without affecting the shared table.
        return CreateSchemeColors(officeColorScheme, customColor);
    }

    /// <summary>
    /// Gets Color array that represents Office 2010 scheme colors for the default scheme
    /// </summary>
    public static Color[] GetSchemeColors()
    {
        // The only entry point that returns the shared cached array rather than a new one.
        return GetOffice2010SchemeColorsInternal();
    }

    /// <summary>
    /// Gets Color array that represents Office 2010 scheme colors for specified scheme
    /// </summary>
    public static Color[] GetSchemeColors(OfficeColorScheme officeColorScheme)
    {
        // Passing Color.Empty lets the two-argument overload substitute the default custom color,
        // so a Custom scheme requested here is tinted from
        // VisualStyleManager.DefaultOfficeCustomColor.
        return GetSchemeColors(officeColorScheme, Color.Empty);
    }

    /// <summary>
    /// Obsolete forwarder: it converts the Office2007ColorScheme value and delegates to the
    /// single-argument overload, which then uses the default custom color.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use GetSchemeColors overload that accepts OfficeColorScheme as parameter instead of Office2007ColorScheme")]
    public static Color[] GetSchemeColors(Office2007ColorScheme officeColorScheme)
    {
        return GetSchemeColors(CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom(officeColorScheme));
    }

    /// <summary>
    /// Obsolete forwarder that keeps the caller's custom color and delegates after the enum
    /// conversion.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use GetSchemeColors overload that accepts OfficeColorScheme as parameter instead of Office2007ColorScheme")]
    public static Color[] GetSchemeColors(Office2007ColorScheme officeColorScheme, Color customColor)
    {
        return GetSchemeColors(CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom(officeColorScheme), customColor);
    }

    /// <summary>
    /// Obsolete forwarder for scroll bar renderers. After the conversion it follows the same cache
    /// rules as the OfficeColorScheme overload.
    /// </summary>
    [Obsolete("Use GetScrollbarRenderer overload that accepts OfficeColorScheme as parameter instead of Office2007ColorScheme")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static Office2010ScrollBarRenderer GetScrollbarRenderer(Office2007ColorScheme officeColorScheme, Color customColor)
    {
        return GetScrollbarRenderer(CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom(officeColorScheme), customColor);
    }

    /// <summary>
    /// Mirrors GetControlRenderer for scroll bar renderers. It replaces an empty color and the
    /// Default scheme, returns the shared instance for the exact default pair, and otherwise
    /// constructs a new renderer.
    /// </summary>
    public static Office2010ScrollBarRenderer GetScrollbarRenderer(OfficeColorScheme officeColorScheme, Color customColor)
    {
        // As elsewhere in this class, Color.Empty stands for the default custom color and is
        // replaced before the cache test.
        if (customColor == Color.Empty)
            customColor = VisualStyleManager.DefaultOfficeCustomColor;

        if (officeColorScheme == OfficeColorScheme.Default)
            officeColorScheme = VisualStyleManager.DefaultOfficeColorScheme;

        // Example: if the default is Blue with its default custom color, a call with (Blue,
        // Color.Empty) hits the cache, while (Custom, Color.Red) builds a new renderer on each
        // call.
        if (officeColorScheme == VisualStyleManager.DefaultOfficeColorScheme
            &&
            customColor == VisualStyleManager.DefaultOfficeCustomColor)
            return GetOffice2010ScrollbarRendererInternal();

        // This renderer is not cached, so each non-default request constructs its own.
        return new Office2010ScrollBarRenderer(officeColorScheme, customColor);
    }


    /// <summary>
    /// Maps a resolved scheme to its table builder. Each call allocates and fills a new array; only
    /// GetOffice2010SchemeColorsInternal keeps the result.
    /// </summary>
    private static Color[] CreateSchemeColors(OfficeColorScheme schemeColor, Color customColor)
    {
        switch (schemeColor)
        {
            // Silver uses the fixed light grey table built by GetSchemeWhiteColors.
            case OfficeColorScheme.Silver:
                return GetSchemeWhiteColors();
            // Black uses its own fixed table, separate from the generated dark layout used for
            // dark custom colors.
            case OfficeColorScheme.Black:
                return GetSchemeBlackColors();
            // Custom has no fixed table. Its colors are derived from customColor, and its
            // brightness chooses between a dark layout and a light layout.
            case OfficeColorScheme.Custom:
                return GetSchemeWhiteBlackColorsBasedOnCustomColorBrightness(customColor);
            // Blue and every other enum value, including Default if it arrives here unresolved,
            // fall through to the blue table.
            default://Blue
                return GetSchemeBlueColors();
        }
    }

    /// <summary>
    /// Chooses between the two generated layouts. Color.GetBrightness returns HSL lightness between
    /// 0 and 1, that is (max + min) / 2 of the channels divided by 255.
    /// </summary>
    private static Color[] GetSchemeWhiteBlackColorsBasedOnCustomColorBrightness(Color customColor)
    {
        // Brightness depends only on the largest and smallest channel, so hue plays no part. (80,
        // 0, 0) and (0, 0, 80) both give 80 / 510 ≈ 0.157.
        float brightness = customColor.GetBrightness();
        // Only values strictly below 0.35 count as dark. Example: (40, 40, 80) gives (80 + 40) /
        // 510 ≈ 0.235, so the dark layout is used; (128, 128, 128) gives 256 / 510 ≈ 0.502 and
        // goes to the light layout.
        if (brightness < 0.35)
            return GetSchemeDark(customColor);
        // Brightness of 0.35 or more, very light colors included, goes to the light layout, which
        // darkens anything above 0.85 before using it.
        return GetSchemeWhiteColorsBasedOnCustomColor(customColor);
    }


    /// <summary>
    /// Builds the dark custom layout by mixing the base color toward white in fixed percentages; a
    /// higher percentage gives a lighter slot. Only a few slots, such as the highlight shades,
    /// slots 0 to 4 and a handful of greys, are literal values that do not depend on the base
    /// color.
    /// </summary>
    private static Color[] GetSchemeDark(Color baseColor)
    {
        // 286 slots, so the highest slot constant, GalleryDisabledBorder = 285, is in range. Slots
        // that no step writes keep default(Color), which equals Color.Empty.
        Color[] colors = new Color[286];
        Color baseDark = baseColor;
        // Example with base (40, 40, 80): 25% toward white gives 40*75/100 + 255*25/100 = 30 + 63
        // = 93 for red and green and 60 + 63 = 123 for blue, so (93, 93, 123).
        Color baseDarkLight2 = GetColor(baseDark, Color.White, 25);
        // 10% toward white: (40, 40, 80) becomes (36 + 25, 36 + 25, 72 + 25) = (61, 61, 97).
        Color baseDarkLight3 = GetColor(baseDark, Color.White, 10);
        // 75% toward white: (40, 40, 80) becomes (10 + 191, 10 + 191, 20 + 191) = (201, 201, 211).
        Color baseDarkLight5 = GetColor(baseDark, Color.White, 75);

        // Must run before the scheme-specific writes. It sets slots 148 to 153, 164 to 166, 191,
        // 196 to 200, 204 and 219 to Color.Empty, and this method then assigns them again. Calling
        // it afterwards would blank those slots.
        CopyCommonColors(colors);

        // Example with base (40, 40, 80): 72% toward white gives 40*28/100 + 255*72/100 = 11 + 183
        // = 194 for red and green and 22 + 183 = 205 for blue.
        colors[204] = GetColor(baseDark, Color.White, 72);
        colors[148] = baseDarkLight2;
        colors[149] = GetColor(baseDark, Color.White, 45);
        colors[197] = GetColor(baseDark, Color.White, 68);
        colors[199] = GetColor(baseDark, Color.White, 62);
        // Slots 198 and 200 stay Color.Empty in every table built in this class.
        colors[198] = Color.Empty;
        colors[200] = Color.Empty;
        colors[191] = GetColor(baseDark, Color.White, 42);
        colors[150] = GetColor(baseDark, Color.White, 64);
        colors[151] = GetColor(baseDark, Color.White, 50);
        colors[152] = GetColor(baseDark, Color.White, 37);
        colors[153] = GetColor(baseDark, Color.White, 29);
        colors[164] = GetColor(baseDark, Color.White, 37);
        colors[165] = GetColor(baseDark, Color.White, 45);
        colors[166] = GetColor(baseDark, Color.White, 45);
        colors[196] = GetColor(baseDark, Color.White, 51);
        // Color is a struct, so this copies the current value of slot 150. A later change to slot
        // 150 would not carry over to 163.
        colors[163] = colors[150];
        colors[118] = baseDarkLight2;
        colors[119] = baseDarkLight2;
        colors[120] = GetColor(baseDark, Color.White, 45);
        colors[121] = GetColor(baseDark, Color.White, 79);
        colors[122] = GetColor(baseDark, Color.White, 79);
        colors[123] = GetColor(baseDark, Color.White, 31);
        colors[124] = GetColor(baseDark, Color.White, 31);
        colors[125] = GetColor(baseDark, Color.White, 45);
        // Semi-transparent white, alpha 198 over the RGB of Color.White. The highlight slots that
        // follow are literals and do not depend on the base color.
        colors[126] = Color.FromArgb(198, Color.White);
        colors[127] = Color.FromArgb(255, 226, 119);
        colors[128] = Color.FromArgb(255, 226, 119);
        colors[129] = Color.FromArgb(247, 200, 64);
        colors[130] = Color.FromArgb(248, 212, 39);
        colors[131] = Color.FromArgb(255, 226, 119);
        colors[70] = Color.FromArgb(247, 200, 64);
        colors[71] = Color.FromArgb(248, 212, 39);
        colors[77] = Color.FromArgb(198, Color.White);
        colors[73] = Color.FromArgb(255, 226, 119);
        colors[79] = Color.FromArgb(255, 255, 255);
        // Slots 186 to 188 step down from 75% white, through 10% white, to the unmixed base color.
        colors[186] = baseDarkLight5;
        colors[187] = baseDarkLight3;
        colors[188] = baseDark;
        // 83% toward white makes this slot much lighter than the base. For (40, 40, 80) it gives 6
        // + 211 = 217 for red and green and 13 + 211 = 224 for blue.
        colors[GroupSpotLightColor] = GetColor(baseDark, Color.White, 83);
        // Only this dark layout sets slot 219; the other builders leave it at the Color.Empty
        // written by CopyCommonColors.
        colors[219] = GetColor(baseDark, Color.White, 40);
        colors[161] = GetColor(baseDark, Color.White, 37);
        colors[13] = GetColor(baseDark, Color.White, 37);
        colors[12] = GetColor(baseDark, Color.White, 45);
        colors[17] = baseDarkLight2;
        colors[167] = GetColor(baseDark, Color.White, 50);
        colors[15] = GetColor(baseDark, Color.White, 58);
        colors[18] = baseDarkLight5;
        colors[19] = GetColor(baseDark, Color.White, 31);
        colors[37] = GetColor(baseDark, Color.White, 31);
        colors[47] = GetColor(baseDark, Color.White, 31);
        colors[16] = GetColor(baseDark, Color.White, 37);
        colors[190] = GetColor(baseDark, Color.White, 37);
        colors[20] = GetColor(baseDark, Color.White, 79);
        colors[22] = GetColor(baseDark, Color.White, 64);
        colors[32] = GetColor(baseDark, Color.White, 72);
        colors[33] = GetColor(baseDark, Color.White, 32);
        colors[26] = GetColor(baseDark, Color.White, 79);
        colors[28] = GetColor(baseDark, Color.White, 67);
        colors[36] = GetColor(baseDark, Color.White, 42);
        colors[39] = GetColor(baseDark, Color.White, 78);
        colors[40] = GetColor(baseDark, Color.White, 74);
        colors[38] = GetColor(baseDark, Color.White, 60);
        colors[ShrinkImageBorderGradient] = GetColor(baseDark, Color.White, 58);
        colors[50] = GetColor(baseDark, Color.White, 81);
        colors[51] = GetColor(baseDark, Color.White, 79);
        colors[62] = GetColor(baseDark, Color.White, 39);
        colors[63] = GetColor(baseDark, Color.White, 51);
        colors[64] = GetColor(baseDark, Color.White, 44);
        colors[65] = GetColor(baseDark, Color.White, 19);
        colors[176] = GetColor(baseDark, Color.White, 48);
        colors[177] = GetColor(baseDark, Color.White, 44);
        colors[182] = GetColor(baseDark, Color.White, 62);
        // Slot 183 copies 182, and slot 68 below copies 67, so each pair holds one shared value.
        colors[183] = colors[182];
        colors[66] = GetColor(baseDark, Color.White, 47);
        colors[67] = GetColor(baseDark, Color.White, 62);
        colors[68] = colors[67];
        colors[69] = GetColor(baseDark, Color.White, 19);
        colors[52] = GetColor(baseDark, Color.White, 57);
        colors[SeparatorLineGradientColor] = GetColor(baseDark, Color.White, 32);
        colors[SeparatorLineLightColor] = GetColor(baseDark, Color.White, 79);
        colors[SeparatorLineLightGradientColor] = GetColor(baseDark, Color.White, 77);
        colors[57] = GetColor(baseDark, Color.White, 73);
        colors[58] = GetColor(baseDark, Color.White, 76);
        colors[59] = GetColor(baseDark, Color.White, 52);
        colors[GalleryDisabledBorder] = GetColor(baseDark, Color.White, 63);
        colors[48] = GetColor(baseDark, Color.White, 48);
        colors[QABarLightBorderColor] = GetColor(baseDark, Color.White, 52);
        // Pure black regardless of the base color, like slot 162 further down.
        colors[138] = Color.Black;
        colors[140] = GetColor(baseDark, Color.White, 89);
        colors[142] = GetColor(baseDark, Color.White, 77);
        colors[139] = GetColor(baseDark, Color.White, 49);
        colors[StateButtonBorder] = GetColor(baseDark, Color.White, 32);
        // The state button glyph border is the same literal (82, 85, 101) in the dark, silver,
        // blue and black tables; only the light custom layout derives it from the base.
        colors[StateButtonGlyphBorder] = Color.FromArgb(82, 85, 101);
        colors[252] = GetColor(baseDark, Color.White, 58);
        colors[249] = GetColor(baseDark, Color.White, 47);
        colors[StateButtonPressedLightColor] = GetColor(baseDark, Color.White, 44);
        colors[162] = Color.Black;
        colors[203] = GetColor(baseDark, Color.White, 89);
        colors[211] = GetColor(baseDark, Color.White, 42);
        colors[212] = GetColor(baseDark, Color.White, 31);
        colors[215] = GetColor(baseDark, Color.White, 81);
        colors[217] = GetColor(baseDark, Color.White, 64);
        colors[189] = Color.FromArgb(182, 186, 191);
        // Slots 0 to 4 and 189 hold the same fixed greys and whites in every table, so a custom
        // color never tints them.
        colors[1] = Color.FromArgb(255, 255, 255);
        colors[2] = Color.FromArgb(255, 255, 255);
        colors[0] = Color.FromArgb(167, 171, 176);
        colors[3] = Color.FromArgb(226, 228, 231);
        colors[4] = Color.FromArgb(240, 242, 245);
        colors[5] = GetColor(baseDark, Color.White, 79);
        colors[MenuResizeBarBackground] = GetColor(baseDark, Color.White, 89);
        colors[6] = GetColor(baseDark, Color.White, 82);
        colors[7] = GetColor(baseDark, Color.White, 11);
        colors[8] = GetColor(baseDark, Color.White, 35);
        colors[DisabledTextColor] = GetColor(baseDark, Color.White, 37);
        // Slots 116 and 117 are also identical literals in every table.
        colors[116] = Color.FromArgb(242, 149, 54);
        colors[117] = Color.FromArgb(252, 241, 194);
        colors[170] = GetColor(baseDark, Color.White, 78);
        colors[172] = GetColor(baseDark, Color.White, 60);
        // The status bar border is only 17% toward white, darker than its light partner on the
        // next line at 35%.
        colors[StatusBarBorder] = GetColor(baseDark, Color.White, 17);
        colors[StatusBarBorderLight] = GetColor(baseDark, Color.White, 35);

        // The light and dark panel slots get identical values here: 29% for the top and 20% for
        // the gradient end.
        colors[StatusBarLightPanelLight] = GetColor(baseDark, Color.White, 29);
        colors[StatusBarLightPanelLightGradient] = GetColor(baseDark, Color.White, 20);
        colors[StatusBarLightPanelDark] = GetColor(baseDark, Color.White, 29);
        colors[StatusBarLightPanelDarkGradient] = GetColor(baseDark, Color.White, 20);

        // The gripper dark and light slots use 11% and 35%, the same mixes as slots 7 and 8 above.
        colors[StatusBarGripperDarkColor] = GetColor(baseDark, Color.White, 11);
        colors[StatusBarGripperLightColor] = GetColor(baseDark, Color.White, 35);

        // Slots 244 and 246 share one value, as do 245 and 247.
        colors[244] = GetColor(baseDark, Color.White, 89);
        colors[245] = GetColor(baseDark, Color.White, 83);
        colors[246] = GetColor(baseDark, Color.White, 89);
        colors[247] = GetColor(baseDark, Color.White, 83);

        return colors;
    }

    /// <summary>
    /// Builds the light custom layout. A very light base is first darkened into baseColorCopy, most
    /// slots are then mixed toward white from that copy, and several darker slots are mixed from
    /// baseColorLight, which is the copy moved 15% toward black.
    /// </summary>
    private static Color[] GetSchemeWhiteColorsBasedOnCustomColor(Color baseColor)
    {
        Color[] colors = new Color[286];
        Color baseColorCopy = baseColor;

        // Brightness above 0.85 causes a 25% move toward black. Example: (200, 220, 240) has
        // brightness (240 + 200) / 510 ≈ 0.863, so the copy becomes (150, 165, 180), because each
        // channel keeps 75% and black adds nothing.
        if (baseColorCopy.GetBrightness() > 0.85)
        {
            baseColorCopy = GetColor(baseColor, Color.Black, 25);
        }


        // As in GetSchemeDark, the shared defaults are written first, so the values below replace
        // the Empty entries for slots such as 148 to 153 and 204.
        CopyCommonColors(colors);

        // Example: the adjusted copy (150, 165, 180) becomes (127, 140, 153), since 150*85/100 =
        // 127, 165*85/100 = 140 and 180*85/100 = 153.
        Color baseColorLight = GetColor(baseColorCopy, Color.Black, 15);

        colors[148] = GetColor(baseColorCopy, Color.Black, 16);
        colors[149] = GetColor(baseColorCopy, Color.White, 43);
        // 86% toward white. For the copy (150, 165, 180) this gives 150*14/100 + 255*86/100 = 21 +
        // 219 = 240, then 23 + 219 = 242 and 25 + 219 = 244.
        colors[150] = GetColor(baseColorCopy, Color.White, 86);
        colors[151] = GetColor(baseColorCopy, Color.White, 67);
        colors[152] = GetColor(baseColorCopy, Color.White, 72);
        colors[153] = GetColor(baseColorCopy, Color.White, 32);
        // Nested mix: first 10% toward black, then 80% toward white. Slot 32 further down uses the
        // same formula.
        colors[204] = GetColor(GetColor(baseColorCopy, Color.Black, 10), Color.White, 80);
        colors[164] = GetColor(baseColorLight, Color.White, 51);
        colors[165] = GetColor(baseColorCopy, Color.White, 43);
        colors[166] = GetColor(baseColorCopy, Color.White, 43);
        colors[196] = GetColor(baseColorCopy, Color.White, 63);
        colors[197] = GetColor(baseColorCopy, Color.White, 75);
        colors[198] = Color.Empty;
        colors[199] = GetColor(baseColorCopy, Color.White, 62);
        colors[200] = Color.Empty;
        // Slot 191 is assigned again further down from slot 19, and that later value is the one
        // the returned array holds.
        colors[191] = GetColor(baseColorLight, Color.White, 40);
        colors[163] = colors[150];
        colors[118] = GetColor(baseColorCopy, Color.Black, 16);
        colors[119] = GetColor(baseColorCopy, Color.Black, 16);
        colors[120] = GetColor(baseColorCopy, Color.White, 43);
        colors[121] = GetColor(baseColorCopy, Color.White, 86);
        colors[122] = GetColor(baseColorCopy, Color.White, 86);
        colors[123] = GetColor(baseColorLight, Color.White, 15);
        colors[124] = GetColor(baseColorLight, Color.White, 15);
        colors[125] = GetColor(baseColorCopy, Color.White, 43);
        // The alpha-168 white and the highlight literals here match the blue table, not the dark
        // one.
        colors[126] = Color.FromArgb(168, Color.White);
        colors[127] = Color.FromArgb(249, 225, 137);
        colors[128] = Color.FromArgb(249, 225, 137);
        colors[129] = Color.FromArgb(238, 201, 88);
        colors[130] = Color.FromArgb(238, 212, 73);
        colors[131] = Color.FromArgb(249, 225, 137);
        colors[70] = Color.FromArgb(238, 201, 88);
        colors[71] = Color.FromArgb(241, 212, 73);
        colors[77] = Color.FromArgb(168, Color.White);
        colors[73] = Color.FromArgb(249, 225, 137);
        colors[79] = Color.FromArgb(255, 255, 255);
        colors[GroupSpotLightColor] = Color.FromArgb(255, 255, 255);
        // Slots 186 to 188 and DisabledTextColor mix from the unadjusted baseColor. For a very
        // light base they therefore skip the darkening applied to baseColorCopy.
        colors[186] = GetColor(baseColor, Color.White, 40);
        colors[187] = GetColor(baseColor, Color.Black, 25);
        colors[188] = GetColor(baseColor, Color.Black, 35);
        colors[189] = Color.FromArgb(182, 186, 191);
        colors[1] = Color.FromArgb(255, 255, 255);
        colors[2] = Color.FromArgb(255, 255, 255);
        colors[0] = Color.FromArgb(167, 171, 176);
        colors[3] = Color.FromArgb(226, 228, 231);
        colors[4] = Color.FromArgb(240, 242, 245);
        colors[116] = Color.FromArgb(242, 149, 54);
        colors[117] = Color.FromArgb(252, 241, 194);
        // From here on, most slots are mixed toward white from baseColorCopy; the percentage alone
        // sets how close each one comes to white.
        colors[167] = GetColor(baseColorCopy, Color.White, 50);
        colors[15] = GetColor(baseColorCopy, Color.White, 63);
        colors[12] = GetColor(baseColorCopy, Color.White, 43);
        colors[20] = GetColor(baseColorCopy, Color.White, 86);
        colors[22] = GetColor(baseColorCopy, Color.White, 67);
        colors[26] = GetColor(baseColorCopy, Color.White, 89);
        colors[28] = GetColor(baseColorCopy, Color.White, 64);
        colors[39] = GetColor(baseColorCopy, Color.White, 82);
        colors[40] = GetColor(baseColorCopy, Color.White, 73);
        colors[50] = GetColor(baseColorCopy, Color.White, 95);
        colors[51] = GetColor(baseColorCopy, Color.White, 88);
        colors[52] = GetColor(baseColorCopy, Color.White, 62);
        colors[SeparatorLineLightColor] = GetColor(baseColorCopy, Color.White, 89);
        colors[SeparatorLineLightGradientColor] = GetColor(baseColorCopy, Color.White, 79);
        colors[189] = Color.FromArgb(182, 186, 191);
        colors[57] = GetColor(baseColorCopy, Color.White, 85);
        colors[58] = GetColor(baseColorCopy, Color.White, 90);
        colors[GalleryDisabledBorder] = GetColor(baseColorCopy, Color.White, 60);
        colors[63] = GetColor(baseColorCopy, Color.White, 63);
        colors[64] = GetColor(baseColorCopy, Color.White, 43);
        colors[65] = GetColor(baseColorCopy, Color.Black, 16);
        colors[176] = GetColor(baseColorCopy, Color.White, 49);
        colors[177] = GetColor(baseColorCopy, Color.White, 43);
        colors[182] = GetColor(baseColorCopy, Color.White, 75);
        colors[183] = GetColor(baseColorCopy, Color.White, 75);
        colors[67] = GetColor(baseColorCopy, Color.White, 75);
        colors[68] = GetColor(baseColorCopy, Color.White, 75);
        colors[69] = GetColor(baseColorCopy, Color.Black, 16);
        colors[48] = GetColor(baseColorCopy, Color.White, 60);
        colors[138] = Color.Black;
        colors[140] = GetColor(baseColorCopy, Color.White, 85);
        colors[142] = GetColor(baseColorCopy, Color.White, 68);
        colors[249] = GetColor(baseColorCopy, Color.White, 48);
        colors[StateButtonPressedLightColor] = GetColor(baseColorCopy, Color.White, 42);
        // Slots 162, 203, 244 and 246 take the copy 66% toward black, a dark shade. For (150, 165,
        // 180) that is (51, 56, 61).
        colors[162] = GetColor(baseColorCopy, Color.Black, 66);
        colors[203] = GetColor(baseColorCopy, Color.Black, 66);
        colors[170] = GetColor(baseColorCopy, Color.White, 79);
        colors[172] = GetColor(baseColorCopy, Color.White, 55);
        colors[7] = GetColor(baseColorCopy, Color.Black, 12);
        colors[8] = GetColor(baseColorCopy, Color.White, 66);
        colors[MenuResizeBarBackground] = GetColor(baseColorCopy, Color.White, 70);
        colors[6] = GetColor(baseColorCopy, Color.White, 76);
        colors[5] = GetColor(baseColorCopy, Color.White, 56);
        // Mixes 75% toward a mid grey (144, 144, 144) instead of white or black. For base (200,
        // 220, 240): 200*25/100 + 144*75/100 = 50 + 108 = 158, then 55 + 108 = 163 and 60 + 108 =
        // 168.
        colors[DisabledTextColor] = GetColor(baseColor, Color.FromArgb(144, 144, 144), 75);
        colors[215] = GetColor(baseColorCopy, Color.White, 84);
        colors[217] = GetColor(baseColorCopy, Color.White, 67);
        colors[StatusBarLightPanelLight] = GetColor(baseColorCopy, Color.White, 72);
        colors[StatusBarLightPanelLightGradient] = GetColor(baseColorCopy, Color.White, 32);
        colors[StatusBarLightPanelDark] = GetColor(baseColorCopy, Color.White, 72);
        colors[StatusBarLightPanelDarkGradient] = GetColor(baseColorCopy, Color.White, 32);
        colors[StatusBarGripperDarkColor] = GetColor(baseColorCopy, Color.Black, 12);
        colors[StatusBarGripperLightColor] = GetColor(baseColorCopy, Color.White, 66);
        colors[17] = GetColor(baseColorCopy, Color.Black, 16);
        colors[18] = GetColor(baseColorCopy, Color.White, 95);
        colors[161] = GetColor(baseColorLight, Color.White, 15);
        colors[13] = GetColor(baseColorLight, Color.White, 51);
        // Slot 36 copies slot 13, which is assigned on the line above, so these two lines must
        // stay in this order.
        colors[36] = colors[13];
        colors[19] = GetColor(baseColorLight, Color.White, 15);
        colors[37] = GetColor(baseColorCopy, Color.White, 10);
        // This replaces the value given to slot 191 earlier with slot 19's value. Reordering the
        // two writes would change which value survives.
        colors[191] = colors[19];
        colors[38] = GetColor(baseColorLight, Color.White, 54);
        colors[ShrinkImageBorderGradient] = GetColor(baseColorLight, Color.White, 49);
        colors[16] = GetColor(baseColorLight, Color.White, 30);
        colors[32] = GetColor(GetColor(baseColorCopy, Color.Black, 10), Color.White, 80);
        colors[33] = GetColor(baseColorLight, Color.White, 22);
        colors[SeparatorLineGradientColor] = GetColor(baseColorLight, Color.White, 21);
        colors[59] = GetColor(baseColorLight, Color.White, 45);
        // Darkens by 50% and then lightens by 40%, and the nested calls compound. Example: (150,
        // 165, 180) becomes (75, 82, 90), then (75*60/100 + 102, 82*60/100 + 102, 90*60/100 + 102)
        // = (147, 151, 156).
        colors[62] = GetColor(GetColor(baseColorCopy, Color.Black, 50), Color.White, 40);
        colors[66] = GetColor(GetColor(baseColorCopy, Color.Black, 40), Color.White, 47);
        colors[47] = GetColor(baseColorLight, Color.White, 20);
        colors[QABarLightBorderColor] = GetColor(baseColorCopy, Color.White, 70);
        colors[139] = GetColor(GetColor(baseColorCopy, Color.Black, 35), Color.White, 52);
        // Unlike the fixed tables, this layout derives the glyph border: 70% toward black, then
        // 20% toward white.
        colors[StateButtonGlyphBorder] = GetColor(GetColor(baseColorCopy, Color.Black, 70), Color.White, 20);
        // StateButtonBorder takes slot 47's value, so slot 47 must be assigned first, as it is on
        // the line above.
        colors[StateButtonBorder] = colors[47];
        // Nested mixes like this darken the copy first, so the result stays below a plain white
        // mix of the same percentage.
        colors[190] = GetColor(GetColor(baseColorCopy, Color.Black, 20), Color.White, 35);
        colors[211] = GetColor(baseColorLight, Color.White, 51);
        colors[212] = GetColor(GetColor(baseColorCopy, Color.Black, 20), Color.White, 25);
        colors[StatusBarBorder] = GetColor(baseColorLight, Color.White, 12);
        colors[StatusBarBorderLight] = GetColor(baseColorCopy, Color.White, 95);
        colors[252] = GetColor(baseColorCopy, Color.White, 65);
        // Slots 244 to 247 alternate between 66% and 12% toward black, so 244 equals 246 and 245
        // equals 247.
        colors[244] = GetColor(baseColorCopy, Color.Black, 66);
        colors[245] = GetColor(baseColorCopy, Color.Black, 12);
        colors[246] = GetColor(baseColorCopy, Color.Black, 66);
        colors[247] = GetColor(baseColorCopy, Color.Black, 12);

        return colors;
    }


    /// <summary>
    /// Blends color toward setColor by percent, channel by channel, with integer division that
    /// truncates each term. Example: (100, 50, 200) toward white at 25 gives 75 + 63 = 138, 37 + 63
    /// = 100 and 150 + 63 = 213. Alpha is not carried over, because Color.FromArgb(r, g, b)
    /// produces an opaque color.
    /// </summary>
    private static Color GetColor(Color color, Color setColor, int percent)
    {
        // Caps the mix at 100%, where the result equals setColor. Only values above 100 are
        // adjusted; every call in this class passes a percentage between 10 and 95.
        if (percent > 100)
            percent = 100;

        // Each term is truncated separately, so a channel can come out one lower than exact
        // rounding would give. With percent between 0 and 100 the sum stays between 0 and 255.
        int r = (((color.R * (100 - percent)) / 100) + ((setColor.R * percent) / 100));
        int g = (((color.G * (100 - percent)) / 100) + ((setColor.G * percent) / 100));
        int b = (((color.B * (100 - percent)) / 100) + ((setColor.B * percent) / 100));

        // Color.FromArgb throws ArgumentException for components above 255, and these caps keep
        // the upper bound.
        if (r > 255)
            r = 255;

        if (g > 255)
            g = 255;

        if (b > 255)
            b = 255;

        return Color.FromArgb(r, g, b);
    }

    /// <summary>
    /// Fixed table for Silver. No value depends on input, so repeated calls return equal but
    /// separate arrays.
    /// </summary>
    private static Color[] GetSchemeWhiteColors()
    {
        Color[] colors = new Color[286];
        // The common values go in first. Slots 148 to 153, 164 to 166, 191, 196, 197, 199, 204 and
        // 217 are then replaced below.
        CopyCommonColors(colors);

        colors[148] = Color.FromArgb(135, 140, 146);
        colors[150] = Color.FromArgb(255, 255, 255);
        colors[197] = Color.FromArgb(247, 250, 252);
        colors[198] = Color.Empty;
        colors[199] = Color.FromArgb(231, 234, 238);
        colors[200] = Color.Empty;
        colors[191] = Color.FromArgb(187, 191, 196);
        colors[149] = Color.FromArgb(227, 230, 232);
        colors[204] = Color.FromArgb(246, 247, 248);
        colors[151] = Color.FromArgb(227, 230, 232);
        colors[152] = Color.FromArgb(230, 234, 238);
        colors[153] = Color.FromArgb(213, 217, 222);
        colors[164] = Color.FromArgb(213, 217, 222);
        colors[165] = Color.FromArgb(227, 230, 232);
        colors[166] = Color.FromArgb(227, 230, 232);
        colors[196] = Color.FromArgb(213, 217, 222);
        // Slot 163 takes the value of slot 150, which is white in this table.
        colors[163] = colors[150];
        colors[118] = Color.FromArgb(135, 140, 146);
        colors[119] = Color.FromArgb(135, 140, 146);
        colors[120] = Color.FromArgb(227, 230, 232);
        colors[121] = Color.FromArgb(255, 255, 255);
        colors[122] = Color.FromArgb(255, 255, 255);
        colors[123] = Color.FromArgb(139, 144, 151);
        colors[124] = Color.FromArgb(139, 144, 151);
        colors[125] = Color.FromArgb(227, 230, 232);
        colors[126] = Color.FromArgb(178, Color.White);
        colors[127] = Color.FromArgb(252, 227, 138);
        colors[128] = Color.FromArgb(252, 227, 138);
        colors[129] = Color.FromArgb(241, 202, 88);
        colors[130] = Color.FromArgb(246, 216, 75);
        colors[131] = Color.FromArgb(252, 227, 138);
        colors[70] = Color.FromArgb(241, 202, 88);
        colors[71] = Color.FromArgb(246, 216, 75);
        colors[77] = Color.FromArgb(178, Color.White);
        colors[73] = Color.FromArgb(252, 227, 138);
        colors[79] = Color.FromArgb(255, 255, 255);
        colors[186] = Color.FromArgb(228, 228, 240);
        colors[187] = Color.FromArgb(145, 153, 164);
        colors[188] = Color.FromArgb(118, 118, 118);
        colors[GroupSpotLightColor] = Color.FromArgb(255, 255, 255);
        colors[167] = Color.FromArgb(231, 233, 235);
        colors[161] = Color.FromArgb(177, 181, 186);
        colors[15] = Color.FromArgb(229, 232, 235);
        colors[13] = Color.FromArgb(182, 186, 191);
        colors[12] = Color.FromArgb(227, 230, 232);
        colors[17] = Color.FromArgb(135, 140, 146);
        colors[18] = Color.FromArgb(255, 255, 255);
        colors[19] = Color.FromArgb(139, 144, 151);
        colors[190] = Color.FromArgb(182, 186, 191);
        colors[16] = Color.FromArgb(139, 144, 151);
        colors[20] = Color.FromArgb(255, 255, 255);
        colors[22] = Color.FromArgb(234, 237, 241);
        colors[62] = Color.FromArgb(101, 109, 117);
        colors[63] = Color.FromArgb(255, 255, 255);
        colors[64] = Color.FromArgb(235, 237, 240);
        colors[65] = Color.FromArgb(135, 140, 146);
        colors[176] = Color.FromArgb(235, 237, 240);
        colors[177] = Color.FromArgb(227, 230, 232);
        colors[182] = Color.FromArgb(252, 252, 252);
        colors[183] = Color.FromArgb(252, 252, 252);
        colors[66] = Color.FromArgb(134, 139, 145);
        colors[67] = Color.FromArgb(248, 247, 247);
        colors[68] = Color.FromArgb(248, 247, 247);
        colors[69] = Color.FromArgb(135, 140, 146);
        colors[26] = Color.FromArgb(253, 253, 253);
        colors[28] = Color.FromArgb(224, 229, 237);
        colors[36] = Color.FromArgb(138, 144, 151);
        colors[37] = Color.FromArgb(138, 144, 151);
        colors[39] = Color.FromArgb(254, 254, 254);
        colors[40] = Color.FromArgb(254, 254, 254);
        colors[38] = Color.FromArgb(208, 212, 217);
        colors[ShrinkImageBorderGradient] = Color.FromArgb(208, 212, 217);
        colors[50] = Color.FromArgb(255, 255, 255);
        colors[51] = Color.FromArgb(255, 255, 255);
        colors[57] = Color.FromArgb(255, 255, 255);
        colors[58] = Color.FromArgb(255, 255, 255);
        colors[59] = Color.FromArgb(198, 202, 205);
        colors[GalleryDisabledBorder] = Color.FromArgb(228, 231, 235);
        // Slots 162, 203, 244 and 246 share the dark grey (59, 59, 59) in this table.
        colors[162] = Color.FromArgb(59, 59, 59);
        colors[203] = Color.FromArgb(59, 59, 59);
        colors[139] = Color.FromArgb(203, 206, 209);
        colors[140] = Color.FromArgb(255, 255, 255);
        colors[142] = Color.FromArgb(241, 243, 244);
        colors[138] = Color.Black;
        colors[48] = Color.FromArgb(213, 217, 222);
        colors[47] = Color.FromArgb(152, 161, 171);
        colors[QABarLightBorderColor] = Color.FromArgb(223, 227, 234);
        colors[StateButtonBorder] = Color.FromArgb(166, 172, 179);
        colors[StateButtonGlyphBorder] = Color.FromArgb(82, 85, 101);
        colors[252] = Color.FromArgb(255, 255, 255);
        colors[249] = Color.FromArgb(231, 232, 233);
        colors[StateButtonPressedLightColor] = Color.FromArgb(223, 228, 235);
        colors[211] = Color.FromArgb(107, 123, 132);
        colors[212] = Color.FromArgb(139, 144, 151);
        colors[215] = Color.FromArgb(255, 255, 255);
        colors[217] = Color.FromArgb(241, 243, 244);
        colors[189] = Color.FromArgb(182, 186, 191);
        colors[1] = Color.FromArgb(255, 255, 255);
        colors[2] = Color.FromArgb(255, 255, 255);
        colors[0] = Color.FromArgb(167, 171, 176);
        colors[3] = Color.FromArgb(226, 228, 231);
        colors[4] = Color.FromArgb(240, 242, 245);
        colors[116] = Color.FromArgb(242, 149, 54);
        colors[117] = Color.FromArgb(252, 241, 194);
        colors[32] = Color.FromArgb(246, 247, 248);
        colors[33] = Color.FromArgb(176, 182, 188);
        colors[170] = Color.FromArgb(253, 253, 253);
        colors[172] = Color.FromArgb(220, 224, 228);
        colors[5] = Color.FromArgb(240, 242, 245);
        colors[MenuResizeBarBackground] = Color.FromArgb(255, 255, 255);
        colors[6] = Color.FromArgb(216, 219, 223);
        colors[7] = Color.FromArgb(181, 190, 199);
        colors[8] = Color.FromArgb(255, 255, 255);
        colors[DisabledTextColor] = Color.FromArgb(152, 152, 152);
        colors[52] = Color.FromArgb(247, 250, 252);
        colors[SeparatorLineGradientColor] = Color.FromArgb(191, 195, 199);
        colors[SeparatorLineLightColor] = Color.FromArgb(255, 255, 255);
        colors[SeparatorLineLightGradientColor] = Color.FromArgb(255, 255, 255);
        colors[StatusBarBorder] = Color.FromArgb(147, 154, 163);
        colors[StatusBarBorderLight] = Color.FromArgb(247, 250, 252);
        colors[StatusBarLightPanelLight] = Color.FromArgb(230, 234, 238);
        colors[StatusBarLightPanelLightGradient] = Color.FromArgb(191, 195, 200);
        colors[StatusBarLightPanelDark] = Color.FromArgb(230, 234, 238);
        colors[StatusBarLightPanelDarkGradient] = Color.FromArgb(191, 195, 200);
        colors[StatusBarGripperDarkColor] = Color.FromArgb(157, 166, 176);
        colors[StatusBarGripperLightColor] = Color.FromArgb(230, 233, 237);

        colors[244] = Color.FromArgb(59, 59, 59);
        colors[245] = Color.FromArgb(138, 138, 138);
        colors[246] = Color.FromArgb(59, 59, 59);
        colors[247] = Color.FromArgb(138, 138, 138);

        return colors;
    }

    /// <summary>
    /// Fixed table for Blue, also used for any scheme value that CreateSchemeColors does not match.
    /// </summary>
    private static Color[] GetSchemeBlueColors()
    {
        Color[] colors = new Color[286];
        CopyCommonColors(colors);

        // Every value here is a literal; a Custom scheme never reaches this table.
        colors[148] = Color.FromArgb(114, 142, 173);
        colors[149] = Color.FromArgb(187, 206, 230);
        colors[150] = Color.FromArgb(239, 246, 253);
        colors[151] = Color.FromArgb(216, 228, 242);
        colors[152] = Color.FromArgb(220, 232, 246);
        colors[153] = Color.FromArgb(179, 196, 216);
        colors[204] = Color.FromArgb(225, 234, 246);
        colors[164] = Color.FromArgb(184, 201, 219);
        colors[165] = Color.FromArgb(187, 206, 230);
        colors[166] = Color.FromArgb(187, 206, 230);
        colors[196] = Color.FromArgb(209, 227, 242);
        colors[197] = Color.FromArgb(225, 237, 250);
        colors[198] = Color.Empty;
        colors[199] = Color.FromArgb(208, 223, 238);
        colors[200] = Color.Empty;
        // Slot 191 is written twice in this method, and the later (139, 160, 188) is what the
        // array ends up holding.
        colors[191] = Color.FromArgb(171, 186, 208);
        colors[163] = colors[150];
        colors[118] = Color.FromArgb(114, 142, 173);
        colors[119] = Color.FromArgb(114, 142, 173);
        colors[120] = Color.FromArgb(187, 206, 230);
        colors[121] = Color.FromArgb(239, 246, 253);
        colors[122] = Color.FromArgb(239, 246, 253);
        colors[123] = Color.FromArgb(139, 160, 188);
        colors[124] = Color.FromArgb(139, 160, 188);
        colors[125] = Color.FromArgb(187, 206, 230);
        colors[126] = Color.FromArgb(168, Color.White);
        colors[127] = Color.FromArgb(249, 225, 137);
        colors[128] = Color.FromArgb(249, 225, 137);
        colors[129] = Color.FromArgb(238, 201, 88);
        colors[130] = Color.FromArgb(238, 212, 73);
        colors[131] = Color.FromArgb(249, 225, 137);
        colors[70] = Color.FromArgb(238, 201, 88);
        colors[71] = Color.FromArgb(241, 212, 73);
        colors[77] = Color.FromArgb(168, Color.White);
        colors[73] = Color.FromArgb(249, 225, 137);
        colors[79] = Color.FromArgb(255, 255, 255);
        colors[186] = Color.FromArgb(201, 217, 239);
        colors[187] = Color.FromArgb(158, 187, 221);
        colors[188] = Color.FromArgb(118, 118, 118);
        colors[GroupSpotLightColor] = Color.FromArgb(255, 255, 255);
        colors[167] = Color.FromArgb(200, 215, 233);
        colors[161] = Color.FromArgb(177, 181, 186);
        colors[15] = Color.FromArgb(214, 223, 234);
        colors[13] = Color.FromArgb(184, 201, 219);
        colors[12] = Color.FromArgb(187, 206, 230);
        colors[17] = Color.FromArgb(114, 142, 173);
        colors[18] = Color.FromArgb(255, 255, 255);
        colors[19] = Color.FromArgb(139, 160, 188);
        colors[16] = Color.FromArgb(159, 178, 199);
        colors[20] = Color.FromArgb(239, 246, 253);
        colors[22] = Color.FromArgb(216, 228, 242);
        colors[32] = Color.FromArgb(225, 234, 246);
        colors[33] = Color.FromArgb(147, 167, 195);
        colors[26] = Color.FromArgb(239, 246, 253);
        colors[28] = Color.FromArgb(212, 222, 236);
        colors[36] = Color.FromArgb(184, 201, 219);
        colors[37] = Color.FromArgb(140, 161, 189);
        colors[39] = Color.FromArgb(233, 241, 250);
        colors[40] = Color.FromArgb(222, 233, 246);
        colors[38] = Color.FromArgb(189, 203, 218);
        colors[ShrinkImageBorderGradient] = Color.FromArgb(184, 199, 216);
        colors[50] = Color.FromArgb(245, 250, 255);
        colors[51] = Color.FromArgb(239, 246, 253);
        colors[52] = Color.FromArgb(209, 222, 237);
        colors[SeparatorLineGradientColor] = Color.FromArgb(145, 166, 194);
        colors[SeparatorLineLightColor] = Color.FromArgb(240, 246, 251);
        colors[SeparatorLineLightGradientColor] = Color.FromArgb(229, 238, 248);
        colors[189] = Color.FromArgb(182, 186, 191);
        colors[57] = Color.FromArgb(237, 245, 253);
        colors[58] = Color.FromArgb(242, 247, 252);
        colors[59] = Color.FromArgb(177, 192, 214);
        colors[GalleryDisabledBorder] = Color.FromArgb(206, 221, 237);
        colors[62] = Color.FromArgb(144, 154, 166);
        colors[63] = Color.FromArgb(209, 227, 242);
        colors[64] = Color.FromArgb(187, 206, 230);
        colors[65] = Color.FromArgb(114, 142, 173);
        colors[176] = Color.FromArgb(193, 212, 236);
        colors[177] = Color.FromArgb(188, 207, 231);
        colors[182] = Color.FromArgb(223, 235, 247);
        colors[183] = Color.FromArgb(223, 235, 247);
        colors[66] = Color.FromArgb(162, 173, 185);
        colors[67] = Color.FromArgb(223, 235, 247);
        colors[68] = Color.FromArgb(223, 235, 247);
        colors[69] = Color.FromArgb(114, 142, 173);
        colors[48] = Color.FromArgb(205, 223, 245);
        colors[47] = Color.FromArgb(144, 166, 193);
        colors[QABarLightBorderColor] = Color.FromArgb(213, 232, 254);
        colors[138] = Color.Black;
        colors[139] = Color.FromArgb(175, 186, 199);
        colors[140] = Color.FromArgb(236, 245, 253);
        colors[142] = Color.FromArgb(215, 231, 247);
        colors[StateButtonGlyphBorder] = Color.FromArgb(82, 85, 101);
        colors[StateButtonBorder] = Color.FromArgb(143, 165, 191);
        colors[249] = Color.FromArgb(191, 210, 234);
        colors[252] = Color.FromArgb(212, 232, 255);
        colors[StateButtonPressedLightColor] = Color.FromArgb(185, 205, 229);
        // Dark navy (30, 57, 91) fills slots 162, 203, 244 and 246 and is paired with (106, 128,
        // 168) in slots 245 and 247.
        colors[162] = Color.FromArgb(30, 57, 91);
        colors[203] = Color.FromArgb(30, 57, 91);
        colors[170] = Color.FromArgb(229, 239, 249);
        colors[172] = Color.FromArgb(203, 216, 231);
        colors[190] = Color.FromArgb(159, 178, 199);
        colors[191] = Color.FromArgb(139, 160, 188);
        colors[7] = Color.FromArgb(132, 157, 189);
        colors[8] = Color.FromArgb(212, 225, 241);
        colors[1] = Color.FromArgb(255, 255, 255);
        colors[0] = Color.FromArgb(167, 171, 176);
        colors[2] = Color.FromArgb(255, 255, 255);
        colors[3] = Color.FromArgb(226, 228, 231);
        colors[4] = Color.FromArgb(240, 242, 245);
        colors[MenuResizeBarBackground] = Color.FromArgb(222, 231, 238);
        colors[6] = Color.FromArgb(221, 235, 249);
        colors[5] = Color.FromArgb(201, 216, 232);
        colors[116] = Color.FromArgb(242, 149, 54);
        colors[117] = Color.FromArgb(252, 241, 194);
        colors[211] = Color.FromArgb(184, 200, 219);
        colors[212] = Color.FromArgb(143, 163, 191);
        colors[DisabledTextColor] = Color.FromArgb(167, 167, 167);
        colors[215] = Color.FromArgb(236, 245, 253);
        colors[217] = Color.FromArgb(215, 231, 247);
        colors[StatusBarBorder] = Color.FromArgb(132, 157, 189);
        colors[StatusBarBorderLight] = Color.FromArgb(245, 249, 255);
        colors[StatusBarLightPanelLight] = Color.FromArgb(220, 232, 246);
        colors[StatusBarLightPanelLightGradient] = Color.FromArgb(179, 196, 216);
        colors[StatusBarLightPanelDark] = Color.FromArgb(220, 232, 246);
        colors[StatusBarLightPanelDarkGradient] = Color.FromArgb(179, 196, 216);
        colors[StatusBarGripperDarkColor] = Color.FromArgb(132, 157, 189);
        colors[StatusBarGripperLightColor] = Color.FromArgb(212, 225, 241);
        colors[244] = Color.FromArgb(30, 57, 91);
        colors[245] = Color.FromArgb(106, 128, 168);
        colors[246] = Color.FromArgb(30, 57, 91);
        colors[247] = Color.FromArgb(106, 128, 168);

        return colors;
    }

    /// <summary>
    /// Fixed table for Black. It is mostly neutral greys and uses the same highlight literals as
    /// the dark custom layout.
    /// </summary>
    private static Color[] GetSchemeBlackColors()
    {
        Color[] colors = new Color[286];
        CopyCommonColors(colors);

        // GetSchemeDark fills a similar set of slots, but every value here is a literal, so the
        // Black scheme does not depend on the custom color.
        colors[204] = Color.FromArgb(184, 184, 184);
        // (50, 49, 49) is the darkest border value and is reused in slots 118, 119, 17, 65 and 69.
        colors[148] = Color.FromArgb(50, 49, 49);
        colors[149] = Color.FromArgb(113, 113, 113);
        colors[197] = Color.FromArgb(179, 179, 179);
        colors[199] = Color.FromArgb(159, 159, 159);
        colors[198] = Color.Empty;
        colors[200] = Color.Empty;
        colors[191] = Color.FromArgb(106, 106, 106);
        colors[150] = Color.FromArgb(163, 163, 163);
        colors[151] = Color.FromArgb(127, 127, 127);
        colors[152] = Color.FromArgb(94, 94, 94);
        colors[153] = Color.FromArgb(75, 75, 75);
        colors[164] = Color.FromArgb(94, 94, 94);
        colors[165] = Color.FromArgb(113, 113, 113);
        colors[166] = Color.FromArgb(113, 113, 113);
        colors[196] = Color.FromArgb(131, 131, 131);
        colors[163] = colors[150];
        colors[118] = Color.FromArgb(50, 49, 49);
        colors[119] = Color.FromArgb(50, 49, 49);
        colors[120] = Color.FromArgb(113, 113, 113);
        colors[121] = Color.FromArgb(201, 201, 201);
        colors[122] = Color.FromArgb(201, 201, 201);
        colors[123] = Color.FromArgb(78, 78, 78);
        colors[124] = Color.FromArgb(78, 78, 78);
        colors[125] = Color.FromArgb(113, 113, 113);
        colors[126] = Color.FromArgb(198, Color.White);
        colors[127] = Color.FromArgb(255, 226, 119);
        colors[128] = Color.FromArgb(255, 226, 119);
        colors[129] = Color.FromArgb(247, 200, 64);
        colors[130] = Color.FromArgb(248, 212, 39);
        colors[131] = Color.FromArgb(255, 226, 119);
        colors[70] = Color.FromArgb(247, 200, 64);
        colors[71] = Color.FromArgb(248, 212, 39);
        colors[77] = Color.FromArgb(198, Color.White);
        colors[73] = Color.FromArgb(255, 226, 119);
        colors[79] = Color.FromArgb(255, 255, 255);
        colors[186] = Color.FromArgb(228, 228, 240);
        colors[187] = Color.FromArgb(145, 153, 164);
        colors[188] = Color.FromArgb(118, 118, 118);
        colors[GroupSpotLightColor] = Color.FromArgb(212, 212, 212);
        colors[167] = Color.FromArgb(127, 127, 127);
        colors[161] = Color.FromArgb(94, 94, 94);
        colors[15] = Color.FromArgb(148, 149, 151);
        colors[13] = Color.FromArgb(94, 94, 94);
        colors[12] = Color.FromArgb(113, 113, 113);
        colors[17] = Color.FromArgb(50, 49, 49);
        colors[18] = Color.FromArgb(192, 192, 192);
        colors[19] = Color.FromArgb(78, 78, 78);
        colors[16] = Color.FromArgb(94, 94, 94);
        colors[20] = Color.FromArgb(201, 201, 201);
        colors[22] = Color.FromArgb(163, 163, 163);
        colors[190] = Color.FromArgb(94, 94, 94);
        colors[32] = Color.FromArgb(184, 184, 184);
        colors[33] = Color.FromArgb(82, 82, 82);
        colors[26] = Color.FromArgb(200, 200, 200);
        colors[28] = Color.FromArgb(170, 170, 170);
        colors[36] = Color.FromArgb(106, 106, 106);
        colors[37] = Color.FromArgb(79, 79, 79);
        colors[39] = Color.FromArgb(198, 198, 199);
        colors[40] = Color.FromArgb(188, 188, 189);
        colors[38] = Color.FromArgb(152, 152, 152);
        colors[ShrinkImageBorderGradient] = Color.FromArgb(147, 147, 147);
        colors[50] = Color.FromArgb(207, 207, 207);
        colors[51] = Color.FromArgb(201, 201, 201);
        colors[62] = Color.FromArgb(99, 99, 99);
        colors[63] = Color.FromArgb(131, 131, 131);
        colors[64] = Color.FromArgb(113, 113, 113);
        colors[65] = Color.FromArgb(50, 49, 49);
        colors[176] = Color.FromArgb(121, 121, 121);
        colors[177] = Color.FromArgb(113, 113, 113);
        colors[182] = Color.FromArgb(158, 158, 158);
        colors[183] = Color.FromArgb(158, 158, 158);
        colors[66] = Color.FromArgb(119, 119, 119);
        colors[67] = Color.FromArgb(158, 158, 158);
        colors[68] = Color.FromArgb(158, 158, 158);
        colors[69] = Color.FromArgb(50, 49, 49);
        colors[52] = Color.FromArgb(145, 145, 145);
        colors[SeparatorLineGradientColor] = Color.FromArgb(82, 82, 82);
        colors[SeparatorLineLightColor] = Color.FromArgb(202, 202, 202);
        colors[SeparatorLineLightGradientColor] = Color.FromArgb(195, 195, 195);
        colors[57] = Color.FromArgb(187, 187, 187);
        colors[58] = Color.FromArgb(193, 193, 193);
        colors[59] = Color.FromArgb(132, 132, 132);
        colors[GalleryDisabledBorder] = Color.FromArgb(160, 160, 160);
        colors[48] = Color.FromArgb(121, 121, 121);
        colors[47] = Color.FromArgb(78, 78, 78);
        colors[QABarLightBorderColor] = Color.FromArgb(132, 132, 132);
        colors[138] = Color.Black;
        colors[140] = Color.FromArgb(226, 226, 226);
        colors[142] = Color.FromArgb(195, 195, 195);
        colors[139] = Color.FromArgb(124, 124, 124);
        colors[StateButtonBorder] = Color.FromArgb(81, 81, 81);
        colors[StateButtonGlyphBorder] = Color.FromArgb(82, 85, 101);
        colors[252] = Color.FromArgb(148, 148, 148);
        colors[249] = Color.FromArgb(119, 119, 119);
        colors[StateButtonPressedLightColor] = Color.FromArgb(112, 112, 112);
        // Slot 162 is pure black here while slot 203 is a light grey, whereas the blue, silver and
        // light custom tables give the two slots equal values.
        colors[162] = Color.Black;
        colors[203] = Color.FromArgb(226, 226, 226);
        colors[211] = Color.FromArgb(106, 106, 106);
        colors[212] = Color.FromArgb(80, 80, 80);
        colors[215] = Color.FromArgb(207, 207, 207);
        colors[217] = Color.FromArgb(164, 164, 164);
        colors[189] = Color.FromArgb(182, 186, 191);
        colors[1] = Color.FromArgb(255, 255, 255);
        colors[2] = Color.FromArgb(255, 255, 255);
        colors[0] = Color.FromArgb(167, 171, 176);
        colors[3] = Color.FromArgb(226, 228, 231);
        colors[4] = Color.FromArgb(240, 242, 245);
        colors[5] = Color.FromArgb(201, 201, 201);
        colors[MenuResizeBarBackground] = Color.FromArgb(226, 226, 226);
        colors[6] = Color.FromArgb(208, 208, 208);
        colors[7] = Color.FromArgb(27, 27, 27);
        colors[8] = Color.FromArgb(89, 89, 89);
        colors[DisabledTextColor] = Color.FromArgb(94, 94, 94);
        colors[116] = Color.FromArgb(242, 149, 54);
        colors[117] = Color.FromArgb(252, 241, 194);
        colors[170] = Color.FromArgb(198, 198, 198);
        colors[172] = Color.FromArgb(153, 153, 153);
        colors[StatusBarBorder] = Color.FromArgb(44, 44, 44);
        colors[StatusBarBorderLight] = Color.FromArgb(89, 89, 89);
        colors[StatusBarLightPanelLight] = Color.FromArgb(75, 75, 75);
        colors[StatusBarLightPanelLightGradient] = Color.FromArgb(50, 50, 50);
        colors[StatusBarLightPanelDark] = Color.FromArgb(75, 75, 75);
        colors[StatusBarLightPanelDarkGradient] = Color.FromArgb(50, 50, 50);
        colors[StatusBarGripperDarkColor] = Color.FromArgb(27, 27, 27);
        colors[StatusBarGripperLightColor] = Color.FromArgb(89, 89, 89);
        // Slots 244 and 246 are light here and match slot 203 and MenuResizeBarBackground at (226,
        // 226, 226).
        colors[244] = Color.FromArgb(226, 226, 226);
        colors[245] = Color.FromArgb(212, 212, 212);
        colors[246] = Color.FromArgb(226, 226, 226);
        colors[247] = Color.FromArgb(212, 212, 212);

        return colors;
    }

    /// <summary>
    /// Writes the slots that every table shares: fixed highlight shades, a translucent glyph tint,
    /// the close button colors and an explicit Color.Empty for a long list of slots. Each builder
    /// calls it right after allocating the array, because several of the emptied slots are ones the
    /// builder then fills.
    /// </summary>
    private static void CopyCommonColors(Color[] colors)
    {
        // The values here are literals and identical across all schemes; builders do not write
        // slots 132 to 137 or 84 to 86.
        colors[132] = Color.FromArgb(246, 200, 103);
        colors[133] = Color.FromArgb(255, 228, 138);
        colors[134] = Color.FromArgb(255, 228, 138);
        colors[135] = Color.FromArgb(194, 118, 43);
        colors[136] = Color.FromArgb(194, 158, 71);
        colors[137] = Color.FromArgb(255, 228, 138);
        colors[84] = Color.FromArgb(194, 118, 43);
        colors[85] = Color.FromArgb(194, 158, 71);
        colors[86] = Color.FromArgb(255, 228, 138);
        colors[92] = Color.FromArgb(246, 200, 103);
        colors[93] = Color.FromArgb(250, 215, 122);
        colors[95] = Color.FromArgb(194, 138, 48);
        colors[96] = Color.FromArgb(194, 164, 77);
        colors[97] = Color.FromArgb(255, 217, 108);
        colors[99] = Color.FromArgb(255, 244, 128);
        colors[105] = Color.FromArgb(194, 138, 48);
        colors[106] = Color.FromArgb(194, 164, 77);
        colors[107] = Color.FromArgb(255, 225, 105);
        colors[108] = Color.FromArgb(235, 152, 84);
        colors[113] = Color.FromArgb(255, 239, 172);
        colors[109] = Color.FromArgb(255, 255, 255);
        // Alpha 234 over (82, 85, 101), the same RGB that the fixed tables store in
        // StateButtonGlyphBorder.
        colors[154] = Color.FromArgb(234, 82, 85, 101);
        // Translucent white with alpha 178, the same value the silver table stores in slots 126
        // and 77.
        colors[155] = Color.FromArgb(178, Color.White);
        colors[156] = Color.Empty;
        // The four close button slots hold fixed values, and no builder writes them again.
        colors[CloseButtonBorder] = Color.FromArgb(155, 61, 61);
        colors[CloseButtonHotColor] = Color.FromArgb(255, 132, 130);
        colors[CloseButtonHotGradientColor] = Color.FromArgb(227, 97, 98);
        colors[CloseButtonPressedColor] = Color.FromArgb(242, 119, 118);

        // Slots set to Color.Empty here that the builder does not write stay empty in the result;
        // slots 80 to 83, for example, are empty in every table.
        colors[80] = Color.Empty;
        colors[82] = Color.Empty;
        colors[83] = Color.Empty;
        colors[81] = Color.Empty;
        colors[111] = Color.Empty;
        colors[112] = Color.Empty;
        colors[72] = Color.Empty;
        colors[78] = Color.Empty;
        colors[74] = Color.Empty;
        colors[75] = Color.Empty;
        colors[76] = Color.Empty;
        colors[87] = Color.Empty;
        colors[90] = Color.Empty;
        colors[91] = Color.Empty;
        colors[94] = Color.Empty;
        colors[88] = Color.Empty;
        colors[89] = Color.Empty;
        colors[98] = Color.Empty;
        colors[100] = Color.Empty;
        colors[101] = Color.Empty;
        colors[102] = Color.Empty;
        colors[103] = Color.Empty;
        colors[104] = Color.Empty;
        colors[114] = Color.Empty;
        colors[115] = Color.Empty;
        colors[110] = Color.Empty;
        // Every builder assigns slots 164 to 166, 196, 197 and 199 again after this call, so these
        // Empty values do not survive.
        colors[164] = Color.Empty;
        colors[165] = Color.Empty;
        colors[166] = Color.Empty;
        colors[168] = Color.Empty;
        colors[169] = Color.Empty;
        colors[171] = Color.Empty;
        colors[173] = Color.Empty;
        colors[174] = Color.Empty;
        colors[9] = Color.Empty;
        colors[10] = Color.Empty;
        colors[196] = Color.Empty;
        colors[197] = Color.Empty;
        colors[198] = Color.Empty;
        colors[199] = Color.Empty;
        colors[200] = Color.Empty;
        colors[213] = Color.Empty;
        colors[214] = Color.Empty;
        colors[216] = Color.Empty;
        // Every builder sets slot 217 again, while 213, 214, 216 and 218 stay empty.
        colors[217] = Color.Empty;
        colors[218] = Color.Empty;
        colors[220] = Color.Empty;
        colors[221] = Color.Empty;
        colors[222] = Color.Empty;
        colors[223] = Color.Empty;
        colors[224] = Color.Empty;
        colors[225] = Color.Empty;
        colors[226] = Color.Empty;
        colors[227] = Color.Empty;
        colors[228] = Color.Empty;
        colors[229] = Color.Empty;
        colors[230] = Color.Empty;
        colors[231] = Color.Empty;
        colors[232] = Color.Empty;
        colors[233] = Color.Empty;
        colors[234] = Color.Empty;
        colors[235] = Color.Empty;
        colors[236] = Color.Empty;
        colors[237] = Color.Empty;
        colors[238] = Color.Empty;
        colors[239] = Color.Empty;
        colors[240] = Color.Empty;
        colors[241] = Color.Empty;
        colors[242] = Color.Empty;
        colors[243] = Color.Empty;
        colors[248] = Color.Empty;
        // WindowShadowColor and GroupGlyphColor come from the base class and stay empty in every
        // table, because no builder writes them.
        colors[WindowShadowColor] = Color.Empty;
        colors[GroupGlyphColor] = Color.Empty;

        // Added for Office 2010
        colors[StatusBarDarkPanelLight] = Color.Empty;
        // The four dark status bar panel slots stay empty; builders fill only the
        // StatusBarLightPanel slots.
        colors[StatusBarDarkPanelLightGradient] = Color.Empty;
        colors[StatusBarDarkPanelDark] = Color.Empty;
        colors[StatusBarDarkPanelDarkGradient] = Color.Empty;
        // Only GetSchemeDark gives slot 219 a color after this call.
        colors[219] = Color.Empty;
        colors[192] = Color.Empty;
        colors[14] = Color.Empty;
        colors[21] = Color.Empty;
        colors[11] = Color.Empty;
        colors[23] = Color.Empty;
        colors[24] = Color.Empty;
        colors[25] = Color.Empty;
        colors[27] = Color.Empty;
        colors[29] = Color.Empty;
        colors[30] = Color.Empty;
        colors[31] = Color.Empty;
        colors[34] = Color.Empty;
        colors[35] = Color.Empty;
        colors[205] = Color.Empty;
        colors[206] = Color.Empty;
        colors[209] = Color.Empty;
        colors[210] = Color.Empty;
        colors[207] = Color.Empty;
        colors[208] = Color.Empty;
        colors[41] = Color.Empty;
        colors[42] = Color.Empty;
        colors[53] = Color.Empty;
        colors[54] = Color.Empty;
        colors[55] = Color.Empty;
        colors[56] = Color.Empty;
        colors[178] = Color.Empty;
        colors[179] = Color.Empty;
        colors[180] = Color.Empty;
        colors[181] = Color.Empty;
        colors[175] = Color.Empty;
        colors[184] = Color.Empty;
        colors[185] = Color.Empty;
        colors[60] = Color.Empty;
        colors[61] = Color.Empty;
        colors[43] = Color.Empty;
        colors[44] = Color.Empty;
        colors[193] = Color.Empty;
        colors[45] = Color.Empty;
        colors[46] = Color.Empty;
        colors[201] = Color.Empty;
        colors[194] = Color.Empty;
        colors[195] = Color.Empty;
        colors[141] = Color.Empty;
        colors[143] = Color.Empty;
        colors[144] = Color.Empty;
        colors[145] = Color.Empty;
        colors[146] = Color.Empty;
        colors[147] = Color.Empty;
        // Every builder assigns slots 148 to 153 and 204 again after this call.
        colors[148] = Color.Empty;
        colors[149] = Color.Empty;
        colors[150] = Color.Empty;
        colors[151] = Color.Empty;
        colors[152] = Color.Empty;
        colors[153] = Color.Empty;
        colors[204] = Color.Empty;
        colors[49] = Color.Empty;
        colors[157] = Color.Empty;
        colors[158] = Color.Empty;
        colors[159] = Color.Empty;
        colors[160] = Color.Empty;
        // Slots 250, 251 and 253 to 255 stay empty in every table, while 249 and 252 between them
        // are set by each builder.
        colors[250] = Color.Empty;
        colors[251] = Color.Empty;
        colors[253] = Color.Empty;
        colors[254] = Color.Empty;
        colors[255] = Color.Empty;
        // Every builder also assigns slot 191 again after this call.
        colors[191] = Color.Empty;
    }

    #endregion
}
