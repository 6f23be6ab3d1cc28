// Members of the row that its renderers, cells and style classes read: its alternate flag, its style class and the
// reset of that class, its data row and the values in it.
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
	public partial class GridEXRow
	{
		/// <summary>
		/// Whether the column headers of the row's table are being written before this row.
		/// </summary>
		internal bool IsWritingHeaders()
		{
			return this.Table != null && this.Table.headersBeforeRow == this;
		}

		internal bool AlternateRow
		{
			get { return this.isAlternate; }
		}

		internal InternalStyleBase StyleClass
		{
			get { return this.styleClass; }
		}

		internal void ResetStyleClass()
		{
			this.ResetStyle();
		}

		internal bool IsNewRow
		{
			get { return this.RowType == RowType.NewRecord; }
		}

		/// <summary>
		/// The data row the grid row shows.
		/// </summary>
		internal Janus.Data.JanusRow DataRow
		{
			get { return this.logicalRow; }
		}

		/// <summary>
		/// The column's value in the data row, as the data source holds it.
		/// </summary>
		internal object GetRawData(GridEXColumn column)
		{
			return column.GetValue(this.logicalRow);
		}

		internal object GetDataRowProp(string dataMember)
		{
			return this.GetValue(dataMember);
		}

		/// <summary>
		/// The control that renders the row's table, with its per-rendering state.
		/// </summary>
		internal GridEXTableControl GetRenderInfo()
		{
			return this.Table.GetTableControl();
		}
	}
}
