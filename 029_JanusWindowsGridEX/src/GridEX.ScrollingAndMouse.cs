/*
 * Handles scrolling, header clicks, check-box toggles and mouse input for the grid. Horizontal
 * small scroll steps are moved to column header edges. Row and column moves first try
 * TryFastVerticalScroll or TryFastHorizontalScroll, which shift the pixels already in the paintBuffer
 * buffer through ScrollBuffer and paint only the uncovered strip through PaintInvalidatedArea;
 * they return false whenever a shift cannot be done. HandleMouseDown records the click count, the
 * pressed item, the selection anchor and a drag rectangle in fields. OnMouseUp reads those fields
 * to decide clicks, sorting, check toggles and links, then clears them. While a selection drag is
 * outside the rows, ExtendMouseSelection and a timer keep scrolling and extending the selection.
 */
using System;
using System.Configuration;
using System.Configuration.Provider;
using System.Drawing;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Export;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Data;
using System.Runtime.ConstrainedExecution;
namespace Janus.Windows.GridEX
{
	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, ISupportFilterEditor, IPersistComponentSettings, IDropListOwner
	{
		#region scrolling

		/// <summary>
		/// Returns the horizontal scroll position of the column header that starts before the current position.
		/// </summary>
		private int GetPreviousColumnScrollPosition()
		{
			// A value of -1 means no usable column edge was found, and at the end it becomes a
			// fixed 20-pixel step back from horizontalScrollOffset.
			int position = -1;
			// This Graphics is used only to build the header layout row and is disposed before the
			// result is returned.
			Graphics g = this.CreateGraphics();
			Janus.Windows.GridEX.Internal.LayoutItem previous = null;
			Janus.Windows.GridEX.Internal.LayoutItem next = null;

			if (this.RootTable != null)
			{
				GridEXFormatStyle style1 = GetHeaderFormatStyle(this.RootTable);
				Janus.Windows.GridEX.Internal.LayoutRowInfo rl = this.RootTable.Layout(g, (JanusRow)null, (JanusRow)null, style1, GetFrozenColumnCount(), true);
				int offset = GetFrozenWidth(rl);
				Rectangle bounds;

				// Only column and empty headers whose baq flag is set take part. next records any
				// header whose right edge passes horizontalScrollOffset, and previous keeps the header starting
				// furthest right among those that begin before horizontalScrollOffset + offset.
				foreach (Janus.Windows.GridEX.Internal.LayoutItem co in rl.items)
				{
					if (co.ItemType == Internal.LayoutItemType.ColumnHeader ||
						co.ItemType == Internal.LayoutItemType.EmptyHeader)
					{
						if (co.Scrollable)
						{
							bounds = co.GetBounds();
							if (bounds.Right > horizontalScrollOffset)
								next = co;

							// Example: with horizontalScrollOffset = 300, offset = 0 and headers starting at 0, 120
							// and 250, the header at 250 wins and 250 is returned.
							if (bounds.X < horizontalScrollOffset + offset)
							{
								if (previous != null && previous.GetBounds().X >= bounds.X)
									continue;

								previous = co;
								position = bounds.X - offset;
							}
						}
					}
				}

				// If no header starts before the position, the result is 0. If no header reaches
				// past horizontalScrollOffset, the result falls back to horizontalScrollOffset - 20.
				if (previous == null)
					position = 0;
				else if (next == null)
					position = -1;
			}

			g.Dispose();

			if (position == -1)
				return horizontalScrollOffset - 20;
			return position;
		}

		protected internal override void OnScrollBarScrollEvent(ScrollEventArgs e)
		{
			base.OnScrollBarScrollEvent(e);

			// Only horizontal small steps in table view with vp at -1 are changed. Increments take
			// their value from GetNextColumnScrollPosition(), and decrements move back to the previous column start.
			if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll && this.View == View.TableView && vp == -1)
			{
				if (e.Type == ScrollEventType.SmallIncrement)
				{
					e.NewValue = GetNextColumnScrollPosition();
					return;
				}

				if (e.Type == ScrollEventType.SmallDecrement)
					e.NewValue = GetPreviousColumnScrollPosition();
			}
		}

		/// <summary>
		/// Indicates whether the drawn content can be shifted instead of being repainted.
		/// </summary>
		private bool CanUseFastScroll()
		{
			// The shift is refused while va is set, when paintBuffer is null, when there is a background
			// image or an owner-drawn background, when an empty grid has info text to show, or
			// when bodyLayoutRows holds a group header or group total row.
			if (va)
				return false;
			if (paintBuffer == null)
				return false;
			if (watermarkImage.Image != null)
				return false;
			if (this.BackgroundImage != null)
				return false;
			if ((this.OwnerDrawnAreas & GridEXOwnerDrawnArea.Background) != 0)
				return false;
			if (this.RowCount == 0 && builtInTextList[GridEXBuiltInText.EmptyGridInfo].Length > 0)
				return false;

			if (bodyLayoutRows != null)
			{
				foreach (Janus.Windows.GridEX.Internal.LayoutRowInfo layoutRow in bodyLayoutRows)
				{
					if (layoutRow.rowType == Internal.LayoutRowType.GroupHeaderRow ||
						layoutRow.rowType == Internal.LayoutRowType.GroupTotalRow)
						return false;
				}
			}

			return true;
		}

		private bool TryFastHorizontalScroll(int oldPosition, int newPosition)
		{
			if (!CanUseFastScroll() || GetFrozenColumnCount() != 0 || base.IsRightToLeft())
				return false;

			Rectangle area = this.ClientRectangle;

			// The shifted area is narrowed so it starts below the lowest column header row in topLayoutRows,
			// and header pixels are not moved here. For example, a header at Y 0 with height 24
			// turns a 200-pixel client area into Y 24, height 176.
			if (topLayoutRows != null)
			{
				int bottom;
				foreach (Janus.Windows.GridEX.Internal.LayoutRowInfo layoutRow in topLayoutRows)
				{
					if (layoutRow.rowType == Internal.LayoutRowType.ColumnHeader)
					{
						bottom = layoutRow.Location.Y + layoutRow.Height;
						if (bottom > area.Y)
						{
							area.Height = area.Bottom - bottom;
							area.Y = bottom;
						}
					}
				}
			}

			// dx is positive when the position decreases, so pixels move right. Going from 100 to
			// 140 gives dx = -40.
			int dx = oldPosition - newPosition;
			this.ScrollBuffer(dx, 0, area, true);
			bH();
			return true;
		}

		/// <summary>
		/// Nothing happens when bG() is empty or paintBuffer is null. va is true only during the e(...)
		/// call, and CanUseFastScroll refuses while va is set, so no shift can start during this
		/// paint.
		/// </summary>
		private void PaintInvalidatedArea()
		{
			if (bG().IsEmpty || paintBuffer == null)
				return;

			this.a(bG());
			va = true;
			this.e(paintBuffer.Graphics);
			va = false;
			b(Rectangle.Empty);
		}

		/// <summary>
		/// Returns false without shifting when the jump is at least as large as the span of rows on
		/// screen. For example, first row 10, last visible row 30 and new first row 35 give a delta
		/// of 25, which is at least 20.
		/// </summary>
		private bool TryFastVerticalScroll(int oldFirstRow, int newFirstRow)
		{
			if (!CanUseFastScroll())
				return false;

			int lastVisible = LastVisibleRow(false);
			int visibleCount = lastVisible - oldFirstRow;
			int delta = newFirstRow - oldFirstRow;

			if (Math.Abs(delta) >= visibleCount || bodyLayoutRows == null || newFirstRow < 0 || newFirstRow >= this.RowCount)
				return false;

			Rectangle clientBefore = this.ClientRectangle;

			// Scrolling down: the layout row of the new first row is looked up before
			// e(newFirstRow) and the calls that follow, and the change in its Y gives the distance
			// to shift.
			if (newFirstRow > oldFirstRow)
			{
				if (!IsPositionShown(newFirstRow))
					return false;

				// Pending invalid areas are painted first, so the pixels about to be moved are
				// current.
				PaintInvalidatedArea();
				if (paintBuffer == null)
					return false;

				GridEXRow row = GetRow(newFirstRow);
				Janus.Windows.GridEX.Internal.LayoutRowInfo layoutRow = null;
				// Any row type not listed leaves layoutRow null, and the fast path is given up.
				switch (row.RowType)
				{
					case RowType.GroupFooter:
						layoutRow = bodyLayoutRows.Find(Internal.LayoutRowType.GroupTotalRow, row.GetJanusRow(), false);
						break;
					case RowType.GroupHeader:
						layoutRow = bodyLayoutRows.Find(Internal.LayoutRowType.GroupHeaderRow, row.GetJanusRow(), false);
						break;
					case RowType.NewRecord:
						layoutRow = bodyLayoutRows.Find(Internal.LayoutRowType.NewRow, row.GetJanusRow(), false);
						break;
					case RowType.Record:
						layoutRow = bodyLayoutRows.Find(Internal.LayoutRowType.DataRow, row.GetJanusRow(), false);
						break;
					case RowType.TotalRow:
						layoutRow = bodyLayoutRows.Find(Internal.LayoutRowType.TotalRow, row.GetJanusRow(), false);
						break;
				}

				if (layoutRow == null)
					return false;

				int oldTop = layoutRow.Location.Y;

				previousLayoutRows = bodyLayoutRows.Clone();
				this.TopIndex = newFirstRow;
				layoutCurrent = false;
				ValidateWindow();
				this.a(paintBuffer.Graphics);
				if (previousLayoutRows != null)
				{
					previousLayoutRows.Clear();
					previousLayoutRows = null;
				}

				int newTop = layoutRow.Location.Y;
				// shift is how far the row moved up. For example, oldTop 180 and newTop 60 give
				// 120. A shift of zero or less returns false.
				int shift = oldTop - newTop;
				int scrollTop = bodyRowsTop;

				if (shift > 0)
				{
					ValidateWindow();
					// Pixels from bodyRowsTop down to bodyRowsBottom move up by shift. ScrollBuffer then invalidates
					// and paints the strip uncovered at the bottom.
					Rectangle scrollArea = this.ClientRectangle;
					scrollArea.Y = scrollTop;
					scrollArea.Height = bodyRowsBottom - scrollTop;
					this.ScrollBuffer(0, -shift, scrollArea, true);

					Rectangle invalidArea;
					// If the row did not land exactly at bodyRowsTop, the band from bodyRowsTop to newTop is painted
					// as well.
					if (newTop != bodyRowsTop)
					{
						invalidArea = this.ClientRectangle;
						invalidArea.Y = bodyRowsTop;
						invalidArea.Height = newTop - bodyRowsTop;
						this.Invalidate(invalidArea);
						PaintInvalidatedArea();
					}

					if (bottomLayoutRows != null && bottomLayoutRows.Count > 0)
					{
						invalidArea = this.ClientRectangle;
						invalidArea.Y = bodyRowsBottom;
						invalidArea.Height = this.Height - bodyRowsBottom;
						this.Invalidate(invalidArea);
						PaintInvalidatedArea();
					}

					bH();
				}
				else
				{
					return false;
				}
			}
			else if (newFirstRow < oldFirstRow)
			{
				// Scrolling up: the old first row is measured instead, because it moves down by
				// shift. The region from oldTop to bodyRowsBottom moves down, which uncovers oldTop to oldTop
				// + shift, and the band above oldTop is painted separately.
				if (!IsPositionShown(oldFirstRow))
					return false;

				PaintInvalidatedArea();

				GridEXRow row = GetRow(oldFirstRow);
				Janus.Windows.GridEX.Internal.LayoutRowInfo layoutRow = null;
				switch (row.RowType)
				{
					case RowType.GroupFooter:
						layoutRow = bodyLayoutRows.Find(Internal.LayoutRowType.GroupTotalRow, row.GetJanusRow(), false);
						break;
					case RowType.GroupHeader:
						layoutRow = bodyLayoutRows.Find(Internal.LayoutRowType.GroupHeaderRow, row.GetJanusRow(), false);
						break;
					case RowType.NewRecord:
						layoutRow = bodyLayoutRows.Find(Internal.LayoutRowType.NewRow, row.GetJanusRow(), false);
						break;
					case RowType.Record:
						layoutRow = bodyLayoutRows.Find(Internal.LayoutRowType.DataRow, row.GetJanusRow(), false);
						break;
					case RowType.TotalRow:
						layoutRow = bodyLayoutRows.Find(Internal.LayoutRowType.TotalRow, row.GetJanusRow(), false);
						break;
				}

				if (layoutRow == null)
					return false;

				int oldTop = layoutRow.Location.Y;

				previousLayoutRows = bodyLayoutRows.Clone();
				this.TopIndex = newFirstRow;
				layoutCurrent = false;
				t();
				if (previousLayoutRows != null)
				{
					previousLayoutRows.Clear();
					previousLayoutRows = null;
				}

				int newTop = layoutRow.Location.Y;
				int shift = newTop - oldTop;
				int scrollTop = oldTop;

				if (shift > 0)
				{
					ValidateWindow();
					Rectangle scrollArea = this.ClientRectangle;
					scrollArea.Y = scrollTop;
					scrollArea.Height = bodyRowsBottom - scrollTop;
					this.ScrollBuffer(0, shift, scrollArea, true);

					Rectangle invalidArea;
					if (oldTop != bodyRowsTop)
					{
						invalidArea = this.ClientRectangle;
						invalidArea.Y = bodyRowsTop;
						invalidArea.Height = oldTop - bodyRowsTop;
						this.Invalidate(invalidArea);
						PaintInvalidatedArea();
					}

					if (bottomLayoutRows != null && bottomLayoutRows.Count > 0)
					{
						invalidArea = this.ClientRectangle;
						invalidArea.Y = bodyRowsBottom;
						invalidArea.Height = this.Height - bodyRowsBottom;
						this.Invalidate(invalidArea);
						PaintInvalidatedArea();
					}

					bH();
				}
				else
				{
					return false;
				}
			}

			// The shifted pixels match the old client size, so any change of the client rectangle
			// during the relayout invalidates the whole control.
			if (clientBefore != this.ClientRectangle)
				this.Invalidate();

			return true;
		}

		/// <summary>
		/// Shifts the drawn content of the given area and returns the area uncovered by the shift.
		/// </summary>
		private Rectangle ScrollBuffer(int dx, int dy, Rectangle area, bool invalidate)
		{
			// With no movement, an empty rectangle is returned and the buffer is not touched.
			if (dy == 0 && dx == 0)
				return Rectangle.Empty;

			// Unmanaged code permission is asserted for the native call and reverted in the
			// finally block.
			SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			permission.Assert();
			try
			{
				UnsafeNativeMethods.RECT_1 scrollRect = default(UnsafeNativeMethods.RECT_1);
				scrollRect.left = area.Left;
				scrollRect.top = area.Top;
				scrollRect.right = area.Right;
				scrollRect.bottom = area.Bottom;
				UnsafeNativeMethods.RECT_1 clipRect = scrollRect;

				// The device context comes from the paintBuffer buffer's Graphics. It is released right
				// after the call, because the Graphics cannot be drawn with while its HDC is held.
				Graphics g = paintBuffer.Graphics;
				IntPtr hdc = g.GetHdc();
				UnsafeNativeMethods.ScrollDC(hdc, dx, dy, ref scrollRect, ref clipRect, IntPtr.Zero, ref scrollRect);
				g.ReleaseHdc(hdc);

				// An odd shift flips the 0/1 rendering origin on that axis and an even shift
				// leaves it unchanged. Hatch patterns drawn later into the uncovered strip then
				// keep the same parity as the moved pixels.
				if (dy % 2 != 0)
					ToggleRenderingOriginY();
				if (dx % 2 != 0)
					ToggleRenderingOriginX();

				// The returned rectangle is the uncovered strip, and dy takes precedence when both
				// shifts are nonzero. For example, dy = -30 on an area spanning 100 to 400 gives Y
				// 370 with height 30.
				if (dy != 0)
				{
					if (dy < 0)
					{
						area.Y = area.Bottom + dy;
						area.Height = -dy;
					}
					else
					{
						area.Height = dy;
					}
				}
				else if (dx != 0)
				{
					// Horizontal strips are widened by 2 pixels. For example, dx = -40 on an area
					// ending at 500 gives X 458, width 42, and dx = 40 gives width 42 from the
					// left edge.
					if (dx < 0)
					{
						dx -= 2;
						area.X = area.Right + dx;
						area.Width = -dx;
					}
					else
					{
						dx += 2;
						area.Width = dx;
					}
				}

				if (invalidate)
				{
					this.Invalidate(area);
					PaintInvalidatedArea();
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}

			return area;
		}

		/// <summary>
		/// Switches the buffer's rendering origin Y between 0 and 1, and any other value becomes 0.
		/// </summary>
		private void ToggleRenderingOriginY()
		{
			if (paintBuffer != null)
			{
				Point origin = paintBuffer.Graphics.RenderingOrigin;
				if (origin.Y == 0)
					origin.Y = 1;
				else
					origin.Y = 0;
				paintBuffer.Graphics.RenderingOrigin = origin;
			}
		}

		/// <summary>
		/// Same switch as ToggleRenderingOriginY, applied to X.
		/// </summary>
		private void ToggleRenderingOriginX()
		{
			if (paintBuffer != null)
			{
				Point origin = paintBuffer.Graphics.RenderingOrigin;
				if (origin.X == 0)
					origin.X = 1;
				else
					origin.X = 0;
				paintBuffer.Graphics.RenderingOrigin = origin;
			}
		}

		/// <summary>
		/// The rectangle runs from 0,0 to the right and bottom of Bounds. Bounds is in parent
		/// coordinates, so the rectangle is larger than the client area by Left and Top but always
		/// covers it.
		/// </summary>
		private void ValidateWindow()
		{
			SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			permission.Assert();
			try
			{
				UnsafeNativeMethods.RECT_1 rect = default(UnsafeNativeMethods.RECT_1);
				Rectangle bounds = this.Bounds;
				rect.left = 0;
				rect.top = 0;
				rect.bottom = bounds.Bottom;
				rect.right = bounds.Right;
				UnsafeNativeMethods.ValidateRect(this.Handle, ref rect);
				b(Rectangle.Empty);
				afu = true;
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}
		#endregion

		#region header clicks and check boxes

		/// <summary>
		/// The click event is always raised for a non-null column. Sorting and group reordering
		/// happen only while yv is set.
		/// </summary>
		private void ColumnHeaderClicked(GridEXColumn column)
		{
			if (column == null)
				return;

			OnColumnHeaderClick(new ColumnActionEventArgs(column));

			if (yv)
			{
				// suspendEnsureVisible is true only while this method changes group and sort order, and it is
				// cleared before EnsureVisible.
				suspendEnsureVisible = true;
				bool shift = (Control.ModifierKeys & Keys.Shift) != 0;
				bool control = (Control.ModifierKeys & Keys.Control) != 0;
				bool handled = false;

				// A column grouped in any table in tablesValue flips that group's order if OnGroupsChanging
				// does not cancel. It counts as handled even when cancelled, so no new sort key is
				// added afterwards.
				foreach (GridEXTable table in tablesValue)
				{
					GridEXGroup group = table.GetGroupByColumn(column);
					if (group != null)
					{
						handled = true;
						GroupsChangingEventArgs args = new GroupsChangingEventArgs(group, column.Table, GroupChangeAction.SortOrderChange, group.Index);
						OnGroupsChanging(args);
						if (!args.Cancel)
						{
							if (group.SortOrder == SortOrder.Ascending)
								group.SortOrder = SortOrder.Descending;
							else
								group.SortOrder = SortOrder.Ascending;
							OnGroupsChanged(new GroupsChangedEventArgs(group.Table));
						}
					}
				}

				// For an existing key on a sortable column: Ctrl removes the key, and Shift flips
				// only its order. A plain click replaces all keys with this column in the opposite
				// order, between ckt() and cku(). The loop stops right after, because the key
				// collection has changed.
				foreach (GridEXSortKey sortKey in column.Table.SortKeys)
				{
					if (sortKey.Column == column && column.AllowSort)
					{
						handled = true;
						if (control)
						{
							column.Table.SortKeys.Remove(sortKey);
						}
						else if (shift)
						{
							if (sortKey.SortOrder == SortOrder.Ascending)
								sortKey.SortOrder = SortOrder.Descending;
							else
								sortKey.SortOrder = SortOrder.Ascending;
						}
						else
						{
							column.Table.SuspendSort();
							column.Table.SortKeys.Clear();
							if (sortKey.SortOrder == SortOrder.Ascending)
								column.Table.SortKeys.Add(new GridEXSortKey(column, SortOrder.Descending));
							else
								column.Table.SortKeys.Add(new GridEXSortKey(column, SortOrder.Ascending));
							column.Table.ResumeSort();
						}
						OnSortKeysChanged(EventArgs.Empty);
						break;
					}
				}

				// A sortable column with no key gets a key from the one-argument constructor.
				// Without Shift it replaces all other keys, with Shift it is added to them, and
				// Ctrl adds nothing.
				if (!handled && !control && column.AllowSort)
				{
					if (!shift)
						column.Table.SortKeys.Clear();
					column.Table.SortKeys.Add(new GridEXSortKey(column));
					OnSortKeysChanged(EventArgs.Empty);
				}

				suspendEnsureVisible = false;
				EnsureVisible(this.Row);
			}
		}

		/// <summary>
		/// When yv is set and OnGroupsChanging does not cancel, the group's order flips. Any order
		/// other than Ascending becomes Ascending.
		/// </summary>
		private void GroupByBoxHeaderClicked(GridEXGroup group)
		{
			if (group == null)
				return;

			OnGroupByBoxHeaderClick(new GroupActionEventArgs(group));

			if (yv)
			{
				GroupsChangingEventArgs args = new GroupsChangingEventArgs(group, group.Table, GroupChangeAction.SortOrderChange, group.Index);
				OnGroupsChanging(args);
				if (!args.Cancel)
				{
					if (group.SortOrder == SortOrder.Ascending)
						group.SortOrder = SortOrder.Descending;
					else
						group.SortOrder = SortOrder.Ascending;
					OnGroupsChanged(new GroupsChangedEventArgs(group.Table));
				}
			}
		}

		/// <summary>
		/// Acts only if the cursor is still over the pressed item and HotItem.IsButton is true, and cell up
		/// and down buttons also call editContainer.d(). HotItem = null runs on every path, including when the cursor
		/// has left the item.
		/// </summary>
		private void ReleasePressedButton(MouseEventArgs e)
		{
			Point p = this.PointToClient(System.Windows.Forms.Cursor.Position);

			if (this.AdjustCalcRectangle(HotItem.GetBounds(), HotItem.Scrollable).Contains(p.X, p.Y) && HotItem.IsButton)
			{
				HotItem.Pressed = false;
				hotItemValue.Hot = false;
				if (hotItemValue.ItemType == Internal.LayoutItemType.CellDownButton || hotItemValue.ItemType == Internal.LayoutItemType.CellUpButton)
				{
					if (editContainer != null)
						editContainer.OnUpDownMouseUp();
				}

				Janus.Windows.GridEX.Internal.LayoutItem pressed = HotItem;
				HotItem = null;
				Janus.Windows.GridEX.Internal.JNSCK.SetCapture((Control)this, false);
				HandleLayoutButtonClick(pressed);
			}

			HotItem = null;
		}

		/// <summary>
		/// A null row toggles dataSourceManager.RootRow. Otherwise, only when tryEndEdit() is true, the table row from
		/// JanusRowHelper.GetTableRow(row) is toggled. The new state is Unchecked only when the old one is Checked,
		/// so any other state becomes Checked. The toggle and event happen only if this.a(...)
		/// returns true.
		/// </summary>
		private void ToggleHeaderCheckState(JanusRow row)
		{
			if (row == null)
			{
				if (dataSourceManager.RootRow != null)
				{
					JanusRow rootRow = dataSourceManager.RootRow;
					RowCheckState oldState = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(rootRow.CheckedState);
					RowCheckState newState = RowCheckState.Checked;
					if (oldState == RowCheckState.Checked)
						newState = RowCheckState.Unchecked;

					if (this.CanChangeRowCheckState((GridEXRow)null, CheckStateChangeType.ColumnHeaderChange, oldState, newState))
					{
						rootRow.IsChecked = !rootRow.IsChecked;
						this.Relayout();
						OnRowCheckStateChanged(new RowCheckStateChangeEventArgs(null, CheckStateChangeType.ColumnHeaderChange, oldState, newState));
						return;
					}
				}
			}
			else if (tryEndEdit())
			{
				JanusRow tableRow = Janus.Windows.GridEX.Data.JanusRowHelper.GetTableRow(row);
				RowCheckState oldState = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(tableRow.CheckedState);
				RowCheckState newState = RowCheckState.Checked;
				if (oldState == RowCheckState.Checked)
					newState = RowCheckState.Unchecked;

				if (this.CanChangeRowCheckState(this.GetGridEXRow(tableRow.ParentRow), CheckStateChangeType.ColumnHeaderChange, oldState, newState))
				{
					tableRow.IsChecked = !tableRow.IsChecked;
					this.Relayout();
					OnRowCheckStateChanged(new RowCheckStateChangeEventArgs(this.GetGridEXRow(tableRow.ParentRow), CheckStateChangeType.ColumnHeaderChange, oldState, newState));
				}
			}
		}
		#endregion

		#region mouse

		/// <summary>
		/// Completes what HandleMouseDown started. Each press field (HotItem, pressedLayoutItem, ws, wo, wi) is
		/// resolved and cleared, and a click counts only when the release is still over the same
		/// item.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			bool buttonReleased = false;
			wp = Rectangle.Empty;

			if (HotItem != null)
			{
				buttonReleased = true;
				ReleasePressedButton(e);
			}

			if (CurrentCellDroppedDown)
			{
				Control dropDownControl = editContainer.DropControl;
				if (dropDownControl != null && !dropDownControl.Capture)
					Janus.Windows.GridEX.Internal.JNSCK.SetCapture(dropDownControl, true);
			}

			// Resetting dragSelectionStartRow drops the drag anchor, so the next ExtendMouseSelection sets a new one.
			dragSelectionStartRow = -1;
			StopSelectionScrollTimer();

			if (wr)
				EndColumnResize(false);
			if (wg)
				this.EndCardResize(false);
			if (wx)
				this.EndHeaderDrag(false);
			if (vx)
				vx = false;

			if (pressedLayoutItem != null)
			{
				// A header click fires only when the release is inside the header that was
				// pressed. A selector column that uses a header selector toggles the check state
				// instead of sorting.
				if (this.AdjustCalcRectangle(pressedLayoutItem.GetBounds(), pressedLayoutItem.Scrollable).Contains(e.X, e.Y))
				{
					if (pressedLayoutItem.ItemType == Internal.LayoutItemType.ColumnHeader)
					{
						if (pressedLayoutItem.Column.ActAsSelector && pressedLayoutItem.Column.UseHeaderSelector)
						{
							ToggleHeaderCheckState(pressedLayoutItem.BoundRow);
							OnColumnHeaderClick(new ColumnActionEventArgs(pressedLayoutItem.Column));
						}
						else
						{
							ColumnHeaderClicked(pressedLayoutItem.Column);
						}
					}
					else if (pressedLayoutItem.ItemType == Internal.LayoutItemType.GroupByBoxHeader)
					{
						GroupByBoxHeaderClicked(pressedLayoutItem.Group);
					}
				}

				pressedLayoutItem.Pressed = false;
				pressedLayoutItem = null;
				wv = 0;
				DrawRolloverCell((Graphics)null);
				this.Invalidate();
			}

			if (ws != null)
			{
				Janus.Windows.GridEX.Internal.LayoutItem item = this.GetItemAt(e.X, e.Y);
				// The deferred action runs only if the release hits the same item type, row and
				// column as the press (a release over no item, or an item of no row, runs nothing).
				if (item != null && ws.LayoutRow != null && item.LayoutRow != null
					&& ws.ItemType == item.ItemType && ws.LayoutRow.GridEXRow == item.LayoutRow.GridEXRow && ws.Column == item.Column)
					this.SelectLayoutItem(item, MouseButtons.Left, true);
				ws = null;
			}

			// wn holds the click count from the press. A double click is raised only if no pressed
			// button was released, a count of 1 raises a click, and higher counts raise nothing.
			if (wn == 2 && !buttonReleased)
			{
				wn = 0;
				OnDoubleClick(EventArgs.Empty);
				this.OnMouseDoubleClick(e);
			}
			else if (wn == 1)
			{
				wn = 0;
				this.OnClick(EventArgs.Empty);
				this.OnMouseClick(e);
			}

			base.OnMouseUp(e);

			if (wo != null)
			{
				// A row or card selector toggles on release inside its bounds. A selector in a
				// column header row toggles the header state, and group header rows report
				// GroupRowChange.
				if (wo.ItemType == Internal.LayoutItemType.CardSelector || wo.ItemType == Internal.LayoutItemType.RowSelector)
				{
					wo.Pressed = false;
					Rectangle bounds = this.AdjustCalcRectangle(wo.GetBounds(), wo.Scrollable);
					if (bounds.Contains(e.X, e.Y))
					{
						Janus.Windows.GridEX.Internal.LayoutRowInfo headerRow = wo.LayoutRow as Janus.Windows.GridEX.Internal.LayoutRowInfo;
						if (headerRow != null && headerRow.rowType == Internal.LayoutRowType.ColumnHeader)
						{
							ToggleHeaderCheckState(wo.BoundRow);
						}
						else
						{
							GridEXRow row = wo.LayoutRow.GridEXRow;
							RowCheckState oldState = row.CheckState;
							RowCheckState newState = RowCheckState.Checked;
							if (oldState == RowCheckState.Checked)
								newState = RowCheckState.Unchecked;

							CheckStateChangeType changeType = CheckStateChangeType.RowChange;
							if (row.RowType == RowType.GroupHeader)
								changeType = CheckStateChangeType.GroupRowChange;

							if (this.CanChangeRowCheckState(row, changeType, oldState, newState))
							{
								row.IsChecked = !row.IsChecked;
								this.Relayout();
								OnRowCheckStateChanged(new RowCheckStateChangeEventArgs(row, changeType, oldState, newState));
							}
						}
					}

					wo = null;
					this.Invalidate(bounds);
				}
			}

			if (wi != null)
			{
				// The link event fires only when the link under the cursor on release is the one
				// recorded on press.
				Janus.Windows.GridEX.Internal.LayoutItem link = this.GetLinkItemAt(e.X, e.Y);
				if (link == wi)
					OnLinkClicked(new ColumnActionEventArgs(link.Column));
				wi = null;
			}
		}

		/// <summary>
		/// Focuses the visible editor editContainer when ya is null, and the grid otherwise. The UI permission
		/// for all windows is asserted around Select and reverted in finally.
		/// </summary>
		private void FocusGridOrEditor()
		{
			UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
			permission.Assert();
			try
			{
				if (editContainer != null && ya == null)
				{
					if (editContainer.Visible)
						editContainer.Select();
					else
						base.Select();
				}
				else
				{
					base.Select();
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// The timer is created only once, and repeated calls while it exists keep it. Its first
		/// delay is 150 ms.
		/// </summary>
		private void StartSelectionScrollTimer()
		{
			if (selectionScrollTimer == null)
			{
				selectionScrollTimer = new Timer();
				selectionScrollTimer.Interval = 150;
				selectionScrollTimer.Tick += new EventHandler(this.SelectionScrollTimerTick);
				selectionScrollTimer.Start();
			}
		}

		private void StopSelectionScrollTimer()
		{
			if (selectionScrollTimer != null)
			{
				selectionScrollTimer.Stop();
				selectionScrollTimer.Dispose();
				selectionScrollTimer = null;
			}
		}

		private void SelectionScrollTimerTick(object sender, EventArgs e)
		{
			Timer timer = (Timer)sender;
			timer.Stop();
			Point p = System.Windows.Forms.Cursor.Position;
			p = this.PointToClient(p);
			ExtendMouseSelection(p.X, p.Y);
			// The selection step may stop and dispose the timer, so it restarts at 50 ms only
			// while selectionScrollTimer still exists.
			if (selectionScrollTimer != null)
			{
				timer.Interval = 50;
				timer.Start();
			}
		}

		private void ExtendMouseSelection(int x, int y)
		{
			int position = -1;
			bool outside = false;

			// Above bodyRowsTop, FirstRow moves to firstRowIndex - 1 and the selection extends to firstRowIndex. Below the client
			// area, FirstRow advances one row unless IsPositionShown(RowCount - 1) is true, and the selection
			// extends to the row at the bottom edge, or to the last row.
			if (y < bodyRowsTop)
			{
				this.FirstRow = firstRowIndex - 1;
				position = firstRowIndex;
				outside = true;
			}
			else if (y > this.ClientRectangle.Bottom)
			{
				if (!IsPositionShown(this.RowCount - 1))
					this.FirstRow = firstRowIndex + 1;
				position = RowPositionFromPoint(x, this.ClientRectangle.Bottom - 1);
				if (position == -1)
					position = this.RowCount - 1;
				outside = true;
			}
			else
			{
				position = RowPositionFromPoint(x, y);
			}

			if (position < 0)
				return;

			// The first valid position after dragSelectionStartRow was reset becomes the anchor and selects nothing.
			if (dragSelectionStartRow == -1)
			{
				dragSelectionStartRow = position;
				wm = position;
				return;
			}

			// Only multi-selection modes select the range from dragSelectionStartRow to wm, kept to one table for
			// MultipleSelectionSameTable. The timer keeps running only while the cursor is outside
			// the rows.
			if (selectionMode != SelectionMode.SingleSelection && wm != position)
			{
				wm = position;
				this.a(dragSelectionStartRow, wm, selectionMode == SelectionMode.MultipleSelectionSameTable);
				if (GetRow(position).Selected)
					SetCurrentRow(position);
				this.Update();
				if (outside)
					StartSelectionScrollTimer();
			}

			if (!outside)
				StopSelectionScrollTimer();
		}

		private void HandleMouseDown(MouseEventArgs e)
		{
			// OnMouseUp reads this click count. A double click only passes an item whose d() is
			// true to b(...) and skips the rest of the handling.
			wn = e.Clicks;

			if (e.Clicks == 2)
			{
				Janus.Windows.GridEX.Internal.LayoutItem clicked = this.GetItemAt(e.X, e.Y);
				if (clicked.IsButton)
					HotItem = clicked;
				base.OnMouseDown(e);
				return;
			}

			while (!layoutCurrent)
				t();

			wk = e.Button;
			wp = Rectangle.Empty;

			// The rest of the press handling runs only when the grid holds focus, is in design
			// mode, or is a GridEXDropDown. A shown editor takes the focus back (under Mono the press has selected
			// the grid itself, out of its editor).
			if ((!this.ContainsFocus || base.Focused) && !(this is GridEXDropDown))
				FocusGridOrEditor();

			if (editContainer != null)
			{
				Control child = this.GetChildAtPoint(new Point(e.X, e.Y));
				if (editContainer == child && editContainer.Column != null && editContainer.EditType == EditType.CheckBox)
					editContainer.ToggleCheckBoxValue();
			}

			if (this.ContainsFocus || this.DesignMode || this is GridEXDropDown)
			{
				bool handled;
				if (viewMode == View.TableView)
					handled = HandleHeaderMouseDown(e);
				else
					handled = HandleSpecialMouseDown(e);

				if (!handled)
				{
					// A plain left press in the row-select area sets the drag anchor dragSelectionStartRow, and
					// negative positions leave it at -1.
					if (e.Button == MouseButtons.Left && IsRowSelectArea(e.X, e.Y) && Control.ModifierKeys == Keys.None)
					{
						dragSelectionStartRow = RowPositionFromPoint(e.X, e.Y);
						if (dragSelectionStartRow < 0)
							dragSelectionStartRow = -1;
					}

					Janus.Windows.GridEX.Internal.LayoutItem item = this.GetItemAt(e.X, e.Y);
					if (item.CanSelect(this))
					{
						ws = null;
						this.SelectLayoutItem(item, e.Button, false);
						wp = Rectangle.Empty;
						if (ws != null)
						{
							// wp is twice the system drag size, centred on the press point. For
							// example, a 4×4 drag size and a press at (100, 50) give (96, 46, 8,
							// 8).
							if (!ws.IsButton)
								wp = new Rectangle(e.X - SystemInformation.DragSize.Width, e.Y - SystemInformation.DragSize.Height, SystemInformation.DragSize.Width * 2, SystemInformation.DragSize.Height * 2);
						}
						else if (e.Button == MouseButtons.Right || this.EditMode == EditMode.EditOff)
						{
							if (item != null && !item.IsButton)
								wp = new Rectangle(e.X - SystemInformation.DragSize.Width, e.Y - SystemInformation.DragSize.Height, SystemInformation.DragSize.Width * 2, SystemInformation.DragSize.Height * 2);
						}
					}

					// Selectors are shown pressed and kept in wo, so OnMouseUp can toggle their
					// check state on release.
					if (item.ItemType == Internal.LayoutItemType.CardSelector || item.ItemType == Internal.LayoutItemType.RowSelector)
					{
						item.Pressed = true;
						wo = item;
						this.Invalidate(this.AdjustCalcRectangle(item.GetBounds(), item.Scrollable));
					}

					if (item.IsButton)
					{
						item = this.GetItemAt(e.X, e.Y);
						if (item.IsButton)
							HotItem = item;
						else
							HotItem = null;
					}

					if (e.Button == MouseButtons.Left)
					{
						if (viewMode == View.TableView)
						{
							// In table view, an expand hit toggles the row when it is currentGridEXRow's row or
							// when SelectOnExpand is false. Otherwise the row is not toggled here.
							int expandPosition = this.GetExpandBoxRowAt(e.X, e.Y);
							if (expandPosition != -1)
							{
								JanusRow row = aR()[expandPosition];
								if (currentGridEXRow != null && currentGridEXRow.GetJanusRow() == row)
								{
									row.Expanded = !row.Expanded;
								}
								else if (!this.SelectOnExpand)
								{
									row.Expanded = !row.Expanded;
									if (currentGridEXRow != null && !currentGridEXRow.IsVisible)
										this.Row = expandPosition;
								}

								if (item.ItemType == Internal.LayoutItemType.SelfReferencingExpandBox && item.Column != null && item.Column.Table.SelfReferencingSettings.AutoSizeColumnOnExpand)
									this.AutoSizeColumn(item.Column, true);
							}
							else
							{
								wi = this.GetLinkItemAt(e.X, e.Y);
							}
						}
						else
						{
							// In other views a group row toggles only after UpdateData succeeds,
							// when DataChanged is set, and the row is then scrolled into view.
							int groupPosition = GetCardExpandBoxAt(e.X, e.Y);
							if (groupPosition != -1)
							{
								if (!this.DataChanged || UpdateData())
								{
									GridEXRow row = GetRow(groupPosition);
									row.Expanded = !row.Expanded;
									this.Relayout();
									EnsureVisible(groupPosition);
								}
							}
							else
							{
								wi = this.GetLinkItemAt(e.X, e.Y);
							}
						}
					}
				}
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			HandleMouseDown(e);
			// The hot item is cleared after every press, whichever path HandleMouseDown took.
			this.SetHotItem(null);
		}

		private bool HandleSpecialMouseDown(MouseEventArgs e)
		{
			// A result other than -1 from i(x, y), stored in resizeState.a, runs BeginCardResize() and reports the press
			// as handled. A -1 leaves the press to the general handling.
			resizeState.a = this.GetCardColumnSeparatorAt(e.X, e.Y);
			if (resizeState.a != -1)
			{
				BeginCardResize();
				return true;
			}
			return false;
		}
		#endregion
	}
}
