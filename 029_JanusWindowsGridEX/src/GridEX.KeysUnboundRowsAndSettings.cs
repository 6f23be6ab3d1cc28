/*
 * Part of the grid control: it turns special keys into navigation, selection and edit actions,
 * adds or clears rows when the grid is not bound, stores its layout as application settings,
 * tracks the area to repaint, and holds several behaviour properties. Each key branch raises the
 * KeyDown event first and does its built-in work only when no handler set Handled, so user
 * handlers can cancel it. The row-adding methods refuse Bound mode and wrap each new data row with
 * g before returning it. Layout settings go through an in-memory layout file to a settings object
 * that bE creates on first use and keeps per SettingsKey. Repaint areas build up in invalidatedArea, which bF,
 * bH and OnInvalidated share.
 */
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Represents a control that displays data in a flexible grid.
	/// </summary>
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, ISupportFilterEditor, IPersistComponentSettings, IDropListOwner
	{
		/// <summary>
		/// Returns true when the key is used up here and false to let default processing go on.
		/// Shift and Control combinations are tested before plain keys, so Shift+Tab never reaches
		/// the plain Tab branch. Most consumed keys return true even when a KeyDown handler set
		/// Handled, so the key goes no further either way.
		/// </summary>
		private bool HandleSpecialKey(Keys keyData)
		{
			KeyEventArgs args = new KeyEventArgs(keyData);
			if ((keyData & Keys.Shift) != 0)
			{
				// Shift+Left acts only while the current row is expanded and Shift+Right only
				// while it is not, and both need JanusRowHelper.cny to accept currentGridEXRow.GetJanusRow(). Both keys are
				// consumed even when nothing is done.
				if (keyData == (Keys.Left | Keys.Shift))
				{
					base.OnKeyDown(args);
					if (!args.Handled && currentGridEXRow != null && JanusRowHelper.cny(currentGridEXRow.GetJanusRow()) && currentGridEXRow.Expanded)
						this.ToggleRowExpand(currentGridEXRow.GetJanusRow());
					return true;
				}
				if (keyData == (Keys.Right | Keys.Shift))
				{
					base.OnKeyDown(args);
					if (!args.Handled && currentGridEXRow != null && JanusRowHelper.cny(currentGridEXRow.GetJanusRow()) && !currentGridEXRow.Expanded)
						this.ToggleRowExpand(currentGridEXRow.GetJanusRow());
					return true;
				}
				if (keyData == (Keys.Tab | Keys.Shift) && tabKeyBehavior == TabKeyBehavior.ColumnNavigation)
				{
					base.OnKeyDown(args);
					if (!args.Handled)
						gotoPreviousCell();
					return true;
				}
				// In MultipleSelection mode Shift+Up/Down moves with CheckNextRow or CheckPreviousRow and then calls a with
				// Row and selectionAnchorRow, which together give the rows to select. Any other Shift key returns
				// false.
				if (selectionMode == SelectionMode.MultipleSelection)
				{
					if (keyData == (Keys.Down | Keys.Shift))
					{
						base.OnKeyDown(args);
						if (!args.Handled)
						{
							CheckNextRow(false);
							a(Row, selectionAnchorRow, false);
							Update();
						}
						return true;
					}
					if (keyData == (Keys.Up | Keys.Shift))
					{
						base.OnKeyDown(args);
						if (!args.Handled)
						{
							CheckPreviousRow(false);
							a(Row, selectionAnchorRow, false);
							Update();
						}
						return true;
					}
					return false;
				}
				// In MultipleSelectionSameTable mode the row above or below is looked up within
				// CurrentTable. The selection changes only when such a row exists and SetCurrentRow accepts
				// its position. When there is no such row, for example at the end of the table,
				// the key is still consumed but nothing changes.
				if (selectionMode == SelectionMode.MultipleSelectionSameTable)
				{
					if (keyData == (Keys.Down | Keys.Shift))
					{
						base.OnKeyDown(args);
						if (!args.Handled)
						{
							JanusRow nextRow = a(Row, CurrentTable);
							if (nextRow != null && SetCurrentRow(nextRow.RowManagerPosition))
							{
								a(Row, selectionAnchorRow, true);
								Update();
							}
						}
						return true;
					}
					if (keyData == (Keys.Up | Keys.Shift))
					{
						base.OnKeyDown(args);
						if (!args.Handled)
						{
							JanusRow previousRow = b(Row, CurrentTable);
							if (previousRow != null && SetCurrentRow(previousRow.RowManagerPosition))
							{
								a(Row, selectionAnchorRow, true);
								Update();
							}
						}
						return true;
					}
					return false;
				}
				// In other selection modes Shift+Up/Down only raises KeyDown, so the row cannot be
				// moved while extending a selection.
				if (keyData == (Keys.Down | Keys.Shift) || keyData == (Keys.Up | Keys.Shift))
				{
					base.OnKeyDown(args);
					return true;
				}
				return false;
			}
			if ((keyData & Keys.Control) != 0)
			{
				if (keyData == (Keys.Home | Keys.Control))
				{
					base.OnKeyDown(args);
					if (!args.Handled)
						MoveFirst();
					return true;
				}
				if (keyData == (Keys.End | Keys.Control))
				{
					base.OnKeyDown(args);
					if (!args.Handled)
						MoveLast();
					return true;
				}
				// Ctrl+Tab moves focus out of the grid even when Tab is used for column
				// navigation. It needs a top-level control to do this.
				if (keyData == (Keys.Tab | Keys.Control))
				{
					base.OnKeyDown(args);
					if (!args.Handled && TopLevelControl != null)
						TopLevelControl.SelectNextControl(this, true, true, true, true);
					return true;
				}
				// Ctrl+Space toggles the selection of the current row between v and u, depending
				// on currentGridEXRow.Selected. It is skipped when SelectionMode is SingleSelection or there is
				// no current row, and the key then goes on to the later tests.
				if (keyData == (Keys.Space | Keys.Control) && selectionMode != SelectionMode.SingleSelection && currentGridEXRow != null)
				{
					base.OnKeyDown(args);
					if (!args.Handled)
					{
						if (currentGridEXRow.Selected)
							RemoveSelectedRow(Row);
						else
							TryAddSelectedRow(Row);
					}
					return true;
				}
				if (selectionMode == SelectionMode.MultipleSelection)
				{
					// Ctrl+Up/Down moves without extending the selection. Storing Row in selectionAnchorRow makes
					// the new position the starting point that later Shift moves pass to a(Row,
					// selectionAnchorRow, ...).
					if (keyData == (Keys.Down | Keys.Control))
					{
						base.OnKeyDown(args);
						if (!args.Handled)
						{
							CheckNextRow(false);
							selectionAnchorRow = Row;
							Update();
						}
						return true;
					}
					if (keyData == (Keys.Up | Keys.Control))
					{
						base.OnKeyDown(args);
						if (!args.Handled)
						{
							CheckPreviousRow(false);
							selectionAnchorRow = Row;
							Update();
						}
						return true;
					}
					return false;
				}
				if (SelectionMode != SelectionMode.MultipleSelectionSameTable)
					return false;
				if (keyData == (Keys.Down | Keys.Control))
				{
					base.OnKeyDown(args);
					if (!args.Handled)
					{
						JanusRow nextRow = a(Row, CurrentTable);
						if (nextRow != null && SetCurrentRow(nextRow.RowManagerPosition))
							Update();
					}
					return true;
				}
				if (keyData == (Keys.Up | Keys.Control))
				{
					base.OnKeyDown(args);
					if (!args.Handled)
					{
						JanusRow previousRow = b(Row, CurrentTable);
						if (previousRow != null && SetCurrentRow(previousRow.RowManagerPosition))
							Update();
					}
					return true;
				}
				return false;
			}
			// When Tab is not used for column navigation, tryEndEdit(true) runs first and focus then moves
			// to the next control on the form, or on the top-level control when there is no form.
			// If neither exists the method returns false so the key is not swallowed. This path
			// does not raise KeyDown.
			if (keyData == Keys.Tab)
			{
				if (tabKeyBehavior == TabKeyBehavior.ColumnNavigation)
				{
					base.OnKeyDown(args);
					if (!args.Handled)
						gotoNextCell();
					return true;
				}
				tryEndEdit(true);
				Control container = FindForm();
				if (container == null)
					container = TopLevelControl;
				if (container == null)
					return false;
				container.SelectNextControl(this, true, true, true, true);
				return true;
			}
			if (keyData == Keys.Return)
			{
				// Row == -1 is tested before EnterKeyBehavior, so any of the three AddRow settings
				// makes Enter call endEdit there, whatever EnterKeyBehavior says.
				if (Row == -1)
				{
					switch (NewRowEnterKeyBehavior)
					{
						case NewRowEnterKeyBehavior.AddRowAndStayInCurrentCell:
						case NewRowEnterKeyBehavior.AddRowAndMoveToFirstCellInNewRow:
						case NewRowEnterKeyBehavior.AddRowAndMoveToAddedRow:
							base.OnKeyDown(args);
							if (!args.Handled)
								endEdit();
							return true;
					}
				}
				// NextRow ends the edit as endEdit does: the row is committed and the next row becomes current.
				if (enterKeyBehavior == EnterKeyBehavior.None || enterKeyBehavior == EnterKeyBehavior.NextRow)
				{
					base.OnKeyDown(args);
					if (!args.Handled)
						endEdit();
					return true;
				}
				if (enterKeyBehavior == EnterKeyBehavior.NextCell)
				{
					base.OnKeyDown(args);
					if (!args.Handled)
					{
						if (currentGridEXRow != null && currentGridEXRow.RowType == RowType.NewRecord)
						{
							// On a new-record row, Enter in the column returned by GetLastSelectableColumn(currentGridEXRow) commits
							// with UpdateData and opens a fresh new record. If that leaves the
							// column unchanged, for example still 3 after starting in column 3,
							// Col is reset to 0 so entry starts again at the first column. If
							// UpdateData fails the grid stays where it is.
							if (CurrentColumn != null && CurrentColumn == GetLastSelectableColumn(currentGridEXRow))
							{
								int column = Col;
								if (UpdateData())
								{
									MoveToNewRecord();
									if (Col == column)
										Col = 0;
								}
							}
							else
								gotoNextCell();
						}
						else
							gotoNextCell();
					}
					return true;
				}
				// EnterKeyBehavior values other than None and NextCell leave Enter to default
				// processing.
				return false;
			}
			switch (keyData)
			{
				case Keys.End:
				case Keys.Home:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					// Navigation keys call the grid's own OnKeyDown override rather than the base
					// one, so its navigation code runs as well as the event.
					OnKeyDown(args);
					return true;
				case Keys.Escape:
					// Escape first ends whichever of the wr, wg or wx states is active, in that
					// order, and only one of them is handled per press.
					if (wr)
					{
						EndColumnResize(true);
						return true;
					}
					if (wg)
					{
						EndCardResize(true);
						return true;
					}
					if (wx)
					{
						EndHeaderDrag(true);
						return true;
					}
					// With && binding tighter than ||, Escape falls through when acceptsEscape is false, or
					// when nothing has changed and the grid is AutoEdit or not EditOff. Otherwise
					// cancelEdit runs unless a KeyDown handler cancels it.
					if (!acceptsEscape || !DataChanged && (AutoEdit || EditMode != EditMode.EditOff))
						return false;
					base.OnKeyDown(args);
					if (!args.Handled)
						cancelEdit();
					return true;
			}
			return false;
		}

		/// <summary>
		/// Reacts to a change of a data-manager row. The virtual hook runs first. Accessibility
		/// clients then get a Reorder notice for structural or item changes. Finally, when uo is
		/// false and an item was changed or deleted while there is no current row currentGridEXRow, the current row
		/// is taken from the currency manager again (SyncCurrentRow(false), with no refetch).
		/// </summary>
		internal void HandleDataRowChange(JanusRow row, RowChangeType change)
		{
			OnDataSourceManagerRowChange(row, change);
			switch (change)
			{
				case RowChangeType.Add:
				case RowChangeType.Delete:
				case RowChangeType.Move:
				case RowChangeType.Change:
					AccessibilityNotifyClients(AccessibleEvents.Reorder, -1);
					break;
			}
			if (!uo)
			{
				if (change == RowChangeType.Change || change == RowChangeType.Delete)
				{
					if (currentGridEXRow == null)
						SyncCurrentRow(false);
				}
			}
		}

		/// <summary>
		/// Called when a row of the underlying data source manager changes.
		/// </summary>
		protected virtual void OnDataSourceManagerRowChange(JanusRow row, RowChangeType change)
		{
		}

		#region Events

		/// <summary>
		/// Gets or sets a value that indicates whether the array bound to the <see cref="UnboundData"/> property or 
		/// the <see cref="GridEX.ApiResult"/> must be treated as bound or unbound.
		/// </summary>
		[DefaultValue(BoundMode.Bound), Description("Determines whether the control acts as a bound or unbound control.")]
		public BoundMode BoundMode
		{
            // The stored mode lives in dataSourceManager and is converted with JNSEB.a in both directions.
            get => Janus.Windows.GridEX.Data.DataEnumConverter.Convert(dataSourceManager.BoundMode);
            set
			{
				if (!Enum.IsDefined(typeof (BoundMode), value))
					throw new InvalidEnumArgumentException();
				if (BoundMode != value)
				{
                    dataSourceManager.BoundMode = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value);
					// Switching to Unbound drops the data source and member before rebinding, so
					// internalSetData rebinds with no source. Other changes rebind with the source
					// and member already held.
					if (BoundMode == BoundMode.Unbound)
					{
						dataSource = null;
						dataMm = "";
					}
					internalSetData(dataSource, dataMm, true);
				}
			}
		}

	    /// <summary>
		/// Clears all items from the current <see cref="ApiResult"/> or <see cref="UnboundData"/>.
		/// </summary>
		/// <remarks>
		/// This method is valid on the case when the <see cref="BoundMode"/> is different from <see cref="Janus.Data.BoundMode.Bound"/>.
		/// Calling it in a <see cref="GridEX"/> when the <see cref="BoundMode"/> is <see cref="Janus.Data.BoundMode.Bound"/> will throw
		/// an exception. If you want to load a data source that is different from the <see cref="ApiResult"/> or the <see cref="UnboundData"/>
		/// property this will work only if the data source is derived from <see cref="IBindingList"/>.
		/// </remarks>
		public void ClearItems()
		{
			if (BoundMode == BoundMode.Bound)
				throw new InvalidOperationException("This operation can only be performed when the BoundMode is NOT 'JanusBoundMode.Bound'.\nSet the BoundMode to 'JanusBoundMode.BoundToArrayOfRows'.");
			// The pending edit is cancelled before clearing so that no edited row is left pointing
			// at a removed item.
			CancelCurrentEdit();
			CurrencyManager dm = this.BoundCurrencyManager;
			// When the grid is bound through a CurrencyManager, its binding is suspended around the clear so bound
			// consumers are not updated while items are being removed.
			if (dm != null)
				dm.SuspendBinding();
			dataSourceManager.ClearItems();
			if (dm != null)
				dm.ResumeBinding();
		}

		/// <summary>
		/// Add a root row within the table.
		/// </summary>
		/// <param name="rowValues">The list of cells that are to be included in the new row.</param>
		/// <remarks>
		/// This method is valid on the case when the <see cref="BoundMode"/> is different from <see cref="Janus.Data.BoundMode.Bound"/>.
		/// Calling it in a <see cref="GridEX"/> when the <see cref="BoundMode"/> is <see cref="Janus.Data.BoundMode.Bound"/> will throw
		/// an exception. If you want to use a data source that is different from the <see cref="ApiResult"/> or the <see cref="UnboundData"/>
		/// property this will work only if the data source is derived from <see cref="IBindingList"/>.
		/// </remarks>
		public GridEXRow AddItem(params object[] rowValues)
		{
			if (BoundMode == Janus.Data.BoundMode.Bound)
				throw new InvalidOperationException("This operation can only be performed when the BoundMode is NOT 'JanusBoundMode.Bound'.\nSet the BoundMode to 'JanusBoundMode.BoundToArrayOfRows'.");
			// The row is added before any values are set. A null array returns an empty row.
			JanusDataRow row = dataSourceManager.AddItem();
			GridEXRow result = GetGridEXRow(row);
			if (rowValues != null)
			{
				// Values go to cells by position inside one BeginEdit/EndEdit pair, so they are
				// committed together; AddItem("A", 5) sets cell 0 to "A" and cell 1 to 5.
				result.BeginEdit();
				for (int i = 0; i < rowValues.Length; i++)
				{
					result.Cells[i].Value = rowValues[i];
				}
				result.EndEdit();
			}
			return result;
		}

		/// <summary>
		/// Add a root row within the table. The row will be inserted at the end of the table.
		/// </summary>
		/// <remarks>
		/// This method is valid on the case when the <see cref="BoundMode"/> is different from <see cref="Janus.Data.BoundMode.Bound"/>.
		/// Calling it in a <see cref="GridEX"/> when the <see cref="BoundMode"/> is <see cref="Janus.Data.BoundMode.Bound"/> will throw
		/// an exception. If you want to use a data source that is different from the <see cref="ApiResult"/> or the <see cref="UnboundData"/>
		/// property this will work only if the data source is derived from <see cref="IBindingList"/>.
		/// </remarks>
		public GridEXRow AddItem()
		{
			if (BoundMode == Janus.Data.BoundMode.Bound)
				throw new InvalidOperationException("This operation can only be performed when the BoundMode is NOT 'JanusBoundMode.Bound'.\nSet the BoundMode to 'JanusBoundMode.BoundToArrayOfRows'.");
			return GetGridEXRow(dataSourceManager.AddItem());
		}

		/// <summary>
		/// Add a root row within the table. The row will be inserted at the position specified by the <see cref="index"/> parameter.
		/// </summary>
		/// <remarks>
		/// This method is valid on the case when the <see cref="BoundMode"/> is different from <see cref="Janus.Data.BoundMode.Bound"/>.
		/// Calling it in a <see cref="GridEX"/> when the <see cref="BoundMode"/> is <see cref="Janus.Data.BoundMode.Bound"/> will throw
		/// an exception. If you want to use a data source that is different from the <see cref="ApiResult"/> or the <see cref="UnboundData"/>
		/// property this will work only if the data source is derived from <see cref="IBindingList"/>.
		/// </remarks>
		public GridEXRow AddItem(int index)
		{
			if (BoundMode == Janus.Data.BoundMode.Bound)
				throw new InvalidOperationException("This operation can only be performed when the BoundMode is NOT 'JanusBoundMode.Bound'.\nSet the BoundMode to 'JanusBoundMode.BoundToArrayOfRows'.");
			return GetGridEXRow(dataSourceManager.AddItem(index));
		}

		/// <summary>
		/// Adds a child row within the hierarchical table.
		/// </summary>
		/// <remarks>
		/// This method is valid on the case when the <see cref="BoundMode"/> is different from <see cref="Janus.Data.BoundMode.Bound"/>.
		/// Calling it in a <see cref="GridEX"/> when the <see cref="BoundMode"/> is <see cref="Janus.Data.BoundMode.Bound"/> will throw
		/// an exception. If you want to use a data source that is different from the <see cref="ApiResult"/> or the <see cref="UnboundData"/>
		/// property this will work only if the data source is derived from <see cref="IBindingList"/>.
		/// </remarks>
		public GridEXRow AddItem(GridEXRow parent)
		{
			return AddItem(parent, null);
		}

		/// <summary>
		/// Adds a child row within the hierarchical table.
		/// </summary>
		/// <remarks>
		/// This method is valid on the case when the <see cref="BoundMode"/> is different from <see cref="Janus.Data.BoundMode.Bound"/>.
		/// Calling it in a <see cref="GridEX"/> when the <see cref="BoundMode"/> is <see cref="Janus.Data.BoundMode.Bound"/> will throw
		/// an exception. If you want to use a data source that is different from the <see cref="ApiResult"/> or the <see cref="UnboundData"/>
		/// property this will work only if the data source is derived from <see cref="IBindingList"/>.
		/// </remarks>
		public GridEXRow AddItem(GridEXRow parent, GridEXTable table)
		{
			if (BoundMode == Janus.Data.BoundMode.Bound)
				throw new InvalidOperationException("This operation can only be performed when the BoundMode is NOT 'JanusBoundMode.Bound'.\nSet the BoundMode to 'JanusBoundMode.BoundToArrayOfRows'.");
			// A null parent is allowed only for the root table and then adds a root row. A null
			// parent with any other table throws.
			if (parent == null)
			{
				if (table == null || table == RootTable)
					return AddItem();
				throw new ArgumentNullException("expression is null.");
			}
			if (parent.GridEX != this)
				throw new InvalidOperationException("The parent row belongs to a different control.");
			if (parent.RowType != RowType.Record)
				throw new InvalidOperationException("The parent row specified is invalid.\nParent row must be of type 'JanusRowType.Record'.");
			// With no table given, the parent's own table is used when parent.Table.u() is true.
			// Otherwise the first child table is used, and the call throws if the table has no
			// child tables.
			if (table == null)
			{
				if (parent.Table.IsSelfReferencingTableInternal)
					table = parent.Table;
				else
				{
					if (parent.Table.ChildTables.Count == 0)
						throw new InvalidOperationException("There is no child tables defined for this table.");
					table = parent.Table.ChildTables[0];
				}
			}
			JanusTableRow tableRow = null;
			// The chosen table must appear among the rows of parent.a(), which keeps the new row
			// inside the parent's own hierarchy. The search stops at the first match.
			foreach (JanusTableRow parentChildRow in parent.GetJanusRow().Rows)
			{
                if (parentChildRow.Table == table)
                {
                    tableRow = parentChildRow;
                    break;
                }
			}
			if (tableRow == null)
				throw new System.ComponentModel.InvalidEnumArgumentException("The child table does not belong to the current hierarchy.");
			JanusDataRow row = dataSourceManager.AddItem((JanusDataRow)parent.GetJanusRow(), table);
			return GetGridEXRow(row);
		}
		#endregion
		#region ISupportFilterEditor Members

		/// <summary>
		/// The filter editor works against the grid's root table and builds its conditions as
		/// GridEXFilterCondition objects.
		/// </summary>
		IJanusTable ISupportFilterEditor.RootTable => RootTable;

	    IJanusCondition ISupportFilterEditor.CreateCondition() => new GridEXFilterCondition();
	    #endregion

        #region Behavior
        /// <summary>
        /// Determines how rows are checked in a hierarchical grid.
        /// </summary>
        [DefaultValue(RowCheckStateBehavior.CheckIndividualRows), Description("Determines how rows are checked in a hierarchical grid.")]
        public RowCheckStateBehavior RowCheckStateBehavior
        {
            set
            {
                // The value is kept in aS().CheckedBehavior, and n runs only when it actually
                // changes.
                if (value != RowCheckStateBehavior)
                {
                    aS().CheckedBehavior = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value);
                    Relayout();
                }
            }
            get => Janus.Windows.GridEX.Data.DataEnumConverter.Convert(aS().CheckedBehavior);
	    }

		/// <summary>
		/// Determines whether row and cell settings should be preserved when a row is scrolled out of view.
		/// </summary>
		[DefaultValue(false), Description("Determines whether row and cell settings should be preserved when a row is scrolled out of view.")]
		public bool KeepRowSettings
		{
		    set
			{
				if (afm != value)
				{
					// bD runs only when the setting goes from true to false, before the flag is
					// cleared. The grid is then refreshed so rows are drawn without the kept
					// settings.
					if (afm)
						bD();
					afm = value;
					if (!afm)
						Refresh();
				}
			}
		    get => afm;
		}

		/// <summary>
		/// Passes straight to dataSourceManager.ReleaseKeptRows. It is called only when KeepRowSettings is turned off.
		/// </summary>
		private void bD()
		{
			dataSourceManager.ReleaseKeptRows();
		}

		// Drops the grid rows (with their row and cell settings) kept in rowMap, but for the current row.
		internal void ReleaseKeptRows()
		{
			rowMap.a(currentGridEXRow);
			rowMap.c();
		}

		/// <summary>
		/// Determines whether chec box selectors are shown in group rows.
		/// </summary>
		[DefaultValue(false), Description("Determines whether chec box selectors are shown in group rows.")]
		public bool UseGroupRowSelector
		{
		    set
			{
				if (afn != value)
				{
					afn = value;
					Relayout();
				}
			}
		    get => afn;
		}

	    protected override void OnUseCompatibleTextRenderingChanged()
	    {
	        base.OnUseCompatibleTextRenderingChanged();
	        // n also runs after a change of the text-rendering mode.
	        Relayout();
	    }

		/// <summary>
		/// Determines whether a row should be selected when the user clicks in its expand box.
		/// </summary>
		[DefaultValue(true), Description("Determines whether a row should be selected when the user clicks in its expand box.")]
		public bool SelectOnExpand
		{
			get { return selectOnExpand; }
			set { selectOnExpand = value; }
		}

        /// <summary>
        /// Determines how the size of column is calculated when its AutoSize method is used.
        /// </summary>
        [DefaultValue(ColumnAutoSizeMode.AllCellsAndHeader), Description("Determines how the size of column is calculated when its AutoSize method is used.")]
        public ColumnAutoSizeMode ColumnAutoSizeMode
        {
            get => columnAutoSizeMode;
            set
			{
				if (!Enum.IsDefined(typeof (ColumnAutoSizeMode), value))
					throw new InvalidEnumArgumentException();
				// Default is stored as AllCellsAndHeader, so the setter never stores Default.
				if (value == ColumnAutoSizeMode.Default)
					value = ColumnAutoSizeMode.AllCellsAndHeader;
				if (columnAutoSizeMode != value)
					columnAutoSizeMode = value;
			}
		}
        
		/// <summary>
		/// Determines whether the control should automatically persist its property properties.
		/// </summary>
		[Description("Indicates whether the control should automatically persist its application settings properties."), DefaultValue(false)]
		public bool SaveSettings
		{
			get => saveSettings;
		    set => saveSettings = value;
		}

	    /// <summary>
	    /// Creates the settings object on first use and creates a new one whenever SettingsKey no
	    /// longer matches the cached object's key. Settings therefore follow the key as it is at
	    /// the time of each call.
	    /// </summary>
	    private JanusApplicationSettings bE()
	    {
	        if (afq == null)
	        {
	            afq = new JanusApplicationSettings(this, SettingsKey);
	        }
	        else if (afq.SettingsKey != SettingsKey)
	            afq = new JanusApplicationSettings(this, SettingsKey);
	        return afq;
	    }

	    /// <summary>
		/// Gets or sets the value of the application settings key for the 
		/// current instance of the control.
		/// </summary>
		[Description("Gets or sets the value of the application settings key for the current instance of the control.")]
		public string SettingsKey
		{
			get
			{
				// When no key has been set, the control's Name is used. With both empty the stored
				// null or empty value is returned.
				if (string.IsNullOrEmpty(afs) && Name.Length > 0)
					return Name;
				return afs;
			}
		    set => afs = value;
		}

		public void LoadComponentSettings()
		{
			// Does nothing in design mode.
			if (DesignMode)
				return;
			System.IO.MemoryStream memoryStream;
			// When ul is set, the current layout is saved as the default settings before the
			// stored layout is applied, so the default holds the layout as it was before any
			// stored one was loaded.
			if (ul)
			{
				memoryStream = new System.IO.MemoryStream();
				SaveLayoutFile(memoryStream);
				memoryStream.Flush();
				memoryStream.Position = 0;
				bE().DefaultLayoutSettings = memoryStream.ToArray();
				memoryStream.Close();
				memoryStream.Dispose();
				memoryStream = null;
			}
			byte[] stream = bE().LayoutSettings;
			// A missing or empty stored layout leaves the grid's current layout as it is.
			if (stream != null && stream.Length > 0)
			{
				memoryStream = new System.IO.MemoryStream(stream);
				LoadLayoutFile(memoryStream);
				memoryStream.Close();
				memoryStream.Dispose();
				memoryStream = null;
			}
		}

		public void ResetComponentSettings()
		{
			if (DesignMode)
				return;
			// The stored settings are reset and then loaded again, so the grid shows whatever the
			// reset settings now hold.
			bE().Reset();
			LoadComponentSettings();
		}

		public void SaveComponentSettings()
		{
			// The layout is written to memory, and its bytes are stored and saved through the
			// settings object. Unlike loading and resetting, this method has no design-mode check.
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			SaveLayoutFile(memoryStream);
			memoryStream.Flush();
			memoryStream.Position = 0;
			bE().LayoutSettings = memoryStream.ToArray();
			bE().Save();
			memoryStream.Close();
			memoryStream.Dispose();
			memoryStream = null;
		}

		/// <summary>
		/// Turns off the built-in double buffering and allocates a BufferedGraphics the size of the
		/// control, after disposing any earlier one. Without a window handle the old buffer is
		/// kept. With a zero or negative width or height it is disposed and left null.
		/// MaximumBuffer is set one pixel larger than the bounds so that the buffer fits within the
		/// limit. The whole control is then recorded as needing repaint.
		/// </summary>
		private void bF()
		{
			DoubleBuffered = false;
			if (!IsHandleCreated)
				return;
			if (paintBuffer != null)
			{
				paintBuffer.Dispose();
				paintBuffer = null;
			}
			Rectangle client = Bounds;
			if (client.Width <= 0 || client.Height <= 0)
				return;
			BufferedGraphicsManager.Current.MaximumBuffer = new Size(Bounds.Width + 1, Bounds.Height + 1);
			client.Location = new Point(0, 0);
			Graphics graphics = CreateGraphics();
			paintBuffer = BufferedGraphicsManager.Current.Allocate(graphics, client);
			graphics.Dispose();
			afu = false;
			b(new Rectangle(0, 0, Width, Height));
		}

		/// <summary>
		/// invalidatedArea is the repaint area built up since it was last reset; b stores into it, and
		/// Rectangle.Empty resets it.
		/// </summary>
		private Rectangle bG() => invalidatedArea;

	    private void b(Rectangle invalidRect)
	    {
	        invalidatedArea = invalidRect;
	    }

	    private void bH()
		{
			// When afu is set and no area has built up, the area is reset to empty after
			// invalidating and afu is set again. In every other case the control is simply
			// invalidated.
			if (afu)
			{
				if (bG().IsEmpty)
				{
					Invalidate();
					b(Rectangle.Empty);
					afu = true;
					return;
				}
			}
			Invalidate();
		}

		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			afu = false;
			// The invalid rectangle is clipped to the client area and merged into the stored area;
			// merging (0,0,10,10) with (20,0,5,5) gives (0,0,25,10). When va is set, the merged
			// area is passed to a.
			Rectangle rect = Rectangle.Intersect(ClientRectangle, e.InvalidRect);
			if (bG().IsEmpty)
				b(rect);
			else
				b(Rectangle.Union(bG(), rect));
			if (va)
				a(bG());
			base.OnInvalidated(e);
		}
        
		/// <summary>
		/// Indicates the behavior of the control when the enter key is pressed in the add new row.
		/// </summary>
		[DefaultValue(NewRowEnterKeyBehavior.Default), Description("Indicates the behavior of the control when the enter key is pressed in the add new row.")]
		public NewRowEnterKeyBehavior NewRowEnterKeyBehavior
        {
            get => newRowEnterKeyBehavior;
            set
			{
				if (!Enum.IsDefined(typeof (NewRowEnterKeyBehavior), value))
					throw new InvalidEnumArgumentException();
				// The value is checked and stored with no other effect. ProcessKey reads it when
				// Enter is pressed on row -1.
				newRowEnterKeyBehavior = value;
			}
		}

		[DefaultValue(FilterRowUpdateMode.Default)]
		public FilterRowUpdateMode FilterRowUpdateMode
		{
			get => filterRowUpdateMode;
		    set
			{
				if (!Enum.IsDefined(typeof (FilterRowUpdateMode), value))
					throw new InvalidEnumArgumentException();
				// Only checked and stored; no repaint is triggered.
				filterRowUpdateMode = value;
			}
		}

		[DefaultValue(FilterConditionOperator.Default)]
		public FilterConditionOperator DefaultFilterRowComparison
		{
			get => defaultFilterRowComparison;
		    set
			{
				if (!Enum.IsDefined(typeof (FilterConditionOperator), value))
					throw new InvalidEnumArgumentException();
				// Only checked and stored; no repaint is triggered.
				defaultFilterRowComparison = value;
			}
		}

		[DefaultValue(FilterRowButtonStyle.ClearButton)]
		public FilterRowButtonStyle FilterRowButtonStyle
		{
			get => filterRowButtonStyle;
		    set
			{
				if (!Enum.IsDefined(typeof (FilterRowButtonStyle), value))
					throw new InvalidEnumArgumentException();
				// Default is stored as ClearButton. n runs only when the style changes while
				// filtering is on, since with FilterMode None no filter row is shown.
				if (value == FilterRowButtonStyle.Default)
					value = FilterRowButtonStyle.ClearButton;
				if (filterRowButtonStyle != value)
				{
					filterRowButtonStyle = value;
					if (FilterMode != FilterMode.None)
						Relayout();
				}
			}
		}
		#endregion
	}
}
