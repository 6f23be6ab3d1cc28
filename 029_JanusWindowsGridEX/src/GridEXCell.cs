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

		public GridEX GridEX
		{
			get { return this.row.GridEX; }
		}

		// The group header total a group row shows in this cell: the one of the column's table aligned to the column;
		// null in other rows or when none is.
		internal GridEXGroupHeaderTotal HeaderTotal
		{
			get
			{
				if (this.row.RowType != RowType.GroupHeader || this.column.Table == null)
					return null;
				foreach (GridEXGroupHeaderTotal total in this.column.Table.GroupHeaderTotals)
				{
					if (total.ColumnAlign == this.column)
						return total;
				}
				return null;
			}
		}

		// The style the format conditions that target the cell's column give it.
		private GridEXFormatStyle conditionStyle;

		internal void a(GridEXFormatStyle style, bool allowMerge)
		{
			this.conditionStyle = GridEXFormatStyle.Combine(this.conditionStyle, style, allowMerge);
		}

		// Whether the format conditions have given the cell a style; cleared, the cell takes them anew when its row
		// is formatted again.
		internal bool bvi
		{
			get { return this.conditionStyle != null; }
			set
			{
				if (!value)
					this.conditionStyle = null;
			}
		}

		// The cell's style from the format conditions; null when none applies.
		internal GridEXFormatStyle ApplyFormatStyle()
		{
			return this.conditionStyle;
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
				Janus.Data.JanusRow dataRow = this.row.GetJanusRow();
				// A total row or group footer shows the column's total over the rows of its parent (all rows, or the group).
				if (dataRow is Janus.Data.JanusTotalRow)
					return dataRow.ParentRow.GetTotal(this.column, this.column.AggregateFunction);
				return dataRow == null ? null : dataRow.GetValue(this.column);
			}
			set
			{
				Janus.Data.JanusRow dataRow = this.row.GetJanusRow();
				if (dataRow != null)
				{
					this.KeepNewRowValue(value);
					dataRow.SetValue(this.column, value);
					this.DataChanged = true;
				}
			}
		}

		// The value given to a cell of the new row, which has no data row to hold it until its edit begins.
		private object newRowValue;

		private void KeepNewRowValue(object value)
		{
			if (this.row.RowType == RowType.NewRecord)
				this.newRowValue = value;
		}

		public string Text
		{
			get
			{
				object value = this.Value;
				// A value list or a drop-down that replaces values shows the text of the value's item or row.
				GridEXValueListItem item = value != null && this.column.HasValueList && this.column.ValueList.ReplaceValues ? this.column.ValueList[value] : null;
				if (item != null)
					return item.Text;
				if (value != null && this.column.DropDown != null && this.column.DropDown.ReplaceValues)
					return this.column.DropDown.GetMemberText(value, "", false);
				return value == null || value == System.DBNull.Value ? "" : value.ToString();
			}
		}

		// Whether the cell's value is a picture (an image or an icon), which a check box cell shows in place of its
		// check box.
		internal bool ValueIsIcon
		{
			get
			{
				object value = this.Value;
				return value is System.Drawing.Image || value is System.Drawing.Icon;
			}
		}

		// Once a new row's data row is made, a cell changed before writes its value into it.
		internal void WriteToNewDataRow()
		{
			if (this.DataChanged)
			{
				this.Value = this.row.RowType == RowType.NewRecord ? this.newRowValue : this.Value;
			}
		}

		// Whether the cell holds a value: neither null nor DBNull.
		public bool HasValue
		{
			get
			{
				object value = this.Value;
				return value != null && value != System.DBNull.Value;
			}
		}

		// The cell's own tooltip, shown before the column's CellToolTip setting.
		private string toolTipText = "";

		public string ToolTipText
		{
			get { return this.toolTipText; }
			set { this.toolTipText = value == null ? "" : value; }
		}

		public System.Drawing.Image Image { get; set; }
		private bool dataChanged;

		public bool DataChanged
		{
			get { return this.dataChanged; }
			set
			{
				this.dataChanged = value;
				if (value)
					this.row.DataChanged = true;
			}
		}

		// The error the cell's data reports, and whether the cell's image is the error image put there for it.
		private string errorText = "";
		private bool showsErrorImage;

		internal string ErrorText
		{
			get { return this.errorText; }
		}

		internal void a(string error)
		{
			this.errorText = error == null ? "" : error;
		}

		internal bool b()
		{
			return this.showsErrorImage;
		}

		internal void b(bool value)
		{
			this.showsErrorImage = value;
		}

		// The cell's own style, merged over its row's and column's styles when it is drawn.
		public GridEXFormatStyle FormatStyle { get; set; }

		// The size a bound image is drawn at; empty for the image's own size.
		public System.Drawing.Size ImageSize { get; set; }

		private int imageIndex = -1;
		private string imageKey = "";

		public int ImageIndex
		{
			get { return this.imageIndex; }
			set { this.imageIndex = value; }
		}

		public string ImageKey
		{
			get { return this.imageKey; }
			set { this.imageKey = value == null ? "" : value; }
		}

		internal GridEXFormatStyle GetCellStyle()
		{
			return this.FormatStyle;
		}

		internal void SetValue(object value, bool dataChanged)
		{
			Janus.Data.JanusRow dataRow = this.row.GetJanusRow();
			if (dataRow != null)
			{
				this.KeepNewRowValue(value);
				dataRow.SetValue(this.column, value);
			}
			if (dataChanged)
			{
				this.DataChanged = true;
			}
		}

		internal bool HasImage()
		{
			return this.Image != null || this.imageIndex >= 0 || this.imageKey.Length > 0;
		}

		// The cell's image: its own, else the one its key or index names in the image list.
		internal System.Drawing.Image GetImage(System.Windows.Forms.ImageList imageList)
		{
			if (this.Image != null || imageList == null)
			{
				return this.Image;
			}
			if (this.imageKey.Length > 0)
			{
				return imageList.Images.ContainsKey(this.imageKey) ? imageList.Images[this.imageKey] : null;
			}
			return this.imageIndex >= 0 && this.imageIndex < imageList.Images.Count ? imageList.Images[this.imageIndex] : null;
		}
	}
}
