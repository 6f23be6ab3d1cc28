/*
 * Handles mouse and scroll input for the grid. Mouse up finishes whatever a press started: it
 * releases a pressed section, ends a column resize, a card auto drag scroll or a header drag, and
 * then applies the header click, selector check or deferred row click. Header clicks and drops go
 * through SetColumnSort and DragHeader, which raise cancelable Changing events before they change
 * sort keys, groups, positions or visibility, and then raise the matching Changed events. Shift
 * and Ctrl selection runs through ClickSection and ExtendSelection, which share the anchor fields
 * ayp and ayv, while a 150 ms timer keeps a drag selection growing outside the rows. Guide lines
 * for resizes and card drags are reversible, so each one is drawn a second time to erase it, and
 * LinePosition must always hold the line on screen.
 */
namespace Janus.Windows.GridEX
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Security;
	using System.Security.Permissions;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using System.Xml.XPath;
	using System.Xml.Xsl;
	using Janus.Windows.GridEX.Design;
	using Janus.Windows.GridEX.EditControls;
	using Janus.Windows.GridEX.Internal;
	using Janus.Windows.Common;
	using Janus.Windows.Common.Layouts;
	using System.IO.IsolatedStorage;

	#region GridEX

	/// <summary>
	/// Represents the standard Data Grid control.
	/// </summary>
	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl, ITextBoxOwner
	{
		#region private void DrawLVBar(Graphics gin, JNSCK section)

		/// <summary>
		/// Draws the divider over the section's hit bounds only while the control or a child has
		/// focus. When no Graphics is passed it creates one and disposes it afterwards, and it
		/// returns early if the control is being disposed.
		/// </summary>
		private void DrawLVBar(Graphics gin, JNSCK section)
		{
			if (!ContainsFocus)
				return;

			bool createGraphics = false;

			if (gin == null)
			{
				if (this.IsDisposed || Disposing)
					return;

				createGraphics = true;
				gin = this.CreateGraphics();
			}

			// Clips the bounds to the client width. For example, a section spanning x=-20 to 80
			// with the client left at 0 becomes x=0, width 80; the right edge is then cut at the
			// client right.
			Rectangle r = GetRectangle(section.getHitBounds(), true);
			if (r.Left < ClientRectangle.Left)
			{
				r.Width = r.Right - ClientRectangle.Left;
				r.X = ClientRectangle.Left;
			}
			if (r.Right > ClientRectangle.Right)
				r.Width = ClientRectangle.Right - r.X;
			DrawDivider(gin, r, bcf, true);

			// Only a Graphics created here is disposed; a Graphics passed in by the caller stays
			// open.
			if (createGraphics)
			{
				gin.Dispose();
				gin = null;
			}
		}

		#endregion

		#region protected override void OnScrollBarScroll(int scrollCode)

		/// <summary>
		/// Maps a scroll bar code to grid scrolling. In table view the horizontal position scrolls
		/// by column offset and the vertical position sets FirstRow. In card view the roles swap:
		/// the horizontal position sets FirstRow and the vertical position scrolls by card offset.
		/// Codes 1 and 3 move FirstRow only when bbz is set; codes 0 and 2 always do.
		/// </summary>
		protected internal override void OnScrollBarScroll(int scrollCode)
		{
			if (axx == View.TableView)
			{
				switch (scrollCode)
				{
					case 2:
					case 3:
						ScrollToColumnOffset(base.GetHorizontalScrollInfo().GetPosition());
						break;
					case 1:
						if (bbz)
							FirstRow = base.GetVerticalScrollInfo().GetPosition();
						break;
					case 0:
						FirstRow = base.GetVerticalScrollInfo().GetPosition();
						break;
				}
				return;
			}

			switch (scrollCode)
			{
				case 2:
					FirstRow = base.GetHorizontalScrollInfo().GetPosition();
					break;
				case 3:
					if (bbz)
						FirstRow = base.GetHorizontalScrollInfo().GetPosition();
					break;
				case 0:
				case 1:
					ScrollToCardOffset(base.GetVerticalScrollInfo().GetPosition());
					// Repaints at once, so the scrolled cards show before the next message is
					// processed.
					Update();
					break;
			}
		}

		#endregion

		#region private void SetColumnSort(GridEXColumn column)

		/// <summary>
		/// ColumnHeaderClick is always raised. Sorting changes only when bat is set and UpdateData
		/// succeeds, so a pending edit that fails to commit blocks the sort.
		/// </summary>
		private void SetColumnSort(GridEXColumn column)
		{
			if (column != null)
			{
				OnColumnHeaderClick(new ColumnActionEventArgs(column));
				
				if (bat)
				{
					if (!UpdateData())
						return;

					bool shiftKeyPressed = (Control.ModifierKeys & Keys.Shift) != 0;
					bool controlKeyPressed = (Control.ModifierKeys & Keys.Control) != 0;
					bool sortWasChanged = false;

					//If the sort order is being changed, and there are groups on the column, toggle the
					//group sort order too. If the sort is only on the group (no sort key), then the user
					//thinks that they are changing the group sort, not the record sort.
					foreach (GridEXTable table in bab)
					{
						// Every table in bab grouped by this column has its group order toggled,
						// each change through a cancelable GroupsChanging event. A matching group
						// counts as a sort change even when the event is canceled, which stops the
						// code below from adding a new sort key.
						GridEXGroup group = table.GetGroup(column);
						if (group != null)
						{
							sortWasChanged = true;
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

					// An existing key is handled by modifier. Ctrl removes it. Shift flips only
					// its order and keeps the other keys. A plain click replaces all keys with
					// this column in the reverse order; for example, keys A asc, B asc become B
					// desc after a plain click on B. The break ends the loop right after the
					// collection is modified.
					foreach (GridEXSortKey sortKey in column.Table.SortKeys)
					{
						if (sortKey.Column == column && column.AllowSort)
						{
							sortWasChanged = true;
							if (controlKeyPressed)
							{
								column.Table.SortKeys.Remove(sortKey);
							}
							else if (shiftKeyPressed)
							{
								if (sortKey.SortOrder == SortOrder.Ascending)
									sortKey.SortOrder = SortOrder.Descending;
								else
									sortKey.SortOrder = SortOrder.Ascending;
							}
							else
							{
								column.Table.SortKeys.Clear();
								if (sortKey.SortOrder == SortOrder.Ascending)
									column.Table.SortKeys.Add(new GridEXSortKey(column, SortOrder.Descending));
								else
									column.Table.SortKeys.Add(new GridEXSortKey(column, SortOrder.Ascending));
							}
							OnSortKeysChanged(EventArgs.Empty);
							break;
						}
					}
					//The column is not in the sort keys, so we add it if allowed.
					if (!sortWasChanged && !controlKeyPressed && column.AllowSort)
					{
						// A new key replaces all others unless Shift is held, in which case it is
						// appended as a further key. A Ctrl click on an unsorted column adds
						// nothing.
						if (!shiftKeyPressed)
							column.Table.SortKeys.Clear();
						column.Table.SortKeys.Add(new GridEXSortKey(column));
						OnSortKeysChanged(EventArgs.Empty);
					}
				}
			}
		}

		#endregion

		#region private void SetColumnSort(GridEXGroup group)

		/// <summary>
		/// Toggles a group's order when its group-by box header is clicked. GroupByBoxHeaderClick
		/// always fires; the order changes only when bat is set and no GroupsChanging handler
		/// cancels.
		/// </summary>
		private void SetColumnSort(GridEXGroup group)
		{
			if (group != null)
			{
				OnGroupByBoxHeaderClick(new GroupActionEventArgs(group));

				if (bat)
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
		}

		#endregion

		#region private void ReleasePressedSection(MouseEventArgs e)

		private void ReleasePressedSection(MouseEventArgs e)
		{
			// The press counts only if the release is inside the pressed section's bounds and d()
			// returns true on it. An up or down cell button then calls u() on bae.j() when both
			// exist, before HandleSelection runs.
			if (GetRectangle(GetPressedSection().getHitBounds(), GetPressedSection().amw).Contains(e.X, e.Y) && GetPressedSection().d())
			{
				GetPressedSection().amt = false;
				ayo.ams = false;
				if (ayo.ank == LayoutItemType.CellDownButton || ayo.ank == LayoutItemType.CellUpButton)
				{
					if (bae != null && bae.j() != null)
						bae.j().u();
				}

				HandleSelection(GetPressedSection());
			}

			// The pressed section is cleared in every case, so releasing outside its bounds
			// cancels the press.
			SetPressedSection(null);
		}

		#endregion

		#region protected override void OnMouseUp(MouseEventArgs e)

		protected override void OnMouseUp(MouseEventArgs e)
		{
			MyOnMouseUp(e);
		}

		#endregion

		#region private void MyOnMouseUp(MouseEventArgs e)


		private void MyOnMouseUp(MouseEventArgs e)
		{
			ayz = Rectangle.Empty;
			// Capture is released first; a dropped-down child of the current cell gets it back
			// just below.
			JNSBA.SetCapture(this, false);
			if (GetPressedSection() != null)
				ReleasePressedSection(e);

			// While the current cell is dropped down, its child control regains mouse capture if
			// it lacks it.
			if (CurrentCellDroppedDown)
			{
				Control child = bae.t();
				if (child != null && !child.Capture)
				{
					JNSBA.SetCapture(child, true);
				}
			}

			// Resetting ayv makes the next ExtendSelection start a new drag, and the auto scroll
			// timer stops with it.
			ayv = -1;
			KillVScrollTimer();

			// Each gesture is ended only if its own flag is set: azb for column resize, ayq for
			// card drag scroll, azg for header drag.
			if (azb)
				ResizeColumn(false);

			if (ayq)
				EndAutoDragScroll(false);

			if (azg)
				DragHeader(false);

			if (ayj)
				ayj = false;

			if (aze != null)
			{
				// aze, the pressed header, acts only when the release falls inside its bounds.
				if (GetRectangle(aze.getHitBounds(), aze.amw).Contains(e.X, e.Y))
				{
					if (aze.ank == LayoutItemType.ColumnHeader)
					{
						// A column header acting as a selector checks rows instead of sorting.
						// When aze.a() is null it toggles all records from the state
						// GetRootRows().a() reports; otherwise, only while the layout is valid, it
						// toggles through aze.a().a(). ColumnHeaderClick is still raised
						// afterwards.
						if (aze.ana.ActAsSelector && aze.ana.UseHeaderSelector)
						{
							bool ck = false;
							if (aze.a() == null)
							{
								ck = GetRootRows().a();
								if (ck)
									UnCheckAllRecords();
								else
									CheckAllRecords();
							}
							else if (IsLayoutOK())
							{
								ck = aze.a().a().d();
								if (ck)
									aze.a().a().cdo();
								else
									aze.a().a().cdn();
							}

							OnColumnHeaderClick(new ColumnActionEventArgs(aze.ana));
						}
						else
							SetColumnSort(aze.ana);
					}
					else if (aze.ank == LayoutItemType.GroupByBoxHeader)
						SetColumnSort(aze.amv);
				}

				// The pressed state is cleared and the grid repainted even when the release was
				// outside, so the header is not left drawn pressed.
				aze.amt = false;
				aze = null;
				DrawLVBar(null);
				Invalidate();
			}

			// azc holds a click on an already selected row that ClickSection deferred. It is
			// replayed with force only if the release hits the same section type, row and column,
			// so pressing on a selected row and releasing elsewhere leaves the selection as it
			// was.
			if (azc != null)
			{
				JNSCK section = GetSectionByPoint(e.X, e.Y);

				if (azc.ank == section.ank && azc.amz.GridEXRow == section.amz.GridEXRow
					&& azc.ana == section.ana)
				{
					ClickSection(section, MouseButtons.Left, true);
				}
				this.azc = null;
			}

			// A value of 2 in ayx raises DoubleClick and a value of 1 raises Click, after all
			// gesture handling; the value then resets to 0.
			if (ayx == 2)
			{
				ayx = 0;
				OnDoubleClick(EventArgs.Empty);
			}
			else
				if (ayx == 1)
			{
				ayx = 0;
				OnClick(EventArgs.Empty);
			}

			base.OnMouseUp(e);

			// A card selector press toggles the card row's IsChecked only if released inside the
			// selector; only the selector area is repainted.
			if (ayy != null
				&& ayy.ank == LayoutItemType.CardSelector)
			{
				ayy.amt = false;
				Rectangle cardHeaderRow = GetRectangle(ayy.getHitBounds(),
				    ayy.amw);
				if (cardHeaderRow.Contains(e.X, e.Y))
					ayy.amz.GridEXRow.IsChecked =
						!ayy.amz.GridEXRow.IsChecked;
			    ayy = null;
				Invalidate(cardHeaderRow);
			}

			// A pressed group-by box link raises LinkClicked only when the release lands on the
			// same section; ays is cleared either way.
			if (ays != null)
			{
				JNSCK section2 = GetGroupByBoxSectionByPoint(e.X, e.Y);
				if (section2 == ays)
				{
					OnLinkClicked(new ColumnActionEventArgs(section2.ana));
				}
				this.ays = null;
			}
		}

		#endregion

		#region private void SetFocus()

		/// <summary>
		/// Moves focus to bae, positioned first, when bae exists and baf is null. If bae is visible
		/// but lacks focus, m() is called on it; in every other case the grid itself takes focus.
		/// The UIPermission assert is reverted in finally, even if a focus call throws.
		/// </summary>
		private void SetFocus()
		{
			UIPermission uip = new UIPermission(UIPermissionWindow.AllWindows);
			uip.Assert();
			try
			{
				if (bae != null && baf == null)
				{
					SetEditControlPosition();
					if (bae.Visible)
					{
						if (!bae.ContainsFocus)
							bae.m();
					}
					else
						this.Focus();
				}
				else
					this.Focus();
			}
			finally
			{
				UIPermission.RevertAssert();
			}
		}
		#endregion

		#region private void BeginVScrollTimer()

		/// <summary>
		/// A second call while the timer exists does nothing, so only one 150 ms timer ever runs.
		/// </summary>
		private void BeginVScrollTimer()
		{
			if (this.ayt == null)
			{
				this.ayt = new Timer();
				ayt.Interval = 150;
				ayt.Tick += new EventHandler(VScrollTimer_Tick);
				ayt.Start();
			}
		}

		#endregion

		#region private void KillVScrollTimer()

		/// <summary>
		/// Does nothing without a timer; otherwise it stops, disposes and clears it so that
		/// BeginVScrollTimer can create a fresh one.
		/// </summary>
		private void KillVScrollTimer()
		{
			if (this.ayt != null)
			{
				ayt.Stop();
				ayt.Dispose();
				this.ayt = null;
			}
		}

		#endregion

		#region private void VScrollTimer_Tick(object sender, System.EventArgs e)

		/// <summary>
		/// The timer stops during the work so ticks cannot overlap. It restarts only if ayt is
		/// still set, because ExtendSelection kills the timer once the pointer is back over the
		/// rows.
		/// </summary>
		private void VScrollTimer_Tick(object sender, System.EventArgs e)
		{
			Timer t = (Timer)sender;
			t.Stop();

            System.Drawing.Point p = Cursor.Position;
			p = this.PointToClient(p);
			ExtendSelection(p.X, p.Y);

			if (ayt != null)
				t.Start();
		}

		#endregion

		#region private void ExtendSelection(int x, int y)

		/// <summary>
		/// Extends the drag selection to the row under a client point. Above ayh the grid scrolls
		/// up one row from axz. Below the client bottom it scrolls down one row unless
		/// IsLastRowVisible(axk - 1), and it takes the row at the bottom edge, falling back to axk
		/// - 1. Both out-of-area cases ask for the timer.
		/// </summary>
		private void ExtendSelection(int x, int y)
		{
			int rowPos = -1;
			bool startVScrollTimer = false;
			if (y < ayh)
			{
				FirstRow = axz - 1;
				rowPos = axz;
				startVScrollTimer = true;
			}
			else if (y > ClientRectangle.Bottom)
			{
				if (!IsLastRowVisible(axk - 1))
					FirstRow = axz + 1;
				rowPos = RowPositionFromPoint(x,
					ClientRectangle.Bottom - 1);
				if (rowPos == -1)
					rowPos = axk - 1;

				startVScrollTimer = true;
			}
			else
				rowPos = RowPositionFromPoint(x, y);

			// A point over no row changes nothing, and the timer state is left as it is.
			if (rowPos < 0)
				return;

			// The first call of a drag only records the anchor ayv and the end ayw; nothing is
			// selected yet.
			if (ayv == -1)
			{
				ayv = rowPos;
				ayw = rowPos;
				return;
			}
			// The selection is rebuilt only when the end row changes. MultipleSelectionSameTable
			// passes true to keep it within one table. The hot tracking row follows the end row
			// when that row ended up selected.
			if (azo != SelectionMode.NoSelection && ayw != rowPos)
			{
				ayw = rowPos;
				ExtendSelection(ayv, ayw, azo == SelectionMode.MultipleSelectionSameTable);

				if (GetRow(rowPos).Selected)
					SetHotTrackingRow(rowPos);

				if (startVScrollTimer)
					BeginVScrollTimer();
			}
			// Over the rows the timer stops, so scrolling lasts only while the pointer is outside.
			if (!startVScrollTimer)
				KillVScrollTimer();
		}

		#endregion

		#region protected override void OnMouseDown(MouseEventArgs e)

		protected override void OnMouseDown(MouseEventArgs e)
		{
			HandleMouseDown(e);
		}

		#endregion

		#region private bool CheckForAutoDragScroll(MouseEventArgs e)

		private bool CheckForAutoDragScroll(MouseEventArgs e)
		{
			// GetCardIndexFromPoint returns -1 when no card is hit; the auto drag scroll starts
			// only otherwise.
			this.ayr.CardIndex = GetCardIndexFromPoint(e.X, e.Y);

			if (this.ayr.CardIndex != -1)
			{
				BeginAutoDragScroll();
				return true;
			}

			return false;
		}

		#endregion

		#region private bool CheckForDragColumn(MouseEventArgs e)

		private bool CheckForDragColumn(MouseEventArgs e)
		{
			// On a header divider this starts a resize of a column or column set. aza keeps the
			// section, azb marks the resize, and LinePosition -1 means no guide line is drawn yet.
			JNSCK section = GetHeaderDividerPos(e.X, e.Y);
			if (section != null)
			{
				Rectangle rect = GetRectangle(section.getHitBounds(), section.amw);
				this.aza = section;
				this.ayr.LinePosition = -1;
				this.azb = true;
				// DragRectMin is the narrowest stop, 8 pixels past the header's start edge. For
				// example, left to right with a header right edge of 300 and a width of 100 gives
				// 300 - 100 + 8 = 208.
				if (section.ank == LayoutItemType.ColumnHeader)
				{
					if (RightToLeft == RightToLeft.No)
						this.ayr.DragRectMin = rect.Right
							- section.ana.Width + 8;
					else
						this.ayr.DragRectMin = rect.Left
							+ section.ana.Width - 8;
				}
				else
				{
					if (RightToLeft == RightToLeft.No)
						this.ayr.DragRectMin = rect.Right
							- section.ann.Width + 8;
					else
						this.ayr.DragRectMin = rect.Left
							+ section.ann.Width - 8;
				}
				return true;
			}
			else
			{
				// Away from a divider, a section for which b() is true is handed to
				// HandleHeaderMouseDown.
				section = GetSectionByPoint(e.X, e.Y);
				if (section.b())
				{
					this.HandleHeaderMouseDown(e, section);
					return true;
				}
			}
			return false;
		}

		#endregion

		#region private void ClickSection(JNSCK section, MouseButtons button, bool force)

		private void ClickSection(JNSCK section, MouseButtons button, bool force)
		{
			// A right click on an already selected row returns at once, leaving the selection
			// unchanged.
			if (section.amz.GridEXRow != null && section.amz.GridEXRow.Selected
				&& button == MouseButtons.Right)
				return;

			bool dataChanged = false;

			// dataChanged is set for a cell-type section that is not the current cell, or when d()
			// is true. baa mirrors it during selection and is cleared at the end, when the new
			// current row is scrolled into view.
			if (section.ank == LayoutItemType.None || section.ank == LayoutItemType.CardCell
				|| section.ank == LayoutItemType.FilterRowCell
				|| section.ank == LayoutItemType.GroupTotalCell
				|| section.ank == LayoutItemType.TotalRowCell)
			{
				if (!IsCurrentCell(section.amz.GridEXRow, section.ana))
				{
					dataChanged = true;
				}
			}

			if (section.d())
				dataChanged = true;

			if (dataChanged == true)
				baa = true;

			switch (azo)
			{
				case SelectionMode.SingleSelection:
					// A plain click on a row that is already selected is stored in azc and
					// replayed by mouse up with force true, so the selection stays until the
					// button is released.
					if (!section.d() && !force &&
						section.amz.GridEXRow != null &&
						section.amz.GridEXRow.Selected)
					{
						azc = section;
						baa = false;
						return;
					}

					if (Select(section, true))
					{
						ClearMultipleSelection();
						// A left click on the column held in azz calls DoResizeColumn; card
						// headers pass false as the first argument.
						if (section.ana == azz
							&& button == MouseButtons.Left)
							DoResizeColumn(section.ank == LayoutItemType.CardHeader == false,
								'\0', bge && !section.c());
					}
					break;

				case SelectionMode.MultipleSelectionSameTable:
					if (!section.d() && !force &&
						section.amz.GridEXRow != null &&
						section.amz.GridEXRow.Selected)
					{
						azc = section;
						baa = false;
						return;
					}

					// Shift extends from anchor ayp to the new current row, taking the current row
					// as the anchor if none is set. Shift and Ctrl clicks into a table other than
					// CurrentTable are refused, which keeps this mode within one table.
					if (Control.ModifierKeys == Keys.Shift)
					{
						if (section.a() != CurrentTable)
						{
							baa = false;
							return;
						}

						if (Select(section, true))
						{

							if (ayp < 0)
								ayp = Row;
							ExtendSelection(ayp, Row, true);
						}
					}
					else if (Control.ModifierKeys == Keys.Control)
					{
						if (section.a() != CurrentTable)
						{
							baa = false;
							return;
						}

						// Ctrl makes the clicked row the anchor. Depending on
						// section.amz.GridEXRow.a().g(), it either makes that row the only
						// selected one or adds it.
						if (Select(section, true))
						{
							ayp = Row;

							if (section.amz.GridEXRow.a().g())
								SelectOneRow(Row);
							else
								AddSelectedRow(Row);
						}
					}
					else if (Select(section, true))
					{
						// A plain click sets a new anchor and drops the multiple selection.
						ayp = Row;
						ClearMultipleSelection();
						if (section.ana == azz
							&& button == MouseButtons.Left)
							DoResizeColumn(true,
								'\0', bge && !section.c());
					}
					break;

				case SelectionMode.MultipleSelection:
					if (!section.d() && !force &&
						section.amz.GridEXRow != null &&
						section.amz.GridEXRow.Selected && section.d() == false)
					{
						azc = section;
						baa = false;
						return;
					}

					if (Select(section, true))
					{

						// Unlike the same-table mode, Shift passes false and keeps the existing
						// anchor ayp.
						if (Control.ModifierKeys == Keys.Shift)
						{
							ExtendSelection(ayp, Row,
								false);
						}
						else
							if (Control.ModifierKeys == Keys.Control)
						{
							ayp = Row;

							if (section.amz.GridEXRow.a().g())
								SelectOneRow(Row);
							else
								AddSelectedRow(Row);
						}
						else
						{
							ayp = Row;
							ClearMultipleSelection();
							if (section.ana == azz
								&& button == MouseButtons.Left)
								DoResizeColumn(true,
									'\0', bge && !section.c());

						}
					}
					break;
			}

			if (dataChanged)
			{
				baa = false;
				EnsureVisible(Row);
			}
		}

		#endregion

		#region private void HandleHeaderMouseDown(MouseEventArgs e, JNSCK section)

		/// <summary>
		/// Handles a left press on a header. A drag already in progress (azg) is ended with
		/// DragHeader(true). Column headers drag only when bcb is set and AllowDrag is true. Column
		/// set headers follow AllowDrag and raise their cancelable event only when bcb is set.
		/// Group-by box headers always drag after a cancelable DraggingGroup.
		/// </summary>
		private void HandleHeaderMouseDown(MouseEventArgs e, JNSCK section)
		{
			if (e.Button != MouseButtons.Left)
				return;

			if (azg)
			{
				DragHeader(true);
				return;
			}

			bool allowDrag = false;
			bool cancelDrag = false;

			if (bcb && section.ank == LayoutItemType.ColumnHeader)
			{
				allowDrag = section.ana.AllowDrag;
				if (allowDrag)
				{
					ColumnActionCancelEventArgs cancelArgs = new ColumnActionCancelEventArgs(section.ana, false);
					OnDraggingColumn(cancelArgs);
					cancelDrag = cancelArgs.Cancel;
				}
			}
            else if (section.ank == LayoutItemType.ColumnSetHeader)
            {
                allowDrag = section.ann.AllowDrag;
                if (bcb)
                {
                    if (allowDrag)
                    {
                        ColumnSetActionCancelEventArgs cancelArgs = new ColumnSetActionCancelEventArgs(section.ann, false);
                        OnDraggingColumnSet(cancelArgs);
                        cancelDrag = cancelArgs.Cancel;
                    }
                }
            }
			else if (section.ank == LayoutItemType.GroupByBoxHeader)
			{
				allowDrag = true;
				GroupActionCancelEventArgs cancelArgs = new GroupActionCancelEventArgs(section.amv, false);
				OnDraggingGroup(cancelArgs);
				cancelDrag = cancelArgs.Cancel;
			}

			if (cancelDrag)
				return;

			if (!IsLayoutOK())
				return;

			// A canceled drag or an invalid layout returns before aze is set, so the release will
			// neither sort nor check anything.
			aze = section;

			DrawLVBar(null);
			// A header that cannot be dragged still stays pressed in aze, so its release is
			// handled as a click; otherwise azf is set to 1 and DoNormalDrag starts from the press
			// point.
			if (allowDrag)
			{
				azf = 1;
				DoNormalDrag(e.X, e.Y);
			}	
		}

		#endregion

		#region private JNSAY GetLayout(Graphics gout, JNSCK section, int X, int Y)

		private JNSAY GetLayout(Graphics gout, JNSCK section, int X, int Y)
		{
			return GetSectionLayout(gout, section, X, Y);
		}

		#endregion

		#region private JNSAY GetSectionLayout(Graphics gout, JNSCK section, int X, int Y)

		/// <summary>
		/// Each call builds a new JNSDA for the section and point; nothing is cached.
		/// </summary>
		private JNSAY GetSectionLayout(Graphics gout, JNSCK section, int X, int Y)
		{
			return new JNSDA(gout, section, X, Y);
		}

		#endregion

		#region protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			base.OnQueryContinueDrag(e);
		}

		#endregion

		#region internal int GetMaxItemHeight(Graphics device)

		internal int GetMaxItemHeight(Graphics device)
		{
			// Returns 0 without axo. Otherwise axo measures itself with the tree structure style,
			// and cfw() is called on that style once the height is read.
			if (axo == null) return 0;

			GridEXFormatStyle ffl = GetTreeStructureStyle(axo);
			int ret = axo.GetHeight(device, ffl);
			ffl.cfw();

			return ret;
		}


		#endregion

		#region internal int GetItemHeight(Graphics device)

		internal int GetItemHeight(Graphics device)
		{
			// Without axo the height is the truncated font height plus 4; for example, a
			// 13.6-pixel font gives 17.
			if (axo == null)
				return (int)this.Font.GetHeight() + (int) 4;

			// A RowHeight of -1 means the height is measured by laying out one row at the client
			// width. That row is row 0, or, with no records, a new row from axm.a().b(), so an
			// empty grid still gets a height.
			if (axo.RowHeight == -1)
			{
				GridEXFormatStyle ffl = GetBaseRowStyle(axo);
				GridEXRow row;

				if (RecordCount == 0)
					row = NewRow(axm.a().b());
				else
					row = GetRow(0);

				JNSCJ lc = axo.a(device, row, null, ffl, ClientRectangle.Width,
					UseAlternatingColors());
				int ret = lc.amg;
				// ccp() on the layout and cfw() on the style are called once the height has been
				// read.
				lc.ccp();

				ffl.cfw();
				return ret;
			}

			return axo.RowHeight;
		}


		#endregion

		#region private void DragHeader(bool showHideBar)
		/// <summary>
		/// Ends the header drag held in azd; nothing happens without one. With showHideBar true the
		/// arrows and image are erased and the drag is discarded without any change. Otherwise the
		/// drop target decides the action, and azd is disposed in every path.
		/// </summary>
		private void DragHeader(bool showHideBar)
		{
            Point mp = this.PointToClient(System.Windows.Forms.Cursor.Position);
			if (azd != null)
			{
				azg = false;

				if (aze != null)
				{
					aze.amt = false;
					aze = null;
				}

				azd.EraseArrows();
				azd.EraseHeader();

				if (!showHideBar)
				{
					bool handled = false;
					// A drop on bbg, when it is visible and e() holds, hides the dragged column
					// set, or the column if c() holds and the table uses one cell per column.
					if (bbg != null && bbg.Visible && bbg.e())
					{
						if (azd.WorkingSection.ank == LayoutItemType.ColumnHeader)
						{
							if (azd.WorkingSection.ana.c() && azd.WorkingSection.ana.Table.CellLayoutMode == CellLayoutMode.OneCellPerColumn)
							{
								azd.WorkingSection.ana.Visible = false;
								handled = true;
							}
						}
						else if (azd.WorkingSection.ank == LayoutItemType.ColumnSetHeader)
						{
							azd.WorkingSection.ann.Visible = false;
							handled = true;
						}
					}
					
					if (!handled)
					{
						if (azd.a())
						{
							if (azd.WorkingTreeStructure != null && azd.dragPosition != -1)
							{
								// A drop on the column header row first ungroups a group-by
								// header, subject to its event, and then moves the column set or
								// column to dragPosition.
								if (azd.WorkingTreeStructure.ami == LayoutRowType.ColumnHeader)
								{
									if (azd.WorkingSection.ank == LayoutItemType.GroupByBoxHeader)
									{
										GroupsChangingEventArgs args = new GroupsChangingEventArgs(azd.WorkingSection.amv, azd.WorkingSection.a(), GroupChangeAction.Remove, -1);
										OnGroupsChanging(args);
										if (!args.Cancel)
										{
											azd.WorkingSection.a().Groups.Remove(azd.WorkingSection.amv);
											OnGroupsChanged(new GroupsChangedEventArgs(args.Table));
										}
									}

									if (azd.WorkingSection.ank == LayoutItemType.ColumnSetHeader)
									{
										// Moving rightward subtracts one because the item's own
										// slot lies before the drop point; for example, a set at
										// position 2 dropped at slot 5 ends at 4.
										if (azd.dragPosition <= azd.WorkingSection.ann.Position)
											azd.WorkingSection.ann.Position = azd.dragPosition;
										else
											azd.WorkingSection.ann.Position = azd.dragPosition - 1;
										azd.WorkingSection.ann.Visible = true;
									}
									else
										if (azd.WorkingSection.ana.Table.CellLayoutMode == CellLayoutMode.OneCellPerColumn && (azd.dragPosition != azd.WorkingSection.ana.bja || !azd.WorkingSection.ana.Visible))
										{
											MovingColumnEventArgs args = new MovingColumnEventArgs(azd.WorkingSection.ana, azd.dragPosition);
											OnMovingColumn(args);
											if (!args.Cancel)
											{
												if (args.ProposedPosition < azd.WorkingSection.ana.Position)
													azd.WorkingSection.ana.Position = args.ProposedPosition;
												else if (args.ProposedPosition > azd.WorkingSection.ana.bja)
													azd.WorkingSection.ana.Position = args.ProposedPosition - 1;

												azd.WorkingSection.ana.Visible = true;

												OnColumnMoved(new ColumnActionEventArgs(azd.WorkingSection.ana));
											}
										}
								}
								else if (azd.WorkingTreeStructure.ami == LayoutRowType.BoundRows)
								{
									// A column header dropped on the bound rows becomes a new
									// group that keeps the column's current sort order, inserted
									// at the proposed position.
									if (azd.WorkingSection.ank == LayoutItemType.ColumnHeader)
									{
										GridEXGroup group = new GridEXGroup(azd.WorkingSection.ana);
										if (azd.WorkingSection.ana.SortOrder != SortOrder.None)
											group.SortOrder = azd.WorkingSection.ana.SortOrder;
										
										GroupsChangingEventArgs args = new GroupsChangingEventArgs(group, group.Column.Table, GroupChangeAction.Add, azd.dragPosition);
										OnGroupsChanging(args);
										if (!args.Cancel)
										{
											azd.WorkingSection.a().Groups.Insert(args.ProposedPosition, group);
											OnGroupsChanged(new GroupsChangedEventArgs(args.Table));
										}
									}
									else if (azd.WorkingSection.ank == LayoutItemType.GroupByBoxHeader)
									{
										// A group header dropped within its own table is moved.
										// Dropped in another table, it is removed and a new group
										// with the same column and order is added there. Each step
										// has its own cancelable event, so one step can succeed
										// while the other is canceled.
										if (azd.WorkingSection.a() == azd.WorkingTreeStructure.ame)
										{
											GroupsChangingEventArgs args = new GroupsChangingEventArgs(azd.WorkingSection.amv, azd.WorkingTreeStructure.ame,
												GroupChangeAction.Move, azd.dragPosition);
											OnGroupsChanging(args);
											if (!args.Cancel)
											{
												azd.WorkingTreeStructure.ame.Groups.a(args.ProposedPosition,
													azd.WorkingSection.amv);
												OnGroupsChanged(new GroupsChangedEventArgs(args.Table));
											}
										}
										else
										{
											GridEXGroup group = new GridEXGroup(azd.WorkingSection.ana, azd.WorkingSection.amv.SortOrder);

											GroupsChangingEventArgs args = new GroupsChangingEventArgs(azd.WorkingSection.amv, azd.WorkingSection.amv.a().bqu, GroupChangeAction.Remove, -1);
											OnGroupsChanging(args);
											if (!args.Cancel)
											{
												azd.WorkingSection.amv.a().Remove(azd.WorkingSection.amv);
												OnGroupsChanged(new GroupsChangedEventArgs(args.Table));
											}
											args = new GroupsChangingEventArgs(group, azd.WorkingTreeStructure.ame, GroupChangeAction.Add, azd.dragPosition);
											OnGroupsChanging(args);
											if (!args.Cancel)
											{
												azd.WorkingTreeStructure.ame.Groups.Insert(args.ProposedPosition, group);
												OnGroupsChanged(new GroupsChangedEventArgs(args.Table));
											}
										}
									}
								}
							}
							else if (azd.WorkingSection.ank == LayoutItemType.GroupByBoxHeader)
							{
								// With no drop position, a group-by header is ungrouped and its
								// column shown again.
								GroupsChangingEventArgs args = new GroupsChangingEventArgs(azd.WorkingSection.amv, azd.WorkingSection.amv.Table, GroupChangeAction.Remove, -1);
								OnGroupsChanging(args);
								if (!args.Cancel)
								{
									azd.WorkingSection.ana.Visible = true;
									azd.WorkingSection.amv.a().Remove(azd.WorkingSection.amv);
									OnGroupsChanged(new GroupsChangedEventArgs(args.Table));
								}
							}
							else if (azd.WorkingSection.ank == LayoutItemType.ColumnHeader)
							{
								// A column for which c() holds, released outside the column header
								// area, is hidden.
								if (azd.WorkingSection.ana.c() && HitTest(mp.X, mp.Y) != GridArea.ColumnHeader)
								{
									azd.WorkingSection.ana.Visible = false;
								}
							}
						}
						else if (azd.WorkingSection.ank == LayoutItemType.GroupByBoxHeader)
						{
							// When azd.a() is false, a group-by header is ungrouped and its column
							// is shown unless c() holds.
							GroupsChangingEventArgs args = new GroupsChangingEventArgs(azd.WorkingSection.amv, azd.WorkingSection.amv.Table, GroupChangeAction.Remove, -1);
							OnGroupsChanging(args);
							if (!args.Cancel)
							{
								if (!azd.WorkingSection.ana.c())
									azd.WorkingSection.ana.Visible = true;
								azd.WorkingSection.amv.a().Remove(azd.WorkingSection.amv);
								OnGroupsChanged(new GroupsChangedEventArgs(args.Table));
							}
						}
						else if (azd.WorkingSection.ank == LayoutItemType.ColumnHeader)
						{
							if (azd.WorkingSection.ana.c() && HitTest(mp.X, mp.Y) != GridArea.ColumnHeader)
							{
								azd.WorkingSection.ana.Visible = false;
							}
						}
					}
				}
				else if (azd.WorkingSection.ank == LayoutItemType.GroupByBoxHeader)
				{
					GroupsChangingEventArgs args = new GroupsChangingEventArgs(azd.WorkingSection.amv, azd.WorkingSection.amv.Table, GroupChangeAction.Remove, -1);
					OnGroupsChanging(args);
					if (!args.Cancel)
					{
						if (!azd.WorkingSection.ana.c())
							azd.WorkingSection.ana.Visible = true;
						azd.WorkingSection.amv.a().Remove(azd.WorkingSection.amv);
						OnGroupsChanged(new GroupsChangedEventArgs(args.Table));
					}
				}
				else if (azd.WorkingSection.ana.c() && HitTest(mp.X, mp.Y) != GridArea.ColumnHeader)
				{
					azd.WorkingSection.ana.Visible = false;
				}

				// Cleanup.
				if (azd != null)
				{
					azd.Dispose();
					azd = null;
				}

				this.Invalidate();
				// After the repaint request, d() is called on bbg when it exists.
				if (bbg != null)
					bbg.d();
			}
		}
		#endregion

		#region private void BeginAutoDragScroll()

		/// <summary>
		/// Starts a card auto drag scroll flagged by ayq. The range starts at (24 + CardSpacing) *
		/// (CardIndex + 1) + CardSpacing / 2; for example, spacing 10 and CardIndex 1 give 34 * 2 +
		/// 5 = 73, and the range runs to the client right. In right to left layout the range is
		/// mirrored through GetRectangle.
		/// </summary>
		private void BeginAutoDragScroll()
		{
			PrepareAutoDragScroll();

			ayq = true;
			if (RightToLeft == RightToLeft.No)
			{
				ayr.DragRectMin = (24 + CardSpacing) * (ayr.CardIndex + 1) + CardSpacing / 2;
				ayr.DragRectMax = ClientRectangle.Right;
			}
			else
			{
				ayr.DragRectMin = ClientRectangle.Left;
				Rectangle rect = new Rectangle(
					(24 + CardSpacing) * (ayr.CardIndex + 1) + CardSpacing / 2,
					0, 0, 0);
				ayr.DragRectMax = GetRectangle(rect, false).Right;
			}
			ayr.LinePosition = -1;
		}

		#endregion

		#region private void AutoDragScroll()
		/// <summary>
		/// Redraws the reversible guide lines from the cursor X, clamped to DragRectMin through
		/// DragRectMax. An unchanged X returns at once. Otherwise the old lines in bav are drawn
		/// again to erase them, SetInGridLines rebuilds bav, and the new lines are drawn.
		/// LinePosition -1 means no lines are on screen yet.
		/// </summary>
		private void AutoDragScroll()
		{
			System.Drawing.Point p = Cursor.Position;
			p = this.PointToClient(p);

			int X = p.X;
			if (X < ayr.DragRectMin)
				X = ayr.DragRectMin;
			if (X > ayr.DragRectMax)
				X = ayr.DragRectMax;

			if (X == ayr.LinePosition)
				return;

			if (ayr.LinePosition != -1)
			{
				foreach(Rectangle r in bav)
				{
					Rectangle rect = GetRectangle(r, false);
					Point p1 = this.PointToScreen(
						rect.Location);
					Point p2 = this.PointToScreen(new System.Drawing.Point(rect.Left, rect.Bottom));
					JNSBA.DrawReversibleLine(this, p1, p2, Color.Black);
				}
			}

			int cardIndex;
            if (RightToLeft == RightToLeft.Yes)
				cardIndex = (ClientRectangle.Right - X - baq / 2) / (ayr.CardIndex + 1) - CardSpacing;
			else
				cardIndex = (X - baq / 2) / (ayr.CardIndex + 1) - CardSpacing;

			SetInGridLines(cardIndex);

			ayr.LinePosition = X;

			foreach(Rectangle r in bav)
			{
				Rectangle rect = GetRectangle(r, false);
				Point p1 = this.PointToScreen(
					rect.Location);
				Point p2 = this.PointToScreen(new System.Drawing.Point(rect.Left, rect.Bottom));
				JNSBA.DrawReversibleLine(this, p1, p2, Color.Black);
			}
		}

		#endregion

		#region private void AutoDragScrollColumnHeader()

		/// <summary>
		/// Uses the same erase-and-redraw scheme for a single resize line, running from the header
		/// top to the client bottom. X is clamped only on the header's start side, which is
		/// mirrored in right to left layout.
		/// </summary>
		private void AutoDragScrollColumnHeader()
		{
            System.Drawing.Point p = Cursor.Position;
			p = this.PointToClient(p);

			int X = p.X;
			if (RightToLeft == RightToLeft.No)
			{
				if (X < ayr.DragRectMin)
					X = ayr.DragRectMin;
			}
			else
			{
				if (X > ayr.DragRectMin)
					X = ayr.DragRectMin;
			}

			if (X == ayr.LinePosition)
				return;

			Rectangle r = GetRectangle(this.aza.getHitBounds(), this.aza.amw);
			if (ayr.LinePosition != -1)
			{
				Point p1 = this.PointToScreen(
					new System.Drawing.Point(
						ayr.LinePosition, r.Top));
				Point p2 = this.PointToScreen(
					new System.Drawing.Point(
						ayr.LinePosition,
						ClientRectangle.Bottom));
				JNSBA.DrawReversibleLine(this, p1, p2, Color.Black);
			}

			ayr.LinePosition = X;
			Point p3 = this.PointToScreen(
				new System.Drawing.Point(
					ayr.LinePosition, r.Top));
			Point p4 = this.PointToScreen(
				new System.Drawing.Point(
					ayr.LinePosition,
					ClientRectangle.Bottom));
			JNSBA.DrawReversibleLine(this, p3, p4, Color.Black);
		}

		#endregion
	}

	#endregion
}
