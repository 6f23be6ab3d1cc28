/*
 * Lists, as header-like items painted by the grid preview, one of three things: the table's
 * columns that belong to no column set, its hidden columns under manual cell layout, or otherwise
 * its hidden column sets. RefreshItems rebuilds everything from the table. It collects the
 * matching entries, copies the preview's appearance into the border style, measures one item
 * height and lays out items from topIndex downward. It then sizes the control to visibleItemCount
 * rows and sets the scroll range. Scrolling calls SetTopIndex, which rebuilds again, and mouse
 * input marks hot and pressed items and passes a press to the column set designer or the preview.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Designer.Design;
using Janus.Web.GridEX.Designer.Internal;

namespace Janus.Web.GridEX.Designer
{
	/// <summary>
	/// Nothing is listed until SetGridPreview is called: while the preview is null, RefreshItems
	/// only sets itemCount to zero and stops.
	/// </summary>
	internal class HiddenItemsList : BorderedScrollControl
	{
        private GridEXPreview gridPreview;
        /// <summary>
        /// Number of rows the control's height is sized for; 8 by default.
        /// </summary>
        private int visibleItemCount = 8;
        private GridEXLayoutGrid columnSetDesigner;
		private bool showUngroupedColumns;
        private GridEXTable table;
        /// <summary>
        /// Pixel height of one item, replaced by MeasureItemHeight on every rebuild.
        /// </summary>
        private int itemHeight = 16;
        private int itemCount;
        private LayoutRow layoutRow;
        /// <summary>
        /// Index of the first matching entry that gets an item; entries before it get none.
        /// </summary>
        private int topIndex;
        /// <summary>
        /// pressedItem and hotItem are items of layoutRow whose yc and yb flags are set to true
        /// while they are held.
        /// </summary>
        private LayoutItem pressedItem;
        private LayoutItem hotItem;
		
		public HiddenItemsList() {
            AllowDrop = true;
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
		}
		 protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
		[global::System.Runtime.CompilerServices.SpecialName]
		internal GridEXPreview GetGridPreview() {
			return gridPreview;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetGridPreview(GridEXPreview value) {
			if(gridPreview != value) {
				gridPreview = value;
				// The preview's style is shared with this list so both draw alike. value must be a
				// non-null BorderedScrollControl, otherwise the cast or the call throws.
				base.SetControlStyle(((BorderedScrollControl)gridPreview).GetControlStyle());
				RefreshItems();
			}
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		internal GridEXLayoutGrid GetColumnSetDesigner() {
			return columnSetDesigner;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetColumnSetDesigner(GridEXLayoutGrid value) {
			columnSetDesigner = value;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetVisibleItemCount() {
			return visibleItemCount;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetVisibleItemCount(int value) {
			if(visibleItemCount != value) {
				visibleItemCount = value;
				RefreshItems();
			}
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		internal bool GetShowUngroupedColumns() {
			return showUngroupedColumns;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetShowUngroupedColumns(bool value) {
			if(showUngroupedColumns != value) {
				showUngroupedColumns = value;
				RefreshItems();
			}
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public GridEXTable GetTable() {
			return table;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetTable(GridEXTable value) {
			if(table != value) {
				table = value;
				// A new table resets topIndex to 0, so the list starts at its first entry.
				topIndex = 0;
				RefreshItems();
			}
		}

		/// <summary>
		/// Builds the items again before repainting, so the columns the column set form takes out of
		/// or puts into sets show.
		/// </summary>
		public override void Refresh() {
			RefreshItems();
			base.Refresh();
		}

		public void RefreshItems() {
			// itemCount ends as the total number of matching entries, not the number of items
			// built.
			itemCount = 0;

			if(gridPreview != null) {
			if(showUngroupedColumns)
            {
                if (table != null)
                {
                    // Two passes: the first counts the entries to size the array, and the second
                    // fills it in table order.
                    foreach (GridEXColumn column in table.Columns)
                    {
                        if (column.ColumnSet == null)
                            itemCount++;

                    }

                    GridEXColumn[] columns = new GridEXColumn[itemCount];


                    int index = 0;
                    foreach (GridEXColumn ungroupedColumn in table.Columns)
                    {
                        if (ungroupedColumn.ColumnSet == null)
                        {
                            columns[index] =ungroupedColumn;
                            index++;
                        }
                    }

                    // The border follows the table's appearance: Sunken or Raised gives Sunken,
                    // the Light variants give SunkenLight3D, and anything else gives Flat. Because
                    // SetBorderStyle lays the control out again, the client area read below
                    // already reflects the new border width.
                    PaintGridEXFormatStyle formatStyle = gridPreview.a(table);

                    switch (formatStyle.Appearance)
                    {
                        case Appearance.Sunken:
                        case Appearance.Raised:
                            base.SetBorderStyle(BorderStyle.Sunken);
                            break;
                        case Appearance.SunkenLight:
                        case Appearance.RaisedLight:
                            base.SetBorderStyle(BorderStyle.SunkenLight3D);
                            break;
                        default:
                            base.SetBorderStyle(BorderStyle.Flat);
                            break;
                    }

                    itemHeight = MeasureItemHeight();
                    // A new row is built every time, so items from an earlier rebuild, including a
                    // hot or pressed one, are no longer in layoutRow.
                    this.layoutRow = new LayoutRow(LayoutRowType.ColumnHeader, this.table);
                        
                    int itemTop = this.GetClientArea().Top;
                    int itemWidth = this.GetClientArea().Width;
                    // Items start at topIndex and stack down from the client top. For example,
                    // with topIndex 2, item height 20 and client top 2, the third entry gets y 2
                    // and the fourth y 22. Every remaining entry gets an item, even those below
                    // the visible rows.
                    for (int i = topIndex; i < columns.Length; i++)
                    {
                        GridEXColumn itemColumn = columns[i];

                        LayoutItem item = new LayoutItem(LayoutItemType.ColumnHeader, layoutRow, itemColumn);
                        item.Rectangle = new Rectangle(0, itemTop, itemWidth, itemHeight);
                        itemTop += itemHeight;

                        layoutRow.Headers.Add(item);
                    }

                }
                }
                else
                {
					// With no table set, the preview's p() table is taken and kept, so later
					// rebuilds go on using it.
					if(table == null)
						table = gridPreview.p();
				
					if(table != null)
						if(table.CellLayoutMode == CellLayoutMode.UseColumnSets) {
							foreach(GridEXColumn hiddenColumn in table.Columns)
								if(!hiddenColumn.Visible)
									itemCount++;
					
							GridEXColumn[] hiddenColumns = new GridEXColumn[itemCount];
					
							int hiddenIndex = 0;
							foreach(GridEXColumn invisibleColumn in table.Columns)
								if(!invisibleColumn.Visible) {
									hiddenColumns[hiddenIndex] = invisibleColumn;
									hiddenIndex++;
								}
					
							PaintGridEXFormatStyle columnFormatStyle = gridPreview.a(table);
					
							switch(columnFormatStyle.Appearance) {
								case Appearance.Sunken:
								case Appearance.Raised:
									base.SetBorderStyle(BorderStyle.Sunken);
									break;
								case Appearance.SunkenLight:
								case Appearance.RaisedLight:
									base.SetBorderStyle(BorderStyle.SunkenLight3D);
									break;
								default:
									base.SetBorderStyle(BorderStyle.Flat);
									break;
							}
					
							itemHeight = MeasureItemHeight();
							layoutRow = new LayoutRow(LayoutRowType.ColumnHeader, table);

							int top = this.GetClientArea().Top;
							int width = this.GetClientArea().Width;
					
							for(int cnt = topIndex; cnt < hiddenColumns.Length; cnt++) {
								GridEXColumn column = hiddenColumns[cnt];
					
								LayoutItem columnItem = new LayoutItem(LayoutItemType.ColumnHeader, layoutRow, column);
					
								columnItem.Rectangle = new Rectangle(0, top, width, itemHeight);
								top += itemHeight;
					
								layoutRow.Headers.Add(columnItem);
							}
						}
						else {
							int cnt3 = 0;
					
							foreach(GridEXColumnSet columnSet in table.ColumnSets)
								if(!columnSet.Visible)
									cnt3++;
					
							GridEXColumnSet[] columnSets = new GridEXColumnSet[cnt3];
					
							int cnt4 = 0;
							foreach(GridEXColumnSet hiddenColumnSet in table.ColumnSets)
								if(!hiddenColumnSet.Visible) {
									columnSets[cnt4] = hiddenColumnSet;
									cnt4++;
								}
					
							PaintGridEXFormatStyle columnSetFormatStyle = gridPreview.a(table);
					
							switch(columnSetFormatStyle.Appearance) {
								case Appearance.Sunken:
								case Appearance.Raised:
									base.SetBorderStyle(BorderStyle.Sunken);
									break;
								case Appearance.SunkenLight:
								case Appearance.RaisedLight:
									base.SetBorderStyle(BorderStyle.SunkenLight3D);
									break;
								default:
									base.SetBorderStyle(BorderStyle.Flat);
									break;
							}
					
							itemHeight = MeasureItemHeight();
					
							layoutRow = new LayoutRow(LayoutRowType.ColumnHeader, table);
					
							int setTop = this.GetClientArea().Top;
							int setWidth = this.GetClientArea().Width;
					
							for(int cnt2 = topIndex; cnt2 < columnSets.Length; cnt2++) {
								GridEXColumnSet columnSet3 = columnSets[cnt2];
					
								// Column set items carry no column; the set itself goes into ya.
								LayoutItem addedLayout = new LayoutItem(LayoutItemType.ColumnSetHeader, layoutRow, null);
					
								addedLayout.ColumnSet = columnSet3;
								addedLayout.Rectangle = new Rectangle(0, setTop, setWidth, itemHeight);
								setTop += itemHeight;
					
								layoutRow.Headers.Add(addedLayout);
							}
						}
			}

			if(layoutRow != null) {
				layoutRow.ItemOffsetPoint = new Point(this.borderWidth, this.borderWidth);
				int borderHeight = this.borderWidth * 2;

				// The height fits exactly visibleItemCount rows plus the border. For example, a
				// border of 1, item height 20 and 8 rows give 162.
				this.Height = borderHeight + itemHeight * visibleItemCount;

				// The range runs from 0 to itemCount-1, with visibleItemCount-1 passed as the
				// itemHeight argument. Scrolling is required only when entries outnumber rows; for
				// example, 10 entries and 8 rows give a range of 0 to 9 with the bar required.
				base.SetVerticalScrollRange(0, itemCount - 1, visibleItemCount - 1, topIndex);
				base.SetVerticalScrollRequired(itemCount > visibleItemCount);
			}
			this.Invalidate();
			SetTopIndex(topIndex);
			}
		}

		#region OnScrollBarScroll

		/// <summary>
		/// Both vertical codes set topIndex from the bar's f(); the horizontal codes are ignored.
		/// </summary>
		protected internal override void OnScrollBarScroll(int scrollCode) {
			switch(scrollCode) {
				case VerticalScrollChanged:
				case VerticalThumbTrack:
					this.SetTopIndex(GetVerticalScrollBar().GetValue());
					break;
			}
		}
		#endregion
		#region OnPaint

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
			// The client area is filled even when there is no preview or table.
			e.Graphics.FillRectangle(controlStyle.WindowBrush, GetClientArea());

            if (gridPreview != null && table != null)
            {

                // E() and B() bracket the drawing. Each item is painted by the preview's d() with
                // the table's format style at its stored rectangle, and aeu() is called on the
                // style afterwards.
                gridPreview.E();
				
                PaintGridEXFormatStyle evalFormatStyle = gridPreview.a(this.table);
				
				foreach(LayoutItem layoutItem in layoutRow.Headers)
					gridPreview.d(e.Graphics, layoutItem, evalFormatStyle,
						layoutItem.Rectangle);
				
				evalFormatStyle.DisposeResources();
				
				// A null theme always takes DrawBorder's unthemed path.
				base.DrawBorder(e.Graphics, null);
				gridPreview.B();
			}
		}
		#endregion

		[global::System.Runtime.CompilerServices.SpecialName]
		public int GetTopIndex() {
			return topIndex;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetTopIndex(int value) {
			// Clamps to the range 0 to itemCount-visibleItemCount. The lower clamp runs second, so
			// with fewer entries than rows the result is 0. For example, 10 entries, 8 rows and a
			// value of 5 give 2.
			if(value > itemCount - visibleItemCount)
				value = itemCount - visibleItemCount;

			if(value < 0)
				value = 0;

			if(topIndex != value) {
				topIndex = value;
				// Rebuilds first so the items are placed for the new top, then moves the bar to
				// match.
				RefreshItems();

				GetVerticalScrollBar().SetValue(topIndex);
				Invalidate();
			}
		}

		/// <summary>
		/// Takes the larger of two heights, the format style's font height passed through JNSAC.a
		/// plus 2 and the height of gridPreview.f() plus 2, then adds 2 more. For example, 13 and
		/// 16 give max(15, 18) + 2 = 20.
		/// </summary>
		private int MeasureItemHeight() {
            PaintGridEXFormatStyle evalFormatStyle = gridPreview.a(table);
            System.Drawing.Graphics g = CreateGraphics();

            int fs_height = PaintHelper.Round(evalFormatStyle.GetFont(gridPreview.Font).GetHeight(g)) + 2;
          
            int pm_height = gridPreview.f().Height + 2;
            if (fs_height < pm_height)
                fs_height = pm_height;
            fs_height = fs_height + 2;

            g.Dispose();
            return fs_height;
        }

		[global::System.Runtime.CompilerServices.SpecialName]
		private LayoutItem GetPressedItem() {
			return pressedItem;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		private void SetPressedItem(LayoutItem value) {
            if (pressedItem != value)
            {
                if (pressedItem != null)
                    pressedItem.yc = false;

                pressedItem = value;

                // Pressing an item clears the hot item, so at most one of the two flags is on.
                if (pressedItem != null)
                {
                SetHotItem((LayoutItem)null);
                    pressedItem.yc = true;
                }
                Invalidate();
            }
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		private LayoutItem GetHotItem() {
			return hotItem;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		private void SetHotItem(LayoutItem value) {
            if (hotItem != value)
            {
                if (hotItem != null)
                    hotItem.yb = false;

                hotItem = value;

                if (hotItem != null)
                    hotItem.yb = true;

                Invalidate();
            }
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown (e);

			// The hit test uses aeq() rather than xv, and the first item containing the point
			// wins. Update() paints the pressed look before the press goes on, with the point
			// relative to the item. The press goes to the column set designer when listing columns
			// without a set, so SetColumnSetDesigner must have been called in that mode; otherwise
			// it goes to the preview.
			if(layoutRow != null && gridPreview != null)
				foreach(LayoutItem layoutItem in layoutRow.Headers) {
					Rectangle bounds = layoutItem.RenderRectangle;

					if(bounds.Contains(e.X, e.Y)) {
						this.SetPressedItem(layoutItem);
						this.Update();

						if(showUngroupedColumns)
							columnSetDesigner.DragDetachedColumn(layoutItem, e.X - bounds.X, e.Y - bounds.Y);
						else
							gridPreview.a(layoutItem, e.X - bounds.X, e.Y - bounds.Y);

						break;
					}
				}
		}
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove (e);

            // The hot item is the first item under the pointer, or null, so moving off every item
            // clears it.
            LayoutItem layoutItem = null;

            if (layoutRow != null && gridPreview != null)
                foreach (LayoutItem layoutItem2 in layoutRow.Headers)
                {
                    Rectangle bounds = layoutItem2.RenderRectangle;

                    if (bounds.Contains(e.X, e.Y))
                    {
                        layoutItem = layoutItem2;
                        break;
                    }
                }

            this.SetHotItem(layoutItem);
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp (e);

			// Any button release clears the pressed item, wherever the pointer is.
			this.SetPressedItem(null);
		}

		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave (e);

			SetHotItem(null);
		}

		internal void ClearPressedItem() {
			// Clears the pressed flag and repaints, the same as a mouse-up.
			this.SetPressedItem(null);
		}
	}
}
