/*
 * Groups layout items of one command type, with container controls counted as small buttons, and
 * sums the items' heights.
 */
using System.Collections.Generic;

namespace Janus.Windows.Ribbon
{
    internal class MenuItemGroup
    {
        public IList<LayoutItem> items;
        private CommandType buttonType;

        public MenuItemGroup(CommandType commandType)
        {

            // Folding container controls into small buttons lets both kinds share one group.
            if (commandType == CommandType.ContainerControl)
                commandType = CommandType.SmallButton;

            this.buttonType = commandType;
            this.items = new List<LayoutItem>();
        }

        /// <summary>
        /// Gets the type of the button
        /// </summary>
        public CommandType ButtonType
        {
            get { return buttonType; }
        }


        public bool AcceptsType(CommandType type)
        {
            // Normalized the same way as in the constructor, so a container control matches a
            // small-button group; separators fit any group.
            if(type == CommandType.ContainerControl)
            {
                type = CommandType.SmallButton;

            }
            if(type == ButtonType)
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
            items.Add(item);
        }
        public int blz()
        {
            int num = 0;
            // Total height of all items, or 0 for an empty group.
            foreach (LayoutItem item in items)
            {
                num += item.areaBounds.Height;
            }
            return num;
        }
    }
}
