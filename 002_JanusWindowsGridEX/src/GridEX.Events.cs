/*
 * Declares the grid's public events and the protected methods that raise them. Every event stores
 * its handlers in the control's Events list under its own key field, and each raise method looks
 * the delegate up with as, so with no subscribers the lookup is null and nothing is called.
 * Cancelable events let handlers set e.Cancel, which the grid reads back after raising. A few
 * raise methods do more: the edit-mode one swaps the edit box's context menu, the row formatting
 * and loading ones set flags on the row around the handler call and discard handler exceptions,
 * and the internal child-list method turns a handler's answer into an IList for the grid.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Janus.Jdo2008Library;
using Janus.Windows.Common;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Export;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Printing;
using Janus.Windows.UI;
using Janus.Windows.Common.Printing;


namespace Janus.Windows.GridEX
{
    public partial class GridEX 
    {
        #region Event Handlers
        /// <summary>
        /// Custom add and remove accessors store handlers in the shared Events list instead of a
        /// field per event, so an event with no subscribers costs no delegate storage.
        /// </summary>
        public event RowActionCancelEventHandler DeletingRecord
        {
            add
            {
                this.Events.AddHandler(__DeletingRecord, value);
            }
            remove
            {
                this.Events.RemoveHandler(__DeletingRecord, value);
            }
        }

        /// <summary>
        /// Handlers can set e.Cancel to stop the deletion of this row; the caller reads the flag
        /// after this returns. Overrides should call the base method, or subscribers are not
        /// notified.
        /// </summary>
        protected virtual void OnDeletingRecord(RowActionCancelEventArgs e)
        {
            RowActionCancelEventHandler eh =this.Events[__DeletingRecord] as RowActionCancelEventHandler;
            if (eh != null)
                eh(this, e);
        }

        public event ParseEditValueEventHandler ParseEditValue
        {
            add
            {
                this.Events.AddHandler(__ParseEditValue, value);
            }
            remove
            {
                this.Events.RemoveHandler(__ParseEditValue, value);
            }
        }

        /// <summary>
        /// Gives handlers the ParseEditValueEventArgs raised by the grid; whatever they write into
        /// it is read back by the grid after the call.
        /// </summary>
        protected virtual void OnParseEditValue(ParseEditValueEventArgs e)
        {
            ParseEditValueEventHandler eh =this.Events[__ParseEditValue] as ParseEditValueEventHandler;
            if (eh != null)
                eh(this, e);
        }

        public event ColumnActionCancelEventHandler ColumnVisibleChanging
        {
            add
            {
                this.Events.AddHandler(__ColumnVisibleChanging, value);
            }
            remove
            {
                this.Events.RemoveHandler(__ColumnVisibleChanging, value);
            }
        }

        /// <summary>
        /// Called by the internal OnColumnVisibleChanging(GridEXColumn), which turns e.Cancel into
        /// its boolean result.
        /// </summary>
        protected virtual void OnColumnVisibleChanging(ColumnActionCancelEventArgs e)
        {
            ColumnActionCancelEventHandler eh =this.Events[__ColumnVisibleChanging] as ColumnActionCancelEventHandler;
            if (eh != null)
                eh(this, e);
        }

        public event ColumnActionEventHandler ColumnVisibleChanged
        {
            add
            {
                this.Events.AddHandler(__ColumnVisibleChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(__ColumnVisibleChanged, value);
            }
        }

        /// <summary>
        /// Raised through the internal OnColumnVisibleChanged(GridEXColumn), after the visibility
        /// change has been allowed.
        /// </summary>
        protected virtual void OnColumnVisibleChanged(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh =this.Events[__ColumnVisibleChanged] as ColumnActionEventHandler;
            if (eh != null)
                eh(this, e);
        }

        public event EventHandler FieldChooserClosed
        {
            add
            {
                this.Events.AddHandler(__FieldChooserClosed, value);
            }
            remove
            {
                this.Events.RemoveHandler(__FieldChooserClosed, value);
            }
        }

        /// <summary>
        /// Carries plain EventArgs; no data about the closed chooser is passed.
        /// </summary>
        protected virtual void OnFieldChooserClosed(EventArgs e)
        {
            EventHandler eh =this.Events[__FieldChooserClosed] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

        public event RowActionEventHandler RowDoubleClick
        {
            add
            {
                this.Events.AddHandler(__RowDoubleClick, value);
            }
            remove
            {
                this.Events.RemoveHandler(__RowDoubleClick, value);
            }
        }

        /// <summary>
        /// The row arrives in RowActionEventArgs; there is no cancel flag, so handlers only react
        /// to the double click.
        /// </summary>
        protected virtual void OnRowDoubleClick(RowActionEventArgs e)
        {
            RowActionEventHandler eh =this.Events[__RowDoubleClick] as RowActionEventHandler;
            if (eh != null)
                eh(this, e);
        }

        public event EventHandler EditModeChanged
        {
            add
            {
                this.Events.AddHandler(__EditModeChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(__EditModeChanged, value);
            }
        }

        /// <summary>
        /// Before notifying subscribers, gives the edit text box a new empty ContextMenu, which
        /// replaces the text box's default edit menu. This is skipped while updatingBiding is set
        /// or when no edit box exists, and runs again on every call, so each edit-mode change
        /// installs a fresh empty menu.
        /// </summary>
        protected virtual void OnEditModeChanged(EventArgs e)
        {
            if (!this.updatingBiding && this.EditTextBox != null)
                ((Control)this.EditTextBox).ContextMenu = new ContextMenu();


            // Subscribers run after the menu swap, so by the time a handler sees the event the
            // edit box already has the empty menu.
            EventHandler eh =this.Events[__EditModeChanged] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Event fired when a row is loading the list of one of its child tables")]
        public event GetChildListEventHandler GetChildList
        {
            add
            {
                this.Events.AddHandler(__GetChildList, value);
            }
            remove
            {
                this.Events.RemoveHandler(__GetChildList, value);
            }
        }

        /// <summary>
        /// Handlers supply the list by setting ChildList on the args; if none does, it stays as the
        /// args constructor left it.
        /// </summary>
        protected virtual void OnGetChildList(GetChildListEventArgs e)
        {
            GetChildListEventHandler eh =this.Events[__GetChildList] as GetChildListEventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Looks up the row at position, asks handlers for that row's list in childTable, then
        /// adapts the answer. A DataTable is not an IList, so it is wrapped in a new DataView; any
        /// other value is cast directly. A null answer comes back as null, and an object that is
        /// neither a DataTable nor an IList makes the cast throw InvalidCastException.
        /// </summary>
        internal IList OnGetChildList(JNSBF position, GridEXTable childTable)
        {
            GridEXRow row = this.GetRow(position);
            GetChildListEventArgs args = new GetChildListEventArgs(row, childTable);
            this.OnGetChildList(args);

            if (args.ChildList is DataTable)
                return new DataView((DataTable) args.ChildList);
            else
                return (IList) args.ChildList;
        }

        [Description("Event fired when a row is dragged in the control")]
        public event RowDragEventHandler RowDrag
        {
            add
            {
                this.Events.AddHandler(__RowDrag, value);
            }
            remove
            {
                this.Events.RemoveHandler(__RowDrag, value);
            }
        }

        /// <summary>
        /// The drag data and row travel in RowDragEventArgs; this method only forwards them to
        /// subscribers.
        /// </summary>
        protected virtual void OnRowDrag(RowDragEventArgs e)
        {
            RowDragEventHandler eh =this.Events[__RowDrag] as RowDragEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Event fired when the control can not commit changes in a cell because the text entered by the user does not match the input mask defined for the cell.")]
        public event InputMaskErrorEventHandler InputMaskError
        {
            add
            {
                this.Events.AddHandler(__InputMaskError, value);
            }
            remove
            {
                this.Events.RemoveHandler(__InputMaskError, value);
            }
        }

        /// <summary>
        /// Raised when text in a cell fails its input mask; handlers receive the details in
        /// InputMaskErrorEventArgs.
        /// </summary>
        protected virtual void OnInputMaskError(InputMaskErrorEventArgs e)
        {
            InputMaskErrorEventHandler eh =this.Events[__InputMaskError] as InputMaskErrorEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Event fired when the value in the current cell has changed.")]
        public event ColumnActionEventHandler CellValueChanged
        {
            add
            {
                this.Events.AddHandler(__CellValueChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(__CellValueChanged, value);
            }
        }

        /// <summary>
        /// Uses the same ColumnActionEventArgs as CellEdited and CellUpdated, so handlers learn
        /// only which column the change concerns.
        /// </summary>
        protected virtual void OnCellValueChanged(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh =this.Events[__CellValueChanged] as ColumnActionEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Event fired when the changes in a cell are about to be canceled by the user.")]
        public event ColumnActionCancelEventHandler CancelingCellEdit
        {
            add
            {
                this.Events.AddHandler(__CancelingCellEdit, value);
            }
            remove
            {
                this.Events.RemoveHandler(__CancelingCellEdit, value);
            }
        }

        /// <summary>
        /// Paired with CellEditCanceled: this one is cancelable, and a handler setting e.Cancel is
        /// meant to keep the edit alive, so CellEditCanceled is expected only when nobody cancels.
        /// </summary>
        protected virtual void OnCancelingCellEdit(ColumnActionCancelEventArgs e)
        {
            ColumnActionCancelEventHandler eh =this.Events[__CancelingCellEdit] as ColumnActionCancelEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Event fired when the changes in a cell are canceled by the user.")]
        public event ColumnActionEventHandler CellEditCanceled
        {
            add
            {
                this.Events.AddHandler(__CellEditCanceled, value);
            }
            remove
            {
                this.Events.RemoveHandler(__CellEditCanceled, value);
            }
        }

        /// <summary>
        /// The non-cancelable half of the cell-cancel pair, raised after the edit has been undone.
        /// </summary>
        protected virtual void OnCellEditCanceled(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh =this.Events[__CellEditCanceled] as ColumnActionEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Event fired when the changes in a row are about to be canceled by the user.")]
        public event RowActionCancelEventHandler CancelingRowEdit
        {
            add
            {
                this.Events.AddHandler(__CancelingRowEdit, value);
            }
            remove
            {
                this.Events.RemoveHandler(__CancelingRowEdit, value);
            }
        }

        /// <summary>
        /// Row-level counterpart of OnCancelingCellEdit; e.Cancel lets handlers keep the row's
        /// pending changes.
        /// </summary>
        protected virtual void OnCancelingRowEdit(RowActionCancelEventArgs e)
        {
            RowActionCancelEventHandler eh =this.Events[__CancelingRowEdit] as RowActionCancelEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Event fired when the changes in a row are canceled by the user.")]
        public event RowActionEventHandler RowEditCanceled
        {
            add
            {
                this.Events.AddHandler(__RowEditCanceled, value);
            }
            remove
            {
                this.Events.RemoveHandler(__RowEditCanceled, value);
            }
        }

        /// <summary>
        /// Raised after the row's pending changes have been discarded; handlers cannot reverse it.
        /// </summary>
        protected virtual void OnRowEditCanceled(RowActionEventArgs e)
        {
            RowActionEventHandler eh =this.Events[__RowEditCanceled] as RowActionEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Event fired when the GridEX control is about to add a new row.")]
        public event GetNewRowEventHandler GetNewRow
        {
            add
            {
                this.Events.AddHandler(__GetNewRow, value);
            }
            remove
            {
                this.Events.RemoveHandler(__GetNewRow, value);
            }
        }

        /// <summary>
        /// Handlers receive GetNewRowEventArgs when the grid is about to add a row and can fill it
        /// in for the grid to use.
        /// </summary>
        protected virtual void OnGetNewRow(GetNewRowEventArgs e)
        {
            GetNewRowEventHandler eh =this.Events[__GetNewRow] as GetNewRowEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Occurs when the GridEX control is about to add a new row.")]
        public event RowActionEventHandler FirstChange
        {
            add
            {
                this.Events.AddHandler(__FirstChange, value);
            }
            remove
            {
                this.Events.RemoveHandler(__FirstChange, value);
            }
        }

        /// <summary>
        /// Despite its description, the args hold a row and no cancel flag; handlers can only
        /// react.
        /// </summary>
        protected virtual void OnFirstChange(RowActionEventArgs e)
        {
            RowActionEventHandler eh =this.Events[__FirstChange] as RowActionEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Occurs when the RowCount property changes.")]
        public event EventHandler RowCountChanged
        {
            add
            {
                this.Events.AddHandler(__RowCountChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(__RowCountChanged, value);
            }
        }

        /// <summary>
        /// Plain EventArgs: handlers must read RowCount themselves to learn the new value.
        /// </summary>
        protected virtual void OnRowCountChanged(EventArgs e)
        {
            EventHandler eh = this.Events[__RowCountChanged] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Occurs each time a GridEXRow is loaded for display")]
        public event RowLoadEventHandler FormattingRow
        {
            add
            {
                this.Events.AddHandler(__FormattingRow, value);
            }
            remove
            {
                this.Events.RemoveHandler(__FormattingRow, value);
            }
        }

        /// <summary>
        /// Sets Row.Formatting only while handlers run; the finally block clears it even when a
        /// handler throws, and the empty catch discards that exception so the remaining handlers in
        /// the delegate are skipped but the caller continues. With no subscribers the flag is never
        /// touched.
        /// </summary>
        protected virtual void OnFormattingRow(RowLoadEventArgs e)
        {
            RowLoadEventHandler eh =this.Events[__FormattingRow] as RowLoadEventHandler;
            if (eh != null)
            {
                try
                {
                    e.Row.Formatting = true;
                    eh(this, e);
                }
                catch
                {}
                finally
                {
                    e.Row.Formatting = false;
                }
            }
        }

        [Description("Occurs each time a GridEXRow is loaded.")]
        public event RowLoadEventHandler LoadingRow
        {
            add
            {
                this.Events.AddHandler(__LoadingRow, value);
            }
            remove
            {
                this.Events.RemoveHandler(__LoadingRow, value);
            }
        }

        /// <summary>
        /// Sets Row.Loading for the handler call, then clears DataChanged on every changed cell and
        /// on the row, so values written by handlers while the row loads do not leave it marked as
        /// changed. The final reset of Loading sits in a finally block, so it runs even when a
        /// handler throws. With no subscribers nothing here runs.
        /// </summary>
        protected virtual void OnLoadingRow(RowLoadEventArgs e)
        {
            RowLoadEventHandler eh =this.Events[__LoadingRow] as RowLoadEventHandler;
            if (eh != null)
            {
                try
                {
                    e.Row.Loading = true;
                    try
                    {
                        eh(this, e);
                    }
                    catch
                    {}
                    // Only cells whose DataChanged is true are reset; the row flag is reset
                    // unconditionally afterwards.
                    foreach (GridEXCell c in e.Row.Cells)
                    {
                        if (c.DataChanged)
                            c.SetDataChanged(false);
                    }
                    e.Row.SetDataChanged(false);
                }
                catch
                {}
                finally
                {
                    e.Row.Loading = false;
                }
            }
        }

        [Description("Occurs after cell edition ends.")]
        public event ColumnActionEventHandler CellEdited
        {
            add
            {
                this.Events.AddHandler(__CellEdited, value);
            }
            remove
            {
                this.Events.RemoveHandler(__CellEdited, value);
            }
        }

        /// <summary>
        /// Raised when cell editing ends, with the column in the args and no cancel flag.
        /// </summary>
        protected virtual void OnCellEdited(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh =this.Events[__CellEdited] as ColumnActionEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Occurs before the user enters edit mode by typing a character or clicking in a cell.")]
        public event EditingCellEventHandler EditingCell
        {
            add
            {
                this.Events.AddHandler(__EditingCell, value);
            }
            remove
            {
                this.Events.RemoveHandler(__EditingCell, value);
            }
        }

        /// <summary>
        /// Raised before edit mode starts; handlers work with EditingCellEventArgs, which the grid
        /// reads back afterwards.
        /// </summary>
        protected virtual void OnEditingCell(EditingCellEventArgs e)
        {
            EditingCellEventHandler eh =this.Events[__EditingCell] as EditingCellEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Occurs before a column is moved by the user.")]
        public event MovingColumnEventHandler MovingColumn
        {
            add
            {
                this.Events.AddHandler(__MovingColumn, value);
            }
            remove
            {
                this.Events.RemoveHandler(__MovingColumn, value);
            }
        }

        /// <summary>
        /// The before half of a pair with ColumnMoved; handlers inspect the planned move in
        /// MovingColumnEventArgs before it happens.
        /// </summary>
        protected virtual void OnMovingColumn(MovingColumnEventArgs e)
        {
            MovingColumnEventHandler eh =this.Events[__MovingColumn] as MovingColumnEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Occurs after a column has been moved by the user.")]
        public event ColumnActionEventHandler ColumnMoved
        {
            add
            {
                this.Events.AddHandler(__ColumnMoved, value);
            }
            remove
            {
                this.Events.RemoveHandler(__ColumnMoved, value);
            }
        }

        /// <summary>
        /// Raised after the move, with only the moved column in the args.
        /// </summary>
        protected virtual void OnColumnMoved(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh =this.Events[__ColumnMoved] as ColumnActionEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Occurs after changes in a cell are copied into the row's buffer.")]
        public event ColumnActionEventHandler CellUpdated
        {
            add
            {
                this.Events.AddHandler(__CellUpdated, value);
            }
            remove
            {
                this.Events.RemoveHandler(__CellUpdated, value);
            }
        }

        /// <summary>
        /// Second half of the UpdatingCell and CellUpdated pair, raised once the cell's value is in
        /// the row buffer.
        /// </summary>
        protected virtual void OnCellUpdated(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh =this.Events[__CellUpdated] as ColumnActionEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Occurs before updating the changes in a cell to the row's buffer")]
        public event UpdatingCellEventHandler UpdatingCell
        {
            add
            {
                this.Events.AddHandler(__UpdatingCell, value);
            }
            remove
            {
                this.Events.RemoveHandler(__UpdatingCell, value);
            }
        }

        /// <summary>
        /// Raised before the cell value is copied into the row buffer; handlers get
        /// UpdatingCellEventArgs and the grid reads it back after they return.
        /// </summary>
        protected virtual void OnUpdatingCell(UpdatingCellEventArgs e)
        {
            UpdatingCellEventHandler eh =this.Events[__UpdatingCell] as UpdatingCellEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Occurs as the result of an error when updating a row.")]
        public event ErrorEventHandler Error
        {
            add
            {
                this.Events.AddHandler(__Error, value);
            }
            remove
            {
                this.Events.RemoveHandler(__Error, value);
            }
        }

        /// <summary>
        /// ErrorEventArgs here is the grid's own type from its namespace, raised when updating a
        /// row fails.
        /// </summary>
        protected virtual void OnError(ErrorEventArgs e)
        {
            ErrorEventHandler eh =this.Events[__Error] as ErrorEventHandler;
            if (eh != null)
                eh(this, e);
        }

        [Description("Occurs before one or more rows are about to be deleted.")]
        public event CancelEventHandler DeletingRecords
        {
            add
            {
                this.Events.AddHandler(__DeletingRecords, value);
            }
            remove
            {
                this.Events.RemoveHandler(__DeletingRecords, value);
            }
        }

        /// <summary>
        /// Uses the general CancelEventArgs with no row data, unlike DeletingRecord; setting
        /// e.Cancel asks the grid to keep all the rows in that deletion.
        /// </summary>
        protected virtual void OnDeletingRecords(CancelEventArgs e)
        {
            CancelEventHandler eh =this.Events[__DeletingRecords] as CancelEventHandler;
            if (eh != null)
                eh(this, e);
        }
        #endregion
    }
}
