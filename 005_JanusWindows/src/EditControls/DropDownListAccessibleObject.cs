/*
 * Exposes the list to accessibility clients as a read-only drop list whose children are its items,
 * separators included. An index inside Items returns that item's own accessibility object, and any
 * other index returns the list's object.
 */
using System;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    class DropDownListAccessibleObject: System.Windows.Forms.Control.ControlAccessibleObject
    {
       private DropDownList dropDownList = null;

        public DropDownListAccessibleObject(DropDownList dropDownList)
            : base(dropDownList)
        {
            this.dropDownList = dropDownList;
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.DropList;
            }
        }

        public override System.Windows.Forms.AccessibleStates State
        {
            get
            {
                return AccessibleStates.ReadOnly;
            }
        }

        public override int GetChildCount()
        {
            // Reads Items directly, so the list needs its items assigned before a client asks.
            return dropDownList.Items.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            if (index >= 0 && index < dropDownList.Items.Count)
            {
                return dropDownList.Items[index].GetAccessibilityObject();
            }
            return dropDownList.AccessibilityObject;
        }
    }
}
