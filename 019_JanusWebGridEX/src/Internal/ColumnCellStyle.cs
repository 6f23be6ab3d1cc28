using System.Text;
using Janus.Data;

namespace Janus.Web.GridEX.Internal
{
	/// <summary>
	/// Style class of the cells of one column in the record, new-record, total and filter rows of a table. The table
	/// control keeps one for each column (its cell cache) and the column's cells share it; the cell that owns it
	/// writes its rules. Its kind follows the row kind of that cell.
	/// </summary>
	internal class ColumnCellStyle : InternalStyleBase
	{
		public ColumnCellStyle(GridEXCell cell, GridEXFormatStyle formatStyle)
			: base((IStyleClassOwner)cell, new GridEXFormatStyle(formatStyle), ColumnCellStyle.CellType(cell.Row.RowType), ((IStyleClassOwner)cell.Row).StyleClass)
		{
			this.ClassName = cell.Column.ColumnIDFS;
			this.ChildClassName = this.ClassName + "_0";
		}

		private static StyleType CellType(RowType rowType)
		{
			switch (rowType)
			{
				case RowType.NewRecord:
					return StyleType.NewRecordCell;
				case RowType.TotalRow:
					return StyleType.TotalCell;
				case RowType.FilterRow:
					return StyleType.FilterCell;
				default:
					return StyleType.RowCell;
			}
		}

		/// <summary>
		/// The owning cell writes the class's rules, once.
		/// </summary>
		public override void RegisterStyleSheetDefinition(StringBuilder styledefinition)
		{
			if (this.owner != null && !this.owner.IsRegistered)
			{
				this.owner.RegisterStyleSheetDefinition(styledefinition);
			}
		}

		/// <summary>
		/// The rule that gives the cells of a column the colours of a selected row: the cell class nested in the
		/// selected row's class (and, for a link column, the link in it). Empty when either style is a CSS class of
		/// the page or the selected style has no colours.
		/// </summary>
		internal static string RegisterSelectedStyleSheetDefinition(GridEXColumn column, GridEXFormatStyle selectedStyle, string selectedClassName, string className)
		{
			GridEXFormatStyle cellStyle = new GridEXFormatStyle(column.CellStyle);
			string colors = selectedStyle.GetColorsCss();
			if (cellStyle.isRegisteredStyleClass() || selectedStyle.isRegisteredStyleClass() || string.IsNullOrEmpty(colors))
			{
				return string.Empty;
			}

			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("\r.{0} .{1}{{{2}}}", selectedClassName, className, colors);
			if (column.ColumnType == ColumnType.Link)
			{
				sb.AppendFormat("\r.{0} .{1}_Link{{{2}}}", selectedClassName, className, colors);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Writes the selected-row rule for the inner element of a cell (its child class), where the cell's text sits.
		/// </summary>
		internal static void OutputDefinitionForGridRow(StyleType registerMode, GridEXFormatStyle selectedStyle, string className, GridEXCell cell, StringBuilder styledefinition)
		{
			InternalStyleBase styleClass = ((IStyleClassOwner)cell).StyleClass;
			if (styleClass == null || string.IsNullOrEmpty(styleClass.ChildClassName))
			{
				return;
			}
			styledefinition.Append(ColumnCellStyle.RegisterSelectedStyleSheetDefinition(cell.Column, selectedStyle, registerMode.ToString(), styleClass.ChildClassName));
		}
	}
}
