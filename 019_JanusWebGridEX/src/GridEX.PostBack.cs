/*
 * Applies what the browser posts back to the grid and routes client commands to their handlers.
 * LoadPostData reads hidden form fields whose names start with the grid's ClientID: event
 * parameter, payload, current column, resize and frozen-divider indexes, expanded rows, check
 * states, selection and current row. It returns true only when a client payload is present in adx.
 * The page then calls RaisePostDataChangedEvent, which restores escaped characters in that payload
 * and sends it to filtering, row-update or add/update/delete processing. RaisePostBackEvent picks
 * a handler from the event argument and then updates the layout. The explicit interface members
 * wrap the virtual methods, and the LoadPostData wrapper uses aij and aii to adjust its result
 * across calls.
 */
#region--- Imports ---
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Resources;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.EditControls;
#endregion

namespace Janus.Web.GridEX {
    public partial class GridEX : DataBoundControl, IGridEXOwner, IJanusXmlLayoutsSupport, IJanusControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler {

        #region--- Eventos del Proceso ASP.NET ---
        /// <summary>
        /// Realiza el procesamiento de los datos contenidos en el objeto HTTP de solicitud POST.
        /// </summary>
        /// <param name="postDataKey">Clave de los datos de publicación.</param>
        /// <param name="values">Diccionario que contiene todas las claves y todos los valores de los datos de publicación.</param>
        protected virtual bool LoadPostData(string postDataKey, NameValueCollection values) {
            // All posted state below is applied after this discard and page split, so rows looked
            // up by posted keys are resolved after DividePages(false) has run.
            if (ahg) {
                this.DiscardShownRows();
                this.DividePages(false);
            }
            // Binding comes before any lookup, because the steps below find tables through Tables
            // and rows through RowMap by the keys the client posted.
            if (this.RequiresDataBinding) {
                EnsureDataBound();
            }
            // The pending layout is set before posted values are read, so those values land on the
            // layout that is current for this request.
            if (this.IsCurrentLayoutKeyPending) {
                this.SetCurrentLayout();
            }
            // Up-level field names are the ClientID plus a suffix. For ClientID "Grid1", the
            // payload comes from "Grid1IsSimple" and the current column from "Grid1CurrentColumn".
            if (!this.DownLevel) {
                this.adw = values[this.ClientID + "eventparameter"];
                this.adx = values[this.ClientID + "IsSimple"];
                if (!string.IsNullOrEmpty(this.adx)) {
                    string isPostBackClientID = values["__EVENTTARGET"];
                    string isPostBackMethodName = values["__EVENTARGUMENT"];
                    // The control names are compared case-insensitively; _trackChanges is cleared
                    // only when a payload exists and the page event targets this control with
                    // argument "DoPostBack".
                    if (isPostBackClientID != null && isPostBackMethodName != null && string.Compare(isPostBackClientID, this.ClientID, true) == 0 && string.Compare(isPostBackMethodName, "DoPostBack", true) == 0) { this._trackChanges = false; }
                }
                string value = values.Get(this.ClientID + "CurrentColumn");
                // An empty or missing CurrentColumn field leaves the current column as it is.
                if (!string.IsNullOrEmpty(value)) {
                    this.CurrentColumn = this.GetColumnFromString(value);
                }
            }
            // Down-level clients post one field per table or row, named with
            // "{ClientID}-ClientTableId@" or "{ClientID}-ClientRowId@". Each match is stored as a
            // name followed by its value, so ady and adz hold pairs: the name at an even index and
            // the value at the next odd index.
            if (this.DownLevel) {
                string sKey = string.Format("{0}-ClientTableId@", this.ClientID);
                string sKey2 = string.Format("{0}-ClientRowId@", this.ClientID);
                // Enumerating a NameValueCollection yields its keys. The table marker is tested
                // first, so a key containing both markers goes only to ady. Both lists are created
                // on first match and stay null when nothing matches.
                foreach (string sValue in values) {
                    if (sValue.IndexOf(sKey) >= 0) {
                        if (this.ady == null) { this.ady = new System.Collections.ArrayList(); }
                        this.ady.Add(sValue);
                        this.ady.Add(values[sValue]);
                    }
                    else if (sValue.IndexOf(sKey2) >= 0) {
                        if (this.adz == null) { this.adz = new System.Collections.ArrayList(); }
                        this.adz.Add(sValue);
                        this.adz.Add(values[sValue]);
                    }
                }
            }
            if (!this.DownLevel && this.ColumnAutoResize == true) {
                // A missing or empty index becomes -1, and a non-numeric value makes int.Parse
                // throw FormatException. The key is read exactly as spelled here, so the client
                // must post it under the same name.
                this.ach = string.IsNullOrEmpty(values.Get(this.ClientID + "ReszieableIndex")) ? -1 : int.Parse(values.Get(this.ClientID + "ReszieableIndex"));
            }
            if (!this.DownLevel) {
                // The frozen divider index uses the same rule: -1 when absent, parsed as an int
                // otherwise.
                this.aci = string.IsNullOrEmpty(values.Get(this.ClientID + "FroozenDividerIndex")) ? -1 : int.Parse(values.Get(this.ClientID + "FroozenDividerIndex"));
            }
            // rootTableWithRows collects, in table order and without duplicates, every table whose
            // HasSelectorColumns is true. It stays null when no table qualifies, and then all
            // posted check states are skipped.
            ArrayList rootTableWithRows = null;
            if (this.Tables.Count > 0) {
                // Tables analysis...
                string hidClientTableInfo = null;
                foreach(GridEXTable table in this.Tables) {
                    // Each table reads its own expanded-row field, keyed by its client key plus
                    // "ExpandedRows".
                    hidClientTableInfo = values.Get(table.GetClientKey() + "ExpandedRows");
                    if (!string.IsNullOrEmpty(hidClientTableInfo)) {
                        table.ExpandPostedRows(hidClientTableInfo);
                    }
                    if (rootTableWithRows == null) {
                        if (table.HasSelectorColumns()) {
                            rootTableWithRows = new ArrayList();
                            rootTableWithRows.Add(table);
                        }
                    }
                    else if (!rootTableWithRows.Contains(table) && table.HasSelectorColumns()) {
                        rootTableWithRows.Add(table);
                    }
                }
                // The "Rows" field holds '|'-separated entries of "tableKey,flag[,rowKey]". For
                // example, "root,1" checks the header of a root table, and "child,0,r7" unchecks
                // row r7 in a child table. Child-table entries need the third part.
                string hidClientRows = values.Get(this.ClientID + "Rows");
                if (!string.IsNullOrEmpty(hidClientRows)) {
                    string[] rows = hidClientRows.Split('|');
                    foreach(string info in rows) {
                        string[] infoRow = info.Split(',');
                        GridEXTable table = this.Tables.GetTable(infoRow[0]);
                        // Entries whose table is not in rootTableWithRows are ignored.
                        if (rootTableWithRows != null && rootTableWithRows.Contains(table)) {
                            if (table.ParentTable == null) {
                                //we're dealing with a root table
                                this.SetHeaderCheckState(infoRow[1] == "1");
                            }
                            else {
                                this.SetCheckState(infoRow[1] == "1", table, infoRow[2]);
                            }
                        }
                    }
                }
            }
            // "RowsAux" holds '|'-separated entries of six comma-separated parts: row key, a flag
            // passed to h, preview, checked, selected and current. A "-1" in the preview or
            // checked part leaves that state alone. Current "1" makes the row current, and "-1"
            // clears the current row only if it is this row. Example: "r5,0,-1,1,1,1" leaves the
            // preview alone, checks r5, selects it and makes it current. Nothing runs when RowMap
            // is null, and unknown keys are skipped.
            string hidClientRow = values.Get(this.ClientID + "RowsAux");
            if (!string.IsNullOrEmpty(hidClientRow) && this.RowMap != null) {
                string[] rows = hidClientRow.Split('|');
                string[] infoRow = null;
                GridEXRow row = null;
                foreach (string info in rows) {
                    infoRow = info.Split(',');
                    row = this.RowMap.GetRow(infoRow[0]);
                    if (row != null) {
                        row.h(infoRow[1] == "1");
                        // Preview visibility is changed only on record rows.
                        if (infoRow[2] != "-1" && row.RowType == RowType.Record) {
                            row.PreviewRowVisible = infoRow[2] == "1";
                        }
                        if (infoRow[3] != "-1") {
                            if ((row.RowType == RowType.Record || row.RowType == RowType.GroupHeader) == true) {
                                if (rootTableWithRows != null) {
                                    bool hasRootTable = rootTableWithRows.Contains(row.Table);
                                    // A check state is applied only to record or group-header rows
                                    // of a selector table whose cachedValue5 is null. Because &&
                                    // binds tighter than ||, it is assigned when it differs from
                                    // the row's state, or, under CheckStateDependsOnChild, when
                                    // the row has loaded children (Children > 0), even if it is
                                    // unchanged.
                                    if (hasRootTable && row.Table.cachedValue5 == null) {
                                        bool state = infoRow[3] == "1";
                                        if (state != row.IsChecked || this.RowCheckStateBehavior == RowCheckStateBehavior.CheckStateDependsOnChild && row.ChildrenLoaded == true && row.Children > 0) {
                                            row.IsChecked = state;
                                        }
                                    }
                                }
                            }
                        }
                        if (row.RowType == RowType.FilterRow) {
                            if (infoRow[4] == "1") {
                                // A selected filter row sets agk when the payload is empty or does
                                // not mention "GridFilter".
                                if (this.adx.Length == 0 || this.adx.IndexOf("GridFilter") == -1) {
                                    this.agk = true;
                                }
                            }
                        }
                        // Every matched row gets its posted selection, whatever its type.
                        this.SelectedItems.SetPostedSelection(row, infoRow[4] == "1");
                        if (infoRow[5] == "1") {
                            this.SetCurrentRow(row);
                            // In Lite row-state mode, a new-record row that became current is also
                            // kept in ail.
                            if (this.RowStateMode == RowStateMode.Lite && this._currentRow != null && this._currentRow.RowType == RowType.NewRecord) {
                                this.ail = this._currentRow;
                            }
                        }
                        else if (infoRow[5] == "-1" && this._currentRow == row) {
                            this.SetCurrentRow((GridEXRow)null);
                        }
                    }
                }
            }
            // The condition reduces to S alone. RegisterRequiresPostBack makes the page call
            // LoadPostData for this control on later postbacks even when no field is named after
            // its UniqueID.
            if ((this.S && this.OperationMode == OperationMode.Server) || this.S) {
                this.Page.RegisterRequiresPostBack(this);
            }
            // Returning true makes the page call RaisePostDataChangedEvent later. This happens
            // when T is false and a payload was posted; a null payload, as on down-level clients,
            // falls through to false.
            if (!this.T && this.adx != null && this.adx.Length > 0) {
                return true;
            }
            if (this.x() && ((GridEXDropDown)this).Combo != null) {
                ComboBase list = ((GridEXDropDown)this).Combo;
                list.OnValueChangedGEX();
            }
            return false;
        }
        /// <summary>
        /// The first check means that once post data has been loaded (aij true), a later call
        /// during an Ajax callback returns false without reading the form again.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection values) {
            if (this.IsAjaxCallback() && this.aij) {
                return false;
            }
            bool changed = LoadPostData(postDataKey, values);
            // When data changed and T or S is set, the event argument is read from
            // "__EVENTARGUMENT" or a fallback request key, and the target from "__EVENTTARGET" or
            // its own fallback key. If the argument matches one command and the target is this
            // control's UniqueID, changed is reset to false, but only outside an Ajax callback and
            // when S is false.
            if (changed) {
                if (this.T || this.S) {
                    string argument = this.Page.Request["__EVENTARGUMENT"];
                    if (string.IsNullOrEmpty(argument)) {
                        argument = this.Page.Request[global::a.asl("ᓈᓈᒬᒪᒵᒵᒫᒪᒬᒴᒹᒪᒻᒪᒶ")];
                    }
                    if (string.Compare(argument, global::a.asl("ᒻᓎᓜᓞᓖᓎᒮᓍᓒᓝᓒᓗᓐ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
                        string target = this.Page.Request["__EVENTTARGET"];
                        if (string.IsNullOrEmpty(target)) {
                            target = this.Page.Request[global::a.asl("ᓈᓈᒬᒪᒵᒵᒫᒪᒬᒴᒲᒭ")];
                        }
                        if (string.Compare(target, this.UniqueID, true) == 0 && !this.IsAjaxCallback() && !this.S) {
                            changed = false;
                        }
                    }
                }
            }
            else if (this.T && !string.IsNullOrEmpty(this.adx)) {
                changed = true;
                this.aii = true;
            }
            // Set after every call, so the guard at the top applies to later calls on this
            // instance.
            this.aij = true;
            return changed;
        }
        /// <summary>
        /// Procesa los datos enviados desde el cliente.
        /// </summary>
        protected virtual void RaisePostDataChangedEvent() {
            // Only reached after a true result from the wrapper above, and every true result
            // requires a non-empty adx, so adx is not null here.
            if (this.adx.Length > 0) {
                if (this.ahg) { this.DiscardShownRows(); }
                // The client sends & and % as placeholder words. They are restored before any XML
                // parsing, because a raw & would otherwise have reached the parser as part of the
                // text.
                this.adx = this.adx.Replace("_AmpersandString_", "&");
                this.adx = this.adx.Replace("_PercentString_", "%");
                // The first matching test wins. A payload containing "<ApplyFilter" is never
                // treated as rows, even when FilterMode is None, in which case nothing is
                // processed.
                if (this.adx.IndexOf("<ApplyFilter") >= 0) {
                    if (this.FilterMode != FilterMode.None) {
                        this.ProcessClientFilter();
                    }
                } else if (this.adx.IndexOf("rows callback-non-groupedupdate") >= 0) {
                    this.ProcessPostedRowUpdates();
                }
                else if (this.UpdateMode == UpdateMode.RowUpdateBatch) {
                    if (this.adx.IndexOf("<Rows IsGrouped='true'>") >= 0 || this.adx.IndexOf("<Rows IsGrouped=\"true\">") >= 0) {
                        this.ProcessClientRows();
                    } else if (this.adx.IndexOf("<Rows IsGrouped='false'>") >= 0){
                        this.ProcessClientRows();
                    }
                    else {
                        this.ProcessPostedRowUpdates();
                    }
                }
                else {
                    this.ProcessClientRows();
                }
            }
            // The payload is emptied only when the wrapper forced the change, so later code in
            // this request sees an empty string instead of the same payload again.
            if(this.aii) {
                this.adx = string.Empty;
            }
        }
        void IPostBackDataHandler.RaisePostDataChangedEvent() {
            RaisePostDataChangedEvent();
        }
        /// <summary>
        /// Procesa un evento devuelto de un control ASP.NET durante el ciclo de vida.
        /// </summary>
        /// <param name="eventArgument">Cadena opcional de datos sobre el evento.</param>
        protected virtual void RaisePostBackEvent(string eventArgument) {
            // An empty argument does nothing, not even the layout update. When T is set, the
            // argument was already handled with the post data, so the method returns at once.
            if (!string.IsNullOrEmpty(eventArgument)) {
                if (this.T == true) { return; } //procesado en RaisePostData
                // Tests run in order and the first match wins. Some require the text at the start
                // (IndexOf == 0), some anywhere (>= 0), and some an exact case-insensitive match,
                // so reordering them can change which handler an argument reaches.
                if (string.Compare(eventArgument, global::a.asl("ᒰᓛᓘᓞᓙᓜᒬᓑᓊᓗᓐᓒᓗᓐ"), System.StringComparison.OrdinalIgnoreCase) == 0 || eventArgument.IndexOf(global::a.asl("ᒰᓛᓘᓞᓙᓜᒬᓑᓊᓗᓐᓒᓗᓐ"), System.StringComparison.Ordinal) == 0) {
                    this.ProcessGroups(eventArgument);
                }
                else if (string.Compare(eventArgument, global::a.asl("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒱᓎᓊᓍᓎᓛᒬᓕᓒᓌᓔ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
                    this.ProcessGroupByBoxHeaderClick();
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒬᓘᓕᓞᓖᓗᒫᓞᓝᓝᓘᓗᒬᓕᓒᓌᓔ"), 0, System.StringComparison.Ordinal) >= 0) {
                    this.HandleColumnButtonClick(eventArgument);
                }
                else if (eventArgument.IndexOf("<DoubleClick>", 0) >= 0) {
                    this.OnDoubleClick(EventArgs.Empty);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒵᓒᓗᓔᒬᓕᓒᓌᓔᓎᓍ"), 0, System.StringComparison.Ordinal) >= 0) {
                    this.RaiseLinkClickedFromArgument(eventArgument);
                }
                else if (string.Compare(eventArgument, global::a.asl("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᒬᓕᓒᓌᓔ"), System.StringComparison.OrdinalIgnoreCase) == 0 || eventArgument.IndexOf(global::a.asl("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᒬᓕᓒᓌᓔ"), System.StringComparison.Ordinal) == 0) {
                    this.ProcessColumnHeaderClick(eventArgument);
                }
                else if (string.Compare(eventArgument, global::a.asl("ᒬᓘᓕᓞᓖᓗᒶᓘᓟᓎᓍ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
                    this.RaiseColumnMoved();
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒬᓑᓊᓗᓐᓎᒹᓊᓐᓎᒼᓒᓣᓎ"), System.StringComparison.Ordinal) == 0) {
                    this.PageSizeChange(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒼᓑᓘᓠᒹᓊᓐᓎ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.GoToPageFromArgument(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒼᓑᓘᓠᒫᓕᓘᓌᓔ"), 0, System.StringComparison.Ordinal) >= 0) {
                    this.GoToPageBlockFromArgument(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒮᓡᓙᓊᓗᓍᒬᓘᓕᓞᓖᓗᒼᓠᓊᓙᓙᓒᓗᓐ"), 0, System.StringComparison.Ordinal) >= 0) {
                    this.ProcessExpanding();
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒬᓕᓒᓌᓔᒱᓎᓊᓍᓎᓛᒼᓎᓕᓎᓌᓝᓘᓛ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.RaiseRowCheckedChangedFromArgument(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒻᓘᓠᒬᓑᓎᓌᓔᓎᓍᒬᓑᓊᓗᓐᓎᓍ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.x(eventArgument);
                }
                else if (eventArgument.IndexOf("DoPostBack", 0) == 0) {
                    this.HandleDoPostBack();
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒮᓡᓙᓊᓗᓍᒣ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.ExpandRowFromArgument(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒮᓡᓙᓊᓗᓍᒪᓗᓍᒼᓎᓕᓎᓌᓝᒣ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.ExpandAndSelectRowFromArgument(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒮᓡᓙᓊᓗᓍ"), 0, System.StringComparison.Ordinal) == 0) {
                    // This branch and the matching collapse branch below pass an empty string, so
                    // the handler gets no row key from the argument.
                    this.ExpandRowFromArgument(string.Empty);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒬᓘᓕᓕᓊᓙᓜᓎᒣ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.CollapseRowFromArgument(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒬᓘᓕᓕᓊᓙᓜᓎᒪᓗᓍᒼᓎᓕᓎᓌᓝᒣ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.CollapseAndSelectRowFromArgument(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒬᓘᓕᓕᓊᓙᓜᓎ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.CollapseRowFromArgument(string.Empty);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒼᓎᓕᓎᓌᓝᓒᓘᓗᒬᓑᓊᓗᓐᓎᓍᒣ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.SelectRowFromArgument(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒮᓍᓒᓝᒣ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.i(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒬᓊᓗᓌᓎᓕᒮᓍᓒᓝᒣ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.HandleReservedCommandA(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒬᓘᓖᓖᓒᓝᒮᓍᓒᓝᒣ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.h(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒭᓎᓕᓎᓝᓎᒣ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.DeleteRowFromArgument(eventArgument);
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒪᓙᓙᓕᓢᒯᓒᓕᓝᓎᓛᒣ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.bdg();
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒻᓎᓖᓘᓟᓎᒯᓒᓕᓝᓎᓛᒣ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.HandleClearFilter();
                }
                else if (eventArgument.IndexOf(global::a.asl("ᒬᓑᓎᓌᓔᒣ"), 0, System.StringComparison.Ordinal) == 0) {
                    this.HandleReservedCommandB(eventArgument);
                }
                // The layout is updated after any non-empty argument, including one that matched
                // no branch.
                if (this._layout != null) {
                    this._layout.Update();
                }
            }
        }
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument) {
            RaisePostBackEvent(eventArgument);
        }
        #endregion
        #region--- Métodos Privados ---
        /// <summary>
        /// Deletes the row that a postback argument ("command:row id") names.
        /// </summary>
        /// <param name="eventArgument">Valor de la cadena proveniente del Evento</param>
        internal void DeleteRowFromArgument(string eventArgument) {
            // An argument that resolves to no row deletes nothing. A found row is wrapped in a
            // one-item list because DeleteRows takes a list.
            GridEXRow row = this.GetRowFromArgument(eventArgument);
            if (row == null) {
                return;
            }
            ArrayList rows = new ArrayList();
            rows.Add(row);
            this.DeleteRows(rows);
        }
        private void HandleReservedCommandA(string eventArgument) {
        }
        private void HandleReservedCommandB(string eventArgument) {
        }
        internal void bdg() {
        }
        // The client's plain postback ("DoPostBack"): the grid's posted state was taken with its post data.
        internal void HandleDoPostBack() {
        }
        /// <summary>
        /// In Lite mode with adu false, data is bound first, even when the method then throws for a
        /// missing root table. With no filter row it returns without removing anything; otherwise
        /// the root table's filter is removed.
        /// </summary>
        internal void HandleClearFilter() {
            if (this.RowStateMode == RowStateMode.Lite && this.adu == false) {
                this.DataBind();
            }
            if (this.RootTable == null) throw new InvalidOperationException();
            if (this.FilterRow == null) return;
            this.RootTable.RemoveFilter();
        }
        /// <summary>
        /// Aplica un filtro basado en el contenido de la fila del filtro.
        /// </summary>
        private void ApplyFilterRow(GridEXRow row) {
            // ApplyingFilter is raised first. If it is cancelled, or the mode is not Automatic, no
            // condition is built, but FilterApplied is still raised at the end.
            CancelEventArgs e = new CancelEventArgs();
            OnApplyingFilter(e);
            if (!e.Cancel && FilterMode == FilterMode.Automatic) {
                Object value = null;
                GridEXFilterCondition grpFC = new GridEXFilterCondition();
                // Tracking starts before conditions are added, so the condition changes made below
                // are recorded in view state.
                if (IsTrackingViewState) {
                    ((IStateManager)grpFC).TrackViewState();
                }
                grpFC.vv = true; //auto creado
                foreach (GridEXCell cell in row.Cells) {
                    // A cell adds a condition when it has a value and its Text passes the check,
                    // or when its column compares with IsEmpty or NotIsEmpty, which need no value.
                    if (cell.Value != null && cell.Text != global::a.asl("") || (cell.Column.FilterRowComparison == ConditionOperator.IsEmpty || cell.Column.FilterRowComparison == ConditionOperator.NotIsEmpty)) {
                        value = cell.Value;
                        if (cell.Column.CompareTarget == ColumnCompareTarget.Text) {
                            value = cell.Text;
                        }
                        GridEXFilterCondition fc;
                        // Wildcards choose the operator: "*ab*" gives Contains "ab", "ab*" gives
                        // BeginsWith "ab", "*ab" gives EndsWith "ab", and anything else uses the
                        // column's FilterRowComparison. A lone "*" becomes "**", so it gives
                        // Contains "". Otherwise it would match both ends and Substring(1, -1)
                        // would throw ArgumentOutOfRangeException.
                        if (value is string) {
                            string strValue = (string)value;
                            if (strValue == "*") {
                                strValue = "**";
                            }
                            if (strValue.StartsWith("*") && strValue.EndsWith("*")) {
                                strValue = strValue.Substring(1, strValue.Length - 2);
                                fc = new GridEXFilterCondition(cell.Column, ConditionOperator.Contains, strValue);
                                grpFC.AddCondition(LogicalOperator.And, fc);
                            } else if (strValue.EndsWith("*")) {
                                fc = new GridEXFilterCondition(cell.Column, ConditionOperator.BeginsWith, strValue.Substring(0, strValue.Length - 1));
                                grpFC.AddCondition(LogicalOperator.And, fc);
                            } else if (strValue.StartsWith("*")) {
                                strValue = strValue.Substring(1);
                                fc = new GridEXFilterCondition(cell.Column, ConditionOperator.EndsWith, strValue);
                                grpFC.AddCondition(LogicalOperator.And, fc);
                            } else {
                                fc = new GridEXFilterCondition(cell.Column, cell.Column.FilterRowComparison, strValue);
                                grpFC.AddCondition(LogicalOperator.And, fc);
                            }
                        } else {
                            fc = new GridEXFilterCondition(cell.Column, cell.Column.FilterRowComparison, value);
                            grpFC.AddCondition(LogicalOperator.And, fc);
                        }
                    }
                }
                // Set FilterCondition object for root table
                if (grpFC != null && grpFC.Conditions.Count > 0) {
                    this.RootTable.FilterCondition = grpFC;
                } else {
                    if (this.RootTable.FilterCondition != null) {
                        this.RootTable.RemoveFilter();
                    }
                }
            }
            OnFilterApplied(EventArgs.Empty);
        }
        internal void h(string eventArgument) {
        }
        internal void i(string eventArgument) {
        }
        /// <summary>
        /// The first loop turns every "&lt;![CDATA[" into "&amp;lt;![CDATA[", but only when no
        /// escaped form is present yet. Replace handles all occurrences at once, so the loop runs
        /// at most twice. For example, "a&lt;![CDATA[b" becomes "a&amp;lt;![CDATA[b". The second
        /// loop replaces each vertical tab (U+000B) with "&amp;#x0B;".
        /// </summary>
        private string EscapeClientXml(string s) {
            bool found = false;
            while (!found) { // Make sure both versions are included
                if (s.IndexOf("<![CDATA[") >= 0 && s.IndexOf("&lt;![CDATA[") < 0) {
                    s = s.Replace("<![CDATA[", "&lt;![CDATA[");
                }
                else { found = true; }
            }
            found = false;
            while (!found) { // remove unwanted chars
                if (s.IndexOf("\u000b") >= 0) {
                    s = s.Replace("\u000b", "&#x0B;");
                }
                else { found = true; }
            }
            return s;
        }
        /// <summary>
        /// Procesa las filas enviadas desde el cliente.
        /// </summary>
        private void ProcessClientRows() {
            // The payload is parsed with XmlResolver set to null, so loading resolves no external
            // resources. The root element must carry a non-empty IsGrouped attribute, or an
            // Exception is thrown. "1" adds a posted record, and two other values update or
            // delete. For deletes, several child nodes go to DeleteRecords, one child goes to
            // DeleteRecord, and no children makes the root element itself the record to delete.
            if (this.adx != null && this.adx.Length > 0) {
                XmlAttribute xmlAttr = null;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(EscapeClientXml(this.adx));
                xmlAttr = doc.DocumentElement.Attributes["IsGrouped"];
                if (xmlAttr == null || xmlAttr.Value.Length == 0) {
                    throw new Exception("Los datos enviados desde el cliente estan corruptos:\rNo tiene el atributo IsGrouped o su valor es null o vacío.");
                }
                if (xmlAttr.Value == "1") {
                    this.AddPostedRecord(doc.DocumentElement);
                } else if (xmlAttr.Value == global::a.asl("ᒛ")) {
                    this.UpdateRecord(doc.DocumentElement);
                } else if (xmlAttr.Value == global::a.asl("ᒜ")) {
                    if (doc.DocumentElement.ChildNodes.Count > 0) {
                        if (doc.DocumentElement.ChildNodes.Count > 1) {
                            this.DeleteRecords(doc.DocumentElement);
                        } else {
                            this.DeleteRecord(doc.DocumentElement.ChildNodes[0]);
                        }
                    } else {
                        this.DeleteRecord(doc.DocumentElement);
                    }
                }
            }
        }
        /// <summary>
        /// Ejecuta la filtración de los Datos.
        /// </summary>
        private void ProcessClientFilter() {
            // This is reached only for payloads containing "<ApplyFilter" when FilterMode is not
            // None. It parses the payload the same way, and the filter row is loaded only when
            // IsGrouped is "callback-apply-filter"; other non-empty values are ignored.
            if (this.adx != null && this.adx.Length > 0) {
                XmlAttribute xmlAttr = null;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(EscapeClientXml(this.adx));
                xmlAttr = doc.DocumentElement.Attributes["IsGrouped"];
                if (xmlAttr == null || xmlAttr.Value.Length == 0) {
                    throw new Exception("Los datos enviados desde el cliente estan corruptos:\rNo tiene el atributo IsGrouped o su valor es null o vacío.");
                }
                if (xmlAttr.Value == "callback-apply-filter") {
                    this.LoadFilterRow(doc.DocumentElement);
                }
            }
        }
        #endregion
    }
}
