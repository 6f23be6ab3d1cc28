// The format conditions of a table.
using System.Collections;

namespace Janus.Windows.GridEX
{
	public class GridEXFormatConditionCollection : CollectionBase
	{
		// The table the conditions belong to.
		internal GridEXTable table;

		internal GridEXFormatConditionCollection(GridEXTable table)
		{
			this.table = table;
		}

		public GridEXTable Table
		{
			get { return this.table; }
		}

		public GridEXFormatCondition this[int index]
		{
			get { return (GridEXFormatCondition)this.InnerList[index]; }
		}

		public GridEXFormatCondition Add(GridEXFormatCondition condition)
		{
			this.List.Add(condition);
			return condition;
		}

		public void AddRange(GridEXFormatCondition[] conditions)
		{
			foreach (GridEXFormatCondition condition in conditions)
			{
				this.Add(condition);
			}
		}

		public void Remove(GridEXFormatCondition condition)
		{
			this.List.Remove(condition);
		}

		public int IndexOf(GridEXFormatCondition condition)
		{
			return this.InnerList.IndexOf(condition);
		}

		public bool Contains(GridEXFormatCondition condition)
		{
			return this.InnerList.Contains(condition);
		}

		// A condition added or removed on a grid shows the grid's rows again in their styles.
		protected override void OnInsertComplete(int index, object value)
		{
			((GridEXFormatCondition)value).SetCollection(this);
			this.RefreshGrid();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((GridEXFormatCondition)value).SetCollection(null);
			this.RefreshGrid();
		}

		private void RefreshGrid()
		{
			if (this.table.GridEX != null)
				this.table.GridEX.Refresh();
		}

		protected override void OnClear()
		{
			foreach (GridEXFormatCondition condition in this.InnerList)
			{
				condition.SetCollection(null);
			}
		}
	}
}
