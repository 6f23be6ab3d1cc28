/*
 * Emits the HTML table markup that wraps a grid's rows, column definitions, empty-grid message and
 * trailing filler through an HtmlTextWriter, and registers the heading and filter-button format
 * styles. RenderChildTable drives one pass: it picks the hierarchical parent row, initializes the
 * rows, chooses between the empty-grid mode and row rendering through AutomaticWidth(bool), and
 * sets the tb flag. It then calls RenderGridTableBegin (column headers, then RenderTableBegin),
 * renders each positioned row's panel or RenderEmptyGrid, and finishes with RenderTableEnd, which
 * reads tb and the AutomaticWidth mode. Every method relies on HtmlTextWriter queuing AddAttribute
 * and AddStyleAttribute values onto the next RenderBeginTag, so the attribute calls before a tag
 * must stay ahead of it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Janus.Data;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
    internal partial class GridEXTableControl : WebControl, INamingContainer
    {
        internal void RenderRowTableBegin(HtmlTextWriter outputWrite, GridEXRow row)
        {
            outputWrite.WriteLine();
            // The height, the type attribute, the optional display:none and the t, a and r
            // attributes are all queued here and land on the outer Tr opened below; they must stay
            // ahead of that RenderBeginTag.
            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Height, this.ParentGrid.TableSpacing.ToString());

            outputWrite.AddAttribute(HtmlTextWriterAttribute.Type, 7.ToString());

            // Applies only when children load with the page. The first two clauses together hide
            // every invisible row whether or not it belongs to the parent row's table; the last
            // clause also hides rows whose parent row is this grid's parent group header while
            // that header is collapsed.
            if (ParentGrid.ChildLoadingMode == ChildLoadingMode.OnPageLoad &&
                ((ParentGrid.ParentRow.Table != row.Table && row.IsVisible == false) ||
                (ParentGrid.ParentRow.Table == row.Table && row.IsVisible == false) ||
                (ParentGrid.ParentRow.RowType == RowType.GroupHeader && ParentGrid.ParentRow.Table == row.Table && row.RowType == RowType.GroupFooter && row.IsVisible == false) ||
                (ParentGrid.ParentRow.Table == row.Table && ParentGrid.ParentRow == row.ParentRow && ParentGrid.ParentRow.RowType == RowType.GroupHeader && ParentGrid.ParentRow.Expanded == false)))
            {
                outputWrite.AddStyleAttribute("display", "none");
            }

            if (ParentGrid.ParentTable != null)
                outputWrite.AddAttribute("t", ParentGrid.ParentTable.ClientID);

            outputWrite.AddAttribute("a", this.ParentGrid.ClientID);

            // The r attribute links the markup to the parent row's ID; top-level rows get none.
            if (row != null && row.ParentRow != null)
            {
                outputWrite.AddAttribute("r", row.ParentRow.ID);
            }

            outputWrite.RenderBeginTag(HtmlTextWriterTag.Tr);

            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
            // The layout opens Tr, Td and Table here, then a header Tr and a Td wrapping an inner
            // Table with a spacer Tr and Td; the seven RenderEndTag calls at the end close them in
            // reverse, so the method leaves no tag of its own open.
            outputWrite.RenderBeginTag(HtmlTextWriterTag.Td);

            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
            outputWrite.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            outputWrite.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            outputWrite.AddStyleAttribute("border-collapse", "collapse");

            if (ParentGrid.BackColor != Color.Empty)
                outputWrite.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor,
                       ColorTranslator.ToHtml(ParentGrid.BackColor));

            if (ParentGrid.IsLoadingDetails)
            {
                outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Width, "0px");
            }
            // When Vs80 CSS is on and there are no preview rows, the outer table is given the row
            // panel's pixel width, and a colgroup of panel columns plus one row-header column is
            // written just below.
            if (ParentGrid.WithVs80Css())
            {
                outputWrite.AddStyleAttribute("border-collapse", "collapse");
                if (ParentGrid.HasPreviewRows() == false && row != null)
                    outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(row.PanelWidth()).ToString());
            }

            outputWrite.RenderBeginTag(HtmlTextWriterTag.Table);
            // Unlike the width check above, this reads row.ParentRow without testing row for null,
            // so callers must pass a row here.
            if (ParentGrid.WithVs80Css() && ParentGrid.HasPreviewRows() == false && row.ParentRow != null)
            {
                outputWrite.RenderBeginTag(HtmlTextWriterTag.Colgroup);
                {
                    row.Panel.RenderColumns(outputWrite);

                    outputWrite.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(SafeRowHeaderWidth()).ToString());
                    outputWrite.RenderBeginTag(HtmlTextWriterTag.Col);
                    outputWrite.RenderEndTag();
                }
                outputWrite.RenderEndTag();
            }

            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Height, this.ParentGrid.TableSpacing.ToString());
            outputWrite.RenderBeginTag(HtmlTextWriterTag.Tr);

            // The parent row's panel is drawn in this row's header first. AddTableCell and
            // ParentGrid.Drawing are shared state changed only for the length of that RenderRow
            // call and restored right after, so later renders see the defaults again.
            if (row.ParentRow != null)
            {
                row.AddTableCell = false;
                this.ParentGrid.Drawing = row;

                row.ParentRow.Panel.RenderRow(outputWrite, true);

                this.ParentGrid.Drawing = null;
                row.AddTableCell = true;
            }

            if (this.CanRenderTableCell(row))
            {
                // Colspan output is switched off only while this row's own panel renders and is
                // switched back on afterwards.
                row.Panel.AddColSpanToTableCell = false;
                row.Panel.RenderRow(outputWrite, true);
                row.Panel.AddColSpanToTableCell = true;
            }

            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");

            if (!ParentGrid.BackColor.IsEmpty)
                outputWrite.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor,
                       ColorTranslator.ToHtml(this.ParentGrid.BackColor));

            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
            outputWrite.RenderBeginTag(HtmlTextWriterTag.Td);

            outputWrite.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            outputWrite.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");

            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Height, this.ParentGrid.TableSpacing.ToString());
            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");

            outputWrite.RenderBeginTag(HtmlTextWriterTag.Table);

            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Height, this.ParentGrid.TableSpacing.ToString());
            outputWrite.RenderBeginTag(HtmlTextWriterTag.Tr);

            // One cell per visible column, plus one when column drag is on: for example 4 visible
            // columns with AllowColumnDrag True give colspan 5.
            int colspan = ParentGrid.Columns.VisibleColumns.Length;
            if (ParentGrid.AllowColumnDrag == InheritableBoolean.True)
            {
                colspan++;
            }

            outputWrite.AddAttribute(HtmlTextWriterAttribute.Colspan, colspan.ToString());
            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");

            outputWrite.RenderBeginTag(HtmlTextWriterTag.Td);
            outputWrite.RenderEndTag();

            outputWrite.RenderEndTag();
            outputWrite.RenderEndTag();
            outputWrite.RenderEndTag();
            outputWrite.RenderEndTag();
            outputWrite.RenderEndTag();
            outputWrite.RenderEndTag();
            outputWrite.RenderEndTag();

        }

        /// <summary>
        /// Closes two tags still open on the writer; each RenderEndTag closes the latest unclosed
        /// RenderBeginTag, so these belong to whatever was opened before this call.
        /// </summary>
        internal void RenderRowTableEnd(HtmlTextWriter outputWrite)
        {

            outputWrite.RenderEndTag();

            outputWrite.RenderEndTag();

        }

        internal void RenderTableBegin(HtmlTextWriter outputWrite, bool useFormatStyle)
        {

            // With no configured scroll bar style and neither smooth nor CSS scrolling, the grid's
            // scroll bar style is written straight away.
            if (!ParentGrid.ScrollBarFormatStyle.IsConfigured() && !ParentGrid.IsSmoothScroll() && !ParentGrid.IsCSSScroll())
                ParentGrid.ScrollBarFormatStyle.RenderStyle(outputWrite);

            //AddScrollBarAttributes
            if (this.ParentGrid.IsCSSScroll() || this.ParentGrid.IsSmoothScroll())
            {
                // For CSS or smooth scrolling the scroll bar look comes from a scheme class when a
                // client scheme is used, from a freshly built style filled from the scheme when
                // smooth scrolling, and otherwise from the CSS class of the ScrollBar element.
                if (this.ParentGrid.UseClientScheme)
                {
                    outputWrite.AddAttribute(HtmlTextWriterAttribute.Class, this.ParentGrid.SchemeItems[GridEXSchemeItem.ScrollBar]);
                }
                else if (this.ParentGrid.IsSmoothScroll())
                {
                    GridEXScrollBarFormatStyle format = new GridEXScrollBarFormatStyle();
                    ParentGrid.FormatStyles.SetSchemeStyle(format);
                    format.RenderStyle(outputWrite);
                }
                else
                    outputWrite.AddAttribute(HtmlTextWriterAttribute.Class, this.ParentGrid.FormatStyles.GetCssClass(GridEXSchemeElement.ScrollBar));
            }

            if (ParentGrid.UseCompactTables())
            {
                outputWrite.AddAttribute("cellspacing", "0px");
            }
            // Open table
            outputWrite.RenderBeginTag(HtmlTextWriterTag.Div);

            // These queued attributes go to the inner Table opened below, after the Div has
            // consumed the scroll bar attributes.
            outputWrite.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            outputWrite.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            if (useFormatStyle)
                outputWrite.AddStyleAttribute("border-collapse", "collapse");

            // Equivalent to Vs80 CSS combined with flat columns or automatic width. Only automatic
            // width changes the output: 100 percent wide when columns auto-resize, otherwise
            // FixedColumnWidth in pixels, and rules none.
            if ((ParentGrid.UsingFlatColumns && ParentGrid.WithVs80Css()) || (ParentGrid.AutomaticWidth() && ParentGrid.WithVs80Css()))
            {
                if (ParentGrid.AutomaticWidth())
                {
                    if (this.ParentGrid.ColumnAutoResize == true)
                    {
                        outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                    }
                    else
                    {
                        outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(FixedColumnWidth()).ToString());
                    }
                }
                if (ParentGrid.AutomaticWidth())
                    outputWrite.AddAttribute("rules", "none");
            }

            // The table id and explicit column ids are written only for a flat grid: no CSS
            // scrolling, no groups and not hierarchical. With ClientID G1 the table id is
            // jns_G1_tbl.
            if (!ParentGrid.IsCSSScroll() &&
                ((JanusCollectionBase)this.ParentGrid.Groups).Count == 0 && !ParentGrid.Hierarchical)
            {

                //TABLE_ID
                outputWrite.AddAttribute(HtmlTextWriterAttribute.Id,
                            string.Format("jns_{0}_tbl", this.ParentGrid.ClientID));

                if (this.ParentGrid.WithVs80Css())
                {
                    outputWrite.AddStyleAttribute("border-collapse", "collapse");
                    // The pixel width from VisibleWidthInPixels replaces any width queued above,
                    // unless preview rows are present and the grid does not fill its width.
                    if (!this.ParentGrid.HasPreviewRows() || this.ParentGrid.FillsWidth())
                    {
                        //Override TABLE_WITH
                        outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(this.VisibleWidthInPixels()).ToString());
                    }
                }
            }

            if (ParentGrid.UseCompactTables())
            {
                outputWrite.AddAttribute("cellspacing", "0px");
            }

            //Attributes should be added before Tag
            outputWrite.RenderBeginTag(HtmlTextWriterTag.Table);

            // Becomes true once the first visible column has been written, so the border-collapse
            // style is put on that first col only.
            bool ExistsVisibleColumn;
            //COLUMNS DEFINITION

            if (!this.ParentGrid.IsCSSScroll() &&
                this.ParentGrid.WithVs80Css() &&
                ((JanusCollectionBase)this.ParentGrid.Groups).Count == 0 && !this.ParentGrid.Hierarchical)
            {
                outputWrite.RenderBeginTag(HtmlTextWriterTag.Colgroup);

                // The col elements follow the cell order: an optional row-header col, an optional
                // 18-pixel col for expandable preview rows, then one col per visible column.
                if (this.ParentGrid.AllowColumnDrag == InheritableBoolean.True)
                {
                    outputWrite.AddAttribute(HtmlTextWriterAttribute.Width, this.ParentGrid.RowHeaderWidth.ToString());
                    outputWrite.RenderBeginTag(HtmlTextWriterTag.Col);
                    outputWrite.RenderEndTag();
                }
                if (this.ParentGrid.ExpandablePreviewRows == true)
                {
                    outputWrite.AddAttribute("width", Unit.Pixel(18).ToString());
                    outputWrite.AddAttribute(HtmlTextWriterAttribute.Type, "input");
                    outputWrite.RenderBeginTag(HtmlTextWriterTag.Col);
                    outputWrite.RenderEndTag();
                }
                ExistsVisibleColumn = false;
                foreach (GridEXColumn column in this.ParentGrid.Columns)
                {
                    if (column.Visible)
                    {
                        if (!ExistsVisibleColumn && ParentGrid.ExpandablePreviewRows)
                        {
                            outputWrite.AddAttribute("style", "border-collapse:collapse;");
                        }

                        //Id
                        outputWrite.AddAttribute(HtmlTextWriterAttribute.Id,
                            string.Format("jns_{0}_col{1}", ParentGrid.ClientID, column.Index));

                        //Width
                        outputWrite.AddAttribute(HtmlTextWriterAttribute.Width, column.Width.ToString());

                        // With ClientID G1 a visible column at index 3 gets the id jns_G1_col3 and
                        // its Width value as its width attribute.
                        outputWrite.RenderBeginTag(HtmlTextWriterTag.Col);
                        outputWrite.RenderEndTag();

                        ExistsVisibleColumn = true;
                    }
                }
                outputWrite.RenderEndTag();
            }
        }

        internal void RenderGridTableBegin(HtmlTextWriter outputWrite)
        {
            // The type attribute is queued before the headers render, so it attaches to the next
            // tag opened on the writer by RenderColumnHeaders or RenderTableBegin.
            outputWrite.AddAttribute(HtmlTextWriterAttribute.Type, 4.ToString());

            this.RenderColumnHeaders(outputWrite, false);
            RenderTableBegin(outputWrite, true);
        }

        /// <summary>
        /// Writes a single row holding the EmptyGridInfo built-in text; the font size and fore
        /// color are queued for the Tr, the height, alignment and width for the Td.
        /// </summary>
        internal void RenderEmptyGrid(HtmlTextWriter outputWrite)
        {
            //FOOTER
            if (!this.ParentGrid.Font.Size.IsEmpty)
                outputWrite.AddStyleAttribute(HtmlTextWriterStyle.FontSize, this.ParentGrid.Font.Size.ToString());
            if (!this.ParentGrid.ForeColor.IsEmpty)
                outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Color,
                       ColorTranslator.ToHtml(this.ParentGrid.ForeColor));

            outputWrite.RenderBeginTag(HtmlTextWriterTag.Tr);

            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(5).ToString());
            outputWrite.AddAttribute(HtmlTextWriterAttribute.Align, "left");
            outputWrite.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());

            // The colspan spans the whole flat layout: with column drag, expandable preview rows
            // and 3 visible columns it is 5. It is written only when above 1 and never for
            // scrolling, grouped or hierarchical grids.
            if (!this.ParentGrid.IsCSSScroll() &&
                ((JanusCollectionBase)this.ParentGrid.Groups).Count == 0 && !this.ParentGrid.Hierarchical)
            {
                int renderColSpan = 0;

                if (this.ParentGrid.AllowColumnDrag == InheritableBoolean.True)
                {
                    renderColSpan++;
                }

                if (this.ParentGrid.ExpandablePreviewRows)
                    renderColSpan++;

                foreach (GridEXColumn column in this.ParentGrid.Columns)
                {
                    if (column.Visible)
                        renderColSpan++;
                }
                if (renderColSpan > 1)
                {
                    outputWrite.AddAttribute(HtmlTextWriterAttribute.Colspan, renderColSpan.ToString());
                }
            }

            outputWrite.RenderBeginTag(HtmlTextWriterTag.Td);

            outputWrite.Write(ParentGrid.BuiltInTexts[GridEXBuiltInText.EmptyGridInfo]);
            outputWrite.RenderEndTag();

            outputWrite.RenderEndTag();
        }

        /// <summary>
        /// Closes the table opened by RenderTableBegin, optionally writes a filler table, then
        /// closes the enclosing Div.
        /// </summary>
        internal void RenderTableEnd(HtmlTextWriter outputWrite)
        {
            outputWrite.RenderEndTag();

            // The filler needs tb from RenderChildTable, a grid not loading details, an empty or
            // percentage height, no column auto-resize and a pixel grid width narrower than the
            // visible columns. For example columns of 200 and 300 against a 400px grid give 500 >
            // 400, so a table with one 100 percent wide, 16 pixel high, 1pt font cell is written.
            if (tb && !this.ParentGrid.IsLoadingDetails)
            {
                if ((this.ParentGrid.Height.IsEmpty || this.ParentGrid.Height.Type == UnitType.Percentage) &&
                    !this.ParentGrid.ColumnAutoResize &&
                    this.ParentGrid.Width.Type == UnitType.Pixel &&
                    VisibleWidth() > this.ParentGrid.Width.Value)
                {
                    outputWrite.AddAttribute(HtmlTextWriterAttribute.Height, Unit.Percentage(100).ToString());
                    outputWrite.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                    outputWrite.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                    outputWrite.RenderBeginTag(HtmlTextWriterTag.Table);
                    outputWrite.RenderBeginTag(HtmlTextWriterTag.Tr);

                    outputWrite.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Percentage(100).ToString());
                    outputWrite.AddAttribute(HtmlTextWriterAttribute.Height, Unit.Pixel(16).ToString());
                    outputWrite.AddStyleAttribute(HtmlTextWriterStyle.FontSize, FontUnit.Point(1).ToString());
                    outputWrite.RenderBeginTag(HtmlTextWriterTag.Td);
                    outputWrite.Write("");
                    outputWrite.RenderEndTag();

                    outputWrite.RenderEndTag();
                    outputWrite.RenderEndTag();
                }
            }

            outputWrite.RenderEndTag();
        }

        private void RenderChildTable(HtmlTextWriter outputWrite)
        {
            // When a hierarchical, ungrouped grid has rows, its last row becomes
            // ParentGrid.ParentRow before the rows are initialized and rendered.
            GridEXRow[] rows = this.ParentGrid.Rows;
            if (ParentGrid.Hierarchical &&
                ((JanusCollectionBase)this.ParentGrid.Groups).Count == 0 && rows.Length > 0)
                ParentGrid.ParentRow = rows[rows.Length - 1];

            ParentGrid.EnsureInitRowsBeforeRender(rows);

            // Treats the grid as empty when it has no rows, only a filter or new-record row, a
            // last row without a position, or a last positioned row that is a filter row or a
            // top-level new record not placed at the bottom. If none of these hold, the
            // AutomaticWidth mode is left as it was.
            if (rows.Length == 0 ||
                (rows.Length == 1
                && (rows[0].RowType == RowType.FilterRow ||
                    rows[0].RowType == RowType.NewRecord))

                || (rows.Length > 0 && rows[rows.Length - 1].Position == -1 ||

                (rows.Length > 0 && rows[rows.Length - 1].Position != -1 &&
                    (rows[rows.Length - 1].RowType == RowType.FilterRow ||
                    (rows[rows.Length - 1].RowType == RowType.NewRecord &&
                    rows[rows.Length - 1].Table.ParentTable == null &&
                    ParentGrid.NewRowPosition != NewRowPosition.BottomRow)))))
            {
                // A lone bottom new-record row of this grid with AddNew allowed turns the empty
                // mode off, so that row is rendered rather than the empty message.
                if (rows.Length == 1 &&
                rows[0].RowType == RowType.NewRecord &&
                rows[0].Table == ParentGrid &&
                ParentGrid.AllowAddNew == InheritableBoolean.True &&
                ParentGrid.NewRowPosition == NewRowPosition.BottomRow)
                {
                    ParentGrid.AutomaticWidth(false);
                }
                else
                    ParentGrid.AutomaticWidth(true);
            }
            // The && clauses bind tighter than ||, so this holds for a single positioned record
            // row, or when the row before the last lacks a position and the last is positioned but
            // not a record.
            if (rows.Length == 1 && rows[0].Position != -1 &&
                (rows[0].RowType == RowType.Record) ||
                (rows.Length > 1 && rows[rows.Length - 2].Position == -1 &&
                rows[rows.Length - 1].Position != -1 &&
                     rows[rows.Length - 1].RowType != RowType.Record))
            {
                // tb stays unchanged when the last row is a positioned record whose children were
                // loaded with the page in a hierarchical grid, or whose table reports valid
                // children; otherwise it is set to true for RenderTableEnd.
                if (!(ParentGrid.Hierarchical
                    && ParentGrid.ChildLoadingMode == ChildLoadingMode.OnPageLoad
                    && rows[rows.Length - 1].RowType == RowType.Record
                    && rows[rows.Length - 1].Position != -1
                    && rows[rows.Length - 1].ChildrenLoaded))

                    if (!(rows[rows.Length - 1].RowType == RowType.Record
                    && rows[rows.Length - 1].Position != -1
                    && rows[rows.Length - 1].Table.RowHasValidChildren()))
                        tb = true;
            }

            RenderGridTableBegin(outputWrite);

            // In the empty mode only the empty-grid row is written; otherwise each row with a
            // position renders its panel and rows at position -1 are skipped.
            if (this.ParentGrid.AutomaticWidth())
            {
                RenderEmptyGrid(outputWrite);
            }
            else
            {
                foreach (GridEXRow row in rows)
                {
                    if (row.Position != -1)
                        row.Panel.RenderControl(outputWrite);
                }
            }

            RenderTableEnd(outputWrite);
        }

        /// <summary>
        /// Adds the Width values of the visible columns regardless of their unit, for example 120
        /// and 80 give 200, which RenderTableEnd compares with the grid's pixel width.
        /// </summary>
        private double VisibleWidth()
        {
            double visibleWidth = 0.0;

            foreach (GridEXColumn column in ParentGrid.Columns)
            {
                if (column.Visible)
                    visibleWidth += (double)column.Width.Value;
            }

            return visibleWidth;
        }

        /// <summary>
        /// Supplies the attributes of this control's own outer tag: the grid's ClientID as id, the
        /// type value, a zero width and, except while loading details, collapsed borders.
        /// </summary>
        protected override void  AddAttributesToRender(HtmlTextWriter output)
        {
            if (this.ParentGrid.UseCompactTables())
            {
                output.AddAttribute("cellspacing", "0px");
            }
            output.AddAttribute(HtmlTextWriterAttribute.Id, ParentGrid.ClientID);

            output.AddAttribute(HtmlTextWriterAttribute.Type, 3.ToString());

            output.AddStyleAttribute(HtmlTextWriterStyle.Width, "0px");
            if (!ParentGrid.IsLoadingDetails)
            {
                output.AddStyleAttribute("border-collapse", "collapse");
            }
        }

        private void UpdateFormStyle()
        {
            GridEXFormatStyle layout;
            // && binds tighter than ||, so the heading style is added when table headers are on,
            // or when column set headers are on with the UseColumnSets layout.
            if (sr.TableHeaders == InheritableBoolean.True ||
                sr.ColumnSetHeaders == InheritableBoolean.True &&
                sr.CellLayoutMode == CellLayoutMode.UseColumnSets)
            {
                layout = this.ParentGrid.StyleTableHeading;
                // The key is prefixed with the grid's ClientID so each grid registers its own
                // heading style; under CSS scrolling the height is cleared before adding.
                layout.Key = this.ParentGrid.ClientID + "Jns_TableHeading";

                if (this.ParentGrid.IsCSSScroll())
                    layout.Height = Unit.Empty;

                this.ParentGrid.FormatStyles.Add(layout);
            }

            if (sr.UnboundFilter == InheritableBoolean.True)
            {
                layout = sr.FilterRowButtonStyle;
                // Registered under a key built from the grid's ClientID, so each grid keeps its
                // own filter row button style.
                layout.Key = ParentGrid.ClientID + "Jns_UFRBS";
                ParentGrid.FormatStyles.Add(layout);
            }
        }

        /// <summary>
        /// Returns the columnHeaderLayouts Hashtable itself, so changes through this property reach
        /// the control's own table.
        /// </summary>
        internal Hashtable LayoutSchema
        {
            get
            {
                return columnHeaderLayouts;
            }
        }
    }
}
