/*
 * Renders a grid row as nested HTML tables, with indentation columns for grouping and hierarchy,
 * group cells and a trailing group-footer row. RDerowid drives the output: it opens the outer tr,
 * optionally wraps content in td/table layers with colgroups built by RenderGroupsIndent, then
 * emits group values, repeated parent renders and indent cells, and finally the footer cells by
 * column set or RenderRow. Indent helpers recurse up the ParentRow chain, so ancestor columns are
 * written before this row's own. Shared state is set just around nested calls and cleared after:
 * Table.renderGroupRow, and the vf, vd and ve fields on the parent row's control. HtmlTextWriter
 * applies queued attributes to the next RenderBeginTag, so attributes must be added before their
 * tag and begin/end tags must balance.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

using Janus.Web.GridEX;
using Janus.Web.GridEX.Export;
using Janus.Web.GridEX.Internal;
using Janus.Data;


namespace Janus.Web.GridEX
{
    internal partial class GridEXRowControl : WebControl, INamingContainer, IPostBackEventHandler
	{
        /// <summary>
        /// Recurses to the parent row first, so the outermost ancestor's col elements come first. A
        /// Record row in UseChildTables mode adds an Indent-wide col. A GroupHeader adds one Indent
        /// col when its parent is a Record, then a group col that is 0px in Outlook2003 style or
        /// GroupIndent wide otherwise.
        /// </summary>
        internal void RenderIndent(HtmlTextWriter writer)
        {
            // Recursion ends at a row with no ParentRow.
            if (this.row.ParentRow != null)
            {
                this.row.ParentRow.RowControl.RenderIndent(writer);
            }
                    
           if ((this.row.RowType == RowType.Record) && (this.row.Table.HierarchicalMode == HierarchicalMode.UseChildTables))
           {
                // The width must be queued before RenderBeginTag, because the writer attaches
                // pending attributes to the next tag it opens.
                writer.AddAttribute(HtmlTextWriterAttribute.Width,this.Row.Table.Indent.ToString());
                writer.RenderBeginTag(HtmlTextWriterTag.Col);
                writer.RenderEndTag();
           };
        
            if(this.row.RowType == RowType.GroupHeader)
            {
                if(this.row.ParentRow != null && this.row.ParentRow.RowType == RowType.Record)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Width,this.Row.Table.Indent.ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Col);
                    writer.RenderEndTag();
                }

                // In Outlook2003 style the group level takes no horizontal space, so its col is
                // written with zero width instead of GroupIndent.
                if (this.Row.Table.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                    writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(0).ToString());
                else
                    writer.AddAttribute(HtmlTextWriterAttribute.Width,this.Row.Table.GroupIndent.ToString());

                writer.RenderBeginTag(HtmlTextWriterTag.Col);
                writer.RenderEndTag();
            }
        }
        /// <summary>
        /// Ancestors are handled through RenderIndent, not this method. This row adds a single
        /// Indent col only when the table is hierarchical in UseChildTables mode and actually has
        /// child tables or a parent table.
        /// </summary>
        internal void RenderGroupsIndent(HtmlTextWriter writer)
        {
            if (this.row.ParentRow != null)
            {
                this.row.ParentRow.RowControl.RenderIndent(writer);
            }

            if ((this.row.RowType == RowType.Record) && (this.Row.Table.Hierarchical) && (this.Row.Table.HierarchicalMode == HierarchicalMode.UseChildTables))
           {
               if ((this.Row.Table.ChildTables.Count > 0) || (this.Row.Table.ParentTable != null))
               {
                    writer.AddAttribute(HtmlTextWriterAttribute.Width, this.Row.Table.Indent.ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Col);
                    writer.RenderEndTag();
               }
           };
        }
		/// <summary>
		/// Convenience overload that renders group values with hierarchical set to false.
		/// </summary>
		private void RenderGroupValue(HtmlTextWriter writer)
		{
			RenderGroupValue(writer, false);
		}
		
		/// <summary>
		/// The parent's group cells are written first. Only Record rows add their own record cells,
		/// so other row types output just the parent's cells.
		/// </summary>
		private void RenderGroupValue(HtmlTextWriter writer,bool hierarchical)
		{
            if(this.row.ParentRow != null)
                this.row.ParentRow.RowControl.RenderGroupCells(writer,hierarchical);
            
            if(this.row.RowType == RowType.Record)
			{
				RenderRecordCells(writer, hierarchical);
			}
			
		}
        /// <summary>
        /// Applies only when the parent is a GroupHeader with a Group. It re-renders the parent row
        /// once for each deeper group level, which is Groups.Count - Index - 1 times; with 3 groups
        /// and parent Index 0, j takes 0 and 1, giving two calls. The parent control's flags are
        /// set before each RenderRow and cleared after, so they affect that nested render only.
        /// </summary>
        private void RenderGroupIndentCell(HtmlTextWriter writer)
        {
            if (this.row.ParentRow != null && this.row.ParentRow.RowType == RowType.GroupHeader && this.row.ParentRow.Group != null)
            {
                for (int j = this.row.ParentRow.Group.Index; j + 1 < this.Row.Table.Groups.Count; j++)
                {
                    if (j + 1 <= this.Row.Table.Groups.Count - 1)
                    {
                        this.row.ParentRow.RowControl.vf = true;
                        if (this.row.RowType == RowType.GroupFooter && this.Row.Table.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                            this.row.ParentRow.RowControl.vd = this.Row;
                    }
                    
                    // This holds on the last pass, when j + 1 equals Groups.Count - 1; with 3
                    // groups that is j = 1. Only group footers in Outlook2003 style set ve there.
                    if (j + 1 >= this.Row.Table.Groups.Count - 1)
                    {
                        if (this.row.RowType == RowType.GroupFooter && this.Row.Table.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                            this.row.ParentRow.RowControl.ve = true;
                    }

                    if (this.row.RowType == RowType.GroupFooter)
                        this.row.ParentRow.RowControl.vf = true;

                    // The parent row is rendered with the flags set above. The resets that follow
                    // keep these values from carrying into later renders of the parent.
                    this.row.ParentRow.RowControl.RenderRow(writer, false);
                    
                    if (this.row.RowType == RowType.GroupFooter)
                        this.row.ParentRow.RowControl.vf = false;                    

                    if (j + 1 <= this.Row.Table.Groups.Count - 1)
                    {
                        this.row.ParentRow.RowControl.vf = false;                    
                        if (this.row.RowType == RowType.GroupFooter && this.Row.Table.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                            this.row.ParentRow.RowControl.vd = null;
                    }
                    
                    if (j + 1 >= this.Row.Table.Groups.Count - 1)
                    {
                        if (this.row.RowType == RowType.GroupFooter && this.Row.Table.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                            this.row.ParentRow.RowControl.ve = false;
                    }
                }
            }
        }
        /// <summary>
        /// Writes one indent td of Table.Indent width containing an empty span. When
        /// DefaultGroupRowExpanded is set, the class comes from SchemeItems if the table has
        /// records, or from the stylesheet otherwise. When it is not set, the cell takes the group
        /// footer style's class, style, background color and raw cellStyle text.
        /// </summary>
        private void RenderGroupIndent(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Row.Table.Indent.ToString());

            if (this.Row.Table != null)
            {
                if (this.Row.Table.DefaultGroupRowExpanded)
                {
                    if (this.Row.Table.HasRecords)
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, this.Row.Table.SchemeItems[GridEXSchemeItem.GroupFooterRowSeparator]);
                    else
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, this.Row.Table.Stylesheet.GetClassName(GridEXSchemeElement.GroupFooterRowSeparator));
                }
                else if (this.Row.Table.UseGroupFooterStyle || !this.Row.Table.DefaultGroupRowExpanded)
                {
                    // This branch runs whenever DefaultGroupRowExpanded is false.
                    // RemoveUnusedStyle is called only when UseGroupFooterStyle is set.
                    if (this.Row.Table.UseGroupFooterStyle)
                        this.Row.Table.Stylesheet.RemoveUnusedStyle(this.Row.Table.GroupFooterStyle, GridEXSchemeElement.GroupFooterRow);

                    // Only the class and style keys are passed, so RenderAttributes limits output
                    // to those two attributes.
                    string[] va = new String[2];
                    va[0] = "class";
                    va[1] = "style";
                    this.Row.Table.GroupFooterStyle.RenderAttributes(writer, va);

                    // An empty BackColor is skipped. Otherwise ColorTranslator.ToHtml converts it
                    // to an HTML color string, such as a name or #RRGGBB.
                    if (!this.Row.Table.GroupFooterStyle.BackColor.IsEmpty)
                        writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(this.Row.Table.GroupFooterStyle.BackColor));

                    // The style's indexer returns an object. A null result means there is no
                    // cellStyle entry, and no extra style attribute is added.
                    string v = (string)this.Row.Table.GroupFooterStyle["cellStyle"];

                    if (v != null)
                        writer.AddAttribute(HtmlTextWriterAttribute.Style, v);
                }
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Td);			
			// The width is queued again because the td's begin tag consumed the earlier
			// attributes. This one lands on the span.
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width,this.Row.Table.Indent.ToString());

            if (this.Row.Table != null)
            {
                GridEXFormatStyle gs = this.Row.Table.GroupFooterStyle;

                string[] cssKeys = new String[1];
                cssKeys[0] = "class";
                // Only the class key is rendered onto the span.
                gs.RenderCssAttributes(writer, cssKeys);
            }
			writer.RenderBeginTag(HtmlTextWriterTag.Span);
			writer.RenderEndTag();
			writer.RenderEndTag();
		}
        /// <summary>
        /// Renders the whole row as one outer tr. When the row has a parent, the table is
        /// hierarchical, or a root table has groups, content is wrapped in td/table layers. The
        /// first inner tr holds group values and indent cells, and a second td/table holds the
        /// footer tr. Cells come from column sets or RenderRow, and vc is set to true once the tags
        /// are closed.
        /// </summary>
        private void RDerowid(HtmlTextWriter writer)
        {
            if (this.Row.Table == null)
                return;

            // z holds Table.Selected and later chooses the GetStyleSheetClass class over design or
            // table classes.
            bool z = this.Row.Table.Selected;

            GridEXFormatStyle gs = this.Row.Table.recordStyle;

            // Queues the control's own WebControl attributes so they land on the outer tr.
            this.AddAttributesToRender(writer);

            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            Array sets;

            
            // This condition must match the one before the closing sequence. That sequence ends
            // six elements opened inside this branch, and a mismatch would unbalance the markup.
            if ((this.row.ParentRow != null) || this.Row.Table.Hierarchical || 
                ((this.Row.Table.ParentTable == null) && (this.Row.Table.Groups.Count > 0)))
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, Janus.Web.GridEX.Util.Con.Zero);
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height,Unit.Percentage(100).ToString());

                writer.RenderBeginTag(HtmlTextWriterTag.Td);

                
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding,Janus.Web.GridEX.Util.Con.Zero);
                // Cellpadding is 4 with TableFormatStyle and 2 without it. Cellspacing is always
                // 2.
                if (!this.Row.Table.TableFormatStyle)
                    writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "2");
                else
                    writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "4");
                
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height,Unit.Percentage(100).ToString());
                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "2");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
                // Fixed layout is always applied with TableFormatStyle. A pixel width from
                // AllowTableIndent is added only when columns are not auto-sized and the table is
                // non-hierarchical or uses child tables.
                if (this.Row.Table.TableFormatStyle) 
                {
                	writer.AddStyleAttribute("table-layout", "fixed");
                    if (!this.Row.Table.AutoSizeColumns)
                    {
                        if (!this.Row.Table.Hierarchical || this.Row.Table.HierarchicalMode == HierarchicalMode.UseChildTables)
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(AllowTableIndent()).ToString());
                        }
                    }
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Table);

            

                // The colgroup is written only without AutoSizeColumns. Its order is ancestor
                // indents, then one GroupIndent col per deeper group level, then an optional
                // hierarchy Indent col, then the data col of GetColWidth pixels.
                if (!this.Row.Table.AutoSizeColumns)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);

               		RenderGroupsIndent(writer);

                    if ((this.row.ParentRow != null) && (this.row.ParentRow.RowType == RowType.GroupHeader) && (this.row.ParentRow.Group != null))
                    {
                        // This uses the same count as the loop in RenderGroupIndentCell,
                        // Groups.Count minus the parent's Index minus 1, so each repeated parent
                        // render gets a column.
                        for (int z2 = this.row.ParentRow.Group.Index; z2 + 1 < this.Row.Table.Groups.Count; z2++)
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Width,this.Row.Table.GroupIndent.ToString());
                            writer.RenderBeginTag(HtmlTextWriterTag.Col);
                            writer.RenderEndTag();
                        }
                    };
                    if ((this.Row.Table.Hierarchical) && (this.Row.Table.HierarchicalMode == HierarchicalMode.UseChildTables))
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Width, this.Row.Table.Indent.ToString());
                        writer.RenderBeginTag(HtmlTextWriterTag.Col);
                        writer.RenderEndTag();
                    };
                    writer.AddAttribute(HtmlTextWriterAttribute.Width,Unit.Pixel(this.Row.Table.GetColWidth()).ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Col);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
                if (gs != null)
                {
                    // The record style's font size is queued only when set, and it lands on the
                    // inner tr opened next.
                    FontUnit fs = gs.Font.Size;
                    if (!fs.IsEmpty)
                        writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize,gs.Font.Size.ToString());	
                }

                //Inicio Renderizar celdas
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                // renderGroupRow points at the table only while the group values and repeated
                // parent rows render, and is cleared straight after.
                this.Row.Table.renderGroupRow = this.Row.Table;

                RenderGroupValue(writer);
                RenderGroupIndentCell(writer);
                this.Row.Table.renderGroupRow = null;

                // This indent cell pairs with the hierarchy col added in the colgroup above.
                if (this.Row.Table.Hierarchical && (this.Row.Table.HierarchicalMode == HierarchicalMode.UseChildTables))
                {
                    RenderGroupIndent(writer);
                }
                //Fin Renderizar celdas



                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding,Janus.Web.GridEX.Util.Con.Zero);
                writer.RenderBeginTag(HtmlTextWriterTag.Td);


                
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding,Janus.Web.GridEX.Util.Con.Zero);
                
                if (!this.Row.Table.TableFormatStyle)
                    writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "2");
                else
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "4");
               	}

                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "2");

                // With groups collapsed by default, the footer table gets an id formatted from
                // Con.RowIDLastRow and recordID, plus relative positioning. With TableFormatStyle
                // it also gets fixed layout and, unless auto-sized, a GetColWidth width.
                if (!this.Row.Table.DefaultGroupRowExpanded)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Id, String.Format(Janus.Web.GridEX.Util.Con.RowIDLastRow ,this.Row.Table.recordID));
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
                    
                    if (this.Row.Table.TableFormatStyle)
                    {
                        writer.AddStyleAttribute("table-layout", "fixed");
                        if (!this.Row.Table.AutoSizeColumns)
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(this.Row.Table.GetColWidth()).ToString());
                        }
                    }
                }

                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                

            
            if (!this.Row.Table.DefaultGroupRowExpanded)
            {						
                writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);

                // The optional indent col takes its width from ColCount. A result of -1 leaves the
                // width unset.
                if (this.Row.Table.GroupRowIndent == InheritableBoolean.True)
                {
                    int cw = this.Row.Table.ColCount(RowHeaderType.GroupFooter, null);
                    if (cw != -1)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Width,Unit.Pixel(cw).ToString());
                    }
                    writer.RenderBeginTag(HtmlTextWriterTag.Col);
                    writer.RenderEndTag();
                }

                // Data column widths follow the optional indent col, inside the same colgroup.
                RenderColumnCols(writer);

               	writer.RenderEndTag();
            }
			if (!this.Row.Table.DefaultGroupRowExpanded)
            {
                // Because && binds tighter than ||, design styles apply when UseDesignStyles is
                // set or when neither TableFormatStyle nor AlternatingColors is set. Otherwise the
                // table's ClassName is used, and selection takes priority over both.
                if (z)
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, GetStyleSheetClass().ClassName);
                else if (this.Row.Table.UseDesignStyles || !this.Row.Table.TableFormatStyle && !this.Row.Table.AlternatingColors)
                    this.Row.Table.AddDesignStyleAttributes(writer);
                else
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, this.Row.Table.ClassName);

                
                AddRowAttributes(writer); 
            }
            else
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height,"1px");

            // The type attribute carries the numeric value of RowType.GroupFooter.
            writer.AddAttribute(HtmlTextWriterAttribute.Type,((int)RowType.GroupFooter).ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);	


          

                
            }
            // In the expanded path the footer gets its own td, table and tr, with the same class
            // choice as the collapsed path. Alt is set to 1 when HiddenScrollBars is set.
            if (this.Row.Table.DefaultGroupRowExpanded)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding,Janus.Web.GridEX.Util.Con.Zero);
                writer.RenderBeginTag(HtmlTextWriterTag.Td);

                
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding,Janus.Web.GridEX.Util.Con.Zero);
                writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "2");
                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "2");

                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                // Queued after the table begin tag, so the 1px height lands on the tr opened
                // below, not on the table.
                writer.AddAttribute(HtmlTextWriterAttribute.Height,"1px");

                if (z)
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, GetStyleSheetClass().ClassName);
                else if (this.Row.Table.UseDesignStyles || !this.Row.Table.TableFormatStyle && !this.Row.Table.AlternatingColors)
                    this.Row.Table.AddDesignStyleAttributes(writer);
                else
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, this.Row.Table.ClassName);
                
                if(this.Row.Table.HiddenScrollBars)
                    writer.AddAttribute(HtmlTextWriterAttribute.Alt,"1");

                AddRowAttributes(writer); 
                writer.AddAttribute(HtmlTextWriterAttribute.Type,((int)RowType.GroupFooter).ToString());
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            }

            // When GroupRowIndent is True, an indent cell precedes the data cells, matching the
            // optional col in the colgroup.
            if (this.Row.Table.GroupRowIndent == InheritableBoolean.True)
                this.Row.Table.RenderColIndent(writer, RowHeaderType.GroupFooter , this.Row.Table);

            if (this.Row.Table.CellLayoutMode == CellLayoutMode.UseColumnSets)
            {					
                if (this.Row.Table.ColumnSets.Count > 0)
                {
                    // Each visible set gets one top-aligned, unpadded td. Its width is applied
                    // only with AutoSizeColumns and a non-empty set width.
                    sets = this.Row.Table.ColumnSets.ToArray();
                    foreach (GridEXColumnSet cs in sets)
                    {
                        if (cs.Visible)
                        {
                            writer.WriteLine();
                            if (!cs.Width.IsEmpty)
                                if (this.Row.Table.AutoSizeColumns)
                                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, cs.Width.ToString());
                            if (!this.Row.Table.ColumnSetRowHeight.IsEmpty)
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Row.Table.ColumnSetRowHeight.ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, Janus.Web.GridEX.Util.Con.Zero);
                            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign,"top");
                            writer.RenderBeginTag(HtmlTextWriterTag.Td);
                            RenderCS(cs,writer,gs);
                            writer.RenderEndTag();
                        }
                    }
                    // In expanded mode this closes the tr, table and td opened for the footer.
                    if (this.Row.Table.DefaultGroupRowExpanded)
                    {
                        writer.RenderEndTag();
                        writer.RenderEndTag();
                        writer.RenderEndTag();
                    }
                }
            }
            else
                RenderRow(writer,gs);

            

            // Closes the six elements opened under the matching condition earlier in this method.
            if ((this.row.ParentRow != null) || this.Row.Table.Hierarchical || 
                ((this.Row.Table.ParentTable == null) && (this.Row.Table.Groups.Count > 0)))
            {	
            	writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            // Closes the outer tr opened after AddAttributesToRender.
            writer.RenderEndTag();

            this.vc = true;
        }
        /// <summary>
        /// Returns four empty td markup strings when the unit's integer value is below 9, and an
        /// empty string otherwise. For example, 5 yields four cells and 9 yields none.
        /// </summary>
        private string IntToUnit(Unit unit)
        {
            string textrender = String.Empty;
            int v = ControlUtilities.IntUnit(unit);
            if (v < 9)
            {
                for (int i = 0; i < 4; i++)
                {
                    textrender += "<td></td>";
                }
            }
            return textrender;
        }
		/// <summary>
		/// Sums the parent's width, the group indents for the remaining levels, an Indent when the
		/// parent is a Record, and GetColWidth. With 3 groups and GroupIndent 20, Index 1 adds
		/// (3-1-1)*20 = 20, while Index 0 adds 3*20 = 60 because that branch does not subtract 1.
		/// Row.Group must be non-null.
		/// </summary>
		private int TableWidth()
        {
            int width = 0;

            if (this.row.ParentRow != null)
                width += ParentTableWidth();

            if (this.Row.Group.Index > 0)
                width += ((this.Row.Table.Groups.Count - this.Row.Group.Index - 1) * ControlUtilities.IntUnit(this.Row.Table.GroupIndent));
            else
                width += ((this.Row.Table.Groups.Count - this.Row.Group.Index) * ControlUtilities.IntUnit(this.Row.Table.GroupIndent));

            if ((this.row.ParentRow != null) && (this.row.ParentRow.RowType == RowType.Record))
                width += ControlUtilities.IntUnit(this.Row.Table.Indent);


            width += this.Row.Table.GetColWidth();

            return width;
        }
    }
}
