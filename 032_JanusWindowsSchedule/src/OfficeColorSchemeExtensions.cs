// Written for this build: the two conversions ScheduleFormatStyle calls as extension methods and no part
// holds. The schedule's OfficeColorScheme, Common's OfficeColorScheme and Office2007ColorScheme list the
// same schemes in the same order.
namespace Janus.Windows.Schedule
{
	internal static class OfficeColorSchemeExtensions
	{
		internal static Janus.Windows.Common.Office2007ColorScheme Convert(this OfficeColorScheme scheme)
		{
			return (Janus.Windows.Common.Office2007ColorScheme)(int)scheme;
		}

		internal static OfficeColorScheme ToOfficeColorScheme(this Janus.Windows.Common.OfficeColorScheme scheme)
		{
			return (OfficeColorScheme)(int)scheme;
		}
	}
}
