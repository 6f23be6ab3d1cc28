/*
 * Holds the rows of a computed grid layout and the geometry each row needs for painting and hit
 * testing. LayoutRowCollection keeps LayoutRow objects in an ArrayList plus a separately stored
 * total height. Each LayoutRow keeps its location, size and item list, links back to its table and
 * grid row, and may own a hidden child GridEX. Clearing the collection disposes those child grids.
 */
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Internal
{
    internal class LayoutRowCollection : IEnumerable
    {
        ArrayList rows;
        int height;
        internal LayoutRowCollection()
        {
            rows = new ArrayList();
        }
        internal int Count
        {
            get { return rows.Count; }
        }
        internal LayoutRow this[int index]
        {
            get { return (LayoutRow)rows[index]; }
        }

        internal void Add(LayoutRow newRow)
        {
            rows.Add(newRow);
        }

        internal void InsertFirst(LayoutRow newRow)
        {
            // Index 0 puts the new row before all existing ones.
            Insert(0, newRow);
        }
        internal void Insert(int row, LayoutRow newRow)
        {
            rows.Insert(row, newRow);
        }
        /// <summary>
        /// Child grids are disposed before the list is emptied, so a cleared row leaves no child
        /// control behind.
        /// </summary>
        internal void Clear()
        {
            foreach (LayoutRow row in rows)
            {
                row.DisposeChildGrid();
            }
            rows.Clear();
        }
        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return rows.GetEnumerator();
        }
        #endregion
        /// <summary>
        /// Stored by callers; it is not computed from the rows.
        /// </summary>
        internal int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Returns the live list itself, so changes made through it change this collection.
        /// </summary>
        internal ArrayList GetRows()
        {
            return rows;
        }
    }
    internal class LayoutRow : JNSBP
    {
        internal ArrayList items;
        internal GridEXTable table;
        internal LayoutItem layoutInfo;
        internal int topOffset;
        internal int reserved;
        internal Size size;
        internal LayoutRowType rowType;
        internal Point location;
        internal GridEXRow gridEXRow;

        

        private GridEX childGrid;

        internal LayoutRow(LayoutRowType rowType, GridEXTable table)
        {            
            this.rowType = rowType;
            this.table = table;
            items = new ArrayList();
        }
        #region JNSBP Members

        System.Collections.IList JNSBP.Items
        {
            get { return items; }
        }

        public GridEXTable Table
        {
            get
            { return table; }
        }

        /// <summary>
        /// Returns -1 when the row has no grid row, such as a layout row with no data row behind
        /// it.
        /// </summary>
        public int GridEXRowIndex
        {
            get
            {
                if (gridEXRow != null)
                {
                    return gridEXRow.Position;
                }
                return -1;
            }
        }

        /// <summary>
        /// Needs gridEXRow to be set; unlike GridEXRowIndex it has no -1 fallback.
        /// </summary>
        internal int InternalRowIndex
        {
            get { return gridEXRow.a(); }
        }

        public GridEXRow GridEXRow
        {
            get { return gridEXRow; }
        }

        internal Rectangle GetBounds()
        {
            Rectangle rect = new Rectangle(location, new Size(size.Width, size.Height));
            return rect;
        }

        internal Rectangle GetContentBounds()
        {
            // Drops the topOffset band from the top: location (10,20), size 100x30 and topOffset 5
            // give (10,25,100,25).
            Rectangle rect = new Rectangle(location.X, location.Y + topOffset, size.Width, size.Height - topOffset);
            return rect;            
        }

        public Rectangle GetItemRect(Rectangle rect)
        {
            // Turns a row-relative rectangle into grid coordinates: (5,5) in a row at (10,20)
            // becomes (15,25).
            rect.Offset(location);
            return rect;
        }

        #endregion
        internal int Height
        {
            get { return size.Height; }
        }
        internal int Width
        {
            get { return size.Width; }
            set { size.Width = value; }
        }
        #region Control and ListView shares

        public GridEX ChildGrid
        {
            get
            {
                return childGrid;
            }
            // A newly assigned child grid starts hidden and is parented to the owning GridEX when
            // the table reaches one. Replacing it does not dispose the old grid.
            set
            {
                if (value != childGrid)
                {
                    childGrid = value;
                    if (childGrid != null)
                    {
                        childGrid.Visible = false;
                        if (table != null)
                        {
                            GridEX grid = table.GridEX as GridEX;
                            if (grid != null)
                                grid.Controls.Add(childGrid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the child grid and clears the reference, so a second call does nothing.
        /// </summary>
        public void DisposeChildGrid()
        {
            if (childGrid != null)
            {
                childGrid.Dispose();
                childGrid = null;
            }
        }

        #endregion
    }
}
