/*
 * Maps an Office 2007 color scheme and custom color to a color array, a scroll bar renderer and a
 * control renderer. Each public getter first normalizes its arguments by replacing an empty custom
 * color and the Default scheme with the VisualStyleManager defaults. When the normalized pair
 * equals those defaults, a lazily created static value is returned and shared by every caller.
 * Otherwise GetColorsForScheme or a renderer constructor runs on each call. Init clears the three
 * cached values so the next request rebuilds them from the current defaults.
 */
using System.Drawing;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Information about how a control appears in each <see cref="Office2007ColorScheme"/>.
    /// </summary>
    public partial class Office2007SchemeInformation : OfficeSchemeInformationBase
    {

        /// <summary>
        /// Cached colors for the default scheme and custom color; null until first requested and
        /// again after Init.
        /// </summary>
        private static Color[] default2007;
        private static Office2007ScrollBarRenderer defaultScrollbarRenderer;
        private static Office2007ControlRenderer defaultControlRenderer;

        /// <summary>
        /// If the VisualStyleManager defaults change, the cached values still reflect the old
        /// defaults until this reset runs.
        /// </summary>
        internal static void Init()
        {
            default2007 = null;
            defaultScrollbarRenderer= null;
            defaultControlRenderer = null;
        }

        private static Color[] GetDefaultColors()
        {
            // Built on the first call and then reused, so every default request returns the same
            // array reference.
            if (default2007 == null)
            {
                default2007 = GetColorsForScheme(VisualStyleManager.DefaultOffice2007ColorScheme, VisualStyleManager.DefaultOffice2007CustomColor);
            }
            return default2007;
        }

        public static Color[] GetSchemeColors()
        {
            return GetDefaultColors();
        }

        public static Color[] GetSchemeColors(Office2007ColorScheme officeColorScheme)
        {
            return GetSchemeColors(officeColorScheme, Color.Empty);
        }

        public static Color[] GetSchemeColors(Office2007ColorScheme officeColorScheme, Color customColor)
        {
            if (customColor == Color.Empty)
                customColor = VisualStyleManager.DefaultOffice2007CustomColor;
     
            if (officeColorScheme == Office2007ColorScheme.Default)
                officeColorScheme = VisualStyleManager.DefaultOffice2007ColorScheme;

            // Example: GetSchemeColors(Default, Color.Empty) normalizes to both defaults and
            // returns the cached array. This is the same instance GetSchemeColors() returns, so
            // writing into it changes it for all later callers.
            if (officeColorScheme == VisualStyleManager.DefaultOffice2007ColorScheme
                && customColor == VisualStyleManager.DefaultOffice2007CustomColor)
                return GetDefaultColors();

            return GetColorsForScheme(officeColorScheme, customColor);
        }

        #region Renderers

        private static Office2007ScrollBarRenderer GetDefaultScrollbarRenderer()
        {
            if (defaultScrollbarRenderer == null)
            {
                defaultScrollbarRenderer = new Office2007ScrollBarRenderer(VisualStyleManager.DefaultOffice2007ColorScheme
                   , VisualStyleManager.DefaultOffice2007CustomColor);
            }
            return defaultScrollbarRenderer;
        }

        /// <summary>
        /// Uses the same normalization as GetSchemeColors, so only the default pair shares one
        /// cached renderer.
        /// </summary>
        public static Office2007ScrollBarRenderer GetScrollbarRenderer(Office2007ColorScheme officeColorScheme
            , Color customColor)
        {
            if (customColor == Color.Empty)
                customColor = VisualStyleManager.DefaultOffice2007CustomColor;
     
            if (officeColorScheme == Office2007ColorScheme.Default)
                officeColorScheme = VisualStyleManager.DefaultOffice2007ColorScheme;

            if (officeColorScheme == VisualStyleManager.DefaultOffice2007ColorScheme
                && customColor == VisualStyleManager.DefaultOffice2007CustomColor)
                return GetDefaultScrollbarRenderer();

            return new Office2007ScrollBarRenderer(officeColorScheme, customColor);
        }

        #region Development

        private static Office2007ControlRenderer GetDefaultControlRenderer()
        {
            if (defaultControlRenderer == null)
            {
                defaultControlRenderer = new Office2007ControlRenderer(VisualStyleManager.DefaultOffice2007ColorScheme
                   , VisualStyleManager.DefaultOffice2007CustomColor);
            }
            return defaultControlRenderer;
        }

        /// <summary>
        /// Follows the same pattern as GetScrollbarRenderer, using its own cache field.
        /// </summary>
        public static Office2007ControlRenderer GetControlRenderer(Office2007ColorScheme officeColorScheme
            , Color customColor)
        {
            if (customColor == Color.Empty)
                customColor = VisualStyleManager.DefaultOffice2007CustomColor;
     
            if (officeColorScheme == Office2007ColorScheme.Default)
                officeColorScheme = VisualStyleManager.DefaultOffice2007ColorScheme;

            if (officeColorScheme == VisualStyleManager.DefaultOffice2007ColorScheme
                && customColor == VisualStyleManager.DefaultOffice2007CustomColor)
                return GetDefaultControlRenderer();

            return new Office2007ControlRenderer(officeColorScheme, customColor);
        }

        #endregion

        #endregion

        /// <summary>
        /// Only Silver, Black and Custom have their own branches; any other scheme value falls
        /// through to the blue colors.
        /// </summary>
        private static Color[] GetColorsForScheme(Office2007ColorScheme scheme, Color customColor)
        {
            switch (scheme)
            {
                case Office2007ColorScheme.Silver:
                    return GetSilverColors();
                case Office2007ColorScheme.Black:
                    return GetBlackColors();
                case Office2007ColorScheme.Custom:
                    return GetCustomColors(customColor);
            }

            return GetBlueColors();
        }

        private static Color[] GetCustomColors(Color color)
        {
            // GetBrightness gives HSL lightness from 0 to 1, and both bounds are inclusive. For
            // example, 0.25 picks the black set, 0.75 picks the silver set and 0.5 picks the blue
            // set.
            float brightness = color.GetBrightness();
            if (brightness <= 0.25)
            {
                // Black
                return GetLightBlackColors(color);
            }

            if (brightness >= 0.75)
            {
                // Silver
                return GetLightSilverColors(color);
            }

            // Blue
            return GetLightBlueColors(color);
        }
    }
}
