using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;


namespace Janus.Web.GridEX
{
    public partial class GridEXCell
    {
        private bool NewPasswordMode()
        {
            if (Column.PasswordChar != '\u0000')
            {
                if (!Column.WordWrap)
                {
                    if (Row.RowType == RowType.Record || Row.RowType == RowType.NewRecord || Row.RowType == RowType.FilterRow)
                        return true;
                }
            }
            return false;
        }

        private string NewTextFormat()
        {
            if (Text.Length > 0 && string.Compare(Text, Column.NullText) != 0)
            {
                return new string(Column.PasswordChar, Text.Length);
            }
            return string.Empty;
        }

        private string GetHtmlText()
        {
            string text = Text;
            if (string.Compare(text, Column.NullText) == 0)
                return text;
            return HttpUtility.HtmlEncode(text);
        }

        private string GetEditControlName()
        {
            return string.Format("{0}_ECell{1}", this.TheGridEX.ClientID, ((JanusCollectionElement)this._column).Index);
        }

        private string GetEditControlIsNullName()
        {
            return string.Format("{0}_ENCell{1}", this.TheGridEX.ClientID, ((JanusCollectionElement)this._column).Index);
        }

        private void AddStandardAttributes(HtmlTextWriter output)
        {
            if (this.TheGridEX.IsDesignMode() ||
                (!this.TheGridEX.AllowRegisterOnClick() &&
                    !this.TheGridEX.AllowRegisterServerOnClick()))
            {
                this._styleClass.AddDesignChildStyleAttributes(output);
            }
            else
                output.AddAttribute(HtmlTextWriterAttribute.Class, _styleClass.ChildClassName);
        }

        private void AddPreviewRowStyle(HtmlTextWriter output)
        {
            if (this.TheGridEX.PreviewRow && Row.PreviewRowVisible)
            {
                switch (this.TheGridEX.GridLines)
                {
                    case GridLines.Vertical:
                    case GridLines.Both:
                        if (this.TableStyles.StyleCollObject[GridEXObjects.DividerLineColor] != null)
                            output.AddStyleAttribute("border-width", this.TableStyles.StyleCollObject[GridEXObjects.DividerLineColor].ToString());
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (Column.ColumnSet != null)
                {
                    if (TheGridEX.GridLines == GridLines.Both && this.TableStyles.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle] != null && !Row.IsWritingHeaders())
                    {
                        output.AddStyleAttribute("border-bottom-style", this.TableStyles.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle].ToString());
                    }
                    if (TheGridEX.GridLines == GridLines.Vertical || TheGridEX.GridLines == GridLines.Both)
                    {
                        if (this.TableStyles.StyleCollObject[GridEXObjects.DividerLineColor] != null)
                        {
                            output.AddStyleAttribute("border-width", this.TableStyles.StyleCollObject[GridEXObjects.DividerLineColor].ToString());
                        }
                    }
                }
                else
                {
                    if (this.TableStyles.StyleCollObject[GridEXObjects.BorderColor] != null)
                    {
                        output.AddStyleAttribute("border-color", this.TableStyles.StyleCollObject[GridEXObjects.BorderColor].ToString());
                    }
                    if (this.TableStyles.StyleCollObject[GridEXObjects.ColumnDividerLineColor] != null)
                    {
                        output.AddStyleAttribute("border-style", this.TableStyles.StyleCollObject[GridEXObjects.ColumnDividerLineColor].ToString());
                    }
                    if (this.TableStyles.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle] != null && !Row.IsWritingHeaders())
                    {
                        output.AddStyleAttribute("border-bottom-style", this.TableStyles.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle].ToString());
                    }
                    if (this.TableStyles.StyleCollObject[GridEXObjects.DividerLineColor] != null)
                    {
                        output.AddStyleAttribute("border-width", this.TableStyles.StyleCollObject[GridEXObjects.DividerLineColor].ToString());
                    }
                }
            }
        }

        private bool IsLastColumnChildUnit(GridEXColumn col, GridEXColumn refCol)
        {
            if (col.ColumnSetColumn == refCol.ColumnSetColumn && col.ColSpan == refCol.ColSpan)
                return true;
            return false;
        }

        private void AddColumnVisualProperty(HtmlTextWriter output, int maxWidth)
        {
            if (Row.RowType == RowType.Record && this.TheGridEX.Hierarchical)
            {
                if (this.TheGridEX.HierarchicalMode == HierarchicalMode.SelfReferencing ||
                    this.TheGridEX.HierarchicalMode == HierarchicalMode.SelfReferencingChildList)
                {
                    if (this.TheGridEX.SelfReferencingSettings.ExpandColumn == this.Column ||
                        (this.Column.ColumnSet != null && IsLastColumnChildUnit(this.Column, this.TheGridEX.SelfReferencingSettings.ExpandColumn)))
                    {
                        if (GridEXHelper.IsNotNothing(this.TheGridEX.Indent))
                        {
                            int indent = 0;
                            if (this.Row.ParentRow == null || this.Row.ParentRow.Table == this.TheGridEX.RootTable)
                                indent = Row.GetIndent() * (int)this.TheGridEX.Indent.Value;
                            if (indent > 0 || this.TheGridEX.SelfReferencingSettings.ExpandColumn != this.Column)
                            {
                                if (this.TheGridEX.SelfReferencingSettings.ExpandColumn != this.Column)
                                    indent += 12;
                                if (this.TheGridEX.RightToLeft)
                                {
                                    output.AddStyleAttribute("padding-right", System.Web.UI.WebControls.Unit.Pixel(indent).ToString());
                                }
                                else
                                {
                                    output.AddStyleAttribute("padding-left", System.Web.UI.WebControls.Unit.Pixel(indent).ToString());
                                }
                            }
                        }
                    }
                }
            }

            if (maxWidth != -1 && Row.RowType != RowType.NewRecord && Row.RowType != RowType.TotalRow && Row.RowType != RowType.FilterRow)
            {
                if (GridEXHelper.IsNotNothing(Column.Width))
                    maxWidth += (int)Column.Width.Value;
                output.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, maxWidth.ToString());
            }

            if (Column.WordWrap)
            {
                Unit maxh = Column.MaxHeight;
                if (!maxh.IsEmpty)
                {
                    output.AddStyleAttribute(HtmlTextWriterStyle.Height, Column.MaxHeight.ToString());
                    output.AddStyleAttribute("white-space", "normal");
                }
            }
        }

        private void AddImageStyle(HtmlTextWriter output)
        {
            if (!Column.ImageStyle.IsEmpty || !this.ImageStyle.IsEmpty)
            {   
                GridEXFormatStyle imageStyle = new GridEXFormatStyle(this.Column.ImageStyle);
                imageStyle.MergeWith(this.ImageStyle);
                imageStyle.AddAttributesToRender(output);
            }
        }

        private void AddID(HtmlTextWriter output)
        {
            if (Column.ColumnSet != null)
            {
                if (Column.RowSpan > 1)
                    output.AddAttribute(HtmlTextWriterAttribute.Rowspan, Column.RowSpan.ToString());
                if (Column.ColSpan > 1)
                    output.AddAttribute(HtmlTextWriterAttribute.Colspan, Column.ColSpan.ToString());
                output.AddAttribute(HtmlTextWriterAttribute.Valign, "Middle");

                if (Row.RowType == RowType.Record && this.TheGridEX.PreviewRow && Column.RowSpan + Column.ColumnSetRow == this.TheGridEX.ColumnSetRowCount)
                {
                    if (Row.IsWritingHeaders())
                    {
                        if (this._styleClass != null && this._styleClass.StyleAttributes.BorderBottom.Length > 0)
                            output.AddStyleAttribute("border-bottom-style", "none");
                    }
                    else
                    {
                        if (this._styleClass != null && this._styleClass.StyleAttributes.BorderBottom.Length == 0)
                        {
                            if (this.TheGridEX.GridLines == GridLines.Outline || this.TheGridEX.GridLines == GridLines.Both || this.TheGridEX.GridLines == GridLines.Horizontal)
                            {
                                if (this.TableStyles.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle] != null)
                                    output.AddStyleAttribute("border-bottom-style", this.Table.TableStyles.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle].ToString());
                            }
                        }
                    }
                }
            }
        }

        private string GetCustomFormatString()
        {
            object o = this.Value;
            return this.FormatOLEString(o);
        }

        private string FormatOLEString(object o)
        {
            object[] arr = null;
            if (o is object[])
                arr = o as object[];
            else if (o is string)
            {
                string[] ostrs = (o as string).Split(new char[] { ',' });
                arr = new object[ostrs.Length];
                for (int i = 0; i < ostrs.Length; i++)
                    arr[i] = ostrs[i];
            }
            string newOleText = string.Empty;
            if (!GridEXHelper.IsNothing(arr))
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    if (i > 0)
                        newOleText += ",";
                    newOleText += GridEXHelper.ConvertToString(arr[i]);
                }
            }

            return newOleText;
        }

        private void AddValue(HtmlTextWriter output)
        {
            if (_column.EditTarget == EditTarget.Value)
            {
                if (_column.Type == typeof(DateTime))
                {
                    if (!GridEXHelper.IsNothing(this.Value))
                    {
                        string fomatStr = this._column.FormatString;
                        if (!this._column.Table.IsDefaultDateValue(ref fomatStr))
                            output.AddAttribute(HtmlTextWriterAttribute.Value, ((DateTime)this.Value).ToString("d"));
                    }
                }
                else if (_column.EditType != EditType.CheckBox)
                {
                    if (!GridEXHelper.IsNothing(this.Value))
                        output.AddAttribute(HtmlTextWriterAttribute.Value, this.Value.ToString());
                }
            }
            else
            {
                if (_column.MultipleValues)
                {
                    output.AddAttribute(HtmlTextWriterAttribute.Value, GetCustomFormatString());
                }
                else if (_column.EditType == EditType.MultiColumnCombo || _column.EditType == EditType.MultiColumnDropDown || _column.EditType == EditType.Combo || _column.EditType == EditType.DropDownList ||
                    ((_column.FilterEditType == FilterEditType.Combo || _column.FilterEditType == FilterEditType.DropDownList) && Row.RowType == RowType.FilterRow))
                {
                    if (!GridEXHelper.IsNothing(Value))
                        output.AddAttribute(HtmlTextWriterAttribute.Value, this.Value.ToString());
                }
                else if (_column.EditType == EditType.CalendarCombo || _column.EditType == EditType.CalendarDropDown)
                {
                    if (_column.Type == typeof(DateTime) && !GridEXHelper.IsNothing(this.Value))
                    {
                        string fomatStr = this._column.FormatString;
                        if (!this._column.Table.IsDefaultDateValue(ref fomatStr))
                        {
                            try
                            {
                                output.AddAttribute(HtmlTextWriterAttribute.Value, ((DateTime)this.Value).ToString("d"));
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        private void AddEditControlStates(HtmlTextWriter output)
        {
            output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_", Column.EditControlID));
            
            //Output the Column Set ID
            this.AddID(output);

            if (Row.RowType == RowType.Record && this.TheGridEX.IsEditing() && Column.EditType != EditType.NoEdit)
            {
                if (this.NewPasswordMode() && string.Compare(Text, Column.NullText) != 0)
                    output.AddAttribute("text", Text);

                this.AddValue(output);
            }
            else if (Row.RowType == RowType.NewRecord && _column.EditType != EditType.NoEdit)
            {
                if (!GridEXHelper.IsNothing(_column.DefaultValue))
                {
                    if (_column.EditType == EditType.CalendarCombo || _column.EditType == EditType.CalendarDropDown)
                    {
                        if (_column.Type == typeof(DateTime))
                        {
                            try
                            {
                                object value = null;
                                if (_column.DefaultValue is string)
                                {
                                    value = PropertyValue.ConvertValue(_column.DefaultValue.ToString(), typeof(DateTime));
                                }
                                else
                                {
                                    value = _column.DefaultValue;
                                }
                                string fomatStr = this._column.FormatString;
                                if (fomatStr == "" || !this._column.Table.IsDefaultDateValue(ref fomatStr))
                                {
                                    output.AddAttribute("defaultValue", ((DateTime)value).ToString("d"));
                                }
                                else
                                {
                                    output.AddAttribute("defaultValue", ((DateTime)value).ToString(fomatStr));
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (_column.EditType != EditType.NoEdit)
                        {
                            if (_column.EditType == EditType.Combo || _column.EditType == EditType.DropDownList ||
                                _column.EditType == EditType.MultiColumnCombo || _column.EditType == EditType.MultiColumnDropDown)
                            {
                                output.AddAttribute("defaultValue", _column.DefaultValue.ToString());
                            }
                            else
                                output.AddAttribute("defaultValue", _column.GetFormattedText(_column.DefaultValue, true));
                        }
                    }
                    else if (_column.EditType != EditType.NoEdit)
                    {
                        if (_column.EditType == EditType.Combo || _column.EditType == EditType.DropDownList ||
                           _column.EditType == EditType.MultiColumnCombo || _column.EditType == EditType.MultiColumnDropDown)
                        {
                            output.AddAttribute("defaultValue", _column.DefaultValue.ToString());
                        }
                        else
                            output.AddAttribute("defaultValue", _column.GetFormattedText(_column.DefaultValue, true));
                    }
                    else
                        output.AddAttribute("defaultValue", _column.GetFormattedText(_column.DefaultValue, true));
                }

                if (!GridEXHelper.IsNothing(Value))
                {
                    output.AddAttribute("yes", "1");
                    if (_column.EditType == EditType.CalendarCombo ||
                        _column.EditType == EditType.CalendarDropDown ||
                        _column.EditType == EditType.Combo ||
                        _column.EditType == EditType.DropDownList ||
                        _column.EditType == EditType.MultiColumnCombo ||
                        _column.EditType == EditType.MultiColumnDropDown)
                        this.AddValue(output);
                }
            }

            if (this.TheGridEX.FilterMode != FilterMode.None && Row.RowType == RowType.FilterRow
                && TheGridEX.ParentTable == null)
            {
                this.AddValue(output);
                if (this.NewPasswordMode() && String.Compare(Text, Column.NullText) != 0)
                    output.AddAttribute("text", Text);
            }

            CellToolTip theTip = Column.getCellToolTip();
            if (theTip != CellToolTip.NoToolTip)
            {
                string ttip = string.Empty;
                if (theTip == CellToolTip.UseCellToolTipText)
                {
                    ttip = ToolTipText;
                    if (ttip.Length == 0)
                        ttip = Column.getColToolTipText();
                }
                else if(theTip == CellToolTip.UseHeaderToolTip)
                    ttip = Column.HeaderToolTip;
                if (ttip.Length > 0)
                {
                    output.AddAttribute(HtmlTextWriterAttribute.Title, ttip);
                }
            }

            if (this.TheGridEX.Hierarchical)
            {
                if (this.TheGridEX.HierarchicalMode == HierarchicalMode.SelfReferencing ||
                    this.TheGridEX.HierarchicalMode == HierarchicalMode.SelfReferencingChildList)
                {
                    if (this.TheGridEX.SelfReferencingSettings.HasValidColumn())
                    {
                        if (this.Column == this.TheGridEX.SelfReferencingSettings.ExpandColumn)
                        {
                            output.AddAttribute("datasrc", "expanded");
                        }
                    }
                }
            }
            AddAttributes(output);
        }

        private void AddAttributes(HtmlTextWriter output)
        {
            if (this._cellAttributes != null)
            {
                string[] coll ={ "language", "datafld", "datasrc", "datafmt", "defaultValue", "yes" };
                foreach (string key in _cellAttributes.Keys)
                {
                    if (System.Array.IndexOf(coll, key.ToLower()) == -1)
                        output.AddAttribute(key, _cellAttributes[key]);
                }
            }
        }

        private void OutputValueContent(HtmlTextWriter output)
        {
            if (Column.ColumnType == ColumnType.CheckBox)
            {
                OuputChecBoxHtml(output);
            }
            else if (Column.ColumnType == ColumnType.Button)
            {
                OutputButtonHTML(output, Column.CellStyle);
            }
            else if (Column.ColumnType == ColumnType.Template)
            {
                if (Column.WantsTemplateCell(TemplateCells.NewRowCells))
                {
                    this.RenderColumnTemplate(output);
                }
            }
            else
            {
                if (!GridEXHelper.IsNothing(Value))
                {
                    output.Write(this.GetHtmlText());
                }
                else if (TheGridEX.IsDesignMode())
                {
                    output.Write("&nbsp;");
                }
            }
        }

        private void OutputEditMode(HtmlTextWriter output)
        {
            if (Column.EditType != EditType.NoEdit)
            {
                OutputEditHTML(output);
            }
        }

        private void InternalRender(HtmlTextWriter output, GridEXFormatStyle fmtstyle)
        {
            if (Row.RowType == RowType.Record)
            {
                if (Column.ShowRowSelector)
                {
                    OuputChecBoxHtml(output);
                    output.Write("&nbsp;");
                }

                if (Column.ActAsSelector || Column.ColumnType == ColumnType.CheckBox)
                    OuputChecBoxHtml(output);
                else
                {
                    switch (Column.ColumnType)
                    {
                        case ColumnType.CheckBox:
                            break;
                        case ColumnType.Text:
                            OuputTextHTML(output, fmtstyle);
                            break;
                        case ColumnType.Image:
                        case ColumnType.ImageAndText:
                            OuputImageHTML(output);
                            break;
                        case ColumnType.Button:
                            OutputButtonHTML(output, fmtstyle);
                            break;
                        case ColumnType.Link:
                            OuputLinkHtml(output);
                            break;
                        case ColumnType.Template:
                            if (Column.WantsTemplateCell(TemplateCells.RowCells))
                            {
                                this.RenderColumnTemplate(output);
                            }
                            break;
                    }
                }
            }
            else if (Row.RowType == RowType.FilterRow)
            {
                if (Column.ColumnType == ColumnType.Text ||
                        Column.ColumnType == ColumnType.ImageAndText)
                    OuputTextHTML(output, fmtstyle);
                else if (Column.ActAsSelector ||
                        (Column.ColumnType == ColumnType.CheckBox
                        && Column.FilterEditType == FilterEditType.SameAsEditType && Column.EditType == EditType.CheckBox))
                    OuputChecBoxHtml(output);
                else if (Column.ColumnType == ColumnType.Link && Column.FilterEditType == FilterEditType.DropDownList && (!GridEXHelper.IsNothing(this.Value)))
                    OuputTextHTML(output, fmtstyle);
                else if (Column.ColumnType == ColumnType.Template)
                {
                    if (Column.WantsTemplateCell(TemplateCells.FilterRowCells))
                    {
                        this.RenderColumnTemplate(output);
                    }
                    else if (!GridEXHelper.IsNothing(this.Value))
                        OuputTextHTML(output, fmtstyle);
                }
                else if (Column.ColumnType == ColumnType.Link)
                    OuputLinkHtml(output);
                else if (Column.ColumnType == ColumnType.Image)
                    OuputImageHTML(output);
            }
        }

        private void RenderColumnTemplate(HtmlTextWriter output)
        {
            if (this.template != null)
            {
                this.template.RenderControl(output);
            }
        }

        private void OuputTextHTML(HtmlTextWriter output, GridEXFormatStyle fmtstyle)
        {
            if (this.NewPasswordMode())
            {
                output.Write(this.NewTextFormat());
            }
            else
                output.Write(this.GetHtmlText());
        }

        private void OuputChecBoxHtml(HtmlTextWriter output)
        {
            output.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
            //Calc the Checkbox dimensions.
            if (this.TheGridEX.IsXPStyle())
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Pixel(15).ToString());
                output.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(15).ToString());
            }
            else
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Pixel(11).ToString());
                output.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(11).ToString());
            }

            if (Row.RowType == RowType.NewRecord)
            {
                if (!GridEXHelper.IsNothing(_column.DefaultValue) && GridEXHelper.EqualValue(_column.CheckBoxTrueValue, _column.DefaultValue))
                {
                    output.AddAttribute(HtmlTextWriterAttribute.Checked, "Checked");
                }
            }
            else
            {
                bool isChecked = false;
                if (_column.ActAsSelector || _column.ShowRowSelector)
                    isChecked = Row.IsChecked;
                else
                {
                    object first = _column.CheckBoxTrueValue;
                    object second = Value;
                    if (first != null && !GridEXHelper.IsNothing(second))
                        first = System.Convert.ChangeType(first, second.GetType());
                    isChecked = GridEXHelper.EqualValue(first, second);
                }

                if (isChecked)
                    output.AddAttribute(HtmlTextWriterAttribute.Checked, "Checked");
            }
            if (Row.RowType != RowType.FilterRow)
            {
                if (!this.TheGridEX.AllowUserInteraction)
                    output.AddAttribute(HtmlTextWriterAttribute.Onclick, Row.Table.RenderCheckEvent(string.Format("javascript:__onCheckClick('{0}')", Row.RowID)));
                else if (this.TheGridEX.Page != null && !this.TheGridEX.AllowRegisterOnClick() && (_column.ActAsSelector || _column.ShowRowSelector)
                    && (Row.RowType == RowType.Record || Row.RowType == RowType.GroupHeader))
                {
                    // Without the grid's scripts a row's selector posts the grid back with the row and the check
                    // it asks for ("command:action:row id").
                    CheckedChangeAction action = Row.IsChecked ? CheckedChangeAction.RowUncheck : CheckedChangeAction.RowCheck;
                    output.AddAttribute(HtmlTextWriterAttribute.Onclick, this.TheGridEX.Page.ClientScript.GetPostBackEventReference(this.TheGridEX,
                        string.Format("{0}:{1}:{2}", global::a.asl("ᒻᓘᓠᒬᓑᓎᓌᓔᓎᓍᒬᓑᓊᓗᓐᓎᓍ"), (int)action, Row.RowID)));
                }
                else if (this.TheGridEX.Page != null)
                    output.AddAttribute("designPage", "1");
            }

            output.AddAttribute(HtmlTextWriterAttribute.Align, "left");
            output.RenderBeginTag(HtmlTextWriterTag.Input);
            output.RenderEndTag();
        }

        private void OutputButtonHTML(HtmlTextWriter output, GridEXFormatStyle fmtstyle)
        {
            output.AddAttribute(HtmlTextWriterAttribute.Type, "button");

            output.AddAttribute(HtmlTextWriterAttribute.Value, Text, true);

            output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
            if (!this.TheGridEX.WantsWordWrap() && !this.TheGridEX.WantsColumnWordWrap())
                output.AddStyleAttribute(HtmlTextWriterStyle.TextOverflow, "ellipsis");
            // Without the grid's scripts the button posts the grid back with its row and column
            // ("command:row id:column index"), which raises ColumnButtonClick.
            if (this.TheGridEX.Page != null && (!this.TheGridEX.AllowUserInteraction || !this.TheGridEX.AllowRegisterOnClick()) && this.TheGridEX.Enabled)
            {
                output.AddAttribute(HtmlTextWriterAttribute.Onclick, this.TheGridEX.Page.ClientScript.GetPostBackEventReference(this.TheGridEX, string.Format("{0}:{1}:{2}", global::a.asl("ᒬᓘᓕᓞᓖᓗᒫᓞᓝᓝᓘᓗᒬᓕᓒᓌᓔ"), Row.RowID, ((JanusCollectionElement)Column).Index)));
            }
            else if (this.TheGridEX.Enabled)
            {
                output.AddAttribute(HtmlTextWriterAttribute.Onclick, string.Format("javascript:GridButtonClick|{0}|{1}|{2}|{3}", this.TheGridEX.ClientID, Row.Table.TableStylesIndex, ((JanusCollectionElement)Column).Index, this.TheGridEX.AllowRegisterOnClick() ? 1 : -1), true);
            }
            output.RenderBeginTag(HtmlTextWriterTag.Input);
            output.RenderEndTag();
        }

        private void OuputImageHTML(HtmlTextWriter output)
        {
            string imageurl = ResImage;
            if (!string.IsNullOrEmpty(imageurl))
            {
                if (Column.ImageWidth != Unit.Empty)
                    output.AddAttribute(HtmlTextWriterAttribute.Width, Column.ImageWidth.ToString());
                if (Column.ImageHeight != Unit.Empty)
                    output.AddAttribute(HtmlTextWriterAttribute.Height, Column.ImageHeight.ToString());

                if (Column.ColumnType == ColumnType.ImageAndText || (Column.ColumnSet != null && this.TheGridEX.SelfReferencingSettings.ExpandColumn == this.Column))
                {
                    if (Column.ColumnSet == null && this.TheGridEX.SelfReferencingSettings.ExpandColumn == this.Column)
                        output.AddAttribute(HtmlTextWriterAttribute.Align, Column.VerticalAlignment);
                    else
                        output.AddAttribute(HtmlTextWriterAttribute.Align, "Middle");
                }
                else if (Column.Alignment.Length > 0)
                    output.AddAttribute(HtmlTextWriterAttribute.Align, Column.Alignment);

                output.AddAttribute(HtmlTextWriterAttribute.Src, imageurl);
                output.RenderBeginTag(HtmlTextWriterTag.Img);
                output.RenderEndTag();
            }

            if (Column.ColumnType == ColumnType.ImageAndText)
            {
                output.Write(" ");
                if (this.NewPasswordMode())
                {
                    output.Write(this.NewTextFormat());
                }
                else
                    output.Write(this.GetHtmlText());
            }
        }

        private void OuputLinkHtml(HtmlTextWriter output)
        {
            _childlink = false;
            if (!string.IsNullOrEmpty(this.ResImage))
            {
                output.AddAttribute(HtmlTextWriterAttribute.Align, "Middle");
                output.AddAttribute(HtmlTextWriterAttribute.Border, "0");                
                output.AddAttribute(HtmlTextWriterAttribute.Src, this.ResImage);
                AddImageStyle(output);
                output.RenderBeginTag(HtmlTextWriterTag.Img);
                output.RenderEndTag();
                output.Write("&nbsp;");
            }
            _childlink = true;
            if (this.TheGridEX.AllowRegisterServerOnClick())
            {
                if (Text.Length > 0 && string.Compare(Text, Column.NullText, true) != 0)
                {
                    output.AddAttribute(HtmlTextWriterAttribute.Href,
                            this.TheGridEX.Page.ClientScript.GetPostBackClientHyperlink(this.TheGridEX, string.Format("GridLinkClick|{0}|{1}", Row.RowID, ((JanusCollectionElement)Column).Index)));
                    output.RenderBeginTag(HtmlTextWriterTag.A);
                    output.Write(this.GetHtmlText());
                    output.RenderEndTag();
                }
            }
            else if(this.Link.Length > 0)
            {                
                if(this.Row.RowType != RowType.FilterRow)
                {
                    if (Column.LinkTarget.Length > 0)
                        output.AddAttribute(HtmlTextWriterAttribute.Target, Column.LinkTarget);
                    output.AddAttribute(HtmlTextWriterAttribute.Href, Link);
                    output.RenderBeginTag(HtmlTextWriterTag.A);
                }
                output.Write(this.GetHtmlText());
                if (this.Row.RowType != RowType.FilterRow)
                    output.RenderEndTag();
            }
            else
            {
                output.Write(this.GetHtmlText());
            }
        }

        private void OutputEditHTML(HtmlTextWriter output)
        {
            if (Column.EditType == EditType.CheckBox)
            {
                output.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
                if (!GridEXHelper.IsNothing(this.Value) && ((bool)this.Value) == true)
                    output.AddAttribute(HtmlTextWriterAttribute.Checked, "Checked");
                output.AddAttribute(HtmlTextWriterAttribute.Name, this.GetEditControlName());

                output.RenderBeginTag(HtmlTextWriterTag.Input);
                output.RenderEndTag();
            }
            else if (Column.NeedsTwoPasses)
            {
                if (Column.Width != Unit.Empty)
                    output.AddAttribute(HtmlTextWriterAttribute.Width, Column.Width.ToString());

                output.AddAttribute(HtmlTextWriterAttribute.Name, this.GetEditControlName());
                output.AddAttribute(HtmlTextWriterAttribute.Wrap, "Soft");
                output.RenderBeginTag(HtmlTextWriterTag.Textarea);
                if (!GridEXHelper.IsNothing(Value))
                    output.Write(this.TheGridEX.Page.Server.HtmlEncode(this.Value.ToString()));
                output.RenderEndTag();
            }
            else
            {
                if (Column.Width != Unit.Empty)
                    output.AddAttribute(HtmlTextWriterAttribute.Width, Column.Width.ToString());

                output.AddAttribute(HtmlTextWriterAttribute.Name, this.GetEditControlName());
                output.AddAttribute(HtmlTextWriterAttribute.Type, "text");
                if (Column.MaxLength > 0)
                    output.AddAttribute(HtmlTextWriterAttribute.Maxlength, Column.MaxLength.ToString());
                output.AddAttribute(HtmlTextWriterAttribute.Value, GridEXHelper.IsNothing(this.Value) ? string.Empty : this.Value.ToString());

                output.RenderBeginTag(HtmlTextWriterTag.Input);
                output.RenderEndTag();
            }
        }

        private void OutputFilterValueContent(HtmlTextWriter output)
        {
            //Find out if we have a valid Edit control
            int val = -1;
            switch (Column.FilterEditType)
            {
                case FilterEditType.NoEdit:
                    break;
                case FilterEditType.SameAsEditType:
                    switch (Column.EditType)
                    {
                        case EditType.NoEdit:
                            break;
                        case EditType.CheckBox:
                            val = 0;
                            break;
                        default:
                            val = 1;
                            break;
                    }
                    break;
                default:
                    val = 1;
                    break;

            }

            if (val == 1)
            {
                if (Column.NeedsTwoPasses)
                {
                    output.AddAttribute(HtmlTextWriterAttribute.Name, this.GetEditControlIsNullName());
                    if (Column.Width != Unit.Empty)
                        output.AddAttribute(HtmlTextWriterAttribute.Width, Column.Width.ToString());
                    output.AddAttribute(HtmlTextWriterAttribute.Wrap, "Soft");
                    output.RenderBeginTag(HtmlTextWriterTag.Textarea);
                    if (!GridEXHelper.IsNothing(this.Value))
                        output.Write(this.TheGridEX.Page.Server.HtmlEncode(this.Value.ToString()));
                    output.RenderEndTag();
                }
                else
                {
                    output.AddAttribute(HtmlTextWriterAttribute.Name, this.GetEditControlIsNullName());
                    if (Column.Width != Unit.Empty)
                        output.AddAttribute(HtmlTextWriterAttribute.Width, Column.Width.ToString());
                    output.AddAttribute(HtmlTextWriterAttribute.Type, "text");
                    if (!GridEXHelper.IsNothing(this.Value))
                        output.AddAttribute(HtmlTextWriterAttribute.Value, this.Value.ToString());
                    if (Column.MaxLength > 0)
                        output.AddAttribute(HtmlTextWriterAttribute.Maxlength, Column.MaxLength.ToString());
                    output.RenderBeginTag(HtmlTextWriterTag.Input);
                    output.RenderEndTag();
                }
            }
            else if (val == 0)
            {
                output.AddAttribute(HtmlTextWriterAttribute.Name, this.GetEditControlName());
                output.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
                output.RenderBeginTag(HtmlTextWriterTag.Input);
                output.RenderEndTag();
            }
        }

        private void OutputWholeContent(HtmlTextWriter output)
        {
            this.OutputWholeContent(output, -1);
        }

        private void OutputWholeContent(HtmlTextWriter output, int maxWidth)
        {
            output.WriteLine();
            this.AddEditControlStates(output);

            if (this.TheGridEX.IsDesignMode() || !this.TheGridEX.AllowRegisterOnClick() && !this.TheGridEX.AllowRegisterServerOnClick())
            {
                _styleClass.AddDesignStyleAttributes(output);
            }
            else
            {
                if (_styleClass.IsCustomClass)
                    AddPreviewRowStyle(output);

                output.AddAttribute(HtmlTextWriterAttribute.Class, this._styleClass.ClassName);
            }
            if (Column.ActAsSelector || Column.ColumnType == ColumnType.CheckBox)
            {
                bool addProperty = true;
                if (!Column.ActAsSelector && Column.ShowRowSelector == false)
                    addProperty = false;
                if (addProperty)
                    output.AddAttribute(HtmlTextWriterAttribute.Align, "left");
            }
            output.RenderBeginTag(HtmlTextWriterTag.Td);
            if (this.TheGridEX.WantsColumnWordWrap())
            {
                output.AddAttribute(HtmlTextWriterAttribute.Class, this._styleClass.ContainerClassName);
                output.RenderBeginTag(HtmlTextWriterTag.Div);
            }
            if (this.TheGridEX.IsEditing())
            {
                this.AddStandardAttributes(output);
                this.AddColumnVisualProperty(output, maxWidth);
                output.RenderBeginTag(HtmlTextWriterTag.Span);
                if (!Column.ActAsSelector)
                    this.InternalRender(output, Column.CellStyle);
                output.RenderEndTag();
            }
            else
            {
                OutputFilterValueContent(output);
            }
            if (this.TheGridEX.WantsColumnWordWrap())
            {
                output.RenderEndTag();
            }
            output.RenderEndTag();
        }

        private void OutputNewRowContent(HtmlTextWriter output, int maxWidth)
        {
            output.WriteLine();
            this.AddEditControlStates(output);

            if (this.TheGridEX.IsDesignMode())
            {
                _styleClass.AddDesignStyleAttributes(output);
            }
            else
            {
                if (_styleClass.StyleAttributes.Z())
                    AddPreviewRowStyle(output);
                output.AddAttribute(HtmlTextWriterAttribute.Class, this._styleClass.ClassName);
            }
            if (Column.ActAsSelector || Column.ShowRowSelector || Column.ColumnType == ColumnType.CheckBox)
                output.AddAttribute(HtmlTextWriterAttribute.Align, "left");
            output.RenderBeginTag(HtmlTextWriterTag.Td);
            if (this.TheGridEX.WantsColumnWordWrap())
            {
                output.AddAttribute(HtmlTextWriterAttribute.Class, this._styleClass.ContainerClassName);
                output.RenderBeginTag(HtmlTextWriterTag.Div);
            }
            this.AddStandardAttributes(output);
            this.AddColumnVisualProperty(output, maxWidth);
            if (!Column.WordWrap && !Column.ActAsSelector && !Column.ShowRowSelector && Column.ColumnType != ColumnType.CheckBox)
                output.AddStyleAttribute("white-space", "nowrap");
            output.RenderBeginTag(HtmlTextWriterTag.Span);
            if (this.TheGridEX.IsEditing())
            {
                if (Column.ShowRowSelector)
                    OuputChecBoxHtml(output);
                if (!Column.ActAsSelector || Column.EditType == EditType.CheckBox)
                    OutputValueContent(output);
            }
            else
            {
                OutputEditMode(output);
            }
            output.RenderEndTag();
            if (this.TheGridEX.WantsColumnWordWrap())
            {
                output.RenderEndTag();
            }
            output.RenderEndTag();
        }

        private void OutputNewRowContent(HtmlTextWriter output)
        {
            this.OutputNewRowContent(output, -1);
        }

        private void OutputRecordContent(HtmlTextWriter output, GridEXFormatStyle fmtstyle)
        {
            this.AddEditControlStates(output);
            if (this.TheGridEX.IsDesignMode() || !this.TheGridEX.AllowRegisterOnClick() && !this.TheGridEX.AllowRegisterServerOnClick())
            {
                _styleClass.AddDesignStyleAttributes(output);
            }
            else
            {
                if (_styleClass.IsCustomClass)
                    AddPreviewRowStyle(output);
                output.AddAttribute(HtmlTextWriterAttribute.Class, this._styleClass.ClassName);
            }
            if (!Column.ShowRowSelector)
            {
                if (Column.ActAsSelector || Column.ColumnType == ColumnType.CheckBox)
                    output.AddAttribute(HtmlTextWriterAttribute.Align, "left");
            }
            output.RenderBeginTag(HtmlTextWriterTag.Td);
            if (this.TheGridEX.WantsColumnWordWrap())
            {
                output.AddAttribute(HtmlTextWriterAttribute.Class, this._styleClass.ContainerClassName);
                if (Column.WordWrap)
                {
                    Unit maxh = Column.MaxHeight;
                    if (!maxh.IsEmpty)
                    {
                        output.AddStyleAttribute(HtmlTextWriterStyle.Height, Column.MaxHeight.ToString());
                        output.AddStyleAttribute("white-space", "normal");
                    }
                }
                output.RenderBeginTag(HtmlTextWriterTag.Div);
            }
            this.AddStandardAttributes(output);
            this.AddColumnVisualProperty(output, -1);
            output.RenderBeginTag(HtmlTextWriterTag.Span);

            if (Table.Hierarchical)
            {
                if (Table.HierarchicalMode == HierarchicalMode.SelfReferencing ||
                    Table.HierarchicalMode == HierarchicalMode.SelfReferencingChildList)
                {
                    if (Column == Table.SelfReferencingSettings.ExpandColumn)
                    {
                        bool showIcon = false;
                        bool canExpand = (Row.ParentRow == null || Row.ParentRow.RowType != RowType.GroupHeader ||
                                    TheGridEX.SelfReferencingSettings.HierarchicalGroupMode != HierarchicalGroupMode.AllRows)
                            && (_row.ChildrenLoaded == false || _row.Children != 0)
                            && (TheGridEX.SelfReferencingSettings.HierarchicalGroupMode != HierarchicalGroupMode.ParentRows || Row.HasChildInGroup());

                        if (((Table.ChildLoadingMode == ChildLoadingMode.OnPageLoad && Row.ChildrenLoaded) ||
                            Table.ChildLoadingMode == ChildLoadingMode.OnDemand) && canExpand)
                        {
                            output.AddStyleAttribute("padding", "2px 3px");
                            if (this.TheGridEX.Page != null && !this.TheGridEX.AllowRegisterOnClick() && !this.TheGridEX.IsDesignMode())
                            {
                                // Without the grid's scripts the icon posts the grid back to collapse or
                                // expand the record ("command" followed by the row's id).
                                string command = Row.Expanded ? global::a.asl("ᒬᓘᓕᓕᓊᓙᓜᓎᒣ") : global::a.asl("ᒮᓡᓙᓊᓗᓍᒣ");
                                output.AddAttribute(HtmlTextWriterAttribute.Onclick, this.TheGridEX.Page.ClientScript.GetPostBackEventReference(this.TheGridEX, command + Row.RowID));
                            }
                            else if (Row.Expanded)
                            {
                                output.AddAttribute(HtmlTextWriterAttribute.Onclick, Row.Table.RenderCheckEvent("javascript:__onCollapseIconClick"));
                            }
                            else
                            {
                                output.AddAttribute(HtmlTextWriterAttribute.Onclick, Row.Table.RenderCheckEvent("javascript:__onExpandIconClick"));
                            }
                        }
                        else
                        {
                            showIcon = true;
                            output.AddStyleAttribute("padding", "2px 3px");
                        }

                        output.RenderBeginTag(HtmlTextWriterTag.Span);
                        if (showIcon)
                        {
                            output.AddAttribute(HtmlTextWriterAttribute.Src, Table.GetBlankImage());
                            output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                            output.AddAttribute("spacer", "1");
                            output.RenderBeginTag(HtmlTextWriterTag.Img);
                            output.RenderEndTag();
                        }

                        if ((Table.ChildLoadingMode == ChildLoadingMode.OnDemand || Row.ChildrenLoaded) && canExpand)
                        {
                            string iconUrl;
                            if (Row.Expanded)
                            {
                                iconUrl = Table.GetCollapseImage();
                                if (string.IsNullOrEmpty(iconUrl))
                                    iconUrl = Table.GetDefaultCollapseImage();
                            }
                            else
                            {
                                iconUrl = Table.GetExpandImage();
                                if (string.IsNullOrEmpty(iconUrl))
                                    iconUrl = Table.GetDefaultExpandImage();
                            }
                            if (Table.ChildLoadingMode == ChildLoadingMode.OnDemand)
                            {
                                output.AddAttribute(HtmlTextWriterAttribute.Align, "Middle");
                                output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                            }
                            else
                            {
                                output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                                output.AddAttribute(HtmlTextWriterAttribute.Align, "Middle");
                            }
                            output.AddAttribute(HtmlTextWriterAttribute.Src, iconUrl);
                            output.RenderBeginTag(HtmlTextWriterTag.Img);
                            output.RenderEndTag();
                        }

                        output.RenderEndTag();
                        output.Write("&nbsp;");
                    }
                }
            }


            if (!this.TheGridEX.IsEditing() && _row.EditState == EditStatus.InEditOperation
                    && Column.EditType != EditType.NoEdit)
            {
                this.OutputEditHTML(output);
            }
            else
                this.InternalRender(output, Column.CellStyle);

            output.RenderEndTag();
            if (this.TheGridEX.WantsColumnWordWrap())
            {
                output.RenderEndTag();
            }
            output.RenderEndTag();
        }

        private void AddMergedAppearanceAttribute(HtmlTextWriter output, GridEXFormatStyle defaultColumnStyle, int maxWidth)
        {
            if (!defaultColumnStyle.IsDynamic)
            {
                this.AddCustomAppearanceAttribute(defaultColumnStyle);
            }
            output.AddAttribute(HtmlTextWriterAttribute.Id, Column.EditControlID + "_" );

            if (this.TheGridEX.IsDesignMode() || 
                !this.TheGridEX.AllowRegisterOnClick() && !this.TheGridEX.AllowRegisterServerOnClick())
            {
                _styleClass.AddDesignStyleAttributes(output);
            }
            else
            {
                if (_styleClass.StyleAttributes.Z())
                    AddPreviewRowStyle(output);
                output.AddAttribute(HtmlTextWriterAttribute.Class, this._styleClass.ClassName);
            }
            AddAttributes(output);
            AddID(output);
            output.RenderBeginTag(HtmlTextWriterTag.Td);

            if (this.TheGridEX.WantsColumnWordWrap())
            {
                output.AddAttribute(HtmlTextWriterAttribute.Class, this._styleClass.ContainerClassName);
                output.RenderBeginTag(HtmlTextWriterTag.Div);
            }

            this.AddStandardAttributes(output);
            this.AddColumnVisualProperty(output, maxWidth);
            output.RenderBeginTag(HtmlTextWriterTag.Span);
            if (Column.ColumnType == ColumnType.Template &&
                ((Row.RowType == RowType.TotalRow && Column.WantsTemplateCell(TemplateCells.TotalRowCells)) ||
                    (Row.RowType == RowType.GroupFooter && Column.WantsTemplateCell(TemplateCells.GroupTotalRowCells))))
            {
                this.RenderColumnTemplate(output);
            }
            else
            {
                string aggVal = string.Empty;
                if(!Column.ActAsSelector || Column.AggregateFunction != AggregateFunction.None)
                {
                    aggVal = Column.GetFormattedText(Value);
                    if (aggVal.Length == 0)
                        aggVal = Column.GetFormattedText(Text);
                }
                output.Write(HttpUtility.HtmlEncode(aggVal));
            }

            output.RenderEndTag();
            if (this.TheGridEX.WantsColumnWordWrap())
            {
                output.RenderEndTag();
            }
            output.RenderEndTag();
        }

        private void AddMergedAppearanceAttribute(HtmlTextWriter output, GridEXFormatStyle defaultColumnStyle)
        {
            AddMergedAppearanceAttribute(output, defaultColumnStyle, -1);
        }

        private void OuputEmptyContent(HtmlTextWriter output)
        {
            this.AddEditControlStates(output);

            if (this.TheGridEX.IsDesignMode() || 
                    (!this.TheGridEX.AllowRegisterOnClick() && !this.TheGridEX.AllowRegisterServerOnClick()))
            {
                this._styleClass.AddDesignStyleAttributes(output);
            }
            else
            {
                if (this._styleClass.IsCustomClass)
                    AddPreviewRowStyle(output);
                output.AddAttribute(HtmlTextWriterAttribute.Class, this._styleClass.ClassName);
            }
            output.RenderBeginTag(HtmlTextWriterTag.Td);
            this.AddStandardAttributes(output);
            this.AddColumnVisualProperty(output, -1);
            output.RenderBeginTag(HtmlTextWriterTag.Span);
            
            output.RenderEndTag();
            output.RenderEndTag();
        }

        internal void OuputCell(HtmlTextWriter output, GridEXFormatStyle fmtstyle)
        {
            switch (this.Row.RowType)
            {
                case RowType.NewRecord:
                    if (this.Column.ColumnSet != null && this.Column.Visible == false)
                        this.OuputEmptyContent(output);
                    else
                        this.OutputNewRowContent(output);
                    break;
                case RowType.Record:
                    if (this.Column.ColumnSet != null && this.Column.Visible == false)
                        this.OuputEmptyContent(output);
                    else
                    {
                        this.OutputRecordContent(output, fmtstyle);
                    }
                    break;
                case RowType.GroupFooter:
                case RowType.TotalRow:
                    if (this.Column.ColumnSet != null && this.Column.Visible == false)
                        this.OuputEmptyContent(output);
                    else
                        this.AddMergedAppearanceAttribute(output, fmtstyle);
                    break;
                case RowType.FilterRow:
                    if (this.Column.ColumnSet != null && this.Column.Visible == false)
                        this.OuputEmptyContent(output);
                    else
                        this.OutputWholeContent(output);
                    break;
            }
        }

        internal void OutputCell(HtmlTextWriter output, GridEXFormatStyle fmtstyle, int maxWidth)
        {
            switch (this.Row.RowType)
            {
                case RowType.NewRecord:
                    if (this.Column.ColumnSet != null && this.Column.Visible == false)
                        this.OuputEmptyContent(output);
                    else
                        this.OutputNewRowContent(output, maxWidth);
                    break;
                case RowType.TotalRow:
                    if (this.Column.ColumnSet != null && this.Column.Visible == false)
                        this.OuputEmptyContent(output);
                    else
                        this.AddMergedAppearanceAttribute(output, fmtstyle, maxWidth);
                    break;
                case RowType.FilterRow:
                    if (this.Column.ColumnSet != null && this.Column.Visible == false)
                        this.OuputEmptyContent(output);
                    else
                        this.OutputWholeContent(output, maxWidth);
                    break;
            }
        }
    }
}
