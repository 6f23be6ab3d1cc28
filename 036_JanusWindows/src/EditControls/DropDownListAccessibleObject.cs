/*
 * Presents a JNSDG control to accessibility clients as a read-only drop list. Its children are the
 * objects that a() returns for each entry of the list that d() returns, and the child count is
 * that list's Count.
 */
namespace Janus.Windows.EditControls
{
	/// <summary>
    /// Dropdown list accessible class
	/// </summary>
	internal class DropDownListAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
	{
		private Janus.Windows.EditControls.JNSDG dropDownList;

		public DropDownListAccessibleObject(Janus.Windows.EditControls.JNSDG dropDownList)
		: base(dropDownList)
		{
			this.dropDownList = dropDownList;
		}

		public override System.Windows.Forms.AccessibleRole Role
		{
			get
			{
				return System.Windows.Forms.AccessibleRole.DropList; 
			}
		}

		public override System.Windows.Forms.AccessibleStates State
		{
			get
			{
				return System.Windows.Forms.AccessibleStates.ReadOnly;
			}
		}

		public override int GetChildCount()
		{
			return this.dropDownList.d().Count;
		}

		public override System.Windows.Forms.AccessibleObject GetChild(int index)
		{
			// An index below zero, or at or past Count, returns the control's own
			// AccessibilityObject instead, so a caller never receives null.
			if (index >= 0 && index < this.dropDownList.d().Count)
			{
				Janus.Windows.EditControls.JNSDW item = this.dropDownList.d()[index];
				return item.a();
			}
			return this.dropDownList.AccessibilityObject;
		}
	}
}
