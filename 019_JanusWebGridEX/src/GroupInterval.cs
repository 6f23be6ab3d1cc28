/*
 * Grouping interval choices 1 to 12, covering value, text, alphabetical, date parts and
 * OutlookDates; zero is unnamed.
 */
namespace Janus.Web.GridEX
{
	public enum GroupInterval
	{
		Default = 0x00000001,
		Value = 0x00000002,
		Text = 0x00000003,
		Alphabetical = 0x00000004,
		Date = 0x00000005,
		Month = 0x00000006,
		Quarter = 0x00000007,
		Year = 0x00000008,
		Hour = 0x00000009,
		Minute = 0x0000000A,
		Second = 0x0000000B,
		OutlookDates = 0x0000000C
	}
}
