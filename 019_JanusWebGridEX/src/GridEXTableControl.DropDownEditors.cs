/*
 * Renders the hidden drop-down editor markup used by filter-row cells: an absolutely positioned
 * div around a one-row table holding a text input and a button cell, plus floating list divs for
 * filter conditions and value-list items. Each render method queues attributes and styles on the
 * HtmlTextWriter, which applies them to the next RenderBeginTag, and then closes its tags in
 * reverse order, so begin and end calls must stay balanced. Element ids come from a base id or the
 * column's absolute index with fixed prefixes and suffixes (ET, DD, DDL, SecondDropDown), and
 * these ids link the pieces on the page. FillTextBoxIDs separately rebuilds a keyed table of
 * border-style strings chosen by button style and cell layout. All settings are read through sr.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Windows.Forms.Design;
using Janus.Web.GridEX;

namespace Janus.Web.GridEX
{
    internal partial class GridEXTableControl : System.Web.UI.WebControls.WebControl, System.Web.UI.INamingContainer
    {
        #region Methods
        /// <summary>
        /// Rebuilds TextBoxIDs from the current filter-row button style, cell layout and formatting
        /// source. Every value added by the switch is the same CellBorderStyle string, whatever the
        /// property name says.
        /// </summary>
        private void FillTextBoxIDs()
        {
            // Clearing first makes each call rebuild the table from scratch instead of adding to
            // entries left by an earlier call.
            this.TextBoxIDs.Clear();

            // GridLines.None matches no case, so in that case the switch adds nothing and only the
            // formatting key below is added.
            switch (this.sr.FilterRowButtonStyle)
            {
                case GridLines.Both:
                case GridLines.Outline:
                    // Only Both can add the plain cell key in this branch, and only with column
                    // layout, a False editability setting and a hierarchical grid. Example: Both,
                    // UseColumns, False and hierarchical gives three keys from this case.
                    if (this.sr.FilterRowButtonStyle == GridLines.Both &&
                        this.sr.CellLayoutMode == CellLayoutMode.UseColumns && this.sr.FilterRowUIStateEditably == InheritableBoolean.False &&
                        this.sr.GridEX.Hierarchical)
                    {
                        this.TextBoxIDs.Add("FilterRowCellDivID", this.TextBoxRowCellImageClientID);
                    }
                    // Both always adds the selected and group-filter keys. Outline adds them only
                    // with column-set layout, or with column layout when a preview row is on.
                    if ((this.sr.FilterRowButtonStyle == GridLines.Both) || (this.sr.FilterRowButtonStyle == GridLines.Outline && this.sr.CellLayoutMode == CellLayoutMode.UseColumnSets) ||
                        (this.sr.FilterRowButtonStyle == GridLines.Outline && this.sr.CellLayoutMode == CellLayoutMode.UseColumns && this.sr.PreviewRow))
                    {
                        this.TextBoxIDs.Add("FilterRowCellDivSelectedID", this.TextBoxRowSelectedCellImageClientID);
                        this.TextBoxIDs.Add("FilterRowCellDivGroupFilterID", this.TextBoxRowGroupFilteredCellImageClientID);
                    }
                    break;
                // Horizontal adds only the group-filter key, whatever the layout.
                case GridLines.Horizontal:
                    this.TextBoxIDs.Add("FilterRowCellDivGroupFilterID", this.TextBoxRowGroupFilteredCellImageClientID);
                    break;
                // Vertical uses the same three conditions as Both for the plain cell key, but
                // always adds the selected key and never the group-filter key.
                case GridLines.Vertical:
                    if (this.sr.CellLayoutMode == CellLayoutMode.UseColumns &&
                        this.sr.FilterRowUIStateEditably == InheritableBoolean.False && this.sr.GridEX.Hierarchical)
                    {
                        this.TextBoxIDs.Add("FilterRowCellDivID", this.TextBoxRowCellImageClientID);
                    }
                    this.TextBoxIDs.Add("FilterRowCellDivSelectedID", this.TextBoxRowSelectedCellImageClientID);
                    break;
            }

            // This key is added on every call, after the switch, so the table always holds at
            // least this one entry. Its value comes from ColumnSets or Columns, depending on the
            // formatting-rules setting.
            if (this.sr.FilterRowUseColumnSetFormattingRules)
            {
                this.TextBoxIDs.Add("FilterFormattingDataRowIDKey", this.sr.ColumnSets.ToGuidString());
            }
            else
            {
                this.TextBoxIDs.Add("FilterFormattingDataRowIDKey", this.sr.Columns.ToGuidString());
            }
        }

        /// <summary>
        /// Writes a hidden editor: a div with id textBoxClientID containing a table whose first
        /// cell holds a text input (ET prefix) and whose second cell holds the drop-down image (DD
        /// prefix). Example: "F3" gives div "F3", input "ETF3" and button cell "DDF3".
        /// </summary>
        internal void RenderDropDownEditor(System.Web.UI.HtmlTextWriter renderWriter, GridEXColumn column, string textBoxClientID)
        {
            string useUrl;

            // Display block with hidden visibility keeps the box sized but invisible, and absolute
            // positioning takes it out of the normal flow around the grid.
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Display, "block");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Position, "absolute");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Visibility, "hidden");
            renderWriter.AddStyleAttribute("padding", "0px 0px 0px 0px");
            renderWriter.AddStyleAttribute("border-width", "1px");

            // Name and id are both the bare client id, and the inner elements get prefixed forms
            // of it.
            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Name, textBoxClientID);
            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Id, textBoxClientID);
            renderWriter.RenderBeginTag(HtmlTextWriterTag.Div);

            // The table is stretched to the div's full height and collapses borders so the two
            // cells sit flush.
            renderWriter.AddStyleAttribute("border-collapse", "collapse");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BorderCollapse, "collapse");
            renderWriter.RenderBeginTag(HtmlTextWriterTag.Table);
            renderWriter.RenderBeginTag(HtmlTextWriterTag.Tr);


            // While editing, the input cell is styled by class: a fixed invalid class when
            // validation fails, otherwise the scheme's drop-down editor class.
            if (this.sr.IsEditing())
            {
                if (!this.sr.IsValid())
                {
                    renderWriter.AddAttribute(HtmlTextWriterAttribute.Class, "FilterRowComboButtonInvalid");
                }
                else
                {
                    renderWriter.AddAttribute(HtmlTextWriterAttribute.Class, this.sr.SchemeItems[GridEXSchemeItem.DropDownEditor]);
                }
            }
            else
            {
                // When not editing, inline styles replace the class, and the z-index of 5000 lifts
                // the cell above the 4000 and 3000 list divs rendered below.
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
                renderWriter.AddStyleAttribute("padding", "0px 0px 0px 0px");
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "5000");
            }
            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Nowrap, "nowrap");
            renderWriter.RenderBeginTag(HtmlTextWriterTag.Td);

            // && binds tighter than ||, so this reads: drop-down-list edit type, or (filtering on,
            // no parent table, and CompareCondition equal to 5). Either case adds the read-only,
            // no-autocomplete and white-background attributes to the input.
            if (column.EditType == EditType.DropDownList ||
                this.sr.FilterMode != FilterMode.None && this.sr.ParentTable == null && column.CompareCondition == 5)
            {
                renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.ReadOnly, "nowrap");
                renderWriter.AddAttribute("autocomplete", "off");
                renderWriter.AddStyleAttribute("background-color", "white");
            }
            // The ET prefix gives the input an id distinct from the wrapping div's.
            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Id, String.Format("ET{0}", textBoxClientID));
            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Name, String.Format("ET{0}", textBoxClientID));
            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Type, "text");
            renderWriter.AddStyleAttribute("border", "none");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
            // The dir attribute is added only for right-to-left; otherwise the input inherits
            // direction from its page.
            if (this.sr.IsRightToLeft())
                renderWriter.AddAttribute(HtmlTextWriterAttribute.Dir, "rtl");
            if (!this.sr.IsEditing())
            {
                renderWriter.AddStyleAttribute("border", "none");
                renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.PaddingLeft, "2px");
            }
            // The input is opened and closed at once, and the RenderEndTag after it closes the
            // first cell.
            renderWriter.RenderBeginTag(HtmlTextWriterTag.Input);
            renderWriter.RenderEndTag();

            renderWriter.RenderEndTag();

            // Button cell: padding is reset, then styling follows the same editing and validation
            // split as the input cell, using the drop-down button scheme class.
            renderWriter.AddStyleAttribute("padding", "0px 0px 0px 0px");
            if (this.sr.IsEditing())
            {
                if (!this.sr.IsValid())
                {
                    renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, "FilterRowInvalidDropDownButton");
                }
                else
                {
                    renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, this.sr.SchemeItems[GridEXSchemeItem.DropDownButton]);
                }
            }
            else
            {
                // Outside editing, the editors format style is applied as inline attributes;
                // ApplyBaseStyle is called before AddAttributesToRender so the rendered attributes
                // include the base style.
                GridEXFormatStyle format = this.sr.EditorsFormatStyle;
                format.ApplyBaseStyle();
                format.AddAttributesToRender(renderWriter);
            }

            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Nowrap, "nowrap");
            // The button cell is fixed at 13 pixels, which leaves the rest of the row to the
            // 100%-wide input.
            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Width, System.Web.UI.WebControls.Unit.Pixel(13).ToString());
            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, "center");
            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Name, String.Format("DD{0}", textBoxClientID));
            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Id, String.Format("DD{0}", textBoxClientID));
            renderWriter.RenderBeginTag(HtmlTextWriterTag.Td);

            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Border, "0");
            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, "absmiddle");
            renderWriter.AddAttribute("hidefocus", "hidefocus");
            // An invalid edit always shows the built-in image URL from the resource provider and
            // ignores any custom image.
            if (this.sr.IsEditing() && !this.sr.IsValid())
            {
                renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, this.sr.GetResourceProvider().GetResourceUrl(GridEX.DropDownButtonImageResource));
            }
            else
            {
                // A custom DropDownButtonImage is used when it resolves to a non-empty URL;
                // otherwise the built-in image resource is looked up through bbf.
                useUrl = this.sr.ResolveImageUrl(this.sr.DropDownButtonImage);
                if (string.IsNullOrEmpty(useUrl))
                    useUrl = this.sr.bbf(GridEX.DropDownButtonImageResource);

                renderWriter.AddAttribute(HtmlTextWriterAttribute.Src, useUrl);
            }

            renderWriter.RenderBeginTag(HtmlTextWriterTag.Img);
            renderWriter.RenderEndTag();

            // Closes the button cell; the three end tags after it close the row, the table and the
            // outer div, matching the begin tags in reverse order.
            renderWriter.RenderEndTag();

            renderWriter.RenderEndTag();
            renderWriter.RenderEndTag();
            renderWriter.RenderEndTag();
        }

        /// <summary>
        /// Writes the same hidden wrapper, table and row as RenderDropDownEditor, but with a single
        /// empty button cell (DD prefix): no input, no image and no fixed width.
        /// </summary>
        internal void RenderDropDownButton(System.Web.UI.HtmlTextWriter renderWriter, GridEXColumn column, string textBoxClientID)
        {
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Display, "block");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Position, "absolute");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Visibility, "hidden");
            renderWriter.AddStyleAttribute("padding", "0px 0px 0px 0px");
            renderWriter.AddStyleAttribute("border-width", "1px");

            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Name, textBoxClientID);
            renderWriter.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Id, textBoxClientID);
            renderWriter.RenderBeginTag(HtmlTextWriterTag.Div);
            renderWriter.AddStyleAttribute("border-collapse", "collapse");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BorderCollapse, "collapse");
            renderWriter.RenderBeginTag(HtmlTextWriterTag.Table);
            renderWriter.RenderBeginTag(HtmlTextWriterTag.Tr);


            // The cell styling matches the button cell of RenderDropDownEditor, so both buttons
            // look the same in each editing and validation state.
            renderWriter.AddStyleAttribute("padding", "0px 0px 0px 0px");
            if (this.sr.IsEditing())
            {
                if (!this.sr.IsValid())
                {
                    renderWriter.AddAttribute(HtmlTextWriterAttribute.Class, "FilterRowInvalidDropDownButton");
                }
                else
                {
                    renderWriter.AddAttribute(HtmlTextWriterAttribute.Class, this.sr.SchemeItems[GridEXSchemeItem.DropDownButton]);
                }
            }
            else
            {
                GridEXFormatStyle format = this.sr.EditorsFormatStyle;
                format.ApplyBaseStyle();
                format.AddAttributesToRender(renderWriter);
            }

            renderWriter.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");
            renderWriter.AddAttribute(HtmlTextWriterAttribute.Align, "center");
            renderWriter.AddAttribute(HtmlTextWriterAttribute.Name, String.Format("DD{0}", textBoxClientID));
            renderWriter.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("DD{0}", textBoxClientID));
            // The cell is closed right after it opens, so it renders empty and its look comes from
            // its class or the inline format attributes.
            renderWriter.RenderBeginTag(HtmlTextWriterTag.Td);

            renderWriter.RenderEndTag();

            renderWriter.RenderEndTag();
            renderWriter.RenderEndTag();
            renderWriter.RenderEndTag();
        }

        /// <summary>
        /// Renders a condition button followed by a hidden list div of filter conditions, both
        /// keyed by the column's absolute index. Example: index 3 gives button div "3DDLButton",
        /// its cell "DD3DDLButton" and list div "3DDL".
        /// </summary>
        internal void RenderConditionDropDown(System.Web.UI.HtmlTextWriter renderWriter, GridEXColumn column)
        {
            // The button id keeps the same index prefix as the list id, so both can be found from
            // the column index alone.
            string dropDownListID = String.Format("{0}DDLButton", column.GetAbsoluteIndex());
            renderWriter.WriteLine();
            this.RenderDropDownButton(renderWriter, column, dropDownListID);

            // DropDownList
            Janus.Web.GridEX.Internal.InternalStyleBase galleryStyle = this.sr.GetDropDownFormatStyle();

            // The list div is hidden and absolutely positioned, with a window-coloured background
            // and an outset window-frame border, and its z-index of 4000 sits above the 3000 of
            // the value-list div.
            renderWriter.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}DDL", column.GetAbsoluteIndex()));
            renderWriter.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window));
            renderWriter.AddStyleAttribute("border", String.Format("outset 1px {0}", ColorTranslator.ToHtml(System.Drawing.SystemColors.WindowFrame)));
            renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Cursor, "default");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Display, "block");
            renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
            renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Visibility, "hidden");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.ZIndex, "4000");

            // Font family and size each fall back from the drop-down gallery style to the grid
            // font, and are left out when both are empty.
            if (galleryStyle.BaseStyle.Font.Name.Length > 0)
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, galleryStyle.BaseStyle.Font.Name);
            else if (this.sr.Font.Name.Length > 0)
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, this.sr.Font.Name);

            if (!galleryStyle.BaseStyle.Font.Size.IsEmpty)
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.FontSize, galleryStyle.BaseStyle.Font.Size.ToString());
            else if (!this.sr.Font.Size.IsEmpty)
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.FontSize, this.sr.Font.Size.ToString());

            // The else-if is the exact opposite of the if, so one overflow rule is always written:
            // horizontal overflow hidden with a style sheet, otherwise overflow auto.
            if (this.sr.UsingStyleSheet)
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");
            else if (!this.sr.UsingStyleSheet)
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");

            if (this.sr.IsRightToLeft())
                renderWriter.AddAttribute(HtmlTextWriterAttribute.Dir, "rtl");

            renderWriter.RenderBeginTag(HtmlTextWriterTag.Div);

            renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
            // The inner full-width div repeats the overflow split and also allows vertical
            // scrolling when a style sheet is used.
            if (this.sr.UsingStyleSheet)
            {
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "auto");
            }
            else if (!this.sr.UsingStyleSheet)
            {
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
            }

            renderWriter.RenderBeginTag(HtmlTextWriterTag.Div);
            // The condition set depends on the column type, so each column's list is built fresh
            // at render time.
            this.RenderConditionItems(this.GetFilterConditions(column), renderWriter);

            renderWriter.RenderEndTag();
            renderWriter.RenderEndTag();
        }

        /// <summary>
        /// Builds the filter-condition items for a column. Check-box and Boolean columns get 5
        /// items (clear, equal, not equal, is empty, not empty); text-compared or string columns
        /// get 8, adding begins with, ends with and contains; other columns get 9, adding the four
        /// ordering comparisons.
        /// </summary>
        private GridEXValueListItemCollection GetFilterConditions(GridEXColumn column)
        {
            GridEXValueListItemCollection conditions = new GridEXValueListItemCollection();

            // Each item pairs a FilterCondition value with its built-in display text and a value
            // looked up through bbf by a fixed name.
            conditions.Add((int)FilterCondition.None, this.sr.BuiltInTexts[GridEXBuiltInText.FilterRowConditionClear], this.sr.bbf("FilterConditionClear"));
            conditions.Add((int)FilterCondition.Equal, this.sr.BuiltInTexts[GridEXBuiltInText.FilterRowConditionEqual], this.sr.bbf("FilterConditionEqual"));
            conditions.Add((int)FilterCondition.NotEqual, this.sr.BuiltInTexts[GridEXBuiltInText.FilterRowConditionNotEqual], this.sr.bbf("FilterConditionNotEqual"));

            // Both tests must fail for extra conditions to be added, so a check-box column gets
            // none even if its data type is not Boolean.
            if (column.ColumnType != ColumnType.CheckBox && column.DataTypeCode != TypeCode.Boolean)
            {
                // A text compare target selects the string conditions even when the data type is
                // numeric or a date.
                if (column.CompareTarget == ColumnCompareTarget.Text || column.DataTypeCode == System.TypeCode.String)
                {
                    conditions.Add((int)FilterCondition.BeginsWith, this.sr.BuiltInTexts[GridEXBuiltInText.FilterRowConditionBeginsWith], this.sr.bbf("FilterConditionBeginsWith"));
                    conditions.Add((int)FilterCondition.EndsWith, this.sr.BuiltInTexts[GridEXBuiltInText.FilterRowConditionEndsWith], this.sr.bbf("FilterConditionEndsWith"));
                    conditions.Add((int)FilterCondition.Contains, this.sr.BuiltInTexts[GridEXBuiltInText.FilterRowConditionContains], this.sr.bbf("FilterConditionContains"));
                }
                else
                {
                    conditions.Add((int)FilterCondition.GreaterThan, this.sr.BuiltInTexts[GridEXBuiltInText.FilterRowConditionGreaterThan], this.sr.bbf("FilterConditionGreaterThan"));
                    conditions.Add((int)FilterCondition.GreaterThanOrEqual, this.sr.BuiltInTexts[GridEXBuiltInText.FilterRowConditionGreaterThanOrEqual], this.sr.bbf("FilterConditionGreaterThanOrEqual"));
                    conditions.Add((int)FilterCondition.LessThan, this.sr.BuiltInTexts[GridEXBuiltInText.FilterRowConditionLessThan], this.sr.bbf("FilterConditionLessThan"));
                    conditions.Add((int)FilterCondition.LessThanOrEqual, this.sr.BuiltInTexts[GridEXBuiltInText.FilterRowConditionLessThanOrEqual], this.sr.bbf("FilterConditionLessThanOrEqual"));
                }
            }
            // The emptiness conditions are added for every column, and they get String.Empty in
            // place of a bbf lookup.
            conditions.Add((int)FilterCondition.IsEmpty, this.sr.BuiltInTexts[GridEXBuiltInText.FilterRowConditionIsEmpty], String.Empty);
            conditions.Add((int)FilterCondition.NotIsEmpty, this.sr.BuiltInTexts[GridEXBuiltInText.FilterRowConditionNotIsEmpty], String.Empty);
            return conditions;
        }

        /// <summary>
        /// Renders the column's editor first and then a hidden value-list div (SecondDropDown
        /// suffix) holding the value-list items.
        /// </summary>
        internal void RenderValueListDropDown(HtmlTextWriter renderWriter, GridEXColumn column, int dropDownID)
        {
            renderWriter.WriteLine();
            // The editor is written before the list div, so the list follows it as a sibling in
            // the same container.
            this.RenderDropDownEditor(renderWriter, column);

            //dropDown
            Janus.Web.GridEX.Internal.InternalStyleBase galleryStyle = this.sr.GetDropDownFormatStyle();

            // The name and id use the column's absolute index, e.g. index 2 gives
            // "2SecondDropDown".
            renderWriter.AddAttribute(HtmlTextWriterAttribute.Name, string.Format("{0}SecondDropDown", column.GetAbsoluteIndex()));
            renderWriter.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}SecondDropDown", column.GetAbsoluteIndex()));
            renderWriter.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window));
            renderWriter.AddStyleAttribute("border", String.Format("1px outset {0}", ColorTranslator.ToHtml(System.Drawing.SystemColors.WindowFrame)));
            renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Cursor, "default");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Display, "block");
            renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
            renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Visibility, "hidden");
            // A z-index of 3000 places this list below the 4000 condition list and below the 5000
            // editor cell.
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.ZIndex, "3000");

            if (galleryStyle.BaseStyle.Font.Name.Length > 0)
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, galleryStyle.BaseStyle.Font.Name);
            else if (this.sr.Font.Name.Length > 0)
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, this.sr.Font.Name);

            if (!galleryStyle.BaseStyle.Font.Size.IsEmpty)
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.FontSize, galleryStyle.BaseStyle.Font.Size.ToString());
            else if (!this.sr.Font.Size.IsEmpty)
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.FontSize, this.sr.Font.Size.ToString());

            if (this.sr.UsingStyleSheet)
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");
            else if (!this.sr.UsingStyleSheet)
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");

            if (this.sr.IsRightToLeft())
                renderWriter.AddAttribute(HtmlTextWriterAttribute.Dir, "rtl");
            // The multiple attribute is "1" when the value list's VisibleAll is set and "0"
            // otherwise, so the attribute is always written.
            if (column.ValueList.VisibleAll)
                renderWriter.AddAttribute("multiple", "1");
            else
                renderWriter.AddAttribute("multiple", "0");
            // A value attribute is written only when the empty-search display string is not empty.
            if (column.ValueList.EmptySearchDisplayString != String.Empty)
                renderWriter.AddAttribute("value", column.ValueList.EmptySearchDisplayString);
            // An explicit True or False RightToLeft setting writes rtl or ltr; any other value
            // writes nothing here.
            if (sr.RightToLeft == InheritableBoolean.True)
            {
                renderWriter.AddAttribute(HtmlTextWriterAttribute.Dir, "rtl");
            }
            else if (sr.RightToLeft == InheritableBoolean.False)
            {
                renderWriter.AddAttribute(HtmlTextWriterAttribute.Dir, "ltr");
            }

            renderWriter.RenderBeginTag(HtmlTextWriterTag.Div);

            renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
            renderWriter.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
            if (this.sr.UsingStyleSheet)
            {
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "auto");
            }
            else if (!this.sr.UsingStyleSheet)
            {
                renderWriter.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
            }

            renderWriter.RenderBeginTag(HtmlTextWriterTag.Div);
            // The items come from the column's value list and are written inside the scrolling
            // inner div.
            this.RenderValueListItems(column, renderWriter);
            renderWriter.RenderEndTag();
            renderWriter.RenderEndTag();
        }
        #endregion
        #region Properties

        /// <summary>
        /// Builds a CSS border declaration from the grid-line settings. Example: SmallDots with a
        /// colour of RGB 128,128,128 gives "border:dotted #808080 transparent;", and any other line
        /// style gives "solid".
        /// </summary>
        internal string CellBorderStyle
        {
            get
            {
                return String.Format("border:{0} {1} transparent;", this.sr.GridLineStyle == GridLineStyle.SmallDots ? "dotted" : "solid", ColorTranslator.ToHtml(this.sr.GridLineColor));
            }
        }

        /// <summary>
        /// This property and the two below return the same CellBorderStyle string, so changing
        /// CellBorderStyle changes every value FillTextBoxIDs stores.
        /// </summary>
        internal string TextBoxRowSelectedCellImageClientID
        {
            get
            {
                return this.CellBorderStyle;
            }
        }

        internal string TextBoxRowCellImageClientID
        {
            get
            {
                return this.CellBorderStyle;
            }
        }

        internal string TextBoxRowGroupFilteredCellImageClientID
        {
            get
            {
                return this.CellBorderStyle;
            }
        }
        #endregion
    }
}
