namespace Janus.Web.GridEX.EditControls
{
	using System.Web.UI;
	using System.Web.UI.WebControls;

	// The grid-column editor render of another version, moved whole out of CheckedComboBox.cs: nothing creates the
	// combo for a column (its GridEXColumn constructor has no caller), and it reads grid members declared nowhere
	// (AlignedGrouping, HeaderLines, ColumnButtonsSizing, RegisterTooltipFields, GridEXLayout.Properties).
	public partial class CheckedComboBox
	{
        public override void RenderControl(HtmlTextWriter writer)
        {
            // As a grid-column editor, tooltip fields are registered with the grid before the
            // custom panel is written; otherwise the base combo rendering is used.
            if (this.column != null)
            {
                this.column.Table.GridEX.RegisterTooltipFields(writer, this.column);
                RenderGridEXColumn(writer);
            }
            else
                base.RenderControl(writer);
        }

        private void RenderGridEXColumn(HtmlTextWriter writer)
        {
            // The current layout's properties supply the font and the row CSS class; the grid's
            // own font is used when the layout font is unset.
            GridEXPropertyCollection styleColor = column.Table.GridEX.CurrentLayout.Properties;
            // The editor adopts the grid's visual style before rendering, which affects the button
            // styling in RenderButtons.
            this.VisualStyle = this.GridEX.VisualStyle;
            writer.AddStyleAttribute("background-color", string.Format("#{0}", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.WindowFrame)));
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
            writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "200");
            // The panel id is derived from the column index, so each column in the grid gets a
            // distinct editor panel.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("Janus_c_CheckedCombo_{0}",column.Index));            
            if (styleColor.FormatStyle.Font.Name.Length > 0)
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, styleColor.FormatStyle.Font.Name);
            else if (this.GridEX.Font.Name.Length > 0)
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, this.GridEX.Font.Name);
            if (!styleColor.FormatStyle.Font.Size.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, styleColor.FormatStyle.Font.Size.ToString());
            else if (!this.GridEX.Font.Size.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, this.GridEX.Font.Size.ToString());
            
            if (this.GridEX.AlignedGrouping())
                writer.AddStyleAttribute("text-align", "left");
            
            if (this.GridEX.HeaderLines())
                writer.AddAttribute("nowrap", "nowrap");
            
            // Outer panel div; it stays open until after the buttons, so the list and the OK and
            // Cancel bar sit in one hidden container.
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
                      
            writer.AddStyleAttribute("border-collapse", "collapse");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            
            if (this.GridEX.AlignedGrouping())
            {
                writer.AddStyleAttribute("text-align", "left");
                writer.AddStyleAttribute("text-align", "left");
            }
            else if (this.GridEX.ColumnButtonsSizing())
                writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");

            // Inner full-width div holding the item table; when the grid sizes column buttons, its
            // overflow is hidden.
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            if (this.GridEX.ColumnButtonsSizing())
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Left, Unit.Pixel(0).ToString());
                writer.AddStyleAttribute(HtmlTextWriterStyle.Top, Unit.Pixel(0).ToString());
            }
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            GridEXValueListItemCollection list = column.ValueList;
 
            // One table row per value-list item, with the item's value JavaScript-escaped in the
            // row's value attribute. Each row has a 24-pixel centred checkbox cell, then a text
            // cell.
            foreach (GridEXValueListItem oItem in list)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Value, System.Web.HttpUtility.JavaScriptStringEncode(Janus.Web.GridEX.Internal.JNSBQ.ConvertToString(oItem.Value)), true);

                // Tables that have child tables get an extra "childtable" class ahead of the
                // layout class.
                if (column.Table.ChildTables.Count == 0)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, styleColor.ClassName);                             
                }
                else
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("childtable {0}", styleColor.ClassName));                              
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding,"0px 0px 0px 0px");
                writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width,Unit.Pixel(24).ToString());
                writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "CHECKBOX");
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                writer.Write(oItem.Text);
                writer.RenderEndTag();
                
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        
            writer.RenderEndTag();

            // The button bar is written inside the outer div, after the list table closes.
            this.RenderButtons(writer);

            writer.RenderEndTag();
        }
	}
}
