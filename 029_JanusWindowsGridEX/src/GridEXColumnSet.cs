// A set of columns laid out together in a table: a grid of ColumnCount columns in which each column takes a
// row and column index and spans; the set has its own header, width and position among the sets.
using System.Collections;
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXColumnSet : JanusCollectionElement
	{
		private ArrayList columns = new ArrayList();
		private int columnCount = 1;
		private int[] columnWidths = new int[] { 100 };

		public GridEXColumnSet()
		{
		}

		public string Key { get; set; } = "";
		public string Caption { get; set; } = "";
		public string HeaderToolTip { get; set; } = "";
		public bool Visible { get; set; } = true;
		public int Position { get; set; }
		public GridEXTable Table { get; set; }
		public GridEXFormatStyle HeaderStyle { get; set; } = new GridEXFormatStyle();
		public string HeaderImageKey { get; set; } = "";
		public int HeaderImageIndex { get; set; } = -1;
		public bool AllowSize { get; set; } = true;
		public bool AllowDrag { get; set; } = true;
		public bool ShowInFieldChooser { get; set; } = true;

		public int ColumnCount
		{
			get { return this.columnCount; }
			set
			{
				if (value < 1)
				{
					value = 1;
				}
				int[] widths = new int[value];
				for (int i = 0; i < value; i++)
				{
					widths[i] = i < this.columnWidths.Length ? this.columnWidths[i] : 100;
				}
				this.columnWidths = widths;
				this.columnCount = value;
			}
		}

		// The width of the set: the sum of its column widths.
		public int Width
		{
			get
			{
				int width = 0;
				foreach (int columnWidth in this.columnWidths)
				{
					width += columnWidth;
				}
				return width;
			}
			set
			{
				int each = value / this.columnCount;
				for (int i = 0; i < this.columnCount; i++)
				{
					this.columnWidths[i] = i == this.columnCount - 1 ? value - each * (this.columnCount - 1) : each;
				}
			}
		}

		public int GetColumnWidth(int column)
		{
			return this.columnWidths[column];
		}

		public void SetColumnWidth(int column, int width)
		{
			this.columnWidths[column] = width;
		}

		// The column placed at the given row and column of the set, or null.
		public GridEXColumn this[int row, int column]
		{
			get
			{
				foreach (GridEXColumn gridColumn in this.columns)
				{
					if (gridColumn.RowIndex <= row && row < gridColumn.RowIndex + gridColumn.RowSpan
						&& gridColumn.ColumnIndex <= column && column < gridColumn.ColumnIndex + gridColumn.ColumnSpan)
					{
						return gridColumn;
					}
				}
				return null;
			}
		}

		public void Add(GridEXColumn column, int row, int columnIndex)
		{
			column.RowIndex = row;
			column.ColumnIndex = columnIndex;
			column.ColumnSet = this;
			if (!this.columns.Contains(column))
			{
				this.columns.Add(column);
			}
		}

		public void Remove(GridEXColumn column)
		{
			if (this.columns.Contains(column))
			{
				this.columns.Remove(column);
				column.ColumnSet = null;
			}
		}

		// Once the table's ColumnSetRowCount changed: a column placed below the last row moves to the last row, and a
		// span past it is cut at it.
		internal void FitToRowCount()
		{
			int rowCount = this.Table == null ? int.MaxValue : this.Table.ColumnSetRowCount;
			foreach (GridEXColumn column in this.columns)
			{
				if (column.RowIndex >= rowCount)
					column.RowIndex = rowCount - 1;
				if (column.RowIndex + column.RowSpan > rowCount)
					column.RowSpan = rowCount - column.RowIndex;
			}
		}

		// The format of the set's header text.
		internal Janus.Windows.GridEX.Internal.TextFormat GetHeaderFormat(GridEXFormatStyle style, bool useTextRenderer)
		{
			return Janus.Windows.GridEX.Internal.JNSCK.GetStringFormatter(style, useTextRenderer);
		}
	}
}
