using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel.Design.Serialization;
using System.IO.IsolatedStorage;

namespace Janus.Windows.GridEX.Export
{
	internal class ExcelXmlWorkbook
	{
		private List<ExcelXmlRow> rows;

		private List<ExcelXmlColumn> columns;

		private ExcelXmlStyleCollection styles;

		private string prefix;

		private string namespaceUri;

		internal ExcelXmlWorkbook()
		{
			rows = new List<ExcelXmlRow>();
			styles = new ExcelXmlStyleCollection();
			columns = new List<ExcelXmlColumn>();
            prefix = "o";
            namespaceUri = "urn:schemas-microsoft-com:office:spreadsheet";
        }

		[SpecialName]
		internal List<ExcelXmlRow> GetRows()
		{
			return rows;
		}

		[SpecialName]
		internal ExcelXmlStyleCollection GetStyles()
		{
			return styles;
		}

		[SpecialName]
		internal List<ExcelXmlColumn> GetColumns()
		{
			return columns;
		}

		internal void Export(XmlTextWriter writer, GridEXExporter exporter)
		{
			foreach (ExcelXmlRow row in rows)
				row.RegisterStyles(styles, exporter.IncludeFormatStyle);

			{
				Hashtable colors = new Hashtable();
				foreach (ExcelXmlStyle style in styles.a())
				{
					if (style.HasColors())
					{
						string color = style.FormatColor(style.GetForeColor());
						if (color.Length > 0 && !colors.Contains(color))
						{
							colors.Add(color, color);
						}

						color = style.FormatColor(style.GetBackColor());
						if (color.Length > 0 && !colors.Contains(color))
						{
							colors.Add(color, color);
						}
					}
				}

				writer.Indentation = 1;
				writer.Formatting = Formatting.Indented;
				writer.Namespaces = true;
				writer.WriteStartDocument();
				if (exporter.IncludeExcelProcessingInstruction)
				{
					string instruction = "progid=\"Excel.Sheet\"";  
					writer.WriteProcessingInstruction("mso-application", instruction);
				}

				writer.WriteStartElement("", "Workbook", namespaceUri);
				writer.WriteAttributeString("xmlns", prefix, null, namespaceUri);
				writer.WriteAttributeString("xmlns", "x", null, "urn:schemas-microsoft-com:office:excel");
				writer.WriteAttributeString("xmlns", "ss", null, "urn:schemas-microsoft-com:office:spreadsheet");
				writer.WriteAttributeString("xmlns", "html", null, "http://www.w3.org/TR/REC-html40");

				if (colors.Count > 0)
				{
					writer.WriteStartElement("Metadata" , "urn:schemas-microsoft-com:office:spreadsheet");
					writer.WriteStartElement("json");
					int index = 0;
					foreach (string color in colors.Values)
					{
						index++;
						if (index > 40)
							break;

						writer.WriteStartElement("Data");
						writer.WriteElementString("Index", index + "");
						writer.WriteElementString("Url", color);
						writer.WriteEndElement();
					}
                    writer.WriteEndElement();
					writer.WriteEndElement();
				}

				WriteSheet(writer, exporter.SheetName);
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Flush();
			}
		}

		private void WriteSheet(XmlTextWriter writer, string sheetName)
		{
			WriteStyles(writer);
			writer.WriteStartElement(prefix, "Worksheet", namespaceUri);
			writer.WriteStartAttribute(prefix, "Name", namespaceUri);
			writer.WriteString(sheetName);
			writer.WriteEndAttribute();
			WriteTable(writer);
			writer.WriteEndElement();
		}

		private void WriteStyles(XmlTextWriter writer)
		{
			if (styles.a().Count > 0)
			{
				writer.WriteStartElement("Styles");
				foreach (ExcelXmlStyle style in styles.a())
				{
					style.WriteXml(writer, prefix, namespaceUri);
				}
				writer.WriteEndElement();
			}
		}

		private void WriteTable(XmlTextWriter writer)
		{
			if (rows.Count > 0)
			{
				writer.WriteStartElement("Table");
				foreach (ExcelXmlColumn column in columns)
				{
					column.a(writer, prefix, namespaceUri);
				}
				foreach (ExcelXmlRow row in rows)
				{
					row.WriteXml(writer, prefix, namespaceUri);
				}
				writer.WriteEndElement();
			}
		}
	}
}
