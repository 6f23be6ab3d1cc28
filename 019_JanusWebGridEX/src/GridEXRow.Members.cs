// Members of the row that the grid, its conditions and its exporter call under short names.
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEXRow
	{
		/// <summary>
		/// The bound row that this grid row shows.
		/// </summary>
		internal JanusRow a()
		{
			return this.logicalRow;
		}

		/// <summary>
		/// Whether the indent cells being written stand beside the row itself (true), not beside the column headers
		/// written before it (false), where the row's tree line does not turn to it.
		/// </summary>
		internal bool aqk = true;

		/// <summary>
		/// The row's level in a self-referencing table: the number of its parent records in its own table.
		/// </summary>
		internal int GetIndent()
		{
			int level = 0;
			for (GridEXRow parent = this.ParentRow; parent != null && parent.Table == this.Table && parent.RowType == RowType.Record; parent = parent.ParentRow)
			{
				level++;
			}
			return level;
		}

		/// <summary>
		/// The row's id in the postbacks aimed at it: the grid's client id and the row's position in its data
		/// source manager ("{client id}_R{position}"), as the grid's row lookup reads it.
		/// </summary>
		internal string RowID
		{
			get { return string.Format("{0}_R{1}", this.GridEX.ClientID, this.ManagerPosition); }
		}

		/// <summary>
		/// The bound row the grid row shows (LogicalRow).
		/// </summary>
		internal JanusRow b()
		{
			return this.LogicalRow;
		}

		/// <summary>
		/// Whether the row has child rows to show under it in its group.
		/// </summary>
		internal bool HasChildInGroup()
		{
			return this.Children > 0;
		}
	}
}
