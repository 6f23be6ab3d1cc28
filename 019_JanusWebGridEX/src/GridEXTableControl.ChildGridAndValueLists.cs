/*
 * Renders the HTML for two parts of the grid: the caption strip of a child table shown as a
 * preview row, and the drop-down bodies of column filters, which list the column's values. Every
 * method writes through the same HtmlTextWriter: attributes and styles added with AddAttribute or
 * AddStyleAttribute attach to the next RenderBeginTag, so the order of calls decides which element
 * receives them. The methods read their settings from ChildTable, and RenderChildGrid briefly
 * changes fields on ChildTable and on the row, then restores them. RenderDropDownBody wraps the
 * value list in two positioned divs and then calls RenderValueListItems, while RenderValueList
 * sends a column's ValueList to the overload that takes a collection.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Drawing ;
using System.Drawing.Design ;
using System.ComponentModel.Design ;
using System.Web.UI.WebControls ;
using Janus.Web.GridEX.Design ;
using Janus.Web.GridEX.Internal;
using Janus.Web.GridEX.EditControls;
using Janus.Data;

namespace Janus.Web.GridEX
{
    internal partial class GridEXTableControl : System.Web.UI.WebControls.WebControl, INamingContainer
    {
        #region Methods

        /// <summary>
        /// Writes the caption strip of the child table. When forFilter is false, the strip goes
        /// inside an outer row that also renders the parent row's cells and this row's cells; when
        /// it is true, it goes inside an 18px div. Each begin tag is closed at the end of the
        /// method, so any tag added in one branch needs a matching RenderEndTag at the bottom.
        /// </summary>
        private void RenderChildGrid(HtmlTextWriter writer, GridEXRow row_, bool forFilter)
        {
            // Writes output only when PreviewRow is explicitly True; for any other value the
            // method emits nothing.
            if (this.ChildTable.PreviewRow == InheritableBoolean.True)
            {
                if (!forFilter)
                {
                    // These key and index attributes queue up for the next begin tag, which is the
                    // outer Tr further down, so they mark that row for client script.
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, "2");

                    if (this.ChildTable.ParentTable != null)
                    {
                        writer.AddAttribute("parent_table_key_tag", this.ChildTable.ParentTable.Key);
                    }

                    writer.AddAttribute("table_key_tag", this.ChildTable.Key);

                    if (row_ != null && row_.ParentRow != null )
                    {
                        writer.AddAttribute("parent_row_index_tag", row_.ParentRow.Index.ToString());
                    }

                    if (this.ChildTable.ChildLoadingMode == ChildLoadingMode.OnPageLoad)
                    {
                        // The outer row is hidden in three cases: the row belongs to a different
                        // table than ChildTable.Row and is not visible; it belongs to the same
                        // table and is visible; or the child table's row is this row's parent and
                        // is a group header that is collapsed. This applies only when children
                        // load on page load.
                        if (this.ChildTable.Row.Table != row_.Table && !row_.IsVisible || 
                            (this.ChildTable.Row.Table == row_.Table && row_.IsVisible) || 
                            (this.ChildTable.Row.Table == row_.Table && this.ChildTable.Row == row_.ParentRow && this.ChildTable.Row.RowType == RowType.GroupHeader && this.ChildTable.Row.Expanded == false))
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                        }
                    }

                    // The Tr below is the outer row, and every attribute queued above lands on it;
                    // the Td and Table after it make up the frame that holds the parent row's
                    // cells.
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "18px");
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);

                    writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);

                    writer.AddStyleAttribute ( HtmlTextWriterStyle.Padding, "0px" ) ;
                    writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, "NONE");
                    writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                    writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");

                    if (this.ChildTable.AutoSizeColumns)
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
                    }

                    // When the row has a parent and RightFreeze is off, the frame table takes the
                    // root table's layout width so its columns line up with the main grid.
                    if (!this.ChildTable.RightFreeze && row_.ParentRow != null)
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(this.ChildTable.RootTable.Layout.Width).ToString());
                    }

                    writer.RenderBeginTag(HtmlTextWriterTag.Table);

                    // With auto-sized columns, the colgroup copies the parent row's column widths,
                    // and only when the row has a parent and RightFreeze is off; otherwise the
                    // colgroup is written empty.
                    if (this.ChildTable.AutoSizeColumns)
                    {
                        writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);

                        if (!this.ChildTable.RightFreeze && row_.ParentRow != null)
                        {
                            row_.ParentRow.Layout.AddColGroupToRender(writer);
                        }

                        writer.RenderEndTag();				
                    }

                    // The row's own font size, when it has one, is queued for the inner Tr on the
                    // next line, so the cells rendered inside it inherit that size.
                    if (row_ != null && row_.StyleClass != null)
                    {
                        FontUnit childFontSize = row_.StyleClass.Layout.Font.Size;

                        if (childFontSize.IsEmpty == false)
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, row_.StyleClass.Layout.Font.Size.ToString());
                        }
                    }

                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    // Sets previewRow_ on the child table and clears renderPreviewRow_ on the row
                    // only while the parent row's cells render, then puts both back. If they were
                    // not restored, later rendering of this row and table would still see the
                    // temporary state.
                    if (row_.ParentRow != null)
                    {
                        this.ChildTable.previewRow_ = row_;
                        row_.renderPreviewRow_ = false;

                        row_.ParentRow.Layout.AddRowCellsToRender(writer);

                        this.ChildTable.previewRow_ = null;
                        row_.renderPreviewRow_ = true;
                    }
                    // ForEmptyRow is switched to false only for this call and then set back to
                    // true, so it always ends as true whatever it held before.
                    if (this.ShouldRenderRowCells(row_))
                    {
                        row_.Layout.ForEmptyRow = false;
                        row_.Layout.AddCellsToRender(writer);
                        row_.Layout.ForEmptyRow = true;
                    }

                    // This Td holds the caption table and stays open; it is closed by the group of
                    // five RenderEndTag calls at the bottom.
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                }

                // The header style is looked up under the table key with "|HEADER" added; it is
                // used only when the header is rendered hidden, further down.
                GridEXFormatStyle style_ = null;
                style_ = this.ChildTable.Styles[this.ChildTable.Key + "|HEADER"];

                // In filter mode the caption table sits inside an 18px-wide div that carries the
                // same type marker "2" as the outer row does in the other mode.
                if (forFilter )
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, "2");
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
                    if (!this.ChildTable.RightToLeft)
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, "NONE");
                    }

                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "18px");
                    writer.RenderBeginTag(HtmlTextWriterTag.Div);
                }

                if (this.ChildTable.RightToLeft)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
                }
                writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");

                writer.AddStyleAttribute(HtmlTextWriterStyle.BorderStyle, "NONE");
                // The caption table's id is "CFTV_" followed by the child table key, for example
                // CFTV_Orders for a table keyed Orders.
                writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("CFTV_{0}", this.ChildTable.Key));				

                // The value -1 stays in place when columns are not auto-sized, or when row_ is
                // null and forFilter is false, because none of the branches below runs in those
                // cases.
                int preview2TotalWidth = -1;
                int leftIndt = 0;
                if (this.ChildTable.AutoSizeColumns)
                {
                    // When RightFreeze is off, a second width from preview2TotalWidth is queued
                    // after this zero width; when it is on, the table keeps only the zero width.
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "0px");
                    preview2TotalWidth = -1;
                    if (forFilter == false)
                    {
                        leftIndt = 0;
                        if (row_ != null && row_.RowType == RowType.GroupHeader)
                        {
                            // For a group header, the width is the group indent times the number
                            // of groups at or below this group, plus the visible column index. For
                            // example, with 3 groups, an indent of 16 and group index 1,
                            // totalWdth_ is 48-16=32, the width is 32 plus the index, and leftIndt
                            // is 16.
                            int targetRowIndex_ = GetVisibleColumnIndex();
                            int totalWdth_ = (this.ChildTable.Groups.Count*GridEXHelper.ParseInt(this.ChildTable.GroupIndent));

                            if (row_.Group.Index != 0)
                            {
                                totalWdth_ -= row_.Group.Index*GridEXHelper.ParseInt(this.ChildTable.GroupIndent);
                            }

                            preview2TotalWidth = totalWdth_ + targetRowIndex_;
                            leftIndt = (row_.Group.Index*GridEXHelper.ParseInt(this.ChildTable.GroupIndent));
                        }
                        else if (row_ != null && row_.RowType != RowType.GroupHeader)
                        {
                            // For other rows, the width comes from the visible column count and
                            // the indent grows. With Indent 20, two groups and a group indent of
                            // 16, the indent for a row with no parent is 20+32=52.
                            preview2TotalWidth = GetVisibleColumnCount();

                            // The table indent is added only when the row has no parent or its
                            // parent belongs to the same table; a row whose parent is in another
                            // table gets only the group indents.
                            if (row_.ParentRow == null || row_.ParentRow.Table == row_.Table)
                            {
                                leftIndt += GridEXHelper.ParseInt(this.ChildTable.Indent);
                            }

                            leftIndt += this.ChildTable.Groups.Count * GridEXHelper.ParseInt(this.ChildTable.GroupIndent);
                        }
                    }
                    else
                    {
                        // In filter mode, the width comes from the total auto-size width, and no
                        // indent is calculated.
                        preview2TotalWidth = GetTotalWidthAutoSize();
                    }

                    if (!this.ChildTable.RightFreeze)
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(preview2TotalWidth).ToString());
                    }
                }

                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                // The colgroup and its single col are opened and closed only when columns are
                // auto-sized; the col carries the computed width, and its close is followed by the
                // colgroup's close.
                if (this.ChildTable.AutoSizeColumns)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
                }
                if (this.ChildTable.AutoSizeColumns)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(preview2TotalWidth).ToString());
                    // The custom twoleftindent attribute is written only when an indent was
                    // computed, so a zero indent leaves the col without it.
                    if (leftIndt != 0)
                    {
                        writer.AddAttribute("twoleftindent", Unit.Pixel(leftIndt).ToString() );
                    }
                    writer.RenderBeginTag(HtmlTextWriterTag.Col);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }

                // Header row of the caption table. Its class is chosen in this order: scheme
                // items, then the visual style, then inline attributes from a new format style
                // filled from the layout.
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "18px");
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);

                if (this.ChildTable.UseVisualStyle || this.ChildTable.HasTableHeaderStyle)
                {
                    if (this.ChildTable.UseSchemeItems)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, this.ChildTable.SchemeItems[GridEXSchemeItem.TableHeader]);
                    }
                    else if (this.ChildTable.UseVisualStyle)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, this.ChildTable.Layout.ApplyStyle(GridEXSchemeElement.TableHeader));
                    }
                    else
                    {
                        GridEXFormatStyle _headerStyle = new GridEXFormatStyle();
                        this.ChildTable.Layout.ApplyStyle(_headerStyle, GridEXSchemeElement.TableHeader);
                        _headerStyle.AddAttributesToRender(writer);
                    }
                }
                else
                {
                    // When neither a visual style nor a table header style applies, the header row
                    // stays in the markup but is hidden and styled from the "|HEADER" style.
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px" );
                    this.RenderColumnHeaderStyle( writer, style_);
                }

                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px" );
                writer.RenderBeginTag(HtmlTextWriterTag.Span);

                string imageUrl_ = this.ChildTable.CaptionImage;

                // When a caption image is set, it is placed before the caption text, vertically
                // centred and followed by a non-breaking space; with no image, only the text is
                // written.
                if (!string.IsNullOrEmpty(imageUrl_))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
                    writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, imageUrl_);
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                    writer.Write("&nbsp;");
                }

                writer.Write(this.ChildTable.Caption);
                // Closes the span and td, and then the tr and table of the caption.
                writer.RenderEndTag();
                writer.RenderEndTag();

                writer.RenderEndTag();
                writer.RenderEndTag();

                // In filter mode only the wrapper div remains open. Otherwise the five closes
                // match, in reverse order, the Td and Tr of the inner row and the Table, Td and Tr
                // of the outer row.
                if (forFilter )
                {
                    writer.RenderEndTag();
                }
                if (!forFilter)
                {
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
            }
        }

        /// <summary>
        /// Writes the filter drop-down popup for a column. It first renders, through the overload
        /// that takes a string id, a body whose id is "jnsDDBFltr_" followed by the column's client
        /// id. It then writes a hidden, absolutely positioned div, whose id is the column's client
        /// id, that holds the list of values. The UniqID argument is not read here.
        /// </summary>
        internal void RenderDropDownBody(HtmlTextWriter writer, GridEXColumn column_, int UniqID)
        {
            writer.WriteLine();
            this.RenderDropDownBody(writer, column_, string.Format("jnsDDBFltr_{0}", column_.GetClientID()));

            // The filter editor style sets the popup's font and the class of each list item.
            InternalStyleBase style_ = this.ChildTable.GetFilterEditorStyle();

            writer.AddAttribute(HtmlTextWriterAttribute.Id, column_.GetClientID());
			// The background and border use the system Window and WindowFrame colours. The popup
			// starts with display none and hidden visibility, and client script has to show it.
			writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window));			
			writer.AddStyleAttribute(HtmlTextWriterStyle.BorderColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.WindowFrame));
			writer.AddStyleAttribute(HtmlTextWriterStyle.Cursor, "default");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
            writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "1");

            // The font family falls back from the filter editor style to the child table's font;
            // when neither has a name, no font family is written. The font size below uses the
            // same fallback.
            if (style_.Layout.Font.Name.Length > 0)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, style_.Layout.Font.Name);
            }
            else if (this.ChildTable.Font.Name.Length > 0)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, this.ChildTable.Font.Name);
            }

            FontUnit styleFontSize_ = style_.Layout.Font.Size;

            if (styleFontSize_.IsEmpty == false)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, style_.Layout.Font.Size.ToString());
            }
            else
            {
                FontUnit childFontSize_ = this.ChildTable.Font.Size;

                if (childFontSize_.IsEmpty == false)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, this.ChildTable.Font.Size.ToString());
                }
            }

            // With RightFreeze, horizontal overflow is hidden; otherwise it scrolls automatically.
            // The inner div follows the same split for its own scrolling.
            if (this.ChildTable.RightFreeze)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");
            }
            else if (!this.ChildTable.RightFreeze)
            {
                writer.AddStyleAttribute("overflow-x", "auto");
            }
			
			if (this.ChildTable.RightToLeft)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Dir, "RTL");
            }

            // Outer popup div; the inner div below fills its width and holds the scrollable table
            // of values.
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
				
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            if (this.ChildTable.RightFreeze)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");
                writer.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "auto");
            }
            else
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto" );
            }

            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            this.RenderValueListItems(column_, writer);
            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        /// <summary>
        /// Writes a hidden 16x13 input button that shows the drop-down image. Clicking it moves
        /// focus to the first child of its fifth ancestor element and stops the event from going
        /// further.
        /// </summary>
        private void RenderDropDownCheckboxImage(HtmlTextWriter writer_)
        {
            writer_.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			writer_.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
			writer_.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
			writer_.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "1");

            writer_.AddStyleAttribute(HtmlTextWriterStyle.Height, "13px");
            writer_.AddStyleAttribute(HtmlTextWriterStyle.Width, "16px");

            writer_.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            writer_.AddAttribute(HtmlTextWriterAttribute.Onclick, "javascript:var gridFocus_ = this.parentNode.parentNode.parentNode.parentNode.parentNode.firstChild; if (gridFocus_) gridFocus_.focus();event.cancelBubble=true;return false;");

            // Under a visual style without scheme items, the layout's filter drop-down image
            // replaces the configured one; when the result is empty, the built-in "bt_dropdown"
            // web resource is used.
            string dropDownButtonImage_ = this.ChildTable.DropDownButtonImage;
            if (this.ChildTable.UseVisualStyle && !this.ChildTable.UseSchemeItems)
            {
                dropDownButtonImage_ = this.ChildTable.Layout.GetImageUrl(GridEX.FilterDropDownButtonImage);
            }

            if (dropDownButtonImage_.Length == 0)
            {
                dropDownButtonImage_ = this.ChildTable.GetWebResourceUrl("bt_dropdown");
            }

            writer_.AddAttribute(HtmlTextWriterAttribute.Src, dropDownButtonImage_);

            string dropDownButtonHotImage_ = this.ChildTable.DropDownButtonHotImage;
            if (this.ChildTable.UseVisualStyle && !this.ChildTable.UseSchemeItems)
            {
                dropDownButtonHotImage_ = this.ChildTable.Layout.GetImageUrl(GridEX.FilterDropDownButtonHotImage);
            }

            // The hover handlers are written only when a hot image exists. They swap the src of
            // the element's first child between the hot image and the normal image.
            if (dropDownButtonHotImage_.Length > 0)
            {
                writer_.AddAttribute("onmouseover", string.Format("javascript:var img = this.firstChild; if (img) img.src = '{0}'", dropDownButtonHotImage_ ));
                writer_.AddAttribute("onmouseout", string.Format("javascript:var img = this.firstChild; if (img) img.src = '{0}'", dropDownButtonImage_ ));
            }

            writer_.AddAttribute(HtmlTextWriterAttribute.Type, "button");

            writer_.RenderBeginTag(HtmlTextWriterTag.Input);
            writer_.RenderEndTag();
        }

        /// <summary>
        /// Returns the URL of the built-in "button_image" web resource of the child table.
        /// </summary>
        private string GetButtonImageUrl()
        {
            return this.ChildTable.GetWebResourceUrl("button_image");
        }

        /// <summary>
        /// Writes a full-size table with one row per drop-down entry for the column. For the
        /// ColumnValues and ExcludingCurrentFilter drop-down types, the entries come from the
        /// table's rows. Otherwise they come from the column's value list, if it has one. If
        /// neither source applies, the table is written empty.
        /// </summary>
        internal void RenderValueListItems(GridEXColumn column_, HtmlTextWriter writer_)
        {
            InternalStyleBase styleInternal_ = this.ChildTable.GetFilterEditorStyle();
            writer_.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer_.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            // The table is pinned to left and top 0 only when RightFreeze is off.
            if (!this.ChildTable.RightFreeze)
            {
                writer_.AddStyleAttribute(HtmlTextWriterStyle.Left, Unit.Pixel(0).ToString());
                writer_.AddStyleAttribute(HtmlTextWriterStyle.Top, Unit.Pixel(0).ToString());
            }

            writer_.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString() );
            writer_.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            writer_.RenderBeginTag(HtmlTextWriterTag.Table);
            if ((this.ChildTable.RootTable.FilterApplied != null || this.ChildTable.RootTable.FilterApplied == null) &&
				( column_.FilterDropDownType == FilterDropDownType.ColumnValues|| column_.FilterDropDownType == FilterDropDownType.ExcludingCurrentFilter ))
			{
				// Rows are sorted with the column before being listed. Repeats are then skipped by
				// comparing each row with the one just before it.
				GridEXRow[] _rows = this.ChildTable.GetValuesForColumnDropDown();
				
				JNSQ.QuickSort ( _rows, column_ ) ;

				// lastValue_ holds the previous row's Text or Value, depending on CompareTarget,
				// and is updated after every row, including rows that are skipped.
				object lastValue_ = null ;

				for ( int i = 0 ; i < _rows.Length ; i++ )
				{
					GridEXRow row_ = _rows[i] ;
					// render the first value
					if ( i == 0 )
					{
                        // The first row is always written. Each later row is written only when it
                        // differs from the previous one.
                        if (!this.ChildTable.UseVisualStyle)
                        {
                            writer_.AddAttribute(HtmlTextWriterAttribute.Class, styleInternal_.ClassName);
                        }
                        else
                        {
                            writer_.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("{0}_vlitem", styleInternal_.ClassName));
                        }

                        // The value attribute is written HTML-encoded, because the third argument
                        // is true, and only when the cell value is not empty. The visible text is
                        // encoded separately when it is written.
                        if (JNSBQ.IsEmpty(row_.Cells[column_].Value) == false)
						{
							writer_.AddAttribute(HtmlTextWriterAttribute.Value, row_.Cells[column_].Value.ToString(), true);
						}

						writer_.RenderBeginTag(HtmlTextWriterTag.Tr);
						writer_.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
						writer_.RenderBeginTag(HtmlTextWriterTag.Td);
						writer_.Write(HttpUtility.HtmlEncode(row_.Cells[column_].Text));
						writer_.RenderEndTag();
						writer_.RenderEndTag();										
					}
					else
					{
						// Only consecutive repeats are dropped. For example, sorted texts A, A, B
						// give two rows, A and B, and CompareIgnoreCase decides whether a and A
						// count as equal.
						if ( column_.CompareTarget == ColumnCompareTarget.Text )
						{
							if ( JNSBQ.CompareValues ( lastValue_, row_.Cells[column_].Text, null, column_.CompareIgnoreCase ) != 0)
							{
                                if (!this.ChildTable.UseVisualStyle)
                                {
                                    writer_.AddAttribute(HtmlTextWriterAttribute.Class, styleInternal_.ClassName);
                                }
                                else
                                {
                                    writer_.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("{0}_vlitem", styleInternal_.ClassName));
                                }
                                if (JNSBQ.IsEmpty(row_.Cells[column_].Value) == false)
								{
									writer_.AddAttribute(HtmlTextWriterAttribute.Value, JNSBQ.ConvertToString(row_.Cells[column_].Value), true);
								}

								writer_.RenderBeginTag(HtmlTextWriterTag.Tr);
								writer_.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
								writer_.RenderBeginTag(HtmlTextWriterTag.Td);
								writer_.Write(HttpUtility.HtmlEncode(row_.Cells[column_].Text));
								writer_.RenderEndTag();
								writer_.RenderEndTag();
							}
						}
						else
						{
							// When the column compares by value, two rows with different values
							// but the same display text are both written.
							if ( JNSBQ.CompareValues ( lastValue_, row_.Cells[column_].Value, null, column_.CompareIgnoreCase ) != 0)
							{
                                if (!this.ChildTable.UseVisualStyle)
                                {
                                    writer_.AddAttribute(HtmlTextWriterAttribute.Class, styleInternal_.ClassName);
                                }
                                else
                                {
                                    writer_.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("{0}_vlitem", styleInternal_.ClassName));
                                }
                                if (JNSBQ.IsEmpty(row_.Cells[column_].Value) == false)
								{
									writer_.AddAttribute(HtmlTextWriterAttribute.Value, JNSBQ.ConvertToString(row_.Cells[column_].Value), true);
								}

								writer_.RenderBeginTag(HtmlTextWriterTag.Tr);
								writer_.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
								writer_.RenderBeginTag(HtmlTextWriterTag.Td);
								writer_.Write(HttpUtility.HtmlEncode(row_.Cells[column_].Text));
								writer_.RenderEndTag();
								writer_.RenderEndTag();
							}
						}
					}

					if ( column_.CompareTarget == ColumnCompareTarget.Text )
					{
						lastValue_ = row_.Cells[column_].Text ;
					}
					else
					{
						lastValue_ = row_.Cells[column_].Value ;
					}
				}							
			}
			else if ( column_.HasValueList && column_.ValueList != null )
			{
				// Value-list items are written in collection order with no duplicate check. Each
				// item's value is written only when it is not empty.
				for ( int i = 0 ; i < column_.ValueList.Count ; i++ )
				{
					GridEXValueListItem item_ = column_.ValueList[i] ;

					if (!this.ChildTable.UseVisualStyle)
					{
						writer_.AddAttribute(HtmlTextWriterAttribute.Class, styleInternal_.ClassName);
					}
					else
					{
                        writer_.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("{0}_vlitem", styleInternal_.ClassName));
                    }

                    if (JNSBQ.IsEmpty(item_.Value) == false)
					{
                        writer_.AddAttribute(HtmlTextWriterAttribute.Value, JNSBQ.ConvertToString(item_.Value), true);
					}

					writer_.RenderBeginTag(HtmlTextWriterTag.Tr);
					writer_.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
					writer_.RenderBeginTag(HtmlTextWriterTag.Td);
					writer_.Write(HttpUtility.HtmlEncode(item_.Text));
					writer_.RenderEndTag();
					writer_.RenderEndTag();										
				}
			}


			// Closes the table opened at the top. With no rows and no value list, the output is an
			// empty table.
			writer_.RenderEndTag();
		}

        /// <summary>
        /// Writes the same kind of full-size table directly from a value-list collection, in its
        /// own order. Any item that has an image gets an img before its text, with the text as its
        /// alt.
        /// </summary>
        internal void RenderValueListItems(GridEXValueListItemCollection valueListItems_, HtmlTextWriter writer_)
        {
            InternalStyleBase styleInternal_ = null;
            // When there is no child table, the style stays null and the items are written without
            // a class attribute.
            if (this.ChildTable != null)
            {
                styleInternal_ = this.ChildTable.GetFilterEditorStyle();
            }
            writer_.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer_.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            if (!this.ChildTable.RightFreeze)
            {
                writer_.AddStyleAttribute(HtmlTextWriterStyle.Left, "0px");
                writer_.AddStyleAttribute(HtmlTextWriterStyle.Top, "0px");
            }
            writer_.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
            writer_.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());



            writer_.RenderBeginTag(HtmlTextWriterTag.Table);

            foreach (GridEXValueListItem item_ in valueListItems_)
            {
                if (!this.ChildTable.UseVisualStyle)
                {
                    if (styleInternal_ != null)
                    {
                        writer_.AddAttribute(HtmlTextWriterAttribute.Class, styleInternal_.ClassName);
                    }
                }
                else
                {
                    if (styleInternal_ != null)
                    {
                        writer_.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("{0}_vlitem", styleInternal_.ClassName));
                    }
                }

                // The value attribute is encoded and written only for items whose value is not
                // empty, so an item without a value gives a row with no value attribute.
                if (JNSBQ.IsEmpty(item_.Value) == false)
                {
                    writer_.AddAttribute(HtmlTextWriterAttribute.Value, item_.Value.ToString(), true);
                }

                writer_.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer_.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
                writer_.RenderBeginTag(HtmlTextWriterTag.Td);
                // The image is placed before the text, vertically centred and followed by a
                // non-breaking space; items without an image show only the encoded text.
                if (!string.IsNullOrEmpty(item_.Image) )
                {
                    writer_.AddAttribute(HtmlTextWriterAttribute.Alt, item_.Text);
                    writer_.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
                    writer_.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                    writer_.AddAttribute(HtmlTextWriterAttribute.Src, item_.Image);
                    writer_.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer_.RenderEndTag();
                    writer_.Write("&nbsp;");
                }
                writer_.Write(HttpUtility.HtmlEncode(item_.Text));
                writer_.RenderEndTag();
                writer_.RenderEndTag();
            }

            writer_.RenderEndTag();
        }

        /// <summary>
        /// Renders the column's value list through the collection overload, without the sorting or
        /// duplicate skipping done for row values.
        /// </summary>
        internal void RenderValueList(GridEXColumn column_, HtmlTextWriter writer_)
        {
            this.RenderValueListItems(column_.ValueList, writer_);
        }

        /// <summary>
        /// Gives the string-id overload an id built from the column Key, "jnsDDBFltr_{key}_body",
        /// where the integer overload uses the client id.
        /// </summary>
        internal void RenderDropDownBody(HtmlTextWriter writer_, GridEXColumn column_)
        {
            this.RenderDropDownBody(writer_, column_, string.Format("jnsDDBFltr_{0}_body", column_.Key));
        }

        #endregion
    }
}
