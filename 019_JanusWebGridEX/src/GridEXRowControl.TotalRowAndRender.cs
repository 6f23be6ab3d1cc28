/*
 * Renders one grid row as HTML table markup. RenderContents decides whether the row is written at
 * all, inserts table spacing and column headers when the rendered table changes, then picks a
 * render method by RowType and records the row's table key as the last rendered one. Before
 * opening its tr, RenderTotalRow calls AddAttributesToRender, which hands off to a per-type
 * attribute helper and then adds the keys shared by every row. The row coordinates with its table
 * control through the last rendered table key, ColumnHeadersPending, columnHeadersWritten and
 * RowBeingRendered, so rows must be rendered in display order for the header and spacing checks to
 * hold.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using Janus.Data;

namespace Janus.Web.GridEX
{
	internal partial class GridEXRowControl : System.Web.UI.WebControls.WebControl, System.Web.UI.INamingContainer, System.Web.UI.IPostBackEventHandler
	{
		/// <summary>
		/// Writes the total row as a tr, wrapping its cells in two levels of inner tables when the
		/// row is nested or fixed at the bottom. A column-set layout adds one more td, table and
		/// tr. Each wrapper is opened here and closed near the end in matching counts: six tags for
		/// the wrapping, three for column sets and one for the outer tr. Nothing is written when
		/// there is no table control.
		/// </summary>
		private void RenderTotalRow(HtmlTextWriter writer)
		{
			if(this.GetTableControl() == null)
			{
				return;
			}
			GridEXFormatStyle formatStyle = this.RowStyle;
			bool selected = this.Row.Selected;
			// HtmlTextWriter attaches queued attributes to the next RenderBeginTag, so the row's
			// attributes must be added just before the outer tr opens.
			this.AddAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			// For a root table with groups, either nested or fixedBottomTotal is always true, so
			// such a total row is always wrapped. For example, with client-script rows and
			// BottomFixed, the second clause makes nested false, but fixedBottomTotal becomes
			// true.
			bool nested = (row.ParentRow != null || this.GridEX.Hierarchical || (this.Row.Table.ParentTable == null && this.Row.Table.Groups.Count > 0)) && (this.Row.Table.ParentTable != null || !this.GetTableControl().RowsUseClientScript() || this.GridEX.TotalRowPosition != TotalRowPosition.BottomFixed);
			bool fixedBottomTotal = this.Row.Table.ParentTable == null && this.Row.Table.Groups.Count > 0 && this.GetTableControl().RowsUseClientScript() && this.GridEX.TotalRowPosition == TotalRowPosition.BottomFixed;
			if(nested || fixedBottomTotal)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
				if(!this.GridEX.AllowRegisterOnClick())
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, global::a.asl("ᒙ"));
				}
				else
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, global::a.asl("ᒙ"));
				}
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, global::a.asl("ᒙ"));
				writer.AddStyleAttribute(HtmlTextWriterStyle.Position, global::a.asl("ᓛᓎᓕᓊᓝᓒᓟᓎ"));
				if(this.GridEX.AllowRegisterOnClick())
				{
					writer.AddStyleAttribute(global::a.asl("ᓝᓊᓋᓕᓎᒖᓕᓊᓢᓘᓞᓝ"), global::a.asl("ᓏᓒᓡᓎᓍ"));
					if(!this.GridEX.IsIE)
					{
						// Outside IE the inner table gets an explicit pixel width: the row width
						// plus one Indent when the row has a parent. For example, a 600px row with
						// a 20px indent gives 620px.
						int width = this.GetRowWidth();
						if(this.Row.ParentRow != null)
						{
							width += GridEXHelper.GetUnitValue(this.GridEX.Indent);
						}
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(width).ToString());
					}
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Table);
				if(this.GridEX.AllowRegisterOnClick() && !this.GridEX.IsIE)
				{
					// The colgroup mirrors the cells that follow: the indent columns, one
					// Indent-wide column for a child row, and one column as wide as all data
					// columns together.
					writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
					this.WriteIndentColumns(writer);
					if(row.ParentRow != null)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Width, this.GridEX.Indent.ToString());
						writer.RenderBeginTag(HtmlTextWriterTag.Col);
						writer.RenderEndTag();
					}
					writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(this.GetTableControl().GetColumnsWidth()).ToString());
					writer.RenderBeginTag(HtmlTextWriterTag.Col);
					writer.RenderEndTag();
					writer.RenderEndTag();
				}
				if(formatStyle != null)
				{
					FontUnit fontSize = formatStyle.Font.Size;
					if(!fontSize.IsEmpty)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, formatStyle.Font.Size.ToString());
					}
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				if(row.ParentRow != null)
				{
					// RowBeingRendered is set only while the parent's WriteChildIndentCells runs
					// and is then reset to null, so the table control can tell which child row the
					// indent cells belong to.
					this.GetTableControl().RowBeingRendered = this.row;
					row.ParentRow.RowControl.WriteChildIndentCells(writer);
					this.GetTableControl().RowBeingRendered = null;
					this.WriteTreeLineCell(writer);
				}
				writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
				if(!this.GridEX.AllowRegisterOnClick())
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, global::a.asl("ᒙ"));
				}
				else
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, global::a.asl("ᒙ"));
				}
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, global::a.asl("ᒙ"));
				// The inner table's id is built by formatting a fixed pattern with the table's
				// client key.
				writer.AddAttribute(HtmlTextWriterAttribute.Id, String.Format(global::a.asl("ᓤᒙᓦᓈᓒ"), this.Row.Table.GetClientKey().ToString()));
				if(!this.GetTableControl().HasColumnSetLayout())
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Position, global::a.asl("ᓛᓎᓕᓊᓝᓒᓟᓎ"));
					if(this.GridEX.AllowRegisterOnClick())
					{
						writer.AddStyleAttribute(global::a.asl("ᓝᓊᓋᓕᓎᒖᓕᓊᓢᓘᓞᓝ"), global::a.asl("ᓏᓒᓡᓎᓍ"));
					}
					if(!this.GridEX.IsIE)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(this.GetTableControl().GetColumnsWidth()).ToString());
					}
				}
				if(this.Row.Table.CellLayoutMode == CellLayoutMode.UseColumns)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, global::a.asl("ᓌᓘᓕᓕᓊᓙᓜᓎ"));
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Table);
				if(!this.GetTableControl().HasColumnSetLayout() && this.GridEX.AllowRegisterOnClick())
				{
					writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
					// The row header column gets a width only when GetRowHeaderWidth returns
					// something other than -1; for -1 the col has no width attribute.
					if(this.GetTableControl().GetRowHeaders() == InheritableBoolean.True)
					{
						int headerWidth = this.GetTableControl().GetRowHeaderWidth(RowHeaderType.TotalRow, null);
						if(headerWidth != -1)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(headerWidth).ToString());
						}
						writer.RenderBeginTag(HtmlTextWriterTag.Col);
						writer.RenderEndTag();
					}
					this.WriteColumns(writer);
					writer.RenderEndTag();
				}
				if(!this.GetTableControl().HasColumnSetLayout())
				{
					// The class is chosen three ways, here and in the attribute helpers: the
					// selected style class for a selected row, inline design attributes in design
					// mode or when neither client nor server click registration is allowed,
					// otherwise the row's style class name.
					if(selected)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GetSelectedStyleClass().ClassName);
					}
					else if(this.GridEX.IsDesignMode() || (!this.GridEX.AllowRegisterOnClick() && !this.GridEX.AllowRegisterServerOnClick()))
					{
						this.row.StyleClass.AddDesignStyleAttributes(writer);
					}
					else
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);
					}
					this.AddRowTableAttributes(writer);
				}
				else
				{
					// With column sets, the class is not put on this inner tr; the column-set
					// table opened below carries it instead.
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, global::a.asl("ᒚᒙᒙᒎ"));
				}
				// The numeric value of RowType.TotalRow is written as the row's type attribute,
				// the same value AddTotalRowAttributes puts on the outer tr.
				writer.AddAttribute(HtmlTextWriterAttribute.Type, ((int) (RowType.TotalRow)).ToString());
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			}
			// A column-set layout opens its own td, table and tr here. They are closed right after
			// the column-set cells, before the wrapper tags.
			if(this.GetTableControl().HasColumnSetLayout())
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, global::a.asl("ᒚ"));
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, global::a.asl("ᒙ"));
				this.GetTableControl().GetRowHeaders();
				writer.RenderBeginTag(HtmlTextWriterTag.Table);
				writer.AddAttribute(HtmlTextWriterAttribute.Height, global::a.asl("ᒚᒙᒙᒎ"));
				if(selected)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GetSelectedStyleClass().ClassName);
				}
				else if(this.GridEX.IsDesignMode() || (!this.GridEX.AllowRegisterOnClick() && !this.GridEX.AllowRegisterServerOnClick()))
				{
					this.row.StyleClass.AddDesignStyleAttributes(writer);
				}
				else
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);
				}
				this.AddRowTableAttributes(writer);
				writer.AddAttribute(HtmlTextWriterAttribute.Type, ((int) (RowType.TotalRow)).ToString());
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			}
			if(this.GetTableControl().GetRowHeaders() == InheritableBoolean.True)
			{
				this.GetTableControl().RenderRowHeaderCell(writer, RowHeaderType.TotalRow);
			}
			if(this.Row.Table.ExpandablePreviewRows && this.Row.Table.Groups != null && this.Row.Table.Groups.Count == 0)
			{
				this.GetTableControl().l(writer);
			}
			if(this.GetTableControl().HasColumnSetLayout())
			{
				// Hidden column sets are skipped. A set's width is applied only on IE, while
				// ColumnSetRowHeight is applied whenever it is set.
				Array columnSets = this.Row.Table.ColumnSets.PRIVGETITEMS();
				foreach(GridEXColumnSet columnSet in columnSets)
				{
					if(columnSet.Visible)
					{
						writer.WriteLine();
						writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
						writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, global::a.asl("ᓝᓘᓙ"));
						if(!columnSet.Width.IsEmpty && this.GridEX.IsIE)
						{
							writer.AddStyleAttribute(HtmlTextWriterStyle.Width, columnSet.Width.ToString());
						}
						if(!this.Row.Table.ColumnSetRowHeight.IsEmpty)
						{
							writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Row.Table.ColumnSetRowHeight.ToString());
						}
						writer.RenderBeginTag(HtmlTextWriterTag.Td);
						this.WriteColumnSetCells(columnSet, writer, formatStyle);
						writer.RenderEndTag();
					}
				}
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
			else
			{
				this.WriteCells(writer, formatStyle);
			}
			// Closes the six wrapper tags opened for a nested or fixed-bottom total row: tr, table
			// and td twice.
			if(nested || fixedBottomTotal)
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
		}

		/// <summary>
		/// The height and type attributes and the row-wide style go on every total row. The class
		/// and row-table attributes are added here only for a plain root table: no column sets, no
		/// hierarchy, no parent row and no groups. In the wrapped and column-set cases,
		/// RenderTotalRow puts them on an inner tr.
		/// </summary>
		private void AddTotalRowAttributes(HtmlTextWriter writer)
		{
			GridEXFormatStyle formatStyle = this.RowStyle;
			writer.AddAttribute(HtmlTextWriterAttribute.Height, global::a.asl("ᒚᒙᒙᒎ"));
			writer.AddAttribute(HtmlTextWriterAttribute.Type, ((int) (RowType.TotalRow)).ToString());
			this.AddRowWideStyle(writer, formatStyle);
			if(!this.GetTableControl().HasColumnSetLayout() && !this.GridEX.Hierarchical && row.ParentRow == null && this.Row.Table.Groups.Count == 0)
			{
				if(this.Row.Selected)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GetSelectedStyleClass().ClassName);
				}
				else if(this.GridEX.IsDesignMode() || (!this.GridEX.AllowRegisterOnClick() && !this.GridEX.AllowRegisterServerOnClick()))
				{
					this.row.StyleClass.AddDesignStyleAttributes(writer);
				}
				else
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);
				}
				this.AddRowTableAttributes(writer);
			}
		}

		private void AddGroupFooterAttributes(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, ((int) (RowType.GroupFooter)).ToString());
		}

		/// <summary>
		/// On IE, a group header's tr is stretched to full height. An expanded group header gets
		/// the same extra attribute pair that AddRecordAttributes gives an expanded record.
		/// </summary>
		private void AddGroupHeaderAttributes(HtmlTextWriter writer)
		{
			this.GetTableControl().GetTable();
			if (this.GridEX.IsIE)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Type, ((int) (RowType.GroupHeader)).ToString());
			if(this.Row.Expanded)
			{
				writer.AddAttribute(global::a.asl("ᓜᓝᓊᓝᓞᓜ"), global::a.asl("ᒚ"));
			}
		}

		private void AddFilterRowAttributes(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Height, global::a.asl("ᒚᒙᒙᒎ"));
			writer.AddAttribute(HtmlTextWriterAttribute.Type, ((int) (RowType.FilterRow)).ToString());
			// Filter rows use only a two-way class choice, selected or the row's style class, with
			// no design-mode branch.
			if(!this.GetTableControl().HasColumnSetLayout() && !this.GridEX.Hierarchical && row.ParentRow == null && this.Row.Table.Groups.Count == 0)
			{
				if(this.Row.Selected)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GetSelectedStyleClass().ClassName);
				}
				else
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);
				}
				this.AddRowTableAttributes(writer);
			}
		}

		private void AddNewRecordAttributes(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Height, global::a.asl("ᒚᒙᒙᒎ"));
			writer.AddAttribute(HtmlTextWriterAttribute.Type, ((int) (RowType.NewRecord)).ToString());
			// New-record rows follow the same rule as filter rows: the class and table attributes
			// go only on rows of a plain root table.
			if(!this.GetTableControl().HasColumnSetLayout() && !this.GridEX.Hierarchical && row.ParentRow == null && this.Row.Table.Groups.Count == 0)
			{
				if(this.Row.Selected)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GetSelectedStyleClass().ClassName);
				}
				else
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);
				}
				this.AddRowTableAttributes(writer);
			}
		}

		/// <summary>
		/// Builds a record row's attributes. The type attribute and row-wide style are added only
		/// in a flat root grid when rows use client script or the table has a preview row.
		/// Hierarchical or child rows get the row-wide style only when client script is off.
		/// </summary>
		private void AddRecordAttributes(HtmlTextWriter writer)
		{
			GridEXFormatStyle formatStyle = this.RowStyle;
			if (this.GridEX.IsIE)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Height, global::a.asl("ᒚᒙᒙᒎ"));
			}
			this.AddRowStyle(writer);
			if(!this.GridEX.Hierarchical && row.ParentRow == null)
			{
				if(this.GetTableControl().RowsUseClientScript() || this.Row.Table.PreviewRow)
				{
					// The type is Record when the object Row.a() returns is a JanusDataRow, and
					// MiscRecord otherwise.
					if(this.Row.a() is JanusDataRow)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Type, ((int) (RowType.Record)).ToString());
					}
					else
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Type, ((int) (RowType.MiscRecord)).ToString());
					}
					this.AddRowWideStyle(writer, formatStyle, true);
				}
			}
			else if(this.GridEX.Hierarchical || row.ParentRow != null)
			{
				if(!this.GetTableControl().RowsUseClientScript())
				{
					this.AddRowWideStyle(writer, formatStyle, false);
				}
			}
			if(!this.GetTableControl().HasColumnSetLayout() && !this.GridEX.Hierarchical && row.ParentRow == null)
			{
				if(this.Row.Selected)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GetSelectedStyleClass().ClassName);
				}
				else if(this.GridEX.IsDesignMode() || (!this.GridEX.AllowRegisterOnClick() && !this.GridEX.AllowRegisterServerOnClick()))
				{
					this.row.StyleClass.AddDesignStyleAttributes(writer);
				}
				else
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);
				}
				if(this.GetTableControl().ExpandRowByRow)
				{
					this.AddExpandOnDoubleClickAttributes(writer);
				}
				// Alternate rows are flagged with an Alt attribute so they can be told apart from
				// ordinary rows.
				if(this.Row.IsAlternate)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Alt, global::a.asl("ᒚ"));
				}
				this.AddRowTableAttributes(writer);
			}
			if(this.Row.Expanded)
			{
				writer.AddAttribute(global::a.asl("ᓜᓝᓊᓝᓞᓜ"), global::a.asl("ᒚ"));
			}
			// Each composite data key value is converted to a string and the results are joined
			// with a fixed separator. For example, keys 5 and "A" give two strings around one
			// separator. Passing true to AddAttribute makes the writer encode the value.
			if(this.GridEX.SendDataKeyValuesToClient && this.Row.CompositeDataKeyValues != null)
			{
				string[] keyValues = new string[(this.Row.CompositeDataKeyValues.Length)];
				for(int i = 0; i < this.Row.CompositeDataKeyValues.Length; i++)
				{
					keyValues[i] = Janus.Windows.Common.Layouts.PropertyValue.ConvertObjectToString(this.Row.CompositeDataKeyValues[i]);
				}
				writer.AddAttribute(global::a.asl("ᓔᓎᓢᓜ"), String.Join(global::a.asl("ᒍ"), keyValues), true);
			}
		}

		/// <summary>
		/// The per-type helper runs first; then every row gets its id, its table's client key, and,
		/// where they exist, its parent table's key and its parent row's client name. The name
		/// attribute is written only when the control has a Parent, since UniqueID depends on it.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			switch(this.Row.RowType)
			{
			case RowType.NewRecord:
				this.AddNewRecordAttributes(writer);
				break;
			case RowType.Record:
				this.AddRecordAttributes(writer);
				break;
			case RowType.GroupHeader:
				this.AddGroupHeaderAttributes(writer);
				break;
			case RowType.GroupFooter:
				this.AddGroupFooterAttributes(writer);
				break;
			case RowType.FilterRow:
				this.AddFilterRowAttributes(writer);
				break;
			case RowType.TotalRow:
				this.AddTotalRowAttributes(writer);
				break;
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Id, this.Row.ClientObjectName);
			if(this.Parent != null)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Name, this.UniqueID);
			}
			writer.AddAttribute(global::a.asl("ᓝ"), this.Row.Table.GetClientKey().ToString());
			if(this.Row.Table.ParentTable != null)
			{
				writer.AddAttribute(global::a.asl("ᓙᓝ"), this.Row.Table.ParentTable.GetClientKey().ToString());
			}
			if(this.Row.ParentRow != null)
			{
				writer.AddAttribute(global::a.asl("ᓙᓛ"), this.Row.ParentRow.ClientObjectName);
			}
			if(this.Row.IsChecked)
			{
				writer.AddAttribute(global::a.asl("ᓌᓑᓎᓌᓔᓎᓍ"), global::a.asl("ᓝᓛᓞᓎ"));
			}
			// A row whose IsVisible is false is still written, with one extra style attribute
			// added.
			if(!this.Row.IsVisible)
			{
				writer.AddStyleAttribute(global::a.asl("ᓍᓒᓜᓙᓕᓊᓢ"), global::a.asl("ᓗᓘᓗᓎ"));
			}
		}

		protected override Object SaveViewState()
		{
			return base.SaveViewState();
		}

		protected override void LoadViewState(Object savedState)
		{
			base.LoadViewState(savedState);
		}

		/// <summary>
		/// Overriding Render and calling RenderContents directly skips the outer tag WebControl
		/// would write around the content, so each row method writes its own tr.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			this.RenderContents(writer);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			// Rows with Position -1 are skipped, with two exceptions: rows where Row.a() is a
			// JanusNewDataRow, and the root table's total row when TotalRowPosition is
			// BottomFixed. That fixed total row has no position but must still render.
			if(this.Row.Position == -1 && !(this.Row.a() is JanusNewDataRow))
			{
				if(!(this.Row.a() is JanusTotalRow) || this.Row.Table.ParentTable != null || this.GridEX.TotalRowPosition != TotalRowPosition.BottomFixed)
				{
					return;
				}
			}
			// Once fixedRowWritten is set, the row is skipped unless GridEX.aho is true.
			if(this.fixedRowWritten && !this.GridEX.aho)
			{
				return;
			}
			if(!(this.GridEX.TableSpacing.IsEmpty))
			{
				// Spacing is inserted when this row's table differs from the last rendered one, or
				// when nothing has been rendered yet and this row belongs to a child table.
				if(((this.GetTableControl().GetLastRenderedTableKey() != null && this.GetTableControl().GetLastRenderedTableKey() != this.Row.Table.GetClientKey()) || (this.GetTableControl().GetLastRenderedTableKey() == null && this.Row.Table.ParentTable != null)))
				{
					this.GridEX.RenderTableSpacing(writer, this.GetTableControl());
				}
			}
			// Headers are considered when the table repeats them or has not yet written them. They
			// are written only on a change of table, on the first child-table row, or when an
			// earlier row left them pending.
			if(this.Row.Table.GetInheritedRepeatHeaders() == InheritableBoolean.True || (this.Row.Table.ParentTable == null && !this.GetTableControl().columnHeadersWritten) || (this.Row.Table.ParentTable != null && !this.GetTableControl().columnHeadersWritten))
			{
				if(((this.GetTableControl().GetLastRenderedTableKey() != null && this.GetTableControl().GetLastRenderedTableKey() != this.Row.Table.GetClientKey()) || (this.GetTableControl().GetLastRenderedTableKey() == null && this.Row.Table.ParentTable != null || this.GetTableControl().ColumnHeadersPending)))
				{
					// A group footer never writes headers; it sets ColumnHeadersPending so the
					// next row that reaches this point writes them.
					if(this.Row.RowType != RowType.GroupFooter)
					{
						this.GetTableControl().RenderHeaders(writer, this.row, false);
						this.GetTableControl().ColumnHeadersPending = false;
						// columnHeadersWritten is set only for a child table that does not repeat
						// headers. For example, the first row of such a child table writes headers
						// once, and its later rows skip them.
						if(this.Row.Table.GetInheritedRepeatHeaders() == InheritableBoolean.False && this.Row.Table.ParentTable != null)
						{
							this.GetTableControl().columnHeadersWritten = true;
						}
					}
					else
					{
						this.GetTableControl().ColumnHeadersPending = true;
					}
				}
			}
			if(this.Row.IsVisible)
			{
				this.GetTableControl().a(this.Row);
			}
			// After each render, the row's table key is stored as the last rendered key, which the
			// spacing and header checks of the next row compare against. A RowType not listed here
			// writes nothing and leaves the key unchanged.
			switch(this.Row.RowType)
			{
			case RowType.NewRecord:
				this.RenderNewRecordRow(writer);
				this.GetTableControl().SetLastRenderedTableKey(this.Row.Table.GetClientKey());
				break;
			case RowType.FilterRow:
				this.RenderFilterRow(writer);
				this.GetTableControl().SetLastRenderedTableKey(this.Row.Table.GetClientKey());
				break;
			case RowType.Record:
				this.RenderRecordRow(writer);
				this.GetTableControl().SetLastRenderedTableKey(this.Row.Table.GetClientKey());
				break;
			case RowType.GroupHeader:
				this.RenderGroupHeaderRow(writer);
				this.GetTableControl().SetLastRenderedTableKey(this.Row.Table.GetClientKey());
				break;
			case RowType.GroupFooter:
				this.RenderGroupFooterRow(writer);
				this.GetTableControl().SetLastRenderedTableKey(this.Row.Table.GetClientKey());
				break;
			case RowType.TotalRow:
				this.RenderTotalRow(writer);
				this.GetTableControl().SetLastRenderedTableKey(this.Row.Table.GetClientKey());
				break;
			}
		}
	}
}
