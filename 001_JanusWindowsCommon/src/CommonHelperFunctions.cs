/*
 * Static helpers for color schemes: picking an unused default name, and mapping between the
 * obsolete and the current Office color enums.
 */
namespace Janus.Windows.Common
{
    public static class CommonHelperFunctions
    {
        /// <summary>
        /// Tries Scheme0, Scheme1 and so on until Contains fails; Contains ignores case, so with
        /// Scheme0 and scheme1 present the result is Scheme2, and an empty collection gives
        /// Scheme0.
        /// </summary>
        public static string GetSchemeFreeName(JanusColorSchemeCollection colorSchemes)
		{
			int i = 0;

			while (colorSchemes.Contains("Scheme" + i))
			{
				i++;
			}

			return "Scheme" + i;
		}

        /// <summary>
        /// Maps by member name, not numeric value; any value without its own case, including
        /// Default, becomes Default.
        /// </summary>
        internal static Office2007ColorScheme ConvertOffice2007ColorSchemeTo(OfficeColorScheme oldOffice2007Color)
        {
            switch (oldOffice2007Color)
            {
                case OfficeColorScheme.Blue:
                    return Office2007ColorScheme.Blue;
                case OfficeColorScheme.Black:
                    return Office2007ColorScheme.Black;
                case OfficeColorScheme.Custom:
                    return Office2007ColorScheme.Custom;
                case OfficeColorScheme.Silver:
                    return Office2007ColorScheme.Silver;
                case OfficeColorScheme.Default:
                default:
				    return Office2007ColorScheme.Default;
            }
        }

        /// <summary>
        /// Reverse mapping, which also falls back to Default for undefined values.
        /// </summary>
        internal static OfficeColorScheme ConvertOffice2007ColorSchemeFrom(Office2007ColorScheme office2007Color)
        {
            switch (office2007Color)
            {
                case Office2007ColorScheme.Blue:
                    return OfficeColorScheme.Blue;
                case Office2007ColorScheme.Black:
                    return OfficeColorScheme.Black;
                case Office2007ColorScheme.Custom:
                    return OfficeColorScheme.Custom;
                case Office2007ColorScheme.Silver:
                    return OfficeColorScheme.Silver;
                case Office2007ColorScheme.Default:
                default:
				    return OfficeColorScheme.Default;
            }
        }
    }
}
