using System;
using System.Drawing.Printing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Export;
using Janus.Windows.GridEX.Internal;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.Xml;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using System.Security.Permissions;
using Janus.Windows.GridEX.EditControls;
namespace Janus.Windows.GridEX
{
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl
    {
        #region Predefined Styles

        [Description("Format settings used to draw group total rows.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Predefined Styles")]
        public GridEXFormatStyle GroupTotalRowFormatStyle
        {
            get { return groupTotalRowFormatStyle; }
        }

        [Description("Format settings used to draw cells in total rows.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Predefined Styles")]
        public GridEXFormatStyle TotalRowFormatStyle
        {
            get { return totalRowFormatStyle; }
        }

        [Description("Format settings used to draw cells in the new row at the top of the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Predefined Styles")]
        public GridEXFormatStyle NewRowFormatStyle
        {
            get { return newRowFormatStyle; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Predefined Styles")]
        [Description("format settings used to draw preview rows.")]
        public GridEXFormatStyle PreviewRowFormatStyle
        {
            get { return previewRowFormatStyle; }
        }

        [Category("Predefined Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Format settings used to draw selected rows.")]
        public GridEXFormatStyle SelectedFormatStyle
        {
            get { return selectedFormatStyle; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Format settings used to draw selected rows when GridEX control is not focused.")]
        [Category("Predefined Styles")]
        public GridEXFormatStyle SelectedInactiveFormatStyle
        {
            get { return selectedInactiveFormatStyle; }
        }

        [Category("Predefined Styles")]
        [Description("Format settings used to draw captions in cards.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridEXFormatStyle CardCaptionFormatStyle
        {
            get { return cardCaptionFormatStyle; }
        }

        [Description("Format settings used to draw column headers in cards.")]
        [Category("Predefined Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridEXFormatStyle CardColumnHeaderFormatStyle
        {
            get { return cardColumnHeaderFormatStyle; }
        }

        [Category("Predefined Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridEXFormatStyle FilterRowFormatStyle
        {
            get { return filterRowFormatStyle; }
        }

        #endregion

        #region Public EVENTS

        /// <summary>
        /// Occurs when the RowCount property changes.
        /// </summary>
        [
        Description("Occurs when the RowCount property changes."),
        ]
        public event EventHandler RowCountChanged
        {
            add { Events.AddHandler(EventRowCountChanged, value); }
            remove { Events.RemoveHandler(EventRowCountChanged, value); }
        }

        /// <summary>
        /// Raises the RowCountChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnRowCountChanged(EventArgs e)
        {
            EventHandler eh = (EventHandler)(Events[EventRowCountChanged]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs each time a GridEXRow is loaded for display
        /// </summary>
        [Description("Occurs each time a GridEXRow is loaded for display")]
        public event RowLoadEventHandler FormattingRow
        {
            add { Events.AddHandler(EventFormattingRow, value); }
            remove { Events.RemoveHandler(EventFormattingRow, value); }
        }
        protected virtual void OnFormattingRow(RowLoadEventArgs e)
        {
            RowLoadEventHandler eh = (RowLoadEventHandler)(Events[EventFormattingRow]);
            if (eh != null)
            {
                try
                {
                    e.Row.Formatting = true;
                    eh(this, e);
                }
                catch
                {
                }
                finally
                {
                    e.Row.Formatting = false;
                }
            }
        }


        /// <summary>
        /// Occurs each time a GridEXRow is loaded.
        /// </summary>
        [Description("Occurs each time a GridEXRow is loaded.")]
        public event RowLoadEventHandler LoadingRow
        {
            add { Events.AddHandler(EventLoadingRow, value); }
            remove { Events.RemoveHandler(EventLoadingRow, value); }
        }
        protected virtual void OnLoadingRow(RowLoadEventArgs e)
        {
            RowLoadEventHandler eh = (RowLoadEventHandler)(Events[EventLoadingRow]);
            if (eh != null)
            {
                try
                {
                    e.Row.Loading = true;
                    eh(this, e);
                }
                catch
                {
                }
                finally
                {
                    e.Row.Loading = false;
                }
            }
        }

        /// <summary>
        /// Occurs after a cell value has changed.
        /// </summary>
        public event ColumnActionEventHandler CellValueChanged
        {
            add { Events.AddHandler(EventCellValueChanged, value); }
            remove { Events.RemoveHandler(EventCellValueChanged, value); }
        }

        /// <summary>
        /// Raises the CellValueChanged event.
        /// </summary>
        /// <param name="e">A ColumnActionEventArgs that contains the event data.</param>
        protected virtual void OnCellValueChanged(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh = (ColumnActionEventHandler)(Events[EventCellValueChanged]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs after cell edition ends.
        /// </summary>
        [Description("Occurs after cell edition ends.")]
        public event ColumnActionEventHandler CellEdited
        {
            add { Events.AddHandler(EventCellEdited, value); }
            remove { Events.RemoveHandler(EventCellEdited, value); }
        }

        /// <summary>
        /// Raises the CellEdited event.
        /// </summary>
        /// <param name="e">A ColumnActionEventArgs that contains the event data.</param>
        protected virtual void OnCellEdited(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh = (ColumnActionEventHandler)(Events[EventCellEdited]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before the user enters edit mode by typing a character or clicking in a cell.
        /// </summary>
        [Description("Occurs before the user enters edit mode by typing a character or clicking in a cell.")]
        public event EditingCellEventHandler EditingCell
        {
            add { Events.AddHandler(EventEditingCell, value); }
            remove { Events.RemoveHandler(EventEditingCell, value); }
        }

        /// <summary>
        /// Raises the EditingCell event.
        /// </summary>
        /// <param name="e">An EditingCellEventArgs that contains the event data.</param>
        protected virtual void OnEditingCell(EditingCellEventArgs e)
        {
            EditingCellEventHandler eh = (EditingCellEventHandler)(Events[EventEditingCell]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before a column is moved by the user.
        /// </summary>
        [Description("Occurs before a column is moved by the user.")]
        public event MovingColumnEventHandler MovingColumn
        {
            add { Events.AddHandler(EventMovingColumn, value); }
            remove { Events.RemoveHandler(EventMovingColumn, value); }
        }

        /// <summary>
        /// Raises the MovingColumn event.
        /// </summary>
        /// <param name="e">A MovingColumnEventArgs that contains the event data.</param>
        protected virtual void OnMovingColumn(MovingColumnEventArgs e)
        {
            MovingColumnEventHandler eh = (MovingColumnEventHandler)(Events[EventMovingColumn]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs after a column has been moved by the user.
        /// </summary>
        [Description("Occurs after a column has been moved by the user.")]
        public event ColumnActionEventHandler ColumnMoved
        {
            add { Events.AddHandler(EventColumnMoved, value); }
            remove { Events.RemoveHandler(EventColumnMoved, value); }
        }

        /// <summary>
        /// Raises the ColumnMoved event.
        /// </summary>
        /// <param name="e">A ColumnActionEventArgs that contains the event data.</param>
        protected virtual void OnColumnMoved(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh = (ColumnActionEventHandler)(Events[EventColumnMoved]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before the editing of a cell is cancelled.
        /// </summary>
        public event ColumnActionCancelEventHandler CancelingCellEdit
        {
            add { Events.AddHandler(EventCancelingCellEdit, value); }
            remove { Events.RemoveHandler(EventCancelingCellEdit, value); }
        }

        /// <summary>
        /// Raises the CancelingCellEdit event.
        /// </summary>
        /// <param name="e">A ColumnActionCancelEventArgs that contains the event data.</param>
        protected virtual void OnCancelingCellEdit(ColumnActionCancelEventArgs e)
        {
            ColumnActionCancelEventHandler eh = (ColumnActionCancelEventHandler)(Events[EventCancelingCellEdit]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs after a cell edit operation has been cancelled.
        /// </summary>
        public event ColumnActionEventHandler CellEditCanceled
        {
            add { Events.AddHandler(EventCellEditCanceled, value); }
            remove { Events.RemoveHandler(EventCellEditCanceled, value); }
        }

        /// <summary>
        /// Raises the CellEditCanceled event.
        /// </summary>
        /// <param name="e">A ColumnActionEventArgs that contains the event data.</param>
        protected virtual void OnCellEditCanceled(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh = (ColumnActionEventHandler)(Events[EventCellEditCanceled]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before the editing of a row is cancelled.
        /// </summary>
        public event RowActionCancelEventHandler CancelingRowEdit
        {
            add { Events.AddHandler(EventCancelingRowEdit, value); }
            remove { Events.RemoveHandler(EventCancelingRowEdit, value); }
        }

        /// <summary>
        /// Raises the CancelingRowEdit event.
        /// </summary>
        /// <param name="e">A RowActionCancelEventArgs that contains the event data.</param>
        protected virtual void OnCancelingRowEdit(RowActionCancelEventArgs e)
        {
            RowActionCancelEventHandler eh = (RowActionCancelEventHandler)(Events[EventCancelingRowEdit]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs after a row edit operation has been cancelled.
        /// </summary>
        public event RowActionEventHandler RowEditCanceled
        {
            add { Events.AddHandler(EventRowEditCanceled, value); }
            remove { Events.RemoveHandler(EventRowEditCanceled, value); }
        }

        /// <summary>
        /// Raises the RowEditCanceled event.
        /// </summary>
        /// <param name="e">A RowActionEventArgs that contains the event data.</param>
        protected virtual void OnRowEditCanceled(RowActionEventArgs e)
        {
            RowActionEventHandler eh = (RowActionEventHandler)(Events[EventRowEditCanceled]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when the GridEX control is about to add a new row.
        /// </summary>
        public event GetNewRowEventHandler GetNewRow
        {
            add { Events.AddHandler(EventGetNewRow, value); }
            remove { Events.RemoveHandler(EventGetNewRow, value); }
        }

        /// <summary>
        /// Raises the GetNewRow event.
        /// </summary>
        /// <param name="e">A GetNewRowEventArgs that contains the event data.</param>
        protected virtual void OnGetNewRow(GetNewRowEventArgs e)
        {
            GetNewRowEventHandler eh = (GetNewRowEventHandler)(Events[EventGetNewRow]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when the GridEX control is about to add a new row.
        /// </summary>
        [Description("Occurs when the GridEX control is about to add a new row.")]
        public event RowActionEventHandler FirstChange
        {
            add { Events.AddHandler(EventFirstChange, value); }
            remove { Events.RemoveHandler(EventFirstChange, value); }
        }

        /// <summary>
        /// Raises the FirstChange event.
        /// </summary>
        /// <param name="e">A RowActionEventArgs that contains the event data.</param>
        protected virtual void OnFirstChange(RowActionEventArgs e)
        {
            RowActionEventHandler eh = (RowActionEventHandler)(Events[EventFirstChange]);
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Occurs after the cell's changes are copied into the row buffer.
        /// </summary>
        [Description("Occurs after changes in a cell are copied into the row's buffer.")]
        public event ColumnActionEventHandler CellUpdated
        {
            add { Events.AddHandler(EventCellUpdated, value); }
            remove { Events.RemoveHandler(EventCellUpdated, value); }
        }

        /// <summary>
        /// Raises the CellUpdated event.
        /// </summary>
        /// <param name="e">A ColumnActionEventArgs that contains the event data.</param>
        protected virtual void OnCellUpdated(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh = (ColumnActionEventHandler)(Events[EventCellUpdated]);
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Occurs before updating the changes in a cell to the row's buffer
        /// </summary>
        [Description("Occurs before updating the changes in a cell to the row's buffer")]
        public event UpdatingCellEventHandler UpdatingCell
        {
            add { Events.AddHandler(EventUpdatingCell, value); }
            remove { Events.RemoveHandler(EventUpdatingCell, value); }
        }

        /// <summary>
        /// Raises the UpdatingCell event.
        /// </summary>
        /// <param name="e">A UpdatingCellEventArgs that contains the event data.</param>
        protected virtual void OnUpdatingCell(UpdatingCellEventArgs e)
        {
            UpdatingCellEventHandler eh = (UpdatingCellEventHandler)(Events[EventUpdatingCell]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs as the result of an error when updating a row.
        /// </summary>
        [Description("Occurs as the result of an error when updating a row.")]
        public event ErrorEventHandler Error
        {
            add { Events.AddHandler(EventError, value); }
            remove { Events.RemoveHandler(EventError, value); }
        }

        /// <summary>
        /// Raises the Error event.
        /// </summary>
        /// <param name="e">A ErrorEventArgs that contains the event data.</param>
        protected virtual void OnError(ErrorEventArgs e)
        {
            ErrorEventHandler eh = (ErrorEventHandler)(Events[EventError]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before changes in the groups collection are applied.
        /// </summary>
        [Description("Occurs before changes in the groups collection are applied.")]
        public event GroupsChangingEventHandler GroupsChanging
        {
            add { Events.AddHandler(EventGroupsChanging, value); }
            remove { Events.RemoveHandler(EventGroupsChanging, value); }
        }

        /// <summary>
        /// Raises the GroupsChanging event.
        /// </summary>
        /// <param name="e">A GroupsChangingEventArgs that contains the event data.</param>
        protected virtual void OnGroupsChanging(GroupsChangingEventArgs e)
        {
            GroupsChangingEventHandler eh = (GroupsChangingEventHandler)(Events[EventGroupsChanging]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs after a change in the groups collection has been commited.
        /// </summary>
        [Description("Occurs after a change in the groups collection has been commited.")]
        public event GroupsChangedEventHandler GroupsChanged
        {
            add { Events.AddHandler(EventGroupsChanged, value); }
            remove { Events.RemoveHandler(EventGroupsChanged, value); }
        }

        /// <summary>
        /// Raises the GroupsChanged event.
        /// </summary>
        /// <param name="e">A GroupsChangedEventArgs that contains the event data.</param>
        protected virtual void OnGroupsChanged(GroupsChangedEventArgs e)
        {
            GroupsChangedEventHandler eh = (GroupsChangedEventHandler)(Events[EventGroupsChanged]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs after a change in the SortKeys collection has been commited.
        /// </summary>
        [Description("Occurs after a change in the SortKeys collection has been commited.")]
        public event EventHandler SortKeysChanged
        {
            add { Events.AddHandler(EventSortKeysChanged, value); }
            remove { Events.RemoveHandler(EventSortKeysChanged, value); }
        }

        /// <summary>
        /// Raises the SortKeysChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnSortKeysChanged(EventArgs e)
        {
            EventHandler eh = (EventHandler)(Events[EventSortKeysChanged]);
            if (eh != null)
                eh(this, e);
        }


        /// <summary>
        /// Occurs after a record changes in a record have been passed to the datasource.
        /// </summary>
        [Description("Occurs after a record changes in a record have been passed to the datasource.")]
        public event EventHandler RecordUpdated
        {
            add { Events.AddHandler(EventRecordUpdated, value); }
            remove { Events.RemoveHandler(EventRecordUpdated, value); }
        }

        /// <summary>
        /// Raises the RecordUpdated event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnRecordUpdated(EventArgs e)
        {
            EventHandler eh = (EventHandler)(Events[EventRecordUpdated]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs After a new record has been added to the datasource.
        /// </summary>
        [Description("Occurs After a new record has been added to the datasource.")]
        public event EventHandler RecordAdded
        {
            add { Events.AddHandler(EventRecordAdded, value); }
            remove { Events.RemoveHandler(EventRecordAdded, value); }
        }

        /// <summary>
        /// Raises the RecordAdded event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnRecordAdded(EventArgs e)
        {
            EventHandler eh = (EventHandler)(Events[EventRecordAdded]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before the changes made by the user are committed to the datasource.
        /// </summary>
        [Description("Occurs before the changes made by the user are committed to the datasource.")]
        public event CancelEventHandler UpdatingRecord
        {
            add { Events.AddHandler(EventUpdatingRecord, value); }
            remove { Events.RemoveHandler(EventUpdatingRecord, value); }
        }

        /// <summary>
        /// Raises the UpdatingRecord event.
        /// </summary>
        /// <param name="e">A CancelEventArgs that contains the event data.</param>
        protected virtual void OnUpdatingRecord(CancelEventArgs e)
        {
            CancelEventHandler eh = (CancelEventHandler)(Events[EventUpdatingRecord]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before adding a new record to the data source.
        /// </summary>
        [Description("Occurs before adding a new record to the data source.")]
        public event CancelEventHandler AddingRecord
        {
            add { Events.AddHandler(EventAddingRecord, value); }
            remove { Events.RemoveHandler(EventAddingRecord, value); }
        }

        /// <summary>
        /// Raises the AddingRecord event.
        /// </summary>
        /// <param name="e">A CancelEventArgs that contains the event data.</param>
        protected virtual void OnAddingRecord(CancelEventArgs e)
        {
            CancelEventHandler eh = (CancelEventHandler)(Events[EventAddingRecord]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before one or more rows are about to be deleted.
        /// </summary>
        [Description("Occurs before one or more rows are about to be deleted.")]
        public event CancelEventHandler DeletingRecords
        {
            add { Events.AddHandler(EventDeletingRecords, value); }
            remove { Events.RemoveHandler(EventDeletingRecords, value); }
        }

        /// <summary>
        /// Raises the DeletingRecords event.
        /// </summary>
        /// <param name="e">A CancelEventArgs that contains the event data.</param>
        protected virtual void OnDeletingRecords(CancelEventArgs e)
        {
            CancelEventHandler eh = (CancelEventHandler)(Events[EventDeletingRecords]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs after one or more records have been deleted
        /// </summary>
        [Description("Occurs after one or more records have been deleted")]
        public event EventHandler RecordsDeleted
        {
            add { Events.AddHandler(EventRecordsDeleted, value); }
            remove { Events.RemoveHandler(EventRecordsDeleted, value); }
        }

        /// <summary>
        /// Raises the RecordsDeleted event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnRecordsDeleted(EventArgs e)
        {
            EventHandler eh = (EventHandler)(Events[EventRecordsDeleted]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before a column header drag operation begins.
        /// </summary>
        [Description("Occurs before a column header drag operation begins.")]
        public event ColumnActionCancelEventHandler DraggingColumn
        {
            add { Events.AddHandler(EventDraggingColumn, value); }
            remove { Events.RemoveHandler(EventDraggingColumn, value); }
        }

        /// <summary>
        /// Raises the DraggingColumn event.
        /// </summary>
        /// <param name="e">A ColumnActionCancelEventArgs that contains the event data.</param>
        protected virtual void OnDraggingColumn(ColumnActionCancelEventArgs e)
        {
            ColumnActionCancelEventHandler eh = (ColumnActionCancelEventHandler)(Events[EventDraggingColumn]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before a group header drag operation begins.
        /// </summary>
        [Description("Occurs before a group header drag operation begins.")]
        public event GroupActionCancelEventHandler DraggingGroup
        {
            add { Events.AddHandler(EventDraggingGroup, value); }
            remove { Events.RemoveHandler(EventDraggingGroup, value); }
        }

        /// <summary>
        /// Raises the DraggingGroup event.
        /// </summary>
        /// <param name="e">A GroupActionCancelEventArgs that contains the event data.</param>
        protected virtual void OnDraggingGroup(GroupActionCancelEventArgs e)
        {
            GroupActionCancelEventHandler eh = (GroupActionCancelEventHandler)(Events[EventDraggingGroup]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before a column set header drag operation begins.
        /// </summary>
        [Description("Occurs before a column set header drag operation begins.")]
        public event ColumnSetActionCancelEventHandler DraggingColumnSet
        {
            add { Events.AddHandler(EventDraggingColumnSet, value); }
            remove { Events.RemoveHandler(EventDraggingColumnSet, value); }
        }

        /// <summary>
        /// Raises the DraggingColumnSet event.
        /// </summary>
        /// <param name="e">A ColumnSetActionCancelEventArgs that contains the event data.</param>
        protected virtual void OnDraggingColumnSet(ColumnSetActionCancelEventArgs e)
        {
            ColumnSetActionCancelEventHandler eh = (ColumnSetActionCancelEventHandler)(Events[EventDraggingColumnSet]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when the user resizes cards.
        /// </summary>
        [Description("Occurs when the user resizes cards.")]
        public event SizingCardsEventHandler SizingCards
        {
            add { Events.AddHandler(EventSizingCards, value); }
            remove { Events.RemoveHandler(EventSizingCards, value); }
        }

        /// <summary>
        /// Raises the SizingCards event.
        /// </summary>
        /// <param name="e">A SizingCardsEventArgs that contains the event data.</param>
        protected virtual void OnSizingCards(SizingCardsEventArgs e)
        {
            SizingCardsEventHandler eh = (SizingCardsEventHandler)(Events[EventSizingCards]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when user clicks in a button on a cell.
        /// </summary>
        [Description("Occurs when user clicks in a button on a cell.")]
        public event ColumnActionEventHandler ColumnButtonClick
        {
            add { Events.AddHandler(EventColumnButtonClick, value); }
            remove { Events.RemoveHandler(EventColumnButtonClick, value); }
        }

        /// <summary>
        /// Raises the ColumnButtonClick event.
        /// </summary>
        /// <param name="e">A ColumnActionEventArgs that contains the event data.</param>
        protected virtual void OnColumnButtonClick(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh = (ColumnActionEventHandler)(Events[EventColumnButtonClick]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when the user sizes a column.
        /// </summary>
        [Description("Occurs when the user sizes a column.")]
        public event SizingColumnEventHandler SizingColumn
        {
            add { Events.AddHandler(EventSizingColumn, value); }
            remove { Events.RemoveHandler(EventSizingColumn, value); }
        }

        /// <summary>
        /// Raises the SizingColumn event.
        /// </summary>
        /// <param name="e">A SizingColumnEventArgs that contains the event data.</param>
        protected virtual void OnSizingColumn(SizingColumnEventArgs e)
        {
            SizingColumnEventHandler eh = (SizingColumnEventHandler)(Events[EventSizingColumn]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when the user sizes a ColumnSet.
        /// </summary>
        [Description("Occurs when the user sizes a ColumnSet.")]
        public event SizingColumnSetEventHandler SizingColumnSet
        {
            add { Events.AddHandler(EventSizingColumnSet, value); }
            remove { Events.RemoveHandler(EventSizingColumnSet, value); }
        }

        /// <summary>
        /// Raises the SizingColumnSet event.
        /// </summary>
        /// <param name="e">A SizingColumnSetEventArgs that contains the event data.</param>
        protected virtual void OnSizingColumnSet(SizingColumnSetEventArgs e)
        {
            SizingColumnSetEventHandler eh = (SizingColumnSetEventHandler)(Events[EventSizingColumnSet]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when the user clicks in a column header.
        /// </summary>
        [Description("Occurs when the user clicks in a column header.")]
        public event ColumnActionEventHandler ColumnHeaderClick
        {
            add { Events.AddHandler(EventColumnHeaderClick, value); }
            remove { Events.RemoveHandler(EventColumnHeaderClick, value); }
        }

        /// <summary>
        /// Raises the ColumnHeaderClick event.
        /// </summary>
        /// <param name="e">A ColumnActionEventArgs that contains the event data.</param>
        protected virtual void OnColumnHeaderClick(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh = (ColumnActionEventHandler)(Events[EventColumnHeaderClick]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when the user clicks in a group by box header.
        /// </summary>
        [Description("Occurs when the user clicks in a group by box header.")]
        public event GroupActionEventHandler GroupByBoxHeaderClick
        {
            add { Events.AddHandler(EventGroupByBoxHeaderClick, value); }
            remove { Events.RemoveHandler(EventGroupByBoxHeaderClick, value); }
        }

        /// <summary>
        /// Raises the GroupByBoxHeaderClick event.
        /// </summary>
        /// <param name="e">A GroupActionEventArgs that contains the event data.</param>
        protected virtual void OnGroupByBoxHeaderClick(GroupActionEventArgs e)
        {
            GroupActionEventHandler eh = (GroupActionEventHandler)(Events[EventGroupByBoxHeaderClick]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before a dropdown list or calendar dropdown is shown.
        /// </summary>
        [Description("Occurs before a dropdown list or calendar dropdown is shown.")]
        public event ColumnActionEventHandler DropDown
        {
            add { Events.AddHandler(eventDropDown, value); }
            remove { Events.RemoveHandler(eventDropDown, value); }
        }

        /// <summary>
        /// Raises the DropDown event.
        /// </summary>
        /// <param name="e">A ColumnActionEventArgs that contains the event data.</param>
        protected virtual void OnDropDown(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh = (ColumnActionEventHandler)(Events[eventDropDown]);
            if (eh != null)
                eh(this, e);
        }

        [Description("Occurs when the user scroll the GridEX control.")]
        public event EventHandler Scroll
        {
            add { Events.AddHandler(eventScroll, value); }
            remove { Events.RemoveHandler(eventScroll, value); }
        }
        /// <summary>
        /// Raises the Scroll event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnScroll(EventArgs e)
        {
            EventHandler eh = (EventHandler)(Events[eventScroll]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when a dropdown list or calendar dropdown is hidden.
        /// </summary>
        [Description("Occurs when a dropdown list or calendar dropdown is hidden.")]
        public event DropDownHideEventHandler DropDownHide
        {
            add { Events.AddHandler(eventDropDownHide, value); }
            remove { Events.RemoveHandler(eventDropDownHide, value); }
        }

        /// <summary>
        /// Raises the DropDownHide event.
        /// </summary>
        /// <param name="e">A DropDownHideEventArgs that contains the event data.</param>
        protected virtual void OnDropDownHide(DropDownHideEventArgs e)
        {
            DropDownHideEventHandler eh = (DropDownHideEventHandler)(Events[eventDropDownHide]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when a value typed by the user is not present in the ValueList or DropDown associated with a column.
        /// </summary>
        [Description("Occurs when a value typed by the user is not present in the ValueList or DropDown associated with a column.")]
        public event NotInListEventHandler NotInList
        {
            add { Events.AddHandler(EventNotInList, value); }
            remove { Events.RemoveHandler(EventNotInList, value); }
        }

        /// <summary>
        /// Raises the NotInList event.
        /// </summary>
        /// <param name="e">A NotInListEventArgs that contains the event data.</param>
        protected virtual void OnNotInList(NotInListEventArgs e)
        {
            NotInListEventHandler eh = (NotInListEventHandler)(Events[EventNotInList]);
            if (eh != null)
                eh(this, e);
        }

        public event InputMaskErrorEventHandler InputMaskError
        {
            add { Events.AddHandler(EventInputMaskError, value); }
            remove { Events.RemoveHandler(EventInputMaskError, value); }
        }

        protected virtual void OnInputMaskError(InputMaskErrorEventArgs e)
        {
            InputMaskErrorEventHandler eh = (InputMaskErrorEventHandler)Events[EventInputMaskError];
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs after a cell is selected.
        /// </summary>
        [Description("Occurs after a cell is selected.")]
        public event EventHandler CurrentCellChanged
        {
            add { Events.AddHandler(EventCurrentCellChanged, value); }
            remove { Events.RemoveHandler(EventCurrentCellChanged, value); }
        }

        /// <summary>
        /// Raises the CurrentCellChanged event.
        /// </summary>
        /// <param name="e">A EventArgs that contains the event data.</param>
        protected virtual void OnCurrentCellChanged(EventArgs e)
        {
            EventHandler eh = (EventHandler)(Events[EventCurrentCellChanged]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when the selected row(s) change.
        /// </summary>
        [Description("Occurs when the selected row(s) change.")]
        public event EventHandler SelectionChanged
        {
            add { Events.AddHandler(EventSelectionChanged, value); }
            remove { Events.RemoveHandler(EventSelectionChanged, value); }
        }

        /// <summary>
        /// Raises the SelectionChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            EventHandler eh = (EventHandler)(Events[EventSelectionChanged]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs before the rows in the control are filtered.
        /// </summary>
        [Description("Occurs before the rows in the control are filtered.")]
        public event CancelEventHandler ApplyingFilter
        {
            add { Events.AddHandler(EventApplyingFilter, value); }
            remove { Events.RemoveHandler(EventApplyingFilter, value); }
        }

        /// <summary>
        /// Raises the ApplyingFilter event.
        /// </summary>
        /// <param name="e">A CancelEventArgs that contains the event data.</param>
        protected virtual void OnApplyingFilter(CancelEventArgs e)
        {
            CancelEventHandler eh = (CancelEventHandler)(Events[EventApplyingFilter]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs after filter has been applied.
        /// </summary>
        [Description("Occurs after filter has been applied.")]
        public event EventHandler FilterApplied
        {
            add { Events.AddHandler(EventFilterApplied, value); }
            remove { Events.RemoveHandler(EventFilterApplied, value); }
        }

        /// <summary>
        /// Raises the FilterApplied event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnFilterApplied(EventArgs e)
        {
            EventHandler eh = (EventHandler)(Events[EventFilterApplied]);
            if (eh != null)
                eh(this, e);
        }
        /// <summary>
        /// Occurs after a layout is loaded.
        /// </summary>
        [Description("Occurs after a layout is loaded.")]
        public event EventHandler LayoutLoad
        {
            add
            {
                Events.AddHandler(EventLayoutLoad, value);
            }
            remove
            {
                Events.RemoveHandler(EventLayoutLoad, value);
            }
        }

        /// <summary>
        /// Occurs after a layout is loaded.
        /// </summary>
        protected virtual void OnLayoutLoad(EventArgs e)
        {
            EventHandler eh = (EventHandler)Events[EventLayoutLoad];
            if (eh != null) eh(this, e);
        }

        /// <summary>
        /// Occurs after the CurrentLayout property has changed.
        /// </summary>
        [Description("Occurs after the CurrentLayout property has changed.")]
        public event System.EventHandler CurrentLayoutChanged
        {
            add
            {
                Events.AddHandler(EventCurrentLayoutChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventCurrentLayoutChanged, value);
            }
        }
        /// <summary>
        /// Occurs after the CurrentLayout property has changed.
        /// </summary>
        protected virtual void OnCurrentLayoutChanged(EventArgs e)
        {
            EventHandler eh = (EventHandler)Events[EventCurrentLayoutChanged];
            if (eh != null) eh(this, e);
        }

        /// <summary>
        /// Occurs before the CurrentLayout property changes
        /// </summary>
        [Description("Occurs before the CurrentLayout property changes")]
        public event CancelEventHandler CurrentLayoutChanging
        {
            add
            {
                Events.AddHandler(EventCurrentLayoutChanging, value);
            }
            remove
            {
                Events.RemoveHandler(EventCurrentLayoutChanging, value);
            }
        }
        /// <summary>
        /// Occurs before the CurrentLayout property changes
        /// </summary>
        protected virtual void OnCurrentLayoutChanging(CancelEventArgs e)
        {
            CancelEventHandler eh = (CancelEventHandler)Events[EventCurrentLayoutChanging];
            if (eh != null) eh(this, e);
        }

        /// <summary>
        /// Occurs when a link column is clicked.
        /// </summary>
        [Description("Occurs when a link column is clicked.")]
        public event ColumnActionEventHandler LinkClicked
        {
            add { Events.AddHandler(EventLinkClicked, value); }
            remove { Events.RemoveHandler(EventLinkClicked, value); }
        }
        /// <summary>
        /// Raises the LinkClicked event.
        /// </summary>
        /// <param name="e">A ColumnActionEventArgs that contains the event data.</param>
        protected virtual void OnLinkClicked(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler eh = (ColumnActionEventHandler)(Events[EventLinkClicked]);
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when an owner drawn area needs to be painted.
        /// </summary>
        [Description("Occurs when an owner drawn area needs to be painted.")]
        public event DrawGridAreaEventHandler DrawGridArea
        {
            add { Events.AddHandler(eventDrawGridArea, value); }
            remove { Events.RemoveHandler(eventDrawGridArea, value); }
        }
        /// <summary>
        /// Raises the DrawGridArea event.
        /// </summary>
        /// <param name="e">A DrawGridAreaEventArgs that contains the event data.</param>
        protected virtual void OnDrawGridArea(DrawGridAreaEventArgs e)
        {
            DrawGridAreaEventHandler eh = (DrawGridAreaEventHandler)(Events[eventDrawGridArea]);
            if (eh != null)
                eh(this, e);
        }
        #endregion
    }
}
