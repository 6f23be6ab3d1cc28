/*
 * Exposes the grid's events through the inherited Events list, each with a protected virtual
 * raiser, and uses some of them as veto points or callbacks for internal code. Check-state and
 * column-visibility changes ask handlers through a Cancel flag, and child lists and new combo
 * items come from args that handlers fill in. The search methods pass a filter condition to dataSourceManager,
 * then bring matching rows into view and move to them or select them. GetClipString walks the
 * selected items, can add their ancestor rows, and writes each row as delimited text, with a
 * header whenever the table changes. The predefined format styles are created together in one
 * method and returned by read-only properties, while the default alpha settings check their input,
 * repaint only on change, and resolve empty back and fore modes to DefaultAlphaMode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml.Serialization;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Provides a customizable Windows grid control for displaying and manipulating tabular data.
	/// </summary>
	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, ISupportFilterEditor, System.Configuration.IPersistComponentSettings, IDropListOwner
	{
		/// <summary>
		/// Occurs when the changes in a cell are about to be canceled by the user.
		/// You can cancel the user's changes by setting the Cancel property of the event arguments to true. 
		/// Canceling a row edit will restore its values to their original state.
		/// </summary>
		[Description("Event fired when the changes in a cell are about to be canceled by the user.")]
		public event ColumnActionCancelEventHandler CancelingCellEdit
		{
			// Handlers are stored in the inherited Events list under the key adp rather than in a
			// delegate field, so an event uses no storage until someone subscribes. Every event
			// below follows this pattern with its own key, and add and remove must use the same
			// key, or removal finds nothing and does nothing.
			add { Events.AddHandler(adp, value); }
			remove { Events.RemoveHandler(adp, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.CancelingCellEdit"/> event.
	    /// </summary>
	    /// <param name="e">A <see cref="ColumnActionCancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnCancelingCellEdit(ColumnActionCancelEventArgs e)
		{
		    // The pattern test is false when no handler is registered, because the list returns
		    // null for an unknown key, so raising with no subscribers does nothing. Handlers get
		    // this same args object, so any Cancel they set can be read by the caller after this
		    // returns.
		    if (Events[adp] is ColumnActionCancelEventHandler handler)
		        handler(this, e);
		}

		/// <summary>
		/// Occurs when the changes in a cell are canceled by the user.
		/// </summary>
		[Description("Event fired when the changes in a cell are canceled by the user.")]
		public event ColumnActionEventHandler CellEditCanceled
		{
			// Keyed by adq, separate from the CancelingCellEdit key, so the before-cancel and
			// after-cancel notifications are subscribed independently.
			add { Events.AddHandler(adq, value); }
			remove { Events.RemoveHandler(adq, value); }
		}

		/// <summary>
		/// Occurs when the value in the current cell has changed.
		/// </summary>
		[Description("Event fired when the value in the current cell has changed.")]
		public event ColumnActionEventHandler CellValueChanged
		{
			add { Events.AddHandler(adr, value); }
			remove { Events.RemoveHandler(adr, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.CellValueChanged"/> event.
	    /// </summary>
	    /// <param name="e">A <see cref="ColumnActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnCellValueChanged(ColumnActionEventArgs e)
		{
		    if (Events[adr] is ColumnActionEventHandler handler)
		        handler(this, e);
		}

		/// <summary>
		/// Occurs when the control can not commit changes in a cell because the text entered by the user does not match the input mask defined for the cell.
		/// </summary>
		[Description("Event fired when the control can not commit changes in a cell because the text entered by the user does not match the input mask defined for the cell.")]
		public event InputMaskErrorEventHandler InputMaskError
		{
			add { Events.AddHandler(adt, value); }
			remove { Events.RemoveHandler(adt, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.InputMaskError"/> event.
	    /// </summary>
	    /// <param name="e">An <see cref="InputMaskErrorEventArgs"/> that contains the event data.</param>
		protected virtual void OnInputMaskError(InputMaskErrorEventArgs e)
		{
		    if (Events[adt] is InputMaskErrorEventHandler handler)
		        handler(this, e);
		}

		/// <summary>
		/// Occurs when a row is dragged in the control.
		/// </summary>
		[Description("Event fired when a row is dragged in the control")]
		public event RowDragEventHandler RowDrag
		{
			add { Events.AddHandler(adu, value); }
			remove { Events.RemoveHandler(adu, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.RowDrag"/> event.
	    /// </summary>
	    /// <param name="e">A <see cref="RowDragEventArgs"/> that contains the event data.</param>
		protected virtual void OnRowDrag(RowDragEventArgs e)
		{
		    if (Events[adu] is RowDragEventHandler handler)
		        handler(this, e);
		}

		/// <summary>
		/// Occurs when an Auto Size operation is executed for a column.
		/// </summary>
		public event ColumnActionEventHandler ColumnAutoSize
		{
			add { Events.AddHandler(aeh, value); }
			remove { Events.RemoveHandler(aeh, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.ColumnAutoSize"/> event.
	    /// </summary>
	    /// <param name="e">An <see cref="ColumnActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnColumnAutoSize(ColumnActionEventArgs e)
		{
		    if (Events[aeh] is ColumnActionEventHandler handler)
		        handler(this, e);
		}

		/// <summary>
		/// Occurs when the tool tip for a cell needs to be calculated.
		/// </summary>
		public event FetchCellToolTipTextEventHandler FetchCellToolTipText
		{
			add { Events.AddHandler(aei, value); }
			remove { Events.RemoveHandler(aei, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.FetchCellToolTipText"/> event.
	    /// </summary>
	    /// <param name="e">A <see cref="FetchCellToolTipTextEventArgs"/> that contains the event data.</param>
		protected virtual void OnFetchCellToolTipText(FetchCellToolTipTextEventArgs e)
		{
		    if (Events[aei] is FetchCellToolTipTextEventHandler handler)
		        handler(this, e);
		}
	
		/// <summary>
		/// Occurs after the root table is changed.
		/// </summary>
		public event EventHandler RootTableChanged
		{
			add { Events.AddHandler(aeg, value); }
			remove { Events.RemoveHandler(aeg, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.RootTableChanged"/> event.
	    /// </summary>
	    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnRootTableChanged(EventArgs e)
		{
		    if (Events[aeg] is EventHandler handler)
		        handler(this, e);
		}
	
		/// <summary>
		/// Occurs while the check state value for a row or group is changing.
		/// </summary>
		public event RowCheckStateChangingEventHandler RowCheckStateChanging
		{
			// RowCheckStateChanging and RowCheckStateChanged use the separate keys aef and aee, so
			// a handler that may veto and a handler that reacts after the change are registered
			// independently.
			add { Events.AddHandler(aef, value); }
			remove { Events.RemoveHandler(aef, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.RowCheckStateChanging"/> event.
	    /// </summary>
	    /// <param name="e">A <see cref="RowCheckStateChangingEventArgs"/> that contains the event data.</param>
		protected virtual void OnRowCheckStateChanging(RowCheckStateChangingEventArgs e)
		{
		    // Handlers receive the current and requested check states together with the change
		    // type. A handler that sets Cancel stops the change, which CanChangeRowCheckState
		    // reads back from the same args.
		    if (Events[aef] is RowCheckStateChangingEventHandler handler)
		        handler(this, e);
		}
	
		/// <summary>
		/// Occurs after the check state value for a row or group is changed.
		/// </summary>
		public event RowCheckStateChangeEventHandler RowCheckStateChanged
		{
			add { Events.AddHandler(aee, value); }
			remove { Events.RemoveHandler(aee, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.RowCheckStateChanged"/> event.
	    /// </summary>
	    /// <param name="e">A <see cref="RowCheckStateChangeEventArgs"/> that contains the event data.</param>
        protected virtual void OnRowCheckStateChanged(RowCheckStateChangeEventArgs e)
		{
		    if (Events[aee] is RowCheckStateChangeEventHandler handler)
		        handler(this, e);
		}

		/// <summary>
		/// Occurs before the list of records is deleted by the user.
		/// </summary>
		public event RowActionCancelEventHandler DeletingRecord
		{
			add { Events.AddHandler(aed, value); }
			remove { Events.RemoveHandler(aed, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.DeletingRecord"/> event.
	    /// </summary>
	    /// <param name="e">A <see cref="RowActionCancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnDeletingRecord(RowActionCancelEventArgs e)
		{
		    // The args are cancelable, so a handler can set Cancel on the shared object to signal
		    // that the deletion should not proceed.
		    if (Events[aed] is RowActionCancelEventHandler handler)
		        handler(this, e);
        }

		/// <summary>
		/// Occurs when the control is about to create a new item in a ComboBox column that is marked as SelectOnly. 
		/// This event is fired when the value selected is not in the combo control and the control enables the developer to create it.
		/// </summary>
		public event CreateMultipleValueItemEventHandler CreateMultipleValueItem
		{
			add { Events.AddHandler(aec, value); }
			remove { Events.RemoveHandler(aec, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.CreateMultipleValueItem"/> event.
	    /// </summary>
	    /// <param name="e">A <see cref="CreateMultipleValueItemEventArgs"/> that contains the event data.</param>
        protected virtual void OnCreateMultipleValueItem(CreateMultipleValueItemEventArgs e)
		{
		    // Handlers may replace Item on the args. CreateMultipleValueItemFor returns whatever
		    // Item holds after this call.
		    if (Events[aec] is CreateMultipleValueItemEventHandler handler)
		        handler(this, e);
		}

		/// <summary>
		/// Occurs when the control parses the edited value in a cell to determinate if it is valid or not.
		/// </summary>
		public event ParseEditValueEventHandler ParseEditValue
		{
			add { Events.AddHandler(aeb, value); }
			remove { Events.RemoveHandler(aeb, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.ParseEditValue"/> event.
	    /// </summary>
	    /// <param name="e">A <see cref="ParseEditValueEventArgs"/> that contains the event data.</param>
        protected virtual void OnParseEditValue(ParseEditValueEventArgs e)
		{
		    if (Events[aeb] is ParseEditValueEventHandler handler)
		        handler(this, e);
        }

	    /// <summary>
		/// Occurs before the visibility of a column is changed.
		/// </summary>
		public event ColumnActionCancelEventHandler ColumnVisibleChanging
		{
			// ColumnVisibleChanging and ColumnVisibleChanged use the separate keys aea and adz, so
			// a veto handler and a notification handler are independent.
			add { Events.AddHandler(aea, value); }
			remove { Events.RemoveHandler(aea, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.ColumnVisibleChanging"/> event.
	    /// </summary>
	    /// <param name="e">A <see cref="ColumnActionCancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnColumnVisibleChanging(ColumnActionCancelEventArgs e)
		{
		    // CanChangeColumnVisibility builds these args with Cancel false and treats any handler
		    // that sets it as a veto.
		    if (Events[aea] is ColumnActionCancelEventHandler handler)
		        handler(this, e);
		}

		/// <summary>
		/// Occurs after the visibility of a column is changed.
		/// </summary>
		public event ColumnActionEventHandler ColumnVisibleChanged
		{
			add { Events.AddHandler(adz, value); }
			remove { Events.RemoveHandler(adz, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.ColumnVisibleChanged"/> event.
	    /// </summary>
	    /// <param name="e">A <see cref="ColumnActionEventArgs"/> that contains the event data.</param>
        protected virtual void OnColumnVisibleChanged(ColumnActionEventArgs e)
		{
		    if (Events[adz] is ColumnActionEventHandler handler)
		        handler(this, e);
		}

		/// <summary>
		/// Occurs after the Field Chooser window is closed.
		/// </summary>
		public event EventHandler FieldChooserClosed
		{
			add { Events.AddHandler(ady, value); }
			remove { Events.RemoveHandler(ady, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.FieldChooserClosed"/> event.
	    /// </summary>
	    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnFieldChooserClosed(EventArgs e)
		{
		    if (Events[ady] is EventHandler handler)
		        handler(this, e);
		}

		/// <summary>
		/// Occurs when a mouse double-click event occurs over a row.
		/// </summary>
		public event RowActionEventHandler RowDoubleClick
		{
			add { Events.AddHandler(adx, value); }
			remove { Events.RemoveHandler(adx, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.RowDoubleClick"/> event.
	    /// </summary>
	    /// <param name="e">A <see cref="RowActionEventArgs"/> that contains the event data.</param>
        protected virtual void OnRowDoubleClick(RowActionEventArgs e)
		{
		    if (Events[adx] is RowActionEventHandler handler)
		        handler(this, e);
		}

		/// <summary>
		/// Occurs after the edit mode state is changed.
		/// </summary>
		public event EventHandler EditModeChanged
		{
			add { Events.AddHandler(adw, value); }
			remove { Events.RemoveHandler(adw, value); }
		}

	    /// <summary>
	    /// Raises the <see cref="GridEX.EditModeChanged"/> event.
	    /// </summary>
	    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnEditModeChanged(EventArgs e)
		{
			// Before handlers run, when afa is false and an edit text box exists, its context menu
			// is replaced with a new empty ContextMenu, which suppresses the default edit menu of
			// a Windows text box. A new menu object is created on every edit-mode change that
			// takes this path.
			if (!afa && this.EditTextBox != null)
			{
				this.EditTextBox.ContextMenu = new ContextMenu();
			}
		    // The event is raised after the menu assignment, so handlers see the editor with the
		    // empty menu already in place.
		    if (Events[adw] is EventHandler handler)
		        handler(this, e);
		}
	
		/// <summary>
		/// Occurs when a row needs the list of a child table data source.
		/// </summary>
		[Description("Event fired when a row is loading the list of one of its child tables")]
        public event GetChildListEventHandler GetChildList
		{
			add { Events.AddHandler(adv, value); }
			remove { Events.RemoveHandler(adv, value); }
		}

        /// <summary>
        /// Raises the <see cref="GetChildList"/> event.
        /// </summary>
        /// <param name="e">A <see cref="GetChildListEventArgs"/> that contains the event data.</param>
        protected virtual void OnGetChildList(GetChildListEventArgs e)
        {
            if (Events[adv] is GetChildListEventHandler handler)
                handler(this, e);
        }

		/// <summary>
		/// Converts row with g, raises GetChildList with that row and childTable, and returns the
		/// list a handler placed in ChildList.
		/// </summary>
		internal IList GetChildListFor(JanusRow row, GridEXTable childTable)
		{
			GridEXRow gridRow = this.GetGridEXRow(row);
			GetChildListEventArgs e = new GetChildListEventArgs(gridRow, childTable);
			this.OnGetChildList(e);
			// A DataTable implements IListSource but not IList, so it is wrapped in a new DataView
			// over the whole table. A fresh view is created on every call.
			if (e.ChildList is DataTable)
			{
				return new DataView((DataTable)e.ChildList);
			}
			// Any other value is cast directly. A null ChildList comes back as null, and a
			// non-null object that is not an IList throws InvalidCastException here.
			return (IList)e.ChildList;
		}
		
		/// <summary>
		/// Raises CreateMultipleValueItem for the column and the proposed item, and returns the
		/// args' Item after the handlers run, so a handler can substitute the object that is used.
		/// </summary>
		internal object CreateMultipleValueItemFor(GridEXColumn column, object item)
		{
			CreateMultipleValueItemEventArgs e = new CreateMultipleValueItemEventArgs(column, item);
			this.OnCreateMultipleValueItem(e);
			return e.Item;
		}

		/// <summary>
		/// Raises RowCheckStateChanging with the requested transition and returns true unless
		/// Cancel is set when the handlers finish. All handlers share one args object, so a later
		/// handler can clear a Cancel set by an earlier one.
		/// </summary>
		private bool CanChangeRowCheckState(GridEXRow row, CheckStateChangeType changeType, RowCheckState currentCheckState, RowCheckState newCheckState)
		{
			RowCheckStateChangingEventArgs args = new RowCheckStateChangingEventArgs(row, changeType, currentCheckState, newCheckState);
			this.OnRowCheckStateChanging(args);
			return !args.Cancel;
		}
        
		/// <summary>
		/// Finds the next record that meets the specified condition and moves to it.
		/// </summary>
		public bool Find(GridEXFilterCondition condition, int start, int direction)
        {
            // Only 1 and -1 are accepted as direction. Any other value, including 0, throws before
            // any search work.
            if (direction != 1 && direction != -1)
                throw new ArgumentOutOfRangeException("direction", (Object)direction, "The direction argument must be either -1 or 1.");
            // The accepted start values are 0 through RowCount inclusive, or -1. For example, with
            // RowCount 10, start 10 passes this check while 11 or -2 throws ArgumentException.
            if (start > this.RowCount || start < 0)
            {
                if (start != -1)
                    throw new ArgumentException("The start argument must be either greater than the number of records(children of root row) and 0(-1 is also allowed).", "start");
            }
            // With start -1 the search begins from a null row. Otherwise the row at position start
            // in the aR() list is the origin passed to FindRow.
            JanusRow row = null;
            if (start != -1)
                row = this.aR()[start];
            // Only a non-null result counts as a match. The found row is made visible and then
            // moved to through g, and the method returns true. Otherwise nothing is moved and
            // false is returned.
            JanusRow fromRow = this.dataSourceManager.FindRow(condition, row, direction, false);
            if (fromRow != null)
            {
                fromRow.EnsureVisible();
                this.MoveTo(this.GetGridEXRow(fromRow));
                return true;
            }
            return false;
        }

		/// <summary>
		/// Selects all the records whose value in the specified column meets the condition and returns the number of selected items.
		/// </summary>
		public int FindAll(GridEXColumn column, ConditionOperator conditionOperator, object value)
		{
			// Passing null as the second value makes this the single-value form of the
			// four-argument overload.
			return this.FindAll(column, conditionOperator, value, null);
		}

		/// <summary>
		/// Selects all the records whose value in the specified column meets the condition and returns the number of selected items.
		/// </summary>
		public int FindAll(GridEXColumn column, ConditionOperator conditionOperator, object value1, object value2)
		{
			// The column must belong to this control. A null column, or one whose GridEX is
			// another grid, throws ArgumentException before any condition is built.
			if (column == null || column.GridEX != this)
				throw new ArgumentException("The column argument is not valid for this control.", "column");
			GridEXFilterCondition condition = new GridEXFilterCondition(column, conditionOperator, value1, value2);
			return this.FindAll(condition);
		}

		/// <summary>
		/// Selects all the records that meet the condition and returns the number of selected items.
		/// </summary>
		public int FindAll(GridEXFilterCondition condition)
		{
			// dataSourceManager.FindAll returns every match. An empty array returns 0 at once, without touching
			// Row or the selection.
			JanusRow[] foundRows = this.dataSourceManager.FindAll(condition);
			if (foundRows.Length == 0)
				return 0;
			List<JanusRow> visibleRows = new List<JanusRow>();
			// Each match is made visible first. A row is kept only if its RowManagerPosition is 0
			// or more after that, so matches still without a position are left out of the
			// selection.
			foreach (JanusRow foundRow in foundRows)
			{
				foundRow.EnsureVisible();
				if (foundRow.RowManagerPosition >= 0)
					visibleRows.Add(foundRow);
			}
			if (visibleRows.Count > 0)
			{
				// The first kept row becomes the current Row. The rest are added to SelectedItems
				// by position only when selectionMode is not SelectionMode.SingleSelection, so in single
				// selection only the first match is used.
				this.Row = visibleRows[0].RowManagerPosition;
				if (this.selectionMode != SelectionMode.SingleSelection)
				{
					for (int i = 1; i < visibleRows.Count; i++)
						this.SelectedItems.Add(visibleRows[i].RowManagerPosition);
				}
				// The count is read back from SelectedItems rather than taken from visibleRows, so
				// it reports whatever the selection holds after Row was set and the additions were
				// made. For example, kept rows at positions 2, 5 and 9 in a multi-select grid set
				// Row to 2 and add 5 and 9 before the count is read.
				return this.SelectedItems.Count;
			}
			// This is reached when matches exist but none has a position after EnsureVisible. Row
			// is then set to -3 and 0 is returned.
			this.Row = -3;
			return 0;
		}

		/// <summary>
		/// Returns the selected rows as text, including parent rows and headers.
		/// </summary>
		public string GetClipString()
		{
			// The defaults include parent rows and headers, put a tab between columns, and put a
			// single carriage return, with no line feed, between rows.
			return this.GetClipString(true, true, '\t', '\r');
		}

		/// <summary>
		/// Returns the selected rows as text using the specified delimiters.
		/// </summary>
		public string GetClipString(bool includeParentRows, bool includeHeaders, char columnDelimeter, char rowDelimeter)
		{
			// rows collects the output rows in order. Parents are added before the selected row
			// they belong to, and each parent appears only once across all selections.
			ArrayList rows = new ArrayList();
			JanusRowManager rowManager = this.aR();
			// When selectedItems has no items the result is an empty string and no sorting is done.
			if (this.selectedItems.Count == 0)
				return string.Empty;
			// selectedItems.Sort() runs before the SelectedItems loop. The output order follows the order in
			// which SelectedItems is enumerated.
			this.selectedItems.Sort();
			foreach (GridEXSelectedItem item in this.SelectedItems)
			{
				JanusRow selectedRow = rowManager[item.Position];
				// Rows of type FilterRowDataRow and JanusNewDataRow are skipped, and so are their parents,
				// since the parent walk below is not reached.
				if (selectedRow is FilterRowDataRow || selectedRow is JanusNewDataRow)
					continue;
				if (includeParentRows)
				{
					// Walks upward from the immediate parent until it reaches a JanusRootRow, so
					// the root is never written. Virtual rows, rows for which JanusRowHelper.GetRowState(parent).IsSelected()
					// is true, and rows already collected are left out. Ancestors are appended in
					// the order met, immediate parent first.
					for (JanusRow parent = selectedRow.ParentRow; !(parent is JanusRootRow); parent = parent.ParentRow)
					{
						if (!parent.IsVirtualRow() && !JanusRowHelper.GetRowState(parent).IsSelected() && !rows.Contains(parent))
							rows.Add(parent);
					}
				}
				rows.Add(selectedRow);
			}
			StringBuilder builder = new StringBuilder();
			GridEXTable lastTable = null;
			// first suppresses the delimiter before the first row, so delimiters only separate
			// rows and none trails the text.
			bool first = true;
			foreach (JanusRow row in rows)
			{
				if (!first)
					builder.Append(rowDelimeter);
				else
					first = false;
				// The casts to object make this a reference comparison, so a header is written
				// each time the table differs from the previous row's table. With rows parent,
				// child1, child2, where both children share a child table, headers come before
				// parent and before child1 but not before child2.
				if (includeHeaders && (object)row.Table != (object)lastTable)
				{
					lastTable = (GridEXTable)(object)row.Table;
					// The header step runs only when includeHeaders is true, and a row delimiter
					// follows it only when lastTable.AddHeaders returns true.
					if (lastTable.AddHeaders(builder, columnDelimeter, rowDelimeter))
						builder.Append(rowDelimeter);
				}
				// Each row is converted with g and passed to this.a with false before gridRow.a
				// appends its text, using the same two delimiters as the rest of the output.
				GridEXRow gridRow = this.GetGridEXRow(row);
				this.PrepareRow(gridRow, false);
				gridRow.AppendClipText(builder, columnDelimeter, rowDelimeter);
			}
			return builder.ToString();
		}

        /// <summary>
        /// Returns false only when a ColumnVisibleChanging handler leaves Cancel set. With no
        /// handlers the change is allowed.
        /// </summary>
        internal bool CanChangeColumnVisibility(GridEXColumn column)
        {
            ColumnActionCancelEventArgs e = new ColumnActionCancelEventArgs(column, false);
            this.OnColumnVisibleChanging(e);
            return !e.Cancel;
        }

        /// <summary>
        /// Only raises ColumnVisibleChanged for the column. It neither checks Cancel nor changes
        /// the column itself.
        /// </summary>
        internal void NotifyColumnVisibleChanged(GridEXColumn column)
        {
            ColumnActionEventArgs e = new ColumnActionEventArgs(column);
            this.OnColumnVisibleChanged(e);
        }

		/// <summary>
		/// Creates one GridEXFormatStyle for each predefined style, each owned by this control, and
		/// stores it in the field that the matching read-only property returns. Calling this again
		/// puts new objects in every field, and the properties then return those.
		/// </summary>
		private void CreatePredefinedStyles()
		{
			this.rowFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.RowFormatStyle);
			this.headerFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.HeaderFormatStyle);
			this.rowHeaderFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.RowHeaderFormatStyle);
			this.alternatingRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.AlternatingRowFormatStyle);
			this.groupByBoxFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupByBoxFormatStyle);
			this.groupByBoxInfoFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupByBoxInfoFormatStyle);
			this.groupRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupRowFormatStyle);
			this.groupTotalRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupTotalRowFormatStyle);
			this.totalRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.TotalRowFormatStyle);
			this.newRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.NewRowFormatStyle);
			this.previewRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.PreviewRowFormatStyle);
			this.selectedFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.SelectedFormatStyle);
			this.selectedInactiveFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.SelectedInactiveFormatStyle);
			this.cardCaptionFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.CardCaptionFormatStyle);
			this.cardColumnHeaderFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.CardColumnHeaderFormatStyle);
			this.filterRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.FilterRowFormatStyle);
			this.linkFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.LinkFormatStyle);
			this.rowWithErrorsFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.RowWithErrorsFormatStyle);
			this.tableHeaderFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.TableHeaderFormatStyle);
			this.focusCellFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.FocusCellFormatStyle);
		}

		/// <summary>
		/// Gets or sets the default alpha level (transparency level from 0 to 255) to be used in all 
		/// PredefinedStyles with the Alpha Property set to empty.
		/// </summary>
		[DefaultValue(-1)]
		[Description("Determines the default alpha level used in format styles with Alpha property empty.")]
		[Category("Predefined Styles")]
		public int DefaultAlphaLevel
		{
			get
			{
				return this.defaultAlphaLevel;
			}
			set
			{
				// Accepts -1 through 255, with -1 as the declared default value. Anything outside
				// that range throws ArgumentOutOfRangeException.
				if (value < -1 || value > 255)
				{
					throw new ArgumentOutOfRangeException();
				}
				// Setting the current value again causes no repaint. A real change stores the
				// value and invalidates the whole control, and the other default alpha setters
				// follow the same rule.
				if (value != this.defaultAlphaLevel)
				{
					this.defaultAlphaLevel = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets and sets the default AplhaMode that is used by all PredefinedStyles.
		/// </summary>
		[Description("Determines the default AlphaMode used in format styles with AlphaMode empty.")]
		[DefaultValue(AlphaMode.Opaque)]
		[Category("Predefined Styles")]
		public AlphaMode DefaultAlphaMode
		{
			get
			{
				return this.defaultAlphaMode;
			}
			set
			{
				// Values that are not defined in AlphaMode throw InvalidEnumArgumentException, and
				// this check runs before the Empty test.
				if (!Enum.IsDefined(typeof(AlphaMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				// Empty is rejected because this value is the fallback that GetBackColorAlphaMode
				// and GetForeColorAlphaMode return when their own defaults are Empty, so this
				// setter never stores Empty.
				if (value == AlphaMode.Empty)
				{
					throw new InvalidOperationException("Empty is not a valid option for DefaultAlphaMode.");
				}
				if (value != this.defaultAlphaMode)
				{
					this.defaultAlphaMode = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the default BackColorAlphaMode used in all PredefinedStyles with the BackcolorAlphaMode property set to empty.
		/// </summary>
		[Description("Determines the default BackColorAlphaMode used in format styles with BackColorAlphaMode empty.")]
		[DefaultValue(AlphaMode.Empty)]
		[Category("Predefined Styles")]
		public AlphaMode DefaultBackColorAlphaMode
		{
			get
			{
				return this.defaultBackColorAlphaMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(AlphaMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				// Unlike DefaultAlphaMode, Empty is allowed here. With Empty,
				// GetBackColorAlphaMode uses DefaultAlphaMode instead.
				if (value != this.defaultBackColorAlphaMode)
				{
					this.defaultBackColorAlphaMode = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the default ForeColorAlphaMode used in all PredefinedStyles with the ForecolorAlphaMode property set to empty.
		/// </summary>
		[DefaultValue(AlphaMode.Empty)]
		[Category("Predefined Styles")]
		[Description("Determines the default ForeColorAlphaMode used in format styles with ForeColorAlphaMode empty.")]
		public AlphaMode DefaultForeColorAlphaMode
		{
			get
			{
				return this.defaultForeColorAlphaMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(AlphaMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				// Empty is accepted here too. With Empty, GetForeColorAlphaMode uses
				// DefaultAlphaMode instead.
				if (value != this.defaultForeColorAlphaMode)
				{
					this.defaultForeColorAlphaMode = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Resolves the back-color mode: DefaultBackColorAlphaMode unless it is Empty, otherwise
		/// DefaultAlphaMode. For example, Empty with DefaultAlphaMode set to Opaque yields Opaque.
		/// </summary>
		internal AlphaMode GetBackColorAlphaMode()
		{
			if (this.defaultBackColorAlphaMode == AlphaMode.Empty)
			{
				return this.defaultAlphaMode;
			}
			return this.defaultBackColorAlphaMode;
		}

		/// <summary>
		/// Resolves the fore-color mode the same way, checking DefaultForeColorAlphaMode first and
		/// falling back to DefaultAlphaMode.
		/// </summary>
		internal AlphaMode GetForeColorAlphaMode()
		{
			if (this.defaultForeColorAlphaMode == AlphaMode.Empty)
			{
				return this.defaultAlphaMode;
			}
			return this.defaultForeColorAlphaMode;
		}

		/// <summary>
		/// Gets the format style settings used to draw rows with errors.
		/// </summary>
		[Description("Format settings used to draw rows with errors.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Predefined Styles")]
		public GridEXFormatStyle RowWithErrorsFormatStyle
		{
			get
			{
				// Each style property returns the object made in CreatePredefinedStyles and has no
				// setter. Content serialization makes the designer write the style's settings
				// instead of assigning a new object.
				return this.rowWithErrorsFormatStyle;
			}
		}

		/// <summary>
		/// Determines the FormatStyle used to draw the link columns.
		/// </summary>
		[Category("Predefined Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Format setting used to draw link columns.")]
		public GridEXFormatStyle LinkFormatStyle
		{
			get
			{
				return this.linkFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw cells that have input focus in a GridEX control.
		/// </summary>
		[Category("Predefined Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Format settings used to draw the selected cell in a GridEX control.")]
		public GridEXFormatStyle FocusCellFormatStyle
		{
			get
			{
				return this.focusCellFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw cells in grid rows.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Predefined Styles")]
		[Description("Format settings used to draw cells in grid rows.")]
		public GridEXFormatStyle RowFormatStyle
		{
			get
			{
				return this.rowFormatStyleValue;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw row and column headers.
		/// </summary>
		[Category("Predefined Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Format settings used to draw column and row headers.")]
		public GridEXFormatStyle RowHeaderFormatStyle
		{
			get
			{
				return this.rowHeaderFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw column headers.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Format settings used to draw column and row headers.")]
		[Category("Predefined Styles")]
		public GridEXFormatStyle HeaderFormatStyle
		{
			get
			{
				return this.headerFormatStyleValue;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw table headers.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Predefined Styles")]
		[Description("Format settings used to draw table headers.")]
		public GridEXFormatStyle TableHeaderFormatStyle
		{
			get
			{
				return this.tableHeaderFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw every other row when the AlternatingRows property is set to True.
		/// </summary>
		[Description("Format settings used to draw every other row when AlternatingRows property is true.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Predefined Styles")]
		public GridEXFormatStyle AlternatingRowFormatStyle
		{
			get
			{
				return this.alternatingRowFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw the Group By Box
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Format settings used to draw every the 'Group By Box'.")]
		[Category("Predefined Styles")]
		public GridEXFormatStyle GroupByBoxFormatStyle
		{
			get
			{
				return this.groupByBoxFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw the box with the info text in the Group By Box.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Format settings used to draw the box with the info text in the 'Group By Box'.")]
		[Category("Predefined Styles")]
		public GridEXFormatStyle GroupByBoxInfoFormatStyle
		{
			get
			{
				return this.groupByBoxInfoFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format setting used to draw group rows.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Predefined Styles")]
		[Description("Format setting used to draw group header rows.")]
		public GridEXFormatStyle GroupRowFormatStyle
		{
			get
			{
				// Returns groupRowFormatStyle, the object built for PredefinedStyle.GroupRowFormatStyle. Group
				// total rows use a separate object, groupTotalRowFormatStyle.
				return this.groupRowFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw group total rows.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Format settings used to draw group total rows.")]
		[Category("Predefined Styles")]
		public GridEXFormatStyle GroupTotalRowFormatStyle
		{
			get
			{
				return this.groupTotalRowFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw cells in total rows.
		/// </summary>
		[Category("Predefined Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Format settings used to draw cells in total rows.")]
		public GridEXFormatStyle TotalRowFormatStyle
		{
			get
			{
				return this.totalRowFormatStyle;
			}
		}
		
		/// <summary>
		/// Gets the format style settings used to draw cells in the New Record row, at the top of the GridEX control.
		/// </summary>
		[Category("Predefined Styles")]
		[Description("Format settings used to draw cells in the new row at the top of the control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridEXFormatStyle NewRowFormatStyle
		{
			get
			{
				return this.newRowFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw cells in preview rows.
		/// </summary>
		[Category("Predefined Styles")]
		[Description("format settings used to draw preview rows.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridEXFormatStyle PreviewRowFormatStyle
		{
			get
			{
				return this.previewRowFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw selected rows.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Predefined Styles")]
		[Description("Format settings used to draw selected rows.")]
		public GridEXFormatStyle SelectedFormatStyle
		{
			get
			{
				return this.selectedFormatStyleValue;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw selected rows when the GridEX control is not focused.
		/// </summary>
		[Category("Predefined Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Format settings used to draw selected rows when GridEX control is not focused.")]
		public GridEXFormatStyle SelectedInactiveFormatStyle
		{
			get
			{
				return this.selectedInactiveFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw captions in cards.
		/// </summary>
		[Description("Format settings used to draw captions in cards.")]
		[Category("Predefined Styles")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridEXFormatStyle CardCaptionFormatStyle
		{
			get
			{
				return this.cardCaptionFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw column headers in cards.
		/// </summary>
		[Category("Predefined Styles")]
		[Description("Format settings used to draw column headers in cards.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridEXFormatStyle CardColumnHeaderFormatStyle
		{
			get
			{
				return this.cardColumnHeaderFormatStyle;
			}
		}

		/// <summary>
		/// Gets the format style settings used to draw cells in the Filter Rows.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Format settings used to draw cells in the filter row.")]
		[Category("Predefined Styles")]
		public GridEXFormatStyle FilterRowFormatStyle
		{
			get
			{
				// Filter-row cells take their settings from filterRowFormatStyle, which CreatePredefinedStyles
				// fills with PredefinedStyle.FilterRowFormatStyle.
				return this.filterRowFormatStyle;
			}
		}
	}
}
