using System.Collections.Generic;
using System.Xml;

namespace Janus.Windows.GridEX.Export
{
	/// <summary>
	/// A row of an exported spreadsheet: its cells in column order.
	/// </summary>
	internal class ExcelXmlRow
	{
		private List<ExcelXmlCell> cells = new List<ExcelXmlCell>();

		internal List<ExcelXmlCell> Cells
		{
			get { return this.cells; }
		}

		/// <summary>
		/// Gives each cell the ID of its style in the workbook's style list. Without format styles only the
		/// number format is kept.
		/// </summary>
		internal void RegisterStyles(ExcelXmlStyleCollection styles, bool includeFormatStyle)
		{
			foreach (ExcelXmlCell cell in this.cells)
			{
				cell.ApplyNumberFormat();
				if (!includeFormatStyle)
				{
					ExcelXmlStyle style = cell.Style;
					style.ForeColor = System.Drawing.Color.Empty;
					style.BackColor = System.Drawing.Color.Empty;
					style.FontName = "";
					style.FontSize = 0;
					style.Bold = style.Italic = style.Underline = false;
					style.HorizontalAlignment = null;
				}
				cell.StyleID = styles.a(cell.Style);
			}
		}

		internal void WriteXml(XmlTextWriter writer, string prefix, string ns)
		{
			writer.WriteStartElement("Row");
			foreach (ExcelXmlCell cell in this.cells)
			{
				cell.Write(writer, prefix, ns, 0);
			}
			writer.WriteEndElement();
		}
	}
}
