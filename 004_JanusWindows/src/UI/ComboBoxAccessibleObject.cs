/*
 * Exposes a UIComboBase as a combo box to accessibility clients, with up to three children: the
 * text part, the drop-down button and the list. GetChildCount and GetChild test the same three
 * parts in the same order, so child indexes stay consistent as long as those parts do not change
 * between calls. When no AccessibleName is set, the name is built from the control before it in
 * tab order if that control is a Label.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI
{
    internal class ComboBoxAccessibleObject : Control.ControlAccessibleObject
	{
        UIComboBase comboBox;

        public ComboBoxAccessibleObject(UIComboBase comboBox) : base(comboBox)
        {
            this.comboBox = comboBox;
        }

        public override AccessibleRole Role
        {
            get
            {
                if (comboBox.AccessibleRole != AccessibleRole.Default)
                    return comboBox.AccessibleRole;

                return AccessibleRole.ComboBox;
            }
        }

        public override string Name
        {
            get
            {
                if (this.comboBox.AccessibleName != null && this.comboBox.AccessibleName.Length > 0)
                    return this.comboBox.AccessibleName;

                // The label's accessible name and the current text are joined with no separator,
                // e.g. "Color:" and "Red" give "Color:Red".
                Label label = GetLabel();
                if (label != null)
                {
                    string s = label.AccessibilityObject.Name;
                    s += this.comboBox.Text;
                  
                    return s;
                }

                return base.Name;
            }
        }

        private Label GetLabel()
        {
            Control parent = AccessibilityHelper.GetParentContainer(this.comboBox);
            if (parent != null)
            {
                // GetNextControl with forward set to false returns the previous control in tab
                // order within the container.
                Control next = parent.GetNextControl(this.comboBox, false);
                if (next != null && next is Label)
                    return next as Label;
            }
            return null;
        }

        public override int GetChildCount()
        {
            int count = 0;

            if (this.comboBox.ComboBoxTextBox() != null)
                count++;

            if (this.comboBox.DropDownButton() != null)
                count++;

            if (this.comboBox.ComboBoxList != null)
                count++;

            return count;
        }

        public override AccessibleObject GetChild(int index)
        {
            // The list is rebuilt on each call; an index outside 0 to Count-1 returns null.
            List<AccessibleObject> children = new List<AccessibleObject>();

            if (this.comboBox.ComboBoxTextBox() != null)
                children.Add(this.comboBox.ComboBoxTextBox());

            if (this.comboBox.DropDownButton() != null)
                children.Add(this.comboBox.DropDownButton());

            if (this.comboBox.ComboBoxList != null)
                children.Add(this.comboBox.ComboBoxList.AccessibilityObject);
           
            if (index >= 0 && index < children.Count)
                return children[index];
            
            return  null;
        }
	}
}
