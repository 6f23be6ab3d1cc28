/*
 * Bit flags for themable areas; All (1023) sets all ten bits, 1 through 512.
 */
using System;

namespace Janus.Windows.GridEX
{
	[Flags]
	public enum ThemedArea
	{
		None = 0,
		ScrollBars = 1,
		EditControls = 2,
		Headers = 4,
		GroupByBox = 8,
		TreeGliphs = 16,
		GroupRows = 32,
		ControlBorder = 64,
		Cards = 128,
		Gridlines = 256,
		CheckBoxes = 512,
		All = 1023
	}
}
