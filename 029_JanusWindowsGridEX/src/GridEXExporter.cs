using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using Janus.Windows.GridEX.Export;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Exports the rows of a GridEX control as a spreadsheet in XML (SpreadsheetML): a header row with the
	/// captions of the visible columns, then one row for each exported record.
	/// </summary>
	public class GridEXExporter : Component
	{
		private GridEX gridEX;
		private ExportMode exportMode = ExportMode.AllRows;
		private bool includeFormatStyle = true;
		private bool includeExcelProcessingInstruction = true;
		private string sheetName = "Sheet1";

		/// <summary>
		/// Gets or sets the GridEX control whose rows are exported.
		/// </summary>
		[DefaultValue(null)]
		public GridEX GridEX
		{
			get { return this.gridEX; }
			set { this.gridEX = value; }
		}

		/// <summary>
		/// Gets or sets which rows are exported: all, the selected or the checked ones.
		/// </summary>
		[DefaultValue(ExportMode.AllRows)]
		public ExportMode ExportMode
		{
			get { return this.exportMode; }
			set
			{
				if (!Enum.IsDefined(typeof(ExportMode), value))
					throw new InvalidEnumArgumentException();
				this.exportMode = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the cells keep the colours, fonts and alignment of their format styles.
		/// </summary>
		[DefaultValue(true)]
		public bool IncludeFormatStyle
		{
			get { return this.includeFormatStyle; }
			set { this.includeFormatStyle = value; }
		}

		/// <summary>
		/// Gets or sets whether the document starts with the processing instruction that opens it in Excel.
		/// </summary>
		[DefaultValue(true)]
		public bool IncludeExcelProcessingInstruction
		{
			get { return this.includeExcelProcessingInstruction; }
			set { this.includeExcelProcessingInstruction = value; }
		}

		/// <summary>
		/// Gets or sets the name of the sheet that holds the rows.
		/// </summary>
		[DefaultValue("Sheet1")]
		public string SheetName
		{
			get { return this.sheetName; }
			set { this.sheetName = value; }
		}

		/// <summary>
		/// Writes the grid's rows to a stream.
		/// </summary>
		public void Export(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			if (this.gridEX == null || this.gridEX.RootTable == null)
				return;

			ExcelXmlWorkbook workbook = new ExcelXmlWorkbook();
			List<GridEXColumn> columns = this.GetExportedColumns();
			foreach (GridEXColumn column in columns)
			{
				workbook.GetColumns().Add(new ExcelXmlColumn(column.Width));
			}

			ExcelXmlRow header = new ExcelXmlRow();
			foreach (GridEXColumn column in columns)
			{
				ExcelXmlCell cell = new ExcelXmlCell();
				cell.IsText = true;
				cell.Text = column.Caption;
				cell.Style.Bold = true;
				header.Cells.Add(cell);
			}
			workbook.GetRows().Add(header);

			foreach (GridEXRow row in this.GetExportedRows())
			{
				if (row == null || row.RowType != RowType.Record)
					continue;
				ExcelXmlRow sheetRow = new ExcelXmlRow();
				foreach (GridEXColumn column in columns)
				{
					sheetRow.Cells.Add(this.CreateCell(row.Cells[column], column));
				}
				workbook.GetRows().Add(sheetRow);
			}

			XmlTextWriter writer = new XmlTextWriter(stream, new UTF8Encoding(false));
			workbook.Export(writer, this);
		}

		private List<GridEXColumn> GetExportedColumns()
		{
			List<GridEXColumn> columns = new List<GridEXColumn>();
			foreach (GridEXColumn column in this.gridEX.RootTable.Columns)
			{
				if (column.Visible)
					columns.Add(column);
			}
			columns.Sort(delegate(GridEXColumn x, GridEXColumn y) { return x.Position.CompareTo(y.Position); });
			return columns;
		}

		private IEnumerable<GridEXRow> GetExportedRows()
		{
			switch (this.exportMode)
			{
				case ExportMode.CheckedRows:
					return this.gridEX.GetCheckedRows();
				case ExportMode.SelectedRows:
					List<GridEXRow> rows = new List<GridEXRow>();
					foreach (GridEXSelectedItem item in this.gridEX.SelectedItems)
					{
						rows.Add(item.GetRow());
					}
					return rows;
				default:
					return this.gridEX.GetRows();
			}
		}

		private ExcelXmlCell CreateCell(GridEXCell gridCell, GridEXColumn column)
		{
			ExcelXmlCell cell = new ExcelXmlCell();
			object value = gridCell.Value;
			cell.Value = value;
			cell.Text = gridCell.Text;
			cell.FormatString = column.FormatString;
			cell.DataType = value == null || value == DBNull.Value ? TypeCode.Empty : Type.GetTypeCode(value.GetType());
			cell.IsText = cell.DataType == TypeCode.String || cell.DataType == TypeCode.Object || cell.DataType == TypeCode.Char;

			GridEXFormatStyle style = gridCell.FormatStyle ?? gridCell.Row.RowStyle;
			if (style != null)
			{
				cell.Style.ForeColor = style.ForeColor;
				cell.Style.BackColor = style.BackColor;
				cell.Style.FontName = style.FontName;
				cell.Style.FontSize = style.FontSize;
				cell.Style.Bold = style.FontBold == TriState.True;
				cell.Style.Italic = style.FontItalic == TriState.True;
				cell.Style.Underline = style.FontUnderline == TriState.True;
			}
			TextAlignment alignment = column.TextAlignment != TextAlignment.Empty ? column.TextAlignment : (style != null ? style.TextAlignment : TextAlignment.Empty);
			switch (alignment)
			{
				case TextAlignment.Near:
					cell.Style.HorizontalAlignment = "Left";
					break;
				case TextAlignment.Center:
					cell.Style.HorizontalAlignment = "Center";
					break;
				case TextAlignment.Far:
					cell.Style.HorizontalAlignment = "Right";
					break;
			}
			return cell;
		}
	}
}
