using Janus.Windows.UI.CommandBars;
namespace Janus.Windows.Ribbon
{
    internal class JNSCQ
    {
        private LayoutItem layoutItem;

        private CommandBase command;

        private RibbonTab tab;

        public JNSCQ(LayoutItem item)
        {
            this.layoutItem = item;
        }

        public JNSCQ(CommandBase command)
        {
            this.command = command;
        }

        public JNSCQ(RibbonTab tab)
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
