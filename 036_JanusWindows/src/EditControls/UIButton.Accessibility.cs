// What the button's accessible object (ButtonAccessibleObject) reads of it: its state, the accessible object of
// a split button's drop-down part, and that part's bounds.
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.EditControls
{
	public partial class UIButton
	{
		private ButtonDropDownAccessibleObject dropDownAccessibleObject;

		internal AccessibleStates AccessibleState()
		{
			AccessibleStates state = AccessibleStates.Focusable;
			if (!Visible)
				state |= AccessibleStates.Invisible;
			if (!Enabled)
				state |= AccessibleStates.Unavailable;
			if (Focused)
				state |= AccessibleStates.Focused;
			if (IsPressed)
				state |= AccessibleStates.Pressed;
			else if (IsHot)
				state |= AccessibleStates.HotTracked;
			return state;
		}

		internal AccessibleObject DropDownButton()
		{
			if (dropDownAccessibleObject == null)
				dropDownAccessibleObject = new ButtonDropDownAccessibleObject(this);
			return dropDownAccessibleObject;
		}

		// The bounds of the drop-down part, in the button's coordinates (empty without one).
		internal Rectangle GetTextBoxBounds()
		{
			return dropDownBounds;
		}
	}
}
