// The accessible objects of the ButtonBar (ButtonBarAccessibleObject), of a group (ButtonBarGroupAccessibleObject) and of an item, which the
// control, ButtonBarGroup and ButtonBarItem create on request: names, roles, states and screen
// bounds come from the elements, and the default action selects a group or clicks an item.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar
{
	internal class ButtonBarAccessibleObject : Control.ControlAccessibleObject
	{
		private ButtonBar buttonBar;

		internal ButtonBarAccessibleObject(ButtonBar buttonBar) : base(buttonBar)
		{
			this.buttonBar = buttonBar;
		}

		public override int GetChildCount()
		{
			return this.buttonBar.Groups.Count;
		}

		public override AccessibleObject GetChild(int index)
		{
			if (index < 0 || index >= this.buttonBar.Groups.Count)
				return null;
			return this.buttonBar.Groups[index].AccessibilityObject;
		}
	}

	internal class ButtonBarGroupAccessibleObject : AccessibleObject
	{
		private ButtonBarGroup group;

		internal ButtonBarGroupAccessibleObject(ButtonBarGroup group)
		{
			this.group = group;
		}

		public override string Name
		{
			get { return string.IsNullOrEmpty(this.group.AccessibleName) ? this.group.Text : this.group.AccessibleName; }
		}

		public override string Description
		{
			get { return this.group.AccessibleDescription; }
		}

		public override AccessibleRole Role
		{
			get { return this.group.EffectiveAccessibleRole; }
		}

		public override AccessibleStates State
		{
			get { return this.group.AccessibleState; }
		}

		public override Rectangle Bounds
		{
			get
			{
				ButtonBar bar = this.group.ButtonBar;
				return bar == null ? Rectangle.Empty : bar.RectangleToScreen(this.group.Bounds);
			}
		}

		public override AccessibleObject Parent
		{
			get
			{
				ButtonBar bar = this.group.ButtonBar;
				return bar == null ? null : bar.AccessibilityObject;
			}
		}

		public override int GetChildCount()
		{
			return this.group.Items.Count;
		}

		public override AccessibleObject GetChild(int index)
		{
			if (index < 0 || index >= this.group.Items.Count)
				return null;
			return this.group.Items[index].GetAccessibilityObject();
		}

		public override void DoDefaultAction()
		{
			ButtonBar bar = this.group.ButtonBar;
			if (bar != null)
				bar.SelectedGroup = this.group;
		}
	}

	internal class ButtonBarItemAccessibleObject : AccessibleObject
	{
		private ButtonBarItem item;

		internal ButtonBarItemAccessibleObject(ButtonBarItem item)
		{
			this.item = item;
		}

		public override string Name
		{
			get { return string.IsNullOrEmpty(this.item.AccessibleName) ? this.item.Text : this.item.AccessibleName; }
		}

		public override string Description
		{
			get { return this.item.AccessibleDescription; }
		}

		public override AccessibleRole Role
		{
			get { return this.item.GetAccessibleRole(); }
		}

		public override AccessibleStates State
		{
			get { return this.item.GetAccessibleStates(); }
		}

		public override Rectangle Bounds
		{
			get
			{
				ButtonBar bar = this.item.ButtonBar;
				return bar == null ? Rectangle.Empty : bar.RectangleToScreen(this.item.Bounds);
			}
		}

		public override AccessibleObject Parent
		{
			get { return this.item.Group == null ? null : this.item.Group.AccessibilityObject; }
		}

		public override void DoDefaultAction()
		{
			this.item.InvokeOnClick();
		}
	}
}
