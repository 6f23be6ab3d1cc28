/*
 * Describes one drawable cell of the designer layout, such as a column header, a column set header
 * or a table header, as a rectangle relative to its owner row. RenderRectangle asks the owner to
 * shift that rectangle to an absolute position. GetRenderRectangle shrinks a rectangle by the
 * indents and trims. Caption and StringFormat pick text and text formatting by Type, which decides
 * whether Column, ColumnSet or the owner's table is consulted.
 */
using System;
using Janus.Windows.GridEX;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Designer.Internal
{
    /// <summary>
    /// Represents a column header.
    /// </summary>
    internal class LayoutItem
    {
        /// <summary>
        /// Associated column (if any).
        /// </summary>
        internal GridEXColumn Column;
        /// <summary>
        /// Owner row.
        /// </summary>
        internal ILayoutItemOwner Row;
        /// <summary>
        /// The rectangle the cell occupies.
        /// </summary>
        internal Rectangle Rectangle;
        /// <summary>
        /// X indent for the header.
        /// </summary>
        internal int IndentWidth;
        /// <summary>
        /// Y indent for the header.
        /// </summary>
        internal int IndentHeight;
        /// <summary>
        /// Right trim.
        /// </summary>
        internal int TrimRight;
        /// <summary>
        /// Bottom trim.
        /// </summary>
        internal int TrimBottom;
        /// <summary>
        /// Type of item.
        /// </summary>
        internal LayoutItemType Type = LayoutItemType.ColumnHeader;

        /// <summary>
        /// Index of the item in the row.
        /// </summary>
        internal int RowIndex;

        /// <summary>
        /// Column set of the current host.
        /// </summary>
        internal GridEXColumnSet ColumnSet;

        internal bool MergeHorizontal;

        internal bool MergeVertical;

        // Represents the Mask for the borders only.
        internal BorderFlags headerBordersMask;

        /// <summary>
        /// Creates new instance of the row header with an optional column.
        /// </summary>
        internal LayoutItem(LayoutItemType type, ILayoutItemOwner owner, GridEXColumn column)
            : this(type, owner, column, Rectangle.Empty)
        {
        }

        internal bool Enabled = true;

        /// <summary>
        /// Whether the item scrolls with the grid's horizontal scroll.
        /// </summary>
        internal bool xz = true;

        /// <summary>
        /// Hot (under the mouse) and pressed states of a header.
        /// </summary>
        internal bool yb;
        internal bool yc;

        /// <summary>
        /// Creates new instance of the row header with an optional column.
        /// </summary>
        internal LayoutItem(LayoutItemType type, ILayoutItemOwner owner, GridEXColumn column, Rectangle rect)
        {
            this.Column = column;
            this.Row = owner;
            this.Rectangle = rect;
            this.Type = type;
        }

        /// <summary>
        /// Text is kept apart from Caption, and Caption never reads it.
        /// </summary>
        private string _text = "";

        /// <summary>
        /// Gets or sets header text.
        /// </summary>
        public string Text
        {
            get { return this._text; }
            set
            {
                if (this._text != value)
                {
                    this._text = value;
                }
            }
        }

        private bool _visible;

        /// <summary>
        /// Gets whether the item is visible.
        /// </summary>
        internal bool Visible
        {
            get { return this._visible; }
        }

        /// <summary>
        /// Gets whether the item is a header item.
        /// </summary>
        internal bool IsHeader
        {
            // Group-by-box table headers, group header rows and any type not listed here count as
            // non-headers.
            get
            {
                switch (this.Type)
                {
                    case LayoutItemType.GroupByBoxHeader:
                    case LayoutItemType.ColumnHeader:
                    case LayoutItemType.RowHeader:
                    case LayoutItemType.NewRowSeparator:
                    case LayoutItemType.TotalRowSeparator:
                    case LayoutItemType.ColumnSetHeader:
                    case LayoutItemType.EmptyHeader:
                    case LayoutItemType.TableHeader:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the caption shown for the item.
        /// </summary>
        internal string Caption
        {
            // A column header falls back to the column key when its caption is empty; for example,
            // caption "" and key "Total" give "Total". A null key becomes an empty string through
            // string.Format. Headers with no column or set attached, and all other types, give "".
            get
            {
                switch (this.Type)
                {
                    case LayoutItemType.TableHeader:
                    case LayoutItemType.GroupByBoxTableHeader:
                        // Reads the owner row's table, so Row must be set for both table header
                        // types.
                        return this.TableHeader.Caption;
                    case LayoutItemType.ColumnHeader:
                        if (this.Column != null)
                        {
                            if (this.Column.Caption.Length > 0)
                            {
                                return this.Column.Caption;
                            }
                            return string.Format("{0}", this.Column.Key);
                        }
                        break;
                    case LayoutItemType.ColumnSetHeader:
                        if (this.ColumnSet != null)
                        {
                            return this.ColumnSet.Caption;
                        }
                        break;
                }
                return "";
            }
        }

        #region Layout item type specific

        /// <summary>
        /// Gets the owner table.
        /// </summary>	
        internal GridEXTable TableHeader
        {
            get { return this.Row.Table; }
        }
        #endregion

        #region Graphical members

        /// <summary>
        /// Gets the image for the item.
        /// </summary>
        internal Image GetImage(ImageList list)
        {
            return null;
        }

        /// <summary>
        /// Example: Rectangle (10, 0, 50, 20) in a row whose ItemOffsetPoint is (100, 30) renders
        /// at (110, 30, 50, 20). An empty rectangle is returned unshifted, and without an owner row
        /// the stored rectangle is used as it is.
        /// </summary>
        internal Rectangle RenderRectangle
        {
            get
            {
                if (this.Rectangle.IsEmpty)
                    return this.Rectangle;
                else if (this.Row != null)
                {
                    return this.Row.GetItemRect(this.Rectangle);
                }

                return this.Rectangle;
            }
        }

        /// <summary>
        /// A group header row loses one pixel on every side. Other types move the origin by the
        /// indents and take the indents plus trims off the size. Example: (0, 0, 80, 20) with
        /// IndentWidth 4, TrimRight 2, IndentHeight 2 and TrimBottom 1 gives (4, 2, 74, 17). A
        /// negative width or height gives Rectangle.Empty, while a zero size is kept.
        /// </summary>
        internal Rectangle GetRenderRectangle(Rectangle rect)
        {
            Rectangle rectangle;

            if (this.Type == LayoutItemType.GroupHeaderRow)
                rectangle = Rectangle.Inflate(rect, -1, -1);
            else
            {
                rectangle = new Rectangle(rect.X + this.IndentWidth,
                                              rect.Y + this.IndentHeight,
                                              rect.Width - (this.IndentWidth + TrimRight),
                                              rect.Height - (this.IndentHeight + TrimBottom));

            }
            if (rectangle.Width < 0 || rectangle.Height < 0)
            {
                return Rectangle.Empty;
            }
            else
            {
                return rectangle;
            }
        }

        /// <summary>
        /// Column headers and group-by-box headers use the column's format, and column set headers
        /// use the set's format. Table headers, headers with no column or set, and every other type
        /// get the shared format from RenderResources for the style.
        /// </summary>
        internal StringFormat StringFormat(PaintGridEXFormatStyle style)
        {
            switch (this.Type)
            {
                case LayoutItemType.GroupByBoxHeader:
                case LayoutItemType.ColumnHeader:
                    if (this.Column != null)
                    {
                        return PaintGridEXColumn.GetColumnStringFormat(this.Column, style);
                    }
                    break;
                case LayoutItemType.ColumnSetHeader:
                    if (this.ColumnSet != null)
                    {
                        return PaintGridEXColumnSet.GetStringFormat(this.ColumnSet, style);
                    }
                    break;
                case LayoutItemType.TableHeader:
                    StringFormat tableHeaderStringFormat = PaintHelper.CreateStringFormat(style);
                    return tableHeaderStringFormat;
            }
            return PaintHelper.CreateStringFormat(style);
        }
        #endregion
    }
}
