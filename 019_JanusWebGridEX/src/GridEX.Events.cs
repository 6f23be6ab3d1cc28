/*
 * Wires the grid's public events to the control's Events handler list and turns posted client data
 * into grid actions. Each event stores its delegates under its own key in Events, and a matching
 * protected On method fetches the combined delegate and invokes it only when at least one is
 * registered. Postback processors split the colon-separated text in adw into a table key and
 * either a column key or a group index, resolve them through Tables, raise the matching event and
 * may then request a rebind or sort. Posted row edits arrive as XML in adx and are applied as
 * updates first, then additions, then deletions.
 */
using System;
using System.Xml;
using System.Collections;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Web.Configuration;

using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX {
    #region GridEX class

    public partial class GridEX : DataBoundControl, IGridEXOwner, IJanusXmlLayoutsSupport, IJanusControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler {
        /// <summary>
        /// Events returns null for a key with no subscribers, so the null check is what makes
        /// raising an event with no listeners a no-op instead of a NullReferenceException; every On
        /// method below follows the same pattern.
        /// </summary>
        protected virtual void OnFilterApplied(EventArgs e) {
            EventHandler handler = (EventHandler)Events[EventFilterApplied];
            if (handler != null) {
                handler(this, e);
            }
        }

        #region RecordAdded
        /// <summary>
        /// Add and remove go through the control's shared EventHandlerList under the
        /// EventRecordAdded key rather than a delegate field, so a grid with no subscribers stores
        /// nothing for this event.
        /// </summary>
        [Description("Occurs After a new record has been added to the datasource.")]
        public event RowActionEventHandler RecordAdded {
            add {
                Events.AddHandler(EventRecordAdded, value);
            }
            remove {
                Events.RemoveHandler(EventRecordAdded, value);
            }
        }

        /// <summary>
        /// Derived controls can override this to act before or instead of the subscribers; calling
        /// the base keeps the handlers running.
        /// </summary>
        protected virtual void OnRecordAdded(RowActionEventArgs e) {
            RowActionEventHandler handler = (RowActionEventHandler)Events[EventRecordAdded];
            if (handler != null) {
                handler(this, e);
            }
        }
        #endregion RecordAdded

        #region DeletingRecord
        [Description("Occurs before a row is deleted from the grid.")]
        public event RowActionCancelEventHandler DeletingRecord {
            add {
                Events.AddHandler(EventDeletingRecord, value);
            }
            remove {
                Events.RemoveHandler(EventDeletingRecord, value);
            }
        }

        /// <summary>
        /// Handlers receive the cancelable args object, and the caller of this method reads its
        /// Cancel flag afterwards to decide whether the deletion proceeds.
        /// </summary>
        protected virtual void OnDeletingRecord(RowActionCancelEventArgs e) {
            RowActionCancelEventHandler handler = (RowActionCancelEventHandler)Events[EventDeletingRecord];
            if (handler != null) {
                handler(this, e);
            }
        }
        #endregion DeletingRecord

        #region DeletingRecords
        [Description("Occurs before one or more rows are about to be deleted.")]
        public event System.ComponentModel.CancelEventHandler DeletingRecords {
            add {
                Events.AddHandler(EventDeletingRecords, value);
            }
            remove {
                Events.RemoveHandler(EventDeletingRecords, value);
            }
        }

        /// <summary>
        /// Raised for a batch rather than a single row, with plain CancelEventArgs, so handlers can
        /// veto the whole operation but are not told which rows are involved.
        /// </summary>
        protected virtual void OnDeletingRecords(System.ComponentModel.CancelEventArgs e) {
            System.ComponentModel.CancelEventHandler handler = (System.ComponentModel.CancelEventHandler)Events[EventDeletingRecords];
            if (handler != null) {
                handler(this, e);
            }
        }
        #endregion DeletingRecords

        #region ParseEditValue
        [Description("Occurs when the control is about to update a cell with the value entered by the user.")]
        public event ParseEditValueEventHandler ParseEditValue {
            add {
                Events.AddHandler(EventParseEditValue, value);
            }
            remove {
                Events.RemoveHandler(EventParseEditValue, value);
            }
        }

        /// <summary>
        /// Handlers can replace the value in the args before the grid writes it into the cell; the
        /// caller reads the args after this returns.
        /// </summary>
        protected virtual void OnParseEditValue(ParseEditValueEventArgs e) {
            ParseEditValueEventHandler handler = (ParseEditValueEventHandler)Events[EventParseEditValue];
            if (handler != null) {
                handler(this, e);
            }
        }
        #endregion ParseEditValue

        #region RecordsDeleted
        [Description("Occurs after one or more records have been deleted.")]
        public event EventHandler RecordsDeleted {
            add {
                Events.AddHandler(EventRecordsDeleted, value);
            }
            remove {
                Events.RemoveHandler(EventRecordsDeleted, value);
            }
        }

        /// <summary>
        /// Carries no row information; handlers that need the deleted rows must have captured them
        /// from DeletingRecord or DeletingRecords.
        /// </summary>
        protected virtual void OnRecordsDeleted(EventArgs e) {
            EventHandler handler = (EventHandler)Events[EventRecordsDeleted];
            if (handler != null) {
                handler(this, e);
            }
        }
        #endregion RecordsDeleted

        #region DropDownCallBack
        /// <summary>
        /// Only add and remove accessors are defined for this event; subscribers are detected
        /// through HasDropDownCallBackHandlers.
        /// </summary>
        [Description("CallBack event that occurs when a dropdown list is shown")]
        public event ColumnActionEventHandler DropDownCallBack {
            add {
                Events.AddHandler(EventDropDownCallBack, value);
            }
            remove {
                Events.RemoveHandler(EventDropDownCallBack, value);
            }
        }


        #endregion DropDownCallBack

        #region DropDown
        [Description("Occurs when a dropdown list is shown.")]
        public event ColumnActionEventHandler DropDown {
            add {
                Events.AddHandler(EventDropDown, value);
            }
            remove {
                Events.RemoveHandler(EventDropDown, value);
            }
        }

        /// <summary>
        /// Handles a postback for a column dropdown: adw must hold exactly "tableKey:columnKey". An
        /// empty or null adw returns silently, while any other part count throws
        /// InvalidOperationException. For example "Orders:CustomerID" resolves table "Orders" and
        /// its column "CustomerID".
        /// </summary>
        private void ProcessDropDown() {
            if (adw == null || adw.Length == 0) {
                return;
            }
            string argument = adw;
            string[] parts;
            parts = argument.Split(new char[] {':'});
            if (parts.Length != 2) {
                throw new InvalidOperationException(global::a.asl("ᓒᓗᓟᓊᓕᓒᓍᒉᓎᓟᓎᓗᓝᒉᓍᓊᓝᓊ"));
            }
            // In Lite row state mode the tables and rows are only available after a bind, so
            // DataBind runs first unless adu is already set; without it the table and column
            // lookups below would see unbound data.
            if (RowStateMode == RowStateMode.Lite && !adu) {
                DataBind();
            }
            // The table and column are resolved only when a DropDown handler exists, so a
            // malformed key with no subscribers raises no lookup error.
            ColumnActionEventHandler handler = (ColumnActionEventHandler)Events[EventDropDown];
            if (handler != null) {
                GridEXTable table = Tables.GetTable(parts[0]);
                GridEXColumn column = table.Columns.GetColumnByKey(parts[1]);
                ColumnActionEventArgs args = new ColumnActionEventArgs(column);
                handler(this, args);
                // The list the handler filled is the current row's.
                if (column.HasValueList && column.ValueList != null) {
                    // A column with a value list records the row on the value list itself;
                    // otherwise the row goes to the column's DropDown, so only one of the two
                    // targets is updated per call.
                    column.ValueList.dropDownRow = GetRow().b();
                    return;
                }
                column.DropDown.ParentRow = GetRow().b();
            }
        }

        /// <summary>
        /// Lets callers skip dropdown postback work entirely when no DropDown subscriber is
        /// registered.
        /// </summary>
        internal bool HasDropDownHandlers() {
            return !(Events[EventDropDown] == null);
        }

        /// <summary>
        /// Same check as HasDropDownHandlers, for the callback variant of the event.
        /// </summary>
        internal bool HasDropDownCallBackHandlers() {
            return !(Events[EventDropDownCallBack] == null);
        }
        #endregion DropDown

        #region SortKeysChanged
        [Description("Ocurrs after a change in the SortKeys collection has been committed.")]
        public event EventHandler SortKeysChanged {
            add {
                Events.AddHandler(EventSortKeysChanged, value);
            }
            remove {
                Events.RemoveHandler(EventSortKeysChanged, value);
            }
        }

        protected virtual void OnSortKeysChanged(EventArgs e) {
            EventHandler handler = (EventHandler)Events[EventSortKeysChanged];
            if (handler != null) {
                handler(this, e);
            }
        }

        /// <summary>
        /// Internal entry point so collection code outside the control can raise SortKeysChanged
        /// without building event args.
        /// </summary>
        internal void RaiseSortKeysChanged() {
            OnSortKeysChanged(EventArgs.Empty);
        }
        #endregion SortKeysChanged

        #region ColumnCommands
        /// <summary>
        /// Applies the row edits posted from the client as XML in adx, doing nothing when it is
        /// empty. Each selected node must carry a non-empty row key and action attribute or an
        /// Exception is thrown. One action value queues the node as a new record, another queues
        /// the keyed row for deletion, and any other value marks an update of the keyed row.
        /// Updates are applied first, then additions, then deletions, each deletion in its own
        /// DeleteRows call.
        /// </summary>
        private void ProcessPostedRowUpdates() {
            if (adx.Length > 0) {
                XmlAttribute attribute = null;
                XmlDocument document =       new XmlDocument();
                // With XmlResolver set to null, LoadXml does not fetch external resources such as
                // DTDs referenced by the posted markup.
                document.XmlResolver = null;
                document.LoadXml(EscapeClientXml(adx));
                XmlNodeList nodes =    document.SelectNodes(global::a.asl("ᓛᓘᓠᓜᒘᓛᓘᓠ"));
                XmlNode node =           null;
                GridEXTable table =         null;
                GridEXRow row =       null;
                // rows runs parallel to nodes: rows[i] is filled only for nodes that update an
                // existing row, while added and deleted nodes leave their slot null so the update
                // loop skips them. For nodes [update A, add, delete B] this gives rows = [A, null,
                // null], addedNodes = [node 1] and removedRows = [B].
                GridEXRow[] rows =       (GridEXRow[]) Array.CreateInstance(typeof(GridEXRow), nodes.Count);
                ArrayList addedNodes =       null;
                ArrayList removedRows =       null;
                int count =                nodes.Count;
                for (int index = 0; index < count; index++) {
                    node = nodes[index];
                    attribute = node.Attributes[global::a.asl("ᓒᓍ")];
                    if (attribute == null || attribute.Value.Length == 0) {
                        throw new Exception(global::a.asl("ᓛᓘᓠᒉᓒᓍᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
                    }
                    string uniqueId = attribute.Value;
                    attribute = node.Attributes[global::a.asl("ᓊᓌᓝᓒᓘᓗ")];
                    if (attribute == null || attribute.Value.Length == 0) {
                        throw new Exception(global::a.asl("ᓊᓌᓝᓒᓘᓗᒉᓒᓍᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
                    }
                    if (attribute.Value == global::a.asl("ᒚ")) {
                        if (addedNodes == null) {
                            addedNodes = new ArrayList();
                        }
                        addedNodes.Add(node);
                        continue;
                    } else if (attribute.Value == global::a.asl("ᒜ")) {
                        if (removedRows == null) {
                            removedRows = new ArrayList();
                        }
                        // Rows to delete are resolved now, while RowMap still reflects the posted
                        // state; an unknown key throws rather than silently skipping the deletion.
                        GridEXRow removedRow = RowMap.GetRow(uniqueId);
                        if (removedRow == null) {
                            throw new Exception(global::a.asl("ᓛᓘᓠᒉᓝᓘᒉᓍᓎᓕᓎᓝᓎᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
                        }
                        removedRows.Add(removedRow);
                        continue;
                    }
                    // Any action value other than the two handled above is treated as an update,
                    // so the row must already exist in RowMap.
                    row = RowMap.GetRow(uniqueId);
                    if (row == null) {
                        throw new Exception(global::a.asl("ᓛᓘᓠᒉᓐᓎᓗᓎᓛᓊᓝᓘᓛᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
                    }
                    rows[index] = row;
                }
                int rowCount = rows.Length;
                for (int rowIndex = 0; rowIndex < rowCount; rowIndex++) {
                    row = rows[rowIndex];
                    if (row != null && row.Table != null && row != null) {
                        int removedIndex = -1;
                        if (removedRows != null) {
                            removedIndex = removedRows.IndexOf(row);
                        }
                        if (row != null) {
                            if (removedIndex != -1) {
                                removedRows[removedIndex] = row;
                            }
                            // rowIndex also indexes nodes because rows was built in node order,
                            // which lets the loop read the table attribute from the same node that
                            // produced this row.
                            node = nodes[rowIndex];
                            attribute = node.Attributes[global::a.asl("ᓝᓊᓋᓕᓎ")];
                            if (attribute == null || attribute.Value.Length == 0) {
                                throw new Exception(global::a.asl("ᓝᓊᓋᓕᓎᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
                            }
                            table = Tables.GetTable(attribute.Value);
                            // The row is made current before UpdateRecord and row.d is called with
                            // true before and false after, so UpdateRecord runs with both set; an
                            // exception inside UpdateRecord skips the d(false) call.
                            row.d(true);
                            this.SetCurrentRow(row);
                            this.UpdateRecord(node, row, table);
                            row.d(false);
                            continue;
                        } else if (removedIndex != -1) {
                            removedRows.RemoveAt(removedIndex);
                        }
                    }
                }
                if (addedNodes != null) {
                    foreach (XmlNode addedNode in addedNodes) {
                        // Additions run after all updates, so the new records are not affected by
                        // the current-row changes made during the update loop.
                        this.AddPostedRecord(addedNode);
                    }
                }
                if (removedRows != null) {
                    foreach (GridEXRow removedRow in removedRows) {
                        // Each deletion makes its row current and passes a one-element list, so
                        // DeleteRows runs once per deleted row in posted order.
                        this.SetCurrentRow(removedRow);
                        ArrayList deletedRows =     new ArrayList();
                        deletedRows.Add(removedRow);
                        this.DeleteRows(deletedRows);
                    }
                }
            }
        }

        /// <summary>
        /// Updates one existing record from a posted XML node. The node needs a non-empty table
        /// attribute and row key, the key must resolve in RowMap, and the row must be of type
        /// Record; each failed check throws. The table named in the node is looked up, but the
        /// update uses the row's own Table.
        /// </summary>
        private void CopyRowFromNode(XmlNode node) {
            XmlAttribute attribute = node.Attributes[global::a.asl("ᓝᓊᓋᓕᓎ")];
            if (attribute == null || attribute.Value.Length == 0) {
                throw new Exception(global::a.asl("ᓝᓊᓋᓕᓎᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
            }
            Tables.GetTable(attribute.Value);
            attribute = node.Attributes[global::a.asl("ᓒᓍ")];
            if (attribute == null || attribute.Value.Length == 0) {
                throw new Exception(global::a.asl("ᓛᓘᓠᒉᓐᓎᓗᓎᓛᓊᓝᓘᓛᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"));
            }
            GridEXRow sourceRow = this.RowMap.GetRow(attribute.Value);
            if (sourceRow == null) {
                throw new Exception(global::a.asl("ᒾᓗᓊᓋᓕᓎᒉᓝᓘᒉᓏᓒᓗᓍᒉᓛᓘᓠᒉᓐᓎᓗᓎᓛᓊᓝᓘᓛᒗ"));
            }
            if (sourceRow.RowType != RowType.Record) {
                throw new Exception(global::a.asl("ᒻᓘᓠᒉᓐᓎᓗᓎᓛᓊᓝᓘᓛᒉᓒᓜᒉᓗᓘᓝᒉᓊᒉᓛᓎᓌᓘᓛᓍ"));
            }
            // Same Lite-mode bind as in ProcessDropDown, done after validation so a rejected node
            // causes no DataBind.
            if (RowStateMode == RowStateMode.Lite && !adu) {
                DataBind();
            }
            this.UpdateRecord(node, sourceRow, sourceRow.Table);
        }


        #endregion ColumnCommands

        #region CellUpdated
        [Description("Occurs after changes in a cell are copied into the row's buffer.")]
        public event ColumnActionEventHandler CellUpdated {
            add {
                Events.AddHandler(EventCellUpdated, value);
            }
            remove {
                Events.RemoveHandler(EventCellUpdated, value);
            }
        }

        /// <summary>
        /// Raised once a cell value has been written into the row's buffer, after any UpdatingCell
        /// handling.
        /// </summary>
        protected virtual void OnCellUpdated(ColumnActionEventArgs e) {
            ColumnActionEventHandler handler = (ColumnActionEventHandler)Events[EventCellUpdated];
            if (handler != null) {
                handler(this, e);
            }
        }
        #endregion CellUpdated

        #region UpdatingCell
        [Description("Occurs before updating the changes in a cell to the row's buffer.")]
        public event UpdatingCellEventHandler UpdatingCell {
            add {
                Events.AddHandler(EventUpdatingCell, value);
            }
            remove {
                Events.RemoveHandler(EventUpdatingCell, value);
            }
        }

        /// <summary>
        /// Handlers receive the args before the value is stored; the caller decides from them
        /// whether and what to write.
        /// </summary>
        protected virtual void OnUpdatingCell(UpdatingCellEventArgs e) {
            UpdatingCellEventHandler handler = (UpdatingCellEventHandler)Events[EventUpdatingCell];
            if (handler != null) {
                handler(this, e);
            }
        }
        #endregion UpdatingCell

        #region RecordUpdated
        [Description("Occurs before updating the changes in a cell to the row's buffer.")]
        public event RowActionEventHandler RecordUpdated {
            add {
                Events.AddHandler(EventRecordUpdated, value);
            }
            remove {
                Events.RemoveHandler(EventRecordUpdated, value);
            }
        }

        /// <summary>
        /// Raised with the row that was updated, after UpdatingRecord has had its chance to cancel.
        /// </summary>
        protected virtual void OnRecordUpdated(RowActionEventArgs e) {
            RowActionEventHandler handler = (RowActionEventHandler)Events[EventRecordUpdated];
            if (handler != null) {
                handler(this, e);
            }
        }
        #endregion RecordUpdated

        #region UpdatingRecord
        [Description("Occurs before the changes made by the user are committed to the datasource.")]
        public event RowActionCancelEventHandler UpdatingRecord {
            add {
                Events.AddHandler(EventUpdatingRecord, value);
            }
            remove {
                Events.RemoveHandler(EventUpdatingRecord, value);
            }
        }

        /// <summary>
        /// Cancelable: the caller inspects Cancel on the args after this returns before committing
        /// the row.
        /// </summary>
        protected virtual void OnUpdatingRecord(RowActionCancelEventArgs e) {
            RowActionCancelEventHandler handler = (RowActionCancelEventHandler)Events[EventUpdatingRecord];
            if (handler != null) {
                handler(this, e);
            }
        }
        #endregion UpdatingRecord

        #region ColumnVisibleChanged
        [Description("Occurss after a column is hidden")]
        public event ColumnActionEventHandler ColumnVisibleChanged {
            add {
                Events.AddHandler(EventColumnVisibleChanged, value);
            }
            remove {
                Events.RemoveHandler(EventColumnVisibleChanged, value);
            }
        }

        protected virtual void OnColumnVisibleChanged(ColumnActionEventArgs e) {
            ColumnActionEventHandler handler = (ColumnActionEventHandler)Events[EventColumnVisibleChanged];
            if (handler != null) {
                handler(this, e);
            }
        }

        /// <summary>
        /// Wraps the column in new args so property setters elsewhere can raise the event with one
        /// call.
        /// </summary>
        internal void RaiseColumnVisibleChanged(GridEXColumn column) {
            OnColumnVisibleChanged(new ColumnActionEventArgs(column));
        }
        #endregion ColumnVisibleChanged

        #region ChildSourceRetrieved
        [Description("Occurs when the child source is retrieved.")]
        public event RetrieveActionEventHandler ChildSourceRetrieved {
            add {
                Events.AddHandler(EventChildSourceRetrieved, value);
            }
            remove {
                Events.RemoveHandler(EventChildSourceRetrieved, value);
            }
        }

        /// <summary>
        /// Raised when a child table's rows are fetched; handlers receive the retrieval details in
        /// RetrieveActionEventArgs.
        /// </summary>
        protected virtual void OnChildSourceRetrieved(RetrieveActionEventArgs e) {
            RetrieveActionEventHandler handler = (RetrieveActionEventHandler)Events[EventChildSourceRetrieved];
            if (handler != null) {
                handler(this, e);
            }
        }
        #endregion ChildSourceRetrieved

        #region ColumnHeaderClick
        [Description("Occurs when the user clicks in a column header.")]
        public event ColumnActionEventHandler ColumnHeaderClick {
            add {
                Events.AddHandler(EventColumnHeaderClick, value);
            }
            remove {
                Events.RemoveHandler(EventColumnHeaderClick, value);
            }
        }

        protected virtual void OnColumnHeaderClick(ColumnActionEventArgs e) {
            ColumnActionEventHandler handler = (ColumnActionEventHandler)Events[EventColumnHeaderClick];
            if (handler != null) {
                handler(this, e);
            }
        }

        /// <summary>
        /// Resolves a header click from adw when it is set; otherwise from eventArgument, which
        /// must contain a fixed marker (ordinal match) and is read from character 18 onward. Either
        /// source must split into exactly two colon-separated parts or ArgumentException is thrown;
        /// a missing argument or marker returns silently. The handler runs before the sort, so it
        /// sees the column while the old sort order is still in place.
        /// </summary>
        internal void ProcessColumnHeaderClick(string eventArgument) {
            string[] parts = null;
            if (adw == null || adw.Length == 0) {
                if (eventArgument == null || eventArgument.Length == 0 || eventArgument.IndexOf(global::a.asl("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᒬᓕᓒᓌᓔ"), System.StringComparison.Ordinal) < 0) {
                    return;
                }
                string argument =           eventArgument.Substring(18);
                parts = argument.Split(new char[] {':'});
            } else {
                string argument =      adw;
                parts = argument.Split(new char[] {':'});
            }
            if (parts.Length != 2) {
                throw new ArgumentException(global::a.asl("ᒮᓟᓎᓗᓝᒭᓊᓝᓊᒉᓒᓜᒉᓖᓊᓕᓏᓘᓛᓖᓎᓍ"));
            }
            GridEXTable table = Tables.GetTable(parts[0]);
            GridEXColumn column = table.Columns.GetColumnByKey(parts[1]);
            OnColumnHeaderClick(new ColumnActionEventArgs(column));
            // A rebind is requested even when AutomaticSort is off, so the grid redraws after the
            // handler has run.
            RequireRebind();
            if (AutomaticSort) {
                table.SortByColumn(column);
            }
        }
        #endregion ColumnHeaderClick

        #region ColumnMoved

        [Description("Occurs after a column has been moved by the user.")]
        public event ColumnActionEventHandler ColumnMoved {
            add {
                Events.AddHandler(EventColumnMoved, value);
            }
            remove {
                Events.RemoveHandler(EventColumnMoved, value);
            }
        }

        /// <summary>
        /// Lets callers avoid the postback round trip for column moves when nobody listens.
        /// </summary>
        internal bool HasColumnMovedHandlers() {
            return !(Events[EventColumnMoved] == null);
        }

        /// <summary>
        /// Unlike ProcessDropDown, adw is used without an empty check: an empty string splits into
        /// a single part and throws ArgumentException. The Lite-mode DataBind happens before the
        /// lookups, and the table and column are resolved even with no handler, so an unknown key
        /// can fail regardless of subscribers.
        /// </summary>
        internal void RaiseColumnMoved() {
            string argument =     adw;
            string[] parts;
            parts = argument.Split(new char[] {':'});
            if (parts.Length != 2) {
                throw new ArgumentException(global::a.asl("ᒮᓟᓎᓗᓝᒭᓊᓝᓊᒉᓒᓜᒉᓖᓊᓕᓏᓘᓛᓖᓎᓍ"));
            }
            if (RowStateMode == RowStateMode.Lite && !adu) {
                DataBind();
            }
            GridEXTable table = Tables.GetTable(parts[0]);
            GridEXColumn column = table.Columns.GetColumnByKey(parts[1]);
            ColumnActionEventHandler handler = (ColumnActionEventHandler)Events[EventColumnMoved];
            if (handler != null) {
                handler(this, new ColumnActionEventArgs(column));
            }
        }
        #endregion ColumnMoved

        #region CurrentLayoutChanged
        [Description("Occurs after the CurrentLayout property has changed.")]
        public event EventHandler CurrentLayoutChanged {
            add {
                Events.AddHandler(EventCurrentLayoutChanged, value);
            }
            remove {
                Events.RemoveHandler(EventCurrentLayoutChanged, value);
            }
        }

        /// <summary>
        /// Raised after the layout switch; CurrentLayoutChanging is the cancelable counterpart
        /// raised before it.
        /// </summary>
        protected virtual void OnCurrentLayoutChanged(EventArgs e) {
            EventHandler handler = (EventHandler)Events[EventCurrentLayoutChanged];
            if (handler != null) {
                handler(this, e);
            }
        }
        #endregion CurrentLayoutChanged

        #region CurrentLayoutChanging
        [Description("Occurs before the CurrentLayout property changes.")]
        public event System.ComponentModel.CancelEventHandler CurrentLayoutChanging {
            add {
                Events.AddHandler(EventCurrentLayoutChanging, value);
            }
            remove {
                Events.RemoveHandler(EventCurrentLayoutChanging, value);
            }
        }

        protected virtual void OnCancelCurrentLayoutChanging(System.ComponentModel.CancelEventArgs e) {
            System.ComponentModel.CancelEventHandler handler = (System.ComponentModel.CancelEventHandler)Events[EventCurrentLayoutChanging];
            if (handler != null) {
                handler(this, e);
            }
        }

        /// <summary>
        /// Starts with Cancel false, so with no subscribers the layout change is never canceled.
        /// All handlers share one args object, so the value left by the last handler that sets
        /// Cancel is the one returned.
        /// </summary>
        private bool IsCurrentLayoutChangingCanceled() {
            System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
            OnCancelCurrentLayoutChanging(args);
            return args.Cancel;
        }
        #endregion CurrentLayoutChanging

        #region GetNewRow
        [Description("Occurs when the GridEX control is about to add a new row.")]
        public event GetNewRowEventHandler GetNewRow {
            add {
                Events.AddHandler(EventGetNewRow, value);
            }
            remove {
                Events.RemoveHandler(EventGetNewRow, value);
            }
        }

        protected virtual void OnGetNewRow(GetNewRowEventArgs e) {
            GetNewRowEventHandler handler = (GetNewRowEventHandler)Events[EventGetNewRow];
            if (handler != null) {
                handler(this, e);
            }
        }

        /// <summary>
        /// Asks GetNewRow subscribers for the object behind a new row. If none supplies one and the
        /// data source's root list is an IBindingList, null is returned; otherwise a GridEXDataItem
        /// is built for the new row's table. A handler-supplied row always wins.
        /// </summary>
        internal object GetNewRowObject(JanusNewDataRow newDataRow) {
            GetNewRowEventArgs args =       new GetNewRowEventArgs();
            OnGetNewRow(args);
            if (args.NewRow == null) {
                if (DataSourceManager.RootList != null && DataSourceManager.RootList is IBindingList) {
                    return null;
                }
                Data.GridEXDataItem newRow =    new Data.GridEXDataItem(((JanusRow) newDataRow).Table as GridEXTable);
                return newRow;
            }
            return args.NewRow;
        }
        #endregion GetNewRow

        #region GroupByBoxHeaderClick
        [Description("Occurs when the user clicks in a group by box header.")]
        public event GroupActionEventHandler GroupByBoxHeaderClick {
            add {
                Events.AddHandler(EventGroupByBoxHeaderClick, value);
            }
            remove {
                Events.RemoveHandler(EventGroupByBoxHeaderClick, value);
            }
        }

        protected virtual void OnGroupByBoxHeaderClick(GroupActionEventArgs e) {
            GroupActionEventHandler handler = (GroupActionEventHandler)Events[EventGroupByBoxHeaderClick];
            if (handler != null) {
                handler(this, e);
            }
        }

        /// <summary>
        /// Handles a group-by-box header click: adw must be "tableKey:groupIndex", and an empty adw
        /// returns silently. For "Orders:1" the second group of table "Orders" is used; a
        /// non-numeric index makes int.Parse throw FormatException, and an index out of range fails
        /// in the Groups indexer.
        /// </summary>
        internal void ProcessGroupByBoxHeaderClick() {
            if (adw == null || adw.Length == 0) {
                return;
            }
            string argument = adw;
            string[] parts;
            parts = argument.Split(new char[] {':'});
            if (parts.Length != 2) {
                throw new ArgumentException(global::a.asl("ᒮᓟᓎᓗᓝᒭᓊᓝᓊᒉᓒᓜᒉᓖᓊᓕᓏᓘᓛᓖᓎᓍ"));
            }
            GridEXTable table = Tables.GetTable(parts[0]);
            GridEXGroup group = table.Groups[int.Parse(parts[1])];
            // The handler runs before RequireRebind and the group update on the table, so it sees
            // the group in its pre-click state.
            OnGroupByBoxHeaderClick(new GroupActionEventArgs(group));
            RequireRebind();
            table.asy(group);
        }
        #endregion GroupByBoxHeaderClick

        #region GroupsChanged
        [Description("Occurs after a change in the groups collection has been committed.")]
        public event GroupsChangedEventHandler GroupsChanged {
            add {
                Events.AddHandler(EventGroupsChanged, value);
            }
            remove {
                Events.RemoveHandler(EventGroupsChanged, value);
            }
        }

        protected virtual void OnGroupsChanged(GroupsChangedEventArgs e) {
            GroupsChangedEventHandler handler = (GroupsChangedEventHandler)Events[EventGroupsChanged];
            if (handler != null) {
                handler(this, e);
            }
        }

        /// <summary>
        /// Internal wrapper used by ApplyGroupChange and other collection code to raise
        /// GroupsChanged for one table.
        /// </summary>
        internal void RaiseGroupsChanged(GridEXTable table) {
            OnGroupsChanged(new GroupsChangedEventArgs(table));
        }

        /// <summary>
        /// Applies one group change to a table's Groups: Add inserts at index, Move relocates the
        /// group to index, and Remove deletes the entry at index. Every call, whatever the action,
        /// then raises GroupsChanged and requests a rebind.
        /// </summary>
        internal void ApplyGroupChange(GridEXTable table, GridEXGroup group, GroupChangeAction action, int index, int columnPosition) {
            // For a removal with a known column position, the column is put back at that position
            // and shown again if it was hidden only because HideColumnsWhenGrouped resolves to
            // True; passing -1 skips this restore.
            if (action == GroupChangeAction.Remove && columnPosition != -1) {
                group.Column.Position = columnPosition;
                if (!group.Column.Visible && group.Table.GetInheritedHideColumnsWhenGrouped() == InheritableBoolean.True) {
                    group.Column.Visible = true;
                }
            }
            if (action == GroupChangeAction.Add) {
                table.Groups.Insert(index, group);
            } else if (action == GroupChangeAction.Move) {
                table.Groups.InternalMoveGroupTo(index, group);
            } else if (action == GroupChangeAction.Remove) {
                GridEXColumn column =     group.Column;
                table.Groups.RemoveAt(index);
                // The visibility check repeats after RemoveAt, so a removal with columnPosition -1
                // still re-shows a column hidden by grouping, though its position is left
                // unchanged.
                if (!column.Visible && column.Table.GetInheritedHideColumnsWhenGrouped() == InheritableBoolean.True) {
                    group.Column.Visible = true;
                }
            }
            this.RaiseGroupsChanged(table);
            this.RequireRebind();
        }
        #endregion GroupsChanged

        #region GroupsChanging
        [Description("Occurs before changes in the groups collection are applied.")]
        public event GroupsChangingEventHandler GroupsChanging {
            add {
                Events.AddHandler(EventGroupsChanging, value);
            }
            remove {
                Events.RemoveHandler(EventGroupsChanging, value);
            }
        }

        /// <summary>
        /// Raised before a group change is applied, with GroupsChangingEventArgs for handlers to
        /// inspect.
        /// </summary>
        protected virtual void OnGroupsChanging(GroupsChangingEventArgs e) {
            GroupsChangingEventHandler handler = (GroupsChangingEventHandler)Events[EventGroupsChanging];
            if (handler != null) {
                handler(this, e);
            }
        }
        #endregion GroupsChanging
    }
    #endregion GridEX class
}
