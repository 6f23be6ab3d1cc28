using System.Collections;
using System.Drawing;
using Janus.Data;

namespace Janus.Windows.GridEX.Internal
{
    internal class LayoutRowInfo : JNSCI
    {
        internal bool isMarked;
        internal JanusRow dataRow;
        internal ArrayList items;
        internal GridEXTable table;
        internal bool isLayoutDone;
        internal int firstItemIndex;
        internal int lastItemIndex;
        internal int position;
        internal int level;
        internal int emptyRowHeight;
        internal LayoutRowType rowType;
        private Point location;
        internal GridEXRow gridEXRow;
        private Rectangle cachedBounds;
        internal LayoutRowInfo(LayoutRowType rowType, GridEXTable table)
        {
            this.rowType = rowType;
            this.emptyRowHeight = -1;
            this.table = table;
            this.items = new ArrayList();
        }

        IList JNSCI.Items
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

        internal int Height
        {
            get
            {
                if (rowType == LayoutRowType.EmptyRow)
                    return emptyRowHeight;

                try
                {
                    return gridEXRow.a();
                }
                catch
                {
                    return 0;
                }
            }
        }

        public GridEXRow GridEXRow
        {
            get
            {
                return gridEXRow;
            }
        }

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
                if (location != value)
                {
                    location = value;
                    //Reset the rect!
                    cachedBounds = Rectangle.Empty;
                }
            }
        }

        public JNSCY GetColumnHeader(GridEXColumn column)
        {
            foreach (JNSCY item in items)
            {
                if (item.bbe == LayoutItemType.ColumnHeader && item.bau == column)
                    return item;
            }
            return null;
        }

        public JNSCY GetHeaderOrTotalItem(GridEXColumn column)
        {
            foreach (JNSCY item in items)
            {
                if (item.bau != column)
                    continue;
                if (item.bbe == LayoutItemType.ColumnHeader ||
                    item.bbe == LayoutItemType.FilterRowCell || item.bbe == LayoutItemType.GroupTotalCell ||
                    item.bbe == LayoutItemType.TotalRowCell)
                    return item;
            }
            return null;
        }

        internal Rectangle GetContentBounds()
        {
            if (!cachedBounds.IsEmpty)
                return cachedBounds;

            int left = -1, right = -1, top = -1, bottom = -1;
            foreach (JNSCY item in items)
            {
                switch (item.bbe)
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

                        if (top > item.bav.Top || top == -1)
                            top = item.bav.Top;
                        if (left > item.bav.Left || left == -1)
                            left = item.bav.Left;
                        if (right < item.bav.Right)
                            right = item.bav.Right;
                        if (bottom < item.bav.Bottom || bottom == -1)
                            bottom = item.bav.Bottom;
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
            if (this.gridEXRow != null)
            {
                if (this.GridEXRow.GridEX.GridLines == GridLines.Horizontal
                    || this.GridEXRow.GridEX.GridLines == GridLines.None)
                    right++;
            }

            this.cachedBounds = new Rectangle(left, top, right - left, bottom - top);
            this.cachedBounds = GetItemRect(this.cachedBounds);
            return cachedBounds;
        }

        internal Rectangle GetBounds()
        {
            int left = -1, right = -1, top = -1, bottom = -1;
            foreach (JNSCY item in items)
            {
                switch (item.bbe)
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

                        if (top > item.bav.Top || top == -1)
                            top = item.bav.Top;
                        if (left > item.bav.Left || left == -1)
                            left = item.bav.Left;
                        if (right < item.bav.Right)
                            right = item.bav.Right;
                        if (bottom < item.bav.Bottom || bottom == -1)
                            bottom = item.bav.Bottom;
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
            if (this.gridEXRow != null)
            {
                if (this.GridEXRow.GridEX.GridLines == GridLines.Horizontal
                    || this.GridEXRow.GridEX.GridLines == GridLines.None)
                    right++;
            }

            return GetItemRect(new Rectangle(left, top, right - left, bottom - top));
        }

        internal int GetRightEdge(int columnPosition)
        {
            int rP = -1;
            foreach (JNSCY item in items)
            {
                switch (item.bbe)
                {
                    case LayoutItemType.ColumnHeader:
                    case LayoutItemType.Cell:
                        if (item.bau.bcs < columnPosition)
                        {
                            if (rP < item.bav.Right)
                                rP = item.bav.Right;
                        }
                        break;
                    case LayoutItemType.RowHeader:
                    case LayoutItemType.ExpandBox:
                    case LayoutItemType.GroupIndent:
                    case LayoutItemType.Connector:
                        if (rP < item.bav.Right)
                            rP = item.bav.Right;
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
            if (rP == -1)
                rP = 0;
            return rP + location.X;
        }

        public void ReleaseItems()
        {
            this.gridEXRow = null;
            table = null;
            if (this.items != null)
            {
                foreach (JNSCY item in this.items)
                {
                    item.cnf();
                }
                items.Clear();
                items = null;
            }
        }
    }
}
