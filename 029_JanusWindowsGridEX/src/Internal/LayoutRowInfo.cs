/*
 * Holds one laid-out row of a grid table. It keeps the row's layout items, its row type, height
 * and location, and the data row and grid row it shows. Item bounds are relative to the row, and
 * GetItemRect shifts them by the row's location into grid coordinates; every bounds query ends
 * with that shift. GetContentBounds caches its result until Location changes, while GetBounds and
 * GetRightEdge recompute on each call. ReleaseItems releases every item and sets the item list to
 * null, so nothing that walks the items may be called afterwards.
 */
using System.Collections;
using System.Drawing;
using Janus.Data;

namespace Janus.Windows.GridEX.Internal
{
    internal class LayoutRowInfo : ILayoutRow
    {
        internal bool isMarked;
        // Whether the row follows a spacer row: its first items draw their top border.
        internal bool followsSpacer;
        internal JanusRow dataRow;
        internal ArrayList items;
        internal GridEXTable table;
        internal bool isLayoutDone;
        internal int firstItemIndex;
        internal int lastItemIndex;
        internal int position;
        internal int level;
        /// <summary>
        /// Height of an EmptyRow-type row, kept apart from the height field; -1 until the layout
        /// sets it.
        /// </summary>
        internal int emptyRowHeight;
        internal LayoutRowType rowType;
        private Point location;
        internal GridEXRow gridEXRow;
        private Rectangle cachedBounds;
        // Where the table's layout puts the row's next item while it builds the row: the left edge, the top
        // and the height of the items' area.
        internal int Left;
        internal int Top;
        internal int DetailAreaHeight;
        // The width of the laid-out items; for a card, the caption strip height, its selector and its whole size.
        internal int Width;
        internal int CardHeight;
        // The height the table's layout gives the row.
        private int height;
        internal LayoutItem CardSelectorItem;
        internal Size SizeRowTotal;
        /// <summary>
        /// Starts emptyRowHeight at -1, so an empty row reports a height of -1 until one is
        /// assigned.
        /// </summary>
        internal LayoutRowInfo(LayoutRowType rowType, GridEXTable table)
        {
            this.rowType = rowType;
            this.emptyRowHeight = -1;
            this.table = table;
            this.items = new ArrayList();
        }

        public IList Items
        {
            get { return this.items; }
        }

        public GridEXTable Table
        {
            get
            {
                return this.table;
            }
        }

        /// <summary>
        /// Empty rows read and write emptyRowHeight and every other row type uses height, so
        /// setting one never changes the other.
        /// </summary>
        internal int Height
        {
            get
            {
                if (rowType == LayoutRowType.EmptyRow)
                    return emptyRowHeight;
                return height;
            }
            set
            {
                if (rowType == LayoutRowType.EmptyRow)
                    emptyRowHeight = value;
                else
                    height = value;
            }
        }

        public GridEXRow GridEXRow
        {
            get
            {
                return gridEXRow;
            }
        }

        /// <summary>
        /// Rectangle is a struct, so Offset changes only this copy. An item at (10, 2) in a row
        /// located at (100, 40) comes back at (110, 42).
        /// </summary>
        public Rectangle GetItemRect(Rectangle rect)
        {
            rect.Offset(location);
            return rect;
        }

        internal Point Location
        {
            get
            {
                return location;
            }
            set
            {
                // The cached content bounds already include the old location, so they are cleared
                // only when the location really changes; setting the same point keeps the cache.
                if (location != value)
                {
                    location = value;
                    //Reset the rect!
                    cachedBounds = Rectangle.Empty;
                }
            }
        }

        /// <summary>
        /// Goes through Location rather than the field, so the cached bounds are reset as well.
        /// </summary>
        internal void SetOffset(Point offset)
        {
            this.Location = offset;
        }

        /// <summary>
        /// Returns the first column header for the column, in item order, or null when the row has
        /// none.
        /// </summary>
        public LayoutItem GetColumnHeader(GridEXColumn column)
        {
            foreach (LayoutItem item in items)
            {
                if (item.ItemType == LayoutItemType.ColumnHeader && item.Column == column)
                    return item;
            }
            return null;
        }

        // The item showing the column's cell in this row (a cell, card cell or filter cell); null when the row shows none.
        internal LayoutItem GetCellItem(GridEXColumn column)
        {
            foreach (LayoutItem item in items)
            {
                if (item.Column == column && (item.ItemType == LayoutItemType.Cell || item.ItemType == LayoutItemType.CardCell || item.ItemType == LayoutItemType.FilterRowCell))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Returns the first item for the column that is a header, filter cell, group total or
        /// total cell. A filter cell is found both here and by GetCellItem.
        /// </summary>
        public LayoutItem GetHeaderOrTotalItem(GridEXColumn column)
        {
            foreach (LayoutItem item in items)
            {
                if (item.Column != column)
                    continue;
                if (item.ItemType == LayoutItemType.ColumnHeader ||
                    item.ItemType == LayoutItemType.FilterRowCell || item.ItemType == LayoutItemType.GroupTotalCell ||
                    item.ItemType == LayoutItemType.TotalRowCell)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Union of the cell-like items only: cells, preview, total and group rows, group expand
        /// boxes, empty cells and filter cells. Headers, row headers and expand boxes are left out,
        /// and the result is cached.
        /// </summary>
        internal Rectangle GetContentBounds()
        {
            if (!cachedBounds.IsEmpty)
                return cachedBounds;

            // -1 marks a side as unset. With no counted items the rectangle stays at (-1, -1) with
            // zero size before the offset.
            int left = -1, right = -1, top = -1, bottom = -1;
            foreach (LayoutItem item in items)
            {
                switch (item.ItemType)
                {
                    case LayoutItemType.GroupByBoxInfo:
                        break;
                    case LayoutItemType.Cell:
                    case LayoutItemType.PreviewRow:
                    case LayoutItemType.TotalRowCell:
                    case LayoutItemType.GroupHeaderRow:
                    case LayoutItemType.GroupTotalCell:
                    case LayoutItemType.GroupExpandBox:
                    case LayoutItemType.EmptyCell:
                    case LayoutItemType.FilterRowCell:

                        // The first counted item always sets top, left and bottom through the -1
                        // check. Right needs no such check because any right edge of 0 or more
                        // beats -1.
                        if (top > item.Bounds.Top || top == -1)
                            top = item.Bounds.Top;
                        if (left > item.Bounds.Left || left == -1)
                            left = item.Bounds.Left;
                        if (right < item.Bounds.Right)
                            right = item.Bounds.Right;
                        if (bottom < item.Bounds.Bottom || bottom == -1)
                            bottom = item.Bounds.Bottom;
                        break;
                    case LayoutItemType.GroupByBoxHeader:
                        break;
                    case LayoutItemType.ColumnHeader:
                        break;
                    case LayoutItemType.RowHeader:
                        break;
                    case LayoutItemType.ExpandBox:
                        break;
                }
            }
            // With only horizontal lines or no grid lines, the right edge grows by one pixel:
            // cells spanning 0 to 200 give a width of 201.
            if (this.gridEXRow != null)
            {
                if (this.GridEXRow.GridEX.GridLines == GridLines.Horizontal
                    || this.GridEXRow.GridEX.GridLines == GridLines.None)
                    right++;
            }

            // The cache holds the rectangle after the offset, in grid coordinates, which is why
            // the Location setter must clear it.
            this.cachedBounds = new Rectangle(left, top, right - left, bottom - top);
            this.cachedBounds = GetItemRect(this.cachedBounds);
            return cachedBounds;
        }

        /// <summary>
        /// Like GetContentBounds, but it also counts column headers, row headers, column set
        /// headers and the table header, and it is not cached.
        /// </summary>
        internal Rectangle GetBounds()
        {
            int left = -1, right = -1, top = -1, bottom = -1;
            foreach (LayoutItem item in items)
            {
                switch (item.ItemType)
                {
                    case LayoutItemType.GroupByBoxInfo:
                        break;
                    case LayoutItemType.Cell:
                    case LayoutItemType.PreviewRow:
                    case LayoutItemType.ColumnHeader:
                    case LayoutItemType.TotalRowCell:
                    case LayoutItemType.GroupHeaderRow:
                    case LayoutItemType.GroupTotalCell:
                    case LayoutItemType.RowHeader:
                    case LayoutItemType.GroupExpandBox:
                    case LayoutItemType.ColumnSetHeader:
                    case LayoutItemType.EmptyCell:
                    case LayoutItemType.FilterRowCell:
                    case LayoutItemType.TableHeader:

                        if (top > item.Bounds.Top || top == -1)
                            top = item.Bounds.Top;
                        if (left > item.Bounds.Left || left == -1)
                            left = item.Bounds.Left;
                        if (right < item.Bounds.Right)
                            right = item.Bounds.Right;
                        if (bottom < item.Bounds.Bottom || bottom == -1)
                            bottom = item.Bounds.Bottom;
                        break;
                    case LayoutItemType.GroupByBoxHeader:
                        break;
                    case LayoutItemType.ExpandBox:
                        break;
                    case LayoutItemType.GroupIndent:
                        break;
                    case LayoutItemType.Connector:
                        break;
                    case LayoutItemType.GroupByBoxConnector:
                        break;
                    case LayoutItemType.NewRowSeparator:
                        break;
                    case LayoutItemType.TotalRowSeparator:
                        break;
                }
            }
            // Same one-pixel widening as in GetContentBounds for horizontal-only or absent grid
            // lines.
            if (this.gridEXRow != null)
            {
                if (this.GridEXRow.GridEX.GridLines == GridLines.Horizontal
                    || this.GridEXRow.GridEX.GridLines == GridLines.None)
                    right++;
            }

            return GetItemRect(new Rectangle(left, top, right - left, bottom - top));
        }

        /// <summary>
        /// Rightmost edge of the headers and cells whose column Position is below columnPosition,
        /// together with any row header, expand box, group indent or connector. Example: cells for
        /// positions 0 and 1 ending at 80 and 150, columnPosition 2, location.X 20, gives 170.
        /// </summary>
        internal int GetRightEdge(int columnPosition)
        {
            int rP = -1;
            foreach (LayoutItem item in items)
            {
                switch (item.ItemType)
                {
                    case LayoutItemType.ColumnHeader:
                    case LayoutItemType.Cell:
                        // Column headers and cells are expected to have a non-null Column here,
                        // since its Position is read directly.
                        if (item.Column.Position < columnPosition)
                        {
                            if (rP < item.Bounds.Right)
                                rP = item.Bounds.Right;
                        }
                        break;
                    case LayoutItemType.RowHeader:
                    case LayoutItemType.ExpandBox:
                    case LayoutItemType.GroupIndent:
                    case LayoutItemType.Connector:
                        if (rP < item.Bounds.Right)
                            rP = item.Bounds.Right;
                        break;
                    case LayoutItemType.TotalRowCell:
                        break;
                    case LayoutItemType.GroupHeaderRow:
                        break;
                    case LayoutItemType.GroupTotalCell:
                        break;
                    case LayoutItemType.GroupExpandBox:
                        break;
                }
            }
            // With no matching item the edge falls back to 0, so the result is just the row's X
            // location.
            if (rP == -1)
                rP = 0;
            return rP + location.X;
        }

        /// <summary>
        /// Detaches the row: it drops the grid row and table, releases each item and sets the list
        /// to null. Items then returns null.
        /// </summary>
        public void ReleaseItems()
        {
            this.gridEXRow = null;
            table = null;
            if (this.items != null)
            {
                foreach (LayoutItem item in this.items)
                {
                    item.Release();
                }
                items.Clear();
                items = null;
            }
        }
    }
}
