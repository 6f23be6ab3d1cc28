/*
 * Ways grouped values are bucketed: by value, text, letter, or date and time parts.
 */
namespace Janus.Windows.GridEX
{
	public enum GroupInterval
	{
		Default,
		Value,
		Text,
		Alphabetical,
		Date,
		Month,
		Quarter,
		Year,
		Hour,
		Minute,
		Second,
		OutlookDates
	}
}
