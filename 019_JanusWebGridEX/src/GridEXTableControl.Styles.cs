/*
 * Builds the CSS style classes for one grid table control and renders its column header row as
 * nested HTML tables. PrepareStyles runs first. It resolves each visible or column-set header
 * style into a shared layout, keeps row, group, total, filter and preview styles under keys
 * derived from the table's client key, and registers style classes on the table. Some of the
 * lookups, for example the row-header and preview styles, read back styles kept earlier in the
 * same method, so the order of its steps matters. AppendStyleSheetDefinitions later writes the
 * stored layouts and registered classes to a style sheet. The header writer emits the markup whose
 * columns and widths match those styles.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing;
using System.Text;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.Internal;
using Janus.Data;
using Janus.Web.GridEX.StyleLayout;

namespace Janus.Web.GridEX
{
	/// <exclude/>
	internal partial class GridEXTableControl : WebControl, INamingContainer
	{
		#region Methods

#region styles processing and rendering

		/// <summary>
		/// Fills columnHeaderLayouts and registers style classes on the table. It must run before
		/// AppendStyleSheetDefinitions, which reads those layouts and classes.
		/// </summary>
		private void PrepareStyles()
		{

			// Recreated on every call, so header layouts never carry over from an earlier
			// preparation.
			columnHeaderLayouts = new Hashtable();

			if (this.ChildTable.GetColumnHeaders() == InheritableBoolean.True)
			{		
				GridEXFormatStyle headerStyle;


				foreach (GridEXColumn column in this.ChildTable.Columns)
				{
					// Taken together, the condition admits any visible column plus any hidden
					// column that belongs to a column set.
					if (column.Visible || 
						column.ColumnSet != null && !column.Visible)
					{
						// With a visual style, or in design mode with scheme items, the header
						// style starts blank. Otherwise it starts from the table's resolved header
						// style. In both cases the column set style and then the column's own
						// header style are merged on top, so the column wins.
						if (GetTable().GridEX.HasVisualStyleVersion || this.Grid.IsDesignMode() && GetTable().GridEX.HasSchemeItems)
						{
							headerStyle = new GridEXFormatStyle();
						}
						else
						{
							headerStyle = GetTable().ResolveHeaderFormatStyle();
						}						

						if (column.ColumnSet != null)
						{
							// Height is cleared before the column set style is merged, so a header
							// inside a column set gets no height from the base style.
							headerStyle.Height = Unit.Empty;
							headerStyle.MergeWith(column.ColumnSet.HeaderStyle);

						}
						headerStyle.MergeWith(column.HeaderStyle);

						

						StyleOwner lastStyleOwner = null;
						int lastStyleOwnerCssClassIndex = 0;
						// The layouts registered so far are searched in order for one whose format
						// style equals this header style. On a match the column reuses that style
						// owner. For example, a match at the third entry reuses its owner and
						// records index 3.
						IStyleLayout[] stylesStack = StyleLayoutRegistry.GetLayouts(columnHeaderLayouts, typeof(ColumnHeaderStyleLayout));


						if (stylesStack != null)
						{
							for (int i = 0; i < stylesStack.Length; i++)
							{
								IStyleLayout styleUser = stylesStack[i];

								if  (styleUser.StyleOwner.FormatStyle.IsEqualTo(headerStyle))
								{
									lastStyleOwner = styleUser.StyleOwner;
									lastStyleOwnerCssClassIndex = i + 1;
									break;
								}
							}
						}


						ColumnHeaderStyleLayout inversionState;
						if (lastStyleOwner != null)
						{
							// A reused owner means columns with equal header styles share one
							// owner and its CSS names.
							inversionState = new ColumnHeaderStyleLayout(column, (ColumnHeaderStyleOwner) lastStyleOwner);
						}
						else
						{
							// The same test as the one that chose a blank base style above. It
							// decides whether a scheme class is put before the column's own class.
							bool includeSchemeCss = GetTable().GridEX.HasVisualStyleVersion || this.Grid.IsDesignMode() && GetTable().GridEX.HasSchemeItems;

							ColumnHeaderStyleOwner styleOwner = new ColumnHeaderStyleOwner(headerStyle);

							// In this branch a generated class name is built from the column's
							// client name and the index, and stored as the core name. With scheme
							// CSS, the full name becomes the scheme class, then a separator, then
							// the core name, and the core name is appended only when the header
							// style is not empty.
							if (!headerStyle.Z())
							{
								string s = string.Format(global::a.asl("ᓤᒙᓦᓤᒚᓦᒪ"), column.GetClientName(), lastStyleOwnerCssClassIndex);

								s = GridEXHelper.ToClientName(s);
								string coreCssName = s;

								styleOwner.CoreCssName = s;


								if (includeSchemeCss)
								{
									if (!GetTable().GridEX.HasSchemeItems)
									{
										s = GetTable().GridEX.ResourceManager().a(GridEXSchemeElement.ColumnHeader);

										if (!headerStyle.IsEmpty)
											s = s + global::a.asl("ᒉ") + coreCssName;
									}
									else
									{
										s = this.Grid.SchemeItems[GridEXSchemeItem.ColumnHeader];
										if (!headerStyle.IsEmpty)
											s = s + global::a.asl("ᒉ") + coreCssName;
									}
								}

								styleOwner.CssName = s;
							}
							else
							{
								// In this branch no generated class is made. With scheme CSS, the
								// name is the scheme class followed by the header style's own
								// CssClass when one is set. Without scheme CSS, CssName is left
								// unset.
								string s = string.Empty;

								if (includeSchemeCss)
								{
									if (!GetTable().GridEX.HasSchemeItems)
									{
										s = GetTable().GridEX.ResourceManager().a(GridEXSchemeElement.ColumnHeader);
									}
									else
									{
										s = this.Grid.SchemeItems[GridEXSchemeItem.ColumnHeader];
									}
									if (!string.IsNullOrEmpty(headerStyle.CssClass)) 
									{
										// Scheme Css, Column Css
										s = s + global::a.asl("ᒉ") + headerStyle.CssClass;
									}
									styleOwner.CssName = s;
								}

							}

							inversionState = new ColumnHeaderStyleLayout(column, styleOwner);
						}	
	
						// The column keeps its layout for rendering. The layout is also added to
						// the registry, so later columns in the loop can match it.
						column.HeaderStyleLayout = inversionState;
						StyleLayoutRegistry.AddLayout(columnHeaderLayouts, typeof(ColumnHeaderStyleLayout), inversionState);
					}
				}
			}

#region headers

			// The table-level header style is kept under the table's client key plus a fixed
			// suffix. The row-header and hierarchy steps below read it back under that same key.
			GridEXFormatStyle columnHeadersStyle = GetTable().ResolveHeaderFormatStyle();
			columnHeadersStyle.Key = GetTable().GetClientKey() + global::a.asl("ᓌᓘᓕᓑᓎᓊᓍᓎᓛᓜ");
			GetTable().GetRenderStyles().KeepStyle(columnHeadersStyle);

			if (GetTable().ResolveRowHeaders() == InheritableBoolean.True)
			{

				// When column headers, or column set headers in column-set layout, are shown, the
				// row header is styled from the header style kept above. Otherwise it uses a new
				// style built from the table's HeaderFormatStyle.
				if (this.ChildTable.GetColumnHeaders() == InheritableBoolean.True ||
					this.ChildTable.GetColumnSetHeaders() == InheritableBoolean.True && this.ChildTable.CellLayoutMode == CellLayoutMode.UseColumnSets)
				{
					string kr = GetTable().GetClientKey() + global::a.asl("ᓌᓘᓕᓑᓎᓊᓍᓎᓛᓜ");
					RowHeaderStyle kx = new RowHeaderStyle(GetTable().GetRenderStyles()[kr], this);
					GetTable().RegisterStyleClass(kx);
				}
				else
				{
					RowHeaderStyle kx = new RowHeaderStyle(new GridEXFormatStyle(GetTable().HeaderFormatStyle), this);
					GetTable().RegisterStyleClass(kx);
				}
			}

#endregion

#region SelectedItem

			// The focus-row class is registered once per grid in multiple selection. The flag set
			// at the end is kept on the grid, so later calls skip this step, including calls from
			// other table controls of the same grid.
			if (this.Grid.SelectionMode == SelectionMode.MultipleSelection && 
				!this.Grid.aft)
			{
				GridEXFormatStyle formatStyle = this.Grid.FocusCellFormatStyle;
				InternalStyleBase kx = new InternalStyleBase(StyleType.FocusRow, formatStyle);
				// The class name is formatted from the grid's ClientID and passed through
				// ToClientName. The grid stores the name for later use.
				kx.ClassName = GridEXHelper.ToClientName(string.Format(global::a.asl("ᓤᒙᓦᒯᓃᒻ"), this.Grid.ClientID));
				GetTable().RegisterStyleClass(kx);
				this.Grid.focusRowClassName = kx.ClassName;
				this.Grid.aft = true;
			}
#endregion

#region Filter styles
			// Filter styles are built only for the root table, the one with no parent, and only
			// when filtering is on.
			if (this.Grid.FilterMode != FilterMode.None && this.ChildTable.ParentTable == null)
			{
				// The filter row's style: the grid's filter row style over its control style, kept under the key the
				// filter row reads.
				GridEXFormatStyle filterStyle = new GridEXFormatStyle(this.Grid, this.Grid.FilterRowFormatStyle);
				filterStyle.MergeControlStyle(this.Grid.ControlStyle);
				filterStyle.Key = global::a.asl("ᓏᓒᓕᓝᓎᓛ");
				GetTable().GetRenderStyles().KeepStyle(filterStyle);
				// The style is read back from the render styles under the key it was just kept
				// with, and that stored style is the one registered.
				GridEXFormatStyle formatStyle = GetTable().GetRenderStyles()[global::a.asl("ᓏᓒᓕᓝᓎᓛ")];
                
				InternalStyleBase kx = new InternalStyleBase(StyleType.FilterDefault, formatStyle);
				GetTable().RegisterStyleClass(kx);



			}

#endregion

#region NewRecord styles
			// When rows can be added, the new-row style is kept and registered. The cell schema
			// cache is then filled once, lazily, and the total-row and row-style steps below reuse
			// it.
			if (GetTable().CanAddRows())
			{
				GridEXFormatStyle style = GetTable().GetInheritedNewRowFormatStyle();
				style.Key = GetTable().GetClientKey() + global::a.asl("ᓗᓎᓠᓛᓎᓌᓘᓛᓍ");
				GetTable().GetRenderStyles().KeepStyle(style);
				GetTable().RegisterStyleClass(new InternalStyleBase(StyleType.NewRecordDefault, style));
				if (primaryCache == null) {primaryCache = new SortedList(); this.PopulateCellSchema(primaryCache);}
			}
#endregion

#region TotalRow styles
			// Total-row styles apply to a bottom-fixed total row on the root table, or to any
			// table whose total row is visible.
			if (this.Grid.TotalRowPosition == TotalRowPosition.BottomFixed && this.ChildTable.ParentTable == null || 
				GetTable().IsTotalRowVisible())
			{
				GridEXFormatStyle style = GetTable().GetTotalRowFormatStyle();
				style.Key = GetTable().GetClientKey() + global::a.asl("ᓝᓘᓝᓊᓕ");
				if (GetTable().GridEX.HasVisualStyleVersion)
				{
					style.BorderStyle = BorderStyle.None;
					style.Height = Unit.Percentage(100);
				}
				GetTable().GetRenderStyles().KeepStyle(style);
				GetTable().RegisterStyleClass(new InternalStyleBase(StyleType.TotalRowDefault, style));
				if (primaryCache == null) {primaryCache = new SortedList(); this.PopulateCellSchema(primaryCache);}
			}
#endregion

#region Rows styles

			// Full row styling runs when the page holds rows for this table, or for a hierarchical
			// child table whose children load with the page.
			if ((GetTable().HasRowsInPage()
				|| GetTable().IsHierarchicalChildTable() && this.Grid.ChildLoadingMode == ChildLoadingMode.OnPageLoad
				&& this.ChildTable.ParentTable != null))
			{
				GridEXFormatStyle style;
				InternalStyleBase js;
				
#region RowDefault style

				style = GetTable().GetRowFormatStyle();
				// The row style is kept under the client key plus a suffix. The preview-row step
				// reads it back under the same key.
				style.Key = GetTable().GetClientKey() + global::a.asl("ᓛᓘᓠ");
				if (GetTable().GridEX.HasVisualStyleVersion)
				{
					style.BorderStyle = BorderStyle.None;
					style.Height = Unit.Percentage(100);
				}

				if (primaryCache == null) {primaryCache = new SortedList(); this.PopulateCellSchema(primaryCache);}

				GetTable().GetRenderStyles().KeepStyle(style);

				// An empty row style is still kept but not registered as a class.
				if (!style.IsEmpty)
				{
					js = new InternalStyleBase(StyleType.RowDefault, style);
					GetTable().RegisterStyleClass(js);
				}
#endregion
				
#region RowHot style


				style = GetTable().GetRowHotFormatStyle();
				// The hot-row style gets a key only when it has content or scheme items exist. A
				// class is registered only if the style has content, or the scheme defines a
				// hot-row item.
				if (!style.IsEmpty || GetTable().GridEX.HasSchemeItems)
				{
					style.Key = GetTable().GetClientKey() + global::a.asl("ᓛᓘᓠᓑᓘᓝ");
					if (GetTable().GridEX.HasVisualStyleVersion)
					{
						style.BorderStyle = BorderStyle.None;
						style.Height = Unit.Percentage(100);
					}
				}
				GetTable().GetRenderStyles().KeepStyle(style);

				if (!style.IsEmpty || GetTable().GridEX.HasSchemeItems && !string.IsNullOrEmpty(this.Grid.SchemeItems[GridEXSchemeItem.RowHot]))
				{					
					js = new InternalStyleBase(StyleType.RowHot, style);
					GetTable().RegisterStyleClass(js);
				}
#endregion

#region RowPressed style

				// Follows the same rules as the hot-row style, using the scheme's pressed-row
				// item.
				style = GetTable().ResolveRowPressedFormatStyle();
				if (!style.IsEmpty || GetTable().GridEX.HasSchemeItems)
				{
					style.Key = GetTable().GetClientKey() + global::a.asl("ᓛᓘᓠᓙᓛᓎᓜᓜᓎᓍ");
					if (GetTable().GridEX.HasVisualStyleVersion)
					{
						style.BorderStyle = BorderStyle.None;
						style.Height = Unit.Percentage(100);
					}
				}
				GetTable().GetRenderStyles().KeepStyle(style);

				if (!style.IsEmpty  || GetTable().GridEX.HasSchemeItems && !string.IsNullOrEmpty(this.Grid.SchemeItems[GridEXSchemeItem.RowPressed]))
				{					
					js = new InternalStyleBase(StyleType.RowPressed, style);
					GetTable().RegisterStyleClass(js);
				}

#endregion

#region FocusCell style
				// The focus-cell class is needed only when rows are editable or filtering is on.
				// It is decided once per grid, through the grid's focusClassesRegistered flag.
				if (GetTable().CanEditRows() || this.Grid.FilterMode != FilterMode.None)
				{
					if (!this.Grid.focusClassesRegistered)
					{
						if (!GetTable().GridEX.HasVisualStyleVersion)
						{
							GridEXFormatStyle formatStyle = this.Grid.FocusCellFormatStyle;
							// There are three outcomes without a visual style. A registered
							// generated class when the first test passes and the style has
							// content. The style's own CssClass when the Z() test returns true. An
							// empty name otherwise.
							if (!formatStyle.Z() && !formatStyle.IsEmpty)
							{
								InternalStyleBase kx = new InternalStyleBase(StyleType.FocusCell, formatStyle);
								kx.ClassName = GridEXHelper.ToClientName(string.Format(global::a.asl("ᓤᒙᓦᒯᓃᒬ"), this.Grid.ClientID));
								GetTable().RegisterStyleClass(kx);
								this.Grid.focusCellClassName = kx.ClassName;
							}
							else if (formatStyle.Z())
							{
								this.Grid.focusCellClassName = formatStyle.CssClass;
							}
							else
							{
								this.Grid.focusCellClassName = string.Empty;
							}
						}
						else
						{
							// With a visual style, a fixed class name is used and no class is
							// registered.
							this.Grid.focusCellClassName = global::a.asl("ᓏᓘᓌᓞᓜᒬᓎᓕᓕ");
						}
						
						this.Grid.focusClassesRegistered = true;
					}
				}
#endregion

#region SelectedItem style

				// The selected-row style is the row style with the grid's selected style merged
				// over it.
				style = GetTable().GetRowFormatStyle();
				style.MergeWithEx(this.Grid.SelectedFormatStyle, false);
				Unit bw = this.Grid.SelectedFormatStyle.BorderWidth;
				// A non-empty selected border width is set explicitly after the merge, so it
				// replaces the row's border width in every case.
				if (!bw.IsEmpty)
				{
					style.BorderWidth = this.Grid.SelectedFormatStyle.BorderWidth;
				}
				style.Key = global::a.asl("ᓜᓎᓕᓎᓌᓝᓎᓍ");
				GetTable().GetRenderStyles().KeepStyle(style);
				

				if (GetTable().GridEX.HasVisualStyleVersion)
				{
					style.Height = Unit.Percentage(100);
				}

				InternalStyleBase jt = new InternalStyleBase(StyleType.SelectedRowDefault, style);
				GetTable().RegisterStyleClass(jt);	
	
#endregion

#region AlternateRow styles
				if (this.Grid.AlternatingColors)
				{
					style = GetTable().GetAlternatingRowFormatStyle();
					style.Key = GetTable().GetClientKey() + global::a.asl("ᓊᓕᓝ");
					if (GetTable().GridEX.HasVisualStyleVersion)
					{
						style.BorderStyle = BorderStyle.None;
						style.Height = Unit.Percentage(100);
					}
					GetTable().GetRenderStyles().KeepStyle(style);

					if (!style.IsEmpty)
					{
						GetTable().RegisterStyleClass(new InternalStyleBase(StyleType.AlternateRowDefault, style));
					}

					// A new style is started from the alternating style and the selected style is
					// merged over it. It is registered whether or not it is empty.
					style = new GridEXFormatStyle(style);
					style.MergeWithEx(this.Grid.SelectedFormatStyle, false);
					if (GetTable().GridEX.HasVisualStyleVersion)
					{
						style.BorderStyle = BorderStyle.None;
						style.Height = Unit.Percentage(100);
					}
					GetTable().RegisterStyleClass(new InternalStyleBase(StyleType.SelectedAlternateRowDefault, style));

				}
#endregion


#region PreviewRow styles

				if (this.ChildTable.PreviewRow)
				{
						style = GetTable().GetPreviewRowFormatStyle();
						style.Key = GetTable().GetClientKey() + global::a.asl("ᓙᓛᓎᓟᓒᓎᓠ");
						GetTable().GetRenderStyles().KeepStyle(style);

					// The preview style is the row style kept earlier under the row key, with the
					// preview style kept just above merged over it.
					style = new GridEXFormatStyle(GetTable().GetRenderStyles()[GetTable().GetClientKey() + global::a.asl("ᓛᓘᓠ")]);
					style.MergeWith(GetTable().GetRenderStyles()[GetTable().GetClientKey() + global::a.asl("ᓙᓛᓎᓟᓒᓎᓠ")]);

					if (!style.IsEmpty)
					{
						InternalStyleBase laa = new InternalStyleBase(StyleType.PreviewRowDefault, style);
						GetTable().RegisterStyleClass(laa);
					}

					// The preview-row style class is registered even when the merged style is
					// empty. The typed preview class is added only when the style has content.
					GetTable().RegisterStyleClass(new PreviewRowStyle(style));

					if (this.Grid.AlternatingColors)
					{
						// The alternating preview style combines the alternating style, kept under
						// its key in the alternating-row step, with the preview style.
						style = new GridEXFormatStyle(GetTable().GetRenderStyles()[GetTable().GetClientKey() + global::a.asl("ᓊᓕᓝ")]);
						style.MergeWith(GetTable().GetRenderStyles()[GetTable().GetClientKey() + global::a.asl("ᓙᓛᓎᓟᓒᓎᓠ")]);

						InternalStyleBase nz = new InternalStyleBase(StyleType.AlternatePreviewRowDefault, style);
						GetTable().RegisterStyleClass(nz);
					}
				}

				if (this.ChildTable.PreviewRow)
				{
					// The preview height is saved before the selected style is merged and
					// reapplied afterwards when set, so the selected preview row keeps the preview
					// height.
					Unit previewRowMinHeight = GetTable().GetRenderStyles()[GetTable().GetClientKey() + global::a.asl("ᓙᓛᓎᓟᓒᓎᓠ")].Height;
					style = new GridEXFormatStyle(GetTable().GetRenderStyles()[GetTable().GetClientKey() + global::a.asl("ᓙᓛᓎᓟᓒᓎᓠ")]);
					style.MergeWithEx(this.Grid.SelectedFormatStyle, false);
					if (!previewRowMinHeight.IsEmpty)
					{
						style.Height = previewRowMinHeight;
					}
					GetTable().RegisterStyleClass(new InternalStyleBase(StyleType.SelectedPreviewRowDefault, style));
	

				}

#endregion


#region Group styles
				// Group styles are built only when the table has at least one group.
				if (this.ChildTable.Groups != null && this.ChildTable.Groups.Count > 0)
				{
					style = GetTable().ResolveGroupRowFormatStyle();
					style.Key = GetTable().GetClientKey() + global::a.asl("ᓐᓛᓘᓞᓙᓛᓘᓠ");
					GetTable().GetRenderStyles().KeepStyle(style);
					GetTable().RegisterStyleClass(new InternalStyleBase(StyleType.GroupRowDefault, style));

					// The group row header class combines the grid's group indent, the group row
					// style and the resolved indent-junction and indent styles.
					GetTable().RegisterStyleClass(new GroupRowHeaderStyle(this.Grid.GroupIndent, style, GetTable().ResolveGroupRowIndentJunctionFormatStyle(), GetTable().ResolveGroupIndentFormatStyle()));
					style = new GridEXFormatStyle(GetTable().ResolveGroupRowFormatStyle());
					style.MergeWithEx(this.Grid.SelectedFormatStyle, false);
					if (!this.Grid.SelectedFormatStyle.BorderWidth.IsEmpty)
					{
						style.BorderWidth = this.Grid.SelectedFormatStyle.BorderWidth;
					}
					if (GetTable().GridEX.HasVisualStyleVersion)
					{
						// With a visual style, the selected group row takes the resolved group row
						// height instead of a percentage.
						style.Height = GetTable().ResolveGroupRowFormatStyle().Height;
					}
					GetTable().RegisterStyleClass(new InternalStyleBase(StyleType.SelectedGroupRowDefault, style));

					if (GetTable().GetInheritedGroupTotals() != GroupTotals.Never)
					{ 
						style = GetTable().ResolveGroupTotalRowFormatStyle();
						style.Key = GetTable().GetClientKey() + global::a.asl("ᓐᓛᓘᓞᓙᓝᓘᓝᓊᓕᓛᓘᓠ");
						if (GetTable().GridEX.HasVisualStyleVersion)
						{
							style.BorderStyle = BorderStyle.None;
							style.Height = Unit.Percentage(100);
						}
						GetTable().GetRenderStyles().KeepStyle(style);
						GetTable().RegisterStyleClass(new InternalStyleBase(StyleType.GroupFooterRowDefault, style));

						// A fresh secondary cache is built whenever group totals are shown. Unlike
						// the primary cache, it is rebuilt on every call.
						secondaryCache = new SortedList();
						this.PopulateCellSchema(secondaryCache);
					}
				}
#endregion

#region InnerTotalRow style

				// Inner total-row styles are built for child tables with a visible total row.
				if (GetTable().IsTotalRowVisible() && this.ChildTable.ParentTable != null)
				{
					style = GetTable().GetTotalRowFormatStyle();
					style.Key = GetTable().GetClientKey() + global::a.asl("ᓝᓘᓝᓊᓕ");
					if (GetTable().GridEX.HasVisualStyleVersion)
					{
						style.BorderStyle = BorderStyle.None;
						style.Height = Unit.Percentage(100);
					}
					GetTable().GetRenderStyles().KeepStyle(style);
					GetTable().RegisterStyleClass(new InternalStyleBase(StyleType.TotalRowDefault, style));
				}
#endregion

#region Misc styles

				// The hierarchy row-header class takes its back color from the header style kept
				// earlier when column headers show. Otherwise it uses the table's resolved header
				// style.
				if (this.Grid.Hierarchical || this.ChildTable.Groups.Count > 0)
				{
					if (GetTable().GetColumnHeaders() == InheritableBoolean.True)
					{
						string kr = GetTable().GetClientKey() + global::a.asl("ᓌᓘᓕᓑᓎᓊᓍᓎᓛᓜ");
						GridEXFormatStyle ih = GetTable().GetRenderStyles()[kr];
						GetTable().RegisterStyleClass(new HierarchicalRowHeaderStyle(ih.BackColor, this.Grid.Hierarchical, this.Grid.Indent));

					}
					else
					{
						GetTable().RegisterStyleClass(new HierarchicalRowHeaderStyle(GetTable().ResolveHeaderFormatStyle().BackColor, this.Grid.Hierarchical, this.Grid.Indent));

					}
				}
#endregion

				// Self-referencing hierarchies also get the expand-column class.
				if (this.Grid.Hierarchical && 
					(this.ChildTable.HierarchicalMode == HierarchicalMode.SelfReferencing ||
					this.ChildTable.HierarchicalMode == HierarchicalMode.SelfReferencingChildList))
				{
					GetTable().RegisterStyleClass(new ColumnExpandHierarchyStyle());
				}

			}
				else if (!GetTable().HasRowsInPage() && GetTable().HasChildRowsInPage() && 
					!this.Grid.RepeatBrokenHierarchy &&
					this.Grid.Hierarchical &&
					this.ChildTable.ChildTables.Count > 0)
			{
				// This path handles a table with no rows in the page but with child rows. Here
				// hierarchy is not repeated for broken parents, and only row-header and
				// group-header styles are registered.
				GridEXFormatStyle style;

#region Misc styles

				if (this.Grid.Hierarchical || this.ChildTable.Groups.Count > 0)
				{
					if (GetTable().GetColumnHeaders() == InheritableBoolean.True)
					{
						string kr = GetTable().GetClientKey() + global::a.asl("ᓌᓘᓕᓑᓎᓊᓍᓎᓛᓜ");
						GridEXFormatStyle ih = GetTable().GetRenderStyles()[kr];
						GetTable().RegisterStyleClass(new HierarchicalRowHeaderStyle(ih.BackColor, this.Grid.Hierarchical, this.Grid.Indent));

					}
					else
					{
						GetTable().RegisterStyleClass(new HierarchicalRowHeaderStyle(GetTable().ResolveHeaderFormatStyle().BackColor, this.Grid.Hierarchical, this.Grid.Indent));

					}

					if (this.ChildTable.Groups.Count > 0)
					{
						style = GetTable().ResolveGroupRowFormatStyle();
						style.Key = GetTable().GetClientKey() + global::a.asl("ᓐᓛᓘᓞᓙᓛᓘᓠ");
						GetTable().GetRenderStyles().KeepStyle(style);

						// This overload receives an extra true argument that the full-rows path
						// does not pass.
						GetTable().RegisterStyleClass(new GroupRowHeaderStyle(this.Grid.GroupIndent, style, GetTable().ResolveGroupRowIndentJunctionFormatStyle(), GetTable().ResolveGroupIndentFormatStyle(), true));

					}
				}
#endregion

			}


#endregion

		}

		/// <summary>
		/// Writes each header layout's style definition in the order the layouts were registered,
		/// then the table's registered style classes.
		/// </summary>
		private void AppendStyleSheetDefinitions(StringBuilder sb)
		{
			IStyleLayout[] stylesStack = StyleLayoutRegistry.GetLayouts(columnHeaderLayouts, typeof(ColumnHeaderStyleLayout));
			if (stylesStack != null)
			{
				for (int i = 0; i < stylesStack.Length; i++)
				{
					IStyleLayout styleUser = stylesStack[i];
					styleUser.AppendStyleDefinition(sb);
				}
			}

			GetTable().StyleClasses.RegisterStyleSheetDefinition(sb);

			if (!GetTable().UsesSchemeItemsStyle())
			{
			}

		}

		/// <summary>
		/// Renders a column header block. When usedForGroup is false, the block is wrapped in an
		/// outer row, cell and table so that it lines up with parent indent cells and a tree-line
		/// cell. When it is true, only the div, the inner table and its row are written. Every
		/// begin tag is closed at the end in reverse order.
		/// </summary>
		private void a(HtmlTextWriter writer, GridEXFormatStyle formatStyle, bool usedForGroup, GridEXRow row)
		{

			if (!usedForGroup)
			{
				if (this.Grid.IsIE)
				{
					// This height style is added only for IE.
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, global::a.asl("ᒚᒙᒙᒎ"));
				}
				if (this.ChildTable.ParentTable != null)
				{
					// One attribute carries the parent table's client key, one the table's own
					// key, and one, when the row has a parent, the parent row's client object
					// name.
					writer.AddAttribute(global::a.asl("ᓙᓝ"), this.ChildTable.ParentTable.GetClientKey());
				}
				writer.AddAttribute(global::a.asl("ᓝ"), GetTable().GetClientKey());
				if (row != null && row.ParentRow != null)
				{
					writer.AddAttribute(global::a.asl("ᓙᓛ"), row.ParentRow.ClientObjectName);
				}
				writer.AddAttribute(HtmlTextWriterAttribute.Type, 1.ToString());
				if (this.Grid.ChildLoadingMode == ChildLoadingMode.OnPageLoad)
				{
					// When child rows load with the page, one extra style is written on the outer
					// row in three cases. The row belongs to another table and is not visible. The
					// row belongs to the parent row's table and is visible. The parent is a
					// collapsed group header sharing the row's parent.
					if (this.ParentRow.Table != row.Table && !row.IsVisible ||
						this.ParentRow.Table == row.Table && row.IsVisible ||
						this.ParentRow.Table == row.Table && this.ParentRow == row.ParentRow && this.ParentRow.RowType == RowType.GroupHeader &&!this.ParentRow.Expanded)
					{
						
						writer.AddStyleAttribute(global::a.asl("ᓍᓒᓜᓙᓕᓊᓢ"), global::a.asl("ᓗᓘᓗᓎ"));
					}
				}

				writer.RenderBeginTag(HtmlTextWriterTag.Tr);


				writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, global::a.asl("ᒙ"));
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, global::a.asl("ᒙ"));
				writer.AddStyleAttribute(global::a.asl("ᓙᓘᓜᓒᓝᓒᓘᓗ"), global::a.asl("ᓛᓎᓕᓊᓝᓒᓟᓎ"));
				if (this.Grid.AllowRegisterOnClick())
				{
					writer.AddStyleAttribute(global::a.asl("ᓝᓊᓋᓕᓎᒖᓕᓊᓢᓘᓞᓝ"), global::a.asl("ᓏᓒᓡᓎᓍ"));
				}
				// Explicit pixel widths are written for browsers other than IE, and for IE8.
				if (!this.Grid.IsIE || this.Grid.IsIE8)
				{
					if (row.ParentRow != null)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(row.RowControl.GetRowWidth()).ToString());
					}
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Table);

				if (this.Grid.AllowRegisterOnClick())
				{
					if (!this.Grid.IsIE || this.Grid.IsIE8)
					{
						if (row.ParentRow != null)
						{
							// Writes a colgroup with the indent columns, an optional row-header
							// column and a single column spanning all data columns.
							writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
							row.RowControl.WriteIndentColumns(writer);
							if (!GetTable().HasNoRowHeaders())
							{
								int rowHeaderWidth = GetRowHeaderWidth(RowHeaderType.Row, row);
								writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(rowHeaderWidth).ToString());
								writer.RenderBeginTag(HtmlTextWriterTag.Col);
								writer.RenderEndTag();
							}
							writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(GetColumnsWidth()).ToString());
							writer.RenderBeginTag(HtmlTextWriterTag.Col);
							writer.RenderEndTag();

							writer.RenderEndTag();
						}
					}
				}

				// The row's style class font size is carried onto the inner row when it is set.
				if (row != null && ((IStyleClassOwner) row).StyleClass != null)
				{

					FontUnit rowFontSize = ((IStyleClassOwner) row).StyleClass.Style.Font.Size;
					if (!rowFontSize.IsEmpty)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, ((IStyleClassOwner) row).StyleClass.Style.Font.Size.ToString());
					}

				}
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);

				if (row.ParentRow != null)
				{
					// RowBeingRendered and indentsBesideRow are switched only for the duration of
					// the child-indent call, then restored.
					this.RowBeingRendered = row;
					row.indentsBesideRow = false;
					row.ParentRow.RowControl.WriteChildIndentCells(writer);
					this.RowBeingRendered = null;	
					row.indentsBesideRow = true;
				}

				if (HasParentRecord(row))
				{
					// besideOwnRow is turned off only while the tree-line cell is written.
					row.RowControl.besideOwnRow = false;
					row.RowControl.WriteTreeLineCell(writer);
					row.RowControl.besideOwnRow = true;
				}

				writer.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
				writer.RenderBeginTag(HtmlTextWriterTag.Td);


			}

			if (GetTable().GridEX.RightToLeft)
			{
				writer.AddAttribute(global::a.asl("ᓍᓒᓛ"), global::a.asl("ᓛᓝᓕ"));
			}

			// From here on the header block is written, and this part runs for group headers too.
			writer.AddAttribute(HtmlTextWriterAttribute.Type, 1.ToString());
#region alignment

			// Attributes added before RenderBeginTag go on the next tag written, so the block
			// attributes land on this div.
			AddColumnHeaderBlockAttributes(writer, usedForGroup, formatStyle);


			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			// These are added after the div is opened, so they apply to the inner table opened
			// below.
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, global::a.asl("ᒙ"));
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, global::a.asl("ᒙ"));

#endregion

			AddColumnHeaderTableAttributes(writer, formatStyle);

			if (this.Grid.AllowRegisterOnClick())
			{
				writer.AddStyleAttribute(global::a.asl("ᓝᓊᓋᓕᓎᒖᓕᓊᓢᓘᓞᓝ"), global::a.asl("ᓏᓒᓡᓎᓍ"));
				if (!this.Grid.IsIE || this.Grid.IsIE8)
				{
					if (!usedForGroup)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(GetColumnsWidth()).ToString());
					}
					else
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(GetGroupedRowWidth()).ToString());
					}
				}
			}
			if (GetTable().GridEX.RightToLeft)
			{
				writer.AddAttribute(global::a.asl("ᓍᓒᓛ"), global::a.asl("ᓛᓝᓕ"));
			}

			writer.RenderBeginTag(HtmlTextWriterTag.Table);

#region Colgroup

			bool isFirstColumn = true;
			// Holds the expand column width once the first column spans the expand column, and
			// stays -1 until then.
			int fixedWidthColumnsCount = -1;
			int actualColumnWidth = 0;
			if (this.Grid.AllowRegisterOnClick())
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
				if (GetTable().ResolveRowHeaders() == InheritableBoolean.True)
				{
					// A header width of -1 writes a col with no width. Any other value, such as
					// 20, is written as 20px.
					int headerWidth = GetRowHeaderWidth(RowHeaderType.ColumnHeader, row);
					if (headerWidth != -1)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(headerWidth).ToString());
					}
					writer.RenderBeginTag(HtmlTextWriterTag.Col);
					writer.RenderEndTag();
				}

				foreach (GridEXColumn column in this.ChildTable.Columns.SortedColumns)
				{
					if (column.Visible)
					{
						// Only the first visible column can span the expand column, and it then
						// receives the expand width when its table width is computed.
						if (isFirstColumn && HeaderSpansExpandColumn(row))
						{
							fixedWidthColumnsCount = GetTable().GetExpandColumnWidth();
							actualColumnWidth = column.GetWidthInTable(fixedWidthColumnsCount, this.ChildTable.PreviewRow && this.ChildTable.ExpandablePreviewRows);
						}
						else
						{
							actualColumnWidth = column.GetWidthInTable(-1, false);
						}
						writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(actualColumnWidth).ToString());
						// Each col gets an id formatted from the column index.
						writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format(global::a.asl("ᓌᓤᒙᓦ"), column.Index));
						writer.RenderBeginTag(HtmlTextWriterTag.Col);
						writer.RenderEndTag();

						isFirstColumn = false;
					}
				}
				writer.RenderEndTag();
			}
#endregion


			FontUnit fu = formatStyle.Font.Size;
			if (!fu.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, formatStyle.Font.Size.ToString());
			}

			writer.RenderBeginTag(HtmlTextWriterTag.Tr);

			if (GetTable().ResolveRowHeaders() == InheritableBoolean.True)
			{
				RenderRowHeader(writer, formatStyle, usedForGroup, RowHeaderType.ColumnHeader, row);
			}

			
			// Reset because the colgroup loop above cleared the flag. The cell loop must again
			// treat the first visible column specially.
			isFirstColumn = true;
			foreach (GridEXColumn column in this.ChildTable.Columns.SortedColumns)
			{
				if (column.Visible)
				{
					if (isFirstColumn && HeaderSpansExpandColumn(row))
					{
						fixedWidthColumnsCount = GetTable().GetExpandColumnWidth();
						column.Render(writer, formatStyle, -1, fixedWidthColumnsCount, this.ChildTable.PreviewRow && this.ChildTable.ExpandablePreviewRows);
					}
					else
					{
						// The first column of a record row sets the column's kv flag before
						// rendering.
						if (isFirstColumn && row != null && row.RowType == RowType.Record)
							column.kv = true;
						// The expandable-preview argument is true only for the first visible
						// column.
						column.Render(writer, formatStyle, -1, -1,  isFirstColumn && this.ChildTable.PreviewRow && this.ChildTable.ExpandablePreviewRows);
					}
					isFirstColumn = false;
				}
			}

			writer.RenderEndTag(); // Tr


			

			writer.RenderEndTag(); // Table
			writer.RenderEndTag(); // Div
			// The outer cell, row, table, cell and row are closed only when they were opened, that
			// is, when usedForGroup is false.
			if (!usedForGroup)
			{
				writer.RenderEndTag(); // Td
				writer.RenderEndTag(); // Tr

				writer.RenderEndTag(); // Table
				writer.RenderEndTag(); // Td
				writer.RenderEndTag(); // Tr
			}
			
		}

		#endregion
		#endregion
 }
}
