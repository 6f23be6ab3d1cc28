// A cell of a grid row.
namespace Janus.Windows.GridEX
{
	public class GridEXCell
	{
		private GridEXRow row;
		private GridEXColumn column;

		internal GridEXCell(GridEXRow row, GridEXColumn column)
		{
			this.row = row;
			this.column = column;
		}

		public GridEXRow Row
		{
			get { return this.row; }
		}

		public GridEXColumn Column
		{
			get { return this.column; }
		}

		// The kind of content the cell shows: its column's type.
		public ColumnType CellDisplayType
		{
			get { return this.column.ColumnType; }
		}

		public EditType EditType
		{
			get { return this.column.EditType; }
		}

		public object Value
		{
			get
			{
				Janus.Data.JanusRow dataRow = this.row.a();
				return dataRow == null ? null : dataRow.GetValue(this.column);
			}
			set
			{
				Janus.Data.JanusRow dataRow = this.row.a();
				if (dataRow != null)
				{
					dataRow.SetValue(this.column, value);
					this.DataChanged = true;
				}
			}
		}

		public string Text
		{
			get
			{
				object value = this.Value;
				return value == null || value == System.DBNull.Value ? "" : value.ToString();
			}
		}

		public System.Drawing.Image Image { get; set; }
		public bool DataChanged { get; set; }
	}
}
