// A total shown in a group header.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEXGroupHeaderTotal : JanusGroupTotalBase
	{
		private GridEXFormatStyle formatStyle;
		private GridEXColumn columnAlign;

		public GridEXGroupHeaderTotal()
		{
		}

		public string Key
		{
			get { return this.BaseKey; }
			set { this.BaseKey = value; }
		}

		// The column whose values the total aggregates.
		public GridEXColumn Column
		{
			get { return this.BaseField as GridEXColumn; }
			set { this.BaseField = value; }
		}

		public GridEXTable Table
		{
			get { return this.BaseTable as GridEXTable; }
		}

		// The column under which the total is shown in the group header.
		public GridEXColumn ColumnAlign
		{
			get { return this.columnAlign; }
			set { this.columnAlign = value; }
		}

		// The format of the total's cell, merged over the group row's.
		public GridEXFormatStyle FormatStyle
		{
			get
			{
				if (this.formatStyle == null)
					this.formatStyle = new GridEXFormatStyle();
				return this.formatStyle;
			}
			set { this.formatStyle = value; }
		}

		// The table's totals, among which this one stands.
		internal GridEXGroupHeaderTotalCollection GetTotals()
		{
			return this.BaseParentCollection as GridEXGroupHeaderTotalCollection;
		}
	}
}
