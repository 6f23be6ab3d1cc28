/*
 * Bit flags for themable up/down parts; All (3) sets both bits.
 */
using System;

namespace Janus.Windows.GridEX
{
	[Flags]
	public enum UpDownThemedArea
	{
		None = 0,
		Border = 1,
		UpDownButtons = 2,
		All = 3
	}
}
