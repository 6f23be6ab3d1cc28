/*
 * Collects worksheets, rows and columns and writes them as one XML spreadsheet workbook through an
 * XmlTextWriter. WriteXml first lets each worksheet prepare itself against the shared column
 * collection, then gathers distinct CSS names from styled columns. It then writes an optional
 * processing instruction, the root element with its namespace attribute, an optional color table
 * and the workbook. WriteWorkBook writes the column document properties before the worksheet
 * element, whose body holds all rows followed by all worksheets.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Xml;


namespace Janus.Web.GridEX.Export
{
	internal class JNSBP
	{
		/// <summary>
		/// Callers fill these through the read-only properties; the collections themselves are
		/// never replaced.
		/// </summary>
		readonly private List<JNSBF> mWorkSheets;
		readonly private List<JNSAU> mRows;
		readonly private JNSAC mColumns;

		readonly private string mSpreadsheetNamespacePrefix;
		readonly private string mSpreadsheetNamespace;
		internal JNSBP() {
			mWorkSheets = new List<JNSBF>();
			mColumns = new JNSAC();
			mRows = new List<JNSAU>();
			mSpreadsheetNamespacePrefix = a.ase("ᓜᓜ");
			mSpreadsheetNamespace = a.ase("ᓞᓛᓗᒣᓜᓌᓑᓎᓖᓊᓜᒖᓖᓒᓌᓛᓘᓜᓘᓏᓝᒖᓌᓘᓖᒣᓘᓏᓏᓒᓌᓎᒣᓜᓙᓛᓎᓊᓍᓜᓑᓎᓎᓝ");

		}
		internal List<JNSBF> WorkSheets {
			get { return mWorkSheets; }
		}
		internal JNSAC Columns {
			get { return mColumns; }
		}
		internal List<JNSAU> Rows {
			get { return mRows; }
		}

		internal void WriteXml(XmlTextWriter writer, GridEXExporter exportedGrid)
		{
			foreach (JNSBF worksheet in mWorkSheets)
			{
				// Runs before anything is written, so every worksheet is prepared with the column
				// collection and the IncludeFormatStyle flag.
				worksheet.OnBeforeXmlWritten(mColumns, exportedGrid.IncludeFormatStyle);
			}
			//check for external styles and include them in the top of this generated xml spreadsheet file

			Hashtable cssMasterNames = new Hashtable();

			// Each styled column adds at most two names, one from its format style and one from
			// its header format style. Empty names and repeats are skipped, so the Hashtable works
			// as a set.
			foreach (JNSAT col in mColumns.Collection)
			{
				if (col.IsStyled())
				{
					string cssName = col.GetCssNameFromFormatStylePath(col.FormatStyle);
					if (cssName.Length > 0 && !cssMasterNames.Contains(cssName))
						cssMasterNames.Add(cssName, cssName);
					cssName = col.GetCssNameFromFormatStylePath(col.HeaderFormatStyle);
					if (cssName.Length > 0 && !cssMasterNames.Contains(cssName))
						cssMasterNames.Add(cssName, cssName);
				}
			}
			writer.Indentation = 1;
			writer.Formatting = Formatting.Indented;
			writer.Namespaces = true;
			writer.WriteStartDocument();
			//include excel processing instructions
			if (exportedGrid.IncludeExcelProcessingInstruction)
			{
				string welcome = a.ase("ᓙᓛᓘᓐᓒᓍᒦᒐᒮᓡᓌᓎᓕᒗᒼᓑᓎᓎᓝᒐ");
				writer.WriteProcessingInstruction(a.ase("ᓖᓜᓘᒖᓊᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗ"), welcome);
			}
			writer.WriteStartElement(a.ase(""), a.ase("ᓀᓘᓛᓔᓋᓘᓘᓔ"), mSpreadsheetNamespace);
			// Writes an attribute whose local name is the prefix and whose value is the namespace
			// string.
			writer.WriteAttributeString(a.ase("ᓡᓖᓕᓗᓜ"), mSpreadsheetNamespacePrefix, null, mSpreadsheetNamespace);
            if (cssMasterNames.Count > 0)
            {
                writer.WriteStartElement(a.ase("ᒸᓏᓏᓒᓌᓎᒭᓘᓌᓞᓖᓎᓗᓝᒼᓎᓝᓝᓒᓗᓐᓜ"), a.ase("ᓞᓛᓗᒣᓜᓌᓑᓎᓖᓊᓜᒖᓖᓒᓌᓛᓘᓜᓘᓏᓝᒖᓌᓘᓖᒣᓘᓏᓏᓒᓌᓎᒣᓘᓏᓏᓒᓌᓎ"));
                writer.WriteStartElement(a.ase("ᒬᓘᓕᓘᓛᓜ"));
                int index = 0;

                // Hashtable gives no defined order for Values, so the order of the entries is not
                // fixed.
                foreach (string cssName in cssMasterNames.Values)
                {
                    index++;
                    // Index is incremented before it is checked, so entries are numbered from 1.
                    // Writing stops after 40 entries (0x28), and any further names are left out.
                    if (index > 0x28)
                    {
                        break;
                    }
                    writer.WriteStartElement(a.ase("ᒬᓘᓕᓘᓛ"));
                    writer.WriteElementString(a.ase("ᒲᓗᓍᓎᓡ"), (index).ToString());
                    writer.WriteElementString(a.ase("ᒻᒰᒫ"), cssName);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
			// The workbook always gets this fixed name.
			WriteWorkBook(writer, a.ase("ᒼᓑᓎᓎᓝᒚ"));
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
		}
		private void WriteWorkBook(XmlTextWriter writer, string wbName) {
			WriteDocumentProperties(writer);
			writer.WriteStartElement(mSpreadsheetNamespacePrefix, a.ase("ᓀᓘᓛᓔᓜᓑᓎᓎᓝ"), mSpreadsheetNamespace);
			writer.WriteStartAttribute(mSpreadsheetNamespacePrefix, a.ase("ᒷᓊᓖᓎ"), mSpreadsheetNamespace);
			writer.WriteString(wbName);
			writer.WriteEndAttribute();

			WriteWorkSheets(writer);
			writer.WriteEndElement();
		}
		private void WriteDocumentProperties(XmlTextWriter writer) {
			// Nothing is written when there are no columns.
			if (mColumns.Collection.Count > 0)
			{

				writer.WriteStartElement(a.ase("ᒼᓝᓢᓕᓎᓜ"));
				foreach (JNSAT col in mColumns.Collection)
				{
					col.WriteXmlDocumentProperty(writer, mSpreadsheetNamespacePrefix, mSpreadsheetNamespace);
				}
				writer.WriteEndElement();
			}
		}
		private void WriteWorkSheets(XmlTextWriter writer)
		{
			// With no worksheets, nothing is written here, including rows, even when mRows has
			// entries.
			if (mWorkSheets.Count > 0)
			{
				writer.WriteStartElement(a.ase("ᒽᓊᓋᓕᓎ"));
				// All rows are written first, then all worksheets, inside one element.
				foreach (JNSAU row in mRows)
				{
					row.WriteXml(writer, mSpreadsheetNamespacePrefix, mSpreadsheetNamespace);
				}
				foreach (JNSBF worksheet in mWorkSheets)
				{
					worksheet.WriteXml(writer, mSpreadsheetNamespacePrefix, mSpreadsheetNamespace);
				}
				writer.WriteEndElement();
			}
		}
	}
}
