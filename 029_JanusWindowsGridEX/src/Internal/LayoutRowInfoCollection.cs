using System;
using System.Collections;
using System.Drawing;


namespace Janus.Windows.GridEX.Internal
{
	internal class LayoutRowInfoCollection : IEnumerable
	{
		private ArrayList innerList;
		private int height;
		private int countVisible;
		internal LayoutRowInfoCollection()
		{
			innerList = new ArrayList();
		}

		internal int Count
		{
			get
			{
				return innerList.Count;
			}
		}

		internal bool Contains(LayoutRowInfo layoutRow)
		{
			return innerList.Contains(layoutRow);
		}

		internal LayoutRowInfo this[int index]
		{
			get
			{
				return (LayoutRowInfo)innerList[index];
			}
		}

		internal void Add(LayoutRowInfo layoutRow)
		{
			innerList.Add(layoutRow);
		}

		internal void Insert(LayoutRowInfo layoutRow)
		{
			Insert(0, layoutRow);
		}

		internal void Insert(int index, LayoutRowInfo layoutRow)
		{
			innerList.Insert(index, layoutRow);
		}

		internal void Clear()
		{
			Clear(true);
		}

		internal void Clear(bool releaseCells)
		{
			if(releaseCells)
			{
				foreach(LayoutRowInfo layoutRow in this)
				{
					foreach(LayoutItem cell in layoutRow.Items)
					{
						cell.BoundRow = null;
					}
					layoutRow.Items.Clear();
				}
			}
			innerList.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return innerList.GetEnumerator();
		}

		internal int Height
		{
			get
			{
				return height;
			}
		}

		internal void Sort()
		{
			innerList.Sort(new LayoutRowInfoCollection.LocationComparer());
		}

		internal void SetTop(int startTop, int availableHeight)
		{
			int top = startTop;
			int count = 0;
			int countVisible = 0;
			height = 0;
			foreach(LayoutRowInfo layoutRow in innerList)
			{
				Point location;
				location = layoutRow.Location;
				location.Y = top;
				layoutRow.Location = location;
				top += layoutRow.Height;
				height += layoutRow.Height;

				if(layoutRow.rowType != LayoutRowType.ColumnHeader &&
					layoutRow.rowType != LayoutRowType.Space)
				{
					++count;
				}

				if (layoutRow.rowType != LayoutRowType.EmptyRow &&
					layoutRow.rowType != LayoutRowType.Space &&
					layoutRow.rowType != LayoutRowType.ColumnHeader)
				{
					if (layoutRow.Location.Y + layoutRow.Height <= startTop + availableHeight)
					{
						countVisible++;

					}

				}
			}
            this.countVisible = countVisible;


		}

		internal int CountVisible
		{
			get
			{
				return countVisible;
			}
		}

		internal LayoutRowInfo Find(LayoutRowType layoutRowType, Janus.Data.JanusRow row, bool clearFromList)
		{
			if(row == null)
			{
				return null;
			}

			foreach(LayoutRowInfo layoutRow in this)
			{
				if(layoutRow.rowType == layoutRowType &&
					layoutRow.dataRow == row)
				{
                    if(clearFromList)
                    {
                        innerList.Remove(layoutRow);
                    }

                    return(layoutRow);
				}
			}
			return null;
		}

		internal int IndexOfColumnHeader(GridEXTable table)
		{
			for(int i = 0; i < innerList.Count; i++)
			{
				LayoutRowInfo layoutRow = this[i];
				if(layoutRow.rowType == LayoutRowType.ColumnHeader && layoutRow.Table == table)
				{
					return i;
				}
			}
			return -1;
		}

		internal LayoutRowInfoCollection Clone()
		{
			LayoutRowInfoCollection copy = new LayoutRowInfoCollection();
			foreach(LayoutRowInfo layoutRow in this)
			{
				copy.Add(layoutRow);
			}
			return copy;
		}
		internal ArrayList GetInnerList()
		{
			return innerList;
		}

		#region class LocationComparer

		internal class LocationComparer : IComparer
		{
			int IComparer.Compare(object x, object y)
			{
				LayoutRowInfo first = x as LayoutRowInfo;
				LayoutRowInfo second = y as LayoutRowInfo;
				Point location = first.Location;
				return location.Y.CompareTo(second.Location.Y);
			}
		}
		#endregion // class LocationComparer
	}
}
