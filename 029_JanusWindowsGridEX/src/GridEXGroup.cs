// A grouping of the rows by a column or by a custom group. No part holds this class; written from its callers.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXGroup : JanusGroupBase
	{
		private GridEXCustomGroup customGroup;

		public GridEXGroup()
		{
		}

		public GridEXGroup(GridEXColumn column) : base(column)
		{
		}

		public GridEXGroup(GridEXColumn column, SortOrder sortOrder)
			: base(column, sortOrder == SortOrder.Descending ? Janus.Data.SortOrder.Descending : Janus.Data.SortOrder.Ascending)
		{
		}

		public GridEXGroup(GridEXCustomGroup customGroup)
		{
			this.customGroup = customGroup;
		}

		public GridEXCustomGroup CustomGroup
		{
			get { return this.customGroup; }
			set { this.customGroup = value; }
		}
	}
}
