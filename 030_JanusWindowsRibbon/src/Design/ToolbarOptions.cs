/*
 * Defines bit flags for list-editing commands that combine with bitwise OR.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Janus.Windows.Ribbon.Design
{
	#region Common enums

	[Flags]
	internal enum ToolbarOptions
	{
		None = 0,
		Add = 1,
		Remove = 2,
		Clear = 4,
		MoveUp = 8,
		MoveDown = 16,
		/// <summary>
		/// All equals 31, that is 1 + 2 + 4 + 8 + 16.
		/// </summary>
		All = Add | Remove | Clear | MoveUp | MoveDown,
	}
	#endregion
}
