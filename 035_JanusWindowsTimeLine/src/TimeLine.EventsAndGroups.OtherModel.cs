// Members of TimeLine.EventsAndGroups.cs, left out of the build. They are written against
// another build's model of the rows (RenderedItem, layoutRows, firstRow, itemsLayoutInfo) that no
// part holds; the built control lays its rows out with BuildLayoutRows() and BuildRowList() on layoutEngine, rows and firstVisibleRow,
// and TimeLine.EventsAndGroups.cs calls those instead. The project leaves this file out of the build.
// TimeLine.EventsAndGroups.cs's header told of UpdateLayout in these first-commit lines:
/*
 * while ignoreChangeEvents holds the item. UpdateLayout rebuilds the rendered rows from layoutRows
 * according to group expansion, clamps the first visible row, gives every row its bounds, lays out
 * the items and sets the vertical scroll range. Expand, collapse, prefix and text-rendering
 * changes all end in UpdateLayout or UpdateView, and Reset restores every default at once.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Runtime;
using Janus.Data;
using Janus.Windows;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine;
using Janus.Windows.TimeLine.Data;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
	public partial class TimeLine
	{
		/// <summary>
		/// Measures all rows again and then rebuilds the layout and the view. It does nothing while
		/// itemsLayoutInfo is null.
		/// </summary>
		internal void RecalculateItems()
		{
			if (itemsLayoutInfo != null)
			{
				Graphics g = CreateGraphics();
				// Measurement starts one pixel below the top offset inside the client area.
				// UpdateLayout and calculateVisibleRows use the same starting point, so measured
				// and positioned rows line up.
				int top = GetTopOffset() + ClientRectangle.Top + 1;
				this.MeasureRows(g, layout.RootRow.Rows, itemsLayoutInfo, top);
				// CreateGraphics returns a new Graphics on each call, so this one is disposed as
				// soon as measuring is done.
				g.Dispose();
				g = null;
				UpdateLayout();
				UpdateView();
			}
		}

		/// <summary>
		/// Expands all the groups in the TimeLine control
		/// </summary>
        public void ExpandGroups()
        {
            // Any pending layout is run first, so layoutRows is up to date before every group row
            // in it is expanded. A single UpdateLayout and repaint follow.
            if (layoutUpdating) PerformPendingLayout();
            foreach (RenderedItem item in layoutRows)
            {
                if (item.Type == RowType.Group)
                    item.Row.Expanded = true;
            }
            UpdateLayout();
            Invalidate();
        }
		/// <summary>
		/// Collapses all the groups in the TimeLine control
		/// </summary>
        public void CollapseGroups()
        {
            // Same order as ExpandGroups, but every group row is collapsed.
            if (layoutUpdating) PerformPendingLayout();
            foreach (RenderedItem item in layoutRows)
            {
                if (item.Type == RowType.Group)
                    item.Row.Expanded = false;
            }
            UpdateLayout();
            Invalidate();
        }

		/// <summary>
		/// Counts how many rendered rows, starting at firstRow's index, fit completely above the
		/// client bottom. Each row advances by its height minus one, so adjacent rows overlap by
		/// one pixel. Example: with RowHeight 20, a starting y of 21 and a bottom of 100, rows
		/// start at 21, 40, 59 and 78; the next would end at 116, so the count is 4.
		/// </summary>
		private int calculateVisibleRows()
		{				
			int startRow = 0;
			if (firstRow != null)
				startRow = firstRow.Index;
						
			int currentY = GetTopOffset() + ClientRectangle.Top + 1;
			int count = 0;
            // Before the first UpdateLayout there is no rendered list, and the count is 0.
            if (_renderedItems != null)
            {
                for (int i = startRow; i < _renderedItems.Count; i++)
                {
                    RenderedItem item = (RenderedItem)_renderedItems[i];
                    if (item.Type == RowType.Group)
                    {
                        if (currentY + GroupRowHeight - 1 > ClientRectangle.Bottom)
                            break;
                        currentY += GroupRowHeight - 1;
                    }
                    else
                    {
                        if (currentY + RowHeight - 1 > ClientRectangle.Bottom)
                            break;
                        currentY += RowHeight - 1;
                    }
                    count++;
                }
            }
			return count;
		}
		/// <summary>
		/// Rebuilds the rendered rows and rowsArray, the list of items to place, from layoutRows.
		/// It then clamps the first visible index, assigns bounds to every row, lays out the items
		/// and sets the vertical scroll range.
		/// </summary>
		private void UpdateLayout()
		{	
			if (layoutUpdating)
				PerformPendingLayout();
	
            // Both lists are created anew on each call. Rows that are not added here keep the
            // empty bounds given to them below.
            _renderedItems = new ArrayList();
            rowsArray = new ArrayList();

			// With no layout rows, the empty area begins at the client bottom. The method returns
			// before the scroll range and scroll bar are touched, so they keep their previous
			// state.
			if (layoutRows == null || layoutRows.Count == 0)
			{
				emptyAreaTop = ClientRectangle.Bottom;
				return;
			}
			// lastVisible says whether the rows that follow belong to an expanded group. It starts
			// true, so records that come before any group are shown. lastGroupIndex is the group
			// level of the last group row taken.
			bool lastVisible = true;
			int lastGroupIndex = 0;
			int firstVisibleIndex = 0;
            if (firstRow != null)
                firstVisibleIndex = firstRow.Index;
			foreach (RenderedItem rowBase in layoutRows)
			{
				rowBase.Bounds = Rectangle.Empty;
				if (rowBase.Type == RowType.Group)
				{
					// A group row is considered only when the rows under the previous group are
					// visible, or when its level is the same as or outer to that group's. Example:
					// if an outer group at level 0 is collapsed, its level-1 subgroups are
					// skipped, and the next level-0 group is shown again.
					if (rowBase.Row.Group != null && (lastVisible || 
						rowBase.Row.Group.Index <= lastGroupIndex))
					{
						rowBase.Index = _renderedItems.Count;
                        // The group row itself is listed unless it belongs to the last group level
                        // and ShowLastGroupAsRowHeader is on. In that case the row is not listed,
                        // and lastVisible is set to true so its items are still collected.
                        if (rowBase.Row.Group != null && rowBase.Row.Group.Index != Groups.Count - 1
                            || ShowLastGroupAsRowHeader == false)
                        {
                            _renderedItems.Add(rowBase);
                            lastVisible = rowBase.IsExpanded;
                        }
                        else
                        {
                            lastVisible = true;
                        }
						lastGroupIndex = rowBase.Row.Group.Index;
						// The items of a visible group are queued for layout, and each one records
						// the rendered row it will be drawn in.
						if (rowBase.Row.Group != null && lastVisible)
                        {
                            foreach (JanusRow _row in rowBase.Row.Rows)
                            {
                                JanusDataRow row = _row as JanusDataRow;
                                // Only visible data rows that have a DataHolder whose Tag is an
                                // ItemTag contribute an item.
                                if (row != null && row.Visible && row.DataHolder != null)
                                {
                                    ItemTag tag = row.DataHolder.Tag as ItemTag;
                                    if (tag != null)
                                    {
                                        // In header mode the items take the group's own index.
                                        // Otherwise they take the index one past it, the row right
                                        // after the listed group row. Example: a group listed at
                                        // index 3 puts its items in row 4.
                                        if (ShowLastGroupAsRowHeader)
                                            tag.Item.RowIndex = rowBase.Index;
                                        else
                                            tag.Item.RowIndex = rowBase.Index + 1;
                                        rowsArray.Add(tag.Item);
                                    }
                                }
                            }
						}
					}
				}
				else
				{
					// Record rows are listed only while the enclosing group is visible.
					if (lastVisible && rowBase.Type == RowType.Record)
					{
						rowBase.Index = _renderedItems.Count;
						_renderedItems.Add(rowBase);
					}
				}
			}
			int top = GetTopOffset() + ClientRectangle.Top + 1;
			int visibleRows = calculateVisibleRows();
			// If not even one row fits from the current first row, scrolling returns to the top
			// and the count is taken again.
			if (visibleRows <= 0 && layoutRows.Count > 0)
			{
				firstVisibleIndex = 0;
				firstRow = layoutRows.GetRow(firstVisibleIndex);
				visibleRows = calculateVisibleRows();		
			}
			top = GetTopOffset() + ClientRectangle.Top + 1;
			// A first index past the last full page is pulled back to the final page, then kept
			// within 0 and layoutRows.Count - 1.
			if (firstVisibleIndex > 0 && firstVisibleIndex > layoutRows.Count - visibleRows)
			{
				firstVisibleIndex = layoutRows.Count - visibleRows;
				if (firstVisibleIndex < 0)
					firstVisibleIndex = 0;
				if (firstVisibleIndex > layoutRows.Count - 1)
					firstVisibleIndex = layoutRows.Count - 1;
				firstRow = layoutRows.GetRow(firstVisibleIndex);
			}
			
			// The same clamp is applied against the rendered count. Example: with 10 rendered
			// rows, 4 visible and a first index of 8, the first index becomes 6.
			if (_renderedItems.Count - visibleRows > 0 && firstVisibleIndex > _renderedItems.Count - visibleRows)
				firstVisibleIndex = _renderedItems.Count - visibleRows;
			// This loop ends after at most one assignment, because the new value is never above
			// the count. A negative result is raised to 0 on the next line.
			while (firstVisibleIndex > _renderedItems.Count) 
				firstVisibleIndex = _renderedItems.Count - visibleRows;
			if (firstVisibleIndex < 0)
				firstVisibleIndex = 0;

            // The forward pass stacks rows downward from the first visible one. Rows that fall
            // past the bottom still get bounds below the client area.
            for (int i = firstVisibleIndex; i < _renderedItems.Count; i++)
            {
                RenderedItem layoutEl = (RenderedItem)_renderedItems[i];
                if (layoutEl.Type == RowType.Group)
                {
                    int left = ClientRectangle.Left + indentWidth * layoutEl.Level;
                    layoutEl.Bounds = new Rectangle(left, top, ClientRectangle.Right - left, GroupRowHeight);
                    top += GroupRowHeight - 1;
                }
                else
                {
                    int left = ClientRectangle.Left + indentWidth * layoutEl.Level;
                    layoutEl.Bounds = new Rectangle(left, top, ClientRectangle.Right - left, RowHeight);
                    if (layoutEl.Row != null)
                    {
                        // An item's bounds move to the row's new top while keeping their left,
                        // width and height. Empty item bounds stay empty.
                        Rectangle oldRect = layoutEl.ItemBounds;
                        if (!oldRect.IsEmpty)
                            layoutEl.ItemBounds = new Rectangle(layoutEl.ItemBounds.Left,
									top,
									layoutEl.ItemBounds.Width,
									layoutEl.ItemBounds.Height);
                    }
                    top += RowHeight - 1;
                }
            }
            // emptyAreaTop is where the rows stop, and the unused area of the control begins
            // there.
            emptyAreaTop = top;
            top = GetTopOffset() + ClientRectangle.Top + 1;
            // The backward pass stacks the rows before the first visible one upward from the top
            // offset, so they get bounds above the client area.
            for (int i = firstVisibleIndex - 1; i >= 0; i--)
            {
                RenderedItem layoutEl = (RenderedItem)_renderedItems[i];
                if (layoutEl.Type == RowType.Group)
                {
                    int left = ClientRectangle.Left + indentWidth * layoutEl.Level;
                    top -= GroupRowHeight - 1;
                    layoutEl.Bounds = new Rectangle(left, top, ClientRectangle.Right - left, GroupRowHeight);
                }
                else
                {
                    int left = ClientRectangle.Left + indentWidth * layoutEl.Level;
                    top -= RowHeight - 1;
                    layoutEl.Bounds = new Rectangle(left, top, ClientRectangle.Right - left, RowHeight);
                    if (layoutEl.Row != null)
                    {
                        Rectangle oldRect = layoutEl.ItemBounds;
                        if (!oldRect.IsEmpty)
                            layoutEl.ItemBounds = new Rectangle(layoutEl.ItemBounds.Left,
									top,
									layoutEl.ItemBounds.Width,
									layoutEl.ItemBounds.Height);
                    }
                }
            }
            // Without groups, every visible root row that has an item adds that item to row 0, so
            // all bars share the first row.
            if (Groups.Count == 0)
            {
                foreach (JanusRow _row in layout.RootRow.Rows)
                {
                    if (_row.Visible)
                    {
                        TimeLineItem item = ItemRowHelper.GetItem(_row);
                        if (item != null)
                        {
                            item.RowIndex = 0;
                            rowsArray.Add(item);
                        }
                    }
                }
            }
            // LayoutItems runs only after rowsArray has been completely filled by both branches
            // above.
            LayoutItems();
            if (firstRow == null) firstRow = (RenderedItem)_renderedItems[0];
            else if (firstRow.Index > _renderedItems.Count-1) firstRow = (RenderedItem)_renderedItems[_renderedItems.Count-1];

            // The scroll range runs from 0 to the last rendered index, with a page size of
            // visibleRows and the position at firstRow.Index. The bar is hidden when every row
            // fits. Example: 12 rows with 5 visible shows it, while 4 rows with 5 visible hides
            // it.
            SetVerticalParameters(0, _renderedItems.Count - 1, visibleRows, firstRow.Index);
            if (visibleRows >= _renderedItems.Count)
                SetVScrollBar(false);
            else
                SetVScrollBar(true);
        }
	}
}
