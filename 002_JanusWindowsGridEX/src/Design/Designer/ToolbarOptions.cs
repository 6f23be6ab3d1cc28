/*
 * Bit flags for designer toolbar actions; All (63) combines all six.
 */
using System;

namespace Janus.Windows.GridEX.Design.Designer
{
	[Flags]
	internal enum ToolbarOptions
	{
		None = 0,
		Add = 1,
		Remove = 2,
		Clear = 4,
		MoveUp = 8,
		MoveDown = 16,
		RetrieveStructure = 32,
		All = 63
	}
}
