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
		internal bool indentsBesideRow = true;

		/// <summary>
		/// Whether selecting the row raises SelectionChanged even while it is already the one selected row
		/// (GridEX.SelectRow(row, makeCurrent)); nothing sets it, so selecting the selected row again raises no event.
		/// </summary>
		internal bool reselectRaisesSelectionChanged;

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

		private bool editingBeforeUpdate;

		/// <summary>
		/// The grid writes posted values into the row: meanwhile the row counts as in edit, so that a value set on its
		/// cells (by the grid or an event handler) is not committed by a BeginEdit/EndEdit of its own (GridEX.SetValue);
		/// afterwards the row's edit state is what it was.
		/// </summary>
		internal void SetUpdating(bool updating)
		{
			if (updating)
			{
				this.editingBeforeUpdate = this.isEditing;
				this.isEditing = true;
			}
			else
			{
				this.isEditing = this.editingBeforeUpdate;
			}
		}

		internal void d(bool updating)
		{
			this.SetUpdating(updating);
		}

		/// <summary>
		/// Takes the expanded state the client posted for the row.
		/// </summary>
		internal void h(bool expanded)
		{
			this.Expanded = expanded;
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
