/*
 * Renders one data record of the grid as nested HTML tables through an HtmlTextWriter, and for
 * tables with preview rows also renders the preview line beneath it. The work splits on whether
 * the row's table has PreviewRow set; both branches follow the same outline. Rows with a parent
 * row, or in a hierarchical grid, are wrapped in an outer cell and table whose inner row holds the
 * indent cells and then a data table. The data table holds either one cell per column set or the
 * cells written by WriteCells. Each RenderBeginTag must be matched by a RenderEndTag in the same
 * branch, so the close counts at the ends of the branches depend on which wrappers were opened.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
	internal partial class GridEXRowControl : WebControl, INamingContainer, System.Web.UI.IPostBackEventHandler
	{
		/// <summary>
		/// The record this control renders; the code reads its ParentRow and StyleClass through
		/// this field and everything else through the Row property.
		/// </summary>
		private GridEXRow row;
		/// <summary>
		/// Attributes are queued on the writer with AddAttribute/AddStyleAttribute and attach to
		/// the next RenderBeginTag, so each attribute group must come directly before the tag it
		/// belongs to. When GetTableControl() returns null, nothing is written at all.
		/// </summary>
		private void RenderRecordRow(HtmlTextWriter z)
		{
			if (this.GetTableControl() == null)
			{
				return;
			}
			// The row's format style is used only for the font size of the indent row and is
			// passed on to the cell writers; when it is null, no font size is emitted.
			GridEXFormatStyle formatStyle = this.RowStyle;
			if (this.Row.Table.PreviewRow)
			{
				// Selection is read once; when it is set, the selected style class wins over the
				// design-mode and normal row classes below.
				bool flag = this.Row.Selected;
				this.AddAttributesToRender(z);
				z.RenderBeginTag(HtmlTextWriterTag.Tr);
				// Wrapping applies to child rows and to every row of a hierarchical grid: an outer
				// td and table, an inner tr with indent cells, then a td and table for the data.
				// These six tags are closed together at the end of this branch.
				if (this.row.ParentRow != null || this.GridEX.Hierarchical)
				{
					z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
					z.RenderBeginTag(HtmlTextWriterTag.Td);
					z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
					z.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
					z.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
					z.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
					// With AllowRegisterOnClick the wrapper uses a fixed table layout. On non-IE
					// browsers it gets an explicit pixel width from GetRowWidth, except in a
					// hierarchical grid that does not use child tables.
					if (this.GridEX.AllowRegisterOnClick())
					{
						z.AddStyleAttribute("table-layout", "fixed");
						if (!this.GridEX.IsIE && (!this.GridEX.Hierarchical || this.Row.Table.HierarchicalMode == HierarchicalMode.UseChildTables))
						{
							z.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(this.GetRowWidth()).ToString());
						}
					}
					z.RenderBeginTag(HtmlTextWriterTag.Table);
					// Non-IE browsers get a colgroup holding the indent columns plus one column as
					// wide as GetColumnsWidth, so the indent cells and the data cell written next
					// line up with it.
					if (!this.GridEX.IsIE)
					{
						z.RenderBeginTag(HtmlTextWriterTag.Colgroup);
						this.WriteIndentColumns(z);
						z.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(this.GetTableControl().GetColumnsWidth()).ToString());
						z.RenderBeginTag(HtmlTextWriterTag.Col);
						z.RenderEndTag();
						z.RenderEndTag();
					}
					if (formatStyle != null)
					{
						FontUnit size = formatStyle.Font.Size;
						if (!size.IsEmpty)
						{
							z.AddStyleAttribute(HtmlTextWriterStyle.FontSize, formatStyle.Font.Size.ToString());
						}
					}
					z.RenderBeginTag(HtmlTextWriterTag.Tr);
					// RowBeingRendered is set only while the indent cells are written and reset to
					// null straight after, so the table control sees this row only during that
					// call.
					this.GetTableControl().RowBeingRendered = this.row;
					this.WriteIndentCells(z);
					this.GetTableControl().RowBeingRendered = null;
					z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
					z.RenderBeginTag(HtmlTextWriterTag.Td);
					z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
					z.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
					if (!this.GridEX.AllowRegisterOnClick())
					{
						z.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
					}
					else
					{
						z.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
					}
					z.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
					// The GridEXRowData id, built from the table's client key, and the
					// fixed-layout width go only on the data table of the plain-column layout;
					// column-set layouts skip them.
					if (!this.GetTableControl().HasColumnSetLayout())
					{
						z.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("GridEXRowData{0}", this.Row.Table.GetClientKey()));
						z.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
						if (this.GridEX.AllowRegisterOnClick())
						{
							z.AddStyleAttribute("table-layout", "fixed");
							if (!this.GridEX.IsIE)
							{
								z.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(this.GetTableControl().GetColumnsWidth()).ToString());
							}
						}
					}
					if (this.Row.Table.CellLayoutMode == CellLayoutMode.UseColumns)
					{
						z.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
					}
					z.RenderBeginTag(HtmlTextWriterTag.Table);
					// The colgroup mirrors the cells written later: an optional row-header column,
					// an optional expand column, then WriteColumns. Keep it in step with the
					// header and expand cells, or the columns shift.
					if (!this.GetTableControl().HasColumnSetLayout() && this.GridEX.AllowRegisterOnClick())
					{
						z.RenderBeginTag(HtmlTextWriterTag.Colgroup);
						if (this.GetTableControl().GetRowHeaders() == InheritableBoolean.True)
						{
							// A header width of -1 means none is known; the col is still written
							// without a width so the column count stays the same.
							int num = -1;
							if (this.Row.Table.PreviewRow)
							{
								num = this.GetTableControl().GetRowHeaderWidth(RowHeaderType.RowWithPreview, null);
							}
							else
							{
								num = this.GetTableControl().GetRowHeaderWidth(RowHeaderType.Row, null);
							}
							if (num != -1)
							{
								z.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(num).ToString());
							}
							z.RenderBeginTag(HtmlTextWriterTag.Col);
							z.RenderEndTag();
						}
						if (this.Row.Table.ExpandablePreviewRows)
						{
							// The 18-pixel column reserves room for the extra cell written for
							// expandable preview rows further down.
							z.AddAttribute(HtmlTextWriterAttribute.Type, "NUMBER");
							z.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(18).ToString());
							z.RenderBeginTag(HtmlTextWriterTag.Col);
							z.RenderEndTag();
						}
						this.WriteColumns(z);
						z.RenderEndTag();
					}
					if (!this.GetTableControl().HasColumnSetLayout())
					{
						// Style choice: the selected class first. In design mode without client
						// script, or when neither delete nor edit is allowed, styles are written
						// inline through AddDesignStyleAttributes. Otherwise the row's class name
						// is used.
						if (flag)
						{
							z.AddAttribute(HtmlTextWriterAttribute.Class, this.GetSelectedStyleClass().ClassName);
						}
						else if ((this.GridEX.IsDesignMode() && !this.GetTableControl().RowsUseClientScript()) || (!this.GetTableControl().AllowDelete && !this.GetTableControl().AllowEdit))
						{
							this.row.StyleClass.AddDesignStyleAttributes(z);
						}
						else
						{
							z.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);
						}
						if (this.Row.IsAlternate)
						{
							// Alternate rows are marked with alt="0" on the row tag.
							z.AddAttribute(HtmlTextWriterAttribute.Alt, "0");
						}
						if (this.GetTableControl().ExpandRowByRow)
						{
							this.AddExpandOnDoubleClickAttributes(z);
						}
						this.AddRowTableAttributes(z);
					}
					else
					{
						// In the column-set layout this inner row only holds the column-set table,
						// so it gets a 2px height; the row style goes on the nested row opened
						// below.
						z.AddStyleAttribute(HtmlTextWriterStyle.Height, "2px");
					}
					// The row tag carries a type value: 4 when the table has preview rows, 3
					// otherwise, the same value the non-preview branch always writes.
					if (this.Row.Table.PreviewRow)
					{
						z.AddAttribute(HtmlTextWriterAttribute.Type, 4.ToString());
					}
					else
					{
						z.AddAttribute(HtmlTextWriterAttribute.Type, 3.ToString());
					}
					z.RenderBeginTag(HtmlTextWriterTag.Tr);
				}
				// Column-set layout opens its own td, table and tr, which carry the row's class,
				// alt, expand and row-table attributes. These three tags are closed after the
				// column-set cells.
				if (this.GetTableControl().HasColumnSetLayout())
				{
					z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
					z.RenderBeginTag(HtmlTextWriterTag.Td);
					z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
					z.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
					z.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
					this.GetTableControl().GetRowHeaders();
					z.RenderBeginTag(HtmlTextWriterTag.Table);
					z.AddAttribute(HtmlTextWriterAttribute.Height, "2px");
					if (flag)
					{
						z.AddAttribute(HtmlTextWriterAttribute.Class, this.GetSelectedStyleClass().ClassName);
					}
					else if ((this.GridEX.IsDesignMode() && !this.GetTableControl().RowsUseClientScript()) || (!this.GetTableControl().AllowDelete && !this.GetTableControl().AllowEdit))
					{
						this.row.StyleClass.AddDesignStyleAttributes(z);
					}
					else
					{
						z.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);
					}
					if (this.Row.IsAlternate)
					{
						z.AddAttribute(HtmlTextWriterAttribute.Alt, "0");
					}
					if (this.GetTableControl().ExpandRowByRow)
					{
						this.AddExpandOnDoubleClickAttributes(z);
					}
					if (this.Row.Table.PreviewRow)
					{
						z.AddAttribute(HtmlTextWriterAttribute.Type, 4.ToString());
					}
					this.AddRowTableAttributes(z);
					z.RenderBeginTag(HtmlTextWriterTag.Tr);
				}
				// The row header, when shown, is drawn as a RowWithPreview header, which matches
				// the header width reserved in the colgroup above.
				if (this.GetTableControl().GetRowHeaders() == InheritableBoolean.True)
				{
					if (this.Row.Table.PreviewRow)
					{
						this.GetTableControl().drawHeaderElement(z, RowHeaderType.RowWithPreview, this.row);
					}
					else
					{
						this.GetTableControl().drawHeaderElement(z, RowHeaderType.Row, this.row);
					}
				}
				if (this.Row.Table.ExpandablePreviewRows)
				{
					if (this.Row.Table.PreviewRow)
					{
						// With expandable preview rows an extra cell is written through the table
						// control's c, given the row's preview visibility. In the else branch l is
						// called instead, which happens only when the table has no preview rows.
						this.GetTableControl().c(z, this.Row.PreviewRowVisible);
					}
					else
					{
						this.GetTableControl().l(z);
					}
				}
				if (this.GetTableControl().HasColumnSetLayout())
				{
					GridEXColumnSetCollection columnSets = this.Row.Table.ColumnSets;
					// Column sets are walked in the order PRIVGETITEMS returns them, and only
					// visible sets get a cell. The finally block disposes the enumerator the way
					// foreach would.
					IEnumerator enumerator = columnSets.PRIVGETITEMS().GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							GridEXColumnSet current = (GridEXColumnSet)enumerator.Current;
							if (current.Visible)
							{
								z.WriteLine();
								z.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
								z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
								Unit width = current.Width;
								// A column set's width is written only when it is not empty and
								// AllowRegisterOnClick holds. The table's ColumnSetRowHeight, when
								// not empty, sets every column-set cell's height.
								if (!width.IsEmpty && this.GridEX.AllowRegisterOnClick())
								{
									z.AddStyleAttribute(HtmlTextWriterStyle.Width, current.Width.ToString());
								}
								width = this.Row.Table.ColumnSetRowHeight;
								if (!width.IsEmpty)
								{
									z.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Row.Table.ColumnSetRowHeight.ToString());
								}
								z.RenderBeginTag(HtmlTextWriterTag.Td);
								this.WriteColumnSetCells(current, z, formatStyle);
								z.RenderEndTag();
							}
						}
					}
					finally
					{
						IDisposable disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
					// Without AllowRegisterOnClick, a record command cell follows the column sets,
					// and only if edit or delete is allowed.
					if (!this.GridEX.AllowRegisterOnClick())
					{
						if (this.GetTableControl().AllowEdit || this.GetTableControl().AllowDelete)
						{
							this.WriteRecordCommandCell(z, formatStyle);
						}
					}
					// Closes the tr, table and td opened for the column-set layout, in reverse
					// order.
					z.RenderEndTag();
					z.RenderEndTag();
					z.RenderEndTag();
				}
				else
				{
					this.WriteCells(z, formatStyle);
				}
				// Closes the data row: the innermost tr when wrapped, or the outer tr from
				// AddAttributesToRender when not. An unwrapped preview line is therefore a sibling
				// row.
				z.RenderEndTag();
				if (this.Row.Table.PreviewRow)
				{
					// The preview line's row tag gets type 6, which sets it apart from the data
					// row's 3 or 4.
					z.AddAttribute(HtmlTextWriterAttribute.Type, 6.ToString());
					if (flag)
					{
						// Preview style comes from the table's StyleClasses: selected, else
						// alternate, else default. Design mode writes the alternate and default
						// styles inline instead of as a class.
						z.AddAttribute(HtmlTextWriterAttribute.Class, this.GetTableControl().GetTable().StyleClasses.GetFirst(StyleType.SelectedPreviewRowDefault).ClassName);
					}
					else if (this.Row.IsAlternate)
					{
						if (this.GridEX.IsDesignMode())
						{
							this.GetTableControl().GetTable().StyleClasses.GetFirst(StyleType.AlternatePreviewRowDefault).AddDesignStyleAttributes(z);
						}
						else
						{
							z.AddAttribute(HtmlTextWriterAttribute.Class, this.GetTableControl().GetTable().StyleClasses.GetFirst(StyleType.AlternatePreviewRowDefault).ClassName);
						}
					}
					else if (this.GridEX.IsDesignMode())
					{
						this.GetTableControl().GetTable().StyleClasses.GetFirst(StyleType.PreviewRowDefault).AddDesignStyleAttributes(z);
					}
					else
					{
						z.AddAttribute(HtmlTextWriterAttribute.Class, this.GetTableControl().GetTable().StyleClasses.GetFirst(StyleType.PreviewRowDefault).ClassName);
					}
					if (this.Row.IsAlternate)
					{
						z.AddAttribute(HtmlTextWriterAttribute.Alt, "0");
					}
					this.AddRowTableAttributes(z);
					// A hidden preview line is still rendered, with display none.
					if (!this.Row.PreviewRowVisible)
					{
						z.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
					}
					z.RenderBeginTag(HtmlTextWriterTag.Tr);
					if (this.GetTableControl().HasColumnSetLayout())
					{
						z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
						z.RenderBeginTag(HtmlTextWriterTag.Td);
						z.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
						z.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
						z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
						// With AllowRegisterOnClick the column-set preview table gets fixed layout
						// and an id of GridEXRowPreviewData plus the table's client key.
						if (this.GridEX.AllowRegisterOnClick())
						{
							z.AddStyleAttribute("table-layout", "fixed");
							z.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("GridEXRowPreviewData{0}", this.Row.Table.GetClientKey()));
						}
						z.RenderBeginTag(HtmlTextWriterTag.Table);
						if (this.GridEX.AllowRegisterOnClick())
						{
							z.RenderBeginTag(HtmlTextWriterTag.Colgroup);
							z.AddAttribute(HtmlTextWriterAttribute.Width, this.GetTableControl().GetColumnsWidth().ToString());
							// Under a group header the col gets a marginLeft from the group count
							// times GroupIndent. With Outlook2003 one group is left out: for 3
							// groups at a 20px indent it is (3-1)*20 = 40, otherwise 3*20 = 60. A
							// result of 0 writes no attribute.
							if (this.Row.ParentRow != null && this.Row.ParentRow.RowType == RowType.GroupHeader)
							{
								int num2 = 0;
								if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
								{
									num2 = (this.Row.Table.Groups.Count - 1) * GridEXHelper.GetUnitValue(this.GridEX.GroupIndent);
								}
								else
								{
									num2 = this.Row.Table.Groups.Count * GridEXHelper.GetUnitValue(this.GridEX.GroupIndent);
								}
								if (num2 != 0)
								{
									z.AddAttribute("marginLeft", num2.ToString());
								}
							}
							z.RenderBeginTag(HtmlTextWriterTag.Col);
							z.RenderEndTag();
							z.RenderEndTag();
						}
						z.AddAttribute(HtmlTextWriterAttribute.Height, "2px");
						z.RenderBeginTag(HtmlTextWriterTag.Tr);
					}
					// The preview line gets its own row header of type RowPreview.
					if (this.GetTableControl().GetRowHeaders() == InheritableBoolean.True)
					{
						this.GetTableControl().drawHeaderElement(z, RowHeaderType.RowPreview, this.row);
					}
					// The PreviewRowContent style supplies both the cell's class and the inner
					// span's child class.
					Janus.Web.GridEX.Internal.InternalStyleBase columnCell = this.GetTableControl().GetTable().StyleClasses.GetFirst(StyleType.PreviewRowContent);
					if (!this.GetTableControl().HasColumnSetLayout())
					{
						// Outside column-set layout the preview cell spans every visible column,
						// plus one for the expand column. For example, 5 visible columns with
						// expandable preview rows gives colspan 6.
						int num3 = this.Row.Table.Columns.VisibleColumnCount;
						if (this.Row.Table.ExpandablePreviewRows)
						{
							num3++;
						}
						z.AddAttribute(HtmlTextWriterAttribute.Colspan, num3.ToString());
					}
					if ((this.GridEX.IsDesignMode() && !this.GetTableControl().RowsUseClientScript()) || (!this.GetTableControl().AllowDelete && !this.GetTableControl().AllowEdit))
					{
						columnCell.AddDesignStyleAttributes(z);
					}
					else
					{
						z.AddAttribute(HtmlTextWriterAttribute.Class, columnCell.ClassName);
					}
					z.RenderBeginTag(HtmlTextWriterTag.Td);
					// The span's inline-versus-class test has no RowsUseClientScript check, so
					// design mode always writes inline child styles here.
					if (this.GridEX.IsDesignMode() || (!this.GetTableControl().AllowDelete && !this.GetTableControl().AllowEdit))
					{
						columnCell.AddDesignChildStyleAttributes(z);
					}
					else
					{
						z.AddAttribute(HtmlTextWriterAttribute.Class, columnCell.ChildClassName);
					}
					z.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
					z.RenderBeginTag(HtmlTextWriterTag.Span);
					// A PreviewRowTemplate, when set, is rendered in place of PreviewRowText.
					if (this.Row.PreviewRowTemplate != null)
					{
						this.Row.PreviewRowTemplate.RenderControl(z);
					}
					else
					{
						z.Write(this.Row.PreviewRowText);
					}
					z.RenderEndTag();
					z.RenderEndTag();
					// Closes the tr, table and td opened for the column-set preview wrapper.
					if (this.GetTableControl().HasColumnSetLayout())
					{
						z.RenderEndTag();
						z.RenderEndTag();
						z.RenderEndTag();
					}
					z.RenderEndTag();
				}
				// Closes the six tags of the hierarchy wrapper, ending with the outer tr, so the
				// method returns with every tag closed.
				if (this.row.ParentRow != null || this.GridEX.Hierarchical)
				{
					z.RenderEndTag();
					z.RenderEndTag();
					z.RenderEndTag();
					z.RenderEndTag();
					z.RenderEndTag();
					z.RenderEndTag();
					return;
				}
			}
			else
			{
				// Non-preview branch: the same structure without a preview line. The single outer
				// tr is closed last, after any wrapper tags.
				bool flag2 = this.Row.Selected;
				this.AddAttributesToRender(z);
				z.RenderBeginTag(HtmlTextWriterTag.Tr);
				if (this.row.ParentRow != null || this.GridEX.Hierarchical)
				{
					z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
					z.RenderBeginTag(HtmlTextWriterTag.Td);
					z.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
					z.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
					z.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
					if (this.GridEX.AllowRegisterOnClick())
					{
						z.AddStyleAttribute("table-layout", "fixed");
						// In this branch IE8 is treated like non-IE browsers for the row width and
						// for the indent colgroup.
						if ((!this.GridEX.IsIE || this.GridEX.IsIE8) && (!this.GridEX.Hierarchical || this.Row.Table.HierarchicalMode == HierarchicalMode.UseChildTables))
						{
							z.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(this.GetRowWidth()).ToString());
						}
					}
					z.RenderBeginTag(HtmlTextWriterTag.Table);
					if (!this.GridEX.IsIE || this.GridEX.IsIE8)
					{
						z.RenderBeginTag(HtmlTextWriterTag.Colgroup);
						this.WriteIndentColumns(z);
						z.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(this.GetTableControl().GetColumnsWidth()).ToString());
						z.RenderBeginTag(HtmlTextWriterTag.Col);
						z.RenderEndTag();
						z.RenderEndTag();
					}
					if (formatStyle != null)
					{
						FontUnit size = formatStyle.Font.Size;
						if (!size.IsEmpty)
						{
							z.AddStyleAttribute(HtmlTextWriterStyle.FontSize, formatStyle.Font.Size.ToString());
						}
					}
					z.RenderBeginTag(HtmlTextWriterTag.Tr);
					this.GetTableControl().RowBeingRendered = this.row;
					this.WriteIndentCells(z);
					this.GetTableControl().RowBeingRendered = null;
					z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
					z.RenderBeginTag(HtmlTextWriterTag.Td);
					if (!this.GridEX.AllowRegisterOnClick())
					{
						z.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
					}
					else
					{
						z.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
					}
					z.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
					if (!this.GetTableControl().HasColumnSetLayout())
					{
						z.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("GridEXRowData{0}", this.Row.Table.GetClientKey()));
						z.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
						if (this.GridEX.AllowRegisterOnClick())
						{
							z.AddStyleAttribute("table-layout", "fixed");
							if (!this.GridEX.IsIE || this.GridEX.IsIE8)
							{
								z.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(this.GetTableControl().GetColumnsWidth()).ToString());
							}
						}
					}
					if (this.Row.Table.CellLayoutMode == CellLayoutMode.UseColumns)
					{
						z.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
					}
					z.RenderBeginTag(HtmlTextWriterTag.Table);
					if (!this.GetTableControl().HasColumnSetLayout() && this.GridEX.AllowRegisterOnClick())
					{
						z.RenderBeginTag(HtmlTextWriterTag.Colgroup);
						if (this.GetTableControl().GetRowHeaders() == InheritableBoolean.True)
						{
							int num4 = -1;
							if (this.Row.Table.PreviewRow)
							{
								num4 = this.GetTableControl().GetRowHeaderWidth(RowHeaderType.RowWithPreview, null);
							}
							else
							{
								num4 = this.GetTableControl().GetRowHeaderWidth(RowHeaderType.Row, null);
							}
							if (num4 != -1)
							{
								z.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(num4).ToString());
							}
							z.RenderBeginTag(HtmlTextWriterTag.Col);
							z.RenderEndTag();
						}
						this.WriteColumns(z);
						z.RenderEndTag();
					}
					if (!this.GetTableControl().HasColumnSetLayout())
					{
						if (flag2)
						{
							z.AddAttribute(HtmlTextWriterAttribute.Class, this.GetSelectedStyleClass().ClassName);
						}
						else if ((this.GridEX.IsDesignMode() && !this.GetTableControl().RowsUseClientScript()) || (!this.GetTableControl().AllowDelete && !this.GetTableControl().AllowEdit))
						{
							this.row.StyleClass.AddDesignStyleAttributes(z);
						}
						else
						{
							z.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);
						}
						if (this.Row.IsAlternate)
						{
							z.AddAttribute(HtmlTextWriterAttribute.Alt, "0");
						}
						if (this.GetTableControl().ExpandRowByRow)
						{
							this.AddExpandOnDoubleClickAttributes(z);
						}
						this.AddRowTableAttributes(z);
					}
					else
					{
						z.AddStyleAttribute(HtmlTextWriterStyle.Height, "2px");
					}
					// Rows of a table without preview rows always get type 3.
					z.AddAttribute(HtmlTextWriterAttribute.Type, 3.ToString());
					z.RenderBeginTag(HtmlTextWriterTag.Tr);
				}
				if (this.GetTableControl().HasColumnSetLayout())
				{
					z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
					z.RenderBeginTag(HtmlTextWriterTag.Td);
					z.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
					z.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
					this.GetTableControl().GetRowHeaders();
					z.RenderBeginTag(HtmlTextWriterTag.Table);
					z.AddAttribute(HtmlTextWriterAttribute.Height, "2px");
					if (flag2)
					{
						z.AddAttribute(HtmlTextWriterAttribute.Class, this.GetSelectedStyleClass().ClassName);
					}
					else if ((this.GridEX.IsDesignMode() && !this.GetTableControl().RowsUseClientScript()) || (!this.GetTableControl().AllowDelete && !this.GetTableControl().AllowEdit))
					{
						this.row.StyleClass.AddDesignStyleAttributes(z);
					}
					else
					{
						z.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);
					}
					if (this.Row.IsAlternate)
					{
						z.AddAttribute(HtmlTextWriterAttribute.Alt, "0");
					}
					if (this.GetTableControl().ExpandRowByRow)
					{
						this.AddExpandOnDoubleClickAttributes(z);
					}
					this.AddRowTableAttributes(z);
					z.RenderBeginTag(HtmlTextWriterTag.Tr);
				}
				// The row header here is always of type Row.
				if (this.GetTableControl().GetRowHeaders() == InheritableBoolean.True)
				{
					this.GetTableControl().drawHeaderElement(z, RowHeaderType.Row, this.row);
				}
				if (this.Row.Table.PreviewRow && this.Row.Table.ExpandablePreviewRows && this.Row.Table.PreviewRow)
				{
					this.GetTableControl().c(z, false);
				}
				// The column-set cells follow the same rules as in the preview branch: only
				// visible sets, optional width, optional shared height.
				if (this.GetTableControl().HasColumnSetLayout())
				{
					GridEXColumnSetCollection columnSets2 = this.Row.Table.ColumnSets;
					IEnumerator enumerator2 = columnSets2.PRIVGETITEMS().GetEnumerator();
					try
					{
						while (enumerator2.MoveNext())
						{
							GridEXColumnSet current2 = (GridEXColumnSet)enumerator2.Current;
							if (current2.Visible)
							{
								z.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
								z.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
								Unit width2 = current2.Width;
								if (!width2.IsEmpty && this.GridEX.AllowRegisterOnClick())
								{
									z.AddStyleAttribute(HtmlTextWriterStyle.Width, current2.Width.ToString());
								}
								width2 = this.Row.Table.ColumnSetRowHeight;
								if (!width2.IsEmpty)
								{
									z.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Row.Table.ColumnSetRowHeight.ToString());
								}
								z.RenderBeginTag(HtmlTextWriterTag.Td);
								this.WriteColumnSetCells(current2, z, formatStyle);
								z.RenderEndTag();
							}
						}
					}
					finally
					{
						IDisposable disposable2 = enumerator2 as IDisposable;
						if (disposable2 != null)
						{
							disposable2.Dispose();
						}
					}
					// The record command cell is added under the same conditions as in the preview
					// branch.
					if (!this.GridEX.AllowRegisterOnClick())
					{
						if (this.GetTableControl().AllowEdit || this.GetTableControl().AllowDelete)
						{
							this.WriteRecordCommandCell(z, formatStyle);
						}
					}
					// Closes the column-set tr, table and td.
					z.RenderEndTag();
					z.RenderEndTag();
					z.RenderEndTag();
				}
				else
				{
					this.WriteCells(z, formatStyle);
				}
				// Closes the six wrapper tags; the outer tr is then closed on its own.
				if (this.row.ParentRow != null || this.GridEX.Hierarchical)
				{
					z.RenderEndTag();
					z.RenderEndTag();
					z.RenderEndTag();
					z.RenderEndTag();
					z.RenderEndTag();
					z.RenderEndTag();
				}
				z.RenderEndTag();
			}
		}
	}
}
