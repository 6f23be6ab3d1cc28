/*
 * Holds the grid's layout rows in display order on top of an ArrayList, with helpers to insert,
 * find, clone and sort them. ArrangeRows stacks the rows from top to bottom and records the total
 * height and the count of fully visible data rows. Those two values change only when ArrangeRows
 * runs again, not when rows are added or removed.
 */
namespace Janus.Windows.GridEX.Internal
{
	using System;
	using System.Collections;

    using System.Drawing;
    using Janus.Data;
    using Janus.Windows.GridEX;
	
    internal class LayoutRowList : System.Collections.IEnumerable
	{
        private ArrayList rows;
        private int totalHeight;
        /// <summary>
        /// Cantitatea de coloanerow incarcate in grid. 
        /// Nu include coloanele care sunt in afara cadrului controlului.
        /// </summary>
        private int visibleRowCount;

		/// <summary>
		/// Initializes a new instance of the LayoutRowList class.
		/// </summary>
		internal LayoutRowList ( )
		{
            this.rows = new ArrayList();
		}

		internal int Count
		{
			get
			{
	            return rows.Count ;
			}
		}

		internal bool Contains ( LayoutRowInfo row )
		{
            return this.rows.Contains(row);
		}

		internal LayoutRowInfo this [ int index ]
		{
			get
			{
				return (LayoutRowInfo)this.rows[index];
			}
		}
        
		internal void Add ( LayoutRowInfo row )
		{
            this.rows.Add(row);
		}

		internal void AddFirst ( LayoutRowInfo row )
		{
			this.Insert ( 0 , row ) ;
		}

		internal void Insert ( int index , LayoutRowInfo row )
		{
            this.rows.Insert(index, row);
		}

		internal void Clear ( )
		{
			this.Clear ( true ) ;
		}

		/// <summary>
		/// With detachCells true, each row's items lose their BoundRow link and are removed before
		/// the list is emptied; with false the rows keep their items.
		/// </summary>
		internal void Clear ( bool detachCells )
		{
			if ( detachCells )
			{
				foreach ( LayoutRowInfo r in this )
				{
					foreach ( LayoutItem y in r.Items )
					{
						y.BoundRow = null ;
					}
					r.Items.Clear ( ) ;
				}
			}
            rows.Clear();
        }

		public IEnumerator GetEnumerator ( )
		{
            return this.rows.GetEnumerator();
		}

		internal int TotalHeight
		{
			get
			{
				return this.totalHeight ;
			}
		}

		internal void SortByPosition ( )
		{
            this.rows.Sort(new PositionComparer());
		}
        
		internal void ArrangeRows ( int firstRowTop , int clientHeight )
		{			
			int top = firstRowTop;
            int n = 0;
            this.totalHeight = 0;
            foreach (LayoutRowInfo tmp in rows)
            {                
                // Location is a Point value, so it is copied, changed and written back as a whole.
                Point p = tmp.Location;
                p.Y = top;
                tmp.Location = p;
				top += tmp.Height ;
				this.totalHeight += tmp.Height ;
                // Example: with top 0, client height 100 and three rows of height 40, the tops are
                // 0, 40 and 80 and the bottoms 40, 80 and 120. So two rows count and TotalHeight
                // is 120. Empty, space and column-header rows add height but are never counted.
                if (tmp.rowType != LayoutRowType.EmptyRow &&
                    tmp.rowType != LayoutRowType.Space &&
                    tmp.rowType != LayoutRowType.ColumnHeader)
                {
                    if (tmp.Location.Y + tmp.Height <= firstRowTop + clientHeight)
                    {
                        n++;
                    }
                }
			}
            visibleRowCount = n;
		}

		/// <summary>
		/// Cantitatea de coloanerow incarcate in grid. 
		/// Nu include coloanele care sunt in afara cadrului controlului.
		/// </summary>
		internal int VisibleRowCount
		{
			get
			{
				return visibleRowCount;
			}
		}
		
		internal LayoutRowInfo Find ( LayoutRowType type , JanusRow row , bool remove )
		{
			if ( row == null )
			{
				return null ;
			}
			foreach ( LayoutRowInfo j in this )
			{
				if ( ( j.rowType == type ) && ( j.dataRow == row ) )
				{
					if ( remove )
					{
						// Returning right after the removal keeps the enumeration from continuing
						// over the changed list, which would throw.
						this.rows.Remove ( j ) ;
					}

					return j ;
				}
			}
			return null ;
		}

		internal int IndexOfHeader ( GridEXTable table )
		{
			for ( int i = 0 ; i < this.rows.Count ; i++ )
			{
				LayoutRowInfo j = this [ i ] ;
				if ( ( j.rowType == LayoutRowType.ColumnHeader ) && ( j.Table == table ) )
				{
					return i ;
				}
			}
			return -1 ;
		}

		/// <summary>
		/// The clone shares the same row objects, so Clear(true) on either list detaches the items
		/// of rows that both lists still hold.
		/// </summary>
		internal LayoutRowList Clone ( )
		{
			LayoutRowList w = new LayoutRowList ( ) ;
			foreach ( LayoutRowInfo j in this )
			{
				w.Add ( j ) ;
			}
			return w ;
		}

		/// <summary>
		/// Returns the live list, not a copy, and changes made through it bypass this class.
		/// </summary>
		internal ArrayList InnerList ( )
		{
			return this.rows ;
		}
		
		/// <summary>
		/// Orders rows by Location.Y only. ArrayList.Sort does not keep the relative order of rows
		/// with equal Y.
		/// </summary>
		internal class PositionComparer : IComparer
		{
            int IComparer.Compare(object x, object y)
            {
                LayoutRowInfo t1 = x as LayoutRowInfo;
                LayoutRowInfo t2 = y as LayoutRowInfo;
                
                Point point = t1.Location;
                int left = point.Y;
                return left.CompareTo(t2.Location.Y);
            }
		}
	}
}
