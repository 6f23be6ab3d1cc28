using System.Web.UI;

namespace Janus.Web.GridEX
{
    public partial class GridEXCell
    {
        internal void AddClassStyle(HtmlTextWriter output, GridEXFormatStyle colStyle)
        {
            output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");

            if (!Column.ActAsSelector && !Column.ShowRowSelector && Column.ColumnType != ColumnType.CheckBox)
                output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");

            if (Column.ActAsSelector || Column.ColumnType == ColumnType.CheckBox)
            {
                if (!Column.ShowRowSelector)
                    output.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
            }
              
            // Adjust the width a bit to accommodate the borders.
            if (TheGridEX.IsColumnHeaderSelected(this.Row))
            {
                int indent = this.TheGridEX.GetHeaderbarColumnIndent();
                if (indent != -1 && this.TheGridEX.Columns.LastSelectedHead == Column.Position)
                {
                    if (!Column.Width.IsEmpty && GridEXHelper.IsNotNothing(Column.Width))
                        indent += (int)Column.Width.Value;
                    output.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(indent).ToString());
                }
                else if(!Column.Width.IsEmpty)
                    output.AddStyleAttribute(HtmlTextWriterStyle.Width, Column.Width.ToString());
            }
            else if (!Column.Width.IsEmpty)
                output.AddStyleAttribute(HtmlTextWriterStyle.Width, Column.Width.ToString());

            if (Column.Trimming == Trimming.Ellipsis && !Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
            {
                if (!TheGridEX.WantsWordWrap() && !this.TheGridEX.WantsColumnWordWrap())
                    output.AddStyleAttribute(HtmlTextWriterStyle.TextOverflow, "ellipsis");

            }
            else if (Column.Trimming == Trimming.NoTrimming && !Column.ActAsSelector && !Column.ShowRowSelector && Column.ColumnType != ColumnType.CheckBox
                && !TheGridEX.WantsWordWrap() && !this.TheGridEX.WantsColumnWordWrap())
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.TextOverflow, "clip");
            }

            switch (colStyle.Appearance)
            {
                case Appearance.Raised:
                    output.AddStyleAttribute("border-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));
                    output.AddStyleAttribute("border-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));

                    if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 5px");
                    else
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 4px");
                    break;
                case Appearance.RaisedLight:
                    if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 6px");
                    else
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 4px");
                    break;
                case Appearance.Sunken:
                    output.AddStyleAttribute("border-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window));
                    output.AddStyleAttribute("border-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window));
                    output.AddStyleAttribute("border-bottom-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.ControlDarkDark));
                    output.AddStyleAttribute("border-right-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.ControlDarkDark));
                    if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 5px");
                    else
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 4px");
                    break;
                case Appearance.SunkenLight:
                    output.AddStyleAttribute("border-bottom-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));
                    if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 4px");
                    else
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 4px");
                    break;
                default:
                    if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 6px");
                    else
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 4px");
                    break;
            }

            colStyle.AddAttributesToRender(output);
        }

        internal void CheckAndSetSelectedStyleClass()
        {
            if (this.TheGridEX.IsColumnHeaderSelected(this.Row) && this.TheGridEX.Columns.LastSelectedHead == Column.Position)
            {
                this.TheGridEX.SetSpecialCellColumn(this.Column.EditControlID, string.Concat("_", ((IStyleClassOwner)this).StyleClass.ChildClassName));
            }
        }
    }
}
