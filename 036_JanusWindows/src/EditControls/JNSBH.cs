/*
 * Exposes one combo box item to accessibility clients as a list item named by its text, with its
 * state derived from the owning combo's current selection and drop-down.
 */
using System.Windows.Forms;
using Janus.Windows.UI;
using System.ComponentModel.Design;

namespace Janus.Windows.EditControls
{
	internal class JNSBH : AccessibleObject
	{
		private UIComboBoxItem _item;
		public JNSBH(UIComboBoxItem item)
			: base()
		{
			_item = item;
		}

		public override AccessibleRole Role
		{
			get
			{
				return AccessibleRole.ListItem;
			}
		}
		public override string Name
		{
			get
			{
				return _item.Text;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				AccessibleStates result = base.State;

				// An item with no parent line reports only the base state, because there is no
				// combo to check.
				if (_item.ParentLine != null)
				{
					if (_item.ParentLine.ParentCombo.SelectedItem == _item)
						result |= System.Windows.Forms.AccessibleStates.Focused;
					if (!_item.ParentLine.ParentCombo.DroppedDown)
						result |= System.Windows.Forms.AccessibleStates.Invisible;
				}
				return result;
			}
		}

	}

}
