using System;
using System.Collections;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
        private string rowsAsText(GridEXRow[] exRows) {
            System.Xml.XmlDocument result = new System.Xml.XmlDocument();

            // Create the root node
            System.Xml.XmlNode elementRoot = result.CreateNode(System.Xml.XmlNodeType.Element, "root", "");
            result.AppendChild(elementRoot);

            foreach(GridEXRow exRow in exRows) {
                System.Xml.XmlNode Row = result.CreateNode(System.Xml.XmlNodeType.Element, "Row", "");
                System.Xml.XmlAttribute addAttribute = result.CreateAttribute("Key");
                addAttribute.Value = exRow.b();
                Row.Attributes.Append(addAttribute);

                System.Xml.XmlAttribute addAttribute2 = result.CreateAttribute("Table");
                addAttribute2.Value = exRow.Table.e();
                Row.Attributes.Append(addAttribute2);

                System.Xml.XmlAttribute addAttribute3 = result.CreateAttribute("CheckState");
                addAttribute3.Value = exRow.RowType == RowType.Record ? (exRow.IsChecked ? "checked" : "uncheked") : "uncheked";
                Row.Attributes.Append(addAttribute3);

                System.Xml.XmlAttribute addAttribute4 = result.CreateAttribute("RowType");
                addAttribute4.Value = ((int)exRow.RowType).ToString();
                Row.Attributes.Append(addAttribute4);

                if(exRow.RowType != RowType.GroupHeader) {
                    System.Xml.XmlNode Cells = result.CreateNode(System.Xml.XmlNodeType.Element, "Cells", "");
                    Row.AppendChild(Cells);

                    foreach(GridEXCell exCell in exRow.Cells) {
                        System.Xml.XmlNode Cell = result.CreateNode(System.Xml.XmlNodeType.Element, "Cell", "");
                        System.Xml.XmlAttribute columnIndexAttribute = result.CreateAttribute("ColumnIndex");
                        columnIndexAttribute.Value = exCell.Column.Index.ToString();
                        Cell.Attributes.Append(columnIndexAttribute);

                        System.Xml.XmlNode CellValue = result.CreateNode(System.Xml.XmlNodeType.CDATA, "", "");
                        if(!Janus.Web.GridEX.Internal.JNSBQ.a(exCell.Value)) {
                            CellValue.Value = exCell.Value.ToString();
                        }
                        Cell.AppendChild(CellValue);
                        Cells.AppendChild(Cell);
                    }
                }

                elementRoot.AppendChild(Row);
            }
            System.IO.StringWriter stringWriter = new System.IO.StringWriter();
            System.Xml.XmlTextWriter stringResult = new System.Xml.XmlTextWriter(stringWriter);
            result.WriteTo(stringResult);
            return stringWriter.ToString();
        }

        private string bbz() {
            GridEXRow[] checkedRows = this.GetCheckedRows();
            return rowsAsText(checkedRows);
        }
	}
}
