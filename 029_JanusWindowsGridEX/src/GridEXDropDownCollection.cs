// The drop-down grids that a grid's columns can show as their lists.
using System.Collections;

namespace Janus.Windows.GridEX
{
	public class GridEXDropDownCollection : CollectionBase
	{
		private GridEX gridEX;

		internal GridEXDropDownCollection(GridEX gridEX)
		{
			this.gridEX = gridEX;
		}

		public GridEX GridEX
		{
			get { return this.gridEX; }
		}

		public GridEXDropDown this[int index]
		{
			get { return (GridEXDropDown)this.InnerList[index]; }
		}

		public GridEXDropDown Add(GridEXDropDown dropDown)
		{
			dropDown.DropDownCollection = this;
			this.InnerList.Add(dropDown);
			return dropDown;
		}

		public void Remove(GridEXDropDown dropDown)
		{
			if (dropDown.DropDownCollection == this)
			{
				dropDown.DropDownCollection = null;
			}
			this.InnerList.Remove(dropDown);
		}

		public bool Contains(GridEXDropDown dropDown)
		{
			return this.InnerList.Contains(dropDown);
		}

		public int IndexOf(GridEXDropDown dropDown)
		{
			return this.InnerList.IndexOf(dropDown);
		}
	}
}
