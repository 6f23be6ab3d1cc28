/*
 * Groups the layout items of one row with the row's table and the offset of its first item. As an
 * ILayoutItemOwner, it turns the row-relative rectangles its items store into absolute ones.
 */
using System;
using Janus.Windows.GridEX;
using System.Collections;
using System.Drawing;

namespace Janus.Web.GridEX.Designer.Internal
{
    /// <summary>
    /// Represents a row of column headers.
    /// </summary>
    internal class LayoutRow : ILayoutItemOwner
    {
        /// <summary>
        /// Collection of Headers (LayoutItem).
        /// </summary>
        internal ArrayList Headers;
        /// <summary>
        /// Owner table.
        /// </summary>
        internal GridEXTable OwnerTable;
        /// <summary>
        /// Owner GridEXRow.
        /// </summary>
        internal IGridEXRow OwnerRow;
        /// <summary>
        /// Determines height of a row.
        /// </summary>
        internal int Height = -1;
        /// <summary>
        /// Type of row.
        /// </summary>
        internal LayoutRowType RowType;
        /// <summary>
        /// Left absolute position of the first item.
        /// </summary>
        internal Point ItemOffsetPoint;

        internal int VerticalAlignment;
        internal int TextBaseHeight;
        internal int BorderHeight;
        internal int MaxHeight;

        /// <summary>
        /// Left and top where the next item is placed while the row is laid out, and the left of
        /// the row's scrolling part.
        /// </summary>
        internal int c;
        internal int d;
        internal int e;

        /// <summary>
        /// Creates a new row of headers.
        /// </summary>
        internal LayoutRow(LayoutRowType rowType, GridEXTable table)
        {
            // The constructor leaves Height at -1, OwnerRow null and ItemOffsetPoint at (0, 0).
            this.RowType = rowType;
            this.Height = -1;
            this.OwnerTable = table;
            this.Headers = new ArrayList();
        }

        /// <summary>
        /// Gets the owner GridEXTable.
        /// </summary>
        public GridEXTable Table
        {
            get
            {
                return this.OwnerTable;
            }
        }

        /// <summary>
        /// Gets the owner GridEXRow.
        /// </summary>
        public IGridEXRow GridEXRow
        {
            get
            {
                return this.OwnerRow;
            }
        }

        /// <summary>
        /// Gets x, y, width, height relative to the offset point.
        /// </summary>
        public Rectangle GetItemRect(Rectangle rect)
        {
            // Rectangle is a struct, so only the copy passed in is moved and the caller's value is
            // unchanged. Example: (5, 0, 40, 18) with offset (20, 10) becomes (25, 10, 40, 18).
            rect.Offset(this.ItemOffsetPoint);
            return rect;
        }
    }
}
