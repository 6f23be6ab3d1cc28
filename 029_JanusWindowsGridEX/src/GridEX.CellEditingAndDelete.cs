/*
 * Starts in-place editing of the current cell or filter-row cell. It picks a built-in or custom
 * editor and raises EditingCell and InitCustomEdit so handlers can cancel the edit, change the
 * starting value or supply a control. Editor mouse, click and key events are re-raised on the
 * grid, with mouse coordinates converted to grid space, so grid-level handlers receive them. The
 * filter row's condition drop-down builds an operator list that depends on the column type; when
 * it closes, it applies or clears the filter and restores the text selection. Delete removes
 * selected records in reverse order while the position listener is detached, and validation
 * flushes pending edits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using Janus.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		#region Cell edit

		/// <summary>
		/// Returns at once when editContainer is already set or xu is true. xu stays raised for the whole
		/// call, so an event raised by EnsureVisible, EditingCell or the editor setup cannot start
		/// a nested edit. It is cleared on each normal exit.
		/// </summary>
		private void StartCellEdit(bool fromKey, char keyChar, bool deferActivation)
		{
			if (editContainer != null || xu)
				return;

			xu = true;
			EnsureVisible();
			// Exceptions from t() are swallowed so they cannot stop the edit from starting; t()
			// runs only while layoutCurrent is false.
			if (!layoutCurrent)
			{
				try
				{
					t();
				}
				catch
				{
				}
			}

			// The item for the current row currentGridEXRow and column currentGridEXColumn is tested with g(item). When it is
			// rejected, the else branch tries filter-row editing through b(currentGridEXRow, currentGridEXColumn) instead.
			Janus.Windows.GridEX.Internal.LayoutItem item = this.GetCellItem(currentGridEXRow, currentGridEXColumn);
			if (g(item))
			{
				// Records in cellChangedBeforeEdit whether the cell already had changes before editing began, read
				// before PrepareCellUpdate runs.
				cellChangedBeforeEdit = item.LayoutRow.GridEXRow.Cells[item.Column].DataChanged;
				PrepareCellUpdate();

				bool cancel = false;
				// The starting value comes from item.a(). For a grouped column with multiple
				// values, an unchanged cell takes currentGridEXColumn.GetGroupedValue applied to currentGridEXRow.GetJanusRow() instead.
				object value = item.Value;
				if (currentGridEXColumn.MultipleValues && currentGridEXColumn.IsGrouped && !currentGridEXRow.Cells[currentGridEXColumn].DataChanged)
					value = currentGridEXColumn.GetGroupedValue(currentGridEXRow.GetJanusRow());

				bool editsText = item.Column.CompareTarget == ColumnCompareTarget.Text;
				bool replacesByValueList = item.Column.HasValueList && item.Column.ValueList.ReplaceValues;
				bool replacesByDropDown = item.Column.DropDown != null && item.Column.DropDown.ReplaceValues;
				// Text-targeted columns (compared by their text) start from the display text item.Text. A replacing value
				// list, a replacing drop-down or a check-box editor keeps the value chosen above
				// instead.
				if (editsText && !replacesByValueList && !replacesByDropDown && item.Column.EditType != EditType.CheckBox)
					value = item.Text;

				if (currentGridEXColumn != null)
				{
					// EditingCell handlers may cancel the edit or replace the value the editor
					// starts with.
					EditingCellEventArgs editingArgs = new EditingCellEventArgs(currentGridEXColumn, value);
					OnEditingCell(editingArgs);
					cancel = editingArgs.Cancel;
					value = editingArgs.Value;
				}

				// The item is looked up again after EditingCell, because handlers may have changed
				// the current row or column. If it is no longer accepted by g, the guard is
				// cleared and nothing is edited.
				item = this.GetCellItem(currentGridEXRow, currentGridEXColumn);
				if (!g(item))
				{
					xu = false;
					return;
				}

				if (!cancel)
				{
					// The grid's handlers leave the editor container yb before its old editor ends, so
					// they are attached once when the new editor starts. yc holds ContainsFocus only
					// while yb.A() runs, and is reset to false right after.
					removeEditControlEvents(yb);
					yc = this.ContainsFocus;
					yb.A();
					yc = false;
					// From here editContainer is the editor used by the rest of the call. Its control style
					// comes from EditorsControlStyle when hasEditorsControlStyle is set, otherwise from controlStyle.
					editContainer = yb;
					editContainer.RightToLeft = item.Column.RightToLeft;
					if (hasEditorsControlStyle)
						editContainer.ControlStyle = EditorsControlStyle;
					else
						editContainer.ControlStyle = controlStyle;

					// The editor control is added only once and is reused by later edits.
					if (!this.Controls.Contains(editContainer))
						this.Controls.Add(editContainer);

					if (item.Column.EditType == EditType.Custom)
					{
						// InitCustomEditor may set editContainer back to null. The null checks after this
						// branch rely on that, so no focus or EditModeChanged follows a refused
						// custom editor.
						InitCustomEditor(item, value, keyChar);
					}
					else
					{
						// The editor image is looked up in order: item.GetImage(GetImageList()), then
						// GetImage(item.GetImageKey()), then GetImage(item.GetImageIndex()). The first non-null result
						// wins.
						GridEXFormatStyle style = f(item);
						Image image = item.GetImage(GetImageList());
						if (image == null)
							image = this.GetImage(item.GetImageKey());
						if (image == null)
							image = this.GetImage(item.GetImageIndex());

						editContainer.StartEdit(this, item.Column, style, value, image, fromKey, (Control)null);
						if (EditTextBox != null)
							EditTextBox.SelectAll();
						// The editor width comes from the item bounds, computed with the grid's
						// right-to-left setting.
						editContainer.SetComboVirtualWidth(item.ExcludeGridLines(item.Bounds, this.RightToLeft == RightToLeft.Yes).Width);
					}

					addEditControlEvents();
					// A key-started edit with deferred activation only runs aA(). Otherwise
					// updateEditControl(true) runs and, when wb is set, focus goes to the editor's inner control
					// p() if there is one, else to the editor itself.
					if (fromKey && deferActivation)
					{
						aA();
					}
					else
					{
						updateEditControl(true);
						if (editContainer != null && wb)
						{
							if (editContainer.EditControl != null)
								editContainer.EditControl.Select();
							else
								editContainer.Select();
						}
					}
				}
			}
			else
			{
				// For the filter row, columns whose FilterEditType is NoEdit are never edited.
				// When the item has child items (its buttons), their visibility is refreshed and the item
				// repainted before the editor opens.
				item = b(currentGridEXRow, currentGridEXColumn);
				if (item != null && item.Column.FilterEditType != FilterEditType.NoEdit)
				{
					if (item.ChildItems != null)
					{
						UpdateButtonsVisibility(item);
						this.InvalidateItem(item);
					}

					// With SameAsEditType the filter cell follows the column's EditType, so a
					// NoEdit column gets no filter editor. Any other FilterEditType always opens
					// one.
					if (item.Column.FilterEditType != FilterEditType.SameAsEditType || item.Column.EditType != EditType.NoEdit)
					{
						yb.A();
						StartFilterCellEdit(item, keyChar, fromKey, deferActivation);
						if (editContainer != null)
							editContainer.SetComboVirtualWidth(item.ExcludeGridLines(item.Bounds, this.RightToLeft == RightToLeft.Yes).Width);
					}
				}
			}

			// editContainer.j() runs only for key-started edits, and only once an editor exists.
			if (fromKey && editContainer != null)
				editContainer.ToggleCheckBoxValue();

			// EditModeChanged is raised only when an editor actually ended up in editContainer, whatever path
			// was taken.
			if (editContainer != null)
			{
				InvalidateRow(currentGridEXRow);
				OnEditModeChanged(EventArgs.Empty);
			}
			xu = false;
		}

		/// <summary>
		/// Acts only in CellUpdate mode with a current row. Record and new-record rows whose apy is
		/// false get ensureEdit, currentGridEXRow.BeginEdit and f in that order before the editor opens; other row types are left
		/// alone.
		/// </summary>
		private void PrepareCellUpdate()
		{
			if (this.UpdateMode != Janus.Windows.GridEX.UpdateMode.CellUpdate || currentGridEXRow == null)
				return;

			bool isDataRow = currentGridEXRow.RowType == RowType.Record || currentGridEXRow.RowType == RowType.NewRecord;
			if (isDataRow && !currentGridEXRow.IsEditing)
			{
				ensureEdit();
				currentGridEXRow.BeginEdit();
				InvalidateRow(currentGridEXRow);
			}
		}

		private void InitCustomEditor(Janus.Windows.GridEX.Internal.LayoutItem item, object value, char keyChar)
		{
			// A missing Font is filled from the grid Font through cjo and cloned, so the style
			// holds its own Font instance.
			GridEXFormatStyle style = f(item);
			if (style.Font == null)
				style.Font = (Font)style.GetFont(this.Font).Clone();

			InitCustomEditEventArgs args = new InitCustomEditEventArgs(currentGridEXRow, item.Column, style, value, keyChar);
			OnInitCustomEdit(args);
			// A handler that leaves EditControl null refuses the custom editor. editContainer is cleared, so
			// StartCellEdit neither focuses an editor nor raises EditModeChanged.
			if (args.EditControl == null)
			{
				editContainer = null;
				return;
			}

			editContainer.StartEdit(this, item.Column, style, value, item.GetImage(GetImageList()), false, args.EditControl);
		}

		/// <summary>
		/// Selector columns (ActAsSelector) never get a filter editor.
		/// </summary>
		private void StartFilterCellEdit(Janus.Windows.GridEX.Internal.LayoutItem item, char keyChar, bool fromKey, bool deferActivation)
		{
			if (item.Column.ActAsSelector)
				return;

			editContainer = yb;
			if (HasEditorsControlStyle)
				editContainer.ControlStyle = EditorsControlStyle;
			else
				editContainer.ControlStyle = controlStyle;
			this.Controls.Add(editContainer);

			// Non-custom filter editors use the grid's row style, with no table's, merged with the
			// column's CellStyle, not the per-item style f(item).
			GridEXFormatStyle baseStyle = new GridEXFormatStyle(this.RowFormatStyle);
			GridEXFormatStyle cellStyle = baseStyle.Merge(item.Column.CellStyle);
			object value = item.Value;

			bool customBySameEditType = item.Column.FilterEditType == FilterEditType.SameAsEditType && item.Column.EditType == EditType.Custom;
			// The custom path is taken when FilterEditType is Custom, and also when it is
			// SameAsEditType on a column whose EditType is Custom.
			if (customBySameEditType || item.Column.FilterEditType == FilterEditType.Custom)
			{
				GridEXFormatStyle style = f(item);
				if (style.Font == null)
					style.Font = (Font)style.GetFont(this.Font).Clone();

				InitCustomEditEventArgs args = new InitCustomEditEventArgs(currentGridEXRow, item.Column, style, value, keyChar);
				OnInitCustomEdit(args);
				// Filter editors always receive filterModeValue as their image. On the custom path, fromKey is
				// passed as false.
				editContainer.StartEditFilterBar(this, item.Column, style, value, filterModeValue, false, args.EditControl);
			}
			else
			{
				editContainer.StartEditFilterBar(this, item.Column, cellStyle, value, filterModeValue, fromKey, (Control)null);
			}

			addEditControlEvents();
			if (fromKey && deferActivation)
				aA();
			else
				updateEditControl(true);
		}

		/// <summary>
		/// Distinct values are produced only for columns of the root table; columns of child tables
		/// get null.
		/// </summary>
		internal GridEXValueListItemCollection GetDistinctValues(GridEXColumn column)
		{
			if (column.Table != RootTable)
				return null;

			return (GridEXValueListItemCollection)(object)dataSourceManager.GetNonDuplicatedList(column.Table, column, true);
		}

		#endregion

		#region Filter row

		/// <summary>
		/// Ignores drop-downs that do not belong to the current editor editContainer. DropDownHide is raised
		/// for every row, but only the filter row continues.
		/// </summary>
		private void OnEditorDropDownHide(object sender, Janus.Windows.GridEX.EditControls.EditorDropDownHideEventArgs e)
		{
			if (sender != editContainer)
				return;

			HotItem = null;
			OnDropDownHide(new DropDownHideEventArgs(editContainer.Column, e.IsValueSelected()));
			if (currentGridEXRow.RowType != RowType.FilterRow)
				return;

			// WhenValueChanges reapplies the filter at once. Default, when e.IsValueSelected() is true, runs tryEndEdit()
			// and ApplyFilterRow(false) and then reopens the editor on the same cell. Other modes do nothing
			// here.
			switch (filterRowUpdateMode)
			{
				case Janus.Windows.GridEX.FilterRowUpdateMode.WhenValueChanges:
					ApplyFilterRowKeepingSelection();
					break;
				case Janus.Windows.GridEX.FilterRowUpdateMode.Default:
					if (e.IsValueSelected())
					{
						tryEndEdit();
						this.ApplyFilterRow(false);
						StartCellEdit(false, '\0', false);
					}
					break;
			}
		}

		/// <summary>
		/// Does nothing in WhenReturnKeyIsPressed mode. The text box caret and selection length are
		/// captured before ApplyFilterRow(false) so they can be put back afterwards.
		/// </summary>
		private void ApplyFilterRowKeepingSelection()
		{
			if (filterRowUpdateMode == Janus.Windows.GridEX.FilterRowUpdateMode.WhenReturnKeyIsPressed)
				return;

			// The current column is kept in yf across ApplyFilterRow(false) and assigned back afterwards; yf is
			// then cleared.
			yf = CurrentColumn;
			int selectionStart = -1;
			int selectionLength = -1;
			if (EditTextBox != null)
			{
				selectionStart = EditTextBox.SelectionStart;
				selectionLength = EditTextBox.SelectionLength;
			}

			this.ApplyFilterRow(false);
			CurrentColumn = yf;
			yf = null;
			// Restoring continues only while Row is still -2. The filter cell's editor opens again first, and the saved
			// selection is applied only when one was captured (start >= 0) and a text box still
			// exists.
			if (Row != -2)
				return;

			StartCellEdit(false, '\0', false);
			if (selectionStart >= 0 && EditTextBox != null)
			{
				EditTextBox.SelectionStart = selectionStart;
				EditTextBox.SelectionLength = selectionLength;
			}
		}

		/// <summary>
		/// Dispatches on item.bbe. Column buttons raise ColumnButtonClick only when the item has a
		/// grid row, and filter clear buttons clear that cell. The filter drop-down builds the
		/// condition list, preselects the entry for the column's current FilterRowComparison, and
		/// shows it at the item's bounds converted to screen coordinates.
		/// </summary>
		private void HandleLayoutButtonClick(Janus.Windows.GridEX.Internal.LayoutItem item)
		{
			if (item.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.CellColumnButton)
			{
				if (item.LayoutRow.GridEXRow != null)
					OnColumnButtonClick(new ColumnActionEventArgs(item.Column));
			}
			else if (item.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.FilterClearButton)
			{
				ClearFilterCell(item.Column, item.LayoutRow.GridEXRow);
			}
			else if (item.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.FilterRowDropDown)
			{
				GridEXValueListItemCollection conditions = CreateFilterConditionList(item.Column);
				filterConditionList = new Janus.Windows.GridEX.EditControls.ValueListDropDown();
				filterConditionList.SetItems(conditions);
				filterConditionList.visibleItems = conditions.Count;

				// A 16x16 ImageList is handed to the list; each condition item carries its own
				// image.
				ImageList images = new ImageList();
				images.ImageSize = new Size(16, 16);
				filterConditionList.SetImageList(images);
				filterConditionList.SelectItem(conditions[(object)item.Column.FilterRowComparison]);

				Rectangle bounds = this.AdjustCalcRectangle(item.GetBounds(), item.Scrollable);
				bounds.Location = this.PointToScreen(bounds.Location);
				// The grid passes itself as the IDropListOwner container. Its OnDropListHide below handles
				// the closing list and disposes filterConditionList.
				filterConditionList.ShowDropDown(bounds, (IDropListOwner)this);
				Janus.Windows.GridEX.Internal.JNSCK.SetCapture((Control)filterConditionList, true);
			}
		}

		/// <summary>
		/// Ends editing with tryEndEdit() and moves Row to -2. It then resets the column's comparison, sets
		/// the filter cell value to null and calls ApplyFilterRow(true).
		/// </summary>
		private void ClearFilterCell(GridEXColumn column, GridEXRow row)
		{
			tryEndEdit();
			Row = -2;
			// For IsEmpty and NotIsEmpty conditions the cell is marked DataChanged before the
			// comparison is reset.
			if (column.FilterRowComparison == ConditionOperator.NotIsEmpty || column.FilterRowComparison == ConditionOperator.IsEmpty)
				row.Cells[column].DataChanged = true;

			column.ResetFilterRowComparison();
			currentGridEXRow.Cells[column].SetValue((object)null, true);
			this.ApplyFilterRow(true);
			// Exceptions from this second assignment to Row are ignored, so ClearFilterButtonClick
			// can still be raised.
			try
			{
				Row = -2;
			}
			catch
			{
			}

			if (row != null)
				OnClearFilterButtonClick(new ColumnActionEventArgs(column));
		}

		/// <summary>
		/// Every list starts with a Clear entry keyed by DBNull, followed by Equal and NotEqual.
		/// Boolean and check-box columns go straight to IsEmpty and NotIsEmpty. Example: an Int32
		/// column yields Clear, Equal, NotEqual, the four ordering operators, IsEmpty and
		/// NotIsEmpty, nine items in all.
		/// </summary>
		private GridEXValueListItemCollection CreateFilterConditionList(GridEXColumn column)
		{
			GridEXValueListItemCollection conditions = new GridEXValueListItemCollection();
			conditions.Add(DBNull.Value, builtInTextList[GridEXBuiltInText.FilterRowConditionClear],
				(Image)Janus.Windows.GridEX.Internal.JNSCK.FillImageBackground(GridImageResources.Image35, Color.Magenta));
			conditions.Add(ConditionOperator.Equal, builtInTextList[GridEXBuiltInText.FilterRowConditionEqual]);
			conditions.Add(ConditionOperator.NotEqual, builtInTextList[GridEXBuiltInText.FilterRowConditionNotEqual]);

			bool isBoolean = column.ColumnType == ColumnType.CheckBox || column.DataTypeCode == TypeCode.Boolean;
			if (!isBoolean)
			{
				if (column.CompareTarget == ColumnCompareTarget.Text || column.DataTypeCode == TypeCode.String)
				{
					conditions.Add(ConditionOperator.BeginsWith, builtInTextList[GridEXBuiltInText.FilterRowConditionBeginsWith]);
					conditions.Add(ConditionOperator.EndsWith, builtInTextList[GridEXBuiltInText.FilterRowConditionEndsWith]);
					conditions.Add(ConditionOperator.Contains, builtInTextList[GridEXBuiltInText.FilterRowConditionContains]);
					// NotContains is offered only when it is already the column's comparison, so
					// the current setting can still be matched and preselected.
					if (column.FilterRowComparison == ConditionOperator.NotContains)
						conditions.Add(ConditionOperator.NotContains, builtInTextList[GridEXBuiltInText.FilterRowConditionNotContains]);
				}
				else
				{
					conditions.Add(ConditionOperator.GreaterThan, builtInTextList[GridEXBuiltInText.FilterRowConditionGreaterThan]);
					conditions.Add(ConditionOperator.GreaterThanOrEqualTo, builtInTextList[GridEXBuiltInText.FilterRowConditionGreaterThanOrEqual]);
					conditions.Add(ConditionOperator.LessThan, builtInTextList[GridEXBuiltInText.FilterRowConditionLessThan]);
					conditions.Add(ConditionOperator.LessThanOrEqualTo, builtInTextList[GridEXBuiltInText.FilterRowConditionLessThanOrEqual]);
				}
			}

			conditions.Add(ConditionOperator.IsEmpty, builtInTextList[GridEXBuiltInText.FilterRowConditionIsEmpty]);
			conditions.Add(ConditionOperator.NotIsEmpty, builtInTextList[GridEXBuiltInText.FilterRowConditionNotIsEmpty]);

			// Images are assigned per operator afterwards. The DBNull Clear entry keeps the image
			// it was given when added.
			foreach (GridEXValueListItem condition in (IEnumerable)conditions)
			{
				if (condition.Value != (object)DBNull.Value)
					condition.Image = Janus.Windows.GridEX.Internal.LayoutItem.GetConditionOperatorImage((ConditionOperator)condition.Value);
			}
			return conditions;
		}

		#endregion

		#region Edit control mouse events

		/// <summary>
		/// Editor mouse events are re-raised through the base class after JNSCK.a converts them
		/// from the editor to the grid, so grid-level handlers receive them.
		/// </summary>
		private void OnEditorMouseDown(object sender, MouseEventArgs e)
		{
			base.OnMouseDown(Janus.Windows.GridEX.Internal.JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void OnEditorMouseUp(object sender, MouseEventArgs e)
		{
			// MouseUp is dropped once the grid has no window handle.
			if (!this.IsHandleCreated)
				return;

			base.OnMouseUp(Janus.Windows.GridEX.Internal.JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void OnEditorMouseMove(object sender, MouseEventArgs e)
		{
			base.OnMouseMove(Janus.Windows.GridEX.Internal.JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void OnEditorMouseClick(object sender, MouseEventArgs e)
		{
			base.OnMouseClick(Janus.Windows.GridEX.Internal.JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void OnEditorMouseDoubleClick(object sender, MouseEventArgs e)
		{
			base.OnMouseDoubleClick(Janus.Windows.GridEX.Internal.JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void OnEditorClick(object sender, EventArgs e)
		{
			base.OnClick(e);
		}

		/// <summary>
		/// The double-clicked row is found from the cursor position before DoubleClick is raised.
		/// Only row-related areas are considered, and a position of -3 gives no row. RowDoubleClick
		/// follows DoubleClick only when a row was found.
		/// </summary>
		private void OnEditorDoubleClick(object sender, EventArgs e)
		{
			Point point = this.PointToClient(Control.MousePosition);
			GridEXRow row = null;
			int position;
			switch (HitTest(point.X, point.Y))
			{
				case GridArea.RowHeader:
				case GridArea.CardCaption:
				case GridArea.CardColumnHeader:
				case GridArea.Cell:
				case GridArea.GroupRow:
				case GridArea.GroupTotalRow:
				case GridArea.TotalRow:
				case GridArea.NewRowCell:
				case GridArea.FilterRow:
				case GridArea.GroupIndent:
				case GridArea.PreviewRow:
				case GridArea.CellButton:
					position = RowPositionFromPoint(point.X, point.Y);
					if (position != -3)
						row = GetRow(position);
					break;
			}

			base.OnDoubleClick(e);
			if (row != null)
				OnRowDoubleClick(new RowActionEventArgs(row));
		}

		#endregion

		#region IJanusContainer Members

		/// <summary>
		/// No work is needed for this notification.
		/// </summary>
		void IDropListOwner.OnComputeRows()
		{
		}

		/// <summary>
		/// Acts only while a condition list filterConditionList exists. On confirmation, the DBNull entry clears the
		/// filter cell. Any other entry sets the operator, marks the cell changed and reapplies the
		/// filter. filterConditionList is disposed and cleared whether or not the list was cancelled.
		/// </summary>
		void IDropListOwner.OnDropListHide(bool cancel)
		{
			if (filterConditionList != null)
			{
				filterConditionList.CloseDropDown(cancel);

				if (!cancel)
				{
					Janus.Windows.GridEX.GridEXValueListItem value = filterConditionList.GetSelectedItem();
					if (value.Value == System.DBNull.Value)
					{
						this.ClearFilterCell(currentGridEXColumn, filterRow);
					}
					else
					{
						EditType editType = Janus.Windows.GridEX.EditControls.CellEditorContainer.GetFilterEditType(currentGridEXColumn);
						// A check-box filter cell with no value gets false as its editor value
						// before the operator is stored.
						if (editType == EditType.CheckBox && filterRow.Cells[currentGridEXColumn].Value == null
							&& editContainer != null)
						{
							editContainer.Value = (object)false;
						}

						currentGridEXColumn.FilterRowComparison =
							(ConditionOperator)value.Value;
						filterRow.Cells[currentGridEXColumn].DataChanged = true;

						ApplyFilterRowKeepingSelection();

						// If Row has moved away from -2 after reapplying, tryEndEdit(false) runs, and
						// editing restarts only when autoEdit is set.
						if (Row != -2)
						{
							this.tryEndEdit(false);

							if (autoEdit)
							{
								this.StartCellEdit(false, '\0', false);
							}
						}
					}
				}

				this.Cursor = Cursors.Default;
				if (filterConditionList != null)
				{
					filterConditionList.Dispose();
					filterConditionList = null;
				}
			}
		}

		#endregion

		#region CheckRow/UncheckRow
		/// <summary>
		/// ye guards re-entry: while j(currentGridEXRow) redraws after a refused change, a nested call returns at
		/// once. this.a must approve the change from the old state to the new one. On refusal, the
		/// row is redrawn and no event is raised.
		/// </summary>
		internal void SetCurrentRowChecked(bool value)
		{
			if (ye)
				return;

			RowCheckState rowCheckState = currentGridEXRow.CheckState;
			if (this.RowCheckStateBehavior ==
								Janus.Windows.GridEX.RowCheckStateBehavior.CheckStateDependsOnChild)
			{
				RowCheckState newCheckState = RowCheckState.Checked;
				if (!value)
					newCheckState = RowCheckState.Unchecked;
				// In CheckStateDependsOnChild mode the new CheckState is assigned and j(currentGridEXRow) runs.
				// The other branch sets IsChecked instead.
				if (!this.CanChangeRowCheckState(currentGridEXRow, CheckStateChangeType.RowChange,
													  rowCheckState,
													  newCheckState))
				{
					ye = true;
					this.j(currentGridEXRow);
					ye = false;
					return;
				}
				currentGridEXRow.CheckState = newCheckState;
				this.j(currentGridEXRow);
			}
			else
			{
				RowCheckState newCheckState = RowCheckState.Unchecked;
				if (value)
					newCheckState = RowCheckState.Checked;
				if (!this.CanChangeRowCheckState(currentGridEXRow, CheckStateChangeType.RowChange,
												rowCheckState,
												newCheckState))
				{
					ye = true;
					this.j(currentGridEXRow);
					ye = false;
					return;
				}
				currentGridEXRow.IsChecked = value;
			}
			// The event reports the state read back from currentGridEXRow.CheckState, so it carries whatever the
			// setter stored.
			OnRowCheckStateChanged(new RowCheckStateChangeEventArgs(currentGridEXRow, CheckStateChangeType.RowChange,
							rowCheckState,
												currentGridEXRow.CheckState));
		}
		#endregion

		#region EditControl events

		/// <summary>
		/// Needs a current column, row and editor. Selector columns turn the editor value into the
		/// row's check state. Other columns mark the cell changed and, on a row's first change, may
		/// add a new row and raise FirstChange.
		/// </summary>
		private void OnEditorValueChanged(object sender, System.EventArgs e)
		{
			if (currentGridEXColumn != null && currentGridEXRow != null && editContainer != null)
			{
				if (currentGridEXColumn.ActAsSelector)
				{
					object value = editContainer.Value;
					bool cv = false;

					// A RowCheckState value counts as checked only when it is Checked. Any other
					// value is read as a bool.
					if (value is RowCheckState)
					{
						RowCheckState rowCheckState = (RowCheckState)value;
						if (rowCheckState == RowCheckState.Checked)
							cv = true;
					}
					else
					{
						cv = (bool)value;
					}

					SetCurrentRowChecked(cv);
				}
				else
				{
					EnsureVisible();

					// First change to the row. A new-record row on a table whose new row sits at
					// the bottom gets an extra new row. Filter rows skip FirstChange, but all rows
					// reach InvalidateRow(currentGridEXRow).
					if (!currentGridEXRow.DataChanged)
					{
						if (currentGridEXRow.RowType == RowType.NewRecord &&
							currentGridEXRow.Table.GetDefaultOrGridEXNewRowPosition() == Janus.Windows.GridEX.NewRowPosition.BottomRow)
						{
							((Janus.Data.JanusNewDataRow)currentGridEXRow.GetJanusRow()).AddExtraNewRow();
							// Invalidate followed by Update repaints at once, so the extra row is
							// drawn before updateEditControl(true) runs.
							this.Invalidate();
							this.Update();
							updateEditControl(true);
						}

						if (currentGridEXRow.RowType != RowType.FilterRow)
						{
							currentGridEXRow.Cells[currentGridEXColumn].DataChanged = true;
							OnFirstChange(new RowActionEventArgs(currentGridEXRow));
						}

						InvalidateRow(currentGridEXRow);
					}

					currentGridEXRow.Cells[currentGridEXColumn].DataChanged = true;
				}

				// Data rows raise CellValueChanged. A filter row in WhenValueChanges mode
				// reapplies the filter immediately instead.
				if (currentGridEXRow != null)
				{
					if (currentGridEXRow.RowType != RowType.FilterRow)
						OnCellValueChanged(new ColumnActionEventArgs(currentGridEXColumn));
					else if (filterRowUpdateMode == Janus.Windows.GridEX.FilterRowUpdateMode.WhenValueChanges)
						ApplyFilterRowKeepingSelection();
				}
			}
		}
		#endregion

		#region ITextBoxOwner Members

		/// <summary>
		/// yg is true only while the editor's key event is re-raised through the grid's own key
		/// handlers, so code they run can check it.
		/// </summary>
		private void OnEditorKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			yg = true;

			OnKeyDown(e);

			yg = false;
		}

		private void OnEditorKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			yg = true;
			this.OnKeyUp(e);
			yg = false;
		}

		private void OnEditorKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			yg = true;
			OnKeyPress(e);
			yg = false;
		}
		#endregion

		#region Delete row method

		/// <summary>
		/// Deletes the selected records.
		/// </summary>
		public void Delete()
		{
			// Does nothing when nothing is selected.
			if (selectedItems.Count <= 0)
			{
				return;
			}

			// tempPosition starts at Row and drops to the lowest non-negative position among
			// collected rows. After deletion the grid moves there, or one row up when that
			// position is past the end. Example: Row 7 with rows 3 and 5 selected gives 3; if only
			// 3 rows remain, row 2 is used.
			int tempPosition = Row;

			// The selection is sorted so that the reversed list below deletes later rows first.
			selectedItems.Sort();
			System.Collections.ArrayList dataRowsToDelete = new System.Collections.ArrayList(selectedItems.Count);
			foreach (Janus.Windows.GridEX.GridEXSelectedItem selectedItem in selectedItems)
			{
				// Only data rows whose table passes Table.k() are collected. Other selected items
				// are ignored, and an empty result returns before any event.
				if (selectedItem.row is JanusDataRow && selectedItem.Table.GetDefaultOrGridEXAllowDelete())
				{
					dataRowsToDelete.Add(selectedItem.row);

					if (
						selectedItem.Position >= 0 &&
						selectedItem.Position < tempPosition
						)
					{
						tempPosition = selectedItem.Position;
					}
				}
			}
			if (dataRowsToDelete.Count == 0)
			{
				return;
			}

			// DeletingRecords can cancel the whole batch before anything is changed.
			System.ComponentModel.CancelEventArgs e23 = new System.ComponentModel.CancelEventArgs(false);
			this.OnDeletingRecords(e23);
			if (e23.Cancel)
			{
				return;
			}

			this.tryEndEdit(false);
			this.CancelCurrentEdit();


			// Delete records
			int deletedCount = 0;
			// suppressSelectionChanged is true and xy false while rows are deleted. suppressSelectionChanged is cleared in finally, and xy is
			// set again after it.
			suppressSelectionChanged = true;
			xy = false;

			try
			{
				dataRowsToDelete.Reverse();
				// While the grid handles the currency manager's events, the PositionChanged handler on currencyManager is detached for the loop and
				// attached again in finally.
				if (isCurrencyManagerBound)
				{
					currencyManager.PositionChanged -= new System.EventHandler(CurrencyManager_PositionChanged);
				}

				for (int i = 0; i < dataRowsToDelete.Count; i++)
				{
					Janus.Data.JanusDataRow dataRow = (Janus.Data.JanusDataRow)dataRowsToDelete[i];
					// Rows that refuse deletion, or whose DeletingRecord handler cancels, are
					// skipped. deletedCount counts only rows actually deleted.
					if (dataRow.CanDelete())
					{
						Janus.Windows.GridEX.GridEXRow gridExRow = this.GetGridEXRow(dataRow);
						gridExRow.DataChanged = false;

						Janus.Windows.GridEX.RowActionCancelEventArgs e2 = new Janus.Windows.GridEX.RowActionCancelEventArgs(gridExRow);
						this.OnDeletingRecord(e2);

						if (e2.Cancel)
						{
							continue;
						}

						dataRow.Delete();
						deletedCount++;
					}
				}
			}
			catch (System.Exception exception1)
			{
				// HandleAnError gets throwIfNotHandle true, so the exception is rethrown when
				// EventErrorHandling is off. The finally block still restores the position and
				// handlers.
				this.HandleAnError(exception1, true);
			}
			finally
			{
				// savedRowPosition is clamped against RecordCount, while the row the grid moves to is clamped
				// against RowCount.
				if (tempPosition < RecordCount)
				{
					savedRowPosition = tempPosition;
				}
				else
				{
					savedRowPosition = tempPosition - 1;
				}

				if (isCurrencyManagerBound)
				{
					currencyManager.PositionChanged += new System.EventHandler(CurrencyManager_PositionChanged);
				}
				suppressSelectionChanged = false;
				if (tempPosition < RowCount)
				{
					this.SetRowAndSelect(tempPosition);
				}
				else
				{
					this.SetRowAndSelect(tempPosition - 1);
				}
			}
			xy = true;
			// RecordsDeleted and SelectionChanged are raised only if at least one row was deleted.
			// Refresh runs either way.
			if (deletedCount > 0)
			{
				this.OnRecordsDeleted(System.EventArgs.Empty);
				this.EnsureVisible();
				OnSelectionChanged(System.EventArgs.Empty);
			}

			this.Refresh();
		}

		#endregion

		#region Delete row without multiSelection

		/// <summary>
		/// Deletes one Record row without raising DeletingRecords or DeletingRecord and without
		/// checking CanDelete. Null or non-record rows are ignored. The new position follows the
		/// same rule as Delete(), and no RecordsDeleted event is raised.
		/// </summary>
		internal void Delete(Janus.Windows.GridEX.GridEXRow gridExRow)
		{
			// Delete record
			bool deleted = false;

			if (gridExRow != null && gridExRow.RowType == RowType.Record)
			{
				int tempPosition = Row;

				selectedItems.Sort();
				if (gridExRow.Position >= 0 && gridExRow.Position < tempPosition)
				{
					tempPosition = gridExRow.Position;
				}

				this.tryEndEdit(false);
				this.CancelCurrentEdit();

				suppressSelectionChanged = true;
				xy = false;
				try
				{
					if (isCurrencyManagerBound)
					{
						currencyManager.PositionChanged -= new System.EventHandler(CurrencyManager_PositionChanged);
					}
					gridExRow.DataChanged = false;
					gridExRow.GetJanusRow().Delete();
					deleted = true;
				}
				catch (System.Exception exception1)
				{
					this.HandleAnError(exception1, true);
				}
				finally
				{
					if (tempPosition < RecordCount)
					{
						savedRowPosition = tempPosition;
					}
					else
					{
						savedRowPosition = tempPosition - 1;
					}
					if (isCurrencyManagerBound)
					{
						currencyManager.PositionChanged += new System.EventHandler(CurrencyManager_PositionChanged);
					}
					suppressSelectionChanged = false;
					if (tempPosition < RowCount)
					{
						this.SetRowAndSelect(tempPosition);
					}
					else
					{
						this.SetRowAndSelect(tempPosition - 1);
					}
				}

				xy = true;
				if (deleted)
				{
					this.EnsureVisible();
					OnSelectionChanged(System.EventArgs.Empty);
				}
				this.Refresh();
			}
		}

		#endregion

		#region OnValidating

		/// <summary>
		/// yh is true for the whole validation. Focus change is cancelled when tryEndEdit() fails to end
		/// editing.
		/// </summary>
		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			yh = true;
			EditMode editMode = this.EditMode;

			if (!tryEndEdit())
				e.Cancel = true;

			// When updateOnLeave is set, pending changes go through UpdateData. A failure restores the
			// previous EditMode and cancels. A filter row without changes is also passed to
			// UpdateData, and that result is not checked.
			if (!e.Cancel && updateOnLeave)
			{
				if (DataChanged)
				{
					if (!UpdateData())
					{
						this.EditMode = editMode;
						e.Cancel = true;
					}
				}
				else if (currentGridEXRow != null && currentGridEXRow.RowType == RowType.FilterRow)
				{
					UpdateData();
				}
			}

			// Llama al evento de validacion que puede cancelar el evento
			base.OnValidating(e);

			// tryEndEdit(false) runs only when neither this method nor any Validating handler cancelled.
			if (!e.Cancel)
				this.tryEndEdit(false);

			yh = false;
		}
		#endregion

		#region HandleAnError

		/// <summary>
		/// With EventErrorHandling (eventErrorHandling) on, Error is raised with DisplayErrorMessage preset from
		/// throwIfNotHandle. If it stays true, the message is shown and focus returns through
		/// JNSCK.cme when the grid held it. With it off, the exception is rethrown only when
		/// throwIfNotHandle is set; otherwise it is dropped.
		/// </summary>
		private void HandleAnError(Exception ex, bool throwIfNotHandle)
		{
			if (eventErrorHandling)
			{
				ErrorEventArgs ea = new ErrorEventArgs(ex);
				ea.DisplayErrorMessage = throwIfNotHandle;
				OnError(ea);

				if (ea.DisplayErrorMessage)
				{
					bool contains = ContainsFocus;
					MessageBox.Show(ea.ErrorMessage);
					if (contains)
						JNSCK.FocusControl(this);
				}

				return;
			}

			if (throwIfNotHandle)
				throw ex;
		}
		#endregion

		#region EventErrorHandling

		/// <summary>
		/// Indicates whether the Error event should be raised when an exception occurs.
		/// </summary>
		[Description("Indicates whether the Error event should be raised when an exception occurs.")]
		[DefaultValue(true)]
		public bool EventErrorHandling
		{
			get { return eventErrorHandling; }
			set { eventErrorHandling = value; }
		}
		#endregion

		#region Grid EX events

		#endregion

		#region IsSelectableColumn, IsSelectableCell

		/// <summary>
		/// Both helpers test against current state: one pairs a position with the current column
		/// currentGridEXColumn, the other pairs a column with the current row's position.
		/// </summary>
		private bool IsSelectablePosition(int position)
		{
			return this.IsSelectable(position, currentGridEXColumn);
		}

		private bool IsSelectableColumn(Janus.Windows.GridEX.GridEXColumn columnId)
		{
			return this.IsSelectable(currentGridEXRow.Position, columnId);
		}

		/// <summary>
		/// Is Selectable cell
		/// </summary>
		/// <param name="position"></param>
		/// <param name="column"></param>
		/// <returns></returns>
		private bool IsSelectableCellAt(int position, int column)
		{
			// Rows are resolved as follows. Positions below -2, or -1 when IsNewRowOnTop() is false, give no
			// row. Position GetTotalRowPosition() maps to the total row dataSourceManager.TotalRow, and positions past RowCount-1 give
			// none. Others come from dataSourceManager.RowManager[position].
			Janus.Windows.GridEX.GridEXRow row;
			Janus.Windows.GridEX.GridEXColumn columnId = null;
			if (
				position < -2 ||
				(position == -1 && !IsNewRowOnTop()))
			{
				row = null;
			}
			else if (position == GetTotalRowPosition())
			{
				row = this.GetGridEXRow(dataSourceManager.TotalRow);
			}
			else if (position > RowCount - 1)
			{
				row = null;
			}
			else
			{
				row = this.GetGridEXRow(dataSourceManager.RowManager[position]);
			}

			if (row != null &&
				column >= 0 && column < row.Table.Columns.Count)
			{ // Row exists, Column is in the collection

				Janus.Windows.GridEX.GridEXColumn currentColumn = GetLastSelectableColumn(row);
				if (currentColumn != null)
				{

					// Columns before GetLastSelectableColumn(row)'s position must be visible, in a visible column set
					// and pass IsSelectableCell. A rejected column recurses with column+1, walking
					// right until one passes or GetLastSelectableColumn(row)'s column is reached. Example: column 2
					// hidden, column 3 selectable, GetLastSelectableColumn(row) at 5 gives column 3.
					if (column < currentColumn.Position)
					{
						Janus.Windows.GridEX.GridEXColumn dataColumn = row.Table.Columns.GetColumnInPosition(column);

						bool isVisible = dataColumn.Visible;
						if (dataColumn.ColumnSet != null && !dataColumn.ColumnSet.Visible)
							isVisible = false;

						if (IsSelectableCell(row, dataColumn) && isVisible != false)
						{
							columnId = dataColumn;
						}
						else
						{
							return IsSelectableCellAt(position, column + 1);
						}
					}
					else
						columnId = currentColumn;
				}
			}
			else
				columnId = null;

			return this.IsSelectable(position, columnId);
		}
		#endregion

		#region IsCurrent, IsSelectable, IsItemSelectable, DidMouseMoveCell

		/// <summary>
		/// Items without a grid row, or whose row returns null from a(), count as selectable.
		/// Filter-row items are checked at position -2 with their column. Expand boxes and group
		/// headers are checked by row only. Other items use the row position and column, passing
		/// touchingCheckBox through.
		/// </summary>
		private bool IsItemSelectable(Janus.Windows.GridEX.Internal.LayoutItem LI_3, bool touchingCheckBox)
		{
			if (LI_3 != null && LI_3.LayoutRow.GridEXRow != null && LI_3.LayoutRow.GridEXRow.GetJanusRow() != null)
			{

				if (LI_3.LayoutRow.GridEXRow.RowType == RowType.FilterRow)
					return this.a(-2, LI_3.Column, touchingCheckBox);
				else if (LI_3.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.SelfReferencingExpandBox)
					return this.IsSelectable(LI_3.LayoutRow.GridEXRow.Position, (Janus.Windows.GridEX.GridEXColumn)null);
				else if (LI_3.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.GroupHeaderRow)
					return this.IsSelectable(LI_3.LayoutRow.GridEXRow.Position, (Janus.Windows.GridEX.GridEXColumn)null);
				else return this.a(LI_3.LayoutRow.GridEXRow.Position, LI_3.Column, touchingCheckBox);
			}

			return true;
		}

		internal bool PendingState
		{
			get { return pendingState; }
			set { pendingState = value; }
		}
		#endregion

		#region Row and Column IsSelectable, Selectable, SelectableCell
		/// <summary>
		/// Same as the three-argument a with touchingCheckBox false.
		/// </summary>
		private bool IsSelectable(int position, Janus.Windows.GridEX.GridEXColumn column)
		{
			return this.a(position, column, false);
		}

		/// <summary>
		/// Cell is selectable
		/// </summary>
		/// <param name="row"></param>
		/// <param name="column"></param>
		/// <returns></returns>
		private static bool IsSelectableCell(Janus.Windows.GridEX.GridEXRow row, Janus.Windows.GridEX.GridEXColumn column)
		{
			// A cell needs a row and a column that is both Selectable and Visible. In
			// UseColumnSets layout the column also needs bdu set and a visible ColumnSet.
			if (row == null || column == null || !column.Selectable || !column.Visible)
				return false;

			if (column.Table != null && column.Table.CellLayoutMode == Janus.Windows.GridEX.CellLayoutMode.UseColumnSets)
				if (column.ColumnSet == null || !column.ColumnSet.Visible)
					return false;

			// Each row type maps to one SelectableCells flag, except that group headers always
			// pass and unlisted row types never do. Example: a column with only RowCells set is
			// selectable in record rows but not in the new row or the filter row.
			switch (row.RowType)
			{
				case RowType.FilterRow:
					return (column.SelectableCells & SelectableCells.FilterRowCells) != 0;
				case RowType.NewRecord:
					return (column.SelectableCells & SelectableCells.NewRowCells) != 0;
				case RowType.GroupFooter:
					return (column.SelectableCells & SelectableCells.GroupTotalRowCells) != 0;
				case RowType.GroupHeader:
					return true;
				case RowType.Record:
					return (column.SelectableCells & SelectableCells.RowCells) != 0;
				case RowType.TotalRow:
					return (column.SelectableCells & SelectableCells.TotalRowCells) != 0;
				default:
					return false;
			}
		}
		#endregion

	}
}
