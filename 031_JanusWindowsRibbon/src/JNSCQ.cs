using Janus.Windows.UI.CommandBars;
namespace Janus.Windows.Ribbon
{
    internal class JNSCQ
    {
        private JNSW layoutItem;

        private CommandBase command;

        private RibbonTab tab;

        public JNSCQ(JNSW item)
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

        public JNSW JNSW
        {
            get
            {
                return this.layoutItem;
            }
        }
    }
}
