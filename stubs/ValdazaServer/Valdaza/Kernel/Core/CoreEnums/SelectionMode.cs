// Stand-in for the server's modes of a layout selection.
using System;

namespace Valdaza.Kernel.Core.CoreEnums
{
	public enum SelectionMode
	{
		SELECT_REPLACE_MODE, SELECT_ADD_MODE
	}
}
