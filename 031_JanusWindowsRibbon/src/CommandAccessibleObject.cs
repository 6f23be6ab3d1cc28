/*
 * The accessible object of a command: its role, name and description as the command sets them,
 * its state (unavailable, invisible), its bounds on the ribbon or the status bar that shows it, and
 * a click as its default action.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class CommandAccessibleObject : AccessibleObject
    {
        private readonly CommandBase command;

        public CommandAccessibleObject(CommandBase command)
        {
            this.command = command;
        }

        public override string Name
        {
            get { return this.command.AccessibleName ?? this.command.Name; }
            set { this.command.AccessibleName = value; }
        }

        public override string Description
        {
            get { return this.command.AccessibleDescription; }
        }

        public override AccessibleRole Role
        {
            get { return this.command.Role; }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates state = AccessibleStates.None;
                if (!this.command.IsEnabled)
                {
                    state |= AccessibleStates.Unavailable;
                }
                if (!this.command.Visible)
                {
                    state |= AccessibleStates.Invisible;
                }
                return state;
            }
        }

        private Control Host
        {
            get
            {
                if (this.command.Ribbon != null)
                {
                    return this.command.Ribbon;
                }
                return this.command.RibbonStatusStrip;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                Control host = this.Host;
                Rectangle bounds = this.command.Bounds;
                return host != null && host.IsHandleCreated && !bounds.IsEmpty ? host.RectangleToScreen(bounds) : Rectangle.Empty;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                Control host = this.Host;
                return host != null ? host.AccessibilityObject : null;
            }
        }

        public override void DoDefaultAction()
        {
            this.command.InvokeOnClick();
        }
    }
}
