// The edges of a docked panel that get a border, which test
// single edges as flags.
using System;

namespace Janus.Windows.UI.Dock
{
	[Flags]
	internal enum BorderEdges
	{
		None = 0,
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8,
		All = Left | Top | Right | Bottom
	}
}
