using System.Collections.Generic;

namespace Janus.Windows.Ribbon
{
    internal class MenuItemGroup
    {
        public IList<LayoutItem> ahy;
        private CommandType buttonType;

        public MenuItemGroup(CommandType commandType)
        {

            if (commandType == CommandType.ContainerControl)
                commandType = CommandType.SmallButton;

            this.buttonType = commandType;
            this.ahy = new List<LayoutItem>();
        }

        /// <summary>
        /// Gets the type of the button
        /// </summary>
        public CommandType lw
        {
            get { return buttonType; }
        }


        public bool a(CommandType type)
        {
            if(type == CommandType.ContainerControl)
            {
                type = CommandType.SmallButton;

            }
            if(type == lw)
            {
                return true;
            }
            else if(type == CommandType.Separator)
            {
                return true;
            }
            return false;
        }

        public void a(LayoutItem item)
        {
            ahy.Add(item);
        }
        public int blz()
        {
            int num = 0;
            foreach (LayoutItem item in ahy)
            {
                num += item.areaBounds.Height;
            }
            return num;
        }
    }
}
