/*
 * Handles mouse work on the grid's headers and rows. A left press over a resize area stores the
 * header in resizingHeader and a clamp limit in resizeState.b; a press on a draggable header goes to BeginHeaderDrag
 * instead. A header drag runs BeginHeaderDrag, then StartHeaderDragImage (or BeginDragItem from
 * elsewhere), then EndHeaderDrag, all sharing the drag image in headerDrag, the dragged item in pressedLayoutItem and the
 * flags wx and wy. Column and card resizes pair a Track method with an End method over the shared
 * resizeState fields, calling JNSCK.a at the previous position in resizeState.d before the new one. SelectLayoutItem
 * applies the selection mode to a clicked item, and two methods measure header and row height from
 * the root table.
 */
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, ISupportFilterEditor, System.Configuration.IPersistComponentSettings, IDropListOwner
	{
		/// <summary>
		/// Returns true when the press is consumed: either a left-button resize start on the column edge GetColumnEdgeAt
		/// returns for the point, or a header drag on the column, column set or group-by-box header under the point; otherwise false.
		/// </summary>
		private bool HandleHeaderMouseDown(MouseEventArgs e)
		{
			LayoutItem item = GetColumnEdgeAt(e.X, e.Y);
			if (item != null && e.Button == MouseButtons.Left)
			{
				Rectangle bounds = this.AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
				resizingHeader = item;
				// resizeState.d at -1 means no resize line has been placed yet, so the first
				// TrackColumnResize call skips clearing an old one.
				resizeState.d = -1;
				wr = true;
				if (item.ItemType == LayoutItemType.ColumnHeader)
				{
					// resizeState.b sits 8 pixels inside the header's far edge. Example left-to-right:
					// bounds.Right 300 and Width 120 give resizeState.b = 188; the cursor is clamped to at
					// least 188, so EndColumnResize yields 120 + (188 - 300 + 1) = 9 as the
					// smallest width.
					if (RightToLeft == RightToLeft.No)
						resizeState.b = bounds.Right - item.Column.Width + 8;
					else
						resizeState.b = bounds.Left + item.Column.Width - 8;
				}
				else if (RightToLeft == RightToLeft.No)
				{
					resizeState.b = bounds.Right - item.ColumnSet.Width + 8;
				}
				else
				{
					resizeState.b = bounds.Left + item.ColumnSet.Width - 8;
				}
				return true;
			}
			item = this.GetItemAt(e.X, e.Y);
			if (item.IsColumnHeader)
			{
				BeginHeaderDrag(e, item);
				return true;
			}
			return false;
		}

		/// <summary>
		/// A right press on a row that is already selected returns at once, so the existing
		/// selection is kept.
		/// </summary>
		private void SelectLayoutItem(LayoutItem item, MouseButtons button, bool forceSelection)
		{
			if (item.LayoutRow.GridEXRow != null && item.LayoutRow.GridEXRow.Selected && button == MouseButtons.Right)
				return;
			bool ensureVisible = false;
			// Cell-type items for which IsSelectableCell(row, column) is false, and edit buttons, set
			// ensureVisible; suspendEnsureVisible then stays true until selection is done and is cleared before
			// EnsureVisible(Row).
			if (item.ItemType == LayoutItemType.Cell || item.ItemType == LayoutItemType.CardCell || item.ItemType == LayoutItemType.FilterRowCell || item.ItemType == LayoutItemType.GroupTotalCell || item.ItemType == LayoutItemType.TotalRowCell)
			{
				if (!IsSelectableCell(item.LayoutRow.GridEXRow, item.Column))
					ensureVisible = true;
			}
			if (item.IsEditButton)
				ensureVisible = true;
			if (ensureVisible)
				suspendEnsureVisible = true;
			switch (selectionMode)
			{
				case SelectionMode.SingleSelection:
					// A press on an already selected row, unless on an edit button or selection is
					// forced, leaves the selection as it is, remembers the item in ws and clears
					// suspendEnsureVisible before returning.
					if (!item.IsEditButton && !forceSelection && item.LayoutRow.GridEXRow != null && item.LayoutRow.GridEXRow.Selected)
					{
						ws = item;
						suspendEnsureVisible = false;
						return;
					}
					if (this.a(item, true))
					{
						SelectCurrentRowOnly();
						// Editing is started only when the item's bau equals currentGridEXColumn and the left
						// button was used; card headers and items where c() is true pass false for
						// beginEdit.
						if (item.Column == currentGridEXColumn && button == MouseButtons.Left)
						{
							bool beginEdit = true;
							if (item.ItemType == LayoutItemType.CardHeader)
								beginEdit = false;
							else if (item.Disabled)
								beginEdit = false;
							this.StartCellEdit(beginEdit, '\0', delayEditionOnClick && !item.Disabled);
						}
					}
					break;
				case SelectionMode.MultipleSelectionSameTable:
					if (!item.IsEditButton && !forceSelection && item.LayoutRow.GridEXRow != null && item.LayoutRow.GridEXRow.Selected)
					{
						ws = item;
						suspendEnsureVisible = false;
						return;
					}
					// With Shift the range runs from the anchor selectionAnchorRow to the new Row. If no anchor
					// exists (selectionAnchorRow < 0) it is set to Row first, so the range covers one row; with selectionAnchorRow
					// = 3 and a click on row 7 the call is a(3, 7, true).
					if (Control.ModifierKeys == Keys.Shift)
					{
						// Shift and Control selections are refused across tables: a press in a
						// table other than CurrentTable clears suspendEnsureVisible and does nothing.
						if (item.Table != CurrentTable)
						{
							suspendEnsureVisible = false;
							return;
						}
						if (this.a(item, true))
						{
							if (selectionAnchorRow < 0)
								selectionAnchorRow = Row;
							this.a(selectionAnchorRow, Row, true);
						}
					}
					else if (Control.ModifierKeys == Keys.Control)
					{
						if (item.Table != CurrentTable)
						{
							suspendEnsureVisible = false;
							return;
						}
						// Control toggles the row: RemoveSelectedRow(Row) is called when it was already selected,
						// TryAddSelectedRow(Row) otherwise, and the row becomes the new anchor.
						if (item.LayoutRow.GridEXRow != null && this.a(item, true))
						{
							selectionAnchorRow = Row;
							if (item.LayoutRow.GridEXRow.Selected)
								RemoveSelectedRow(Row);
							else
								TryAddSelectedRow(Row);
						}
					}
					else if (this.a(item, true))
					{
						selectionAnchorRow = Row;
						SelectCurrentRowOnly();
						if (item.Column == currentGridEXColumn && button == MouseButtons.Left)
							this.StartCellEdit(true, '\0', delayEditionOnClick && !item.Disabled);
					}
					break;
				// Unlike MultipleSelectionSameTable, this mode has no CurrentTable check, and
				// Shift passes false as the last argument and uses selectionAnchorRow as it stands, even when
				// negative.
				case SelectionMode.MultipleSelection:
					if (!item.IsEditButton && !forceSelection && item.LayoutRow.GridEXRow != null && item.LayoutRow.GridEXRow.Selected)
					{
						ws = item;
						suspendEnsureVisible = false;
						return;
					}
					if (item.LayoutRow.GridEXRow != null && this.a(item, true))
					{
						if (Control.ModifierKeys == Keys.Shift)
						{
							this.a(selectionAnchorRow, Row, false);
						}
						else if (Control.ModifierKeys == Keys.Control)
						{
							selectionAnchorRow = Row;
							if (item.LayoutRow.GridEXRow.Selected)
								RemoveSelectedRow(Row);
							else
								TryAddSelectedRow(Row);
						}
						else
						{
							selectionAnchorRow = Row;
							SelectCurrentRowOnly();
							if (item.Column == currentGridEXColumn && button == MouseButtons.Left)
								this.StartCellEdit(true, '\0', delayEditionOnClick && !item.Disabled);
						}
					}
					break;
			}
			// Only reached on paths that did not return early, so EnsureVisible runs after the
			// selection has changed.
			if (ensureVisible)
			{
				suspendEnsureVisible = false;
				EnsureVisible(Row);
			}
		}

		/// <summary>
		/// Works only for the left button; if a drag image already exists (wx), the press ends that
		/// drag as cancelled instead of starting another.
		/// </summary>
		private void BeginHeaderDrag(MouseEventArgs e, LayoutItem item)
		{
			if (e.Button != MouseButtons.Left)
				return;
			if (wx)
			{
				EndHeaderDrag(true);
				return;
			}
			bool allowDrag = false;
			bool cancel = false;
			// Column headers need allowColumnDrag and the column's AllowDrag; column sets read AllowDrag even
			// when allowColumnDrag is false but raise DraggingColumnSet only when allowColumnDrag is true; group-by-box
			// headers need AllowRemove and are cancelled otherwise.
			if (allowColumnDrag && item.ItemType == LayoutItemType.ColumnHeader)
			{
				allowDrag = item.Column.AllowDrag;
				if (allowDrag)
				{
					ColumnActionCancelEventArgs columnArgs = new ColumnActionCancelEventArgs(item.Column, false);
					OnDraggingColumn(columnArgs);
					cancel = columnArgs.Cancel;
				}
			}
			else if (item.ItemType == LayoutItemType.ColumnSetHeader)
			{
				allowDrag = item.ColumnSet.AllowDrag;
				if (allowColumnDrag && allowDrag)
				{
					ColumnSetActionCancelEventArgs columnSetArgs = new ColumnSetActionCancelEventArgs(item.ColumnSet, false);
					OnDraggingColumnSet(columnSetArgs);
					cancel = columnSetArgs.Cancel;
				}
			}
			else if (item.ItemType == LayoutItemType.GroupByBoxHeader)
			{
				if (!item.Group.AllowRemove)
				{
					cancel = true;
				}
				else
				{
					allowDrag = true;
					GroupActionCancelEventArgs groupArgs = new GroupActionCancelEventArgs(item.Group, false);
					OnDraggingGroup(groupArgs);
					cancel = groupArgs.Cancel;
				}
			}
			if (cancel)
				return;
			// pressedLayoutItem is stored and DrawRolloverCell(null) called for every item that passes the cancel and tryEndEdit()
			// checks, even when allowDrag is false; wv and SetDragStartPoint(e.X, e.Y) are set only when dragging
			// is allowed.
			if (!tryEndEdit())
				return;
			pressedLayoutItem = item;
			DrawRolloverCell((Graphics)null);
			if (allowDrag)
			{
				wv = 1;
				this.SetDragStartPoint(e.X, e.Y);
			}
		}

		private void StartHeaderDragImage()
		{
			LayoutItem item = pressedLayoutItem;
			Rectangle bounds = this.AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
			// The table's format style is combined with the header style of the group's column,
			// the column or the column set; a group with no column combines with null. Both styles
			// are released with cjq() at the end.
			GridEXFormatStyle tableStyle = GetHeaderFormatStyle(item.Table);
			GridEXFormatStyle headerStyle;
			if (item.ItemType == LayoutItemType.GroupByBoxHeader)
			{
				if (item.Group.Column == null)
					headerStyle = tableStyle.Merge((GridEXFormatStyle)null);
				else
					headerStyle = tableStyle.Merge(item.Group.Column.HeaderStyle);
			}
			else if (item.ItemType == LayoutItemType.ColumnHeader)
			{
				headerStyle = tableStyle.Merge(item.Column.HeaderStyle);
			}
			else
			{
				headerStyle = tableStyle.Merge(item.ColumnSet.HeaderStyle);
			}
			// wx is set before the drag header exists, so a second left press in BeginHeaderDrag
			// ends this drag.
			wx = true;
			Graphics graphics = this.CreateGraphics();
			headerDrag = CreateDragHeader(graphics, item.Copy(), bounds.Width, bounds.Height);
			graphics.Dispose();
			// Update() lets pending painting finish before headerDrag.a(true) and the header is painted
			// into headerDrag.
			this.Update();
			headerDrag.a(true);
			graphics = headerDrag.GetGraphics();
			Point mouseDownPoint = headerPressPoint;
			// grabOffset keeps the press point relative to the header. Example: press at (150, 30) on a
			// header at (100, 20) gives (50, 10).
			headerDrag.grabOffset = new Point(mouseDownPoint.X - bounds.X, mouseDownPoint.Y - bounds.Y);
			// Moving the bounds to the origin makes the item paint at the top-left of the drag
			// image rather than at its grid position.
			bounds.Offset(-bounds.X, -bounds.Y);
			// ban and bam are cleared only while painting; ban is set back to true afterwards, bam
			// is left false.
			item.Pressed = false;
			item.Hot = false;
			this.a(bounds);
			p();
			this.a(graphics, item, headerStyle, bounds, bounds);
			item.Pressed = true;
			headerStyle.Dispose();
			tableStyle.Dispose();
		}

		/// <summary>
		/// The UnmanagedCode assertion covers only the ColumnHeaderDragImage constructor; RevertAssert runs in
		/// finally, so it is removed even if construction throws.
		/// </summary>
		private static HeaderDragImage CreateDragHeader(Graphics graphics, LayoutItem item, int width, int height)
		{
			SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			permission.Assert();
			try
			{
				return new ColumnHeaderDragImage(graphics, item, width, height);
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Same sequence as StartHeaderDragImage, but the caller supplies the grab offset, the
		/// table style is used as is, the bounds come from cnc() without conversion through a(...),
		/// and JNSCK.a(this, true) runs last.
		/// </summary>
		internal void BeginDragItem(LayoutItem item, int offsetX, int offsetY)
		{
			Rectangle bounds = item.GetBounds();
			GridEXFormatStyle style = GetHeaderFormatStyle(item.Table);
			wx = true;
			Graphics graphics = this.CreateGraphics();
			headerDrag = CreateDragHeader(graphics, item.Copy(), bounds.Width, bounds.Height);
			graphics.Dispose();
			this.Update();
			headerDrag.a(true);
			graphics = headerDrag.GetGraphics();
			headerDrag.grabOffset = new Point(offsetX, offsetY);
			bounds.Offset(-bounds.X, -bounds.Y);
			p();
			item.Pressed = false;
			this.a(bounds);
			this.a(graphics, item, style, bounds, bounds);
			item.Pressed = true;
			style.Dispose();
			JNSCK.GetComponentName(this, true);
		}

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			base.OnQueryContinueDrag(e);
		}

		/// <summary>
		/// Returns 0 with no root table; otherwise the header height from GetMaxColumnHeaderHeightForTable, plus
		/// the table header height when the root table shows its header.
		/// </summary>
		internal int GetColumnHeaderHeight(Graphics graphics)
		{
			if (RootTable == null)
				return 0;
			GridEXFormatStyle style = GetHeaderFormatStyle(RootTable);
			int height = RootTable.GetMaxColumnHeaderHeightForTable(graphics, style, false);
			style.Dispose();
			if (RootTable.TableHeaderInternal)
				height += RootTable.GetTableHeaderHeight(graphics);
			return height;
		}

		/// <summary>
		/// With no root table the font height plus 4 is returned, cast truncating, so a 13.8-pixel
		/// font gives 17. A RowHeight of -1 means the height is measured from a laid-out row; any
		/// other value is returned as set.
		/// </summary>
		internal int GetRowHeight(Graphics graphics)
		{
			if (RootTable == null)
				return (int)this.Font.GetHeight() + 4;
			if (RootTable.RowHeight == -1)
			{
				GridEXFormatStyle style = this.GetDefaultFormatStyle(RootTable);
				GridEXRow row;
				// An empty grid has no row 0, so the new row (dataSourceManager.NewRow) is laid out instead, at
				// the full client width.
				if (RecordCount == 0)
					row = this.GetGridEXRow((JanusRow)dataSourceManager.NewRow);
				else
					row = GetRow(0);
				LayoutRowInfo rowLayout = RootTable.BuildDataRowLayout(graphics, row, (JanusRow)null, style, ClientRectangle.Width, GetFrozenColumnCount());
				// azz is read before ReleaseItems() and cjq() release the layout and the style.
				int height = rowLayout.Height;
				rowLayout.ReleaseItems();
				style.Dispose();
				return height;
			}
			return RootTable.RowHeight;
		}

		/// <summary>
		/// wy guards against re-entry: it is set before any group or column event is raised and
		/// cleared at the end, so a nested call does nothing. The cursor position is read once,
		/// before the drop is applied.
		/// </summary>
		private void EndHeaderDrag(bool cancel)
		{
			Point mousePosition = this.PointToClient(Cursor.Position);
			if (headerDrag != null && !wy)
			{
				wy = true;
				if (pressedLayoutItem != null)
				{
					pressedLayoutItem.Pressed = false;
					pressedLayoutItem = null;
				}
				headerDrag.EraseArrows();
				headerDrag.EraseHeader();
				if (!cancel)
				{
					bool droppedOnFieldChooser = false;
					// Dropping on the visible fieldChooser hides the dragged column (only when it shows in the field chooser
					// and the table lays out plain columns) or the column set, and skips all other drop
					// handling.
					if (fieldChooser != null && fieldChooser.Visible && fieldChooser.IsMouseOver())
					{
						if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnHeader)
						{
							if (headerDrag.draggedItem.Column.ShowInFieldChooser && headerDrag.draggedItem.Column.Table.CellLayoutMode == CellLayoutMode.UseColumns)
							{
								headerDrag.draggedItem.Column.Visible = false;
								droppedOnFieldChooser = true;
							}
						}
						else if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnSetHeader)
						{
							headerDrag.draggedItem.ColumnSet.Visible = false;
							droppedOnFieldChooser = true;
						}
					}
					if (!droppedOnFieldChooser)
					{
						if (headerDrag.a())
						{
							if (headerDrag.targetRow != null && headerDrag.targetPosition != -1)
							{
								// Drop on a column header row with a valid position targetPosition.
								if (headerDrag.targetRow.rowType == LayoutRowType.ColumnHeader)
								{
									if (headerDrag.draggedItem.ItemType == LayoutItemType.GroupByBoxHeader)
									{
										// A group header dropped here first removes its group,
										// then moves its column to targetPosition when the table uses
										// plain columns; each step raises its own cancellable event.
										GroupsChangingEventArgs removeArgs = new GroupsChangingEventArgs(headerDrag.draggedItem.Group, headerDrag.draggedItem.Table, GroupChangeAction.Remove, -1);
										OnGroupsChanging(removeArgs);
										if (!removeArgs.Cancel)
										{
											removeArgs.Table.Groups.Remove(removeArgs.Group);
											OnGroupsChanged(new GroupsChangedEventArgs(removeArgs.Table));
										}
										if (headerDrag.draggedItem.Group != null && headerDrag.draggedItem.Group.Column != null)
										{
											GridEXColumn groupColumn = headerDrag.draggedItem.Group.Column;
											if (groupColumn.Table.CellLayoutMode == CellLayoutMode.UseColumns && headerDrag.targetPosition != groupColumn.Position)
											{
												MovingColumnEventArgs moveArgs = new MovingColumnEventArgs(groupColumn, headerDrag.targetPosition);
												OnMovingColumn(moveArgs);
												if (!moveArgs.Cancel)
												{
													// The "- 1" accounts for the column's own slot. If
													// Position and bcs are both 2, a drop at 5 gives 4,
													// a drop at 3 gives 2 (no move), and a drop at 1
													// gives 1.
													if (moveArgs.ProposedPosition < groupColumn.Position)
														groupColumn.Position = moveArgs.ProposedPosition;
													else if (moveArgs.ProposedPosition > groupColumn.Position)
														groupColumn.Position = moveArgs.ProposedPosition - 1;
													groupColumn.Visible = true;
													OnColumnMoved(new ColumnActionEventArgs(groupColumn));
												}
											}
										}
									}
									else if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnSetHeader)
									{
										// Same index adjustment for column sets, but with no
										// event: a drop at or before the current Position is used
										// directly, later ones minus 1.
										if (headerDrag.targetPosition <= headerDrag.draggedItem.ColumnSet.Position)
											headerDrag.draggedItem.ColumnSet.Position = headerDrag.targetPosition;
										else
											headerDrag.draggedItem.ColumnSet.Position = headerDrag.targetPosition - 1;
										headerDrag.draggedItem.ColumnSet.Visible = true;
									}
									else if (headerDrag.draggedItem.Column.Table.CellLayoutMode == CellLayoutMode.UseColumns && (headerDrag.targetPosition != headerDrag.draggedItem.Column.Position || !headerDrag.draggedItem.Column.Visible))
									{
										MovingColumnEventArgs columnMoveArgs = new MovingColumnEventArgs(headerDrag.draggedItem.Column, headerDrag.targetPosition);
										OnMovingColumn(columnMoveArgs);
										if (!columnMoveArgs.Cancel)
										{
											if (columnMoveArgs.ProposedPosition < headerDrag.draggedItem.Column.Position)
												headerDrag.draggedItem.Column.Position = columnMoveArgs.ProposedPosition;
											else if (columnMoveArgs.ProposedPosition > headerDrag.draggedItem.Column.Position)
												headerDrag.draggedItem.Column.Position = columnMoveArgs.ProposedPosition - 1;
											headerDrag.draggedItem.Column.Visible = true;
											OnColumnMoved(new ColumnActionEventArgs(headerDrag.draggedItem.Column));
										}
									}
								}
								else if (headerDrag.targetRow.rowType == LayoutRowType.GroupByBox)
								{
									// A column with a CustomGroup turns the dragged item into a
									// group-by-box header for that group and clears bau, so the
									// group-by-box header branch below handles it.
									if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnHeader && headerDrag.draggedItem.Column.CustomGroup != null)
									{
										headerDrag.draggedItem.ItemType = LayoutItemType.GroupByBoxHeader;
										headerDrag.draggedItem.Group = new GridEXGroup(headerDrag.draggedItem.Column.CustomGroup);
										headerDrag.draggedItem.Column = null;
									}
									if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnHeader)
									{
										GridEXGroup newGroup = new GridEXGroup(headerDrag.draggedItem.Column);
										// A new group keeps the column's sort order unless that is
										// None; it goes to the target row's table, or to the
										// column's own table when that one cannot group by the
										// column.
										if (headerDrag.draggedItem.Column.SortOrder != SortOrder.Unsorted)
											newGroup.SortOrder = headerDrag.draggedItem.Column.SortOrder;
										GridEXTable targetTable = headerDrag.targetRow.Table;
										if (!targetTable.CanGroupBy(headerDrag.draggedItem.Column))
											targetTable = headerDrag.draggedItem.Column.Table;
										GroupsChangingEventArgs addArgs = new GroupsChangingEventArgs(newGroup, targetTable, GroupChangeAction.Add, headerDrag.targetPosition);
										OnGroupsChanging(addArgs);
										if (!addArgs.Cancel)
										{
											targetTable.Groups.Insert(addArgs.ProposedPosition, newGroup);
											OnGroupsChanged(new GroupsChangedEventArgs(targetTable));
										}
									}
									else if (headerDrag.draggedItem.ItemType == LayoutItemType.GroupByBoxHeader)
									{
										// A group with no table but a CustomGroup is inserted into
										// azx; a group already in azx is moved there with
										// Groups.a.
										if (headerDrag.draggedItem.Group.Table == null && headerDrag.draggedItem.Group.CustomGroup != null)
										{
											GroupsChangingEventArgs customAddArgs = new GroupsChangingEventArgs(headerDrag.draggedItem.Group, headerDrag.targetRow.Table, GroupChangeAction.Add, headerDrag.targetPosition);
											OnGroupsChanging(customAddArgs);
											if (!customAddArgs.Cancel)
											{
												headerDrag.targetRow.Table.Groups.Insert(customAddArgs.ProposedPosition, headerDrag.draggedItem.Group);
												OnGroupsChanged(new GroupsChangedEventArgs(customAddArgs.Table));
											}
										}
										else if (headerDrag.draggedItem.Group.Table == headerDrag.targetRow.Table)
										{
											GroupsChangingEventArgs moveGroupArgs = new GroupsChangingEventArgs(headerDrag.draggedItem.Group, headerDrag.targetRow.Table, GroupChangeAction.Move, headerDrag.targetPosition);
											OnGroupsChanging(moveGroupArgs);
											if (!moveGroupArgs.Cancel)
											{
												headerDrag.targetRow.Table.Groups.Move(moveGroupArgs.ProposedPosition, headerDrag.draggedItem.Group);
												OnGroupsChanged(new GroupsChangedEventArgs(moveGroupArgs.Table));
											}
										}
										else
										{
											// Across tables the group is removed from its source
											// and a new group for bau with the same sort order is
											// added to azx. The two events are separate, so one
											// can be cancelled while the other applies.
											GridEXGroup movedGroup = new GridEXGroup(headerDrag.draggedItem.Column, headerDrag.draggedItem.Group.SortOrder);
											GroupsChangingEventArgs changeArgs = new GroupsChangingEventArgs(headerDrag.draggedItem.Group, headerDrag.draggedItem.Group.Table, GroupChangeAction.Remove, -1);
											OnGroupsChanging(changeArgs);
											if (!changeArgs.Cancel)
											{
												headerDrag.draggedItem.Group.Table.Groups.Remove(headerDrag.draggedItem.Group);
												OnGroupsChanged(new GroupsChangedEventArgs(changeArgs.Table));
											}
											changeArgs = new GroupsChangingEventArgs(movedGroup, headerDrag.targetRow.Table, GroupChangeAction.Add, headerDrag.targetPosition);
											OnGroupsChanging(changeArgs);
											if (!changeArgs.Cancel)
											{
												headerDrag.targetRow.Table.Groups.Insert(changeArgs.ProposedPosition, movedGroup);
												OnGroupsChanged(new GroupsChangedEventArgs(changeArgs.Table));
											}
										}
									}
								}
							}
							else if (headerDrag.draggedItem.ItemType == LayoutItemType.GroupByBoxHeader)
							{
								// A valid drop with no target position ungroups a group header and
								// shows its column, hides a column header released outside the
								// column header area, or hides a column set in UseColumnSets mode.
								GroupsChangingEventArgs ungroupArgs = new GroupsChangingEventArgs(headerDrag.draggedItem.Group, headerDrag.draggedItem.Group.Table, GroupChangeAction.Remove, -1);
								OnGroupsChanging(ungroupArgs);
								if (!ungroupArgs.Cancel)
								{
									if (headerDrag.draggedItem.Column != null)
										headerDrag.draggedItem.Column.Visible = true;
									if (headerDrag.draggedItem.Group != null && headerDrag.draggedItem.Group.Table != null)
									{
										headerDrag.draggedItem.Group.Table.Groups.Remove(headerDrag.draggedItem.Group);
										OnGroupsChanged(new GroupsChangedEventArgs(ungroupArgs.Table));
									}
								}
							}
							else if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnHeader)
							{
								if (headerDrag.draggedItem.Column.ShowInFieldChooser && headerDrag.draggedItem.Column.Table.CellLayoutMode == CellLayoutMode.UseColumns && HitTest(mousePosition.X, mousePosition.Y) != GridArea.ColumnHeader)
									headerDrag.draggedItem.Column.Visible = false;
							}
							else if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnSetHeader && headerDrag.draggedItem.ColumnSet.Table.CellLayoutMode == CellLayoutMode.UseColumnSets)
							{
								headerDrag.draggedItem.ColumnSet.Visible = false;
							}
						}
						else if (headerDrag.draggedItem.ItemType == LayoutItemType.GroupByBoxHeader && headerDrag.draggedItem.Group.Table != null)
						{
							GroupsChangingEventArgs removeGroupArgs = new GroupsChangingEventArgs(headerDrag.draggedItem.Group, headerDrag.draggedItem.Group.Table, GroupChangeAction.Remove, -1);
							OnGroupsChanging(removeGroupArgs);
							if (!removeGroupArgs.Cancel)
							{
								if (removeGroupArgs.Group.Column != null && removeGroupArgs.Group.Column.ShowInFieldChooser)
									removeGroupArgs.Group.Column.Visible = true;
								removeGroupArgs.Table.Groups.Remove(removeGroupArgs.Group);
								OnGroupsChanged(new GroupsChangedEventArgs(removeGroupArgs.Table));
							}
						}
						else if (headerDrag.draggedItem.ItemType == LayoutItemType.ColumnHeader && headerDrag.draggedItem.Column.ShowInFieldChooser && HitTest(mousePosition.X, mousePosition.Y) != GridArea.ColumnHeader)
						{
							headerDrag.draggedItem.Column.Visible = false;
						}
					}
				}
				// The drag image is disposed on every non-reentrant path, cancelled or not, and
				// the control and attached controls are repainted.
				if (headerDrag != null)
				{
					headerDrag.Dispose();
					headerDrag = null;
				}
				wx = false;
				this.Invalidate();
				RefreshAttachedControls();
				wy = false;
			}
		}

		internal void RefreshAttachedControls()
		{
			// Nothing is refreshed while ul is set or listenerList is null.
			if (!ul && listenerList != null)
			{
				foreach (IGridEXListener attachedControl in listenerList)
					attachedControl.Refresh();
			}
		}

		private void BeginCardResize()
		{
			// The left-to-right lower bound scales with resizeState.a + 1. Example: CardSpacing 10 and resizeState.a
			// 1 give (24 + 10) * 2 + 5 = 73. In right-to-left the client left edge is the lower
			// bound and that value, passed through a(limit, false), gives the upper one. An open cell
			// editor is ended first.
			tryEndEdit(false);
			wg = true;
			if (RightToLeft == RightToLeft.No)
			{
				resizeState.b = (24 + CardSpacing) * (resizeState.a + 1) + CardSpacing / 2;
				resizeState.c = ClientRectangle.Right;
			}
			else
			{
				resizeState.b = ClientRectangle.Left;
				Rectangle limit = new Rectangle((24 + CardSpacing) * (resizeState.a + 1) + CardSpacing / 2, 0, 0, 0);
				resizeState.c = this.AdjustCalcRectangle(limit, false).Right;
			}
			resizeState.d = -1;
		}

		// The card column whose right separator line (cardSeparatorLines, laid out while cards can be sized) lies under the point: the
		// line after the first column gives 0; -1 when the point is on no line.
		private int GetCardColumnSeparatorAt(int x, int y)
		{
			if (cardSeparatorLines == null)
				return -1;
			for (int line = 0; line < cardSeparatorLines.Length; line++)
			{
				if (cardSeparatorLines[line].IsEmpty)
					continue;
				if (this.AdjustCalcRectangle(cardSeparatorLines[line], false).Contains(x, y))
					return line;
			}
			return -1;
		}

		private void TrackCardResize()
		{
			// The cursor is clamped between resizeState.b and resizeState.c; an unchanged position does no work.
			Point position = this.PointToClient(Cursor.Position);
			int x = position.X;
			if (x < resizeState.b)
				x = resizeState.b;
			if (x > resizeState.c)
				x = resizeState.c;
			if (x == resizeState.d)
				return;
			// The lines in cardSeparatorLines are passed to JNSCK.a at the old width before the separator lines are
			// laid out again for the new width, and again afterwards.
			if (resizeState.d != -1)
			{
				foreach (Rectangle line in cardSeparatorLines)
				{
					Rectangle lineBounds = this.AdjustCalcRectangle(line, false);
					Point lineTop = this.PointToScreen(lineBounds.Location);
					Point lineBottom = this.PointToScreen(new Point(lineBounds.Left, lineBounds.Bottom));
					JNSCK.DrawLine(this, lineTop, lineBottom, Color.Black);
				}
			}
			int cardWidth;
			// The width is split over resizeState.a + 1 cards. Example: x 400, cardSpacingValue 10, resizeState.a 1, CardSpacing
			// 10 give (400 - 5) / 2 - 10 = 187 with integer division; right-to-left measures x
			// from the right edge.
			if (RightToLeft == RightToLeft.Yes)
				cardWidth = (ClientRectangle.Right - x - cardSpacingValue / 2) / (resizeState.a + 1) - CardSpacing;
			else
				cardWidth = (x - cardSpacingValue / 2) / (resizeState.a + 1) - CardSpacing;
			this.AdjustVirtualVerticalScroll(cardWidth);
			resizeState.d = x;
			foreach (Rectangle line in cardSeparatorLines)
			{
				Rectangle lineBounds = this.AdjustCalcRectangle(line, false);
				Point lineTop = this.PointToScreen(lineBounds.Location);
				Point lineBottom = this.PointToScreen(new Point(lineBounds.Left, lineBounds.Bottom));
				JNSCK.DrawLine(this, lineTop, lineBottom, Color.Black);
			}
		}

		private void TrackColumnResize()
		{
			Point position = this.PointToClient(Cursor.Position);
			int x = position.X;
			// Only one side is clamped: left-to-right keeps x at or above resizeState.b, right-to-left at
			// or below it.
			if (RightToLeft == RightToLeft.No)
			{
				if (x < resizeState.b)
					x = resizeState.b;
			}
			else if (x > resizeState.b)
			{
				x = resizeState.b;
			}
			if (x == resizeState.d)
				return;
			Rectangle headerBounds = this.AdjustCalcRectangle(resizingHeader.GetBounds(), resizingHeader.Scrollable);
			Point lineTop, lineBottom;
			if (resizeState.d != -1)
			{
				// The line at the old resizeState.d is passed again before resizeState.d moves, running from the
				// header top to the client bottom.
				lineTop = this.PointToScreen(new Point(resizeState.d, headerBounds.Top));
				lineBottom = this.PointToScreen(new Point(resizeState.d, ClientRectangle.Bottom));
				JNSCK.DrawLine(this, lineTop, lineBottom, Color.Black);
			}
			resizeState.d = x;
			lineTop = this.PointToScreen(new Point(resizeState.d, headerBounds.Top));
			lineBottom = this.PointToScreen(new Point(resizeState.d, ClientRectangle.Bottom));
			JNSCK.DrawLine(this, lineTop, lineBottom, Color.Black);
		}

		private void EndColumnResize(bool cancel)
		{
			// wr is cleared first, so the resize state ends even when cancelled.
			wr = false;
			Point position = this.PointToClient(Cursor.Position);
			int x = position.X;
			if (RightToLeft == RightToLeft.No)
			{
				if (x < resizeState.b)
					x = resizeState.b;
			}
			else if (x > resizeState.b)
			{
				x = resizeState.b;
			}
			Rectangle headerBounds = this.AdjustCalcRectangle(resizingHeader.GetBounds(), resizingHeader.Scrollable);
			if (resizeState.d != -1)
			{
				Point lineTop = this.PointToScreen(new Point(resizeState.d, headerBounds.Top));
				Point lineBottom = this.PointToScreen(new Point(resizeState.d, ClientRectangle.Bottom));
				JNSCK.DrawLine(this, lineTop, lineBottom, Color.Black);
			}
			if (!cancel)
			{
				if (resizingHeader.ItemType == LayoutItemType.ColumnHeader)
				{
					int columnWidth;
					if (RightToLeft == RightToLeft.No)
						columnWidth = resizingHeader.Column.Width + (x - headerBounds.Right + 1);
					else
						columnWidth = resizingHeader.Column.Width + (headerBounds.Left - x + 1);
					SizingColumnEventArgs columnArgs = new SizingColumnEventArgs(resizingHeader.Column, columnWidth, false);
					OnSizingColumn(columnArgs);
					if (!columnArgs.Cancel)
					{
						// With columnAutoResize set and plain columns, the width goes through table.ResizeColumn and needsLayout is
						// set before Relayout(); otherwise Width is assigned directly.
						if (columnAutoResize && resizingHeader.Column.Table.CellLayoutMode == CellLayoutMode.UseColumns)
						{
							GridEXTable table = resizingHeader.Column.Table;
							table.ResizeColumn(resizingHeader.Column, columnArgs.ProposedWidth);
							table.needsLayout = true;
							this.Relayout();
						}
						else
						{
							resizingHeader.Column.Width = columnArgs.ProposedWidth;
						}
					}
				}
				else if (resizingHeader.ItemType == LayoutItemType.ColumnSetHeader)
				{
					int columnSetWidth;
					if (RightToLeft == RightToLeft.No)
						columnSetWidth = resizingHeader.ColumnSet.Width + (x - headerBounds.Right + 1);
					else
						columnSetWidth = resizingHeader.ColumnSet.Width + (headerBounds.Left - x + 1);
					SizingColumnSetEventArgs columnSetArgs = new SizingColumnSetEventArgs(resizingHeader.ColumnSet, columnSetWidth, false);
					OnSizingColumnSet(columnSetArgs);
					if (!columnSetArgs.Cancel)
						resizingHeader.ColumnSet.Width = columnSetArgs.ProposedWidth;
				}
				// updateEditControl(true) runs after any non-cancelled resize, even if the Sizing event itself was
				// cancelled.
				updateEditControl(true);
			}
		}

		private void EndCardResize(bool cancel)
		{
			Point position = this.PointToClient(Cursor.Position);
			int x = position.X;
			if (x < resizeState.b)
				x = resizeState.b;
			if (x > resizeState.c)
				x = resizeState.c;
			if (resizeState.d != -1)
			{
				foreach (Rectangle line in cardSeparatorLines)
				{
					Rectangle lineBounds = this.AdjustCalcRectangle(line, false);
					Point lineTop = this.PointToScreen(lineBounds.Location);
					Point lineBottom = this.PointToScreen(new Point(lineBounds.Left, lineBounds.Bottom));
					JNSCK.DrawLine(this, lineTop, lineBottom, Color.Black);
				}
			}
			if (!cancel)
			{
				int cardWidth;
				if (RightToLeft == RightToLeft.No)
				{
					cardWidth = (x - cardSpacingValue / 2) / (resizeState.a + 1) - CardSpacing;
				}
				else
				{
					// Right-to-left mirrors x to its distance from the right edge, so the formula
					// matches TrackCardResize.
					x = ClientRectangle.Right - x;
					cardWidth = (x - cardSpacingValue / 2) / (resizeState.a + 1) - CardSpacing;
				}
				SizingCardsEventArgs cardsArgs = new SizingCardsEventArgs(cardWidth, false);
				OnSizingCards(cardsArgs);
				if (!cardsArgs.Cancel)
					CardWidth = cardsArgs.ProposedWidth;
			}
			else
			{
				// On cancel, the separator lines are laid out again for cardWidthValue, replacing the width
				// applied live while tracking.
				this.AdjustVirtualVerticalScroll(cardWidthValue);
			}
			// resizeState.a is reset to -1 and wg cleared, so no card resize stays active after this call.
			resizeState.a = -1;
			wg = false;
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Returns false for hidden controls and for controls whose top-level control is not a
		/// Form; otherwise tests the screen point in the control's client coordinates.
		/// </summary>
		private bool IsPointOverControl(Control control, Point screenPoint)
		{
			if (!control.Visible)
				return false;
			if (control.TopLevelControl == null || !(control.TopLevelControl is Form))
				return false;
			return control.ClientRectangle.Contains(control.PointToClient(screenPoint));
		}
	}
}
