/*
 * Days are flags with one bit each, so sets combine: Monday|Friday is 34.
 */
using System;

namespace Janus.Windows.TimeLine
{
	[Flags]
	public enum DayOfWeek
	{
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64,
	}
}
