using System;
using System.Xml;
using System.Collections;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Web.Configuration;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
        internal string RenderDropDownContent(GridEXColumn column) {
            string result = string.Empty;
            if (column.HasValueList && column.ValueList != null) {
                if (column.EditType == EditType.Combo || column.EditType == EditType.DropDownList) {
                    StringBuilder html =              new StringBuilder();
                    StringWriter stringWriter =       new StringWriter(html);
                    HtmlTextWriter htmlWriter =       new HtmlTextWriter(stringWriter);
                    column.Table.a().axg();
                    column.Table.a().b(column, htmlWriter);
                    XmlDocument document =      new XmlDocument();
                    XmlNode rootNode =          document.CreateNode(XmlNodeType.Element, global::a.asl("ᒭᒻᒸᒹᒭᒸᓀᒷ"), global::a.asl(""));
                    document.AppendChild(rootNode);
                    XmlNode contentNode =       document.CreateNode(XmlNodeType.Element, global::a.asl("ᒱᒽᒶᒵ"), global::a.asl(""));
                    rootNode.AppendChild(contentNode);
                    XmlNode dataNode =          document.CreateNode(XmlNodeType.CDATA, global::a.asl(""), global::a.asl(""));
                    dataNode.Value = html.ToString();
                    contentNode.AppendChild(dataNode);
                    StringWriter output =             new StringWriter();
                    XmlTextWriter xmlWriter =   new XmlTextWriter(output);
                    document.WriteTo(xmlWriter);
                    result = output.ToString();
                    return result;
                }
            }
            if (column.DropDown != null) {
                if (column.EditType == EditType.MultiColumnCombo || column.EditType == EditType.MultiColumnDropDown) {
                    try {
                        column.DropDown.Visible = true;
                        column.DropDown.a(true);
                        column.DropDown.f = true;
                        result = column.DropDown.b(global::a.asl("ᒭᓛᓘᓙᒭᓘᓠᓗᒬᓊᓕᓕᒫᓊᓌᓔ"), false);
                    } catch (Exception ex) {
                        result = this.a(ex, global::a.asl("ᒭᒻᒸᒹᒭᒸᓀᒷ"));
                    }
                }
            }

            return result;
        }

        private string ProcessDropDownCallBack() {
            if (adw == null || adw.Length == 0) {
                return string.Empty;
            }
            string argument = adw;
            string[] parts;
            parts = argument.Split(new char[] {':'});
            if (parts.Length != 2) {
                throw new InvalidOperationException(global::a.asl("ᓒᓗᓟᓊᓕᓒᓍᒉᓎᓟᓎᓗᓝᒉᓍᓊᓝᓊ"));
            }
            GridEXTable table = Tables.GetTable(parts[0]);
            GridEXColumn column = table.Columns.GetColumnByKey(parts[1]);
            if (RowStateMode == RowStateMode.Lite && !adu) {
                DataBind();
            }
            ColumnActionEventHandler handler = (ColumnActionEventHandler)Events[aiu];
            if (handler != null) {
                ColumnActionEventArgs args =      new ColumnActionEventArgs(column);
                handler(this, args);
            }
            return RenderDropDownContent(column);
        }

        private void ProcessPostedRowUpdates() {
            if (adx.Length > 0) {
                XmlAttribute attribute = null;
                XmlDocument document =       new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(bdd(adx));
                XmlNodeList nodes =    document.SelectNodes(global::a.asl("ᓛᓘᓠᓜᒘᓛᓘᓠ"));
                XmlNode node =           null;
                GridEXTable table =         null;
                GridEXRow row =       null;
                GridEXRow[] rows =       (GridEXRow[]) Array.CreateInstance(typeof(GridEXRow), nodes.Count);
                ArrayList addedNodes =       null;
                ArrayList removedRows =       null;
                int count =                nodes.Count;
                for (int index = 0; index < count; index++) {
                    node = nodes[index];
                    attribute = node.Attributes[global::a.asl("ᓒᓍ")];
                    if (attribute == null || attribute.Value.Length == 0) {
                        throw new Exception(global::a.asl("ᓛᓘᓠᒉᓒᓍᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
                    }
                    string uniqueId = attribute.Value;
                    attribute = node.Attributes[global::a.asl("ᓊᓌᓝᓒᓘᓗ")];
                    if (attribute == null || attribute.Value.Length == 0) {
                        throw new Exception(global::a.asl("ᓊᓌᓝᓒᓘᓗᒉᓒᓍᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
                    }
                    if (attribute.Value == global::a.asl("ᒚ")) {
                        if (addedNodes == null) {
                            addedNodes = new ArrayList();
                        }
                        addedNodes.Add(node);
                        continue;
                    } else if (attribute.Value == global::a.asl("ᒜ")) {
                        if (removedRows == null) {
                            removedRows = new ArrayList();
                        }
                        GridEXRow removedRow = ahf.GetRow(uniqueId);
                        if (removedRow == null) {
                            throw new Exception(global::a.asl("ᓛᓘᓠᒉᓝᓘᒉᓍᓎᓕᓎᓝᓎᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
                        }
                        removedRows.Add(removedRow);
                        continue;
                    }
                    row = ahf.GetRow(uniqueId);
                    if (row == null) {
                        throw new Exception(global::a.asl("ᓛᓘᓠᒉᓐᓎᓗᓎᓛᓊᓝᓘᓛᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
                    }
                    rows[index] = row;
                }
                int rowCount = rows.Length;
                for (int rowIndex = 0; rowIndex < rowCount; rowIndex++) {
                    row = rows[rowIndex];
                    if (row != null && row.Table != null && row != null) {
                        int removedIndex = -1;
                        if (removedRows != null) {
                            removedIndex = removedRows.IndexOf(row);
                        }
                        if (row != null) {
                            if (removedIndex != -1) {
                                removedRows[removedIndex] = row;
                            }
                            node = nodes[rowIndex];
                            attribute = node.Attributes[global::a.asl("ᓝᓊᓋᓕᓎ")];
                            if (attribute == null || attribute.Value.Length == 0) {
                                throw new Exception(global::a.asl("ᓝᓊᓋᓕᓎᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
                            }
                            table = Tables.GetTable(attribute.Value);
                            row.d(true);
                            this.c(row);
                            this.b(node, row, table);
                            row.d(false);
                            continue;
                        } else if (removedIndex != -1) {
                            removedRows.RemoveAt(removedIndex);
                        }
                    }
                }
                if (addedNodes != null) {
                    foreach (XmlNode addedNode in addedNodes) {
                        this.d(addedNode);
                    }
                }
                if (removedRows != null) {
                    foreach (GridEXRow removedRow in removedRows) {
                        this.c(removedRow);
                        ArrayList deletedRows =     new ArrayList();
                        deletedRows.Add(removedRow);
                        this.b(deletedRows);
                    }
                }
            }
        }

        private void CopyRowFromNode(XmlNode node) {
            XmlAttribute attribute = node.Attributes[global::a.asl("ᓝᓊᓋᓕᓎ")];
            if (attribute == null || attribute.Value.Length == 0) {
                throw new Exception(global::a.asl("ᓝᓊᓋᓕᓎᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
            }
            Tables.GetTable(attribute.Value);
            attribute = node.Attributes[global::a.asl("ᓒᓍ")];
            if (attribute == null || attribute.Value.Length == 0) {
                throw new Exception(global::a.asl("ᓛᓘᓠᒉᓐᓎᓗᓎᓛᓊᓝᓘᓛᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
            }
            GridEXRow sourceRow = this.ahf.GetRow(attribute.Value);
            if (sourceRow == null) {
                throw new Exception(global::a.asl("ᒾᓗᓊᓋᓕᓎᒉᓝᓘᒉᓏᓒᓗᓍᒉᓛᓘᓠᒉᓐᓎᓗᓎᓛᓊᓝᓘᓛᒗ"));
            }
            if (sourceRow.RowType != RowType.Record) {
                throw new Exception(global::a.asl("ᒻᓘᓠᒉᓐᓎᓗᓎᓛᓊᓝᓘᓛᒉᓒᓜᒉᓗᓘᓝᒉᓊᒉᓛᓎᓌᓘᓛᓍ"));
            }
            if (RowStateMode == RowStateMode.Lite && !adu) {
                DataBind();
            }
            this.b(node, sourceRow, sourceRow.Table);
        }

        private void ProcessColumnMoveCommand(string eventArgument) {
            if (eventArgument == null || eventArgument.Length == 0) {
                return;
            }
            string argument =     eventArgument.Substring(20);
            string[] parts = argument.Split(new char[] {':'});
            string tableKey = parts[0];
            GridEXTable table = Tables.GetTable(tableKey);
            if (RowStateMode == RowStateMode.Lite && !adu) {
                DataBind();
            }
            table.d(!(parts[1] == global::a.asl("ᒚ")));
        }
	}
}
