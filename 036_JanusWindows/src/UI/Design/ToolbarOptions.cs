using System;

namespace Janus.Windows.UI.Design
{
	// The buttons a designer page's list offers (add, remove, clear, move up, move down); a page says which it
	// supports.
	[Flags]
	internal enum ToolbarOptions
	{
		None = 0,
		Add = 1,
		Remove = 2,
		Clear = 4,
		MoveUp = 8,
		MoveDown = 16,
		All = Add | Remove | Clear | MoveUp | MoveDown,
	}
}
