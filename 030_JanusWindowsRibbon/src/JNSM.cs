/*
 * Turns the visible commands of a CommandBox into child layout items and lays them out.
 * CalculateFullItemWidth must run first: it rebuilds ToParam, the flat child list, and columns,
 * the JNSBG groups, and stamps each item's e and ee values. ComputeLayout then places those same
 * items, and the drop, navigation, auto-size and centering code all read columns and the e/ee
 * values. Arrow-key, key-tip, hit-test and control-removal calls walk ToParam and recurse into any
 * child that also implements JNSL, so nested boxes and groups behave as one tree. Painting and
 * drop positions use the bounds stored in each item's ZStructure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Janus.Windows.Ribbon.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Gets its layout-item behaviour from JNSK and the keyboard, key-tip and hit-test contract
    /// from JNSL, which lets a parent JNSL hand navigation straight to this box.
    /// </summary>
    internal class JNSM : JNSK, JNSL
    {
        /// <summary>
        /// Holds one entry per run of items sharing a column type in horizontal style, or a single
        /// entry otherwise; it is null until CalculateFullItemWidth has run.
        /// </summary>
        IList<JNSBG> columns;

        public JNSM(CommandBox command, JNSC owner, JNSI layoutItemOwner)
            : base(command, owner, layoutItemOwner)
        {
        }

        /// <summary>
        /// Hides the base property with an "as" cast, so it yields null when the base command is
        /// not a CommandBox.
        /// </summary>
        new public CommandBox Command
        {
            get
            {
                return base.Command as CommandBox;
            }
        }
        
        
        /// <summary>
        /// The box itself never takes focus; arrow keys land on its children through
        /// Command.ActiveInputItem instead.
        /// </summary>
        public override bool Focusable
        {
            get { return false; }
        }


        public override CommandType CommandType
        {
            get { return CommandType.Box; }
        }

        /// <summary>
        /// Calculate the with of the group to ensure enough space for all items.
        /// </summary>
        public int CalculateVisibleItemWidth(int width)
        {
            // In horizontal style the result is the largest ComputeWidth over the children, and it
            // is never below SmallItemHeight. For example, with SmallItemHeight 22 and children
            // computing 40 and 60, it returns 60; any other style returns width unchanged.
            if (this.Command.BoxStyle == BoxStyle.Horizontal)
            {
                int maxColWidth = this.RibbonGroupLayout.SmallItemHeight;

                foreach (JNSI item in this.ToParam)
                {
                    int itemWidth = this.ComputeWidth(item, width);
                    
                    if (itemWidth > maxColWidth) maxColWidth = itemWidth;
                }

                return maxColWidth;
            }
            else
            {
                return width;
            }
        }

        internal override JNSBA GetDropInfo(Point pt, CommandBase command)
        {
            // An empty box offers its whole bounds as the drop marker, with insert index 0.
            if (this.ToParam.Count == 0)
            {
                JNSBA result = new JNSBA();
                result.afg = this.ZStructure;
                result.a = 0;
                return result;
            }

            // Holding Ctrl means "insert in the same row": it blocks both the null return for a
            // lone dragged item and the index increment below.
            bool InsertAtSameRow = Control.ModifierKeys == Keys.Control;

            foreach (JNSBG col in this.columns)
            {
                Rectangle colRectangle = col.a();

                if (this.Command.BoxStyle == BoxStyle.Horizontal)
                {
                    // In horizontal style the target column is the one whose x range contains the
                    // point; the y position only decides before-first versus after-last.
                    if (colRectangle.X <= pt.X && colRectangle.Right >= pt.X)
                    {
                        // Dropping a command onto a column that holds only that same command would
                        // change nothing, so no drop position is reported.
                        if (!InsertAtSameRow && col.ToParam.Count == 1 && col.ToParam[0].a() == command)
                            return null;

                        // A point above the column's top inserts before the column's first item,
                        // and the marker covers that item's row.
                        if (pt.Y < colRectangle.Y)
                        {
                            JNSBA result = new JNSBA();

                            JNSI item = col.ToParam[0];
                            result.afg = new Rectangle(colRectangle.X, item.ZStructure.Y, colRectangle.Width, item.ZStructure.Height);
                            result.a = this.ToParam.IndexOf(item);

                            return result;
                        }

                        // Otherwise the marker sits just below the last item of the column, with
                        // the same height as that item.
                        JNSI lastColItem = col.ToParam[col.ToParam.Count - 1];
                        JNSBA inf = new JNSBA();
                        inf.afg = new Rectangle(colRectangle.X, lastColItem.ZStructure.Y + lastColItem.ZStructure.Height, colRectangle.Width, lastColItem.ZStructure.Height);
                        inf.a = this.ToParam.IndexOf(lastColItem);

                        // The index is pushed past the last item, so the drop goes after it,
                        // unless Ctrl is held or col.a(command) returns true. For example, a last
                        // item at list index 4 gives an insert index of 5.
                        if (!InsertAtSameRow && !col.a(command))
                        {
                            inf.a++;
                          
                        }

                        return inf;
                    }
                }
                else
                {
                    // In other styles the items form one row, so the column is matched by its y
                    // range and the x position decides before-first versus after-last.
                    if (colRectangle.Y <= pt.Y && colRectangle.Bottom >= pt.Y)
                    {
                        if (!InsertAtSameRow && col.ToParam.Count == 1 && col.ToParam[0].a() == command)
                            return null;

                        if (pt.X < colRectangle.X)
                        {
                            JNSBA result = new JNSBA();

                            JNSI firstItem = col.ToParam[0];
                            result.afg = new Rectangle(firstItem.ZStructure.X, colRectangle.Y,
                                firstItem.ZStructure.Width, colRectangle.Height);
                            result.a = this.ToParam.IndexOf(firstItem);

                            return result;
                        }



                        JNSI lastItem = col.ToParam[col.ToParam.Count - 1];
                        JNSBA inf = new JNSBA();
                        // The after-last marker starts 10 pixels inside the last item's right
                        // edge.
                        inf.afg = new Rectangle(lastItem.ZStructure.X + lastItem.ZStructure.Width - 10, colRectangle.Y,
                            lastItem.ZStructure.Width, colRectangle.Height);
                        inf.a = this.ToParam.IndexOf(lastItem);

                        if (!InsertAtSameRow && !col.a(command))
                        {
                            inf.a++;
                          
                        }

                        return inf;
                    }
                }
            }
            return null;
        }




        #region Layout computing

        public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
        {
            // Both lists are rebuilt from scratch on every pass, so items of hidden or removed
            // commands never survive.
            this.ToParam = new List<JNSI>();

            JNSI item;

            int colWidth = 0;
            // Sets the height budget of a column. For example, SmallItemHeight 22 with MaxItemRows
            // 3 gives 66.
            int maxColHeight = this.RibbonGroupLayout.SmallItemHeight * this.RibbonGroupLayout.MaxItemRows;
            int maxColWidth = 0;

            int totalWidth = 0;
            int currRow = 0;

            int itemSpace = this.Command.ItemsSpace;

            this.columns = new List<JNSBG>();
            JNSBG currCol = null;

            if (Command.BoxStyle == BoxStyle.Horizontal)
            {

                foreach (CommandBase cmd in this.Command.Commands)
                {
                    if (cmd.Visible == false)
                        continue;

                    item = GetLayoutItem(cmd);

                    item.CalculateFullItemWidth(g, textRenderer, font);

                    // The value from ComputeWidth is summed in colWidth as the extent already used
                    // in the current visual column and checked against the height budget.
                    int itemWidth = this.ComputeWidth(item, maxColHeight);
                    
                    // Wraps to a new visual column when the next item would exceed the budget.
                    // With a budget of 66 and items of 22, the third item reaches exactly 66 and
                    // stays; the fourth would make 88 and wraps. The finished column adds its
                    // widest FullItemWidth plus ItemsSpace to totalWidth.
                    if (colWidth + itemWidth > maxColHeight)
                    {
                        currRow = 0;
                        totalWidth += maxColWidth + itemSpace;
                        colWidth = itemWidth;
                        maxColWidth = item.FullItemWidth;
                    }
                    else if (item.FullItemWidth > maxColWidth)
                    {
                        maxColWidth = item.FullItemWidth;
                        colWidth += itemWidth;
                    }
                    else
                    {
                        colWidth += itemWidth;
                    }

                    // ButtonGroup and ContainerControl items count as SmallButton, so they share a
                    // column group with small buttons.
                    CommandType itemType = item.CommandType;
                    if (itemType == CommandType.ButtonGroup || itemType == CommandType.ContainerControl)
                        itemType = CommandType.SmallButton;

                    // A new JNSBG starts only when the normalized type changes. One JNSBG can
                    // therefore span several visual columns, for example six small buttons in a
                    // row of commands.
                    if (currCol == null || itemType != currCol.ColumnType)
                    {
                        currRow = 0;

                        currCol = new JNSBG(LayoutBase, itemType);
                        this.columns.Add(currCol);
                    }
                    
                    // e cycles through 0 to MaxItemRows-1 within a JNSBG, and ee is the JNSBG's
                    // index in columns; the navigation methods locate items by these two values.
                    item.e = currRow;
                    item.ee = this.columns.Count - 1;
 
                    currCol.ToParam.Add(item);
                    this.ToParam.Add(item);




                    

                    currRow++;

                    if (currRow >= LayoutBase.MaxItemRows)
                        currRow = 0;
                }
                // Adds the width of the last, still-open column, which the wrap branch never
                // counted.
                if (maxColWidth > 0)
                    totalWidth += maxColWidth;
            }
            else 
            {
                foreach (CommandBase cmd in this.Command.Commands)
                {
                    if (cmd.Visible == false)
                        continue;

                    item = GetLayoutItem(cmd);
                    item.CalculateFullItemWidth(g, textRenderer, font);

                    // In non-horizontal style every item sits in one row, so all of them share e 0
                    // and ee 0.
                    item.e = 0;
                    item.ee = 0;

    
                    // The single column group takes its type from the first visible item only.
                    if (currCol == null)
                    {
                        CommandType itemType = item.CommandType;
                        if (itemType == CommandType.ButtonGroup || itemType == CommandType.ContainerControl)
                            itemType = CommandType.SmallButton;



                        currCol = new JNSBG(LayoutBase, itemType);
                        this.columns.Add(currCol);
                    }


                    currCol.ToParam.Add(item);
                    this.ToParam.Add(item);

                    totalWidth += item.FullItemWidth;
                }
                // Adds one gap between each pair of items. For example, three items with
                // ItemsSpace 2 add 4.
                totalWidth += Math.Max(this.ToParam.Count - 1, 0) * itemSpace;
            }

            // In design mode an empty box is given the column budget as its width, so it still has
            // an area to show and to drop onto.
            if (totalWidth == 0 && this.LayoutBase.IsInDesignMode)
                totalWidth = maxColHeight;

            this.FullItemWidth = this.NormalItemWidth = totalWidth;
        }

        public override void ComputeLayout(System.Drawing.Graphics g, JNST textRenderer, int left, int top, int width, int height)
        {
            // Stores the assigned bounds first; the wrap test and DoCentering measure from them.
            this.ZStructure = new Rectangle(left, top, width, height);

            int currX = this.ZStructure.Left;
            int currY = this.ZStructure.Top;

            int maxColWidth = 0;

            int maxColHeight = this.RibbonGroupLayout.SmallItemHeight * this.RibbonGroupLayout.MaxItemRows;

            int itemSpace = this.Command.ItemsSpace;

            if (Command.BoxStyle == BoxStyle.Horizontal)
            {
                foreach (JNSI item in this.ToParam)
                {
                    int itemHeight = this.ComputeWidth(item, this.RibbonGroupLayout.SmallItemHeight * this.RibbonGroupLayout.MaxItemRows);
                    

                    // Starts a new column at the top when the item's bottom would pass the budget
                    // by more than 2 pixels. For example, with top 0 and a budget of 66, an item
                    // at y 48 with height 22 reaches 70, which is over 68, so it wraps. The x
                    // position moves by the widest item of the finished column.
                    if (currY + itemHeight > this.ZStructure.Top + maxColHeight + 2)
                    {
                        currY = this.ZStructure.Top;
                        currX += maxColWidth;
                        maxColWidth = 0;
                    }

                    // Each child is given this box's f before it computes its own layout.
                    item.f = this.f;
 
                    item.ComputeLayout(g, textRenderer, currX, currY, item.NormalItemWidth, itemHeight);

                    // The next item goes below this one with an ItemsSpace gap, even when it will
                    // then wrap.
                    currY += itemHeight + itemSpace;
                    
                    if (item.ZStructure.Width > maxColWidth) maxColWidth = item.ZStructure.Width;
                }
            }
            else 
            {
                foreach (JNSI item in this.ToParam)
                {
                    // In row style the ComputeWidth result is passed as the child's height, and
                    // items run left to right separated by ItemsSpace.
                    int itemWidth = this.ComputeWidth(item, this.RibbonGroupLayout.SmallItemHeight * this.RibbonGroupLayout.MaxItemRows);
                    
                    item.f = this.f;
                    item.ComputeLayout(g, textRenderer, currX, currY, item.NormalItemWidth, itemWidth);

                    currX += item.ZStructure.Width + itemSpace;
                    
                }
            }

            // Centering applies only to horizontal style and runs after every child has its final
            // bounds.
            if (this.Command.CenterItems)
                if (this.Command.BoxStyle == BoxStyle.Horizontal)
                    this.DoCentering();
        }

        private void DoCentering()
        {
            int colHeight = this.ZStructure.Height;
            foreach (JNSBG col in columns)
            {
                // Each column receives the box height and the item gap.
                col.a(colHeight, this.Command.ItemsSpace);
            }
        }

        public bool HasAutoSizeColumn()
        {
            if (this.Command.AllowAutoSizeItems)
            {
                foreach (JNSBG col in this.columns)
                {
                    // True as soon as any column's ReduceWidth(true) returns true; it is always
                    // false when AllowAutoSizeItems is off.
                    if (col.ReduceWidth(true))
                        return true;
                }
            }

            return false;
        }

        public void UpdateSize(Graphics g, JNST textRenderer, bool repaintNow, Font font)
        {
            // Walks the columns from last to first and calls IncreaseWidth on the first one whose
            // ReduceWidth(true) returns true, so at most one column changes per call.
            if (this.Command.AllowAutoSizeItems)
                for (int i = this.columns.Count - 1; i >= 0; i--)
                {
                    JNSBG col = this.columns[i];
                    if (col.ReduceWidth(true))
                    {
                        col.IncreaseWidth();
                        break;
                    }
                }
        }

        public override void MoveY(int y)
        {
            // Shifts the box and then every child by the same y, keeping the children inside the
            // box's bounds.
            base.MoveY(y);
            foreach (JNSI item in this.ToParam)
            {
                item.MoveY(y);
            }
        }


        #endregion

        /// <summary>
        /// rowIndex picks the JNSBG and columnIndex the position inside it. It returns false when
        /// rowIndex is out of range, which lets callers hand the move to the parent container.
        /// </summary>
        public bool SelectColumnItem(int rowIndex, int columnIndex, bool forward)
        {
            if (rowIndex < columns.Count && rowIndex >= 0)
            {
                JNSBG col = columns[rowIndex];

                // The position is capped at MaxItemRows-1. A group of more than MaxItemRows+1
                // items whose count leaves a remainder mod 3 is capped at that remainder instead.
                // For example, seven items with MaxItemRows 3 cap the position at 1.
                int maxColumnIndex = LayoutBase.MaxItemRows - 1;
                int lastColRowCount = col.ToParam.Count % 3;
                if (col.ToParam.Count-2 > maxColumnIndex && lastColRowCount > 0)
                        maxColumnIndex = col.ToParam.Count % 3;

                
                
                if (columnIndex > maxColumnIndex)
                    columnIndex = maxColumnIndex;


                if (columnIndex > col.ToParam.Count - 1)
                    columnIndex = col.ToParam.Count - 1;

                // Large-button groups always select their first item, whatever the requested
                // position.
                if (col.ColumnType == CommandType.LargeButton)
                    columnIndex = 0;


                JNSI item;

                // Forward moves count the position from the start of the group; backward moves
                // count from its end.
                if (forward)
                    item = col.ToParam[columnIndex];
                else
                {
                    int lastRowCount = col.ToParam.Count % 3;
                    // When the last visual column is partial, a non-zero position steps back by
                    // one. For example, five items, MaxItemRows 3 and position 2 give 5%3 = 2, so
                    // the position becomes 1 and the item is index 5-1-1 = 3.
                    if (columnIndex > 0 && lastRowCount > 0 && LayoutBase.MaxItemRows > lastRowCount)
                        columnIndex--;

                    item = col.ToParam[col.ToParam.Count - columnIndex - 1];
                }
                // Separators can't be selected, so the search moves on to the next or previous
                // group with the same position, ending in false past either end.
                if (item.a() is SeparatorCommand)
                {

                    if (forward)
                        return SelectColumnItem(rowIndex + 1, columnIndex, forward);
                    else
                        return SelectColumnItem(rowIndex - 1, columnIndex, forward);
                }
                else if (item.d is JNSL && item.d != this)
                {

                    if (forward)
                        return ((JNSL)item.d).MoveRight(null);
                    else
                        return ((JNSL)item.d).MoveLeft(null);
                }
                else if (item is JNSL)
                {
                    if (forward)
                        return ((JNSL)item).SelectFirstItem();
                    else
                        return ((JNSL)item).SelectLastItem();
                }
                else
                {
                    this.Command.ActiveInputItem = item;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With nothing selected this enters at the first item. Otherwise the current group gets
        /// the first try through b, then the next group is tried from position 0.
        /// </summary>
        bool JNSL.MoveNext(JNSI selectedItem)
        {
            if (selectedItem == null)
            {
                if (((JNSL)this).SelectFirstItem())
                    return true;
                else
                    return false;
            }
            else
            {
                JNSBG currColumn = columns[selectedItem.ee];
                if (currColumn.b(selectedItem))
                    return true;

                int currRow = 0;
                int nextIndex = selectedItem.ee + 1;

                return SelectColumnItem(nextIndex, currRow, true);

            }
        }


        /// <summary>
        /// The mirror of MoveNext: position 0 in backward mode resolves to the last item of the
        /// previous group.
        /// </summary>
        bool JNSL.MovePrevious(JNSI selectedItem)
        {
            if (selectedItem == null)
            {
                if (((JNSL)this).SelectLastItem())
                    return true;
                else
                    return false;
            }
            JNSBG currColumn = columns[selectedItem.ee];
            if (currColumn.a(selectedItem))
                return true;


            int currRow = 0;
            int nextIndex = selectedItem.ee - 1;


            return SelectColumnItem(nextIndex, currRow, false);

                
        }


        /// <summary>
        /// Keeps the current row when moving to the next group. A large button, which spans all
        /// rows, starts from the middle row, so MaxItemRows 3 gives row 1.
        /// </summary>
        bool JNSL.MoveRight(JNSI selectedItem)
        {
            if (selectedItem == null)
                return ((JNSL)this).SelectFirstItem();

            JNSBG currColumn = columns[selectedItem.ee];

            if (currColumn.c(selectedItem))
                return true;

            int currRow = selectedItem.e;
            int nextIndex = selectedItem.ee + 1;

            if (selectedItem.CommandType == CommandType.LargeButton)
                currRow = LayoutBase.MaxItemRows / 2;

            // When no group to the right can take the selection, the owning container continues
            // the move with this box as the starting point.
            if (SelectColumnItem(nextIndex, currRow, true)) 
                return true;
            else
                return (this.d is JNSL && ((JNSL)this.d).MoveRight(this));
        }

        /// <summary>
        /// The mirror of MoveRight; leaving the left end passes to the owning container's MoveLeft.
        /// </summary>
        bool JNSL.MoveLeft(JNSI selectedItem)
        {
            if (selectedItem == null)
                return ((JNSL)this).SelectLastItem();

            JNSBG currColumn = columns[selectedItem.ee];

            if (currColumn.d(selectedItem))
                return true;

            int currRow = selectedItem.e;
            int nextIndex = selectedItem.ee - 1;

            if (selectedItem.CommandType == CommandType.LargeButton)
                currRow = LayoutBase.MaxItemRows / 2;

            if (SelectColumnItem(nextIndex, currRow, false)) 
                return true;
            else
                return (this.d is JNSL && ((JNSL)this.d).MoveLeft(this));
        }

        bool JNSL.MoveDown(JNSI selectedItem)
        {
            // Vertical moves are handled only in horizontal style, where items are stacked; in row
            // style this returns false so the caller can move elsewhere.
            if (Command.BoxStyle == BoxStyle.Horizontal)
            {
                int index = -1;

                if (selectedItem == null)
                    index = 0;
                else
                {
                    // For an item nested deeper than this box, a JNSL owner handles the move
                    // itself; otherwise the owner chain is climbed until the ancestor that is a
                    // direct child of this box is reached.
                    if (selectedItem.d != this)
                    {
                        if (selectedItem.d is JNSL)
                            return ((JNSL)selectedItem.d).MoveDown(selectedItem);
                        else
                        {
                            selectedItem = selectedItem.d;

                            while (selectedItem != null)
                            {
                                if (selectedItem.d == this)
                                    break;

                                selectedItem = selectedItem.d;
                            }
                        }
                    }

                    // No ancestor belongs to this box, so the move is refused.
                    if (selectedItem == null)
                        return false;

                    index = selectedItem.ee;
                }


                JNSBG col = null;
                if (index >= 0)
                    col = this.columns[index];

                // The column group of the direct child decides the move through e; with nothing
                // selected this is the first group and e receives null.
                if (col != null)
                    return col.e(selectedItem);
            }

            return false;
        }

        /// <summary>
        /// The mirror of MoveDown, using the group's f method.
        /// </summary>
        bool JNSL.MoveUp(JNSI selectedItem)
        {
            if (Command.BoxStyle == BoxStyle.Horizontal)
            {
                int index = -1;

                if (selectedItem == null)
                    index = 0;
                else
                {
                    if (selectedItem.d != this)
                    {
                        if (selectedItem.d is JNSL)
                            return ((JNSL)selectedItem.d).MoveUp(selectedItem);
                        else
                        {
                            selectedItem = selectedItem.d;

                            while (selectedItem != null)
                            {
                                if (selectedItem.d == this)
                                    break;

                                selectedItem = selectedItem.d;
                            }
                        }
                    }

                    if (selectedItem == null)
                        return false;

                    index = selectedItem.ee;
                }


                JNSBG col = null;
                if (index >= 0)
                    col = this.columns[index];

                if (col != null)
                    return col.f(selectedItem);
            }

            return false;
        }

        bool JNSL.SelectLastItem()
        {
            // Scans backward past separators. A nested container is asked for its own last item
            // first, and if it finds none the container item itself becomes active; the result is
            // false only when every item is a separator or the list is empty.
            for (int i = this.ToParam.Count - 1; i >= 0; i--)
            {
                JNSI item = this.ToParam[i];

                if (!(item.a() is SeparatorCommand))
                {
                    if (item is JNSL)
                        if (((JNSL)item).SelectLastItem())
                            return true;


                    this.Command.ActiveInputItem = item;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same rule as SelectLastItem, scanning from the front.
        /// </summary>
        bool JNSL.SelectFirstItem()
        {
            foreach (JNSI item in this.ToParam)
            {
                if (!(item.a() is SeparatorCommand))
                {
                    if (item is JNSL)
                        if (((JNSL)item).SelectFirstItem())
                            return true;

                    this.Command.ActiveInputItem = item;
                    return true;
                }
            }

            return false;
        }

        void JNSL.AddKeyTips(Graphics g, JNST textRenderer, Font font, IList<JNSAG> keyTips, bool showToolTip)
        {
            // Key tips reuse the box command's text rendering mode.
            bool compatibleText = this.Command.UseCompatibleTextRendering;

            foreach (JNSI item in ToParam)
            {
                // Nested containers add their own tips to the same list; only JNSE commands with
                // HasKeyTip produce a tip here.
                if (item is JNSL)
                {
                    ((JNSL)item).AddKeyTips(g, textRenderer, font, keyTips, showToolTip);
                }
                else if (item.a() is JNSE)
                {
                    JNSE cmd = (JNSE)item.a();

                    if (cmd.HasKeyTip)
                    {

                        JNSAF tip = new JNSAF(font, compatibleText, cmd.KeyTip, this.Command.Ribbon.ft);
                        tip.b(true);
                        // The tip records whether its command is enabled, and the same flag is
                        // stored in the JNSAG entry.
                        tip.vy = item.a().IsEnabled;
                        // When shown, the item's key-tip location is converted from ParentControl
                        // client coordinates to screen coordinates.
                        if (showToolTip)
                            tip.a(this.Command.ParentControl, this.Command.ParentControl.PointToScreen(item.GetKeyTipLocation(g, textRenderer, font, cmd.KeyTip)));

                        JNSAG info = new JNSAG(cmd.KeyTip, item.a(), item, tip, tip.vy);
                        keyTips.Add(info);
                    }
                }

            }
        }


        CommandBase JNSL.GetCommandAt(int x, int y)
        {
            // A point outside the box returns null. Inside, the first child in list order
            // containing the point wins, and nested containers resolve it further; a point on no
            // child returns the box's own command.
            if (this.ZStructure.Contains(x, y))
            {
                foreach (JNSI item in this.ToParam)
                {
                    if (item.ZStructure.Contains(x, y))
                    {
                        if (item is JNSL)
                            return ((JNSL)item).GetCommandAt(x, y);
                        else
                            return item.a();
                    }
                }

                return this.Command;
            }

            return null;
        }

        JNSI JNSL.GetCommandLayoutItem(CommandBase command)
        {
            JNSI foundItem;

            // A depth-first search in list order: a nested container is searched before the
            // siblings after it, and the first match is returned.
            foreach (JNSI item in this.ToParam)
            {
                if (item.a() == command)
                    return item;
                else if (item is JNSL)
                {
                    foundItem = ((JNSL)item).GetCommandLayoutItem(command);
                    if (foundItem != null)
                        return foundItem;
                }
            }

            return null;
        }

        void JNSL.RemoveControls()
        {
            // Does nothing when there is no parent control. Items of type JNSAK have their
            // ParentControl removed from the parent's Controls only if it is still there, and
            // nested containers clear their own.
            if (this.Command != null && this.Command.ParentControl != null)
            {
                Control ctrl;

                foreach (JNSI item in ToParam)
                {

                    if (item is JNSAK)
                    {
                        ctrl = ((JNSAK)item).ParentControl;

                        if (this.Command.ParentControl.Controls.Contains(ctrl))
                            this.Command.ParentControl.Controls.Remove(ctrl);
                    }
                    else if (item is JNSL)
                    {
                        ((JNSL)item).RemoveControls();
                    }

                }
            }

        }
        #region Paint

        public override void Paint(System.Drawing.Graphics g, JNST textRenderer, JNSAT colorScheme, System.Drawing.Font font, System.Drawing.Color foreColor, System.Drawing.Rectangle clipRectangle)
        {
            // In design mode the box is outlined with a dotted black pen so that even an empty box
            // shows; the pen is disposed straight after.
            if (this.LayoutBase.IsInDesignMode)
            {
                Pen p = new Pen(Color.Black);
                p.DashStyle = DashStyle.Dot;
                JNSBH.a(g, p, this.ZStructure);
                p.Dispose();

            }

            foreach (JNSI item in ToParam)
            {
                Rectangle itemVisibleRect = Rectangle.Intersect(clipRectangle, item.ZStructure);

                // Children outside the clip rectangle are skipped; those that overlap it still
                // receive the full clipRectangle, not the intersection.
                if (itemVisibleRect.Width > 0 && itemVisibleRect.Height > 0)
                    item.Paint(g, textRenderer, colorScheme, font ,foreColor, clipRectangle);
            }
        }



        #endregion
    }
}
