/*
 * Presents a command bar to accessibility clients as a read-only menu bar or toolbar. Its children
 * are its command controls, followed by its chevron control when one exists.
 */
using System;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
	internal class UICommandBarAccessibleObject : Control.ControlAccessibleObject
	{
		UICommandBar _commandBar = null;
		public UICommandBarAccessibleObject(UICommandBar commandBar)
			: base(commandBar)
		{
			_commandBar = commandBar;
		}
		public override string Name
		{
			get
			{
				// Only a null AccessibleName falls back to Text; an empty name is returned as it
				// is.
				string accessName = _commandBar.AccessibleName;
				return accessName != null ? accessName : _commandBar.Text;
			}
			set
			{
				base.Name = value;
			}
		}
		public override AccessibleRole Role
		{
			get
			{
				// An explicitly set role wins; otherwise the bar type chooses MenuBar or ToolBar.
				if (_commandBar.AccessibleRole != AccessibleRole.Default)
					return _commandBar.AccessibleRole;
				if (_commandBar.CommandBarType == CommandBarType.Menu)
					return AccessibleRole.MenuBar;
				return AccessibleRole.ToolBar;
			}
		}
		public override AccessibleStates State
		{
			get
			{
				return AccessibleStates.ReadOnly;
			}
		}
		public override int GetChildCount()
		{
			int childCount = _commandBar.CommandControls.Count;
			// The chevron counts as one extra child after the command controls.
			if (_commandBar.ChevronControl != null)
				childCount++;
			return childCount;
		}

		public override AccessibleObject GetChild(int index)
		{
			// With 3 controls and a chevron, index 3 or any higher index returns the chevron.
			// Negative indexes, and high ones when there is no chevron, return the parent.
			if (index >= 0 && index < _commandBar.CommandControls.Count)
				return (_commandBar.CommandControls.GetItem(index) as CommandItemControl).GetAccessibilityObject();
			else if (index >= _commandBar.CommandControls.Count && _commandBar.ChevronControl != null)
				return _commandBar.ChevronControl.GetAccessibilityObject();
			return base.Parent;
		}
	}
}
