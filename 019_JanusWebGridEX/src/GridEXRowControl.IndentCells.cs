/*
 * Renders the leading indent cells of a grid row as HTML through an HtmlTextWriter: the colgroup
 * widths, the group indent cells, the hierarchical tree-line cells and the expand/collapse toggle
 * cell of a record with child tables. ProcessGroupIndentItem is the entry for indents. It recurses
 * up the ParentRow chain so the outermost ancestor's cells are written first, then adds the
 * current row's own cells. The treeLineEnds and besideOwnRow fields of a row control are shared
 * state: ProcessGroupIndentItem sets them around one tree-line call and then restores them. The
 * cell methods style output inline in a master layout or outside the load-on-demand and
 * live-customization design modes, and by CSS class name otherwise. Each cell is a td with a span
 * inside, and attributes queued on the writer after RenderBeginTag go to the next tag opened.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
    #region GridEXRowControl
    
    internal partial class GridEXRowControl : WebControl, INamingContainer, IPostBackEventHandler
    {
        #region Methods
     
        #region Internal

        /// <summary>
        /// Writes one col element per visible column, in the order GetSortedColumns returns. Each
        /// gets an id of "col" plus the column index, so the col for column 3 gets id col3. Only
        /// the first visible column is special: its width may absorb the group indent, and it
        /// carries span=1. Hidden columns write nothing and leave the first flag unchanged, so the
        /// first visible column still gets the special case.
        /// </summary>
        internal void PopulateColgroup(System.Web.UI.HtmlTextWriter writer)
        {
            // Stays true until the first visible column has been written; hidden columns before it
            // do not clear it.
            bool first = true;
            GridEXCell cell = null;
            foreach (GridEXColumn column in this.GridEX.Columns.GetSortedColumns())
            {
                // The width used below is read from this cell's Column rather than from the loop
                // variable, although both are reached through column.Index.
                cell = this.GridEX.Cells[column.Index];
		        if (column.Visible)
		        {
		     	    // With horizontal scrolling for this row, the first col must also cover the
		     	    // group indent cells to its left. Its width is therefore the total indent plus
		     	    // the column's own pixel width.
		     	    if (first && this.Root.GetNeedsHorizontalScroll(row))
                    {
                        // A return of -1 is treated as no indent value and is handled by the else
                        // branch.
                        int totalGroupIndent = this.Root.GetTotalGroupIndent();
                        if (totalGroupIndent != -1)
                        {
                            Unit columnWidth = cell.Column.Width;
                            // Only a set, non-percentage width is added; an empty or percentage
                            // width leaves the indent alone. Example: an indent of 40 and a column
                            // width of 100px give 140, while an indent of 40 and a width of 50%
                            // give 40.
                            if (!columnWidth.IsEmpty && !WidthHelper.IsPercentage(cell.Column.Width))
                            {
                                totalGroupIndent += WidthHelper.GetWidthValue(cell.Column.Width);
                            }
                        }
                        else
                        {
                            // Without an indent value, the col takes the column's own width as a
                            // plain number.
                            totalGroupIndent = WidthHelper.GetWidthValue(cell.Column.Width);
                        }
                        // The result is written as a pixel Unit, so this branch never emits a
                        // percentage width.
                        writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Width, System.Web.UI.WebControls.Unit.Pixel(totalGroupIndent).ToString());
				        writer.AddAttribute("span", "1");
		     	    }
		     	    else if (first && this.GridEX.ExpandablePreviewRows)
                    {
                        // With expandable preview rows, the first col keeps its configured width
                        // but still spans one column, as in the scroll case.
                        writer.AddAttribute("span", "1");
				        writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Width, column.Width.ToString());
		     	    }
		     	    else
                    {
		     		    // Every later visible column uses its configured width unchanged.
		     		    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Width, column.Width.ToString());
                    }
		            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Id, String.Format("col{0}", column.Index));
		            // The attributes queued above are consumed by this col tag, so the writer
		            // starts empty for the next column.
		            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Col);
	                writer.RenderEndTag();
			        first = false;
    	        }
            }
        }

        /// <summary>
        /// Shorthand for a normal, non-separator tree-line cell.
        /// </summary>
        internal void ProcessHierarchicalTreeLines(System.Web.UI.HtmlTextWriter writer)
        {
            ProcessHierarchicalTreeLines(writer, false);
        }

        /// <summary>
        /// Writes one td of hierarchical tree lines for this control's row. Its look depends on the
        /// separator flag and on the treeLineEnds and besideOwnRow fields, which
        /// ProcessGroupIndentItem changes on a row control before calling here. The td holds an
        /// outer span. An inner empty span carrying the lines style is added only when tree lines
        /// are on and the cell sits beside its own row under a parent.
        /// </summary>
        internal void ProcessHierarchicalTreeLines(System.Web.UI.HtmlTextWriter writer, bool separator)
        {
            try
            {
                // The hierarchical lines style supplies the inline styles and the class names used
                // below: plain, last-row, fixed and lines.
                JNSBX cellStyle = (JNSBX)this.GridEX.Layouts.HierarchicalLinesStyles.Style;
                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Valign, "top");
                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, "left");
                // In a master layout, or when neither load-on-demand nor live-customization design
                // mode is on, styles are written inline. Otherwise only the class name is written,
                // so the page must hold that CSS class.
                if (this.GridEX.IsMasterLayout || (!this.GridEX.LoadOnDemandDesignMode && !this.GridEX.LiveCustomizationDesignMode))
                {
                    cellStyle.RenderTag(writer);
                }
                else
                {
                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.StyleName);
                }
                // A separator cell is held to 4 pixels high, with overflow hidden so its content
                // cannot stretch it.
                if (separator)
                {
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Pixel(4).ToString());
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Overflow, "hidden");
                }
                // Outside a fixed layout the td is given 100% height.
                if (!this.GridEX.IsFixedLayout)
                {
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
                }
                // The attributes queued so far go on the td. Everything added from here until the
                // next RenderBeginTag goes on the outer span.
                writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Td);
                // The separator size is repeated for the span, since height set on the td does not
                // carry over to its children.
                if (separator)
                {
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Pixel(4).ToString());
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Overflow, "hidden");
                }
                // Set when a last-row class has been written, so the ordinary style or fixed class
                // is not added to the span as well.
                bool appliedClass = false;
                // With tree lines off, or when ProcessGroupIndentItem has set treeLineEnds, the
                // span's background image is set to the a.asl value.
                if (!this.GridEX.TreeLines || treeLineEnds)
                {
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BackgroundImage, global::a.asl("ᓗᓘᓗᓎ"));
                }
                if (separator)
                {
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Pixel(4).ToString());
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Overflow, "hidden");
                }
                // Only a real line beside a row that has a parent can be shortened; a separator
                // never is.
                if (!separator && this.GridEX.ParentRow != null)
                {
                    // A group header that is its parent's last child, with the cell beside its own
                    // row, gets either half height or the last-row class.
                    if (this.GridEX.RowType == RowType.GroupHeader)
                    {
                        if (this.GridEX.ParentRow.GetLastChildRow() == this.GridEX && besideOwnRow)
                        {
                            // Half height is used where heights are relative, that is in a master
                            // layout or a non-fixed layout. A fixed non-master layout uses the
                            // LastRowStyleName class instead and marks appliedClass.
                            if (this.GridEX.IsMasterLayout || !this.GridEX.IsFixedLayout)
                            {
                                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(50).ToString());
                            }
                            else
                            {
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.LastRowStyleName);
                                appliedClass = true;
                            }
                        }
                    }
                    else if (!this.GridEX.HideEmptyParentRows && this.GridEX.FirstParentRow == this.GridEX)
                    {
                        // For other row types, when empty parent rows are kept, the FirstParentRow
                        // check decides, and the same half-height or class choice follows.
                        if (besideOwnRow)
                        {
                            if (this.GridEX.IsMasterLayout || !this.GridEX.IsFixedLayout)
                            {
                                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(50).ToString());
                            }
                            else
                            {
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.LastRowStyleName);
                                appliedClass = true;
                            }
                        }
                    }
                    else if (this.GridEX.HideEmptyParentRows && this.GridEX.ParentRow.GetLastNonEmptyParentRow(this.GridEX.Table) == this.GridEX && besideOwnRow)
                    {
                        // With empty parent rows hidden, the last non-empty parent row of this
                        // table takes the place of the last child in the same choice.
                        if (this.GridEX.IsMasterLayout || !this.GridEX.IsFixedLayout)
                        {
                            writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(50).ToString());
                        }
                        else
                        {
                            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.LastRowStyleName);
                            appliedClass = true;
                        }
                    }
                }
                // Without a last-row class, the span takes the normal lines style inline, or in
                // design modes the fixed class plus an id.
                if (!appliedClass)
                {
                    if (this.GridEX.IsMasterLayout || (!this.GridEX.LoadOnDemandDesignMode && !this.GridEX.LiveCustomizationDesignMode))
                    {
                        cellStyle.RenderStyle(writer);
                    }
                    else
                    {
                        if (this.GridEX.ClientSideComponents)
                        {
                            // The fixed id is written only when client-side components are on.
                            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Id, "b");
                        }
                        writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.FixedStyleName);
                    }
                }
                // Cleared when the inner line span is written, since that span already gives the
                // outer span content.
                bool writeSpace = true;
                writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);
                // The inner line span is written only for a real tree-line cell: tree lines on,
                // treeLineEnds false, not a separator, beside its own row, and with a parent row.
                if (this.GridEX.TreeLines && !treeLineEnds && !separator && besideOwnRow && this.GridEX.ParentRow != null)
                {
                    if (this.GridEX.IsMasterLayout)
                    {
                        cellStyle.RenderLinesStyle(writer);
                    }
                    else
                    {
                        writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.HierarchicalLinesStyleName);
                    }
                    // With a set indent, the line span takes half the width. It starts at 0% on
                    // alternating rows and at 50% on the others.
                    if (!this.GridEX.Indent.IsEmpty)
                    {
                        if (this.GridEX.IsAlternatingRow)
                        {
                            writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Left, System.Web.UI.WebControls.Unit.Percentage(0).ToString());
                        }
                        else
                        {
                            writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Left, System.Web.UI.WebControls.Unit.Percentage(50).ToString());
                        }
                        writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Percentage(50).ToString());
                    }
                    writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);
                    writer.RenderEndTag();
                    writeSpace = false;
                }
                // A non-fixed layout puts a non-breaking space into a span that would otherwise be
                // empty.
                if (!this.GridEX.IsFixedLayout)
                {
                    if (writeSpace)
                    {
                        writer.Write("&nbsp;");
                    }
                }
                // Closes the outer span and then the td, in that order.
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.WriteLine();
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        
        /// <summary>
        /// Shorthand for non-separator indent cells.
        /// </summary>
        internal void ProcessGroupIndentItem(System.Web.UI.HtmlTextWriter writer)
        {
            ProcessGroupIndentItem(writer, false);
        }

        /// <summary>
        /// Writes every indent cell for this control's row, left to right. It first recurses into
        /// the parent row's control, so for a record under a group header under a top record, the
        /// top record's cells come first, then the header's, then the record's own. A record row
        /// adds a record indent cell. A group header adds a tree-line cell when its parent is a
        /// record, then a group indent cell. Other row types add nothing but still emit their
        /// ancestors' cells.
        /// </summary>
        internal void ProcessGroupIndentItem(System.Web.UI.HtmlTextWriter writer, bool separator)
        {
            // Recursion ends at a row without a parent, so the top ancestor writes first.
            if (row.ParentRow != null)
            {
                row.ParentRow.RowControl.ProcessGroupIndentItem(writer, separator);
            }
            if (row.RowType == RowType.Record)
            {
                // ProcessRecordIndentItem writes nothing unless the grid uses child tables.
                row.RowControl.ProcessRecordIndentItem(writer, separator);
            }
            if (row.RowType == RowType.GroupHeader)
            {
                // A group header nested under a record gets a tree-line cell before its group
                // cell.
                if (row.ParentRow != null && row.ParentRow.RowType == RowType.Record)
                {
                    // When the header is its parent's last child, treeLineEnds makes the tree-line
                    // cell take the a.asl background image and skip its inner line span.
                    if (row.ParentRow.GetLastChildRow() == this.GridEX)
                    {
                        row.RowControl.treeLineEnds = true;
                    }
                    // besideOwnRow is false because this cell sits in the group header row rather
                    // than beside the record's own row. Both flags are restored to true and false
                    // right after the call.
                    row.RowControl.besideOwnRow = false;
                    row.RowControl.ProcessHierarchicalTreeLines(writer, separator);
                    row.RowControl.besideOwnRow = true;
                    row.RowControl.treeLineEnds = false;
                }
                // Every group header ends with its own group indent cell, whether or not a
                // tree-line cell came first.
                row.RowControl.ProcessGroupItem(writer, separator);
            }        
        }
        
        #endregion
        
        #region Private            

        /// <summary>
        /// Writes one group indent td for a group header row. With a scheme, the look comes from
        /// scheme items, inline scheme styles or a scheme class name, and several class names may
        /// be collected in className. Without a scheme, the GroupIndentStyles style is written
        /// inline or by class. Borders then depend on whether the next row is in the same group and
        /// whether it starts a group or is a group footer. In the Outlook2003 style the last
        /// grouping level shrinks to zero width. The td holds a span with a non-breaking space.
        /// </summary>
        private void ProcessGroupItem(System.Web.UI.HtmlTextWriter writer, bool separator)
        {
            // Either kind of scheme switches the whole method to scheme styling. cellStyle then
            // stays null and is not read, since every later use sits behind a !useScheme test or
            // an else of useScheme.
            bool useScheme = this.GridEX.IsSchemeApplied || this.GridEX.IsInlineSchemeApplied;
            string className = String.Empty;
            GroupRowHeaderStyle cellStyle = null;
            if (useScheme)
            {
                // A scheme cell takes its width directly from the grid's GroupIndent.
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, this.GridEX.GroupIndent.ToString());
                // Three sources are tried in order: named scheme items as class names, then inline
                // scheme styles written as attributes, then the layout's scheme class name.
                if (this.GridEX.HasSchemeItems)
                {
                    className += this.GridEX.SchemeItems[GridEXSchemeItem.GroupIndent];
                }
                else if (this.GridEX.IsInlineSchemeApplied)
                {
                    // A fresh style is filled from the scheme for this element and written
                    // directly onto the td's attributes.
                    GridEXFormatStyle indentStyle = new GridEXFormatStyle();
                    this.GridEX.Layouts.ApplySchemeStyle(indentStyle, GridEXSchemeElement.GroupIndent);
                    indentStyle.AddAttributesToRender(writer);
                }
                else
                {
                    className += this.GridEX.Layouts.GetSchemeClassName(GridEXSchemeElement.GroupIndent);
                }
            }
            else
            {
                cellStyle = (GroupRowHeaderStyle)this.GridEX.Layouts.GroupIndentStyles.Style;
                // Same inline-or-class rule as the tree-line cells. In the class case, an explicit
                // width is still written inline when the format style has one.
                if (this.GridEX.IsMasterLayout || (!this.GridEX.LoadOnDemandDesignMode && !this.GridEX.LiveCustomizationDesignMode))
                {
                    cellStyle.RenderTag(writer);
                }
                else
                {
                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.StyleName);
                    if (cellStyle.FormatStyle.HasWidth())
                    {
                        writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, cellStyle.Width.ToString());
                    }
                }
            }
            // Set once the format style's listed attributes have been written, which keeps the
            // later footer branch from adding its extra style attribute.
            bool bordersRendered = false;
            // Borders change only while the next row still belongs to this row's group; otherwise
            // the style stays as set above.
            if (this.GridEX.NextRow != null && this.GridEX.NextRow.OwnerGroup == this.GridEX.GetGroup())
            {
                if (useScheme)
                {
                    // In scheme mode, only a next row that starts a group, outside a separator,
                    // adds the bottom-indent look. It is appended to className after the a.asl
                    // value when a class is already present.
                    if (!separator && this.GridEX.NextRow != null && this.GridEX.NextRow.IsGroupStart)
                    {
                        if (this.GridEX.HasSchemeItems)
                        {
                            if (className.Length > 0)
                            {
                                className += global::a.asl("ᒉ");
                            }
                            className += this.GridEX.SchemeItems[GridEXSchemeItem.GroupIndentBottom];
                        }
                        else if (this.GridEX.IsInlineSchemeApplied)
                        {
                            GridEXFormatStyle bottomStyle = new GridEXFormatStyle();
                            this.GridEX.Layouts.ApplySchemeStyle(bottomStyle, GridEXSchemeElement.GroupIndentBottom);
                            bottomStyle.AddAttributesToRender(writer);
                        }
                        else
                        {
                            if (className.Length > 0)
                            {
                                className += global::a.asl("ᒉ");
                            }
                            className += this.GridEX.Layouts.GetSchemeClassName(GridEXSchemeElement.GroupIndentBottom);
                        }
                    }
                }
                else if (cellStyle.FormatStyle.Appearance != Appearance.Custom)
                {
                    // For a non-custom appearance, when the next row starts a group, the four
                    // listed style attributes are taken from the format style. The layout's entry
                    // under the a.asl key, when present, is added as one more attribute.
                    if (this.GridEX.NextRow == null || this.GridEX.NextRow != null && this.GridEX.NextRow.IsGroupStart)
                    {
                        cellStyle.FormatStyle.AddStyleAttributes(writer, new string[] { global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓝᓘᓙ"), global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ") });
                        string borderBottom = (string)this.GridEX.Layouts[global::a.asl("ᓐᓛᓒᓍᓕᓒᓗᓎᓋᓘᓝᓝᓘᓖ")];
                        if (borderBottom != null)
                        {
                            writer.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"), borderBottom);
                        }
                        bordersRendered = true;
                    }
                }
                else if (this.GridEX.NextRow == null || this.GridEX.NextRow != null && this.GridEX.NextRow.IsGroupStart)
                {
                    // With a custom appearance, only the single attribute taken from
                    // FormatStyle.BorderBottom is written.
                    writer.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"), cellStyle.FormatStyle.BorderBottom);
                }
                // When vf is set or the next row is a group footer, one extra style attribute is
                // added, unless the format style's attributes were already written above.
                if (vf || this.GridEX.NextRow != null && this.GridEX.NextRow.RowType == RowType.GroupFooter)
                {
                    if (!bordersRendered)
                    {
                        writer.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), global::a.asl("ᒙᓙᓡᒉᓗᓘᓗᓎ"));
                    }
                }
            }
            // In the Outlook2003 visual style, the last grouping level, where Group.Index equals
            // Groups.Count - 1, or any level when ve is set, gets zero width and two more style
            // attributes. Example: with three groups, the level at index 2 qualifies.
            if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
            {
                if (this.GridEX.Group.Index == this.GridEX.Groups.Count - 1 || ve)
                {
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(0).ToString());
                    writer.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), global::a.asl("ᒙᓙᓡᒉᓗᓘᓗᓎ"));
                    writer.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), global::a.asl("ᒙᓙᓡᒉᓗᓘᓗᓎ"));
                }
                // With vd present the cell gets a background, either from the scheme by the same
                // three sources as above or from vd's style class.
                if (vd != null)
                {
                    if (useScheme)
                    {
                        if (this.GridEX.HasSchemeItems)
                        {
                            if (className.Length > 0)
                            {
                                className += global::a.asl("ᒉ");
                            }
                            className += this.GridEX.SchemeItems[GridEXSchemeItem.GroupIndentBackground];
                        }
                        else if (this.GridEX.IsInlineSchemeApplied)
                        {
                            GridEXFormatStyle backgroundStyle = new GridEXFormatStyle();
                            this.GridEX.Layouts.ApplySchemeStyle(backgroundStyle, GridEXSchemeElement.GroupIndentBackground);
                            backgroundStyle.AddAttributesToRender(writer);
                        }
                        else
                        {
                            if (className.Length > 0)
                            {
                                className += global::a.asl("ᒉ");
                            }
                            className += this.GridEX.Layouts.GetSchemeClassName(GridEXSchemeElement.GroupIndentBackground);
                        }
                    }
                    else
                    {
                        // A set back color is written as an HTML color; without one, the style
                        // renders its own background instead.
                        GridEXFormatStyle rowStyle = ((IStyleClassOwner)vd).StyleClass.GetFormatStyle();
                        if (!rowStyle.BackColor.IsEmpty)
                        {
                            writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(rowStyle.BackColor));
                        }
                        else
                        {
                            rowStyle.RenderBackground(writer);
                        }
                    }
                }
            }
            // The non-scheme path leaves className empty, so a class attribute is written only
            // when scheme pieces were collected.
            if (className.Length > 0)
            {
                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, className);
            }
            // Attributes added after this point go to the inner span.
            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Td);
            if (separator)
            {
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Pixel(4).ToString());
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Overflow, "hidden");
            }
            // Non-scheme styles are repeated on the span: inline, or as the fixed class when no
            // width is set.
            if (!useScheme)
            {
                if (this.GridEX.IsMasterLayout || (!this.GridEX.LoadOnDemandDesignMode && !this.GridEX.LiveCustomizationDesignMode))
                {
                    cellStyle.RenderStyle(writer);
                }
                else if (!cellStyle.FormatStyle.HasWidth())
                {
                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.FixedStyleName);
                }
            }
            // When the next row is still in the group, the listed attributes are cleared on the
            // span for non-custom appearances, and with vf one more attribute is added.
            if (!useScheme && this.GridEX.NextRow != null && this.GridEX.NextRow.OwnerGroup == this.GridEX.GetGroup())
            {
                if (cellStyle.FormatStyle.Appearance != Appearance.Custom)
                {
                    cellStyle.FormatStyle.ClearStyleAttributes(writer, new string[] { global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓝᓘᓙ"), global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ") });
                }
                if (vf)
                {
                    writer.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), global::a.asl("ᒙᓙᓡᒉᓜᓘᓕᓒᓍ"));
                }
            }
            // The span always gets this a.asl style attribute, and its non-breaking space gives
            // the cell content.
            writer.AddStyleAttribute(global::a.asl("ᓍᓒᓜᓙᓕᓊᓢ"), global::a.asl("ᓋᓕᓘᓌᓔ"));
            writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);
            writer.Write("&nbsp;");
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.WriteLine();
        }

        /// <summary>
        /// Writes one indent td for a record row, but only in child-table hierarchical mode; in
        /// other modes it writes nothing. The td holds a span with the fixed lines style.
        /// </summary>
        private void ProcessRecordIndentItem(System.Web.UI.HtmlTextWriter writer, bool separator)
        {
            if (this.GridEX.HierarchicalMode == HierarchicalMode.UseChildTables)
            {
                JNSBX cellStyle = (JNSBX)this.GridEX.Layouts.HierarchicalLinesStyles.Style;
                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Valign, "top");
                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, "left");
                // Same inline-or-class rule as the other cells.
                if (this.GridEX.IsMasterLayout || (!this.GridEX.LoadOnDemandDesignMode && !this.GridEX.LiveCustomizationDesignMode))
                {
                    cellStyle.RenderTag(writer);
                }
                else
                {
                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.StyleName);
                }
                if (separator)
                {
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Pixel(4).ToString());
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Overflow, "hidden");
                }
                // Outside a fixed layout the td fills the full height.
                if (!this.GridEX.IsFixedLayout)
                {
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
                }
                // From here, attributes go to the span.
                writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Td);
                if (separator)
                {
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Pixel(4).ToString());
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Overflow, "hidden");
                }
                // The span repeats the style inline or takes the fixed class name.
                if (this.GridEX.IsMasterLayout || (!this.GridEX.LoadOnDemandDesignMode && !this.GridEX.LiveCustomizationDesignMode))
                {
                    cellStyle.RenderStyle(writer);
                }
                else
                {
                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.FixedStyleName);
                }
                // With tree lines off, or on the last row of a group, the span's background image
                // is set to the a.asl value.
                if (!this.GridEX.TreeLines || row.IsLastInGroup)
                {
                    writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BackgroundImage, global::a.asl("ᓗᓘᓗᓎ"));
                }
                // The span gets an id from a.asl only when client-side components are on.
                if (this.GridEX.ClientSideComponents)
                {
                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Id, global::a.asl("ᓐᓒᓎᒡ"));
                }
                writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);
                // Only a non-fixed layout puts a non-breaking space in the span.
                if (!this.GridEX.IsFixedLayout)
                {
                    writer.Write("&nbsp;");
                }
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.WriteLine();
            }
        }

        /// <summary>
        /// Shorthand for a normal, non-callback toggle cell.
        /// </summary>
        private void ProcessExpandableCollapsePreviewEx(System.Web.UI.HtmlTextWriter writer)
        {
            ProcessExpandableCollapsePreviewEx(writer, false);
        }

        /// <summary>
        /// Writes the expand/collapse cell at the start of a record row in hierarchical child-table
        /// mode; outside that mode it writes nothing. With child tables it writes a td holding a
        /// span, an image span with the toggle image and an empty lines span. Without child tables
        /// it writes a tree-line cell only when the parent row is a record.
        /// </summary>
        private void ProcessExpandableCollapsePreviewEx(System.Web.UI.HtmlTextWriter writer, bool ajaxCallback)
        {
            if (this.GridEX.Hierarchical && this.GridEX.HierarchicalMode == HierarchicalMode.UseChildTables)
            {
                if (this.GridEX.ChildTables.Count > 0)
                {
                    JNSBX cellStyle = (JNSBX)this.GridEX.Layouts.HierarchicalLinesStyles.Style;
                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, "left");
                    // Same inline-or-class rule as the other cells.
                    if (this.GridEX.IsMasterLayout || (!this.GridEX.LoadOnDemandDesignMode && !this.GridEX.LiveCustomizationDesignMode))
                    {
                        cellStyle.RenderTag(writer);
                    }
                    else
                    {
                        writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.StyleName);
                    }
                    // In load-on-demand design mode the click handler sits on the td itself, so
                    // the images below are written without an anchor.
                    if (this.GridEX.LoadOnDemandDesignMode)
                    {
                        // A toggle is offered while children are not yet loaded, or after loading
                        // when there is at least one child; a loaded row with zero children gets
                        // none. An expanded row gets the Collapse callback, any other row the
                        // Expand one.
                        if ((!row.ChildrenLoaded) || (row.ChildrenLoaded && row.Children > 0))
                        {
                            if (!row.Expanded)
                            {
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Onclick, this.GetCallbackFunctionName("Expand"));
                            }
                            else
                            {
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Onclick, this.GetCallbackFunctionName("Collapse"));
                            }
                        }
                        // With children loaded on page load, the td is also named Child when the
                        // row is loaded and expanded, or when child tables exist or still need a
                        // count.
                        if (this.GridEX.ChildLoadingMode == ChildLoadingMode.OnPageLoad)
                        {
                            if ((row.ChildrenLoaded && row.Expanded) || (this.GridEX.ChildTables.Count > 0 || this.GridEX.ChildTables.NeedCount))
                            {
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Name, "Child");
                            }
                        }
                    }
                    // Outside a fixed layout, a row with a parent gets a full-height td.
                    if (!this.GridEX.IsFixedLayout && this.GridEX.ParentRow != null)
                    {
                        writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
                    }
                    // Attributes added from here go to the outer span.
                    writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Td);
                    bool appliedClass = false;
                    // A callback render holds the span to 4 pixels with hidden overflow, as
                    // separator cells do.
                    if (ajaxCallback)
                    {
                        writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Pixel(4).ToString());
                        writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Overflow, "hidden");
                    }
                    // As in ProcessHierarchicalTreeLines, the first or last non-empty parent row
                    // gets half height in relative layouts, or the LastRowStyleName class in a
                    // fixed non-master layout. A root row without a parent gets the same
                    // treatment.
                    if (this.GridEX.ParentRow != null)
                    {
                        if (!this.GridEX.HideEmptyParentRows && this.GridEX.FirstParentRow == this.GridEX)
                        {
                            if (this.GridEX.IsMasterLayout || !this.GridEX.IsFixedLayout)
                            {
                                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(50).ToString());
                            }
                            else
                            {
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.LastRowStyleName);
                                appliedClass = true;
                            }
                        }
                        else if (this.GridEX.HideEmptyParentRows && this.GridEX.ParentRow.GetLastNonEmptyParentRow(this.GridEX.Table) == this.GridEX)
                        {
                            if (this.GridEX.IsMasterLayout || !this.GridEX.IsFixedLayout)
                            {
                                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(50).ToString());
                            }
                            else
                            {
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.LastRowStyleName);
                                appliedClass = true;
                            }
                        }
                    }
                    else if (this.GridEX.IsRoot)
                    {
                        if (this.GridEX.IsMasterLayout || !this.GridEX.IsFixedLayout)
                        {
                            writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(50).ToString());
                        }
                        else
                        {
                            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.LastRowStyleName);
                            appliedClass = true;
                        }
                    }
                    // Without a last-row class, the span takes the normal style, or in design
                    // modes the fixed class plus an id when client-side components are on.
                    if (!appliedClass)
                    {
                        if (this.GridEX.IsMasterLayout || (!this.GridEX.LoadOnDemandDesignMode && !this.GridEX.LiveCustomizationDesignMode))
                        {
                            cellStyle.RenderStyle(writer);
                        }
                        else
                        {
                            if (this.GridEX.ClientSideComponents)
                            {
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Id, "c");
                            }
                            writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.FixedStyleName);
                        }
                    }
                    writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);
                    // The image span takes the expandable style inline in a master layout, or its
                    // class name otherwise.
                    if (this.GridEX.IsMasterLayout)
                    {
                        cellStyle.RenderExpandableStyle(writer);
                    }
                    else
                    {
                        writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.ExpandableStyleName);
                    }
                    writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);
                    // On-demand loading makes the image a link that runs the callback script;
                    // other loading modes write the image alone.
                    if (this.GridEX.ChildLoadingMode == ChildLoadingMode.OnDemand)
                    {
                        if ((!row.ChildrenLoaded) || (row.ChildrenLoaded && row.Children > 0))
                        {
                            string imageUrl;
                            // A loaded, expanded row shows the collapse image. Otherwise the
                            // expand image is shown only when child tables exist or still need a
                            // count.
                            if (row.ChildrenLoaded && row.Expanded)
                            {
                                // The javascript: link is left out in load-on-demand design mode,
                                // where the td's onclick carries the callback. The matching
                                // RenderEndTag below is skipped under the same test, so tags stay
                                // balanced.
                                if (!this.GridEX.LoadOnDemandDesignMode)
                                {
                                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Href, String.Format("javascript:{0}", this.GetCallbackFunctionName("Collapse")));
                                    writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.A);
                                }
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Border, "0");
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, "absmiddle");
                                // The image URL is resolved in steps. With no custom image outside
                                // a fixed layout, the default URL is used. Otherwise the
                                // configured URL is used, replaced by the layout's alternate cell
                                // style when a scheme is applied without scheme items, and
                                // replaced by the default again if it ends up null or empty.
                                if (this.GridEX.RecordCollapseImage.Length == 0 && !this.GridEX.IsFixedLayout)
                                {
                                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, this.GridEX.DefaultRecordCollapseImageUrl);
                                }
                                else
                                {
                                    imageUrl = this.GridEX.RecordCollapseImageUrl;
                                    if (this.GridEX.IsSchemeApplied || this.GridEX.IsInlineSchemeApplied)
                                    {
                                        if (!this.GridEX.HasSchemeItems)
                                        {
                                            imageUrl = this.GridEX.Layouts.GetAlternateCellStyle("RecordCollapseImageUrl");
                                        }
                                    }
                                    // Example: a scheme without items whose alternate style
                                    // returns empty still falls back to
                                    // DefaultRecordCollapseImageUrl.
                                    if (String.IsNullOrEmpty(imageUrl))
                                    {
                                        imageUrl = this.GridEX.DefaultRecordCollapseImageUrl;
                                    }
                                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, imageUrl);
                                }
                                writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Img);
                                writer.RenderEndTag();
                                if (!this.GridEX.LoadOnDemandDesignMode)
                                {
                                    writer.RenderEndTag();
                                }
                            }
                            else if (this.GridEX.ChildTables.Count > 0 || this.GridEX.ChildTables.NeedCount)
                            {
                                // The expand link follows the same rule: it is omitted in
                                // load-on-demand design mode and closed under the same test below.
                                if (!this.GridEX.LoadOnDemandDesignMode)
                                {
                                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Href, String.Format("javascript:{0}", this.GetCallbackFunctionName("Expand")));
                                    writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.A);
                                }
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Border, "0");
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, "absmiddle");
                                // Same resolution steps as the collapse image, using the expand
                                // URLs.
                                if (this.GridEX.RecordExpandImage.Length == 0 && !this.GridEX.IsFixedLayout)
                                {
                                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, this.GridEX.DefaultRecordExpandImageUrl);
                                }
                                else
                                {
                                    imageUrl = this.GridEX.RecordExpandImageUrl;
                                    if (this.GridEX.IsSchemeApplied || this.GridEX.IsInlineSchemeApplied)
                                    {
                                        if (!this.GridEX.HasSchemeItems)
                                        {
                                            imageUrl = this.GridEX.Layouts.GetAlternateCellStyle("RecordExpandImageUrl");
                                        }
                                    }
                                    if (String.IsNullOrEmpty(imageUrl))
                                    {
                                        imageUrl = this.GridEX.DefaultRecordExpandImageUrl;
                                    }
                                    writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, imageUrl);
                                }
                                writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Img);
                                writer.RenderEndTag();
                                if (!this.GridEX.LoadOnDemandDesignMode)
                                {
                                    writer.RenderEndTag();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same children test as the on-demand branch, but here the image is never
                        // wrapped in a link.
                        if ((!row.ChildrenLoaded) || (row.ChildrenLoaded && row.Children > 0))
                        {
                            if (row.ChildrenLoaded && row.Expanded || (this.GridEX.ChildTables.Count > 0 || this.GridEX.ChildTables.NeedCount))
                            {
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Border, "0");
                                writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Align, "absmiddle");
                                // A loaded, expanded row gets the collapse image; any other row
                                // gets the expand image, both resolved by the same URL steps.
                                if (row.ChildrenLoaded && row.Expanded)
                                {
                                    if (this.GridEX.RecordCollapseImage.Length == 0 && !this.GridEX.IsFixedLayout)
                                    {
                                        writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, this.GridEX.DefaultRecordCollapseImageUrl);
                                    }
                                    else
                                    {
                                        string imageUrl;
                                        imageUrl = this.GridEX.RecordCollapseImageUrl;
                                        if (this.GridEX.IsSchemeApplied || this.GridEX.IsInlineSchemeApplied)
                                        {
                                            if (!this.GridEX.HasSchemeItems)
                                            {
                                                imageUrl = this.GridEX.Layouts.GetAlternateCellStyle("RecordCollapseImageUrl");
                                            }
                                        }
                                        if (String.IsNullOrEmpty(imageUrl))
                                        {
                                            imageUrl = this.GridEX.DefaultRecordCollapseImageUrl;
                                        }
                                        writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, imageUrl);
                                    }
                                }
                                else
                                {
                                    if (this.GridEX.RecordExpandImage.Length == 0 && !this.GridEX.IsFixedLayout)
                                    {
                                        writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, this.GridEX.DefaultRecordExpandImageUrl);
                                    }
                                    else
                                    {
                                        string imageUrl;
                                        imageUrl = this.GridEX.RecordExpandImageUrl;
                                        if (this.GridEX.IsSchemeApplied || this.GridEX.IsInlineSchemeApplied)
                                        {
                                            if (!this.GridEX.HasSchemeItems)
                                            {
                                                imageUrl = this.GridEX.Layouts.GetAlternateCellStyle("RecordExpandImageUrl");
                                            }
                                        }
                                        if (String.IsNullOrEmpty(imageUrl))
                                        {
                                            imageUrl = this.GridEX.DefaultRecordExpandImageUrl;
                                        }
                                        writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Src, imageUrl);
                                    }
                                }
                                writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Img);
                                writer.RenderEndTag();
                            }
                        }
                    }
                    // Closes the image span; an empty lines span then follows inside the outer
                    // span.
                    writer.RenderEndTag();
                    if (this.GridEX.IsMasterLayout)
                    {
                        cellStyle.RenderLinesStyle(writer);
                    }
                    else
                    {
                        writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Class, cellStyle.HierarchicalLinesStyleName);
                    }
                    writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);
                    writer.RenderEndTag();
                    // Closes the outer span and then the td.
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
                else if (this.GridEX.ParentRow != null && this.GridEX.ParentRow.RowType == RowType.Record)
                {
                    // Without child tables, a record under a record parent still gets a tree-line
                    // cell. ajaxCallback is passed as the separator flag, so a callback render
                    // produces the 4-pixel form.
                    ProcessHierarchicalTreeLines(writer, ajaxCallback);
                }
            }
        }
        
        #endregion
        
        #endregion
    }
    
    #endregion
}
