/*
 * Carries what is being dragged in the ribbon designer: a layout item, a command or a tab. Each
 * constructor sets one of them and leaves the others null. Only the command and the layout item
 * can be read back through properties.
 */
using Janus.Windows.UI.CommandBars;
namespace Janus.Windows.Ribbon
{
    internal class DesignerDragData
    {
        private LayoutItem layoutItem;

        private CommandBase command;

        private RibbonTab tab;

        public DesignerDragData(LayoutItem item)
        {
            this.layoutItem = item;
        }

        public DesignerDragData(CommandBase command)
        {
            this.command = command;
        }

        public DesignerDragData(RibbonTab tab)
        {
            this.tab = tab;
        }

        public CommandBase Command
        {
            get
            {
                return this.command;
            }
        }

        public LayoutItem LayoutItem
        {
            get
            {
                return this.layoutItem;
            }
        }
    }
}
