/*
 * Builds, sizes, lays out, paints and hit-tests the items of one popup menu panel from a
 * CommandCollection, and the panel type decides which item classes are made and how they are
 * arranged. CalculateFullItemWidth must run first: it rebuilds commandItems from the visible
 * commands, adding OptionsItem when menuOwner.pa is set, and derives mj. ComputeLayout then stacks
 * the items vertically, or places them right to left in one row for the Bottom panel. Paint,
 * HitTest and ProcessMnemonic read the item rectangles in me and the list order. The PRIREREL
 * members pass designer requests to the owning PopupMenuWindow and check it for null, since
 * Release clears it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class JNSDF : JNSI, PRIREREL
    {
        /// <summary>
        /// Stays null until CalculateFullItemWidth runs. HitTest checks for null, but
        /// GetTotalHeight, GetLastNonSeparatorItem, ProcessMnemonic, ComputeLayout and Paint do
        /// not.
        /// </summary>
        internal IList<JNSI> commandItems;
        private CommandCollection commands;
        private PopupMenuWindow menuOwner;
        private int smallItemHeight;
        private ControlBoxPanelType panelType;
        private JNSI hotItem;
        private JNSI pressedItem;
        private NewCommandDesignerItem optionsItem;

        public JNSDF(CommandCollection commands, JNSC owner, PopupMenuWindow menuOwner, int smallItemHeight, ControlBoxPanelType panelType)
            : base((CommandBase)null, owner, (JNSI)null)
        {
            this.commands = commands;
            this.menuOwner = menuOwner;
            this.smallItemHeight = smallItemHeight;
            this.panelType = panelType;
        }

        /// <summary>
        /// Clears the owner and command references and empties commandItems. The list object itself
        /// is kept, so later reads see an empty list rather than null.
        /// </summary>
        public void Release()
        {
            mo = null;
            commands = null;
            ms = null;
            menuOwner = null;
            base.a((JNSC)null);

            if (commandItems != null)
                commandItems.Clear();
        }

        /// <summary>
        /// The Bottom panel accepts only small buttons. Every other panel accepts any command type.
        /// </summary>
        bool PRIREREL.CanAddCommand(CommandType commandType)
        {
            if (panelType == ControlBoxPanelType.Bottom && commandType != CommandType.SmallButton)
                return false;
            return true;
        }

        void PRIREREL.AddNewCommand(CommandBase command, bool editItem)
        {
            if (menuOwner != null)
                menuOwner.a(command, commands, editItem);
        }

        /// <summary>
        /// With no owner, the client point comes back unchanged instead of being converted.
        /// </summary>
        Point PRIREREL.PointToScreen(Point clientPoint)
        {
            if (menuOwner != null)
                return menuOwner.PointToScreen(clientPoint);

            return clientPoint;
        }

        System.Windows.Forms.Control PRIREREL.Control
        {
            get { return menuOwner; }
        }

        ImageList PRIREREL.DesingerImageList
        {
            get
            {
                if (menuOwner != null)
                    return menuOwner.a().ew;

                return null;
            }
        }

        /// <summary>
        /// The getter creates the item on first use. The setter disposes the previous item before
        /// storing the new one, and assigning the same instance does nothing.
        /// </summary>
        public NewCommandDesignerItem OptionsItem
        {
            get
            {
                if (optionsItem == null)
                    optionsItem = new NewCommandDesignerItem(base.a(), this, false);

                return optionsItem;
            }
            set
            {
                if (optionsItem != value)
                {
                    if (optionsItem != null)
                        optionsItem.Dispose();
                    optionsItem = value;
                }
            }
        }

        /// <summary>
        /// Invalidates only when the value changes, so setting the same item again causes no
        /// repaint.
        /// </summary>
        internal JNSI HotItem
        {
            get
            {
                return hotItem;
            }
            set
            {
                if (hotItem != value)
                {
                    hotItem = value;
                    Invalidate();
                }
            }
        }

        internal JNSI PressedItem
        {
            get
            {
                return pressedItem;
            }
            set
            {
                if (pressedItem != value)
                {
                    pressedItem = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The command equal to menuOwner.pf gets a JNSN item, which is also stored in
        /// menuOwner.pc. That item is Large only for a ButtonCommand in the Left panel. Other
        /// commands are mapped by CommandType, and buttons fall to the default branch, where the
        /// panel type picks the class.
        /// </summary>
        protected JNSI CreateCommandItem(CommandBase command)
        {
            if (command == menuOwner.pf)
            {
                CommandSizeStyle sizeStyle = CommandSizeStyle.Small;
                if (command is ButtonCommand && panelType == ControlBoxPanelType.Left)
                    sizeStyle = CommandSizeStyle.Large;
                
                menuOwner.pc = new JNSN(command, menuOwner, sizeStyle);
                return menuOwner.pc;
            }
            switch (command.CommandType)
            {
                case CommandType.Gallery:
                    return new JNSBM(command as Gallery, base.a(), -1, menuOwner);
                case CommandType.ContainerControl:
                    // The flag passed is true for every panel except Bottom.
                    return new JNSAL(command as ContainerControlCommand, base.a(), panelType != ControlBoxPanelType.Bottom);
                case CommandType.Separator:
                    JNSAE g_separator = new JNSAE(command, base.a());
                    // Only separators in the Right panel get vd set.
                    if (panelType == ControlBoxPanelType.Right)
                        g_separator.vd = true;
                    return g_separator;
                default:
                    if (panelType == ControlBoxPanelType.Left)
                        return new LargeMenuItem(command as ButtonCommand, base.a());
                    else if (panelType == ControlBoxPanelType.Bottom)
                        return new JNSAA(command as ButtonCommand, base.a(), menuOwner.oc.SmallImageSize);
                    else
                        return new JNSDC(command as ButtonCommand, base.a());
            }
        }

        /// <summary>
        /// JNSN is tested first, because its height comes from nb whatever its CommandType. Types
        /// not listed, and small buttons, use defaultHeight.
        /// </summary>
        protected int GetItemHeight(JNSI item, int defaultHeight)
        {
            if (item is JNSN)
                return ((JNSN)item).nb;

            switch (item.CommandType)
            {
                case CommandType.LargeButton:
                    return ((LargeMenuItem)item).a;
                case CommandType.SmallButton:
                    return defaultHeight;
                case CommandType.Gallery:
                    return ((JNSBM)item).b().Height;
                case CommandType.Separator:
                    // JNSCD separators are fixed at 2 pixels; other separators measure themselves
                    // with the owner's font.
                    if (item is JNSCD)
                        return 2;
                    else
                        return ((JNSAE)item).a(menuOwner.Font);
            }

            return defaultHeight;
        }

        /// <summary>
        /// The Bottom panel is a single row, so its height is one item height. Otherwise heights
        /// are summed: three small buttons at 22 plus a JNSCD separator give 22*3+2 = 68.
        /// </summary>
        public int GetTotalHeight(int itemHeight)
        {
            int totalHeight = 0;

            if (panelType == ControlBoxPanelType.Bottom)
                return itemHeight;

            foreach (JNSI item in commandItems)
            {
                totalHeight += this.GetItemHeight(item, itemHeight);
            }
            return totalHeight;

        }

        /// <summary>
        /// The first item in list order whose rectangle contains the point wins. Returns null when
        /// nothing matches or the list was never built.
        /// </summary>
        internal JNSI HitTest(int x, int y)
        {
            if (commandItems != null)
            {
                foreach (JNSI item in commandItems)
                {
                    if (item.me.Contains(x, y))
                        return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Scans from the end and returns null when the list is empty or holds only separators.
        /// </summary>
        internal JNSI GetLastNonSeparatorItem()
        {
            for (int index = commandItems.Count - 1; index >= 0; index--)
            {
                JNSI item = commandItems[index];
                if (item.CommandType != CommandType.Separator)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Compares charCode with the lowercased mnemonic, so letters must be passed in lowercase
        /// to match. Only enabled, visible ButtonCommands with a mnemonic qualify, and the first
        /// match in list order is used.
        /// </summary>
        public bool ProcessMnemonic(char charCode)
        {
            for (int index = 0; index < commandItems.Count; index++)
            {
                CommandBase command = commandItems[index].a();

                if (command != null && command.HasMnemonic && command.IsEnabled && command.Visible && command is ButtonCommand)
                {
                    char mnemonic = char.ToLower(((ButtonCommand)command).Mnemonic);

                    if (charCode == mnemonic)
                    {
                        menuOwner.FocusItem = commandItems[index];
                        // An item with children opens its submenu. Otherwise menuOwner.u() runs
                        // before the click is invoked.
                        if (menuOwner.FocusItem.HasChildren)
                            menuOwner.ShowChildMenu(menuOwner.FocusItem, true);
                        else
                        {
                            menuOwner.u();
                            command.InvokeOnClick();
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the item list on every call, replacing the items from any earlier call, and
        /// skips hidden commands. Items are measured with menuOwner.Font rather than the font
        /// argument.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
        {
            commandItems = new List<JNSI>();
            JNSI commandItem;
            foreach (CommandBase commandBase in commands)
            {
                if (commandBase.Visible)
                {
                    commandItem = this.CreateCommandItem(commandBase);
                    commandItems.Add(commandItem);
                }
            }

            if (menuOwner.pa)
                commandItems.Add(OptionsItem);

            int _commandsItemsWidth = 0;

            foreach (JNSI item in commandItems)
            {
                item.CalculateFullItemWidth(g, textRenderer, menuOwner.Font);
                // Bottom adds each mj plus a 6-pixel gap (items of 40 and 30 give 46+36 = 82).
                // Other panels keep the largest mj.
                if (panelType == ControlBoxPanelType.Bottom)
                    _commandsItemsWidth += item.mj + 6;
                else if (item.mj > _commandsItemsWidth)
                    _commandsItemsWidth = item.mj;
            }
            this.mj = _commandsItemsWidth;
        }

        public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int panelHeight)
        {
            // The panel's own rectangle covers the whole area it is given.
            me = new Rectangle(left, top, width, panelHeight);

            int top_ = (int)top;

            if (panelType != ControlBoxPanelType.Bottom)
            {   
                for (int i = 0; i < commandItems.Count; i++)
                {
                    JNSI commandItem = commandItems[i];
                    // Each item is placed at the running top with the same height GetTotalHeight
                    // counts, so the two stay consistent.
                    int actualHeight = this.GetItemHeight(commandItem, smallItemHeight);

                    commandItem.ComputeLayout(g, textRenderer, left, top_, width, actualHeight);

                    // A JNSAL item whose rectangle reaches past the panel's top or bottom has
                    // bkl() called on it.
                    if (commandItem is JNSAL)
                    {
                        if (commandItem.me.Top < me.Top || commandItem.me.Bottom > me.Bottom)
                            ((JNSAL)commandItem).bkl();
                    }

                    top_ += actualHeight;
                }

                return;
            }

            // Bottom items go right to left, starting 2 pixels past the right edge, with 6 pixels
            // between them. With me.Right at 200 and mj values of 40 then 30, the first item spans
            // 162 to 202 and the second 126 to 156, so the first item in the list ends up
            // rightmost.
            int right = me.Right + 2;
            for (int i = 0; i < commandItems.Count; i++)
            {
                JNSI commandItem = commandItems[i];
                int actualHeight = this.GetItemHeight(commandItem, smallItemHeight);
                right -= commandItem.mj;

                commandItem.ComputeLayout(g, textRenderer, right, top_, commandItem.mj, actualHeight);
                right -= 6;
            }
        }

        public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
           
            // Only the Right panel fills its background, using colorScheme.cE.
            if (panelType == ControlBoxPanelType.Right)
            {
                using (Brush backBrush = new SolidBrush(colorScheme.cE))
                {
                    g.FillRectangle(backBrush, this.me);
                }
            }

            foreach (JNSI commandItem in commandItems)
            {
                // Items outside the clip area are skipped. Items that overlap it receive the full
                // clipRectangle, not the intersection.
                Rectangle interestRectangle = Rectangle.Intersect(clipRectangle, commandItem.me);

                if (interestRectangle.Width > 0 && interestRectangle.Height > 0)
                {
                    commandItem.Paint(g, textRenderer, colorScheme, font, foreColor, clipRectangle);

                }
            }


        }
    }
}
