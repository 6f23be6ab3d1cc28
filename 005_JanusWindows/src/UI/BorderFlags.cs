// The rounded corners of a drawn border, which test single
// corners as flags.
using System;

namespace Janus.Windows.UI
{
	[Flags]
	internal enum BorderFlags
	{
		TopLeft = 1,
		TopRight = 2,
		BottomLeft = 4,
		BottomRight = 8,
		All = TopLeft | TopRight | BottomLeft | BottomRight
	}
}
