/*
 * Exposes a UICommand to accessibility clients, whether it sits on a toolbar, a menu or a popup.
 * Its parent, bounds and role come from where the command lives: its container command, its
 * CommandBarItem and that item's owner control. Its children are either a hosted control, for
 * container commands, or the command's subcommands. Hit testing of a command with subcommands is
 * forwarded to its popup or to an expanded bar.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI
{
    internal class CommandAccessibleObject : AccessibleObject
    {
        UICommand command;

		internal CommandAccessibleObject(UICommand cmd)
		{
			this.command = cmd;
		}

		public override AccessibleObject Parent
		{
			get
			{
				if (command.ContainerCommand != null)
				{
					// Inside a popup opened by another command, the parent is that opener's
					// accessible object, so menus nest under the item that opened them; otherwise
					// the parent is the popup bar itself.
					if (command.CommandBarItem != null && command.ContainerCommand is UICommand)
					{
                        PopupCommandBar bar = command.CommandBarItem.OwnerBar as PopupCommandBar;
						if (bar != null && bar.OwnerItem != null && bar.OwnerItem.GetCommand() != null)
						{
							if (bar.OwnerItem.GetCommand().GetOwner() is UICommand)
								return bar.OwnerItem.GetCommand().GetAccessibleObject();
                            
							return bar.AccessibilityObject;
						}
					}
					return command.ContainerCommand.AccessibilityObject;
				}
				else if (command.CommandBarItem != null && command.CommandBarItem.GetOwnerControl() != null)
				{
					return command.CommandBarItem.GetOwnerControl().AccessibilityObject;
				}

				return base.Parent;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				if (command.CommandBarItem != null)
				{
					// Item bounds are relative to the owner control; with no owner control they
					// are returned unconverted.
					if (command.CommandBarItem.GetOwnerControl() != null)
						return new Rectangle(command.CommandBarItem.GetOwnerControl().PointToScreen(command.CommandBarItem.Bounds.Location), 
											 command.CommandBarItem.Bounds.Size);
					else
						return command.CommandBarItem.Bounds;
				}
				return base.Bounds;
			}
		}

		public override string Description
		{
			get
			{
				if (command != null && command.AccessibleDescription != null)
					return command.AccessibleDescription;

				return base.Description;
			}
		}

		public override AccessibleRole Role
		{
			get
			{
				if (command != null)
				{
					// An explicit role wins, then the role of the bar item; the command type
					// decides only when no item exists.
					if (command.AccessibleRole != AccessibleRole.Default)
						return command.AccessibleRole;

					if (command.CommandBarItem != null)
						return command.CommandBarItem.AccessibleRole;

					bool isToolBar = false;

					if (command.ContainerCommand != null && command.ContainerCommand is UICommandBar)
						isToolBar = (((UICommandBar)command.ContainerCommand).CommandBarType == CommandBarType.ToolBar);

					switch (command.CommandType)
					{
						case CommandType.Label:
							return AccessibleRole.StaticText;

						case CommandType.Separator:
							return AccessibleRole.Separator;

						case CommandType.ComboBoxCommand:
						case CommandType.TextBoxCommand:
						case CommandType.FontPickerCommand:
						case CommandType.ControlContainer:
							return AccessibleRole.Pane;
						default:

							if (isToolBar)
							{
								// On a toolbar, a command with subcommands reads as a menu item
								// unless it uses the split button style, which reads as a push
								// button.
								if (command.Commands.Count > 0 && command.GetDropDownButtonStyle() != DropDownButtonStyle.SplitButton)
									return AccessibleRole.MenuItem;

								return AccessibleRole.PushButton;
							}
							return AccessibleRole.MenuItem;

					}
				}

				return base.Role;
			}
		}

		public override AccessibleStates State
		{
			get
			{
				if (command != null)
				{
					// Besides Focusable, at most one state flag is reported, checked in the order
					// invisible, disabled, checked; e.g. a hidden, checked command reports
					// Invisible and Focusable but not Checked.
					if (!command.IsVisible)
						return AccessibleStates.Invisible | AccessibleStates.Focusable;
					else if (!command.IsEnabled)
						return AccessibleStates.Unavailable | AccessibleStates.Focusable;
					else if (command.IsChecked)
						return AccessibleStates.Checked | AccessibleStates.Focusable;

					return AccessibleStates.Focusable;
				}

				return AccessibleStates.Default;
			}
		}

		public override string Name
		{
			get
			{
				if (command != null)
				{
                    string name = null;
					
					// A tooltip role uses ToolTipText as the name, even when that is null.
					if (Role == AccessibleRole.ToolTip)
					{
						name = command.ToolTipText;
					}
					else
					{
						if (command.AccessibleName != null && command.AccessibleName.Length > 0)
							return command.AccessibleName;

						// Ampersands are removed, so "&File" becomes "File"; an empty result falls
						// back to the command Name.
						if (command.Text != null && command.Text.Length > 0)
							name = command.Text.Replace("&", "");

						if (name == null || name.Length == 0)
							name = command.Name;
					}

					return name;
				}

				return base.Name;
			}
		}

		public override string DefaultAction
		{
			get
			{
				return "Presses";
			}
		}

		public override void DoDefaultAction()
		{
			// Parent commands expand; other commands click through their bar item, and a command
			// without an item does nothing.
			if (command.IsParent)
				command.Expand();
			else if (command.CommandBarItem != null) 
				command.CommandBarItem.PerformClick();
		}

		public override int GetChildCount()
		{
			// A container command with a control reports only that control as a child, hiding any
			// subcommands.
			if (command.HasContainerControl() && command.Control != null)
                return 1;
			
			return command.Commands.Count;
		}

		public override AccessibleObject GetChild(int index)
		{
            if (command.HasContainerControl() && command.Control != null && index == 0)
                return command.Control.AccessibilityObject;

			if (index >= 0 && index < command.Commands.Count)
                return command.Commands[index].GetAccessibleObject();
            
            return null;
		}

		UICommandBar CommandBarAccObj()
		{
			if (command != null && command.ContainerCommand != null)
			{
				UICommandBar s = command.ContainerCommand as UICommandBar;
				if (s != null)
					return s;
			}
			return null;
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			// Forwarding happens only for commands with subcommands whose bar item has an owner
			// control; the owning popup is tried first, then the expanded bar of the containing
			// UICommandBar.
			if(command.Commands.Count > 0 && command.CommandBarItem != null && command.CommandBarItem.GetOwnerControl() != null)
			{
				PopupCommandBar popup = command.CommandBarItem.GetOwnerControl() as PopupCommandBar;
				if (popup != null)
					return popup.AccessibilityObject.HitTest(x,y);
				
				if (CommandBarAccObj() != null && CommandBarAccObj().GetExpandedCommandBar() != null)
					return CommandBarAccObj().GetExpandedCommandBar().AccessibilityObject.HitTest(x, y);
			}
			return base.HitTest(x, y);
		}
	}
}
