/*
 * Declares the grid's public notifications and the protected methods that raise them, keeping
 * every subscriber list in the control's shared Events handler list under a per-event key object
 * rather than in delegate fields. An event's add and remove accessors and its On method must all
 * use the same key, because the On method looks up the combined delegate by that key, type-tests
 * it and invokes it synchronously on the caller's thread, with the grid as sender. When nobody has
 * subscribed, the lookup yields null and the type test fails, so raising costs only the lookup.
 * Each call passes one arguments object through every subscriber and back to the raising code. Row
 * loading and row formatting discard handler exceptions; every other event lets them reach its
 * caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using Janus.Data;
using System.Security.Permissions;
using System.IO;
using Janus.Windows.Common.Layouts;
using System.ComponentModel.Design;
using System.Configuration;
using System.Xml.Serialization;
using System.Drawing.Design;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Represents a Windows GridEX control.
	/// </summary>
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost,
        IJanusContainer, ISupportFilterEditor, IPersistComponentSettings, IDropListOwner
    {
        #region Public Events

	    /// <summary>
	    /// Looks up the delegate stored under adq and calls it with the grid as sender. With no
	    /// subscribers the entry is null, the pattern test fails and nothing runs. Whatever the
	    /// handlers throw goes straight back to the caller.
	    /// </summary>
	    protected virtual void OnCellEditCanceled(ColumnActionEventArgs e)
	    {
		    if (Events[adq] is ColumnActionEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    /// <summary>
	    /// Occurs when the changes in a row are about
	    /// to be cancelled by the user. 
	    /// </summary>
	    [Description("Event fired when the changes in a row are about to be canceled by the user.")]
        public event RowActionCancelEventHandler CancelingRowEdit
        {
            // AddHandler combines the new delegate with any already stored under adn. Several
            // subscribers therefore share one entry and run in the order they subscribed.
            add { Events.AddHandler(adn, value); }
            // RemoveHandler takes one matching delegate out of the combined entry under adn.
            // Removing a handler that was never added leaves the list as it was.
            remove { Events.RemoveHandler(adn, value); }
        }

	    /// <summary>
	    /// Every subscriber gets the same RowActionCancelEventArgs instance. Anything a handler
	    /// writes to it is what the caller sees once this returns, so a later handler can overwrite
	    /// what an earlier one set.
	    /// </summary>
	    protected virtual void OnCancelingRowEdit(RowActionCancelEventArgs e)
	    {
		    if (Events[adn] is RowActionCancelEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    /// <summary>
	    /// Occurs when the changes in a row are cancelled by the user. 
	    /// </summary>
	    [Description("Event fired when the changes in a row are canceled by the user.")]
        public event RowActionEventHandler RowEditCanceled
        {
            // Stored under ado, a key separate from adn. Subscribers to the before-cancel and
            // after-cancel notifications therefore never receive each other's calls.
            add { Events.AddHandler(ado, value); }
            remove { Events.RemoveHandler(ado, value); }
        }

	    /// <summary>
	    /// An override in a derived control that doesn't call this base method stops
	    /// RowEditCanceled subscribers from being notified, because this is the only place the
	    /// delegate under ado is invoked.
	    /// </summary>
	    protected virtual void OnRowEditCanceled(RowActionEventArgs e)
	    {
		    if (Events[ado] is RowActionEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    /// <summary>
		/// Occurs when the GridEX control is about to add a new row.
		/// </summary>
		[Description("Event fired when the GridEX control is about to add a new row.")]
		public event GetNewRowEventHandler GetNewRow
		{
            // Stored under adl. Adding the same handler twice puts it in the combined list twice,
            // so it then runs twice for each new row.
            add { Events.AddHandler(adl, value); }
            remove { Events.RemoveHandler(adl, value); }
        }

	    /// <summary>
	    /// The same GetNewRowEventArgs object passes through every subscriber and back to the
	    /// caller. Any value a handler stores on it is visible once this method returns, and a
	    /// later subscriber can replace an earlier one's value.
	    /// </summary>
	    protected virtual void OnGetNewRow(GetNewRowEventArgs e)
	    {
		    if (Events[adl] is GetNewRowEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    /// <summary>
        /// Occurs when the GridEX control is about to add a new row.
        /// </summary>
        [Description("Occurs when the GridEX control is about to add a new row.")]
        public event RowActionEventHandler FirstChange
        {
            // Stored under its own key adm, so FirstChange keeps a subscriber list independent of
            // GetNewRow even though both carry similar descriptions.
            add { Events.AddHandler(adm, value); }
            remove { Events.RemoveHandler(adm, value); }
        }

	    /// <summary>
	    /// No try block surrounds the call. An exception from one subscriber skips the rest of the
	    /// invocation list and propagates to the code that raised FirstChange.
	    /// </summary>
	    protected virtual void OnFirstChange(RowActionEventArgs e)
	    {
		    if (Events[adm] is RowActionEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #region RowCountChanged
	    /// <summary>
        /// Occurs when the <see cref="Janus.Windows.GridEX.GridEX.RowCount"/> property changes.
        /// </summary>
        [Description("Occurs when the RowCount property changes.")]
		public event EventHandler RowCountChanged
        {
            // Subscribers use the plain EventHandler signature and get no data beyond the sender.
            // To learn the new count they must read RowCount back from the grid.
            add { Events.AddHandler(ade, value); }
            remove { Events.RemoveHandler(ade, value); }
        }

        protected virtual void OnRowCountChanged(EventArgs e)
        {
            // Only the key ade is consulted. If a delegate of another type were stored under it,
            // the pattern test would fail and no handler would run.
            if (Events[ade] is EventHandler eh)
            {
                eh(this, e);
            }
        }
        #endregion

        #region FormattingRow
        /// <summary>
        /// Occurs each time a <see cref="GridEXRow"/> is loaded for display.
        /// </summary>
        /// <example>
        /// <code lang="C#">
        /// void gridEX1_FormattingRow(object sender, Janus.Windows.GridEX.RowLoadEventArgs e)
        /// {
        ///     if (Convert.ToInt32(e.Row.Cells["Price"].Value) > 50)
        ///     {
        ///         e.Row.RowStyle = new GridEXFormatStyle(this.gridEX1.RootTable.Groups[0].FormatStyle);
        ///         e.Row.RowStyle.FontBold = TriState.True;
        ///         e.Row.RowStyle.BackColor = Color.Red;
        ///     }
        /// }
        /// </code>
        /// </example>
        [Description("Occurs each time a GridEXRow is loaded for display")]
        public event RowLoadEventHandler FormattingRow
        {
            // FormattingRow subscribers are kept under abo. Its raise method is one of only two in
            // this class that shields the caller from handler exceptions.
            add { Events.AddHandler(abo, value); }
            remove { Events.RemoveHandler(abo, value); }
        }

	    /// <summary>
	    /// Brackets the handler call with the row's isFormatting flag, so code reached from inside
	    /// a handler can tell the row is being formatted. If there are no subscribers the flag
	    /// isn't touched at all.
	    /// </summary>
	    protected virtual void OnFormattingRow(RowLoadEventArgs e)
	    {
		    if (Events[abo] is RowLoadEventHandler handler)
		    {
			    // Because the flag is set inside the try, a handler exception is caught and
			    // discarded, and the finally block still resets the flag. The exception also ends
			    // the multicast call, so handlers after the failing one are skipped for this row.
			    // e.Row must not be null when a subscriber exists, because the finally block
			    // dereferences it outside the catch.
			    try
			    {
				    e.Row.isFormatting = true;
				    handler(this, e);
			    }
			    catch
			    {
				    // ignored
			    }
			    finally
			    {
				    // Runs whether the handlers finish or throw, so the row is not left marked as
				    // formatting once this method returns.
				    e.Row.isFormatting = false;
			    }
		    }
	    }

	    #endregion

        #region LoadingRow
        /// <summary>
        /// Occurs each time a <see cref="GridEXRow"/> is loaded.
        /// </summary>
        [Description("Occurs each time a GridEXRow is loaded.")]
		public event RowLoadEventHandler LoadingRow
        {
            add { Events.AddHandler(abp, value); }
            remove { Events.RemoveHandler(abp, value); }
        }

	    /// <summary>
	    /// Same shape as OnFormattingRow, but it marks the row with isLoading instead and uses the
	    /// separate key abp. When no subscriber exists the flag is never set by this method.
	    /// </summary>
	    protected virtual void OnLoadingRow(RowLoadEventArgs e)
	    {
		    if (Events[abp] is RowLoadEventHandler handler)
		    {
			    // Any exception from a LoadingRow handler is caught and dropped here. A failing
			    // subscriber therefore doesn't propagate to the code that is loading rows, but it
			    // does stop later subscribers in the list for that row.
			    try
			    {
				    e.Row.isLoading = true;
				    handler(this, e);
			    }
			    catch
			    {
				    // ignored
			    }
			    finally
			    {
				    e.Row.isLoading = false;
			    }
		    }
	    }

	    #endregion

        #region CellEditd
        /// <summary>
        /// Occurs after cell edition ends.
        /// </summary>
        [Description("Occurs after cell edition ends.")]
		public event ColumnActionEventHandler CellEdited
        {
            // Stored under abr. The CellEdited subscribers are separate from those of EditingCell,
            // which uses abq.
            add { Events.AddHandler(abr, value); }
            remove { Events.RemoveHandler(abr, value); }
        }

	    /// <summary>
	    /// Invoked without a try block, so an exception from a CellEdited handler reaches the code
	    /// that ended the edit.
	    /// </summary>
	    protected virtual void OnCellEdited(ColumnActionEventArgs e)
	    {
		    if (Events[abr] is ColumnActionEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

        #region EditingCell
        /// <summary>
        /// Occurs before the user enters edit mode by typing a character or clicking in a cell.
        /// </summary>
        [Description("Occurs before the user enters edit mode by typing a character or clicking in a cell.")]
		public event EditingCellEventHandler EditingCell
        {
            // Stored under abq. A handler subscribed here runs only when OnEditingCell is called,
            // and only if it is still in the list at that moment.
            add { Events.AddHandler(abq, value); }
            remove { Events.RemoveHandler(abq, value); }
        }

	    /// <summary>
	    /// The EditingCellEventArgs instance handed to handlers is the one the caller passed in.
	    /// Whatever the handlers set on it is available to that caller after this returns.
	    /// </summary>
	    protected virtual void OnEditingCell(EditingCellEventArgs e)
	    {
		    if (Events[abq] is EditingCellEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

        #region MovingColumn
        /// <summary>
        /// Occurs before a column is moved by the user.
        /// </summary>
        [Description("Occurs before a column is moved by the user.")]
		public event MovingColumnEventHandler MovingColumn
        {
            // Stored under abs. MovingColumn and ColumnMoved use distinct keys, abs and abt, so
            // the before-move and after-move notifications have separate subscriber lists.
            add { Events.AddHandler(abs, value); }
            remove { Events.RemoveHandler(abs, value); }
        }

	    /// <summary>
	    /// Each subscriber receives the same MovingColumnEventArgs, so changes made by one handler
	    /// are visible to the next handler and to the caller.
	    /// </summary>
	    protected virtual void OnMovingColumn(MovingColumnEventArgs e)
	    {
		    if (Events[abs] is MovingColumnEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

        #region Event ColumnMoved
        /// <summary>
        /// Occurs after a column has been moved by the user.
        /// </summary>
        [Description("Occurs after a column has been moved by the user.")]
		public event ColumnActionEventHandler ColumnMoved
        {
            // Stored under abt, the after-move counterpart of abs.
            add { Events.AddHandler(abt, value); }
            remove { Events.RemoveHandler(abt, value); }
        }

	    /// <summary>
	    /// A derived control that overrides this must call the base method to keep ColumnMoved
	    /// subscribers informed.
	    /// </summary>
	    protected virtual void OnColumnMoved(ColumnActionEventArgs e)
	    {
		    if (Events[abt] is ColumnActionEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

	    #region CellUpdated
	    /// <summary>
	    /// Occurs after changes in a cell are copied into the row's buffer.
        /// </summary>
        [Description("Occurs after changes in a cell are copied into the row's buffer.")]
		public event ColumnActionEventHandler CellUpdated
        {
            // Stored under abu. The key abv belongs to UpdatingCell, so the two cell-update
            // notifications never share subscribers.
            add { Events.AddHandler(abu, value); }
            remove { Events.RemoveHandler(abu, value); }
        }

	    /// <summary>
	    /// Handlers run synchronously and in subscription order. An exception from one of them
	    /// aborts the remaining handlers and propagates to the caller.
	    /// </summary>
	    protected virtual void OnCellUpdated(ColumnActionEventArgs e)
	    {
		    if (Events[abu] is ColumnActionEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

	    #region UpdatingCell
	    /// <summary>
		/// Occurs before updating the changes in a cell to the row's buffer
		/// </summary>
		[Description("Occurs before updating the changes in a cell to the row's buffer")]
		public event UpdatingCellEventHandler UpdatingCell
        {
            // Stored under abv. Removing a handler here has no effect on CellUpdated
            // subscriptions.
            add { Events.AddHandler(abv, value); }
            remove { Events.RemoveHandler(abv, value); }
        }

        /// <summary>
        /// The UpdatingCellEventArgs instance is shared by all subscribers and returned to the
        /// caller unchanged in identity. Its final contents reflect the last handler that wrote to
        /// it.
        /// </summary>
        protected virtual void OnUpdatingCell(UpdatingCellEventArgs e)
        {
            if (Events[abv] is UpdatingCellEventHandler uce)
            {
                uce(this, e);
            }
        }

        #endregion

        #region Error
        /// <summary>
        /// Occurs as the result of an error when updating a row.
        /// </summary>
        [Description("Occurs as the result of an error when updating a row.")]
		public event ErrorEventHandler Error
        {
            // Stored under abw. With no subscribers, OnError does nothing and the arguments are
            // ignored.
            add { Events.AddHandler(abw, value); }
            remove { Events.RemoveHandler(abw, value); }
        }

        /// <summary>
        /// Not wrapped in a try block, so an exception thrown while handling an error surfaces at
        /// the code that raised Error.
        /// </summary>
        protected virtual void OnError(ErrorEventArgs e)
        {
            if (Events[abw] is ErrorEventHandler eeh)
            {
                eeh(this, e);
            }
        }
        #endregion

		#region DeletingRecords
		/// <summary>
		/// Occurs before one or more rows are about to be deleted.
		/// </summary>
		[Description("Occurs before one or more rows are about to be deleted.")]
		public event CancelEventHandler DeletingRecords
        {
            // Stored under abx, separate from aby. A handler that cancels deletion therefore is
            // not also subscribed to the after-deletion notification.
            add { Events.AddHandler(abx, value); }
            remove { Events.RemoveHandler(abx, value); }
        }

        /// <summary>
        /// Standard CancelEventArgs. Every handler sees the same Cancel flag, so a later handler
        /// can clear a cancel set by an earlier one. The caller can read the value left by the last
        /// writer.
        /// </summary>
        protected virtual void OnDeletingRecords(CancelEventArgs e)
        {
            if (Events[abx] is CancelEventHandler ceh)
            {
                ceh(this, e);
            }
        }

	    #endregion

	    #region RecordsDeleted

	    /// <summary>
		/// Occurs after one or more records have been deleted
		/// </summary>
		[Description("Occurs after one or more records have been deleted")]
		public event EventHandler RecordsDeleted
        {
            // Stored under aby. Subscribers receive only the sender and must query the grid for
            // the resulting state.
            add { Events.AddHandler(aby, value); }
            remove { Events.RemoveHandler(aby, value); }
        }

        protected virtual void OnRecordsDeleted(EventArgs e)
        {
            if (Events[aby] is EventHandler eh)
            {
                eh(this, e);
            }
        }
        #endregion

        #region GroupsChanging
        /// <summary>
        /// Occurs before changes in the groups collection are applied.
        /// </summary>
        [Description("Occurs before changes in the groups collection are applied.")]
		public event GroupsChangingEventHandler GroupsChanging
        {
            // Stored under abz. Subscribers are notified both through RaiseGroupsChanging and
            // through any direct call to OnGroupsChanging.
            add { Events.AddHandler(abz, value); }
            remove { Events.RemoveHandler(abz, value); }
        }

        /// <summary>
        /// Internal entry point so other types in the assembly can raise GroupsChanging. It routes
        /// through the virtual method, so an override in a derived control still runs.
        /// </summary>
        internal void RaiseGroupsChanging(GroupsChangingEventArgs e)
        {
            OnGroupsChanging(e);
        }

        /// <summary>
        /// The GroupsChangingEventArgs given to handlers is the same object the internal caller
        /// passed in. Whatever the handlers set is visible to that caller after return.
        /// </summary>
        protected virtual void OnGroupsChanging(GroupsChangingEventArgs e)
	    {
		    if (Events[abz] is GroupsChangingEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

        #region GroupsChanged
        /// <summary>
        /// Occurs after a change in the groups collection has been commited.
        /// </summary>
        [Description("Occurs after a change in the groups collection has been commited.")]
		public event GroupsChangedEventHandler GroupsChanged
        {
            // Stored under aca, apart from abz, so the before-change and after-change group
            // notifications keep separate lists.
            add { Events.AddHandler(aca, value); }
            remove { Events.RemoveHandler(aca, value); }
        }

        /// <summary>
        /// Internal counterpart of RaiseGroupsChanging. Going through OnGroupsChanged keeps derived
        /// overrides in the path.
        /// </summary>
        internal void RaiseGroupsChanged(GroupsChangedEventArgs e)
        {
            OnGroupsChanged(e);
        }

        protected virtual void OnGroupsChanged(GroupsChangedEventArgs e)
        {
            if (Events[aca] is GroupsChangedEventHandler handler)
            {
                handler(this, e);
            }
        }
        #endregion

        #region SortKeysChanged
		/// <summary>
		/// Occurs after a change in the SortKeys collection has been commited.
		/// </summary>
		[Description("Occurs after a change in the SortKeys collection has been commited.")]
		public event EventHandler SortKeysChanged
        {
            // Stored under ads. Subscribers get plain EventArgs and must read the sort keys from
            // the grid themselves.
            add { Events.AddHandler(ads, value); }
            remove { Events.RemoveHandler(ads, value); }
        }

        protected virtual void OnSortKeysChanged(EventArgs e)
        {
            if (Events[ads] is EventHandler eh)
            {
                eh(this, e);
            }
        }
        #endregion
		
        #region RecordUpdated
        /// <summary>
        /// Occurs after a record changes in a record have been passed to the datasource.
        /// </summary>
        [Description("Occurs after a record changes in a record have been passed to the datasource.")]
		public event EventHandler RecordUpdated
        {
            // Stored under acb. Subscribers get no record data in the arguments.
            add { Events.AddHandler(acb, value); }
            remove { Events.RemoveHandler(acb, value); }
        }

        protected virtual void OnRecordUpdated(EventArgs e)
        {
            if (Events[acb] is EventHandler eh)
            {
                eh(this, e);
            }
        }
        #endregion

        #region RecordAdded
        /// <summary>
        /// Occurs after a new record has been added to the datasource. 
        /// </summary>
        [Description("Occurs after a new record has been added to the datasource.")]
		public event EventHandler RecordAdded
        {
            // Stored under acc, separate from ace. Subscribing to the after-add notification does
            // not subscribe to the cancelable before-add one.
            add { Events.AddHandler(acc, value); }
            remove { Events.RemoveHandler(acc, value); }
        }

        protected virtual void OnRecordAdded(EventArgs e)
        {
            if (Events[acc] is EventHandler eh)
            {
                eh(this, e);
            }
        }
        #endregion

		#region UpdatingRecord
		/// <summary>
		/// Occurs before the changes made by the user are committed to the datasource.
		/// </summary>
		[Description("Occurs before the changes made by the user are committed to the datasource.")]
		public event CancelEventHandler UpdatingRecord
        {
            // Stored under acd. Handlers can set Cancel on the shared CancelEventArgs, and the
            // last value written is what remains after the call.
            add { Events.AddHandler(acd, value); }
            remove { Events.RemoveHandler(acd, value); }
        }

        protected virtual void OnUpdatingRecord(CancelEventArgs e)
        {
            if (Events[acd] is CancelEventHandler ceh)
            {
                ceh(this, e);
            }
        }
        #endregion

		#region AddingRecord
		/// <summary>
		/// Occurs before adding a new record to the data source.
		/// </summary>
		[Description("Occurs before adding a new record to the data source.")]
		public event CancelEventHandler AddingRecord
        {
            // Stored under ace. As with the other CancelEventHandler events, a subscriber added
            // during the call is not included in the delegate already fetched for that call.
            add { Events.AddHandler(ace, value); }
            remove { Events.RemoveHandler(ace, value); }
        }

        protected virtual void OnAddingRecord(CancelEventArgs e)
        {
            if (Events[ace] is CancelEventHandler ceh)
            {
                ceh(this, e);
            }
        }
        #endregion

		#region DraggingColumn
		/// <summary>
		/// Occurs before a column header drag operation begins.
		/// </summary>
		[Description("Occurs before a column header drag operation begins.")]
		public event ColumnActionCancelEventHandler DraggingColumn
        {
            // Stored under acf. Column, group and column set drags each use their own key: acf,
            // acg and ach.
            add { Events.AddHandler(acf, value); }
            remove { Events.RemoveHandler(acf, value); }
        }

	    /// <summary>
	    /// Handlers all see one ColumnActionCancelEventArgs instance, so the value the caller reads
	    /// afterwards is whatever the last handler left.
	    /// </summary>
	    protected virtual void OnDraggingColumn(ColumnActionCancelEventArgs e)
	    {
		    if (Events[acf] is ColumnActionCancelEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

		#region DraggingGroup
		/// <summary>
		/// Occurs before a group header drag operation begins.
		/// </summary>
		[Description("Occurs before a group header drag operation begins.")]
		public event GroupActionCancelEventHandler DraggingGroup
        {
            add { Events.AddHandler(acg, value); }
            remove { Events.RemoveHandler(acg, value); }
        }

	    /// <summary>
	    /// Same lookup-and-invoke shape as OnDraggingColumn, under key acg for group headers.
	    /// </summary>
	    protected virtual void OnDraggingGroup(GroupActionCancelEventArgs e)
	    {
		    if (Events[acg] is GroupActionCancelEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

		#region DraggingColumnSet
		/// <summary>
		/// Occurs before a column set header drag operation begins.
		/// </summary>
		[Description("Occurs before a column set header drag operation begins.")]
		public event ColumnSetActionCancelEventHandler DraggingColumnSet
        {
            add { Events.AddHandler(ach, value); }
            remove { Events.RemoveHandler(ach, value); }
        }

	    /// <summary>
	    /// Uses key ach. Handlers get the shared ColumnSetActionCancelEventArgs, and an exception
	    /// from a handler propagates to the caller.
	    /// </summary>
	    protected virtual void OnDraggingColumnSet(ColumnSetActionCancelEventArgs e)
	    {
		    if (Events[ach] is ColumnSetActionCancelEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion
		
		#region SizingCards
		/// <summary>
		/// Occurs when the user resizes cards.
		/// </summary>
		[Description("Occurs when the user resizes cards.")]
		public event SizingCardsEventHandler SizingCards
        {
            // Stored under aci. The SizingCardsEventArgs passed to handlers comes from whatever
            // raises the event.
            add { Events.AddHandler(aci, value); }
            remove { Events.RemoveHandler(aci, value); }
        }

	    protected virtual void OnSizingCards(SizingCardsEventArgs e)
	    {
		    if (Events[aci] is SizingCardsEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

        #region ColumnButtonClick
        /// <summary>
        /// Occurs when user clicks in a button on a cell.
        /// </summary>
        [Description("Occurs when user clicks in a button on a cell.")]
        public event ColumnActionEventHandler ColumnButtonClick
        {
            // Stored under acj, distinct from ack, so clicks on a cell button and on a filter row
            // clear button reach different subscriber lists.
            add { Events.AddHandler(acj, value); }
            remove { Events.RemoveHandler(acj, value); }
        }

        protected virtual void OnColumnButtonClick(ColumnActionEventArgs e)
        {
            if (Events[acj] is ColumnActionEventHandler handler)
            {
                handler(this, e);
            }
        }

        #endregion

        #region ClearFilterButtonClick
        /// <summary>
        /// Occurs when user clicks in the clear button on a filter row cell.
        /// </summary>
        [Description("Occurs when user clicks in the clear button on a filter row cell.")]
        public event ColumnActionEventHandler ClearFilterButtonClick
        {
            add { Events.AddHandler(ack, value); }
            remove { Events.RemoveHandler(ack, value); }
        }

        /// <summary>
        /// Raised with the same ColumnActionEventArgs type as ColumnButtonClick but from its own
        /// key ack. Handling one event never triggers the other.
        /// </summary>
        protected virtual void OnClearFilterButtonClick(ColumnActionEventArgs e)
        {
            if (Events[ack] is ColumnActionEventHandler handler)
            {
                handler(this, e);
            }
        }
        #endregion

		#region Sizing
		/// <summary>
		/// Occurs when the user sizes a column.
		/// </summary>
		[Description("Occurs when the user sizes a column.")]
		public event SizingColumnEventHandler SizingColumn
        {
            // Stored under acl. Column sizing and column set sizing use separate keys, acl and
            // acm.
            add { Events.AddHandler(acl, value); }
            remove { Events.RemoveHandler(acl, value); }
        }

	    /// <summary>
	    /// Every subscriber receives the same SizingColumnEventArgs, so adjustments made by one
	    /// handler are seen by the next and by the caller.
	    /// </summary>
	    protected virtual void OnSizingColumn(SizingColumnEventArgs e)
	    {
		    if (Events[acl] is SizingColumnEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

		#region SizingColumnSet
		/// <summary>
		/// Occurs when the user sizes a ColumnSet.
		/// </summary>
		[Description("Occurs when the user sizes a ColumnSet.")]
		public event SizingColumnSetEventHandler SizingColumnSet
        {
            add { Events.AddHandler(acm, value); }
            remove { Events.RemoveHandler(acm, value); }
        }

	    protected virtual void OnSizingColumnSet(SizingColumnSetEventArgs e)
	    {
		    if (Events[acm] is SizingColumnSetEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

		#region ColumnHeaderClick
		/// <summary>
		/// Occurs when the user clicks in a column header.
		/// </summary>
		[Description("Occurs when the user clicks in a column header.")]
		public event ColumnActionEventHandler ColumnHeaderClick
        {
            // Stored under acn. Subscribers are only reached through OnColumnHeaderClick.
            add { Events.AddHandler(acn, value); }
            remove { Events.RemoveHandler(acn, value); }
        }

	    protected virtual void OnColumnHeaderClick(ColumnActionEventArgs e)
	    {
		    if (Events[acn] is ColumnActionEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

		#region EventGroupByBoxHeaderClick
		/// <summary>
		/// Occurs when the user clicks in a group by box header.
		/// </summary>
		[Description("Occurs when the user clicks in a group by box header.")]
		public event GroupActionEventHandler GroupByBoxHeaderClick
        {
            add { Events.AddHandler(aco, value); }
            remove { Events.RemoveHandler(aco, value); }
        }

	    /// <summary>
	    /// Uses key aco. The GroupActionEventArgs describes the clicked group by box header and is
	    /// shared by all subscribers.
	    /// </summary>
	    protected virtual void OnGroupByBoxHeaderClick(GroupActionEventArgs e)
	    {
		    if (Events[aco] is GroupActionEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

        #region DropDown
        /// <summary>
        /// Occurs before a dropdown list or calendar dropdown is shown.
        /// </summary>
        [Description("Occurs before a dropdown list or calendar dropdown is shown.")]
        public event ColumnActionEventHandler DropDown
        {
            add { Events.AddHandler(acp, value); }
            remove { Events.RemoveHandler(acp, value); }
        }

        /// <summary>
        /// Stored under acp. Handlers run before the dropdown is shown, and any exception they
        /// throw reaches the caller.
        /// </summary>
        protected virtual void OnDropDown(ColumnActionEventArgs e)
        {
            if (Events[acp] is ColumnActionEventHandler handler)
            {
                handler(this, e);
            }
        }
        #endregion

		#region Scroll
		/// <summary>
		/// Ocurs when the user scroll the GridEX control.
		/// </summary>
		[Description("Occurs when the user scroll the GridEX control.")]
		public event EventHandler Scroll
        {
            add { Events.AddHandler(acq, value); }
            remove { Events.RemoveHandler(acq, value); }
        }

        /// <summary>
        /// Stored under acq. Subscribers registered through this event are invoked only when
        /// OnScroll runs.
        /// </summary>
        protected virtual void OnScroll(EventArgs e)
        {
            if (Events[acq] is EventHandler eh)
            {
                eh(this, e);
            }
        }
        #endregion

		#region DropDownHide
		/// <summary>
		/// Occurs when a dropdown list or calendar dropdown is hidden.
		/// </summary>
		[Description("Occurs when a dropdown list or calendar dropdown is hidden.")]
		public event DropDownHideEventHandler DropDownHide
        {
            add { Events.AddHandler(acr, value); }
            remove { Events.RemoveHandler(acr, value); }
        }

	    /// <summary>
	    /// Uses key acr. The DropDownHideEventArgs passed to handlers is the same object the caller
	    /// supplied.
	    /// </summary>
	    protected virtual void OnDropDownHide(DropDownHideEventArgs e)
	    {
		    if (Events[acr] is DropDownHideEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

		#region NotInList
		/// <summary>
		/// Occurs when a value typed by the user is not present in the ValueList or DropDown associated with a column.
		/// </summary>
		[Description("Occurs when a value typed by the user is not present in the ValueList or DropDown associated with a column.")]
		public event NotInListEventHandler NotInList
        {
            add { Events.AddHandler(acs, value); }
            remove { Events.RemoveHandler(acs, value); }
        }

	    /// <summary>
	    /// Stored under acs. Whatever the handlers set on the NotInListEventArgs stays on that
	    /// object when control returns to the caller.
	    /// </summary>
	    protected virtual void OnNotInList(NotInListEventArgs e)
	    {
		    if (Events[acs] is NotInListEventHandler handler)
		    {
			    handler(this, e);
		    }
	    }

	    #endregion

        #region EventCurrentCellChanged
        /// <summary>
        /// Occurs after a cell is selected.
        /// </summary>
        [Description("Occurs after a cell is selected.")]
        public event EventHandler CurrentCellChanged
        {
            add { Events.AddHandler(acu, value); }
            remove { Events.RemoveHandler(acu, value); }
        }

        protected virtual void OnCurrentCellChanged(EventArgs e)
        {
            // The accessibility notification is sent first, and it is sent whether or not anyone
            // has subscribed.
            AccessibilityNotifyClients(AccessibleEvents.Selection, -1);

            // Subscribers run only after the accessibility notification. An exception here does
            // not undo that notification.
            if (Events[acu] is EventHandler handler)
            {
                handler(this, e);
            }
        }
        #endregion

        #region CurrentCellChanging
        /// <summary>
        /// Occurs before a cell is selected.
        /// </summary>
        [Description("Occurs before a cell is selected.")]
        public event CurrentCellChangingEventHandler CurrentCellChanging
        {
            add { Events.AddHandler(act, value); }
            remove { Events.RemoveHandler(act, value); }
        }

        /// <summary>
        /// Stored under act, apart from acu, so handlers of the before-change notification are not
        /// invoked after the change.
        /// </summary>
        protected virtual void OnCurrentCellChanging(CurrentCellChangingEventArgs e)
        {
            if (Events[act] is CurrentCellChangingEventHandler handler)
            {
                handler(this, e);
            }
        }
        #endregion

		#region EventSelectionChanged
		/// <summary>
		/// Occurs when the selected row(s) change.
		/// </summary>
		[Description("Occurs when the selected row(s) change.")]
		public event EventHandler SelectionChanged
        {
            add { Events.AddHandler(acv, value); }
            remove { Events.RemoveHandler(acv, value); }
        }

        /// <summary>
        /// Stored under acv. Subscribers get plain EventArgs and must read the selected rows from
        /// the grid.
        /// </summary>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            if (Events[acv] is EventHandler handler)
            {
                handler(this, e);
            }
        }
        #endregion

        #region ApplyingFilter
        /// <summary>
        /// Occurs before the rows in the control are filtered.
        /// </summary>
        [Description("Occurs before the rows in the control are filtered.")]
        public event CancelEventHandler ApplyingFilter
        {
            add { Events.AddHandler(acw, value); }
            remove { Events.RemoveHandler(acw, value); }
        }

        /// <summary>
        /// Stored under acw. Handlers share one CancelEventArgs, and the last value written to
        /// Cancel is what the caller sees.
        /// </summary>
        protected virtual void OnApplyingFilter(CancelEventArgs e)
        {
            if (Events[acw] is CancelEventHandler ceh)
            {
                ceh(this, e);
            }
        }
        #endregion

        #region FilterApplied
        /// <summary>
        /// Occurs after filter has been applied.
        /// </summary>
        [Description("Occurs after filter has been applied.")]
        public event EventHandler FilterApplied
        {
            add { Events.AddHandler(acx, value); }
            remove { Events.RemoveHandler(acx, value); }
        }

        /// <summary>
        /// Stored under acx, separate from acw. Cancel decisions and after-filter notifications
        /// never reach the same list by accident.
        /// </summary>
        protected virtual void OnFilterApplied(EventArgs e)
        {
            if (Events[acx] is EventHandler eh)
            {
                eh(this, e);
            }
        }
        #endregion

        #region LayoutLoad
        /// <summary>
        /// Occurs after a layout is loaded.
        /// </summary>
        [Description("Occurs after a layout is loaded.")]
        public event EventHandler LayoutLoad
        {
            add { Events.AddHandler(acy, value); }
            remove { Events.RemoveHandler(acy, value); }
        }

        /// <summary>
        /// Stored under acy. No exception handling here, so a failing handler surfaces at the code
        /// that loaded the layout.
        /// </summary>
        protected virtual void OnLayoutLoad(EventArgs e)
        {
            if (Events[acy] is EventHandler eh)
            {
                eh(this, e);
            }
        }
        #endregion

        #region CurrentLayoutChanged
        /// <summary>
        /// Occurs after the <see cref="P:Janus.Windows.GridEX.GridEX.CurrentLayout"/> property has changed.
        /// </summary>
        [Description("Occurs after the CurrentLayout property has changed.")]
        public event EventHandler CurrentLayoutChanged
        {
            add { Events.AddHandler(ada, value); }
            remove { Events.RemoveHandler(ada, value); }
        }

        /// <summary>
        /// Uses key ada, while CurrentLayoutChanging uses acz. The two notifications are kept fully
        /// separate.
        /// </summary>
        protected virtual void OnCurrentLayoutChanged(EventArgs e)
        {
            if (Events[ada] is EventHandler eh)
            {
                eh(this, e);
            }
        }
        #endregion

        #region CurrentLayoutChanging
        /// <summary>
        /// Occurs before the <see cref="P:Janus.Windows.GridEX.GridEX.CurrentLayout"/> property changes
        /// </summary>
        [Description("Occurs before the CurrentLayout property changes")]
        public event CancelEventHandler CurrentLayoutChanging
        {
            add { Events.AddHandler(acz, value); }
            remove { Events.RemoveHandler(acz, value); }
        }

        /// <summary>
        /// Handlers share one CancelEventArgs, so the caller sees the final Cancel value after all
        /// of them have run.
        /// </summary>
        protected virtual void OnCurrentLayoutChanging(CancelEventArgs e)
        {
            if (Events[acz] is CancelEventHandler ceh)
            {
                ceh(this, e);
            }
        }
        #endregion

        #region LinkClicked
        /// <summary>
        /// Occurs when a link column is clicked.
        /// </summary>
        [Description("Occurs when a link column is clicked.")]
        public event ColumnActionEventHandler LinkClicked
        {
            add { Events.AddHandler(adb, value); }
            remove { Events.RemoveHandler(adb, value); }
        }

        /// <summary>
        /// Called when a link column is clicked.
        /// </summary>
        /// <param name="e">Event arguments for the link column clicked.</param>
        protected virtual void OnLinkClicked(ColumnActionEventArgs e)
        {
            // Stored under adb. The ColumnActionEventArgs passed to handlers is the one the caller
            // built for the clicked link.
            if (Events[adb] is ColumnActionEventHandler handler)
            {
                handler(this, e);
            }
        }
        #endregion

        #region DrawGridArea
        /// <summary>
        /// Occurs when an owner drawn area needs to be painted.
        /// </summary>
        [Description("Occurs when an owner drawn area needs to be painted.")]
        public event DrawGridAreaEventHandler DrawGridArea
        {
            add { Events.AddHandler(adc, value); }
            remove { Events.RemoveHandler(adc, value); }
        }

        /// <summary>
        /// Handlers run synchronously on the caller's thread. A slow subscriber delays whatever
        /// raised DrawGridArea until it returns.
        /// </summary>
        protected virtual void OnDrawGridArea(DrawGridAreaEventArgs e)
        {
            if (Events[adc] is DrawGridAreaEventHandler handler)
            {
                handler(this, e);
            }
        }
        #endregion

        #region InitCustomEdit
        /// <summary>
        /// Occurs when a custom edit column is about to be edited.
        /// </summary>
        [Description("Occurs when a custom edit column is about to be edited.")]
        public event InitCustomEditEventHandler InitCustomEdit
        {
            add { Events.AddHandler(adf, value); }
            remove { Events.RemoveHandler(adf, value); }
        }

        /// <summary>
        /// Stored under adf, apart from adg. Custom edit start and end have separate subscriber
        /// lists.
        /// </summary>
        protected virtual void OnInitCustomEdit(InitCustomEditEventArgs e)
        {
            if (Events[adf] is InitCustomEditEventHandler handler)
            {
                handler(this, e);
            }
        }
        #endregion

        #region EndCustomEdit
        /// <summary>
        /// Occurs when edition in a custom edit column ends.
        /// </summary>
        [Description("Occurs when edition in a custom edit column ends.")]
        public event EndCustomEditEventHandler EndCustomEdit
        {
            add { Events.AddHandler(adg, value); }
            remove { Events.RemoveHandler(adg, value); }
        }

        /// <summary>
        /// The EndCustomEditEventArgs instance is shared by all subscribers and returned to the
        /// caller, carrying whatever the handlers set.
        /// </summary>
        protected virtual void OnEndCustomEdit(EndCustomEditEventArgs e)
        {
            if (Events[adg] is EndCustomEditEventHandler handler)
            {
                handler(this, e);
            }
        }
        #endregion

        #region ExpandingRow
        /// <summary>
        /// Occurs before a row is expanded.
        /// </summary>
        [Description("Occurs before a row is expanded.")]
        public event RowActionCancelEventHandler ExpandingRow
        {
            add { Events.AddHandler(adh, value); }
            remove { Events.RemoveHandler(adh, value); }
        }

        protected virtual void OnExpandingRow(RowActionCancelEventArgs e)
        {
            // The stored delegate is type-tested and then cast and invoked. With no subscribers
            // the entry is null, the test fails and nothing runs.
            if (Events[adh] is RowActionCancelEventHandler)
                ((RowActionCancelEventHandler)Events[adh])(this, e);
        }
        #endregion

        #region CollapsingRow
        /// <summary>
        /// Occurs before a row is collapsed.
        /// </summary>
        [Description("Occurs before a row is collapsed.")]
        public event RowActionCancelEventHandler CollapsingRow
        {
            add { Events.AddHandler(adj, value); }
            remove { Events.RemoveHandler(adj, value); }
        }
        /// <summary>
        /// Same shape as OnExpandingRow but reads key adj. Subscribers share the
        /// RowActionCancelEventArgs, so the last handler's writes are what the caller sees.
        /// </summary>
        protected virtual void OnCollapsingRow(RowActionCancelEventArgs e)
        {
            if (Events[adj] is RowActionCancelEventHandler)
                ((RowActionCancelEventHandler)Events[adj])(this, e);
        }
        #endregion

        #region RowExpanded
        /// <summary>
        /// Occurs after a row is expanded.
        /// </summary>
        [Description("Occurs after a row is expanded.")]
        public event RowActionEventHandler RowExpanded
        {
            add { Events.AddHandler(adi, value); }
            remove { Events.RemoveHandler(adi, value); }
        }

        /// <summary>
        /// Stored under adi. The before-expand notification uses adh, so the two lists stay
        /// separate.
        /// </summary>
        protected virtual void OnRowExpanded(RowActionEventArgs e)
        {
            if (Events[adi] is RowActionEventHandler handler)
            {
                handler(this, e);
            }
        }
        #endregion

        #region RowCollapsed
        /// <summary>
        /// Occurs after a row is collapsed.
        /// </summary>
        [Description("Occurs after a row is collapsed.")]
		public event RowActionEventHandler RowCollapsed
        {
            add { Events.AddHandler(adk, value); }
            remove { Events.RemoveHandler(adk, value); }
        }

        /// <summary>
        /// Stored under adk. Like every other raise method here except row loading and formatting,
        /// exceptions from handlers propagate to the caller.
        /// </summary>
        protected virtual void OnRowCollapsed(RowActionEventArgs e)
        {
            if (Events[adk] is RowActionEventHandler handler)
            {
                handler(this, e);
            }
        }

        #endregion
        #endregion
    }
}
