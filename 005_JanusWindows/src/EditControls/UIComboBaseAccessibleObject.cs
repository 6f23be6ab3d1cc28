/*
 * Reports the accessible role and name of a UIComboBase, falling back from its explicit settings
 * to the ComboBox role and to a name built from a preceding label and the current text.
 */
using System;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
	internal class UIComboBaseAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
	{
		private UIComboBase comboBox = null;
		public UIComboBaseAccessibleObject(UIComboBase comboBox):base (comboBox)
		{
			this.comboBox = comboBox;
		}
		public override System.Windows.Forms.AccessibleRole Role
		{
			get
			{
				// AccessibleRole.Default is -1, so any explicitly set role wins over ComboBox.
				if ((int) comboBox.AccessibleRole != -1)
				{
					return comboBox.AccessibleRole;
				}
				return System.Windows.Forms.AccessibleRole.ComboBox;
			}
		}
		public override string Name
		{
			get
			{
				if (this.comboBox.AccessibleName != null && this.comboBox.AccessibleName.Length > 0)
				{
					return this.comboBox.AccessibleName;
				}
				Label label = GetLabel();
				if (label != null)
				{
					String name = label.AccessibilityObject.Name;
				
					// For example, label "City" with text "Paris" gives "City Paris"; empty text
					// leaves only the label's name.
					if (comboBox.Text != null && comboBox.Text.Length > 0)
						name += " " + comboBox.Text;
					return name;
				}
				return base.Name;
			}
		}
		private Label GetLabel()
		{
			Control control = UI.DrawingHelper.b((Control)comboBox);
			if (control != null)
			{
				// Passing false asks for the control before the combo box in tab order, and only a
				// Label there is used.
				Control control2 = control.GetNextControl((Control)comboBox, false);
				if (control2 != null && control2 is Label)
				{
					return control2 as Label;
				}
			}
			return null;
		}
	}
}
