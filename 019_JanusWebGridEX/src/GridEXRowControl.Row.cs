// Members of the row control GridEXRowControl that its parts use: the row it renders (held in row, GridEXRowControl.RecordRow.cs), that row's grid,
// the control that renders the row's table (GetTableControl(), whose current row, row headers and widths the parts use), the
// class the row renders with while selected (GetSelectedStyleClass()), the style it renders with (RowStyle), the width of the row's own
// table (GetRowWidth()), the columns of its cell table (WriteColumns(writer)) and its cells (WriteCells(writer, style)), and the postbacks aimed at
// the row, which its grid handles.
namespace Janus.Web.GridEX
{
	internal partial class GridEXRowControl
	{
		internal GridEXRowControl(GridEXRow row)
		{
			this.row = row;
		}

		/// <summary>
		/// Whether the row control has written its filter or new row, which it writes once.
		/// </summary>
		private bool fixedRowWritten;

		internal GridEXRow Row
		{
			get { return this.row; }
		}

		internal GridEX GridEX
		{
			get { return this.row.GridEX; }
		}

		internal GridEXTableControl GetTableControl()
		{
			return this.row.Table.GetTableControl();
		}

		internal Janus.Web.GridEX.Internal.InternalStyleBase GetSelectedStyleClass()
		{
			return ((IStyleClassOwner)this.row).SelectedStyleClass;
		}

		/// <summary>
		/// The style the row renders with: its style class's, none while the row has no class.
		/// </summary>
		internal GridEXFormatStyle RowStyle
		{
			get
			{
				Janus.Web.GridEX.Internal.InternalStyleBase styleClass = ((IStyleClassOwner)this.row).StyleClass;
				return styleClass == null ? null : styleClass.Style;
			}
		}

		/// <summary>
		/// The width in pixels of the table that holds the row's cells: the row width its table control works out.
		/// </summary>
		internal int GetRowWidth()
		{
			return this.GetTableControl().RowWidth;
		}

		/// <summary>
		/// Writes a column of the row's cell table for each visible column of the row's table, in their order, as
		/// wide as the column.
		/// </summary>
		private void WriteColumns(System.Web.UI.HtmlTextWriter writer)
		{
			foreach (GridEXColumn column in this.Row.Table.Columns.SortedColumns)
			{
				if (column.Visible)
				{
					if (!column.Width.IsEmpty)
					{
						writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Width, column.Width.ToString());
					}
					writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Col);
					writer.RenderEndTag();
				}
			}
		}

		/// <summary>
		/// Writes the row's cells, one for each visible column of the row's table in their order, each through the
		/// cell's own writer for the row's kind, with the row's style.
		/// </summary>
		private void WriteCells(System.Web.UI.HtmlTextWriter writer, GridEXFormatStyle rowStyle)
		{
			foreach (GridEXColumn column in this.Row.Table.Columns.SortedColumns)
			{
				if (column.Visible)
				{
					this.Row.Cells[column].OuputCell(writer, rowStyle);
				}
			}
		}

		/// <summary>
		/// A postback aimed at the row is handled by the row's grid, which dispatches the row events.
		/// </summary>
		void System.Web.UI.IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			((System.Web.UI.IPostBackEventHandler)this.GridEX).RaisePostBackEvent(eventArgument);
		}
	}
}
