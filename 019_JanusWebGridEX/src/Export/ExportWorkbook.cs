/*
 * Builds an Excel XML Spreadsheet document from the tables, styles and combo-editor columns
 * gathered in this workbook. Callers fill Tables, BuildItems and ComboEditors, then call
 * WriteExcelXml. That method lets each table update the shared style list, collects distinct font
 * names, and writes the Workbook root and an optional font list. It then writes one worksheet,
 * whose styles come before a Table holding the combo-editor columns and then the table rows.
 */
namespace Janus.Web.GridEX.Export {
	using System;
	using Design;
	using System.Drawing;
	using System.Xml;
	using System.Collections;
    using System.Collections.Generic;

	internal class ExportWorkbook {
        private List<ExportItemCollection> _allTables;
        private List<ExportColumn> _allComboEditors;
		private ExportStyleList _BuildItems;
		private string _nSpace;
		private string _nsdocs;
		internal ExportWorkbook() {
            _allTables = new List<ExportItemCollection>();
            _BuildItems = new ExportStyleList();
            _allComboEditors = new List<ExportColumn>();
			_nSpace = "ss";
			_nsdocs = "urn:schemas-microsoft-com:office:spreadsheet";
		}
        #region proprietati

        internal List<ExportItemCollection> Tables
        {
            get
            {
                return _allTables;
            }
        }

        internal ExportStyleList BuildItems
        {
            get
            {
                return _BuildItems;
            }
        }

        internal List<ExportColumn> ComboEditors
        {
            get
            {
                return _allComboEditors;
            }
        }
        #endregion


        internal void WriteExcelXml ( XmlTextWriter xw, GridEXExporter exporter ) {
			foreach ( ExportItemCollection t in _allTables ) {
				// Tables update the shared style list first, so the font scan and the style output
				// below see every style they add.
				t.Update ( _BuildItems ,exporter.IncludeFormatStyle);
			}
			// Keyed and valued by font name; empty names, duplicate names and styles reporting
			// ISEMPTY are skipped.
			Hashtable __tab = new Hashtable();
			foreach ( ExportStyle c in _BuildItems.StyleCollection() ) {
				if ( !c.ISEMPTY()) {
					string f = c.GetFontName ();
					if ( f.Length > 0&& !__tab.Contains(f) ) {
						__tab.Add ( f, f );
					}
				}
			}
			

			xw.Indentation = 1;
			xw.Formatting = Formatting.Indented;
			xw.Namespaces = true;
			xw.WriteStartDocument();
			if ( exporter.IncludeExcelProcessingInstruction )  {
				string pi = "progid='Excel.Sheet'";
				xw.WriteProcessingInstruction ( "mso-application", pi );
			}
			xw.WriteStartElement ( "", "Workbook", _nsdocs );
			// Binds the ss prefix to the same namespace as the default one, so elements written
			// with _nSpace end up in the Workbook namespace.
			xw.WriteAttributeString("xmlns", _nSpace, null, _nsdocs);
			if ( __tab.Count > 0 ) {
				xw.WriteStartElement ( "o:DocumentProperties", _nsdocs );
				xw.WriteStartElement("o:Fonts");
				int ci = 0;
				// Labels f1, f2 and so on follow the Hashtable's enumeration order, and at most 40
				// fonts are written: with 45 distinct fonts, ci reaches 41 on the 41st and the
				// loop stops after f40.
				foreach ( string f in __tab.Values ) {
					ci++;
					if ( ci > 40 ) {
						break;
					}
					xw.WriteStartElement("o:Font");
					xw.WriteElementString("o:Label", "f" + ci.ToString() );
					xw.WriteElementString("o:FontName", f);
					xw.WriteEndElement();
				}
				xw.WriteEndElement();
				xw.WriteEndElement();

			}

			this.WriteWorkSheet ( xw, exporter.SheetName );
			xw.WriteEndElement();
			xw.WriteEndDocument();
			xw.Flush();
		}
		
		private void WriteWorkSheet ( XmlTextWriter xw,  string sName ) {
			
			// write work sheet options
			this.WriteWorkSheetOptions(xw);
			// write work sheet
			xw.WriteStartElement( _nSpace,"Worksheet", _nsdocs );
			xw.WriteStartAttribute ( _nSpace,"Name", _nsdocs );
			xw.WriteString(sName);
			xw.WriteEndAttribute();
			this.WriteWorkSheetTable(xw);
			xw.WriteEndElement();
		}

		private void WriteWorkSheetOptions ( XmlTextWriter xw ) {
			// When the style list is empty, the Styles element is left out entirely.
			if ( _BuildItems.StyleCollection().Count > 0 ) {
				xw.WriteStartElement("o:Styles");
				foreach ( ExportStyle c in _BuildItems.StyleCollection() ) {
					c.WriteXml(xw, _nSpace, _nsdocs);
				}
				xw.WriteEndElement();
			}
		}

		private void WriteWorkSheetTable ( XmlTextWriter xw ) {
			// With no tables, no Table element is written, so combo-editor columns are dropped
			// even if some were added.
			if ( _allTables.Count > 0  ) {
				xw.WriteStartElement("Table");
                foreach (ExportColumn ce in _allComboEditors)
                {
                    ce.WriteToExcel(xw, _nSpace, _nsdocs);
                }
				foreach ( ExportItemCollection t in _allTables ) {
					t.Write(xw, _nSpace, _nsdocs);
				}
				xw.WriteEndElement();
			}
		}
	}
}
