/*
 * Exposes a UICommandBar as a menu bar or toolbar. Its children are its commands, followed by the
 * more-commands command when both that command and its bar item exist. Hit testing converts the
 * screen point to client coordinates, returns the command under it, and otherwise forwards to any
 * expanded bar.
 */
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI
{
    internal class CommandBarAccessibleObject : Control.ControlAccessibleObject
    {
        private UICommandBar commandBar;

        public CommandBarAccessibleObject(UICommandBar commandBar) :
            base(commandBar)
        {
            this.commandBar = commandBar;
        }

        public override string Name
        {
            get
            {
                // Any non-null AccessibleName wins, even an empty one; Text is used only when
                // non-empty, then Name.
                string name = commandBar.AccessibleName;
                if (name != null)
                    return name;

                name = commandBar.Text;
                if (name != null && name.Length > 0)
                    return name;

                return commandBar.Name;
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
                if (commandBar.AccessibleRole != AccessibleRole.Default)
                    return commandBar.AccessibleRole;

                // With no explicit role, only the Menu bar type gives MenuBar; every other type
                // reports ToolBar.
                if (commandBar.CommandBarType == CommandBarType.Menu)
                    return AccessibleRole.MenuBar;

                return AccessibleRole.ToolBar;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                return AccessibleStates.Focusable;
            }
        }

        public override int GetChildCount()
        {
            int count = commandBar.Commands.Count;

            if (commandBar.GetMoreCommandsCommand() != null && commandBar.MoreCommandsItem != null)
                count++;

            return count;
        }

        public override AccessibleObject GetChild(int index)
        {
            if (index >= 0 && index < commandBar.Commands.Count)
                return commandBar.Commands[index].GetAccessibleObject();

            // Indexes past the commands are shifted, so with 5 commands index 5 maps to 0, the
            // more-commands entry.
            index -= commandBar.Commands.Count;

            if ((commandBar.GetMoreCommandsCommand() != null && commandBar.MoreCommandsItem != null))
            {
                if (index == 0)
                    return commandBar.GetMoreCommandsCommand().GetAccessibleObject();
                index--;
            }

            return null;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            if (commandBar != null)
            {
                // HitTest receives screen coordinates, while GetItemAt works in client
                // coordinates.
                System.Drawing.Point targetPoint = commandBar.PointToClient(new System.Drawing.Point(x, y));

                CommandBarItem itm = commandBar.GetItemAt(targetPoint.X, targetPoint.Y);

                // A hit item is reported through its command's accessible object.
                if (itm != null)
                    return itm.GetCommand().GetAccessibleObject();

                if (commandBar.GetExpandedCommandBar() != null)
                    return commandBar.GetExpandedCommandBar().AccessibilityObject.HitTest(x, y);
               
            }
            // With no item and no expanded bar, the base hit test decides.
            return base.HitTest(x, y);
        }
    }
}
