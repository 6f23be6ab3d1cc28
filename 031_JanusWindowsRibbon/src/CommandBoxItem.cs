using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
#if DEBUG
#endif
using Janus.Windows.Ribbon.Design;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Ribbon
{
    /// <exclude/>
    internal class CommandBoxItem : ContainerItem, ILayoutNavigator
    {
        private IList<ItemSubGroup> mColumns;

		#region Constructors

        public CommandBoxItem(CommandBox command, Janus.Windows.Ribbon.ICommandHost owner, LayoutItem layoutItemOwner)
            : base(command, owner, layoutItemOwner)
        {
            
        }

		#endregion

        #region Property

        new public CommandBox Command
        {
            get { return base.Command as CommandBox; }            
        }

        public override AccessibleRole AccessibleRole
        {
            get
            {
                if (Command != null && Command.AccessibleRole != AccessibleRole.Default)
                    return Command.AccessibleRole;
                return AccessibleRole.Grouping;
            }
        }

        public override bool Focusable
        {
            get
            {
                return false;
            }
        }

        public override CommandType CommandType
        {
            get
            {
                return CommandType.Box;
            }
        }
        
        #endregion

        #region Method

        public int GetMinSmallHeight(int height)
        {
            if (Command.BoxStyle == BoxStyle.Horizontal)
            {
                int h = Owner.SmallItemHeight;
                foreach (LayoutItem item in this.CommandLayoutItems)
                {
                    int max = GetAdjustedHeight(item, height);
                    if (max > h)
                        h = max;
                }
                return h;
            }
            return height;
        }
		internal override DesignerDropInfo GetDropInfo(Point pt, CommandBase command)
        {
            if (CommandLayoutItems.Count == 0)
            {
                DesignerDropInfo tgl = new DesignerDropInfo();
                tgl.Bounds = areaBounds;
                tgl.Index = 0;
                return tgl;
            }
            bool ctrlPressed = Control.ModifierKeys == Keys.Control;
            foreach (ItemSubGroup col in mColumns)
            {
                Rectangle colRect = col.GetBounds();
                if (Command.BoxStyle == BoxStyle.Vertical)
                {
                    if (colRect.X > pt.X || colRect.Right < pt.X)
                        continue;
                    if (!ctrlPressed && col.items.Count == 1 && col.items[0].Command == command)
                        return null;
                    if (pt.Y < colRect.Y)
                    {
                        DesignerDropInfo tgl = new DesignerDropInfo();
                        LayoutItem firstItem = col.items[0];
                        tgl.Bounds = new Rectangle(colRect.X, firstItem.areaBounds.Y, colRect.Width, firstItem.areaBounds.Height);
                        tgl.Index = CommandLayoutItems.IndexOf(firstItem);
                        return tgl;
                    }
                    else
                    {
                        LayoutItem lastItem = col.items[col.items.Count - 1];
                        DesignerDropInfo tgl = new DesignerDropInfo();
                        tgl.Bounds = new Rectangle(colRect.X, lastItem.areaBounds.Y + lastItem.areaBounds.Height, colRect.Width, lastItem.areaBounds.Height);
                        tgl.Index = CommandLayoutItems.IndexOf(lastItem);
                        if (ctrlPressed || !col.Contains(command))
                            tgl.Index++;
                        return tgl;
                    }
                }
                else
                {
                    if (colRect.Y > pt.Y || colRect.Bottom < pt.Y)
                        continue;
                    if (!ctrlPressed && col.items.Count == 1 && col.items[0].Command == command)
                            return null;
                    if (pt.X < colRect.X)
                    {
                        DesignerDropInfo tgl = new DesignerDropInfo();
                        LayoutItem firstItem = col.items[0];
                        tgl.Bounds = new Rectangle(firstItem.areaBounds.X, colRect.Y, firstItem.areaBounds.Width, colRect.Height);
                        tgl.Index = CommandLayoutItems.IndexOf(firstItem);
                        return tgl;
                    }
                    else
                    {
                        LayoutItem lastItem = col.GetItems()[col.items.Count - 1];
                        DesignerDropInfo tgl = new DesignerDropInfo();
                        tgl.Bounds = new Rectangle(lastItem.areaBounds.X + lastItem.areaBounds.Width - 10, colRect.Y,
                            lastItem.areaBounds.Width, colRect.Height);
                        tgl.Index = CommandLayoutItems.IndexOf(lastItem);
                        if (ctrlPressed || !col.Contains(command))
                            tgl.Index++;
                        return tgl;
                    }
                }
            }
            return null;
        }

        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            CommandLayoutItems = new List<LayoutItem>();
             
            int maxWidth = 0;
            int height = Ribbon.SmallItemHeight * Ribbon.MaxItemRows + 0;
            
            int curHeight = 0;
            int totalWidth = 0;
            int curRow = 0;
            int space = this.Command.ItemsSpace;
            mColumns = new List<ItemSubGroup>();
            ItemSubGroup curColumn = null;
            if (Command.BoxStyle == BoxStyle.Vertical)
            {
                foreach (CommandBase command in this.Command.Commands)
                {
                    if (command.Visible)
                    {
                        // Prepare layout item.
                        LayoutItem item = CreateLayoutItem(command);
                        item.CalculateFullItemWidth(g, textRenderer, font);

                        int itemHeight = GetAdjustedHeight(item, height);
                        if (curHeight + itemHeight > height)
                        {
                            curRow = 0;
                            totalWidth += maxWidth + space;
                            curHeight = itemHeight;
                            maxWidth = item.Width;
                        }
                        else if (item.Width > maxWidth)
                        {
                            maxWidth = item.Width;
                            curHeight += itemHeight;
                        }
                        else
                        {
                            curHeight += itemHeight;
                        }
                        
                        CommandType columnType = item.CommandType;
                        if (columnType == CommandType.ButtonGroup || columnType == CommandType.ContainerControl)
                            columnType = CommandType.SmallButton;
                        if (curColumn == null || columnType != curColumn.commandsType)
                        {
                            curRow = 0;
                            curColumn = new ItemSubGroup(Ribbon, columnType);
                            mColumns.Add(curColumn);
                        }
                        item.rowIndex = curRow;
                        item.groupIndex = mColumns.Count - 1;
                        curColumn.items.Add(item);
                        CommandLayoutItems.Add(item);
                        curRow++;
                        if (curRow >= Ribbon.MaxItemRows)
                            curRow = 0;
                    }
                }
                if (maxWidth > 0)
                    totalWidth += maxWidth;
            }
            else
            {
                foreach (CommandBase command in this.Command.Commands)
                {
                    if (command.Visible)
                    {
                        // Prepare layout item.
                        LayoutItem item = CreateLayoutItem(command);
                        item.CalculateFullItemWidth(g, textRenderer, font);
                        item.rowIndex = 0;
                        item.groupIndex = 0;
                        if (curColumn == null)
                        {
                            CommandType commandType = item.CommandType;
                            if (commandType == CommandType.ButtonGroup || commandType == CommandType.ContainerControl)
                                commandType = CommandType.SmallButton;
                            curColumn = new ItemSubGroup(Ribbon, commandType);
                            mColumns.Add(curColumn);
                        }
                        curColumn.items.Add(item);
                        CommandLayoutItems.Add(item);
                        totalWidth += item.Width;
                    }
                }
                totalWidth += Math.Max(CommandLayoutItems.Count - 1, 0) * space;
            }

            if (totalWidth == 0 && Ribbon.IsInDesignMode)
            {
                totalWidth = height;
            }
            Width = totalWidth;
            
            base.AssignItemWidth(Width);
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int height)
        {
            areaBounds = new Rectangle(left, top, width, height);
            int x = areaBounds.Left;
            int y = areaBounds.Top;
            int maxWidth = 0;

            int realHeight = Ribbon.SmallItemHeight * Ribbon.MaxItemRows + 0;
            int space = this.Command.ItemsSpace;

            if (Command.BoxStyle == BoxStyle.Vertical)
            {
                foreach (LayoutItem item in CommandLayoutItems)
                {
                    int itemMinHeight = GetAdjustedHeight(item, Ribbon.SmallItemHeight * Ribbon.MaxItemRows);
                    if (y + itemMinHeight > areaBounds.Top + realHeight + 2)
                    {
                        y = areaBounds.Top;
                        x += maxWidth;
                        maxWidth = 0;
                    }
                    item.ComputeFrom = ComputeFrom;
                    item.ComputeLayout(g, textRenderer, x, y, item.Width, itemMinHeight);
                    y += itemMinHeight + space;
                    if (item.areaBounds.Width > maxWidth)
                        maxWidth = item.areaBounds.Width;
                }
            }
            else
            {
                foreach (LayoutItem item in CommandLayoutItems)
                {
                    int itemHeight = GetAdjustedHeight(item, Ribbon.SmallItemHeight * Ribbon.MaxItemRows);
                    item.ComputeFrom = ComputeFrom;
                    item.ComputeLayout(g, textRenderer, x, y, item.Width, itemHeight);
                    x += item.areaBounds.Width + space;
                }
            }
            if (Command.CenterItems && Command.BoxStyle == BoxStyle.Vertical)
            {
                CenterColumns();
            }
        }

        private void CenterColumns()
        {
            int total = this.areaBounds.Height;
            foreach (ItemSubGroup column in mColumns)
            {
                column.ComputeLayout(total, Command.ItemsSpace);
            }
        }

        public bool AllowAutoSizeItems()
        {
            if (((CommandBox)Command).AllowAutoSizeItems)
            {
                foreach (ItemSubGroup column in mColumns)
                {
                    if (column.ResizeToNextSize(true))
                        return true;
                }
            }
            return false;
        }

        public void AutoSizeItems(Graphics g, RibbonTextRenderer textRenderer, bool reduceHeight, Font font)
        {
            if (((CommandBox)Command).AllowAutoSizeItems)
            {
                for (int i = mColumns.Count - 1; i >= 0; i--)
                {
                    ItemSubGroup column = mColumns[i];
                    if (column.ResizeToNextSize(true))
                    {
                        column.PerformNextResize();
                        return;
                    }
                }
            }
        }

        public override void MoveY(int y)
        {
            base.MoveY(y);
            foreach (LayoutItem item in CommandLayoutItems)
            {
                item.MoveY(y);
            }
        }

        public bool SelectItem(int column, int row, bool goDown)
        {
            if (column < mColumns.Count && column >= 0)
            {
                ItemSubGroup col = mColumns[column];
                int maxRowIndex = Ribbon.MaxItemRows - 1;
                if (col.items.Count - 2 > maxRowIndex && col.items.Count % 3 != 0)
                    maxRowIndex = col.items.Count % 3;
            
                if (row > maxRowIndex)
                    row = maxRowIndex;
                if (row > col.items.Count - 1)
                    row = col.items.Count - 1;
                if (col.commandsType == CommandType.LargeButton)
                    row = 0;
                LayoutItem itemToGo;
                if (goDown)
                {
                    itemToGo = col.items[row];
                }
                else
                {
                    int rest = col.items.Count % 3;
                    if (row > 0 && rest > 0 && Ribbon.MaxItemRows > rest)
                        row--;
                    itemToGo = col.items[col.items.Count - row - 1];
                }

                if (itemToGo.Command is SeparatorCommand)
                {
                    return goDown ? SelectItem(column + 1, row, goDown) : SelectItem(column - 1, row, goDown);
                }
                if (itemToGo.LayoutItemOwner is ILayoutNavigator && itemToGo.LayoutItemOwner != this)
                {
                    return goDown ? ((ILayoutNavigator)itemToGo.LayoutItemOwner).MoveRight(null) : ((ILayoutNavigator)itemToGo.LayoutItemOwner).MoveLeft(null);
                }

                if (itemToGo is ILayoutNavigator)
                {
                    return goDown ? ((ILayoutNavigator)itemToGo).SelectFirstItem() : ((ILayoutNavigator)itemToGo).SelectLastItem();
                }
                else
                {
                    ((ICommandHost)Ribbon).ActiveInputItem = itemToGo;
                    return true;
                }
            }
            return false;
        }

        bool ILayoutNavigator.MoveNext(LayoutItem selectedItem)
        {
            if (selectedItem == null)
            {
                if (((ILayoutNavigator)this).SelectFirstItem())
                    return true;
                return false;
            }
            ItemSubGroup colDone = mColumns[selectedItem.groupIndex];
            if (colDone.SelectNextDown(selectedItem))
                return true;

            int row = 0;
            int column = selectedItem.groupIndex + 1;
            return SelectItem(column, row, true);
        }

        bool ILayoutNavigator.MovePrevious(LayoutItem selectedItem)
        {
            if (selectedItem == null)
            {
                if (((ILayoutNavigator)this).SelectLastItem())
                    return true;
                return false;
            }

            ItemSubGroup colDone = mColumns[selectedItem.groupIndex];
            if (colDone.SelectPreviousDown(selectedItem))
                return true;
            
            int row = 0;
            int column = selectedItem.groupIndex - 1;
            return SelectItem(column, row, false);
        }

        bool ILayoutNavigator.MoveRight(LayoutItem selectedItem)
        {
            if (selectedItem == null)
            {
                return ((ILayoutNavigator)this).SelectFirstItem();
            }

            ItemSubGroup colDone = mColumns[selectedItem.groupIndex];
            if (colDone.SelectNextRight(selectedItem))
                return true;

            int row = selectedItem.rowIndex;
            int column = selectedItem.groupIndex + 1;

            if (selectedItem.CommandType == CommandType.LargeButton)
                row = Ribbon.MaxItemRows / 2;

            if (SelectItem(column, row, true))
                return true;
            return LayoutItemOwner is ILayoutNavigator && ((ILayoutNavigator)LayoutItemOwner).MoveRight(this);
        }

        bool ILayoutNavigator.MoveLeft(LayoutItem selectedItem)
        {
            if (selectedItem == null)
            {
                return ((ILayoutNavigator)this).SelectLastItem();
            }

            ItemSubGroup colDone = mColumns[selectedItem.groupIndex];
            if (colDone.SelectNextLeft(selectedItem))
                return true;

            int row = selectedItem.rowIndex;
            int column = selectedItem.groupIndex - 1;

            if (selectedItem.CommandType == CommandType.LargeButton)
                row = Ribbon.MaxItemRows / 2;

            if (SelectItem(column, row, false))
                return true;
            return LayoutItemOwner is ILayoutNavigator && ((ILayoutNavigator)LayoutItemOwner).MoveLeft(this);
        }

        bool ILayoutNavigator.MoveDown(LayoutItem selectedItem)
        {
            if (Command.BoxStyle == BoxStyle.Vertical)
            {
                int colNum = -1;
                if (selectedItem == null)
                {
                    colNum = 0;
                }
                else
                {
                    if (selectedItem.LayoutItemOwner != this)
                    {
                        if (selectedItem.LayoutItemOwner is ILayoutNavigator)
                            return ((ILayoutNavigator)selectedItem.LayoutItemOwner).MoveDown(selectedItem);
                        selectedItem = selectedItem.LayoutItemOwner;
                        while (selectedItem != null)
                        {
                            if (selectedItem.LayoutItemOwner == this)
                                break;
                            selectedItem = selectedItem.LayoutItemOwner;
                        }
                    }

                    if (selectedItem == null)
                        return false;

                    colNum = selectedItem.groupIndex;
                }
                ItemSubGroup colDone = null;
                if (colNum >= 0)
                    colDone = mColumns[colNum];
                if (colDone != null)
                    return colDone.SelectNextDown(selectedItem);
            }
            return false;
        }

        bool ILayoutNavigator.MoveUp(LayoutItem selectedItem)
        {
            if (Command.BoxStyle == BoxStyle.Vertical)
            {
                int colNum = -1;
                if (selectedItem == null)
                {
                    colNum = 0;
                }
                else
                {
                    if (selectedItem.LayoutItemOwner != this)
                    {
                        if (selectedItem.LayoutItemOwner is ILayoutNavigator)
                            return ((ILayoutNavigator)selectedItem.LayoutItemOwner).MoveUp(selectedItem);
                        selectedItem = selectedItem.LayoutItemOwner;
                        while (selectedItem != null)
                        {
                            if (selectedItem.LayoutItemOwner == this)
                                break;
                            selectedItem = selectedItem.LayoutItemOwner;
                        }
                    }
                    if (selectedItem == null)
                        return false;
                    colNum = selectedItem.groupIndex;
                }
                ItemSubGroup colDone = null;
                if (colNum >= 0)
                    colDone = mColumns[colNum];
                if (colDone != null)
                    return colDone.SelectPreviousDown(selectedItem);
            }
            return false;
        }
        
        bool ILayoutNavigator.SelectLastItem()
        {
            for (int i = CommandLayoutItems.Count - 1; i >= 0; i--)
            {
                LayoutItem item = CommandLayoutItems[i];
                if (!(item.Command is SeparatorCommand))
                {
                    if (item is ILayoutNavigator)
                    {
                        if (((ILayoutNavigator)item).SelectLastItem())
                            return true;
                    }
                    else
                    {
                        ((ICommandHost)Ribbon).ActiveInputItem = item;
                        return true;
                    }
                }
            }
            return false;
        }

        bool ILayoutNavigator.SelectFirstItem()
        {
            foreach (LayoutItem item in CommandLayoutItems)
            {
                if (!(item.Command is SeparatorCommand))
                {
                    if (item is ILayoutNavigator)
                    {
                        if (((ILayoutNavigator)item).SelectFirstItem())
                            return true;
                    }
                    else
                    {
                        ((ICommandHost)Ribbon).ActiveInputItem = item;
                        return true;
                    }
                }
            }
            return false;
        }

        void ILayoutNavigator.AddKeyTips(Graphics g, RibbonTextRenderer textRenderer, Font font, IList<KeyTipItem> keyTips, bool showToolTip)
        {
            bool useGDI = Ribbon.UseCompatibleTextRendering;
            foreach (LayoutItem item in CommandLayoutItems)
            {
                if (item is ILayoutNavigator)
                {
                    ((ILayoutNavigator)item).AddKeyTips(g, textRenderer, font, keyTips, showToolTip);
                }
                else if (item.Command is IKeyTipProvider)
                {
                    IKeyTipProvider cmd = (IKeyTipProvider)item.Command;
                    if (cmd.HasKeyTip)
                    {
                        KeyTipWindow toolTip = new KeyTipWindow(font, useGDI, cmd.KeyTip, this.Ribbon.VisualStyle, this.Ribbon.ColorScheme);
                        toolTip.CenterText = true;
                        toolTip.Persistent = true;
                        toolTip.IsEnabled = item.Command.IsEnabled;
                        if (showToolTip)
                            toolTip.Show(this.Ribbon, this.Ribbon.PointToScreen(item.GetKeyTipLocation(g, textRenderer, font, cmd.KeyTip)));

                        KeyTipItem keyTip = new KeyTipItem(cmd.KeyTip, item.Command, item, toolTip, toolTip.IsEnabled);

                        keyTips.Add(keyTip);
                    }
                }
            }
        }

        CommandBase ILayoutNavigator.GetCommandAt(int x, int y)
        {
            if (areaBounds.Contains(x, y))
            {
                foreach (LayoutItem item in CommandLayoutItems)
                {
                    if (item.areaBounds.Contains(x, y))
                    {
                        if (item is ILayoutNavigator)
                            return ((ILayoutNavigator)item).GetCommandAt(x, y);
                        else
                            return item.Command;
                    }
                }
                return this.Command;
            }
            return null;
        }
        LayoutItem ILayoutNavigator.GetCommandLayoutItem(CommandBase command)
        {
            foreach (LayoutItem item in CommandLayoutItems)
            {
                if (item.Command == command)
                    return item;
                if (item is ILayoutNavigator)
                {
                    LayoutItem foundItem = ((ILayoutNavigator)item).GetCommandLayoutItem(command);
                    if (foundItem != null)
                        return foundItem;
                }
            }
            return null;
        }
        
        void ILayoutNavigator.RemoveControls()
        {
            if (Owner != null && Owner.ParentControl != null)
            {
                foreach (LayoutItem item in CommandLayoutItems)
                {
                    if (item is ContainerControlItem)
                    {
                        Control ctrl = ((ContainerControlItem)item).Control;
                        if (Owner.ParentControl.Controls.Contains(ctrl))
                            Owner.ParentControl.Controls.Remove(ctrl);
                    }
                    else if (item is ILayoutNavigator)
                    {
                        ((ILayoutNavigator)item).RemoveControls();
                    }
                }
            }
        }
        
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            if (Ribbon.IsInDesignMode)
            {
                Pen pen = new Pen(Color.Black);
                pen.DashStyle = DashStyle.Dot;
                RibbonUtilities.DrawRectangleCorner(g, pen, areaBounds);                
                pen.Dispose();
            }
            foreach (LayoutItem item in CommandLayoutItems)
            {
                Rectangle intersect = Rectangle.Intersect(clipRectangle, item.areaBounds);
                if (intersect.Width > 0 && intersect.Height > 0)
                    item.Paint(g, textRenderer, colorScheme, font, foreColor, clipRectangle);
            }
        }

        #endregion
    }
}
