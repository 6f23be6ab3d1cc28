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
            ColumnActionEventHandler handler = (ColumnActionEventHandler)Events[EventDropDownCallBack];
            if (handler != null) {
                ColumnActionEventArgs args =      new ColumnActionEventArgs(column);
                handler(this, args);
            }
            return RenderDropDownContent(column);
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
