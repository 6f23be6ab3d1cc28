// The expanded state of the rows a postback expanded or collapsed: kept in the grid's view state by each row's path
// (its index under each of its parents, from the root row) and given back to the rows each time the grid binds,
// since the rows are made again from the data source on every request. The states hold for the root table's groups
// and sort keys they were kept under; other groups or sorts put the rows elsewhere, so the states are then dropped.
// The records checked by check box postbacks are kept and given back in the same way, by their places in their data
// lists, which no sort or group changes.
using System.Collections.Generic;
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		private const string ExpandedRowsKey = "ExpandedRows";
		private const string ExpandedRowsOrderKey = "ExpandedRowsOrder";

		/// <summary>
		/// Keeps the row's expanded state, in place of one kept for it before.
		/// </summary>
		internal void KeepExpandedState(JanusRow row)
		{
			string path = GetRowPath(row);
			if (path == null)
				return;
			Dictionary<string, bool> states = this.GetExpandedStates();
			states[path] = row.Expanded;
			List<string> entries = new List<string>();
			foreach (KeyValuePair<string, bool> state in states)
				entries.Add(state.Key + (state.Value ? "+" : "-"));
			this.ViewState[ExpandedRowsKey] = string.Join(";", entries.ToArray());
			this.ViewState[ExpandedRowsOrderKey] = this.GetRowOrder();
		}

		/// <summary>
		/// Gives the rows the expanded states kept for them, parents before their children.
		/// </summary>
		internal void RestoreExpandedStates()
		{
			if (this.DataSourceManager.RootRow == null)
				return;
			if (this.ViewState[ExpandedRowsKey] != null && (this.ViewState[ExpandedRowsOrderKey] as string) != this.GetRowOrder())
			{
				this.ViewState[ExpandedRowsKey] = null;
				this.ViewState[ExpandedRowsOrderKey] = null;
				return;
			}
			List<string> paths = new List<string>(this.GetExpandedStates().Keys);
			paths.Sort((x, y) => x.Split('.').Length.CompareTo(y.Split('.').Length));
			Dictionary<string, bool> states = this.GetExpandedStates();
			foreach (string path in paths)
			{
				JanusRow row = FindRowByPath(this.DataSourceManager.RootRow, path);
				if (row != null && row.Expanded != states[path])
					this.ToggleRow(row, false);
			}
		}

		private const string CheckedRowsKey = "CheckedRows";

		/// <summary>
		/// Keeps the checked records, by their record paths, once a check box postback changed them.
		/// </summary>
		internal void KeepCheckedStates()
		{
			List<string> paths = new List<string>();
			foreach (JanusRow row in this.DataSourceManager.GetCheckedRows())
				paths.Add(GetRecordPath(row));
			this.ViewState[CheckedRowsKey] = string.Join(";", paths.ToArray());
		}

		/// <summary>
		/// Checks again the records kept as checked, and those under them.
		/// </summary>
		internal void RestoreCheckedStates(JanusRow row)
		{
			string kept = this.ViewState[CheckedRowsKey] as string;
			if (string.IsNullOrEmpty(kept) || row == null)
				return;
			if (row is JanusDataRow && System.Array.IndexOf(kept.Split(';'), GetRecordPath(row)) >= 0)
				row.IsChecked = true;
			if (row.ChildrenLoaded)
				foreach (JanusRow child in row.Rows)
					RestoreCheckedStates(child);
		}

		// The record's index in its data list after those of the records above it ("0.2"): the same record under
		// any sort or grouping.
		private static string GetRecordPath(JanusRow row)
		{
			List<string> indexes = new List<string>();
			for (JanusRow current = row; current != null; current = current.ParentRow)
			{
				if (current is JanusDataRow)
					indexes.Insert(0, ((JanusDataRow)current).DataRowIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			return string.Join(".", indexes.ToArray());
		}

		// The root table's groups and sort keys, by column key and order.
		private string GetRowOrder()
		{
			System.Text.StringBuilder order = new System.Text.StringBuilder();
			if (this.RootTable != null)
			{
				foreach (GridEXGroup group in this.RootTable.Groups)
					order.Append(group.Column == null ? "" : group.Column.Key).Append(group.SortOrder == SortOrder.Descending ? "-" : "+").Append(',');
				order.Append('|');
				foreach (GridEXSortKey key in this.RootTable.SortKeys)
					order.Append(key.Column == null ? "" : key.Column.Key).Append(key.SortOrder == SortOrder.Descending ? "-" : "+").Append(',');
			}
			return order.ToString();
		}

		private Dictionary<string, bool> GetExpandedStates()
		{
			Dictionary<string, bool> states = new Dictionary<string, bool>();
			string kept = this.ViewState[ExpandedRowsKey] as string;
			if (string.IsNullOrEmpty(kept))
				return states;
			foreach (string entry in kept.Split(';'))
			{
				if (entry.Length > 1)
					states[entry.Substring(0, entry.Length - 1)] = entry[entry.Length - 1] == '+';
			}
			return states;
		}

		// The row's index under each of its parents, from the root row down ("0.2"); null for a row under no root.
		private static string GetRowPath(JanusRow row)
		{
			List<string> indexes = new List<string>();
			for (JanusRow current = row; current.ParentRow != null; current = current.ParentRow)
			{
				int index = current.ParentRow.Rows.IndexOf(current);
				if (index < 0)
					return null;
				indexes.Insert(0, index.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
			return indexes.Count == 0 ? null : string.Join(".", indexes.ToArray());
		}

		private static JanusRow FindRowByPath(JanusRow root, string path)
		{
			JanusRow row = root;
			foreach (string part in path.Split('.'))
			{
				int index;
				if (!int.TryParse(part, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out index) || index >= row.Rows.Count)
					return null;
				row = row.Rows[index];
			}
			return row;
		}
	}
}
