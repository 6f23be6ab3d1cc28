/*
 * Paints the grid's row-level pieces (group rows, group headers, table headers, card rows and the
 * group-by box). Each piece picks a format style per layout cell by chaining Inherit calls and
 * hands the cell to PaintCell, which turns its bounds into a display rectangle and forwards to
 * PaintCellCore. Every painter first intersects its area with axt and skips whatever falls outside
 * it. Non-dynamic cells are painted before dynamic ones, so the dynamic ones draw on top. A
 * separate PaintCell overload serves printing: it mirrors bounds for right-to-left layouts, lets
 * owner-drawn areas raise DrawGridArea, then runs the painter's background, foreground, adornment
 * and gridline passes. Focus handling keeps ayn as the Focused value and repaints the selection
 * and the focus rectangle whenever focus is gained or lost.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Xml.Serialization;
using System.Xml.Schema;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.EditControls;
using Janus;

namespace Janus.Windows.GridEX
{
    #pragma warning disable 1591
    /// <summary>
    /// Represents a control for displaying and editing tabular hierarchical data.
    /// </summary>
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, Janus.Windows.Common.IJanusControl, Janus.Windows.Common.ITextBoxOwner
	{
		#region Internal methods
		/// <summary>
		/// Paints a group row across the full client width at the paintable's Y. Cells are styled
		/// from the table style plus the column's CellStyle, and only filter-row and empty cells
		/// pick up the selection colors. Connector lines are drawn last, over the cells.
		/// </summary>
		private void PaintGroup(
			Graphics g,
			JNSCJ paintable)
		{
			GridEXFormatStyle tableStyle = GetTableStyle(paintable.Table);
			Rectangle groupRect = new Rectangle(
				this.ClientRectangle.X,
				paintable.Bounds.Y,
				this.ClientRectangle.Width,
				paintable.Height);

			// Draw only the visible area.
			if (Rectangle.Intersect(axt, groupRect).IsEmpty)
				return;

            // rowSelectedStyle stays null unless the row is selected. With EntireRow selection it
            // is always the selected style. Otherwise it is set only when bac holds more than one
            // item or azz is null. For example, with bac.Count 1 and azz set, it stays null.
            GridEXFormatStyle rowSelectedStyle = null;
			if (paintable.GridEXRow.Selected)
			{
				if (azp == CellSelectionMode.EntireRow)
                    rowSelectedStyle = GetSelectedStyle();
                else
                    if (bac.Count > 1 || azz == null)
                        rowSelectedStyle = GetSelectedStyle();
			}
            
            foreach (JNSCK cell in paintable.Cells)
			{
                GridEXFormatStyle cellStyle = null;
                GridEXFormatStyle oldStyle = null;
                // Dynamic cells are skipped in this pass and painted in the second loop below, so
                // they end up on top of the static cells.
                if (IsDynamicElement(cell)) continue;
                // The cell's Width and Bounds are converted to a display rectangle so they can be
                // tested against axt; cells outside it are never painted.
                Rectangle cellRect = this.GetDisplayRectangle(cell.Width, cell.Bounds);
				// If not visible, skip.
				if (Rectangle.Intersect(axt, cellRect).IsEmpty)
					continue;
                // Cells with no column take the plain table style.
                if (cell.Column != null)
                    cellStyle = tableStyle.Inherit(cell.Column.CellStyle);
                else
                    cellStyle = tableStyle;
                if (paintable.Item.Selected)
                {
                    // Only filter-row and empty cells take the selected style. Even then, the cell
                    // whose column is azz in the row azy keeps its own style. For example, if azy
                    // is this row and azz is this cell's column, oldStyle is just cellStyle.
                    if (cell.Type == LayoutItemType.FilterRowCell || cell.Type == LayoutItemType.EmptyCell)
                    {
                        if ((azy != paintable.GridEXRow) ||
                            (azz == null || cell.Column != azz))
                        {
                            oldStyle = cellStyle.Inherit(rowSelectedStyle);
                        }
                        else
                        {
                            oldStyle = cellStyle;
                        }
                    }
                    else
                    {
                        oldStyle = cellStyle;
                    }
                }
                else
                {
                    oldStyle = cellStyle;
                }
				this.PaintCell(g, cell, oldStyle);
			}
			// Second pass, run only when bgp is nonzero. It repeats the same style rules for
			// dynamic cells so they are painted after, and over, the static ones.
			if (bgp != 0)
			{
                foreach (JNSCK totalRow in paintable.Cells)
                {
                    if (!IsDynamicElement(totalRow)) continue;
                    Rectangle totalRowRect = this.GetDisplayRectangle(totalRow.Width, totalRow.Bounds);
                    // If not visible, skip.
                    if (Rectangle.Intersect(axt, totalRowRect).IsEmpty)
                        continue;
                    GridEXFormatStyle totalRowStyle = null;
                    GridEXFormatStyle oldstyle = null;
                    if (totalRow.Column != null)
                        totalRowStyle = tableStyle.Inherit(totalRow.Column.CellStyle);
                    else
                        totalRowStyle = tableStyle;
                    if (paintable.Item.Selected)
                    {
                        if (totalRow.Type == LayoutItemType.FilterRowCell || totalRow.Type == LayoutItemType.EmptyCell)
                        {
                            if ((azy != paintable.GridEXRow) ||
                                (azz == null || totalRow.Column != azz))
                            {
                                oldstyle = totalRowStyle.Inherit(rowSelectedStyle);
                            }
                            else
                            {
                                oldstyle = totalRowStyle;
                            }
                        }
                        else
                        {
                            oldstyle = totalRowStyle;
                        }
                    }
                    else
                    {
                        oldstyle = totalRowStyle;
                    }
                    this.PaintCell(g, totalRow, oldstyle);
                }
            }

			// Connectors are painted after every cell so the cells cannot cover them.
			this.PaintConnectors(g, paintable);
		}

        /// <summary>
        /// When the control contains focus the result is always bdl. Without focus, bay decides:
        /// Highlight keeps bdl, HighlightInactive switches to bdm, and any other value returns
        /// null, so callers add no selection styling.
        /// </summary>
        private GridEXFormatStyle GetSelectedStyle()
        {
            if (ContainsFocus)
            {
                return bdl;
            }
            else
            {
                switch (bay)
                {
                    case HideSelection.Highlight:
                        return bdl;
                    case HideSelection.HighlightInactive:
                        return bdm;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The guard returns early when the row, its parent item, its group or the group's column
        /// is missing, because the style chain below reads the group column's GroupRowStyle.
        /// </summary>
        private void PaintGroupHeader(
			Graphics g,
			JNSCJ paintable)
		{
            if ((paintable.GridEXRow == null) || (paintable.GridEXRow.ParentItem == null) || (paintable.GridEXRow.Group == null) || (paintable.GridEXRow.Group.Column == null)) return;
			Rectangle groupHeaderRect = new Rectangle(
				this.ClientRectangle.X, paintable.Bounds.Y, 
				this.ClientRectangle.Width, paintable.Height
			);

			// If not visible, skip.
			if (Rectangle.Intersect(axt, groupHeaderRect).IsEmpty)
				return;

			// The style chain runs from the group header style, to the group column's
			// GroupRowStyle, to the row's RowStyle, and for cells with a column, to that cell's
			// FormatStyle.
			GridEXFormatStyle tableStyle = this.GetGroupHeaderStyle(paintable.Table);
			GridEXFormatStyle headerColumnStyle = tableStyle.Inherit(paintable.Item.Group.Column.GroupRowStyle);
			GridEXFormatStyle rowStyle = headerColumnStyle.Inherit(paintable.Item.RowStyle);
            GridEXFormatStyle rowSelectedStyle = null;
            // Uses the same selection rule as PaintGroup: entire-row mode, or more than one item
            // in bac, or no azz.
            if (paintable.Item.Selected)
            {
                if (azp == CellSelectionMode.EntireRow)
                    rowSelectedStyle = GetSelectedStyle();
                else
                    if (bac.Count > 1 || azz == null)
                        rowSelectedStyle = GetSelectedStyle();
            }
            else
                rowSelectedStyle = null;

            GridEXFormatStyle cellStyle = null;
            foreach (JNSCK cell in paintable.Cells)
			{
				GridEXFormatStyle oldStyle = null;
                if (IsDynamicElement(cell)) continue;
                Rectangle cellRect = this.GetDisplayRectangle(cell.Width, cell.Bounds);
				// If not visible, skip.
				if (Rectangle.Intersect(axt, cellRect).IsEmpty)
					continue;

                // The per-cell style is looked up in Item.Cells by the layout column's Index, so
                // the layout column must belong to this row's table.
                if (cell.Column != null)
                    cellStyle = rowStyle.Inherit(paintable.Item.Cells[cell.Column.Index].FormatStyle);
                else
                    cellStyle = rowStyle;

				// Only empty cells and group total cells get the selected colors; every other cell
				// type in the header keeps the row style.
				if (paintable.Item.Selected && (cell.Type == LayoutItemType.EmptyCell || cell.Type == LayoutItemType.GroupTotalCell))
					oldStyle = cellStyle.Inherit(rowSelectedStyle);
				else
					oldStyle = cellStyle;

                this.PaintCell(g, cell, oldStyle);
            }

			// Dynamic cells, such as group totals, are painted only when Dynamics is nonzero, and
			// always after the static cells.
			if (Dynamics != 0)
			{
				// Paint dynamic cells for the group, like totals on group.
                foreach (JNSCK totalRow in paintable.Cells)
                {
                    if (!IsDynamicElement(totalRow)) continue;
                    Rectangle totalRowRect = this.GetDisplayRectangle(totalRow.Width, totalRow.Bounds);
                    // If not visible, skip.
                    if (Rectangle.Intersect(axt, totalRowRect).IsEmpty)
                        continue;
                    GridEXFormatStyle oldStyle = null;
                    if (totalRow.Column != null)
                        cellStyle = rowStyle.Inherit(paintable.Item.Cells[totalRow.Column.Index].FormatStyle);
                    else
                        cellStyle = rowStyle;
                    if (paintable.Item.Selected && (totalRow.Type == LayoutItemType.EmptyCell || totalRow.Type == LayoutItemType.GroupTotalCell))
                        oldStyle = cellStyle.Inherit(rowSelectedStyle);
                    else
                        oldStyle = cellStyle;
                        
                    this.PaintCell(g, totalRow, oldStyle);
                }			
			}
		}
		
		/// <summary>
		/// Paints the column-header band of a table. Cells are painted as static cells first, then
		/// as dynamic ones.
		/// </summary>
		private void PaintTableHeader(Graphics g, JNSCJ paintable)
		{
			GridEXFormatStyle tableStyle = GetHeaderStyle(paintable.Table);
			GridEXFormatStyle style = null;
			// The area starts at the paintable's X but spans the full client width, and it is
			// clipped to axt before the visibility test.
			Rectangle tableHeaderArea = new Rectangle(paintable.Bounds.X, paintable.Bounds.Y, this.ClientRectangle.Width, paintable.Height);
			tableHeaderArea = Rectangle.Intersect(this.axt, tableHeaderArea);

			// If not visible, skip.
			if (tableHeaderArea.IsEmpty)
				return;

            foreach (JNSCK cell in paintable.Cells)
			{
                if (IsDynamicElement(cell)) continue;
                Rectangle cellRect = this.GetDisplayRectangle(cell.Width, cell.Bounds);
				// If not visible, skip.
				if (Rectangle.Intersect(axt, cellRect).IsEmpty)
					continue;

                // Style precedence: a TableHeader cell uses GetTableHeaderStyle for its item.
                // Otherwise the column's HeaderStyle is used, then the auxiliary column's
                // HeaderStyle, and if there is neither, the plain header style.
                if (cell.Type == LayoutItemType.TableHeader)
                    style = this.GetTableHeaderStyle(cell.Item);
                else
                    if (cell.Column != null)
                        style = tableStyle.Inherit(cell.Column.HeaderStyle);
                    else
                        if (cell.AuxiliaryColumn != null)
                            style = tableStyle.Inherit(cell.AuxiliaryColumn.HeaderStyle);
                        else
							style = tableStyle;
				
				this.PaintCell(g, cell, style);
			}

			// Second pass for dynamic header cells, run only when Dynamics is nonzero, using the
			// same style precedence.
			if (Dynamics != 0)
			{
                foreach (JNSCK tableHeader in paintable.Cells)
                {
                    if (!IsDynamicElement(tableHeader)) continue;
                    Rectangle tableHeaderRect = this.GetDisplayRectangle(tableHeader.Width, tableHeader.Bounds);
                    // If not visible, skip.
                    if (Rectangle.Intersect(axt, tableHeaderRect).IsEmpty)
                        continue;
                    if (tableHeader.Type == LayoutItemType.TableHeader)
                        style = this.GetTableHeaderStyle(tableHeader.Item);
                    else
                        if (tableHeader.Column != null)
                            style = tableStyle.Inherit(tableHeader.Column.HeaderStyle);
                        else
                            if (tableHeader.AuxiliaryColumn != null)
                                style = tableStyle.Inherit(tableHeader.AuxiliaryColumn.HeaderStyle);
                            else
                                style = tableStyle;
                    this.PaintCell(g, tableHeader, style);
                }			
			}
		}

		/// <summary>
		/// Paints one card: its background, then each element of CellGroup under a clip, then an
		/// optional border. Intermediate styles made by Inherit are disposed only when they differ
		/// from the style they were built from, so the caller's alternateRowStyle is never disposed
		/// here.
		/// </summary>
		private void PaintRow(
			Graphics g,
			JNSCH paintable,
			GridEXFormatStyle alternateRowStyle)
		{
            // oldStyle is the selection-aware style used by the caption and the expand box; for a
            // selected row the result of GetSelectedStyle is layered over alternateRowStyle.
            GridEXFormatStyle oldStyle;
            if (paintable.GridEXRow.Selected)
				oldStyle = alternateRowStyle.Inherit(GetSelectedStyle());
			else
				oldStyle = alternateRowStyle;

			// The table style comes from the parent row's parent item, together with axo; card
			// headers use their own base style from the same item.
			GridEXFormatStyle tableStyle = this.GetChildTableStyle(axo, paintable.Item.ParentRow.ParentItem);
			GridEXFormatStyle tableInheritStyle = this.GetCardHeaderStyle(paintable.Item.ParentRow.ParentItem);
			GridEXFormatStyle rowStyle = tableStyle.Inherit(paintable.GridEXRow.RowStyle);
			GridEXFormatStyle rowInheritStyle = rowStyle.Inherit(paintable.GridEXRow.GetFormatStyle());
            
            GridEXFormatStyle tmpStyle;
            GridEXFormatStyle cellStyle;
            GridEXFormatStyle cellInheritStyle;
            GridEXFormatStyle cardCaptionStyle;
            GridEXFormatStyle tmpInherit;
            GridEXFormatStyle tmpOldStyle;
            GridEXFormatStyle tmpOldStyle2;

			Rectangle rowBounds = this.GetDisplayRectangle(paintable.CardRect, true);

            // The whole CardRect is filled with the row's brush first; when GetBrush returns null,
            // no fill is drawn.
            Brush b = rowInheritStyle.GetBrush(rowBounds);
            if (b != null)
                g.FillRectangle(b, rowBounds);
            
            // Clip is set to RowRect grown by one pixel on every side, so no element can paint
            // outside the card. For example, RowRect 10,20,100,50 gives a clip of 9,19,102,52. The
            // previous clip is saved and restored at the end.
            rowBounds = this.GetDisplayRectangle(paintable.RowRect, true);
            rowBounds.Inflate(1, 1);
            Region r = new Region(rowBounds);
            Region initialclip = g.Clip;
            g.Clip = r;
			foreach (JNSCK rowCell in paintable.CellGroup)
			{
                switch (rowCell.Type)
                {
                    // For card headers, LineAlignment is reset to Empty whenever both the
                    // control's HeaderFormatStyle and the column's HeaderStyle leave it Empty.
                    // This undoes any value that tableInheritStyle passed down.
                    case LayoutItemType.CardHeader:
                        tmpInherit = tableInheritStyle.Inherit(rowCell.Column.HeaderStyle);
                        if (HeaderFormatStyle.LineAlignment == TextAlignment.Empty && rowCell.Column.HeaderStyle.LineAlignment == TextAlignment.Empty)
                        {
                            tmpInherit.LineAlignment = TextAlignment.Empty;
                        }
                        PaintCell(g, rowCell, tmpInherit);
                        if (tmpInherit != tableInheritStyle)
							tmpInherit.Dispose();
                        break;
                    // Card cell chain: the row style (plus bcy for Link columns), then the
                    // column's CellStyle, then the cell's GetFormatStyle, then the cell's
                    // FormatStyle, then bcx when IsCellUpdated is true for the item. After
                    // painting, each link is disposed only if Inherit produced a new object.
                    case LayoutItemType.CardCell:
                        if (rowCell.Column != null)
                        {
                            if (rowCell.Column.ColumnType == ColumnType.Link)
                                tmpOldStyle = rowInheritStyle.Inherit(bcy);
                            else
                                tmpOldStyle = rowInheritStyle;
                            tmpStyle = tmpOldStyle.Inherit(rowCell.Column.CellStyle);
                            cellStyle = tmpStyle.Inherit(paintable.GridEXRow.Cells[rowCell.Column.Index].GetFormatStyle());
                            cellInheritStyle = cellStyle.Inherit(paintable.GridEXRow.Cells[rowCell.Column.Index].FormatStyle);
                            if (IsCellUpdated(paintable.Item))
                            {
                                tmpOldStyle2 = cellInheritStyle.Inherit(bcx);
                            }
                            else
                            {
                                tmpOldStyle2 = cellInheritStyle;
                            }
                            PaintCell(g, rowCell, tmpOldStyle2);
                            if (tmpOldStyle2 != cellInheritStyle)
                                tmpOldStyle2.Dispose();
                            if (cellInheritStyle != cellStyle)
                                cellInheritStyle.Dispose();
                            if (cellStyle != tmpStyle)
                                cellStyle.Dispose();
                            if (tmpStyle != tmpOldStyle)
                                tmpStyle.Dispose();
                            if (tmpOldStyle != rowInheritStyle)
                                tmpOldStyle.Dispose();
                        }
                        else
                            this.PaintCell(g, rowCell, rowInheritStyle);
                        break;
                    case LayoutItemType.CardSelector:
                        // The card selector always starts from a fresh default style, ignoring the
                        // row and selection styles.
                        GridEXFormatStyle selectorStyle = new GridEXFormatStyle();
                        PaintCell(g, rowCell, selectorStyle);
                        break;
                    case LayoutItemType.CardCaption:
                        // The caption layers the row's own format style over the selection-aware
                        // oldStyle, so a selected card shows its selection color in the caption.
                        cardCaptionStyle = oldStyle.Inherit(paintable.GridEXRow.GetFormatStyle());
                        PaintCell(g, rowCell, cardCaptionStyle);
                        break;
                    case LayoutItemType.CardExpandBox:
                        PaintCell(g, rowCell, oldStyle);
                        break;
                    default:
                        PaintCell(g, rowCell, tableStyle);
                        break;
                }
			}
			// Row styles are released once every element is painted. The reference comparisons
			// make sure tableStyle itself is never disposed.
			if (rowInheritStyle != rowStyle)
			{
				rowInheritStyle.Dispose();
				rowInheritStyle = null;
			}
            if (rowStyle != tableStyle)
            {
                rowStyle.Dispose();
                rowStyle = null;
            }

			// Borders are drawn only when bar is set, and in one of two ways depending on
			// iq.a().f().ajv.
			if (this.bar)
			{
                if (iq.a().f().ajv)
                {
                    // Draws the left, bottom and right edges, but not the top, in the Gridline
                    // color. For example, CardRect 0,0,100,50 grows to 101x51, giving lines at
                    // x=0, y=50 and x=100.
                    Color gridlineColor = iq.a().f().a().a(GridColors.Gridline);
                    Pen gridlinePen = new Pen(gridlineColor);
                    Rectangle cardRect = this.GetDisplayRectangle(paintable.CardRect, true);
                    if (cardRect.Height > 0)
                    {
                        cardRect.Width += 1;
                        cardRect.Height += 1;
                        g.DrawLine(gridlinePen, cardRect.Left, cardRect.Bottom - 1, cardRect.Left, cardRect.Top);
                        g.DrawLine(gridlinePen, cardRect.Left, cardRect.Bottom - 1, cardRect.Right - 1, cardRect.Bottom - 1);
                        g.DrawLine(gridlinePen, cardRect.Right - 1, cardRect.Top, cardRect.Right - 1, cardRect.Bottom - 1);
                        gridlinePen.Dispose();
                    }
                }
                else
                {
                    // Otherwise a pen in oldStyle's back color is passed to JNSBA.a with RowRect
                    // grown by one pixel, matching the clip region.
                    Pen p = new Pen(oldStyle.BackColor);
                    Rectangle r2 = this.GetDisplayRectangle(paintable.RowRect, true);
                    r2.Inflate(1, 1);
                    JNSBA.a(g, p, r2);
                    p.Dispose();
                    p = null;
                }
			}

			// oldStyle is disposed only when it was created by Inherit above.
			if (oldStyle != alternateRowStyle)
				oldStyle.Dispose();

			// The original clip is restored after the border, because the border is drawn under
			// the card clip.
			g.Clip = initialclip;
			initialclip.Dispose();
			r.Dispose();
			r = null;
		}

        /// <summary>
        /// Mirrors a rectangle horizontally inside printHelper.PrintArea when RightToLeft is Yes;
        /// Top and Height are kept. For example, PrintArea X=50, Width=500 and bounds X=70,
        /// Width=100 give offset 20 and a new X of 550-20-100=430. Left-to-right bounds are
        /// returned unchanged.
        /// </summary>
        internal Rectangle TransformRectangleForRightToLeft(GridEXPrintDocument printHelper, Rectangle bounds)
        {
            if (RightToLeft == RightToLeft.Yes)
            {
                Rectangle printArea = printHelper.PrintArea;
                int offset = bounds.X - printArea.X;
                Rectangle mirrored = new Rectangle(printArea.Right - offset - bounds.Width, bounds.Top, bounds.Width, bounds.Height);
                return mirrored;
            }
            return bounds;
        }

        private bool ShouldPrintCellBackground()
        {
            // Cell backgrounds are printed when axv is null or when its PrintCellBackground flag
            // is set.
            if (axv == null || axv.PrintCellBackground)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Printing path for one cell. Bounds are mirrored first, so owner-draw handlers and
        /// painters receive the final page rectangle. Before the painter is chosen by a(paintable),
        /// azq and azr are copied into the painter source as ail and aik; if no painter is
        /// returned, nothing is printed.
        /// </summary>
        internal void PaintCell(Graphics e, GridEXPrintDocument printHelper, JNSCK paintable, GridEXFormatStyle inheritStyle, Rectangle bounds)
        {
            bounds = TransformRectangleForRightToLeft(printHelper, bounds);
            // Get the inherit style.
            GridEXFormatStyle style = inheritStyle.Inherit(printHelper);
            
            JNSAZ o = printHelper.Painters.a();
            o.ail = azq;
            o.aik = azr;
            JNSBJ staticPainter = o.a(paintable);
            if (staticPainter != null)
            {
                // Determine the style for this cell.
                switch (paintable.Type)
                {
                    // Row headers and new-row or total-row separators are restyled from
                    // printHelper's header style, and group indents from its indent style.
                    // Connector types keep the inherited style.
                    case LayoutItemType.RowHeader:
                    case LayoutItemType.NewRowSeparator:
                    case LayoutItemType.TotalRowSeparator:
                        style = printHelper.GetHeaderStyle(paintable.Item).Inherit(printHelper);
                        break;

                    case LayoutItemType.GroupIndent:
                        style = printHelper.GetGroupIndentStyle(paintable, false).Inherit(printHelper);
                        break;

                    case LayoutItemType.Connector:
                        break;

                    case LayoutItemType.GroupByBoxConnector:
                        break;
                }
                     
                // Allow owner-drawn painting.
                bool handled = false;
                // For owner-drawn areas, the font is cloned before going into
                // DrawGridAreaEventArgs, and the painter is attached as ae.a. If the handler sets
                // Handled, the background and foreground are skipped, but adornments and gridlines
                // are still painted.
                if (OwnerDrawArea(paintable))
                {
                    System.Drawing.Font clonedFont = (System.Drawing.Font)staticPainter.GetFont(style).Clone();
                    DrawGridAreaEventArgs ae = new DrawGridAreaEventArgs(e, bounds, clonedFont, style, staticPainter.GetStringFormat(paintable, style), paintable, this);
                    ae.a = staticPainter;
                    OnDrawGridArea(ae);
                    if (ae.Handled)
                        handled = true;
                }
                // The background also depends on printHelper.PrintCellBackground, so this flag can
                // suppress it even when no handler ran.
                if (!handled)
                    if (printHelper.PrintCellBackground)
                        staticPainter.PaintBackground(e, paintable, style, bounds, false, false);

                // The foreground rectangle is computed from the painter's layout even when the
                // handler took over, because adornments and gridlines use the same bounds.
                Rectangle layoutBounds = staticPainter.GetForegroundRect(bounds, paintable, style);

                if (!handled)
                    staticPainter.PaintForeground(e, paintable, style, layoutBounds, false, false);

                staticPainter.PaintAddornments(e, paintable, style, bounds);

                // ajz is set from printHelper's painter source just before the gridline pass.
                staticPainter.ajz = printHelper.Painters.a().a();

                // At the end we need to output gridlines.
                staticPainter.PaintGridlines(e, paintable, bounds);
            }
        }
        
        #endregion
        private bool UseClassicPaint()
        {
            // Returns true only when axv exists and has TranslateSystemColors set.
            if (axv != null && axv.TranslateSystemColors)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Decides whether a layout element raises the owner-draw event. Area types (caption,
        /// group-by box parts, group rows, row headers, preview rows, separators, table headers)
        /// test control-wide flags in bcs. Cell-like types test the column's OwnerDrawnMode and
        /// return false when there is no column. For example, a column with only the Cells flag is
        /// owner-drawn as a grid cell but not as a card cell. Types not listed return false.
        /// </summary>
        private bool OwnerDrawArea(JNSCK column)
		{
			switch (column.Type)
			{
                case LayoutItemType.CardCaption:
                    return ((this.bcs & GridEXOwnerDrawnArea.CardCaption) != 0);

                case LayoutItemType.GroupByBoxBackground:
                    return ((this.bcs & GridEXOwnerDrawnArea.GroupByBoxBackground) != 0);
					
                case LayoutItemType.GroupHeaderRow:
					return ((this.bcs & GridEXOwnerDrawnArea.GroupRow) != 0);

                case LayoutItemType.CardCell:
                    if (column.Column != null)
                        if ((column.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.CardCell) == ColumnOwnerDrawnMode.CardCell)
                            return true;
                    break;

                case LayoutItemType.Cell:
                    if (column.Column != null)
                        if ((column.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.Cells) == ColumnOwnerDrawnMode.Cells)
                            return true;
                    break;

                case LayoutItemType.CardHeader:
                    if (column.Column != null && ((column.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.CardHeader) != 0))
                        return true;
                    break;

                // Group-by box headers share the ColumnHeader flag, so a column whose headers are
                // owner-drawn is also owner-drawn in the group-by box.
                case LayoutItemType.GroupByBoxHeader:
                case LayoutItemType.ColumnHeader:
                    if (column.Column != null)
                        if ((column.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.ColumnHeader) != 0)
                            return true;
                    break;

                case LayoutItemType.GroupTotalCell:
                    if (column.Column != null)
                        if ((column.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.GroupTotalCell) != 0)
                            return true;
                    break;

                case LayoutItemType.TotalRowCell:
                    if (column.Column != null)
                        if ((column.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.TotalRowCell) != 0)
                            return true;
                    break;

                case LayoutItemType.FilterRowCell:
                    if (column.Column != null)
                        if ((column.Column.OwnerDrawnMode & ColumnOwnerDrawnMode.FilterRowCell) != 0)
                            return true;
                    break;
				
                case LayoutItemType.RowHeader:
					if ((this.bcs & GridEXOwnerDrawnArea.RowHeaders) != 0)
						return true;
					break;

				case LayoutItemType.GroupByBoxInfo:
					if ((this.bcs & GridEXOwnerDrawnArea.GroupByBoxInfoText) != 0)
						return true;
					break;

				case LayoutItemType.GroupByBoxTableHeader:
					if ((this.bcs & GridEXOwnerDrawnArea.GroupByBoxTableInfo) != 0)
						return true;
					break;

				case LayoutItemType.PreviewRow:
					if ((this.bcs & GridEXOwnerDrawnArea.PreviewRows) != 0)
						return true;
					break;
				
                case LayoutItemType.NewRowSeparator:
                case LayoutItemType.TotalRowSeparator:
                    if ((this.bcs & GridEXOwnerDrawnArea.NewAndTotalRowSeparators) != 0)
						return true;
					break;

                case LayoutItemType.TableHeader:
					if ((this.bcs & GridEXOwnerDrawnArea.TableHeaders) != 0)
						return true;
					break;
			}

			return false;
		}
		#region GetValidIndexTo Members
		/// <summary>
		/// Setting this property only acts when the value changes. The old element is cleared and
		/// repainted, then the new one is marked current and repainted. Assigning the same element
		/// again does nothing, so repeating a spin requires assigning another value in between.
		/// </summary>
		private JNSCK selectedHeader
		{
			get
			{
				return this.ayo;
			}

            set
            {
				if (ayo != value)
				{
					if (ayo != null)
					{
                        ayo.IsCurrent = false;
						PaintCommonArea(ayo);
					}
					ayo = value;
					if (ayo != null)
					{
                        ayo.IsCurrent = true;
						PaintCommonArea(ayo);
                        switch (ayo.Type)
                        {
                            default:
                                break;
                            case LayoutItemType.CellDropDownButton:
                                if (bae != null)
                                {
                                    // Update flushes pending painting so the pressed button is
                                    // visible before the drop-down opens.
                                    this.Update();
                                    bae.OpenDropDown();
                                }
                                break;

                            case LayoutItemType.CellUpButton:
                            case LayoutItemType.CellDownButton:
                                // Up and down buttons spin bae's numeric edit box one step per
                                // assignment; nothing happens if bae has no such box.
                                if (bae != null)
                                {
                                    EditControls.UpDownBase c = bae.GetNumericEditBox();
                                    if (c != null)
                                    {
                                        if (ayo.Type == LayoutItemType.CellDownButton)
                                        {
                                            c.DownSpin();
                                        }
                                        else
                                        {
                                            c.UpSpin();
                                        }
                                    }
                                }
                                break;

                        }
					}
				}
			}
		}

		/// <summary>
		/// When aze is set, the drop target either highlights itself or gets an inverted black
		/// rectangle. Which one is chosen depends on whether aze supports drag-drop for iq.a().
		/// </summary>
		private void GetValidIndexTo(Graphics g)
		{
			if (aze != null)
			{
                if (aze.SupportsDragDrop(iq.a()))
                {
                    aze.IsCurrent = true;
                    PaintCommonArea(aze);
                    this.Update();
                }
                else
                {
                    // The rectangle is clipped to the client area and converted to screen
                    // coordinates, since FillReversibleRectangle works in screen space. Drawing
                    // the same rectangle again reverses it.
                    Rectangle destinationRect = this.GetDisplayRectangle(aze.Width, aze.Bounds);
                    destinationRect = Rectangle.Intersect(destinationRect, ClientRectangle);
                    destinationRect.Location = this.PointToScreen(destinationRect.Location);
                    ControlPaint.FillReversibleRectangle(destinationRect, Color.Black);
                }
			}
		}


		#endregion

		/// <summary>
		/// Draws focus rectangles for the current row and/or current cell. It does nothing when azy
		/// is null or the control lacks focus. When g is null, a Graphics is created here and
		/// disposed at the end, unless the control is disposed or being disposed.
		/// </summary>
		private void PaintControllingRectangle(Graphics g, JNSCJ paintable)
		{
            if (this.azy == null || !ContainsFocus)
                return;
			bool disposeGraphics = false;
			if (g == null)
			{
				if (this.IsDisposed || this.Disposing)
					return;
				disposeGraphics = true;
				g = this.CreateGraphics();
			}
            
            // The row rectangle is drawn in entire-row mode, when there is no azz, when bac holds
            // several items, or for group header rows.
            if (azp == CellSelectionMode.EntireRow || azz == null || bac.Count > 1 || paintable.RowType == LayoutRowType.GroupHeaderRow)
            {
                Rectangle rect = GetDisplayRectangle(paintable.RowSelectedArea, Dynamics == 0);
                if (rect.Width > 0 && rect.Height > 0)
                {
                    // Clamps the rectangle horizontally to the client area. For example, with a
                    // client of 0..300 and rect X=-20, Width=400, it becomes X=0, Width=380, and
                    // then Width=300.
                    if (rect.Left < ClientRectangle.Left)
                    {
                        rect.Width = rect.Right - ClientRectangle.Left;
                        rect.X = ClientRectangle.Left;
                    }
                    if (rect.Right > ClientRectangle.Right)
                    {
                        rect.Width = ClientRectangle.Right - rect.X;
                    }

                    // The gridline mode from paintable.Table.a() trims the rectangle. Both,
                    // Horizontal and RowOutline take one pixel off the height. None, Horizontal
                    // and RowOutline take one off the width. So Horizontal and RowOutline trim
                    // both, and Vertical trims neither.
                    if (paintable.Table.a() == GridLines.Both || paintable.Table.a() == GridLines.Horizontal || paintable.Table.a() == GridLines.RowOutline)
                    {
                        rect.Height -= 1;
                    }
                    if (paintable.Table.a() == GridLines.None || paintable.Table.a() == GridLines.Horizontal || paintable.Table.a() == GridLines.RowOutline)
                    {
                        rect.Width -= 1;
                    }

                    PaintFocusRectangle(g, rect, this.bcf, false);
                }
            }

            // The cell rectangle is drawn independently of the row rectangle, so both can appear
            // at once. It is trimmed by a pixel on the last cell or last row.
            if (azz != null)
            {
                JNSCK selectedCell = paintable.b(azz);
                if (selectedCell != null)
                {
                    Rectangle rect = this.GetDisplayRectangle(selectedCell.Width, selectedCell.Bounds);
                    if (selectedCell.IsLastCell())
                        rect.Width -= 1;
                    if (selectedCell.LastRow())
                        rect.Height -= 1;
                    FocusStyle style = this.bcf;
                    PaintFocusRectangle(g, rect, style, true);
                }
            }

			// Only a Graphics created by this method is disposed; a caller's Graphics is left
			// alone.
			if (disposeGraphics)
			{
                g.Dispose();
				g = null;
			}
		}

		/// <summary>
		/// Dotted style uses a 50% black-and-white hatch pen. Solid uses the HotElementBorder color
		/// when iq.a().i().aju is Office2003, and otherwise the back color of bdl. Any other
		/// FocusStyle draws nothing.
		/// </summary>
		private void PaintFocusRectangle(Graphics g, Rectangle focusRect, FocusStyle focus, bool cellRect)
		{
            if (focus == FocusStyle.Dotted)
            {
                Color dotColor = Color.Black;
                Color backColor = Color.White;
                HatchBrush hb = new HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50, dotColor, backColor);
                Pen p = new Pen(hb);
                JNSBA.a(g, p, focusRect);
                p.Dispose();
                hb.Dispose();
            }
            else
                if (focus == Janus.Windows.GridEX.FocusStyle.Solid)
                {
                    System.Drawing.Pen pen;
                    if (iq.a().i().aju == Janus.Windows.GridEX.VisualStyle.Office2003)
                    {
                        
                        pen = new Pen(iq.a().i().a().a(GridColors.HotElementBorder));
                        
                    }
                    else
                    {
                        pen = new Pen(bdl.BackColor);

                    }

                    JNSBA.a(g, pen, focusRect);
                    pen.Dispose();
                    pen = null;
				}
		}

		#region Protected Methods
		/// <summary>
		/// Raises the <see cref="Control.GotFocus">Control.GotFocus</see> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data</param>
		protected override void OnGotFocus(EventArgs e)
		{
			// ayn blocks repeat handling, so base.OnGotFocus runs once until OnLostFocus clears
			// ayn. aym is raised only for the duration of the JNSBA.caq call on the visible
			// editor.
			if (!this.ayn)
			{
				this.ayn = true;
				base.OnGotFocus(e);

				if (this.bae != null && this.bae.Visible && !this.bae.Focused)
				{
					this.aym = true;
                    JNSBA.caq(this.bae);
					this.aym = false;
				}
				this.PaintSelection(azy);
				this.RefreshFocusRectangle();
				return;
			}
			// Later focus notifications, for example when focus returns from the editor, skip the
			// event and the repaint and only pass focus on to a visible editor.
			if (this.bae != null && this.bae.Visible)
			{
				this.aym = true;
                JNSBA.caq(this.bae);
				this.aym = false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the control has input focus.
		/// </summary>
		public override bool Focused
		{
			// Reports ayn rather than the window's focus. Because OnLostFocus returns early while
			// ContainsFocus is true, this stays true while a child editor holds focus.
			get { return this.ayn; }
		}

		/// <summary>
		/// Raises the <see cref="Control.LostFocus">Control.LostFocus</see> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data</param>
		protected override void OnLostFocus(EventArgs e)
		{
			// Header-selection and column-resize captures are released first, even when focus only
			// moves to a child control.
			if (azb)
				ReleaseCaptureSelectHeaders(true);
			if (azg)
				ReleaseCaptureResizeColumns(true);

			if (ContainsFocus)
				return;

			// Runs only once focus has left the control and all its children; the selection, the
			// focus rectangle and the hot element are then repainted or cleared.
			this.ayn = false;
			base.OnLostFocus(e);
			this.PaintSelection(azy);
			this.RefreshFocusRectangle();
			this.SetHotElement(null);
		}

		#endregion

		#region Painting Rows and Columns Header

		private Rectangle infoRectangle
		{
			get
			{
				// Returns a strip ayi pixels tall at the top of the client area when azk is set
				// and ayi is at least 1; otherwise it returns Empty. For example, ayi 30 gives the
				// client X, Y and width with a height of 30.
				if (this.azk && this.ayi >= 1)
				{
					Rectangle headerRectangle = this.ClientRectangle;
					headerRectangle.Height = this.ayi;

					return headerRectangle;
				}
				else return Rectangle.Empty;
			}
		}

		internal void PaintGroupByBoxInfo(Graphics g, bool isOld)
		{
			Rectangle groupBounds = this.infoRectangle;
			// Nothing to draw if not visible.
			if (groupBounds.IsEmpty)
				return;

			GridEXFormatStyle formatStyle;
			// Check clipping first, before drawing.
			if (!Rectangle.Intersect(this.axt, groupBounds).IsEmpty)
			{
				formatStyle = GetGroupByBoxStyle();
				
				// The background is painted through a layout element built on the spot, with no
				// group and no column.
				this.PaintCellCore(g, new JNSCK(LayoutItemType.GroupByBoxBackground, (JNSCG)null, (GridEXColumn)null), formatStyle, groupBounds);
			}
		}

        /// <summary>
        /// Paints the group-by box by dispatching each element on its type. The band spans the full
        /// client width and is skipped when it is outside axt.
        /// </summary>
        private void PaintGroupByBox(Graphics g, JNSCJ paintable)
		{
            Rectangle groupBounds = new Rectangle(ClientRectangle.X, paintable.Bounds.Y, ClientRectangle.Width, paintable.Height);

			if (!Rectangle.Intersect(this.axt, groupBounds).IsEmpty)
			{
				foreach (JNSCK subPaintable in paintable.Cells)
				{
					if (subPaintable.Type == LayoutItemType.GroupByBoxInfo)
					{
						GridEXFormatStyle formatStyle = GetGroupByBoxInfoStyle(subPaintable.Item);
						this.PaintCell(g, subPaintable, formatStyle);
					}
					else if (subPaintable.Type == LayoutItemType.GroupByBoxHeader)
					{
						GridEXFormatStyle viewKindStyle = GetHeaderStyle(subPaintable.Item);
						// A group-by box header layers its group column's HeaderStyle over the
						// header style, so the entry looks like that column's header.
						GridEXFormatStyle style = viewKindStyle.Inherit(subPaintable.Group.Column.HeaderStyle);
						this.PaintCell(g, subPaintable, style);
					}
					else if (subPaintable.Type == LayoutItemType.GroupByBoxConnector)
					{
						Rectangle r = this.GetDisplayRectangle(subPaintable.Width, subPaintable.Bounds);
                        // Passing Rectangle.Empty lets PaintConnectorLines center its own junction
                        // point in the element.
                        this.PaintConnectorLines(g, subPaintable, r, Rectangle.Empty);
					}
					else if (subPaintable.Type == LayoutItemType.GroupByBoxTableHeader)
					{
						GridEXFormatStyle formatStyle = GetGroupByBoxInfoStyle(subPaintable.Item);
				        this.GetDisplayRectangle(subPaintable.Width, subPaintable.Bounds);
						this.PaintCell(g, subPaintable, formatStyle);
						// The table-header style is disposed right after painting.
						formatStyle.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Draws connector lines from the edges of bounds toward a junction box, using
		/// BorderAllignament flags to choose the sides. The shared WindowFrame system pen is used
		/// and not disposed.
		/// </summary>
		private void PaintConnectorLines(Graphics g, JNSCK paintable, Rectangle bounds, Rectangle desizeRect)
		{
            System.Drawing.Pen connectorPen = System.Drawing.SystemPens.WindowFrame;

            // An empty desizeRect becomes an 8x8 box centered in bounds, then collapses to a
            // zero-size point at its center. For example, bounds 0,0,20,20 give box 6,6 and point
            // 10,10.
            if (desizeRect.IsEmpty)
            {
			    desizeRect = new Rectangle(0, 0, 8, 8);

                // Center on bounds.
                desizeRect.X = bounds.X + (bounds.Width - desizeRect.Width) / 2;
                desizeRect.Y = bounds.Y + (bounds.Height - desizeRect.Height) / 2;

                desizeRect.X += desizeRect.Width / 2;
                desizeRect.Y += desizeRect.Height / 2;
                desizeRect.Width = 0;
                desizeRect.Height = 0;
            }

			if ((paintable.BorderAllignament & BorderFlags.ConnectorLeft) != 0)
			{
				// Under right-to-left the left and right flags swap sides, so the connector
				// mirrors along with the layout.
				if (RightToLeft == RightToLeft.No)
					g.DrawLine(connectorPen, bounds.Left, desizeRect.Top + desizeRect.Height / 2, desizeRect.Left - 1, desizeRect.Top + desizeRect.Height / 2);
				else
					g.DrawLine(connectorPen, desizeRect.Right, desizeRect.Top + desizeRect.Height / 2, bounds.Right, desizeRect.Top + desizeRect.Height / 2);
			}
			if ((paintable.BorderAllignament & BorderFlags.ConnectorTop) != 0)
			{
				// The top line starts CellLevel pixels below bounds.Top rather than at the edge.
				g.DrawLine(connectorPen, desizeRect.Left + desizeRect.Width / 2, bounds.Top + paintable.CellLevel, desizeRect.Left + desizeRect.Width / 2, desizeRect.Top - 1);
			}
			if ((paintable.BorderAllignament & BorderFlags.ConnectorRight) != 0)
			{
				if (RightToLeft == RightToLeft.No)
					g.DrawLine(connectorPen, desizeRect.Right, desizeRect.Top + desizeRect.Height / 2, bounds.Right, desizeRect.Top + desizeRect.Height / 2);
				else
					g.DrawLine(connectorPen, bounds.Left, desizeRect.Top + desizeRect.Height / 2, desizeRect.Left - 1, desizeRect.Top + desizeRect.Height / 2);
			}
			if ((paintable.BorderAllignament & BorderFlags.ConnectorBottom) != 0)
			{
				g.DrawLine(connectorPen, desizeRect.Left + desizeRect.Width / 2, desizeRect.Bottom, desizeRect.Left + desizeRect.Width / 2, bounds.Bottom);
			}
		}

		#endregion

		#region Private Helper Methods

		private void PaintCell(Graphics e, JNSCK paintable, GridEXFormatStyle inheritStyle)
		{
			// Converts the element's Width and Bounds to a display rectangle before painting; the
			// other overload takes bounds already computed.
			Rectangle bounds = this.GetDisplayRectangle(paintable.Width, paintable.Bounds);
            this.PaintCellCore(e, paintable, inheritStyle, bounds);
		}

		internal void PaintCell(Graphics e, JNSCK paintable, GridEXFormatStyle inheritStyle, Rectangle bounds)
		{
			this.PaintCellCore(e, paintable, inheritStyle, bounds);
		}
		#endregion
	}
}
#pragma warning restore 1591
