// The named format styles of a grid, found by index or key.
using System.Collections;

namespace Janus.Windows.GridEX
{
	public class GridEXFormatStyleCollection : CollectionBase
	{
		private GridEX gridEX;

		internal GridEXFormatStyleCollection(GridEX gridEX)
		{
			this.gridEX = gridEX;
		}

		public GridEX GridEX
		{
			get { return this.gridEX; }
			internal set { this.gridEX = value; }
		}

		public GridEXFormatStyle this[int index]
		{
			get { return (GridEXFormatStyle)this.InnerList[index]; }
		}

		public GridEXFormatStyle this[string key]
		{
			get
			{
				int index = this.IndexOf(key);
				return index == -1 ? null : this[index];
			}
		}

		public GridEXFormatStyle Add(GridEXFormatStyle style)
		{
			this.InnerList.Add(style);
			return style;
		}

		public void Remove(GridEXFormatStyle style)
		{
			this.InnerList.Remove(style);
		}

		public bool Contains(GridEXFormatStyle style)
		{
			return this.InnerList.Contains(style);
		}

		public int IndexOf(GridEXFormatStyle style)
		{
			return this.InnerList.IndexOf(style);
		}

		public int IndexOf(string key)
		{
			for (int i = 0; i < this.InnerList.Count; i++)
			{
				if (string.Compare(this[i].Key, key, true) == 0)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
