// A row as the grid shows it, over a Janus.Data row. No part holds this class; written from its callers
// (begun: the Janus.Data row under it, which its callers read as a(), and what that row already tells).
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXRow
	{
		private JanusRow dataRow;
		private GridEX gridEX;
		private GridEXFormatStyle rowStyle;

		internal GridEXRow(JanusRow dataRow, GridEX gridEX)
		{
			this.dataRow = dataRow;
			this.gridEX = gridEX;
		}

		public GridEX GridEX
		{
			get { return this.gridEX; }
		}

		// The Janus.Data row under this row.
		internal JanusRow a()
		{
			return this.dataRow;
		}

		public GridEXTable Table
		{
			get { return this.dataRow == null ? null : this.dataRow.Table as GridEXTable; }
		}

		public object DataRow
		{
			get { return this.dataRow == null ? null : this.dataRow.DataRow; }
		}

		public bool Expanded
		{
			get { return this.dataRow != null && this.dataRow.Expanded; }
			set
			{
				if (this.dataRow != null)
				{
					this.dataRow.Expanded = value;
				}
			}
		}

		public int Position
		{
			get { return this.dataRow == null ? -1 : this.dataRow.RowManagerPosition; }
		}

		// The kind of row, from the kind of Janus.Data row under it (the filter row and group footers are not
		// yet made by anything in this generation).
		public RowType RowType
		{
			get
			{
				if (this.dataRow is JanusNewDataRow)
				{
					return RowType.NewRecord;
				}
				if (this.dataRow is JanusGroupRow)
				{
					return RowType.GroupHeader;
				}
				if (this.dataRow is JanusTotalRow)
				{
					return RowType.TotalRow;
				}
				return RowType.Record;
			}
		}

		public GridEXFormatStyle RowStyle
		{
			get { return this.rowStyle; }
			set { this.rowStyle = value; }
		}
	}
}
