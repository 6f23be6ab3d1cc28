/*
 * Moves the grid's selected cell, commits or discards the in-place edit and the row edit, and
 * keeps the edit control placed over its cell. moveCurrentCell raises CurrentCellChanging, ends
 * any open edit through tryEndEdit, commits the row through UpdateData when the row changes, moves
 * currencyManager.Position to the matching data row and then raises CurrentCellChanged. tryEndEdit moves the
 * edit control out of editContainer into endingEditContainer while it converts the value and raises ParseEditValue and
 * UpdatingCell; every refusal puts the control back into editContainer and returns false, and success
 * detaches its events and hides it. endEdit and cancelEdit choose their steps from the RowType of
 * currentGridEXRow, and ensureEdit calls BeginEdit on currentGridEXRow with the currencyManager handlers detached. The flags movingCurrencyManager and suppressCurrentCellEvents are
 * set around data source changes that the grid makes itself.
 */
#pragma warning disable 1591
#pragma warning disable 1587
#pragma warning disable 0168
#pragma warning disable 660
#pragma warning disable 661
#pragma warning disable 169
#pragma warning disable 1574
namespace Janus.Windows.GridEX
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Globalization;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data;

	using Janus.Data;
	using Janus.Windows.GridEX.EditControls;

	public partial class GridEX : Janus.Windows.GridEX.ScrollableBase, System.ComponentModel.ISupportInitialize, Janus.Windows.GridEX.Internal.IFormatStyleOwner, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, Janus.Windows.Common.ITextBoxOwner, Janus.Windows.GridEX.Internal.IGridEXHost, Janus.Windows.GridEX.Internal.IJanusContainer, Janus.Data.ISupportFilterEditor, System.Configuration.IPersistComponentSettings, IDropListOwner
    {
        #region Private methods
        /// <summary>
        /// Returns false when the move is refused: the changing event is cancelled, the open edit
        /// cannot end, UpdateData fails, or the filter row guard below applies. A column from a
        /// different table than the target row is replaced by the column GetFirstSelectableColumn(row) returns.
        /// </summary>
        private bool moveCurrentCell(int rowIndex, Janus.Windows.GridEX.GridEXColumn column, bool invalidate)
        {
            Janus.Windows.GridEX.GridEXRow row = this.GetRow(rowIndex);
            Janus.Windows.GridEX.GridEXColumn col;

            // A null row or column leaves col null, so only the row is moved.
            if (column != null && row != null)
            {
                if (row != null && column.Table == row.Table)
                {
                    col = column;

                    // When IsSelectableCell(row, col) is false, the request goes to l with the column's bcs or
                    // navigationIndex, chosen by CellLayoutMode, and that result is returned without running
                    // the rest of the method.
                    if (!IsSelectableCell(row, col))
                    {
                        if (column.Table.CellLayoutMode == CellLayoutMode.UseColumns)
                            return this.SetCurrentCell(rowIndex, col.Position);
                        else
                            return this.SetCurrentCell(rowIndex, col.navigationIndex);
                    }
                }
                else
                {
                    col = GridEX.GetFirstSelectableColumn(row);
                }

                // Outside Table view the column is kept only when the flag read through JanusRowHelper for
                // the row's data, held in group, is true.
                if (col != null && viewMode != View.TableView)
                {
                    bool group = Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(row.GetJanusRow()).IsCardExpanded();

                    if (!group)
                        col = null;
                }
            }
            else
            {
                col = null;
            }

            // The same row and column are already held, so it succeeds without raising any events.
            if (row == currentGridEXRow && col == currentGridEXColumn)
                return true;

            // The move is refused, with no events, when it would leave currentGridEXRow while currentGridEXRow is also filterRow, filterRowUpdateMode
            // is WhenReturnKeyIsPressed and currentGridEXRow.DataChanged is set.
            if (currentGridEXRow != null && row != currentGridEXRow && currentGridEXRow == filterRow && filterRowUpdateMode == Janus.Windows.GridEX.FilterRowUpdateMode.WhenReturnKeyIsPressed && currentGridEXRow.DataChanged)
            {
                return false;
            }

            // Both the changing and changed events are skipped while suppressCurrentCellEvents is set; cancelEdit sets
            // suppressCurrentCellEvents around its row reset.
            Janus.Windows.GridEX.CurrentCellChangingEventArgs e = new CurrentCellChangingEventArgs(row, col, false);
            if (!suppressCurrentCellEvents)
                OnCurrentCellChanging(e);

            if (e.Cancel)
                return false;

            // The open edit must end first; a value that is rejected keeps the cell where it is.
            if (!tryEndEdit())
                return false;

            // When filterConditionList is set, the drop list is closed through the IDropListOwner interface before the row is
            // touched again.
            if (filterConditionList != null)
                ((IDropListOwner) this).OnDropListHide(true);

            // "row" could have been modified by EndEdit (case when sorted by the edited column).
            row = this.GetRow(rowIndex);
            // A value other than -1 in dragSelectionStartRow drops the column from the move.
            if (dragSelectionStartRow != -1)
                col = null;
            // Entering another row commits the row being left; if that fails, the selection stays
            // put.
            if (row != currentGridEXRow)
            {
                if (!UpdateData())
                    return false;

                // An index that t rejects is clamped to the last row, so rowIndex 12 with RowCount
                // 10 becomes 9. The value -3 is left as it is and later leads to b being given a
                // null row.
                if (!this.IsValidRowPosition(rowIndex) && rowIndex != -3)
                    rowIndex = RowCount - 1;

                if (rowIndex != -3)
                {
                    // The row object fetched before the commit can be stale afterwards, because it
                    // moved, lost its data manager or is hidden. It is fetched again, and
                    // invalidate is turned off so a() later gets false. Total and new data rows
                    // are always fetched again but keep invalidate.
                    if (row == null || row.GetJanusRow() == null || row.Position != rowIndex || row.GetJanusRow().DataSourceManager == null || !row.IsVisible)
                    {
                        invalidate = false;
                        row = this.GetRow(rowIndex);
                    }
                    else if ((row.GetJanusRow() is JanusTotalRow))
                    {
                        row = this.GetRow(rowIndex);
                    }
                    else if ((row.GetJanusRow() is JanusNewDataRow))
                    {
                        row = this.GetRow(rowIndex);
                    }
                    // f runs on currentGridEXRow both before and after ChangeCurrentRow, so it reaches the row held before
                    // and the one held after it.
                    this.InvalidateRow(currentGridEXRow);
                    this.ChangeCurrentRow(row, true);
                    this.InvalidateRow(currentGridEXRow);
                }
                else
                {
                    this.InvalidateRow(currentGridEXRow);
                    this.ChangeCurrentRow((GridEXRow)null, true);
                }
            }
            else if (currentGridEXColumn != col)
                this.InvalidateRow(currentGridEXRow);

            // tryEndEdit runs again after the row switch, and its result is not checked.
            tryEndEdit();

            // currentGridEXColumn takes col only when currentGridEXRow exists and belongs to the column's table; otherwise it
            // becomes null.
            currentGridEXColumn = currentGridEXRow != null && col != null && currentGridEXRow.Table == col.Table ? col : null;
            if (row != null)
            {
                // A row whose Position is -1 is replaced by currentGridEXRow for the position sync below.
                if (row.Position == -1)
                    row = currentGridEXRow;
                // When currencyManager is set and pendingState is true, currencyManager.Position moves to the DataRowIndex of the
                // row's data. When there is no data row but the list has items, it moves to 0. movingCurrencyManager
                // stays true during the assignment. A failure is shown through a(ex, true), movingCurrencyManager is
                // cleared, and the handler a(currencyManager, EventArgs.Empty) is called directly. The
                // assignment is made only when the row's data has a ParentCollection.
                if (currencyManager != null && pendingState)
                {
                    JanusDataRow r = Janus.Windows.GridEX.Data.JanusRowHelper.GetRootDataRow(row.GetJanusRow());
                    int position = -1;

                    if (r != null)
                    {
                        position = r.DataRowIndex;
                    }
                    else if (currencyManager.Count > 0)
                    {
                        position = 0;
                    }

                    if (position != -1 && currencyManager.Position != position)
                    {
                        movingCurrencyManager = true;

                        if (row.GetJanusRow().ParentCollection != null)
                        {
                            try
                            {
                                currencyManager.Position = position;
                            }
                            catch (System.Exception ex)
                            {
                                this.HandleAnError(ex, true);
                                movingCurrencyManager = false;
                                this.CurrencyManager_PositionChanged(currencyManager, EventArgs.Empty);
                            }
                        }
                        movingCurrencyManager = false;
                    }
                }
            }

            // A filter row with filterRowUpdateMode set to WhenValueChanges applies its values through UpdateData
            // on every move.
            if (currentGridEXRow != null && currentGridEXRow.RowType == Janus.Windows.GridEX.RowType.FilterRow && filterRowUpdateMode == Janus.Windows.GridEX.FilterRowUpdateMode.WhenValueChanges)
            {
                UpdateData();
            }

            EnsureVisible();

            // With AutoEdit on and focus inside the grid, a(invalidate, '\0', false) runs.
            // invalidate is forced false when the column finally held in currentGridEXColumn differs from the one
            // requested.
            if (autoEdit && ContainsFocus)
            {
                if (currentGridEXColumn != column)
                    invalidate = false;
                this.StartCellEdit(invalidate, '\0', false);
            }

            if (!suppressCurrentCellEvents)
                OnCurrentCellChanged(EventArgs.Empty);

            return true;
        }
		#endregion
		#region Editing
		#region IEditableObject members

		/// <summary>
		/// Ends the open edit and keeps its value.
		/// </summary>
		private bool tryEndEdit()
		{
			return tryEndEdit(true);
		}
		/// <summary>
		/// Returns true when there is no edit to end, or when the edit ended. Returns false when
		/// the value was refused, with the control left in editContainer. With update false, a changed value
		/// is thrown away. Nothing happens while yf is set. During processing editContainer is null and the
		/// control sits in endingEditContainer, so handlers raised here see no open edit.
		/// </summary>
		private bool tryEndEdit(bool update)
		{
			CellEditorContainer ec = editContainer;
			if (ec != null && yf == null)
			{
				endingEditContainer = ec;
				editContainer = null;
				// The value is processed only when currentGridEXRow, its a() and currentGridEXColumn are all set; otherwise the
				// control is just closed below.
				if (currentGridEXRow != null && currentGridEXRow.GetJanusRow() != null && currentGridEXColumn != null)
				{
					ec.DroppedDown = false;
					GridEXColumn column = currentGridEXColumn;

					object value = null;
					bool dataChanged = false;
					bool discard = false;
					Exception ex = null;

                    // Selector columns never write a value: update is forced off.
                    if (CurrentColumn.ActAsSelector)
					    update = false;

					// For a Custom editor the EndCustomEdit handler supplies the value and
					// DataChanged. CancelUpdate starts as the opposite of update.
					if (ec.EditType == EditType.Custom)
					{
						EndCustomEditEventArgs ecuce = new EndCustomEditEventArgs(currentGridEXRow, ec.Column, ec.EditControl, ec.GetEditValue());
						ecuce.CancelUpdate = !update;
						OnEndCustomEdit(ecuce);

						// OnEditorValueChanged, the handler that addEditControlEvents attaches to the control, runs
						// with editContainer briefly restored so it sees the control, and editContainer is cleared again
						// afterwards.
						if (ecuce.DataChanged)
						{
							editContainer = ec;
							this.OnEditorValueChanged(ec, EventArgs.Empty);
							editContainer = null;
						}

                        // A handler that sets CancelUpdate during a commit keeps the editor open
                        // and makes the caller's move fail.
                        if (ecuce.CancelUpdate && update) 
                        {
                            this.editContainer = ec;
                            this.endingEditContainer = null;
                            Janus.Windows.GridEX.Internal.JNSCK.FocusControl(this.editContainer);
                            return false;
                        }

						dataChanged = ecuce.DataChanged;
						value = ecuce.Value;
					}
					else if (ec.GetValueChanged())
					{
						if (update)
						{
							bool setEditValueTarget = false;
							// An invalid masked text is passed to InputMaskError. CancelUpdate
							// keeps editing, DiscardChanges turns update off so the value is
							// dropped, and ContinueUpdate takes the raw text as the value and
							// skips reading it from the control.
							if (update && ec.GetMaskEdit() != null && !ec.GetMaskEdit().IsTextValid())
							{
								InputMaskErrorEventArgs ipmeare = new InputMaskErrorEventArgs(ec.Column, ec.GetMaskEdit().Text, InputMaskErrorAction.CancelUpdate);
								OnInputMaskError(ipmeare);

								switch (ipmeare.Action)
								{
									case InputMaskErrorAction.CancelUpdate:
										editContainer = ec;
										Janus.Windows.GridEX.Internal.JNSCK.FocusControl(this.editContainer);
										return false;
									case InputMaskErrorAction.DiscardChanges:
										update = false;
										break;
									case InputMaskErrorAction.ContinueUpdate:
										value = ipmeare.Text;
										setEditValueTarget = true;
										break;
                                    default:
                                        break;
								}
							}
							// The list check runs only for LimitToList columns when ec.NotInList is
							// true, and never for the filter row.
							if (update && ec.Column.LimitToList && ec.NotInList && currentGridEXRow.RowType != RowType.FilterRow)
							{
								// For multiple values each entry is looked up in EditValueList,
								// then ValueList, then DropDown. A null table skips the check.
								// Every entry that is not found raises NotInList: Cancel keeps
								// editing, and otherwise ec.AcceptTypedText() runs and the loop goes on.
								if (ec.Column.MultipleValues)
								{
									if (ec.Value is IList)
									{
										IList values = (IList)ec.Value;

										ILookUpTable table = null;

										if (ec.Column.HasValueList)
										{
											if (ec.Column.EditValueList != null)
												table = ec.Column.EditValueList;
											else
												table = ec.Column.ValueList;
										}
										else
										{
											table = ec.Column.DropDown;
										}

										foreach (object o in values)
										{
											string s = string.Concat(o);
											if (table != null && table.GetItemFromValue(o) == null)
											{
												NotInListEventArgs args = new NotInListEventArgs(ec.Column, s,true);
												OnNotInList(args);

												if (args.Cancel)
												{
													editContainer = ec;
													endingEditContainer = null;
													Janus.Windows.GridEX.Internal.JNSCK.FocusControl(this.editContainer);
													return false;
												}
												else
												{
													ec.AcceptTypedText();
                                                }
											}
										}
									}
								}
								else
								{
									// A single value raises NotInList here with no lookup of its
									// own; ec.NotInList has already gated it. The text is empty when
									// ec.Value is null, and a cancel selects editContainer through Select
									// instead of cme.
									string textValue = "";
									if (ec.Value != null)
										textValue = Janus.Windows.GridEX.Internal.JNSCK.ToStringOrEmpty(ec.Value);

									NotInListEventArgs d = new NotInListEventArgs(ec.Column, textValue,true);
									OnNotInList(d);

									if (d.Cancel)
									{
										editContainer = ec;
										endingEditContainer = null;
										editContainer.Select();
										return false;
									}
									else
									{
										ec.AcceptTypedText();
									}
								}
							}
							if (!setEditValueTarget)
							{
								value = ec.Value;

                                // A NumericEdit whose a() returns true gives its Text in place of
                                // the value from k().
                                NumericEdit numericEdit = ec.EditTextBox as NumericEdit;
                                if (numericEdit != null && numericEdit.a())
                                    value = numericEdit.Text;

                                // A filter row that compares by text takes the text shown by
                                // ec.EditControl.
                                if (this.currentGridEXRow.RowType == Janus.Windows.GridEX.RowType.FilterRow && ec.Column.CompareTarget == Janus.Windows.GridEX.ColumnCompareTarget.Text && !ec.Column.MultipleValues && ec.EditControl != null)
                                    {
                                        value = ec.EditControl.Text;
                                    }
							}

							object convertedValue = null;
							try
							{
								// The target type is the column Type, except that a text-compare
								// filter row always uses string.
								Type t = ec.Column.Type;
							    if (this.currentGridEXRow.RowType == Janus.Windows.GridEX.RowType.FilterRow && ec.Column.CompareTarget == Janus.Windows.GridEX.ColumnCompareTarget.Text)
							        t = typeof(string);

								if (!ec.Column.MultipleValues)
								{
									// Conversion runs only when the value's type differs from the
									// target. An empty string on a normal row becomes the column
									// default from b. A DateTime string is read with ParseExact
									// and FormatString, and if that fails with Parse in the
									// current culture. Other strings go through JNSCK. A
									// non-string value that is not assignable tries JNSCK, then
									// Convert.ChangeType, so a long 5 for an int column becomes 5
									// if JNSCK returns null.
									if (value != null && value != DBNull.Value && value.GetType() != t)
									{
										string str = value as string;
										if (str != null)
										{
											if (str.Length == 0 && this.currentGridEXRow.RowType != RowType.FilterRow)
												convertedValue = ec.Column.GetEmptyValue(currentGridEXRow.DataRow);
											else
											{
                                                if (t == typeof(DateTime))
                                                {
                                                    try
                                                    {
                                                        convertedValue = DateTime.ParseExact((string)value, ec.Column.FormatString, CultureInfo.CurrentCulture, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault);
                                                    }
                                                    catch
                                                    {
                                                        // Read using current culture.
                                                        convertedValue = DateTime.Parse((string)value, (IFormatProvider)null, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault);
                                                    }
                                                }
                                                else
                                                {
                                                    convertedValue = Janus.Windows.GridEX.Internal.JNSCK.convert(str, t, Janus.Windows.GridEX.Internal.JNSCK.CultureInfo);
                                                }
											}
										}
										else if (t.IsAssignableFrom(value.GetType()))
											convertedValue = value;
										else
										{
											convertedValue = Janus.Windows.GridEX.Internal.JNSCK.ConvertWithTypeConverter(value, t);
											if (convertedValue == null && value != null)
												convertedValue = System.Convert.ChangeType(value, t);
										}
									}
									else if (value == null && this.currentGridEXRow.RowType != RowType.FilterRow)
										convertedValue = ec.Column.GetEmptyValue(currentGridEXRow.DataRow);
									else
										convertedValue = value;
								}
								else
								{
									convertedValue = value;
								}
							}
							catch (Exception e)
							{
								ex = e;
							}

							// A null result on a normal row is replaced by the default that
							// CurrentColumn.b gives for the data row.
							if (convertedValue == null && this.currentGridEXRow.RowType != RowType.FilterRow)
								convertedValue = CurrentColumn.GetEmptyValue(currentGridEXRow.DataRow);

							// Raise the event;
							ParseEditValueEventArgs pevea = new ParseEditValueEventArgs(currentGridEXRow, ec.Column, convertedValue, value);
							pevea.ParseException = ex;
							// The handler may replace ConvertedValue and set or clear
							// ParseException. dataChanged becomes true for every non-custom
							// commit, even when the value is unchanged.
							OnParseEditValue(pevea);

							// Assign the converted value.
							value = pevea.ConvertedValue;
							ex = pevea.ParseException;
							dataChanged = true;
						}
					}

					if (dataChanged)
					{
						if (update)
						{
							// An empty string is turned into the column default from b before
							// UpdatingCell, on filter rows as well.
							string svalue = value as string;
							if (svalue != null && svalue.Length == 0)
								value = column.GetEmptyValue(currentGridEXRow.DataRow);

							// UpdatingCell is raised only for normal rows, with yl holding the
							// arguments while it runs. A handler that sets Value to something
							// different drops the earlier failure: for example, a parse error on
							// "abc" followed by a Value of 0 writes 0.
							UpdatingCellEventArgs ecuce = new UpdatingCellEventArgs(ec.Column, ec.GetEditValue(), value);
							if (this.currentGridEXRow.RowType != RowType.FilterRow)
							{
								yl = ecuce;
								OnUpdatingCell(ecuce);
								yl = null;

								if (ecuce.Value != null && !ecuce.Value.Equals(value))
									ex = null;
							}

							if (ecuce.Cancel == false)
							{
								// In CellUpdate mode a normal row is written at once. If row
								// editing has not started (apy false), ensureEdit and g begin it
								// for Record and NewRecord rows.
								if (updateMode == Janus.Windows.GridEX.UpdateMode.CellUpdate && this.currentGridEXRow.RowType != RowType.FilterRow)
								{
									if (ex == null)
									{
										try
										{
											// Begin editing the row if it is not edited already.
											if (!currentGridEXRow.IsEditing)
											{
												if (currentGridEXRow.RowType == RowType.Record || currentGridEXRow.RowType == RowType.NewRecord)
												{
                                                    this.ensureEdit();
													currentGridEXRow.BeginEdit();
												}
											}
											// A bound column sets Cells[column].Value and then
											// refreshes the row's changed flag and the cell's condition style. An
											// UnboundFetch column only stores the value in the
											// cell through a.
											if (!(column.BoundMode == Janus.Windows.GridEX.ColumnBoundMode.UnboundFetch))
											{
												currentGridEXRow.Cells[column].Value = ecuce.Value;

												currentGridEXRow.Cells[column.Index].SetValue(currentGridEXRow.Cells[column].Value, true);
												currentGridEXRow.UpdateDataChanged();
												currentGridEXRow.Cells[column.Index].bvi = false;
											}
											else
											{
												currentGridEXRow.Cells[column.Index].SetValue(ecuce.Value, true);
											}
										}
										catch (Exception exp)
										{
											ex = exp;
										}
									}

									// A write or parse failure is handled by the column's
									// InvalidValueAction. Both CancelUpdate choices keep the
									// editor open and return false; both DiscardChanges choices
									// report the error and go on to close the editor. The second
									// argument of a chooses whether a message is shown.
									if (ex != null && column != null)
									{
										switch (this.InvalidValueAction)
										{
											case Janus.Windows.GridEX.InvalidValueAction.CancelUpdate:
												this.HandleAnError(ex, false);
												editContainer = ec;
												endingEditContainer = null;
												return false;
											case Janus.Windows.GridEX.InvalidValueAction.CancelUpdateAndShowErrorMessage:
												this.HandleAnError(ex, true);
												editContainer = ec;
												endingEditContainer = null;
												return false;
											case Janus.Windows.GridEX.InvalidValueAction.DiscardChangesAndShowErrorMessage:
												this.HandleAnError(ex, true);
												break;
											case Janus.Windows.GridEX.InvalidValueAction.DiscardChanges:
												this.HandleAnError(ex, false);
												break;
                                            default:
                                                break;
										}
									}
								}
								else
								{
									// In RowUpdate mode or on a filter row the value goes into the
									// cell only. A failure under a CancelUpdate action puts
									// ecuce.Value back into the control, ignoring errors, and
									// keeps editing. Under the other actions a discard flag is
									// taken from the column's action.
									if (ex != null && updateMode == Janus.Windows.GridEX.UpdateMode.RowUpdate)
									{
										bool cancelUpdate = false;
										switch (this.InvalidValueAction)
										{
											case Janus.Windows.GridEX.InvalidValueAction.CancelUpdate:
												this.HandleAnError(ex, false);
												cancelUpdate = true;
												break;
											case Janus.Windows.GridEX.InvalidValueAction.CancelUpdateAndShowErrorMessage:
												this.HandleAnError(ex, true);
												cancelUpdate = true;
												break;
											case Janus.Windows.GridEX.InvalidValueAction.DiscardChangesAndShowErrorMessage:
											case Janus.Windows.GridEX.InvalidValueAction.ContinueAndShowErrorMessage:
												this.HandleAnError(ex, true);
												break;
											case Janus.Windows.GridEX.InvalidValueAction.DiscardChanges:
											case Janus.Windows.GridEX.InvalidValueAction.Continue:
												this.HandleAnError(ex, false);
												break;
                                            default:
                                                break;
                                        }
										if (cancelUpdate && ec != null)
										{
											try
											{
												ec.Value = ecuce.Value;
											}
											catch
											{
											}
											editContainer = ec;
											endingEditContainer = null;
											Janus.Windows.GridEX.Internal.JNSCK.FocusControl(this.editContainer);
											return false;
										}
										else
										{
											discard = this.InvalidValueAction == Janus.Windows.GridEX.InvalidValueAction.DiscardChanges || this.InvalidValueAction ==
												Janus.Windows.GridEX.InvalidValueAction.DiscardChangesAndShowErrorMessage;
										}
									}
								    // The cell is updated unless discarding; a filter row with filterModeValue
								    // set to Manual is always updated.
								    if (!discard || this.currentGridEXRow.RowType == RowType.FilterRow && filterModeValue == FilterMode.Manual)
								    {
                                        currentGridEXRow.Cells[column.Index].SetValue(ecuce.Value, true);
								    }
								}

							    // CellUpdated is raised for every committed normal row cell,
							    // whichever update mode is in use.
							    if (currentGridEXRow.RowType != RowType.FilterRow)
                                    this.OnCellUpdated(new Janus.Windows.GridEX.ColumnActionEventArgs(ec.Column));
							}
							else
							{
								// A cancelled UpdatingCell puts ecuce.Value back into the control,
								// keeps the edit open, runs f on currentGridEXRow and returns false.
								if (ec != null)
								{
									try
									{
										ec.Value = ecuce.Value;
									}
									catch
									{
									}
									editContainer = ec;
									endingEditContainer = null;
									this.InvalidateRow(currentGridEXRow);
									return false;
								}
							}
						}
					}
				}
				// Reached after success or after a discard. Custom editors get x(). CellEdited is
				// raised for normal rows. The events are detached and the control hidden. Focus
				// returns to the grid through cme only when the grid held focus. EditModeChanged
				// is raised only if no handler has opened a new editor in editContainer meanwhile.
				if (ec != null)
				{
					editContainer = null;
					if (ec.EditType == EditType.Custom)
						ec.EndCustomEdit();
				    if (currentGridEXRow != null && currentGridEXRow.RowType != RowType.FilterRow)
				        this.OnCellEdited(new Janus.Windows.GridEX.ColumnActionEventArgs(ec.Column));

					removeEditControlEvents(ec);

					if (this.ContainsFocus)
					{
						ec.Hide();
						Janus.Windows.GridEX.Internal.JNSCK.FocusControl(this);
					}
					else
					{
						ec.Hide();
					}
					ec = null;
					endingEditContainer = null;
				    if (editContainer == null) OnEditModeChanged(EventArgs.Empty);
				}
			}
			return true;
		}
		#endregion
		/// <summary>
		/// Must detach the same handlers that addEditControlEvents attaches; d and b here pair with
		/// c and a there. Delegates for the same method and target compare equal, so a new delegate
		/// removes the one added earlier.
		/// </summary>
		private void removeEditControlEvents(CellEditorContainer ec)
		{
			if (ec != null)
			{
				ec.GotFocus -= new EventHandler(this.OnEditorFocusChange);
				ec.LostFocus -= new EventHandler(this.OnEditorFocusChange);
				ec.MouseWheel -= new MouseEventHandler(this.OnEditorMouseWheel);
				ec.d(new EventHandler(this.OnEditorFocusChange));
				ec.b(new Janus.Windows.GridEX.EditControls.EditorDropDownHideEventHandler(this.OnEditorDropDownHide));
				ec.b(new EventHandler(this.OnEditorValueChanged));
				ec.KeyPress -= new KeyPressEventHandler(this.OnEditorKeyPress);
				ec.KeyDown -= new KeyEventHandler(this.OnEditorKeyDown);
				ec.KeyUp -= new KeyEventHandler(this.OnEditorKeyUp);
				ec.MouseDown -= new MouseEventHandler(this.OnEditorMouseDown);
				ec.MouseUp -= new MouseEventHandler(this.OnEditorMouseUp);
				ec.MouseMove -= new MouseEventHandler(this.OnEditorMouseMove);
				ec.MouseClick -= new MouseEventHandler(this.OnEditorMouseClick);
				ec.MouseDoubleClick -= new MouseEventHandler(this.OnEditorMouseDoubleClick);
				ec.Click -= new EventHandler(this.OnEditorClick);
				ec.DoubleClick -= new EventHandler(this.OnEditorDoubleClick);
			}
		}

		/// <summary>
		/// Attaches the grid's handlers to the control in editContainer and does nothing when editContainer is null.
		/// Calling it twice without removeEditControlEvents in between attaches each += handler
		/// twice.
		/// </summary>
		private void addEditControlEvents()
		{
			if (editContainer != null)
			{
				editContainer.GotFocus += new EventHandler(this.OnEditorFocusChange);
				editContainer.LostFocus += new EventHandler(this.OnEditorFocusChange);
				editContainer.MouseWheel += new MouseEventHandler(this.OnEditorMouseWheel);
				editContainer.c(new EventHandler(this.OnEditorFocusChange));
				editContainer.a(new Janus.Windows.GridEX.EditControls.EditorDropDownHideEventHandler(this.OnEditorDropDownHide));
				editContainer.a(new EventHandler(this.OnEditorValueChanged));
				editContainer.KeyPress += new KeyPressEventHandler(this.OnEditorKeyPress);
				editContainer.KeyDown += new KeyEventHandler(this.OnEditorKeyDown);
				editContainer.KeyUp += new KeyEventHandler(this.OnEditorKeyUp);
				editContainer.MouseDown += new MouseEventHandler(this.OnEditorMouseDown);
				editContainer.MouseUp += new MouseEventHandler(this.OnEditorMouseUp);
				editContainer.MouseClick += new MouseEventHandler(this.OnEditorMouseClick);
				editContainer.MouseDoubleClick += new MouseEventHandler(this.OnEditorMouseDoubleClick);
				editContainer.MouseMove += new MouseEventHandler(this.OnEditorMouseMove);
				editContainer.Click += new EventHandler(this.OnEditorClick);
				editContainer.DoubleClick += new EventHandler(this.OnEditorDoubleClick);
			}
		}
		/// <summary>
		/// Stored in autoEdit. Turning it on while no edit control is in editContainer calls a(false, '\0', false)
		/// at once, and setting the same value again does nothing.
		/// </summary>
		[Category("Behavior"), DefaultValue(false), Description("Indicates whether the control should enter into edit mode when a cell is selected.")]
		public bool AutoEdit
		{
			get
			{
			    return autoEdit;
			}
			set
			{
			    if (value != autoEdit)
			    {
			        autoEdit = value;
			        if (autoEdit && editContainer == null)
			        {
			            this.StartCellEdit(false, '\0', false);
			        }
			    }
			}
		}

        /// <summary>
        /// Commits according to the RowType of currentGridEXRow and does nothing when currentGridEXRow is null.
        /// </summary>
        private void endEdit()
		{
            if (currentGridEXRow != null)
				switch (currentGridEXRow.RowType)
				{
					// The filter row ends its edit and then calls ApplyFilterRow(true).
					case Janus.Windows.GridEX.RowType.FilterRow:
						tryEndEdit();
						this.ApplyFilterRow(true);
						return;
					case Janus.Windows.GridEX.RowType.Record:
						// The column index and the next row are taken before UpdateData, because
						// the commit can reorder rows. The next row is fetched only when currentGridEXRow is not
						// the last row.
						int currentColumnIndex = Col;

						GridEXRow nextRow = null;
                        if (Row < RowCount - 1)
                            nextRow = GetRow(Row + 1);
                        
                        if (!this.UpdateData())
                            break;

                        // In Table view the selection moves to the saved next row if it still has
                        // a data manager, otherwise CheckNextRow(true) runs. The column index is then
                        // restored and the control repaints at once.
                        if (viewMode == View.TableView)
                        {
                            if (nextRow != null && nextRow.GetJanusRow() != null && nextRow.GetJanusRow().DataSourceManager != null)
                            {
                                MoveTo(nextRow);
                            }
                            else
                            {
                                this.CheckNextRow(true);
                            }
                            Col = currentColumnIndex;
                            Update();
                        }
                        else
                        {
                            // In card view with no column selected (Col -1) and ExpandableCards
                            // on, the card's Expanded state toggles instead of committing further.
                            if (currentColumnIndex == -1 && ExpandableCards)
                            {
                                currentGridEXRow.Expanded = !currentGridEXRow.Expanded;
                                break;
                            }
                            this.CheckNextRow(true);
                            Col = currentColumnIndex;
                            Update();
                        }
						break;
					// A new record goes on only if its edit ended and data changed. With Row not
					// -1 it commits, and for BottomRow placement moves to Row + 1, or to the last
					// row when t rejects that index.
					case Janus.Windows.GridEX.RowType.NewRecord:
						if (!this.tryEndEdit())
							break;
						if (DataChanged == false)
							break;

						if (Row != -1)
						{
							if (UpdateData() && currentGridEXRow != null && currentGridEXRow.Table.GetDefaultOrGridEXNewRowPosition() == NewRowPosition.BottomRow)
							{
								int r = Row + 1;
								if (this.IsValidRowPosition(r))
								{
									Row = r;
								}
								else
								{
									MoveLast();
								}
							}
							break;
						}

                        if (currentGridEXRow != null)
                            ensureEdit();

						// A DataRowView is unwrapped to its DataRow, so GetRow can find the added
						// row after the commit.
						object o = currentGridEXRow.DataRow;
						if (o is DataRowView)
							o = ((DataRowView)o).Row;

                        if (UpdateData())
                        {
                            GridEXRow row;

                            switch (newRowEnterKeyBehavior)
                            {
                                case NewRowEnterKeyBehavior.Default:
                                case NewRowEnterKeyBehavior.AddRowAndStayInCurrentCell:
                                case NewRowEnterKeyBehavior.AddRowAndMoveToFirstCellInNewRow:

                                    row = GetRow(o);
                                    if (row != null)
                                    {
                                        JanusRow jrow = row.GetJanusRow();

                                        // When the JanusRowHelper flag is false it is set true, the grid is
                                        // repainted at once, and then the flag is restored and the
                                        // grid repainted again.
                                        bool oldExpanded = Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(jrow).IsSelected();
                                        if (!oldExpanded)
                                        {
                                            jrow.EnsureVisible();

                                            this.EnsureVisible(jrow.RowManagerPosition);

                                            Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(jrow).SetSelected(true);
                                            this.Invalidate();
                                            this.Update();

                                            Janus.Windows.GridEX.Data.JanusRowHelper.GetRowState(jrow).SetSelected(oldExpanded);
                                            this.Invalidate();
                                            this.Update();
                                        }
                                    }

                                    // The selection then returns to the new-record row;
                                    // AddRowAndMoveToFirstCellInNewRow also sets Col to 0.
                                    MoveToNewRecord();

                                    if (newRowEnterKeyBehavior == NewRowEnterKeyBehavior.AddRowAndMoveToFirstCellInNewRow)
                                        Col = 0;

                                    break;

                                case NewRowEnterKeyBehavior.AddRowAndMoveToAddedRow:
                                    row = GetRow(o);
                                    if (row != null)
                                        MoveTo(row);
                                    break;

                                default:
                                    break;
                            }
                        }
                        
                        // With AutoEdit on, a(false, '\0', false) is called after the new record
                        // is handled.
                        if (autoEdit)
                            this.StartCellEdit(false, '\0', false);
						break;

					// A group header row is expanded or collapsed instead of committing.
					case RowType.GroupHeader:
						this.ToggleRowExpand(currentGridEXRow.GetJanusRow());
						break;
				}
		}

		/// <summary>
		/// Discards changes on Record and NewRecord rows only. An open cell edit whose cell changed
		/// is handled first; otherwise, if the row has changes, the whole row is discarded.
		/// </summary>
		private void cancelEdit()
		{
		    if (currentGridEXRow != null)
			{
                if (currentGridEXRow.RowType == Janus.Windows.GridEX.RowType.Record || currentGridEXRow.RowType == Janus.Windows.GridEX.RowType.NewRecord)
				{
					bool cancelRow = false;
					// The row edit is cancelled too only when no other cell changed. If only Name
					// changed, CancelingCellEdit and then CancelingRowEdit run; if Price had
					// changed earlier as well, only the cell is cancelled.
					if (EditMode == Janus.Windows.GridEX.EditMode.EditOn && currentGridEXColumn != null && currentGridEXRow.Cells[currentGridEXColumn].DataChanged)
					{
						cancelRow = true;
						foreach (GridEXCell cell in currentGridEXRow.Cells)
							if (cell.DataChanged && cell.Column != currentGridEXColumn)
							{
								cancelRow = false;
								break;
							}

						ColumnActionCancelEventArgs cce = new ColumnActionCancelEventArgs(currentGridEXColumn, false);
						OnCancelingCellEdit(cce);

						if (cce.Cancel)
							return;

						if (cancelRow)
						{
							RowActionCancelEventArgs cre = new RowActionCancelEventArgs(currentGridEXRow);
							OnCancelingRowEdit(cre);

							if (cre.Cancel)
								return;
						}

                        // tryEndEdit(false) drops the edit value. The cell's DataChanged flag is
                        // restored from cellChangedBeforeEdit, and currentGridEXRow.UpdateDataChanged() runs.
                        if (this.tryEndEdit(false))
                        {
                            if (currentGridEXRow != null && currentGridEXColumn != null)
                                currentGridEXRow.Cells[currentGridEXColumn].DataChanged = cellChangedBeforeEdit;

                            currentGridEXRow.UpdateDataChanged();

                            // When currentGridEXRow.DataChanged is false, the row is reset with movingCurrencyManager and suppressCurrentCellEvents set, so
                            // moveCurrentCell raises no cell events. currentGridEXRow is cleared and SetRowAndSelect(row)
                            // runs, then the column is restored.
                            if (!currentGridEXRow.DataChanged)
                            {
                                // This may happen in new record, particularly when a combo is used.
                                int row = Row;
                                int col = Col;
                                movingCurrencyManager = true;
                                suppressCurrentCellEvents = true;
                                currentGridEXRow.DataChanged = false;
                                currentGridEXRow.CancelEdit();
                                currentGridEXRow = null;
                                this.SetRowAndSelect(row);
                                Col = col;
                                this.Relayout();
                                movingCurrencyManager = false;
                                suppressCurrentCellEvents = false;
                            }
                            else
                            {
                                this.InvalidateRow(currentGridEXRow);
                            }
                            this.InvalidateRow(currentGridEXRow);
                        }
						OnCellEditCanceled(new Janus.Windows.GridEX.ColumnActionEventArgs(currentGridEXColumn));
						if (cancelRow)
							OnRowEditCanceled(new Janus.Windows.GridEX.RowActionEventArgs(currentGridEXRow));
					}
					else if (DataChanged)
					{
						RowActionCancelEventArgs cre = new RowActionCancelEventArgs(currentGridEXRow);
						OnCancelingRowEdit(cre);

						if (cre.Cancel)
							return;
						if (currentGridEXRow.IsEditing)
						{
							movingCurrencyManager = true;

							int rowPosition = Row;
							currentGridEXRow.DataChanged = false;
							currentGridEXRow.CancelEdit();
							currentGridEXRow = null;
							this.SetRowAndSelect(rowPosition);
							this.Relayout();
							movingCurrencyManager = false;
						}
						else if (currentGridEXRow.DataRow != null)
						{
							int rowPosition = Row;
							movingCurrencyManager = true;
							currentGridEXRow.DataChanged = false;
							currentGridEXRow.CancelEdit();
							currentGridEXRow = null;
							this.SetRowAndSelect(rowPosition);
							this.Relayout();
							movingCurrencyManager = false;
						}
						DataChanged = false;
						OnRowEditCanceled(new Janus.Windows.GridEX.RowActionEventArgs(currentGridEXRow));
					}
					// The open editor is placed and styled again for the row's restored values.
					updateEditControl();
				}
			}
		}
		#endregion

        #region Drop Down list
        /// <summary>
        /// Calls d() on the edit control and hides it. cme(this) runs only when the grid contained
        /// focus.
        /// </summary>
        private void hideDropDownList()
		{
			if (editContainer != null)
			{
				editContainer.OnUpDownMouseUp();
				if (this.ContainsFocus)
				{
					editContainer.Hide();
					Janus.Windows.GridEX.Internal.JNSCK.FocusControl(this);
				}
				else
				{
					editContainer.Hide();
				}
			}
		}

		private void updateEditControl()
		{
			updateEditControl(false);
		}

		/// <summary>
		/// Does nothing while ya is set or layoutCurrent is false. The style comes from b for the filter row
		/// and from a for other rows; with refreshList and child items (buttons), their visibility is
		/// refreshed (UpdateButtonsVisibility) and the item repainted first.
		/// </summary>
		private void updateEditControl(bool refreshList)
		{
			if (ya != null || !layoutCurrent)
				return;
			if (editContainer != null && currentGridEXRow != null && currentGridEXColumn != null)
			{
				Janus.Windows.GridEX.Internal.LayoutItem cellStyle;
				if (currentGridEXRow.RowType == Janus.Windows.GridEX.RowType.FilterRow)
				{
					cellStyle = this.b(currentGridEXRow, currentGridEXColumn);
				}
				else
				{
					cellStyle = this.GetCellItem(currentGridEXRow, currentGridEXColumn);
				}
				if (cellStyle != null)
				{
					if (refreshList && cellStyle.ChildItems != null)
					{
						this.UpdateButtonsVisibility(cellStyle);
						this.InvalidateItem(cellStyle);
					}
					// The editor takes the cell's content rectangle: its grid lines, margins, row selector, expand
					// box and shown buttons are left out, so a click on them reaches the grid.
					Rectangle cellRectangle = this.AdjustCalcRectangle(cellStyle.GetBounds(), cellStyle.Scrollable);
					cellRectangle = cellStyle.GetContentRect(cellRectangle, this.RightToLeft == System.Windows.Forms.RightToLeft.Yes);

	                Rectangle clientRectangle = ClientRectangle;

		            // The area the editor may use is cut from the left by th minus one pixel of
		            // overlap. With a client width of 500 and th of 40, X becomes 39 and the width
		            // 460. In right-to-left layout X returns to ClientRectangle.Left, which is 0
		            // in Windows Forms, so the width stays 460.
		            if (GetFrozenColumnCount() != 0 && cellStyle.Scrollable)
					{
						int th = 0;
						th = this.GetFrozenWidth((Janus.Windows.GridEX.Internal.LayoutRowInfo)cellStyle.LayoutRow);
						if (th != 0)
						{
							clientRectangle = new Rectangle(clientRectangle.Left + th - 1, clientRectangle.Top, clientRectangle.Width - th, clientRectangle.Height);
						    if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
						    {
						        Rectangle cr = ClientRectangle;
						        clientRectangle.X = cr.Left;
						        clientRectangle.Width += ClientRectangle.Left;
						    }
						}
					}
					// In Table view with a valid Row the editor area stops at bodyRowsBottom.
					if (viewMode == View.TableView && Row >= 0 && Row < RowCount)
						clientRectangle.Height = bodyRowsBottom - clientRectangle.Top;

					// When the editor moves, the spot it leaves is repainted; an editor that stays where it is asks
					// for no paint (it is placed again after each paint).
					Rectangle oldEditorBounds = editContainer.Bounds;

                    editContainer.SetBounds(cellRectangle, clientRectangle);
					if (editContainer.Bounds != oldEditorBounds)
						Invalidate(oldEditorBounds);
				 
	                Size size = cellStyle.ExcludeGridLines(cellStyle.Bounds, RightToLeft == System.Windows.Forms.RightToLeft.Yes).Size;
					editContainer.SetComboVirtualWidth(size.Width);
					// On first showing, focus goes to the control or to its inner control p(), and
					// only while the grid holds focus; errors while focusing are ignored.
					if (!editContainer.Visible)
					{
						editContainer.Show();
						if (this.ContainsFocus)
						{
							try
							{
								if (editContainer.EditControl == null)
								{
									ActiveControl = editContainer;
									editContainer.Focus();
								}
								else
								{
									ActiveControl = editContainer.EditControl;
									Janus.Windows.GridEX.Internal.JNSCK.FocusControl(editContainer.EditControl);
								}
							}
							catch
							{
							}
						}
					}
					editContainer.Update();
				}
			}
		}

		#endregion

        /// <summary>
        /// Returns true when there is no row in currentGridEXRow. It ends the cell edit first, and a refusal
        /// returns false. With DataChanged, aL() commits and autoEdit is restored afterwards. A filter
        /// row applies through ApplyFilterRow(false). A row edit with no changes is cancelled for a new record
        /// and ended otherwise.
        /// </summary>
        public bool UpdateData()
		{
			if (currentGridEXRow == null)
				return true;

		    if (!tryEndEdit())
		    {
		        return false;
		    }
		    else if (DataChanged)
		    {
		        bool autoedit = autoEdit;
		        bool updated = aL();
		        autoEdit = autoedit;

		        return updated;
		    }
		    else if (currentGridEXRow != null && currentGridEXRow.RowType == RowType.FilterRow)
			{
                tryEndEdit();
                return this.ApplyFilterRow(false);
			}

            if (currentGridEXRow != null && currentGridEXRow.IsEditing)
            {
                if (currentGridEXRow.RowType == RowType.NewRecord)
                {
                    currentGridEXRow.CancelEdit();
                }
                else
                {
                    currentGridEXRow.EndEdit();
                }
            }
			return true;
		}

		/// <summary>
		/// Commits a row whose a() is true, and cancels the edit of any other row. AddingRecord or
		/// UpdatingRecord can refuse the commit. When DataChanged is false it returns true without
		/// ending the edit. currentGridEXRow briefly holds the row found again for the data source, so the
		/// RecordAdded or RecordUpdated handlers see it; it is restored only if those handlers left
		/// it unchanged.
		/// </summary>
		private bool endChangedRow(GridEXRow row)
		{
			if (row != null)
			{
                if (row.DataChanged)
				{
					ensureEdit();
					
					object rowSource = row.DataRow;
					if (rowSource is DataRowView)
						rowSource = ((DataRowView) rowSource).Row;

					if (!canUpdateRow(row))
						return false;

					if (!DataChanged)
						return true;

                    movingCurrencyManager = true;
                    row.EndEdit();
                    movingCurrencyManager = false;
                    
                    GridEXRow tmpRow = currentGridEXRow;

					GridEXRow gridexRow = GetRow(rowSource);
					if (gridexRow == null)
						gridexRow = currentGridEXRow;

					currentGridEXRow = gridexRow;

				    if (row.RowType == RowType.NewRecord)
				    {
				        OnRecordAdded(EventArgs.Empty);
				    }
				    else
				    {
				        OnRecordUpdated(EventArgs.Empty);
				    }

				    if (currentGridEXRow == gridexRow)
						currentGridEXRow = tmpRow;
				}
				else
				{
					movingCurrencyManager = true;
					row.CancelEdit();
					movingCurrencyManager = false;
                    return true;
				}
			}
		    return true;
		}

		/// <summary>
		/// Raises AddingRecord for new records and UpdatingRecord otherwise, and returns true
		/// unless the handler cancels.
		/// </summary>
		private bool canUpdateRow(GridEXRow row)
		{
		    CancelEventArgs ce = new CancelEventArgs(false);
			if (row.RowType == RowType.NewRecord)
				OnAddingRecord(ce);
			else
				OnUpdatingRecord(ce);

            return !ce.Cancel;
		}

		/// <summary>
		/// While the grid handles the currency manager's events, the currencyManager PositionChanged and ItemChanged handlers are detached while
		/// BeginEdit runs and reattached at the end. For a new root-table row, currencyManager.List is searched
		/// from the end for its data. Position moves there only if it differs, and then c() runs on
		/// every cell.
		/// </summary>
		private void ensureEdit()
		{
			if (isCurrencyManagerBound)
			{
                currencyManager.PositionChanged -= new EventHandler(CurrencyManager_PositionChanged);
                currencyManager.ItemChanged -= new ItemChangedEventHandler(CurrencyManager_ItemChanged);
			}
		    currentGridEXRow.BeginEdit();
			if (currentGridEXRow.RowType == RowType.NewRecord && currentGridEXRow.DataRow != null && currentGridEXRow.Table == RootTable && currencyManager != null)
			{
			    for (int i = currencyManager.Count - 1; i >= 0; i--)
			    {
			        if (currencyManager.List[i] == currentGridEXRow.DataRow)
			        {
			            if (currencyManager.Position == i)
			                break;
			            currencyManager.Position = i;

			            foreach (GridEXCell cell in currentGridEXRow.Cells)
			            {
                            cell.WriteToNewDataRow();
			            }
			            break;
			        }
			    }
			}
			if (isCurrencyManagerBound)
			{
			    currencyManager.PositionChanged += new EventHandler(CurrencyManager_PositionChanged);
			    currencyManager.ItemChanged += new ItemChangedEventHandler(CurrencyManager_ItemChanged);
			}
		}
	}
}
