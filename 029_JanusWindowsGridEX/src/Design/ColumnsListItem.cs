using System.ComponentModel;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// What the column sets designer's property grid shows for a column of a set: its key and caption, its place
	/// in the set (row, column and spans) and its width.
	/// </summary>
	internal class ColumnsListItem
	{
		private readonly GridEXColumn column;

		internal ColumnsListItem(GridEXColumn column)
		{
			this.column = column;
		}

		[Description("The key of the column."), ReadOnly(true)]
		public string Key
		{
			get { return this.column.Key; }
		}

		[Description("The caption of the column.")]
		public string Caption
		{
			get { return this.column.Caption; }
			set { this.column.Caption = value; }
		}

		[Description("The row of the column set the column starts in.")]
		public int RowIndex
		{
			get { return this.column.RowIndex; }
			set { this.column.RowIndex = value < 0 ? 0 : value; }
		}

		[Description("The column of the column set the column starts in.")]
		public int ColumnIndex
		{
			get { return this.column.ColumnIndex; }
			set { this.column.ColumnIndex = value < 0 ? 0 : value; }
		}

		[Description("The number of rows of the column set the column takes.")]
		public int RowSpan
		{
			get { return this.column.RowSpan; }
			set { this.column.RowSpan = value < 1 ? 1 : value; }
		}

		[Description("The number of columns of the column set the column takes.")]
		public int ColumnSpan
		{
			get { return this.column.ColumnSpan; }
			set { this.column.ColumnSpan = value < 1 ? 1 : value; }
		}

		[Description("The width of the column.")]
		public int Width
		{
			get { return this.column.Width; }
			set { this.column.Width = value; }
		}
	}
}
