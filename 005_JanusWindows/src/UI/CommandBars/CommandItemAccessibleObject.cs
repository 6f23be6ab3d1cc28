/*
 * Wraps a CommandItem in the accessible object of its owning control, so that accessibility
 * clients read the item's role, state and name. Role comes from the item, while State and Name
 * also consult the item's UICommand.
 */
namespace Janus.Windows.UI.CommandBars
{
    using Janus.Windows.UI;
    using Janus.Windows.UI.Internal;
    using System;
    using System.Windows.Forms;

    internal class CommandItemAccessibleObject : Control.ControlAccessibleObject
    {
        private CommandItem item;

        /// <summary>
        /// The owning control goes to the base accessible object, which handles anything not
        /// overridden here.
        /// </summary>
        internal CommandItemAccessibleObject(CommandItem item, Control controlOwner) : base(controlOwner)
        {
            this.item = null;
            this.item = item;
        }

        /// <summary>
        /// Returns the item's command, which may be null; State and Name check for that.
        /// </summary>
        internal UICommand Command
        {
            get
            {
                return this.item.Command;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                // With no item, the base control's role is reported.
                if (this.item != null)
                {
                    return this.item.AccessibleRole;
                }
                return base.Role;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                // Only menu items for which c() is true report focus; every other item reports
                // Default.
                if ((this.item.AccessibleRole == AccessibleRole.MenuItem) && this.item.c())
                {
                    // This cast assumes such an item is always a ControlItem; any other type throws
                    // here.
                    if (!((ControlItem) this.item).b())
                    {
                        // When b() is false, the item is reported as unavailable but still
                        // focused.
                        return AccessibleStates.Unavailable | AccessibleStates.Focused;
                    }
                    // Checked is added only when a command exists and is checked.
                    if ((this.Command != null) && this.item.Command.IsChecked)
                    {
                        return AccessibleStates.Focused | AccessibleStates.Checked;
                    }
                    return AccessibleStates.Focused;
                }
                return AccessibleStates.Default;
            }
        }

        public override string Name
        {
            get
            {
                if (this.Command != null)
                {
                    // Tooltip items use the command's tooltip text; otherwise every occurrence of
                    // one b.a string in bok is replaced with another.
                    string str = (this.item.AccessibleRole == AccessibleRole.ToolTip) ? this.Command.ToolTipText : this.item.bok.Replace(b.a("ᒏ"), b.a(""));
                    return str;
                }
                // Without a command, no name is taken from the item, even if it has text.
                return b.a("");
            }
        }
    }
}
