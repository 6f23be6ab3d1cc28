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

		internal bool Contains ( JNSCX row )
		{
            return this.rows.Contains(row);
		}

		internal JNSCX this [ int index ]
		{
			get
			{
				return (JNSCX)this.rows[index];
			}
		}
        
		internal void Add ( JNSCX row )
		{
            this.rows.Add(row);
		}

		internal void AddFirst ( JNSCX row )
		{
			this.Insert ( 0 , row ) ;
		}

		internal void Insert ( int index , JNSCX row )
		{
            this.rows.Insert(index, row);
		}

		internal void Clear ( )
		{
			this.Clear ( true ) ;
		}

		internal void Clear ( bool detachCells )
		{
			if ( detachCells )
			{
				foreach ( JNSCX r in this )
				{
					foreach ( JNSCY y in r.bkl )
					{
						y.a ( (JanusRow)null ) ;
					}
					r.bkl.Clear ( ) ;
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
            foreach (JNSCX tmp in rows)
            {                
                Point p = tmp.a();
                p.Y = top;
                tmp.a(p);
				top += tmp.bko ;
				this.totalHeight += tmp.bko ;
                if (tmp.bkq != LayoutRowType.EmptyRow &&
                    tmp.bkq != LayoutRowType.Space &&
                    tmp.bkq != LayoutRowType.ColumnHeader)
                {
                    if (tmp.a().Y + tmp.bko <= firstRowTop + clientHeight)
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
		
		internal JNSCX Find ( LayoutRowType type , JanusRow row , bool remove )
		{
			if ( row == null )
			{
				return null ;
			}
			foreach ( JNSCX j in this )
			{
				if ( ( j.bkq == type ) && ( j.bkk == row ) )
				{
					if ( remove )
					{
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
				JNSCX j = this [ i ] ;
				if ( ( j.bkq == LayoutRowType.ColumnHeader ) && ( j.bkm == table ) )
				{
					return i ;
				}
			}
			return -1 ;
		}

		internal LayoutRowList Clone ( )
		{
			LayoutRowList w = new LayoutRowList ( ) ;
			foreach ( JNSCX j in this )
			{
				w.Add ( j ) ;
			}
			return w ;
		}

		internal ArrayList InnerList ( )
		{
			return this.rows ;
		}
		
		internal class PositionComparer : IComparer
		{
            int IComparer.Compare(object x, object y)
            {
                JNSCX t1 = x as JNSCX;
                JNSCX t2 = y as JNSCX;
                
                Point point = t1.a();
                int left = point.Y;
                return left.CompareTo(t2.a().Y);
            }
		}
	}
}
