// A control that opens a drop-down window (UIComboBase): the drop list DropDownList tells it when it closes, and
// the menus ask for the drop window's handle.
using System;

namespace Janus.Windows.EditControls
{
	internal interface IJanusDropHostControl
	{
		IntPtr DropWindowHandle { get; }
		void OnDropListHide(bool cancel);
		void OnComputeRows();
	}
}
