/*
 * Extends ButtonItem for an item tied to a UICommand. It adds tooltip, split-button and
 * drop-down-arrow state, extra layout rectangles and an accessible role taken from the command
 * type. The Command setter keeps a two-way link by writing this item into the command's ol field
 * and clearing ol on the command it replaces; ButtonItemCollection also clears it on removal.
 * While a command is bound, MouseDown is read from and written to the command's om field.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
	internal class CommandButtonItem : ButtonItem
	{
		#region CommandButtonItem Members

        private UICommand m_uiCommand;

        private string m_tooltipText = "";

        private bool m_softKeys;

        private bool m_dropDownArrowPressed;

        public UICommandBar m_uiCommandBar;

        public Rectangle m_rectangleArrowText = Rectangle.Empty;

        public Rectangle m_rectangleArrow = Rectangle.Empty;

        public bool m_isDoubleClicked;

        /// <summary>
        /// Default means the role is worked out from the command.
        /// </summary>
        internal AccessibleRole m_accessibleRole = AccessibleRole.Default;

        public bool m_groupStart;

        public bool m_visible;

        public bool m_marked;

        public CommandButtonItem()
		{
		}

		public CommandButtonItem(UICommand command, string text) : this(command, text, null)
		{
		}

		public CommandButtonItem(UICommand command, string text, IControlItemHost owner)
		{
			this.m_text = text;
			this.Command = command;
			this.m_owner = owner;
		}

		public UICommand Command
		{
			get
			{
				return m_uiCommand;
			}
			set
			{
				// Reference comparison. Assigning the same command again does nothing, so its link
				// is kept.
				if ((object) m_uiCommand != (object) value)
				{
					if (m_uiCommand != null)
					{
						this.m_uiCommand.ol = null;
					}
					m_uiCommand = value;
					if (m_uiCommand != null)
					{
						this.m_uiCommand.ol = this;
					}
				}
			}
		}

		public override bool MouseDown
		{
            get
            {
                // A bound command holds the mouse-down state. m_mouseDown is read only when there
                // is no command, although the setter writes both.
                if (Command != null)
                {
                    return Command.om;
                }
                return m_mouseDown;
            }
            set
            {
                // Compares through the getter, so a change is measured against the command's value
                // whenever one is bound.
                if (MouseDown != value)
                {
                    m_mouseDown = value;
                    if (Command != null)
                    {
                        Command.om = value;
                    }
                    if (m_owner != null)
                    {
                        m_owner.AccessibleStateChanged(this);
                    }
                }
            }
		}

        public string ToolTipText
        {
            get
            {
                return m_tooltipText;
            }
            set
            {
                m_tooltipText = value;
            }
        }

        public bool SoftKeys
        {
            get
            {
                return m_softKeys;
            }
            set
            {
                m_softKeys = value;
            }
        }

        public bool IsSplitButton
        {
            get
            {
                // A split button needs both the SplitButton style and at least one child command.
                if (Command != null && Command.M() == DropDownButtonStyle.SplitButton && Command.Commands.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public bool DropDownArrowPressed
        {
            get
            {
                return m_dropDownArrowPressed;
            }
            set
            {
                if (m_dropDownArrowPressed != value)
                {
                    m_dropDownArrowPressed = value;
                    if (m_owner != null)
                    {
                        // Grown by 2 px per side, as in IsEnabled.
                        m_owner.Invalidate(Rectangle.Inflate(m_bounds, 2, 2));
                    }
                    else if (this.m_parentControl != null)
                    {
                        this.m_parentControl.Invalidate(Rectangle.Inflate(m_bounds, 2, 2));
                    }
                }
            }
        }

        public bool HasImage
        {
            get
            {
                // An image counts as present for the item's own image, a checked command, or a
                // non-null r on the command.
                if (m_image != null)
                {
                    return true;
                }
                if (this.Command == null)
                {
                    return false;
                }
                if (this.Command.IsChecked)
                {
                    return true;
                }
                if (this.Command.r() != null)
                {
                    return true;
                }
                return false;
            }
        }

        public override AccessibleRole AccessibleRole
        {
            get
            {
                // A role set explicitly always wins.
                if (m_accessibleRole != AccessibleRole.Default)
                {
                    return m_accessibleRole;
                }

                else
                {
                    bool isToolBar = false;
                    // isToolBar is true only for a UICommandBar owner whose type is ToolBar.
                    if (m_owner != null && m_owner is UICommandBar)
                    {
                        isToolBar = ((UICommandBar) m_owner).CommandBarType == CommandBarType.ToolBar;
                    }

                    if (this.Command != null)
                    {
                        switch (Command.CommandType)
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
                                    // On a toolbar, a command with children that is not a split
                                    // button is a MenuItem and everything else is a PushButton.
                                    // Outside toolbars the role is always MenuItem.
                                    if (Command.Commands.Count > 0 && Command.M() != DropDownButtonStyle.SplitButton)
                                    {
                                        return AccessibleRole.MenuItem;
                                    }
                                    return AccessibleRole.PushButton;
                                }
                                else
                                {
                                    return AccessibleRole.MenuItem;
                                }
                        }
                    }
                }

                // Reached only when no command is bound, giving the base PushButton role.
                return base.AccessibleRole;
            }
        }

        #endregion

    }
}
