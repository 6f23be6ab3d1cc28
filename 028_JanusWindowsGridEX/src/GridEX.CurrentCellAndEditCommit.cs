/*
 * Deletes selected records, moves the current cell, and commits or cancels in-place cell and row
 * edits. SetCurrentCell is the hub. The row and column helpers and the layout-item overload all
 * resolve a target and call into it. It commits the open cell editor through EndCellEdit, calls
 * UpdateData before changing rows, moves the currency manager position when aua is set, may reopen
 * an editor, and raises CurrentCellChanged. EndCellEdit reads the editor value, converts it to the
 * column type, raises the mask, list and update events, writes the cell, and then detaches and
 * hides the editor. The fields atq, atr and atw carry the current row, column and editor between
 * these methods. aub is raised around data-source operations, and exceptions go through
 * HandleException.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	public partial class GridEX : ScrollableBase, System.ComponentModel.ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl
	{
		/// <summary>
		/// Deletes the selected records.
		/// </summary>
		public void Delete()
		{
			// atu is enumerated below as GridEXSelectedItem, so an empty selection returns at once
			// and no events are raised.
			if (this.atu.Count > 0)
			{
				// The row position before deletion is kept as a fallback when choosing the new
				// current row in the finally block.
				int previousRow = this.Row;
				// nextRow is captured before anything is removed, so that it can become the
				// current row afterwards if it still passes its m() check.
				JNSBG nextRow = this.atq.a().j();
				ArrayList records = new ArrayList(this.atu.Count);
				// Only items whose internal row type is Record and whose table passes k() are
				// collected. Group headers and other row kinds in the selection are skipped.
				foreach (GridEXSelectedItem item in this.atu)
				{
					if ((item.blz.a() == InternalRowType.Record) && item.Table.k())
					{
						records.Add(item.blz);
					}
				}
				// If nothing deletable was selected, the method returns without raising
				// DeletingRecords.
				if (records.Count == 0)
				{
					return;
				}
				else
				{
					// DeletingRecords handlers can veto the whole operation. In that case no
					// record is removed and no row change happens.
					CancelEventArgs cancelArgs = new CancelEventArgs(false);
					this.OnDeletingRecords(cancelArgs);
					if (cancelArgs.Cancel)
					{
						return;
					}
					else
					{
						int deletedCount = 0;
						// atv and aub stay set for the whole removal loop. The finally block
						// clears them even when a removal throws.
						this.atv = true;
						try
						{
							this.aub = true;
							// The records are sorted with JNSBX before removal. Each removal
							// passes an index read from the record at that point, so this order
							// decides which indexes are used.
							JNSBX comparer = new JNSBX();
							records.Sort(comparer);
							int index;
							for (index = 0;index < records.Count;index++)
							{
								JNSBG record = (JNSBG) records[index];
								JNSBY owner = record.a();
								int recordIndex = record.d();
								// There are three removal paths. Owners passing c() and a() use
								// RemoveAt on the list from a(). Owners passing only c() use
								// b(index). All others use bsv(index).
								if (owner.c())
								{
									if (owner.a())
									{
										owner.a().RemoveAt(recordIndex);
									}
									else
									{
										owner.b(recordIndex);
									}
								}
								else
								{
									owner.bsv(recordIndex);
								}
								// deletedCount grows only after a removal returns normally. An
								// exception ends the loop at that record, and earlier removals
								// stay in effect.
								deletedCount++;
							}
						}
						catch (Exception e)
						{
							// With EventErrorHandling off, HandleException rethrows because
							// display is true. The finally block still runs, but RecordsDeleted is
							// not raised.
							this.HandleException(e, true);
						}
						finally
						{
							this.atv = false;
							this.aub = false;
							this.are.a().btn();
							// Picks the new current row in this order: nextRow if still valid,
							// then the old position if it is still below RowCount, then -3 for an
							// empty grid, then the last reachable row.
							if ((nextRow != null) && nextRow.m())
							{
								this.Row = nextRow.aet;
								this.ad();
							}
							else if (previousRow < this.RowCount)
							{
								this.Row = previousRow;
								this.ad();
							}
							else if  (this.RowCount == 0)
							{
								// -3 marks "no current row". SelectionChanged is raised only when
								// the grid actually had a row before.
								this.Row = -3;
								if (previousRow != -3)
								{
									this.OnSelectionChanged(EventArgs.Empty);
								}
							}
							else
							{
								// Clamps to the end. For example, previousRow 9 with arc 7 gives 9
								// - 1 = 8, which is not below 7, so Row becomes arc - 1 = 6.
								// previousRow 7 with arc 8 gives 6.
								if ((previousRow - 1) < this.arc)
								{
									this.Row = previousRow - 1;
								}
								else
								{
									this.Row = this.arc - 1;
								}
								this.ad();
							}
							// aI() and n() run after every deletion attempt, including vetoed-free
							// failures, because they sit inside the finally block.
							this.aI();
							this.n();
						}
						// RecordsDeleted and EnsureVisible run only when at least one record was
						// actually removed.
						if (deletedCount > 0)
						{
							this.OnRecordsDeleted(EventArgs.Empty);
							this.EnsureVisible();
						}
					}
				}
			}
		}

        private void EditControl_Validating(object sender, CancelEventArgs e)
        {
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            // When azl is set and no base handler has already cancelled, a failed UpdateData
            // cancels validation. WinForms then keeps focus on the grid.
            if (this.azl && (!e.Cancel) && (!this.UpdateData()))
            {
                e.Cancel = true;
            }
        }

        private void HandleException(System.Exception exception, bool displayErrorMessage)
        {
            // atz is the EventErrorHandling flag. When it is set, the exception is reported
            // through the Error event and is never rethrown.
            if (this.atz)
            {
                ErrorEventArgs errorArgs = new ErrorEventArgs(exception);
                // A handler can clear DisplayErrorMessage to suppress the message box, or change
                // ErrorMessage to alter the text shown.
                errorArgs.DisplayErrorMessage = displayErrorMessage;
                this.OnError(errorArgs);
                if (errorArgs.DisplayErrorMessage)
                {
                    // The message box takes focus, so focus is handed back to the grid afterwards,
                    // but only if the grid or a child had it before.
                    bool hadFocus = base.ContainsFocus;
                    System.Windows.Forms.MessageBox.Show(errorArgs.ErrorMessage);
                    if (hadFocus)
                    {
                        base.Focus();
                    }
                }
            }
            else if (displayErrorMessage)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Backed by atz, which HandleException reads on every error.
        /// </summary>
        [DefaultValue(true), Description("Indicates whether the Error event should be raised when an exception occurs.")]
        public bool EventErrorHandling
        {
            get
            {
                return this.atz;
            }
            set
            {
                this.atz = value;
            }
        }

        private void EditControl_GotFocus(object sender, EventArgs e)
        {
            // ShowEditControl sets asd while it focuses the editor itself, so that programmatic
            // focus change is not reported as the grid gaining focus.
            if (!this.asd)
            {
                this.OnGotFocus(e);
            }
        }

        private void EditControl_LostFocus(object sender, EventArgs e)
        {
            // Losing focus in the editor is always reported as the grid losing focus, with no asd
            // check.
            this.OnLostFocus(e);
        }

		/// <summary>
		/// Moves to another row while keeping atr, the column SetCurrentCell compares as current.
		/// </summary>
		private bool SetCurrentRow(int position)
		{
			return SetCurrentCell(position, atr);
		}

		/// <summary>
		/// Moves to another column on the row in atq. atq must be non-null here because its
		/// Position is read directly.
		/// </summary>
		private bool SetCurrentColumn(GridEXColumn column)
		{
			return SetCurrentCell(atq.Position, column);
		}

		/// <summary>
		/// Resolves a row and column by position. It then delegates to SetCurrentCell, which may
		/// call back here when the requested column cannot take focus.
		/// </summary>
		private bool SetCurrentCellByIndex(int rowPosition, int columnPosition)
		{
			GridEXRow row;
			GridEXColumn column = null;
			// Rows below -2, row -1 when S() fails, and rows past arc - 1 resolve to null. A null
			// row makes the column null as well.
			if ((rowPosition < -2) || ((rowPosition == -1) && !this.S()))
			{
				row = null;
			}
			else if (rowPosition > (this.arc - 1))
			{
				row = null;
			}
			else
			{
				row = d(this.are.a().a(rowPosition));
			}
			// A column position outside 0 to Columns.Count - 1 leaves no current column, but the
			// row is still selected.
			if ((row != null) && ((columnPosition >= 0) && (columnPosition < row.Table.Columns.Count)))
			{
				GridEXColumn lastColumn = row.Table.Columns.c();
				if (lastColumn != null)
				{
					// Positions before the last column, as returned by Columns.c(), scan forward.
					// Positions at or after it snap to that last column.
					if (columnPosition < lastColumn.Position)
					{
						GridEXColumn candidate = row.Table.Columns.GetColumnInPosition(columnPosition);
						bool visible = candidate.Visible;
						// A column inside a hidden ColumnSet counts as hidden, even when its own
						// Visible flag is true.
						if ((candidate.ColumnSet != null) && (!candidate.ColumnSet.Visible))
						{
							visible = false;
						}
						if (candidate.Selectable && (visible != false))
						{
							column = candidate;
						}
						else
						{
							// Skips a column that is not selectable or hidden by recursing one
							// position to the right. For example, a request for position 2 with 2
							// hidden and 3 usable ends on 3. The scan stops once it reaches
							// lastColumn.
							return this.SetCurrentCellByIndex(rowPosition, columnPosition + 1);
						}
					}
					else
					{
						column = lastColumn;
					}
				}
			}
			else
			{
				column = null;
			}
			return SetCurrentCell(rowPosition, column);
		}

	    /// <summary>
	    /// Maps a clicked layout item to a cell. A null item, or an item without a GridEXRow,
	    /// returns true and leaves the current cell unchanged.
	    /// </summary>
	    private bool SetCurrentCell(JNSBR layoutItem, bool activateEditor)
        {
            if ((layoutItem != null) && (layoutItem.ahh.GridEXRow != null))
            {
                // Filter-row items always go to position -2, which GetRow resolves to the filter
                // row.
                if (layoutItem.ahh.GridEXRow.a().a() == InternalRowType.FilterRow)
                {
                    return this.SetCurrentCell(-2, layoutItem.ahi, activateEditor);
                }
                if (layoutItem.ahp != LayoutItemType.GroupHeaderRow)
                {
                    return this.SetCurrentCell(layoutItem.ahh.GridEXRow.Position, layoutItem.ahi, activateEditor);
                }
                // Group header rows get no current column and never open an editor.
                return this.SetCurrentCell(layoutItem.ahh.GridEXRow.Position, (GridEXColumn) null);
            }
            return true;
        }

        /// <summary>
        /// aua gates whether SetCurrentCell pushes the current row's data position to the currency
        /// manager in aqz.
        /// </summary>
        internal bool GetSynchronizeWithCurrencyManager()
        {
            return this.aua;
        }

        internal void SetSynchronizeWithCurrencyManager(bool value)
        {
            this.aua = value;
        }

		/// <summary>
		/// Resolves a position to a row. -2 is the filter row when auv is not FilterMode.None. -1
		/// is the row from are.a().a(-1) when S() passes. 0 to arc - 1 are ordinary rows.
		/// Everything else is null.
		/// </summary>
		private GridEXRow GetRow(int position)
		{
			if (position < 0)
			{
				if ((position == -2) && (auv != FilterMode.None))
				{
					return Q();
				}
				else if ((position == -1) && S())
				{
					return d(are.a().a(-1));
				}
				else
				{
					return null;
				}
			}
			else if (position <= arc - 1)
			{
				return d(are.a().a(position));
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Shortcut that never asks for the editor to be activated.
		/// </summary>
		private bool SetCurrentCell(int position, GridEXColumn column)
		{
			return SetCurrentCell(position, column, false);
		}

		/// <summary>
		/// Returns false when the pending cell edit or the row update is refused, leaving the
		/// current cell where it was. Returns true otherwise, including when nothing changes.
		/// </summary>
		private bool SetCurrentCell(int position, GridEXColumn column, bool activateEditor)
		{
			GridEXRow newRow = GetRow(position);
			GridEXColumn newColumn;
			if ((column != null) && (newRow != null))
			{
				// A column from the same table is kept unless it is unselectable or hidden. In
				// that case the search restarts by index, from bbf in VariableColumnCount layouts
				// or from bbg otherwise.
				if ((newRow != null) && (column.Table == newRow.Table))
				{
					newColumn = column;
					if ((!newColumn.Selectable) || (!newColumn.Visible))
					{
						if (column.Table.CellLayoutMode == CellLayoutMode.VariableColumnCount)
						{
							return SetCurrentCellByIndex(position, newColumn.bbf);
						}
						else
						{
							return SetCurrentCellByIndex(position, newColumn.bbg);
						}
					}
				}
				else
				{
					// A column from a different table is replaced by that row's Columns.bup().
					newColumn = newRow.Table.Columns.bup();
				}

				// Outside card view, rows failing a().d() get no current column.
				if ((newColumn != null) && (aro != View.Card) && (!newRow.a().d()))
				{
					newColumn = null;
				}
			}
			else
			{
				newColumn = null;
			}

			// Selecting the current cell again is a no-op. No edit is committed and
			// CurrentCellChanged is not raised.
			if ((newRow == atq) && (newColumn == atr))
			{
				return true;
			}

			// The open editor must commit before the cell can move. A refused value keeps both the
			// editor and the current cell.
			if (!CommitCellEdit())
			{
				return false;
			}
			// While aso is not -1, the move keeps no column.
			if (aso != -1)
			{
				newColumn = null;
			}

			if (newRow != atq)
			{
				// Leaving a row requires UpdateData to succeed. A refusal keeps the old row
				// current.
				if (!UpdateData())
				{
					return false;
				}
				// If q() rejects the position, it is clamped to the last row, arc - 1, unless it
				// is the emptyCurrentRow marker.
				if (!q(position) && position != GridEX.emptyCurrentRow)
				{
					position = arc - 1;
				}
				n();

				if (position != GridEX.emptyCurrentRow)
				{
					// The row is looked up again from position after n(), instead of reusing the
					// earlier newRow.
					newRow = GetRow(position);
                    e(atq);
                    d(newRow);
                    e(atq);
				}
				else
				{
                    // The emptyCurrentRow marker leaves no current row, via d(null).
                    e(atq);
                    d(null);
				}
			}
			else
			{
				// On the same row, e(atq) runs only when the column actually changes.
				if (atr != newColumn)
				{
                    e(atq);
				}
			}

			// A second commit after the row switch. Its result is not checked, so it does not stop
			// the move.
			CommitCellEdit();

			// atr is stored only when the column belongs to the current row's table. Otherwise the
			// grid ends with a row but no current column.
			if (atq != null && newColumn != null && atq.Table == newColumn.Table)
			{
				atr = newColumn;
			}
			else
			{
				atr = null;
			}

			if (newRow != null)
			{
				// For position -1, the row stored in atq is used for the currency sync below.
				if (newRow.Position == -1)
				{
					newRow = atq;
				}
                // The currency manager is moved only when one is attached, aua is set, the row has
                // a data position other than -1, and that position differs from the current one.
                if (this.aqz != null && this.aua)
				{
					int dataPosition = newRow.a().c();
					if (dataPosition != -1)
					{
						if (this.aqz.Position != newRow.a().c())
						{
							// aub is raised while the position is assigned and cleared in both the
							// success and failure paths.
							aub = true;
							if (newRow.a().a() != null)
							{
								try
								{
									this.aqz.Position = newRow.a().c();
								}
								catch (Exception ex)
								{
									// If the currency manager rejects the position, the error is
									// reported, aub is cleared, and a(aqz, EventArgs.Empty) runs
									// before continuing.
									this.HandleException(ex, true);
									aub = false;
									this.a(this.aqz, EventArgs.Empty);
								}
							}
							aub = false;
						}
					}
				}
				go.b(newRow.a().b());
			    go.b(atq.Table.a() && atq.RowType == RowType.NewRecord);
			}
			else
			{
				go.b( -1);
			}
			EnsureVisible();
			// With AutoEdit on, the editor opens on the new cell. It is activated only if the
			// requested column was kept, not when it was redirected to another column or cleared.
			if (auc)
			{
				if (atr != column)
				{
					activateEditor = false;
				}
				a(activateEditor, '\0');
			}
			// Every move that gets this far raises CurrentCellChanged, whether or not the editor
			// opened.
			OnCurrentCellChanged(System.EventArgs.Empty);
			return true;
		}

		/// <summary>
		/// Commits rather than discards the editor value. Callers treat false as "stay on this
		/// cell".
		/// </summary>
		private bool CommitCellEdit()
		{
			return EndCellEdit(true);
		}

        private bool EndCellEdit(bool update)
        {
            // With no editor open, there is nothing to end and the result is true.
            if (this.atw != null)
            {
                JNSAD editControl = this.atw;
                // atw is cleared before any event is raised, so a nested EndCellEdit from a
                // handler sees no open editor. Every path that refuses the value puts the editor
                // back in atw.
                this.atw = null;
                if ((this.atq != null) && (this.atr != null))
                {
                    GridEXColumn column = this.atr;
                    object value = null;
                    bool valueChanged = false;
                    bool discardChanges = false;
                    Exception conversionError = null;
                    // Custom editors supply their own value through EndCustomEdit. CancelUpdate
                    // keeps the editor open, calls q() on it, and returns false.
                    if (editControl.k() == EditType.Custom)
                    {
                        EndCustomEditEventArgs customArgs = new EndCustomEditEventArgs(this.atq, editControl.rl, editControl.t(), editControl.j());
                        this.OnEndCustomEdit(customArgs);
                        if (customArgs.DataChanged)
                        {
                            this.i(editControl, EventArgs.Empty);
                        }
                        if (customArgs.CancelUpdate)
                        {
                            this.atw = editControl;
                            this.atw.q();
                            return false;
                        }
                        valueChanged = customArgs.DataChanged;
                        value = customArgs.Value;
                    }
                    else if ((!editControl.n()) && editControl.f())
                    {
                        bool useMaskText = false;
                        // The input-mask check runs only when committing. A cancel through
                        // EndCellEdit(false) closes the editor even with invalid mask text.
                        if (update)
                        {
                            MaskEdit maskEdit = editControl.m();
                            if ((maskEdit != null) && !maskEdit.IsTextValid())
                            {
                                InputMaskErrorEventArgs maskArgs = new InputMaskErrorEventArgs(editControl.rl, maskEdit.Text, InputMaskErrorAction.CancelUpdate);
                                this.OnInputMaskError(maskArgs);
                                switch (maskArgs.Action)
                                {
                                    // CancelUpdate keeps the editor. DiscardChanges turns the
                                    // commit into a discard, so nothing is written but the editor
                                    // still closes. ContinueUpdate takes the mask text as the
                                    // value and skips e().
                                    case InputMaskErrorAction.CancelUpdate:
                                        this.atw = editControl;
                                        this.atw.q();
                                        return false;

                                    case InputMaskErrorAction.DiscardChanges:
                                        update = false;
                                        break;

                                    case InputMaskErrorAction.ContinueUpdate:
                                        value = maskArgs.Text;
                                        useMaskText = true;
                                        break;
                                }
                            }
                        }
                        // The LimitToList check is skipped in the filter row. NotInList handlers
                        // receive the editor text, or an empty string when the editor value is
                        // null, and can keep the editor open.
                        if ((update && (this.Row != filterRowPosition)) && (editControl.v() && editControl.rl.LimitToList))
                        {
                            string text = "";
                            if (editControl.e() != null)
                            {
                                text = JNSBB.a(editControl.e());
                            }
                            NotInListEventArgs notInListArgs = new NotInListEventArgs(editControl.rl, text, true);
                            this.OnNotInList(notInListArgs);
                            if (notInListArgs.Cancel)
                            {
                                this.atw = editControl;
                                this.atw.q();
                                return false;
                            }
                            editControl.d();
                        }
                        if (!useMaskText)
                        {
                            value = editControl.e();
                        }
                        try
                        {
                            // Converts only values that are non-null, not DBNull, and of a type
                            // other than the column's. Empty strings become EmptyStringValue,
                            // other strings are parsed by JNSBB.a, and other types go through
                            // Convert.ChangeType. For example, a long 42 for an Int32 column goes
                            // through ChangeType.
                            if (((value != null) && (value != DBNull.Value)) && (value.GetType() != editControl.rl.Type))
                            {
                                object convertedValue = null;
                                if (value is string)
                                {
                                    if (((string) value) == "")
                                    {
                                        convertedValue = editControl.rl.EmptyStringValue;
                                    }
                                    else
                                    {
                                        convertedValue = JNSBB.a((string) value, editControl.rl.Type, JNSBB.a());
                                    }
                                }
                                else
                                {
                                    convertedValue = Convert.ChangeType(value, editControl.rl.Type);
                                }
                                value = convertedValue;
                            }
                            else if (value == null)
                            {
                                value = editControl.rl.EmptyStringValue;
                            }
                        }
                        catch (System.Exception e)
                        {
                            // A failed conversion is recorded, not thrown. The unconverted value
                            // continues on, and the column's InvalidValueAction decides later what
                            // happens.
                            conversionError = e;
                        }
                        // Every built-in editor that reaches here counts as changed, so
                        // UpdatingCell fires even if the user typed the same text.
                        valueChanged = true;
                    }
                    if (valueChanged)
                    {
                        // With update false, from a cancel or a DiscardChanges mask action, no
                        // value is written and the editor simply closes below.
                        if (update)
                        {
                            UpdatingCellEventArgs updatingArgs = new UpdatingCellEventArgs(editControl.rl, editControl.j(), value);
                            // UpdatingCell is not raised for the filter row, so filter values
                            // cannot be vetoed or replaced there.
                            if (this.atq.RowType != RowType.FilterRow)
                            {
                                this.OnUpdatingCell(updatingArgs);
                                // If a handler substitutes a different non-null value, the earlier
                                // conversion error no longer applies and is dropped.
                                if ((updatingArgs.Value != null) && !updatingArgs.Value.Equals(value))
                                {
                                    conversionError = null;
                                }
                            }
                            // A cancelled update puts the handler's value back into the editor,
                            // ignoring any error doing so. The editor is kept and focused, and the
                            // method returns false.
                            if (!updatingArgs.Cancel)
                            {
                                // In CellUpdate mode, outside the filter row, the value goes
                                // straight to the cell. Record and NewRecord rows call BeginEdit
                                // first unless blt is already set.
                                if ((this.azt == UpdateMode.CellUpdate) && (this.atq.RowType != RowType.FilterRow))
                                {
                                    try
                                    {
                                        if (!this.atq.blt)
                                        {
                                            if ((this.atq.RowType == RowType.Record) || (this.atq.RowType == RowType.NewRecord))
                                            {
                                                this.atq.BeginEdit();
                                            }
                                        }
                                        if (column.Bound)
                                        {
                                            // An empty string on a bound column stores the
                                            // column's EmptyStringValue. The cell at column.baw
                                            // then receives the value read back from the bound
                                            // cell.
                                            if ((updatingArgs.Value is string) && (((string) updatingArgs.Value) == ""))
                                            {
                                                this.atq.Cells[column].Value = column.EmptyStringValue;
                                            }
                                            else
                                            {
                                                this.atq.Cells[column].Value = updatingArgs.Value;
                                            }
                                            this.atq.Cells[column.baw].a(this.atq.Cells[column].Value);
                                            this.atq.i();
                                            this.atq.Cells[column.baw].c();
                                        }
                                        else
                                        {
                                            // Unbound columns write only to the cell at
                                            // column.baw.
                                            this.atq.Cells[column.baw].a(updatingArgs.Value);
                                        }
                                    }
                                    catch (System.Exception e2)
                                    {
                                        if (column != null)
                                        {
                                            // The column's InvalidValueAction decides the outcome
                                            // of a failed write. Both CancelUpdate actions keep
                                            // the editor and return false. The DiscardChanges
                                            // actions report the error and continue to close the
                                            // editor without the value.
                                            switch (column.a())
                                            {
                                                case InvalidValueAction.CancelUpdate:
                                                {
                                                    this.HandleException(e2, false);
                                                    this.atw = editControl;
                                                    return false;
                                                }
                                                case InvalidValueAction.CancelUpdateAndShowErrorMessage:
                                                {
                                                    this.HandleException(e2, true);
                                                    this.atw = editControl;
                                                    return false;
                                                }
                                                case InvalidValueAction.DiscardChangesAndShowErrorMessage:
                                                {
                                                    this.HandleException(e2, true);
                                                    break;
                                                }
                                                case InvalidValueAction.DiscardChanges:
                                                {
                                                    this.HandleException(e2, false);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // In CellEdit mode, or in the filter row, a recorded
                                    // conversion error is handled here by the editor column's
                                    // InvalidValueAction before anything is stored.
                                    if ((conversionError != null) && (this.azt == UpdateMode.CellEdit))
                                    {
                                        bool cancelUpdate = false;
                                        switch (column.a())
                                        {
                                            case InvalidValueAction.CancelUpdate:
                                            {
                                                this.HandleException(conversionError, false);
                                                cancelUpdate = true;
                                                break;
                                            }
                                            case InvalidValueAction.CancelUpdateAndShowErrorMessage:
                                            {
                                                this.HandleException(conversionError, true);
                                                cancelUpdate = true;
                                                break;
                                            }
                                            case InvalidValueAction.DiscardChangesAndShowErrorMessage:
                                            case InvalidValueAction.ContinueAndShowErrorMessage:
                                            {
                                                this.HandleException(conversionError, true);
                                                break;
                                            }
                                            case InvalidValueAction.DiscardChanges:
                                            case InvalidValueAction.Continue:
                                            {
                                                this.HandleException(conversionError, false);
                                                break;
                                            }
                                        }
                                        // A cancelling action puts the value back in the editor,
                                        // ignoring any error doing so, keeps the editor focused,
                                        // and returns false.
                                        if (cancelUpdate && (editControl != null))
                                        {
                                            try
                                            {
                                                editControl.a(updatingArgs.Value);
                                            }
                                            catch
                                            {
                                            }
                                            this.atw = editControl;
                                            this.atw.q();
                                            return false;
                                        }
                                        // DiscardChanges actions skip the write. Continue actions
                                        // still write the value, even though it failed to convert.
                                        discardChanges = (editControl.rl.a() == InvalidValueAction.DiscardChanges) || (editControl.rl.a() == InvalidValueAction.DiscardChangesAndShowErrorMessage);
                                    }
                                    // In the filter row with FilterMode.Manual, the value is
                                    // stored even when the column's action says to discard it.
                                    if (!discardChanges || ((this.atq.RowType == RowType.FilterRow) && (this.auv == FilterMode.Manual)))
                                    {
                                        this.atq.Cells[column.baw].a(updatingArgs.Value);
                                    }
                                }
                                // CellUpdated is raised only outside the filter row, after the
                                // value has been handled.
                                if (this.atq.RowType != RowType.FilterRow)
                                {
                                    this.OnCellUpdated(new ColumnActionEventArgs(editControl.rl));
                                }
                                this.aI();
                            }
                            else if (editControl != null)
                            {
                                try
                                {
                                    editControl.a(updatingArgs.Value);
                                }
                                catch
                                {
                                }
                                this.atw = editControl;
                                this.atw.q();
                                return false;
                            }
                        }
                    }
                }
                if (editControl == null)
                {
                    return true;
                }
                // Teardown runs for both commit and discard. It calls B() if the grid holds focus,
                // calls l() on custom editors, and raises CellEdited outside the filter row. It
                // then unsubscribes and hides the editor.
                this.atw = null;
                if (base.ContainsFocus)
                {
                    this.B();
                }
                if ((editControl.rl != null) && (editControl.rl.EditType == EditType.Custom))
                {
                    editControl.l();
                }
                if ((this.atq != null) && (this.atq.RowType != RowType.FilterRow))
                {
                    this.OnCellEdited(new ColumnActionEventArgs(editControl.rl));
                }
                this.DetachEditControl(editControl);
                this.HideControl(editControl);
            }
            return true;
        }

        /// <summary>
        /// Removes each handler that AttachEditControl adds. Removal with a new delegate works
        /// because .NET delegates compare by target and method. Custom events are removed through
        /// b, d, h, j and f, paired with a, c, g, i and e in AttachEditControl.
        /// </summary>
        private void DetachEditControl(JNSAD editControl)
        {
            if (editControl != null)
            {
                editControl.Validating -= new System.ComponentModel.CancelEventHandler(this.EditControl_Validating);
                editControl.GotFocus -= new System.EventHandler(this.EditControl_GotFocus);
                editControl.LostFocus -= new System.EventHandler(this.EditControl_LostFocus);
                editControl.MouseWheel -= new System.Windows.Forms.MouseEventHandler(this.d);
                editControl.b(new System.EventHandler(this.g));
                editControl.d(new System.EventHandler(this.m));
                editControl.b(new JNSAL(this.a));
                editControl.h(new System.EventHandler(this.h));
                editControl.j(new System.EventHandler(this.j));
                editControl.f(new System.EventHandler(this.i));
                editControl.KeyPress -= new KeyPressEventHandler(this.a);
                editControl.KeyDown -= new KeyEventHandler(this.a);
                editControl.KeyUp -= new KeyEventHandler(this.b);
                editControl.MouseDown -= new MouseEventHandler(this.a);
                editControl.MouseUp -= new MouseEventHandler(this.b);
                editControl.MouseMove -= new MouseEventHandler(this.c);
                editControl.Click -= new EventHandler(this.e);
                editControl.DoubleClick -= new EventHandler(this.f);
            }
        }

        /// <summary>
        /// Subscribes the grid to the editor stored in atw. Attaching the same editor twice without
        /// DetachEditControl would subscribe every handler twice.
        /// </summary>
        private void AttachEditControl()
        {
            if (this.atw != null)
            {
                this.atw.Validating += new CancelEventHandler(this.EditControl_Validating);
                this.atw.GotFocus += new EventHandler(this.EditControl_GotFocus);
                this.atw.LostFocus += new EventHandler(this.EditControl_LostFocus);
                this.atw.MouseWheel += new MouseEventHandler(this.d);
                this.atw.a(new EventHandler(this.g));
                this.atw.c(new EventHandler(this.m));
                this.atw.a(new JNSAL(this.a));
                this.atw.g(new EventHandler(this.h));
                this.atw.i(new EventHandler(this.j));
                this.atw.e(new EventHandler(this.i));
                this.atw.KeyPress += new KeyPressEventHandler(this.a);
                this.atw.KeyDown += new KeyEventHandler(this.a);
                this.atw.KeyUp += new KeyEventHandler(this.b);
                this.atw.MouseDown += new MouseEventHandler(this.a);
                this.atw.MouseUp += new MouseEventHandler(this.b);
                this.atw.MouseMove += new MouseEventHandler(this.c);
                this.atw.Click += new EventHandler(this.e);
                this.atw.DoubleClick += new EventHandler(this.f);
            }
        }

        /// <summary>
        /// Backed by auc, which SetCurrentCell reads after each move to decide whether to open an
        /// editor.
        /// </summary>
        [Browsable(true), DefaultValue(false), Category("Behavior"), Description("Indicates whether the control should enter into edit mode when a cell is selected.")]
        public bool AutoEdit
        {
            get
            {
                return this.auc;
            }
            set
            {
                if (value != this.auc)
                {
                    this.auc = value;
                    // Turning AutoEdit on while no editor is open calls a(false, '\0') at once,
                    // instead of waiting for the next cell change.
                    if (this.auc && (this.atw == null))
                    {
                        this.a(false, '\0');
                    }
                }
            }
        }

        /// <summary>
        /// Enter does nothing on a null current row, group footers or total rows. Each other row
        /// type has its own commit path.
        /// </summary>
        private void ProcessEnterKey()
        {
            if (this.atq != null)
            {
                switch (this.atq.RowType)
                {
                    case RowType.GroupFooter:
                    case RowType.TotalRow:
                    {
                        return;
                    }
                    case RowType.Record:
                    {
                        // On a record row, d(true) and a repaint follow only when UpdateData
                        // succeeds.
                        if (this.UpdateData())
                        {
                            this.d(true);
                            this.Update();
                        }
                        return;
                    }
                    case RowType.NewRecord:
                    {
                        // On the new-record row, Enter does nothing unless the open edit commits
                        // and DataChanged is set.
                        if (!this.CommitCellEdit())
                        {
                            return;
                        }
                        if (!this.DataChanged)
                        {
                            return;
                        }
                        // When the new row is at the bottom, a successful update moves one row
                        // down if a row exists there. EditMode is saved and restored around the
                        // move.
                        if (atq.Table.a() == NewRowPosition.BottomRow)
                        {
                            int currentRow = this.Row;
                            if (this.UpdateData())
                            {
                                EditMode editMode = this.EditMode;
                                if ((currentRow + 1) < this.arc)
                                {
                                    this.k(this.Row + 1);
                                }
                                this.EditMode = editMode;
                                this.Update();
                            }
                        }
                        else
                        {
                            this.UpdateData();
                            // When the new row is at the top, the added row is found through the
                            // owner of arg. It is painted once after e(true) and once after
                            // e(false), with Invalidate and Update each time. Any exception in
                            // this is ignored.
                            try
                            {
                                if (!this.DataChanged && (this.Row == GridEX.newTopRowPosition))
                                {
                                    JNSBY owner = this.au().aje.a(this.arg);
                                    if ((owner != null) && (owner.air != null))
                                    {
                                        JNSBG addedRow = this.au().a(owner.air);
                                        if (addedRow != null)
                                        {
                                            addedRow.bqu();
                                            addedRow.e(true);
                                            this.EnsureVisible(addedRow.aet);
                                            this.Invalidate();
                                            this.Update();
                                            addedRow.e(false);
                                            this.Invalidate();
                                            this.Update();
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        return;
                    }
                    case RowType.GroupHeader:
                    {
                        // Enter on a group header calls a(atq.a(), false) on that header's row.
                        this.a(this.atq.a(), false);
                        return;
                    }
                    case RowType.FilterRow:
                    {
                        // In the filter row, the typed value is committed and aq() runs, whether
                        // or not the commit succeeded.
                        this.CommitCellEdit();
                        aq();
                        break;
                    }
                }
            }
        }

		/// <summary>
		/// Escape-style cancel. It works only on Record and NewRecord rows, and each step can be
		/// vetoed by event handlers.
		/// </summary>
		private void CancelCurrentEdit()
		{
			if (atq != null)
			{
				if (atq.RowType == RowType.Record || atq.RowType == RowType.NewRecord)
				{
					if (EditMode == EditMode.Cell)
					{
						// onlyColumn stays true when no cell other than the current column has
						// changes. In that case cancelling the cell also cancels the row, and
						// CancelingRowEdit is raised as well.
						bool onlyColumn = true;
						foreach (GridEXCell cell in atq.Cells)
						{
							if (cell.DataChanged && cell.Column != atr)
							{
								onlyColumn = false;
								break;
							}
						}

						ColumnActionCancelEventArgs e1 = new ColumnActionCancelEventArgs(atr, false);
						OnCancelingCellEdit(e1);
						if (e1.Cancel)
						{
							return;
						}

						if (onlyColumn)
						{
							RowActionCancelEventArgs e2 = new RowActionCancelEventArgs(atq);
							OnCancelingRowEdit(e2);
							if (e2.Cancel)
							{
								return;
							}
						}

						// EndCellEdit(false) closes the editor without writing. On success the
						// cell's DataChanged flag is reset to aud.
						if (EndCellEdit(false))
						{
							if (atq != null && atr != null)
							{
								atq.Cells[atr].DataChanged = aud;
							}
							atq.d();

							// When atq.a() is false, the row's edit is cancelled and the row is
							// rebuilt. Row is saved before bst() and restored with k(save), so the
							// current position survives. aub stays set throughout.
							if (!atq.a())
							{
								aub = true;
								atq.b(false);
								atq.CancelEdit();
								int save = Row;
								atq.a().a().bst();
								k(save);
								n();
								aub = false;
							}
                            else
                            {
								e(atq);
							}
                            e(atq);
						}

						// CellEditCanceled is raised once the handlers have not vetoed, after the
						// EndCellEdit attempt. RowEditCanceled follows only when onlyColumn is
						// true.
						OnCellEditCanceled(new ColumnActionEventArgs(atr));
						if (onlyColumn)
							OnRowEditCanceled(new RowActionEventArgs(atq));
					}
					else if (DataChanged)
					{
						RowActionCancelEventArgs e2 = new RowActionCancelEventArgs(atq);
						OnCancelingRowEdit(e2);
						if (e2.Cancel)
						{
							return;
						}
						if (atq.blt)
						{
							aub = true;
							atq.b(false);
							atq.CancelEdit();
							int save = Row;
							atq.a().a().bst();
							k(save);
							n();
							aub = false;
						}
						else if (atq.DataRow != null)
						{
							// Rows without blt but with a DataRow are rolled back through
							// IEditableObject when supported. A NewRecord row also gets brb(null)
							// before the same save, rebuild and restore of Row.
							aub = true;
							atq.b(false);
							if (atq.DataRow is IEditableObject)
								((IEditableObject) atq.DataRow).CancelEdit();
							if (atq.RowType == RowType.NewRecord)
							{
								atq.a().brb(null);
							}
							int save = Row;
							atq.a().a().bst();
							k(save);
							n();
							aub = false;
						}
						// DataChanged is cleared and RowEditCanceled is raised for both rollback
						// branches, and also when neither branch applied.
						DataChanged = false;
						OnRowEditCanceled(new RowActionEventArgs(atq));
					}
					aI();
				}
			}
		}

        private void HideEditControl()
        {
            this.HideControl(this.atw);
        }

        /// <summary>
        /// Accepts null, so it is safe to call when no editor is open.
        /// </summary>
        private void HideControl(Control control)
        {
            if (control != null)
            {
                control.Hide();
            }
        }

        /// <summary>
        /// Positions, shows and focuses the editor over the current cell. This needs an editor, a
        /// current row and a current column. Whatever happens, any pending atx timer is stopped and
        /// disposed at the end.
        /// </summary>
        private void ShowEditControl()
        {
            if (((this.atw != null) && (this.atq != null)) && (this.atr != null))
            {
                JNSBR layoutItem;
                // The filter row's layout item is found through b, and other rows' through a.
                if (this.atq.RowType == RowType.FilterRow)
                {
                    layoutItem = this.b(this.atq, this.atr);
                }
                else
                {
                    layoutItem = this.a(this.atq, this.atr);
                }
                if (layoutItem != null)
                {
                    Rectangle cellBounds = this.a(layoutItem.bsi(), layoutItem.ahf);
                    if (this.aro == View.Card)
                    {
                        // The editor is inset one pixel on every side. In card view it loses one
                        // more pixel of height or width where horizontal or vertical grid lines
                        // are drawn. For example, a 100x20 cell gives 98x18, or 97x17 with
                        // GridLines.Both.
                        cellBounds.Inflate(-1, -1);
                        if ((layoutItem.a().a() == GridLines.Both) || (layoutItem.a().a() == GridLines.Horizontal))
                        {
                            cellBounds.Height--;
                        }
                        if ((layoutItem.a().a() == GridLines.Both) || (layoutItem.a().a() == GridLines.Vertical))
                        {
                            cellBounds.Width--;
                        }
                    }
                    else
                    {
                        cellBounds.Inflate(-1, -1);
                    }
                    Rectangle clipBounds = base.ClientRectangle;
                    // When aW() is non-zero and the item's ahf flag is set, the clip area starts
                    // offset - 1 pixels in and is offset pixels narrower. For example, offset 50
                    // on a 400-pixel-wide client gives X 49 and width 350. Right-to-left layouts
                    // move X back to the client's left edge.
                    if ((this.aW() != 0) && layoutItem.ahf)
                    {
                        int offset = 0;
                        offset = this.a(layoutItem.ahh);
                        if (offset != 0)
                        {
                            clipBounds = new Rectangle(clipBounds.Left + (offset - 1), clipBounds.Top, clipBounds.Width - offset, clipBounds.Height);
                            if (this.RightToLeft == RightToLeft.Yes)
                            {
                                clipBounds.X = base.ClientRectangle.Left;
                                clipBounds.Width += base.ClientRectangle.Left;
                            }
                        }
                    }
                    // Editors passing n() keep their own width, capped at the cell width, and are
                    // aligned to the cell's right edge. For example, width 120 in an 80-pixel cell
                    // becomes 80 wide at cell.Right - 80.
                    if (this.atw.n())
                    {
                        int editWidth = this.atw.Width;
                        if (editWidth > cellBounds.Width)
                        {
                            editWidth = cellBounds.Width;
                        }
                        this.atw.a(new Rectangle(cellBounds.Right - editWidth, cellBounds.Top, editWidth, cellBounds.Height), clipBounds);
                    }
                    else
                    {
                        this.atw.a(cellBounds, clipBounds);
                    }
                    this.atw.Show();
                    this.atw.CausesValidation = false;
                    if (base.ContainsFocus)
                    {
                        // asd is set while focusing the editor, so EditControl_GotFocus does not
                        // raise the grid's GotFocus. A failure in q() is ignored, and asd is
                        // always cleared afterwards.
                        this.asd = true;
                        try
                        {
                            this.atw.q();
                        }
                        catch
                        {
                        }
                        this.asd = false;
                    }
                    this.atw.Update();
                }
            }
            if (this.atx != null)
            {
                this.atx.Tick -= new System.EventHandler(this.d);
                this.atx.Dispose();
                this.atx = null;
            }
        }

        /// <summary>
        /// Returns an(). A false result makes SetCurrentCell, OnValidating and ProcessEnterKey
        /// abort.
        /// </summary>
        public bool UpdateData()
        {
            return this.an();
        }

        /// <summary>
        /// Commits a row that passes a() through h(), and cancels the edit on rows that do not.
        /// Returns false only when AddingRecord or UpdatingRecord is vetoed. A null row returns
        /// true.
        /// </summary>
        private bool CommitRow(GridEXRow row)
        {
            if (row != null)
            {
                if (row.a())
                {
                    CancelEventArgs cancelArgs = new CancelEventArgs(false);
                    // New rows raise AddingRecord and all other rows raise UpdatingRecord. Both
                    // share one CancelEventArgs.
                    if (row.RowType == RowType.NewRecord)
                    {
                        this.OnAddingRecord(cancelArgs);
                    }
                    else
                    {
                        this.OnUpdatingRecord(cancelArgs);
                    }
                    if (cancelArgs.Cancel)
                    {
                        return false;
                    }
                    // aub is raised only for the duration of h(). An exception from h() would
                    // leave it set.
                    this.aub = true;
                    row.h();
                    this.aub = false;
                }
                else
                {
                    row.CancelEdit();
                }
            }
            return true;
        }
	}
}
