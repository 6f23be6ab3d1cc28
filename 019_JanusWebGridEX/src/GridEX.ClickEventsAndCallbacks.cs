/*
 * Turns client actions on the grid into server events, and builds the data a client callback
 * needs. Postback and callback arguments are colon-separated strings. Their parts are resolved to
 * rows through RowMap, the selection, current row or check states are updated, and handlers stored
 * in the control's Events list are raised. Row formatting raises FormattingRow and stores the
 * hidden column values of each row in HiddenColumnValues as JavaScript literals. During a
 * callback, S and T decide whether the grid and its child dropdowns are re-rendered, Z gathers the
 * dropdown output, and UpdateCallbackControls fills the response XML. The script blocks, hidden
 * fields and startup scripts in that XML are read from ClientScriptManager by reflection, and
 * further reflection helpers work with the page's event-validation list and event nonce.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Security;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Xsl;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.Util;
using Janus.Web;
using Janus.Web.Common;
using Janus.Data;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// Represents the GridEX control.
    /// </summary>
    public partial class GridEX : DataBoundControl, IGridEXOwner
    {
        #region Protected Methods

        /// <summary>
        /// Processes hidden columns rendering json string literals.
        /// </summary>
        /// <param name="column">The <see cref="Janus.Web.GridEX.GridEXColumn"/> object that contains each cell.</param>
        /// <param name="value">The value of the cell.</param>
        internal string GetHiddenColumnJson(GridEXColumn column, object value)
        {
            // Checked first, so every later branch only sees values that JNSBQ.a rejected. A value
            // it accepts becomes the bare literal null.
            if (JNSBQ.a(value))
                return "null";

            // IsAssignableFrom(typeof(String)) is true for String and for any base type such as
            // Object. A column typed Object therefore takes this quoted branch and never reaches
            // the date or Boolean cases below. The text passes through EncodeScriptStringLiteral
            // before it is quoted.
            if (!JNSBQ.a(value) && column.Type != null)
                if (column.Type.IsAssignableFrom(typeof(String)) || column.Type.IsAssignableFrom(typeof(Guid)))
                    return String.Format("\"{0}\"", EncodeScriptStringLiteral(value.ToString()));

            if (!JNSBQ.a(value) && column.Type != null && column.Type.IsAssignableFrom(typeof(DateTime)))
            {
                DateTime dateTime = (DateTime)value;
                // Emits a JavaScript object rather than strict JSON, since new Date(...) is code.
                // The month is lowered by one because JavaScript months start at zero, so month 3
                // becomes 2, and the time of day is dropped.
                return String.Format("{{\"VT\":\"DATE\", \"value\":new Date({0},{1},{2})}}", dateTime.Year, dateTime.Month - 1, dateTime.Day);
            }

            if (!JNSBQ.a(value) && column.Type != null && column.Type.IsAssignableFrom(typeof(Boolean)))
            {
                // Written as unquoted true or false so the client receives a real boolean, not a
                // string.
                if ((Boolean)value)
                    return "true";
                else
                    return "false";
            }

            // Reached only when the column type is null or matches none of the cases above; the
            // value is quoted as the string JNSBQ.azh returns.
            if (!JNSBQ.a(value))
                return String.Format("\"{0}\"", JNSBQ.azh(value));

            return "null";
        }

        /// <summary>
        /// Raises the FormattingRow event for a row and collects the values of its hidden columns.
        /// </summary>
        /// <param name="row">The row being formatted.</param>
        internal void FormatRow(GridEXRow row)
        {
            // FormattingRow fires on every call while aht is set. Otherwise it fires only the
            // first time for a given row, guarded by the row's formattingRowRaised flag.
            if (this.aht || (!this.aht && !row.formattingRowRaised))
            {
                try
                {
                    this.OnFormattingRow(new RowLoadEventArgs(row));
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // Set only after the handlers return, so a handler that throws leaves the flag
                // clear and the event is raised again on the next call.
                row.formattingRowRaised = true;
            }

            // Group header rows never contribute hidden column values.
            if (SendHiddenColumnsToClient && row.RowType != RowType.GroupHeader)
            {
                #region Prepare JSON column format
                object value = null;
                StringBuilder json = null;
                foreach (GridEXCell cell in row.Cells)
                {
                    // A cell is collected when its column is hidden, or when Table.o() is true and
                    // the column belongs to a ColumnSet.
                    if (!cell.Column.Visible || ((cell.Row.Table.o() && cell.Column.ColumnSet != null)))
                    {
                        if (json == null)
                        {
                            // The builder is created lazily, so a row with no such cells stores
                            // nothing in HiddenColumnValues.
                            json = new StringBuilder();
                            json.Append("{\"formatingColumns\":true, \"TableKey\":\"" + cell.Row.Table.GetClientKey() + "\"");
                        }
                        // Once the header is written, Length is always above zero, so every entry
                        // gets a leading comma. Example: hidden columns 2 and 5 holding "A" and
                        // true give {"formatingColumns":true, "TableKey":"k","2":"A","5":true,
                        // keyed by column index.
                        if (json.Length > 0)
                            json.Append(",");
                        value = cell.Value;
                        string jsonValue = GetHiddenColumnJson(cell.Column, value);
                        json.Append("\"" + cell.Column.Index + "\":" + jsonValue);
                    }
                }
                // The object text has no closing brace at this point. The builder itself is
                // stored, keyed by row.b(), and replaces any earlier entry under that key.
                if (json != null)
                    this.HiddenColumnValues[row.b()] = json;
                #endregion
            }
        }
        #endregion
        #region Event OnColumnButtonClick

        /// <summary>
        /// Occurs when user clicks in a button on a cell.
        /// </summary>
        [Description("Occurs when user clicks in a button on a cell.")]
        public event ColumnActionEventHandler ColumnButtonClick
        {
            // Handlers are kept in the control's Events list under the EventColumnButtonClick key
            // rather than in a delegate field.
            add
            {
                this.Events.AddHandler(EventColumnButtonClick, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventColumnButtonClick, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="ColumnButtonClick"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ColumnActionEventArgs"/> that contains the event data.</param>
        protected virtual void OnColumnButtonClick(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler handler = this.Events[EventColumnButtonClick] as ColumnActionEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// True only when at least one ColumnButtonClick handler is attached.
        /// </summary>
        internal bool N
        {
            get
            {
                return (this.Events[EventColumnButtonClick] != null);
            }
        }

        // A column button's postback ("command:row id:column index"): the row becomes the current row, and
        // ColumnButtonClick is raised for the column.
        private void HandleColumnButtonClick(string argument)
        {
            string[] sa = argument.Split(':');
            // An argument with fewer than three colon-separated parts, or whose row id is not in
            // RowMap, is ignored and raises nothing.
            if (sa.Length < 3)
                return;

            GridEXRow row = this.RowMap.GetRow(sa[1]);
            if (row == null)
                return;

            this.SetCurrentRow(row);
            // sa[2] goes through int.Parse and indexes the columns of the row's own table, so it
            // must be a number within that table's column range.
            this.OnColumnButtonClick(new ColumnActionEventArgs(row.Table.Columns[int.Parse(sa[2])]));
        }
        #endregion
        #region Event OnCustomCallBack

        /// <summary>
        /// Occurs when when the DoCustomCallBack client-side method was called.
        /// </summary> 
        [Description("Occurs after the DoCustomCallBack client-side method was called.")]
        public event CustomCallBackEventHandler CustomCallBack
        {
            add
            {
                this.Events.AddHandler(EventCustomCallBack, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventCustomCallBack, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="CustomCallBack"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CustomCallBackEventArgs"/> that contains the event data.</param>
        protected virtual void OnCustomCallBack(CustomCallBackEventArgs e)
        {
            CustomCallBackEventHandler handler = this.Events[EventCustomCallBack] as CustomCallBackEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void RaiseCustomCallBackFromArgument(string argument)
        {
            string s = argument;
            // Handlers receive only the text between the first and second colon; for "cmd:abc:def"
            // they get "abc". adw is passed along unchanged.
            string data = s.Split(':')[1];
            this.OnCustomCallBack(new CustomCallBackEventArgs(data, this.adw));
        }
        #endregion
        #region Event OnDoubleClick

        /// <summary>
        /// Occurs when when the control is double-clicked.
        /// </summary> 
        [Description("Occurs when the control is double-clicked.")]
        public event EventHandler DoubleClick
        {
            add
            {
                this.Events.AddHandler(EventDoubleClick, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventDoubleClick, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="DoubleClick"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDoubleClick(EventArgs e)
        {
            EventHandler handler = this.Events[EventDoubleClick] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// True only when at least one DoubleClick handler is attached.
        /// </summary>
        internal bool O
        {
            get
            {
                return (this.Events[EventDoubleClick] != null);
            }
        }
        #endregion
        #region Event OnLinkClicked

        /// <summary>
        /// Occurs when a Link column is clicked.
        /// </summary>
        [Description("Occurs when a Link column is clicked.")]
        public event ColumnActionEventHandler LinkClicked
        {
            add
            {
                this.Events.AddHandler(EventLinkClicked, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventLinkClicked, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="LinkClicked"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ColumnActionEventArgs"/> that contains the event data.</param>
        protected virtual void OnLinkClicked(ColumnActionEventArgs e)
        {
            ColumnActionEventHandler handler = this.Events[EventLinkClicked] as ColumnActionEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// True only when at least one LinkClicked handler is attached.
        /// </summary>
        internal bool P
        {
            get
            {
                return (this.Events[EventLinkClicked] != null);
            }
        }

        private void RaiseLinkClickedFromArgument(string argument)
        {
            string s = argument;

            string[] sa = s.Split(':');
            // A link argument must have exactly four parts, "command:id part:id part:column
            // index". Any other count throws InvalidOperationException, and so does an unknown
            // row.
            if (sa.Length != 4)
                throw new InvalidOperationException("Link Error");

            // The row id is rebuilt by joining the second and third parts with a hyphen, so
            // "cmd:4:7:2" looks up row "4-7" and column 2.
            GridEXRow row = this.RowMap.GetRow(sa[1] + "-" + sa[2]);
            if (row == null)
                throw new InvalidOperationException("Link error");

            // The current row is assigned straight to the field, not through SetCurrentRow as on
            // the column button path.
            if (this._currentRow != row)
                this._currentRow = row;

            this.OnLinkClicked(new ColumnActionEventArgs(row.Table.Columns[int.Parse(sa[3])]));
        }
        #endregion
        #region Event OnSelectionChanged

        /// <summary>
        /// Occurs when the selected row(s) change.
        /// </summary>
        /// <seealso cref="SelectedItems"/>
        [Description("Occurs when the selected row(s) change.")]
        public event EventHandler SelectionChanged
        {
            add
            {
                this.Events.AddHandler(EventSelectionChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventSelectionChanged, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            EventHandler handler = this.Events[EventSelectionChanged] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void SelectRowFromArgument(string argument)
        {
            // A null from GetRowFromArgument ends the call silently; a found row is selected and
            // also made current.
            GridEXRow row = this.GetRowFromArgument(argument);
            if (row == null)
                return;
            this.SelectRow(row, true);
        }

        internal void SelectRow(GridEXRow row)
        {
            // Selects the row without touching the current row.
            this.SelectRow(row, false);
        }

        internal void SelectRow(GridEXRow row, bool makeCurrent)
        {
            // SelectionChanged is raised unless the grid is in NoSelection mode, or the row is
            // already the only selected item and its reselectRaisesSelectionChanged flag is off.
            bool changeSelection = this.SelectionMode != SelectionMode.NoSelection;
            // Reads the _selectedItems field, not the SelectedItems property, so when no selection
            // list exists yet the row counts as a change.
            if (this._selectedItems != null && this._selectedItems.Count == 1 && this._selectedItems[0].GetRow() == row && !row.reselectRaisesSelectionChanged)
            {
                changeSelection = false;
            }

            // The selection is replaced, not extended. This also happens in NoSelection mode; only
            // the event is suppressed there.
            this.SelectedItems.Clear();

            this.SelectedItems.a(row, false);

            if (makeCurrent)
            {
                // SetCurrentRow is skipped when the row is already current.
                if (!(this._currentRow == row))
                {
                    this.SetCurrentRow(row);
                }
            }

            // Raised after the selection and the current row are updated, so handlers see the new
            // state.
            if (changeSelection)
                this.OnSelectionChanged(EventArgs.Empty);
        }

        internal bool Q
        {
            get
            {
                // True only when at least one SelectionChanged handler is attached.
                return (this.Events[EventSelectionChanged] != null);
            }
        }
        #endregion
        #region Event OnRowCheckedChanged

        /// <summary>
        /// Occurs when a row or a column selector is checked/unchecked
        /// </summary>
        [Description("Occurs when a row or a column selector is checked/unchecked")]
        public event RowCheckedChangedEventHandler RowCheckedChanged
        {
            add
            {
                this.Events.AddHandler(EventRowCheckedChanged, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventRowCheckedChanged, value);
            }
        }

        /// <summary>
        /// Raises the <see cref="RowCheckedChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowCheckedChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnRowCheckedChanged(RowCheckedChangedEventArgs e)
        {
            RowCheckedChangedEventHandler handler = this.Events[EventRowCheckedChanged] as RowCheckedChangedEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal bool R
        {
            get
            {
                // True only when at least one RowCheckedChanged handler is attached.
                return (this.Events[EventRowCheckedChanged] != null);
            }
        }

        /// <summary>
        /// Raises RowCheckedChanged for the row that a postback argument ("command:row id") names, whose checked
        /// state the posted data gave.
        /// </summary>
        internal void RaiseRowCheckedChangedFromArgument(string argument)
        {
            GridEXRow row = this.GetRowFromArgument(argument);
            if (row != null)
                this.RaiseRowCheckedChanged(row);
        }

        internal void RaiseRowCheckedChanged(GridEXRow row)
        {
            // The action comes from the row's IsChecked: checked gives RowCheck, unchecked gives
            // RowUncheck.
            this.OnRowCheckedChanged(new RowCheckedChangedEventArgs(row, row.IsChecked ? CheckedChangeAction.RowCheck : CheckedChangeAction.RowUncheck));
        }

        internal void x(string argument)
        {
            string s = argument;
            // Dispatches on the number of colon-separated parts. In every branch the second part
            // is read with int.Parse and cast to CheckedChangeAction.
            string[] sa = s.Split(':');

            CheckedChangeAction cca;
            RowCheckedChangedEventArgs geea = null;
            if (sa.Length == 2)
            {
                // The header's selector ("command:action"): the records take the check it asks for.
                cca = (CheckedChangeAction)int.Parse(sa[1]);
                // Actions other than HeaderCheck and HeaderUncheck leave the records unchanged,
                // but KeepCheckedStates still runs and the event is raised with a null row.
                if (cca == CheckedChangeAction.HeaderCheck)
                    this.CheckAllRecords();
                else if (cca == CheckedChangeAction.HeaderUncheck)
                    this.UnCheckAllRecords();
                // Runs after the records change, so it sees the new checks.
                this.KeepCheckedStates();
                geea = new RowCheckedChangedEventArgs(null, cca);
            }
            else if (sa.Length == 3)
            {
                // A row's selector ("command:action:row id"): the row takes the check, which raises
                // RowCheckedChanged for it.
                cca = (CheckedChangeAction)int.Parse(sa[1]);
                GridEXRow checkedRow = this.RowMap.GetRow(sa[2]);
                if (checkedRow != null)
                    checkedRow.IsChecked = cca == CheckedChangeAction.RowCheck;
                this.KeepCheckedStates();
                // Returns before the shared event-raising code below. A row id missing from RowMap
                // changes nothing, but KeepCheckedStates still runs.
                return;
            }
            else
            {
                // Four or more parts: the row id is the third and fourth parts joined with a
                // hyphen, as for link clicks. The row's IsChecked is only reported here, not
                // changed.
                cca = (CheckedChangeAction)int.Parse(sa[1]);
                GridEXRow row = this.RowMap.GetRow(sa[2] + "-" + sa[3]);
                if (row == null)
                    return;

                geea = new RowCheckedChangedEventArgs(row, cca);
            }

            if (geea != null)
            {
                this.OnRowCheckedChanged(geea);
            }
        }
        #endregion

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        /// <summary>
        /// Gets a value indicating whether the control being rendered is during a call-back refresh.
        /// </summary>
        internal bool S
        {
            get
            {
                // When x() is true and the GridEXDropDown cast shows DropDownEnabled with a parent
                // GridEX, the parent grid's answer is used instead of this control's own.
                if (this.x() && ((GridEXDropDown)this).DropDownEnabled && ((GridEXDropDown)this).GridEX != null)
                    return ((GridEXDropDown)this).GridEX.S;

                if (this.Page != null)
                {
                    // ASP.NET client callbacks and AJAX callbacks detected by JanusCommon both
                    // count; during them the result is the inverse of aki. Outside any callback
                    // the result is false.
                    if (Page.IsCallback || JanusCommon.IsAJAXCallback(this.Page))
                        return !this.aki;
                }

                return false;
            }
        }

        internal bool T
        {
            get
            {
                // akg forces true before any other test.
                if (akg)
                    return true;
                if (this.x() && ((GridEXDropDown)this).DropDownEnabled && ((GridEXDropDown)this).GridEX != null)
                    return ((GridEXDropDown)this).GridEX.T;

                // Requires an ASP.NET client callback; AJAX callbacks detected by JanusCommon do
                // not count here. It also requires either aki or a posted __CALLBACKID equal to
                // this control's UniqueID, meaning the callback targets this control.
                return (this.Page != null && this.Page.IsCallback && (this.aki || this.Page.Request["__CALLBACKID"] == this.UniqueID));
            }
        }

        internal void Z()
        {
            // ahr is rebuilt from scratch on each call, so output from earlier calls is discarded.
            this.ahr = new StringBuilder();

            #region Children GridEXDropDown Rendering
            if (this._dropDownList != null)
            {
                foreach (GridEXDropDown dropDown in this._dropDownList)
                {
                    // Only dropdowns whose T is true take part. Each runs its own Z first, so its
                    // ahr is filled before being appended to the grid's.
                    if (dropDown.T)
                    {
                        dropDown.Z();

                        this.ahr.Append(dropDown.ahr);
                    }
                }
            }
            #endregion

            if (this._calendarPicker != null)
            {                
                // The calendar picker registers its culture scripts after the dropdown output has
                // been gathered.
                this._calendarPicker.RegisterCultureScripts();
            }

        }

        private string bde(string argument)
        {
            // Allows reading the posted __EVENTVALIDATION field whenever the page holds no
            // validator list yet.
            return this.a(argument, true);
        }

        private string a(string argument, bool loadFromRequest)
        {
            // Stays empty when event validation is off, when a reflected member is missing, or
            // when any step throws, since every exception is caught.
            string viewState = string.Empty;
            try
            {
                if (this.Page.EnableEventValidation)
                {
                    PropertyInfo cs_ci_tmpPropertyInfo = typeof(Page).GetProperty("ClientScript", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                    if (cs_ci_tmpPropertyInfo != null)
                    {
                        object clientScript = cs_ci_tmpPropertyInfo.GetValue(this.Page, null);
                        if (clientScript != null)
                        {
                            PropertyInfo psp_pi_tmpPropertyInfo = typeof(Page).GetProperty("PageStatePersister", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                            PageStatePersister pageStatePersister = psp_pi_tmpPropertyInfo.GetValue(this.Page, null) as PageStatePersister;
                            if (pageStatePersister != null)
                            {
                                PropertyInfo psf_pi_tmpPropertyInfo = typeof(PageStatePersister).GetProperty("StateFormatter", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                                IStateFormatter stateFormatter = psf_pi_tmpPropertyInfo.GetValue(pageStatePersister, null) as IStateFormatter;
                                if (stateFormatter != null)
                                {
                                    // Page.ClientScript, PageStatePersister, StateFormatter and
                                    // registeredEventValidators are ASP.NET members reached by
                                    // reflection, most of them non-public. Any one not found
                                    // yields an empty result through the null checks or the catch.
                                    FieldInfo reie_fi_tmpFieldInfo = clientScript.GetType().GetField("registeredEventValidators", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                                    if (reie_fi_tmpFieldInfo != null)
                                    {
                                        bool recreate = false;
                                        // GetValue returns the same list object that ClientScript
                                        // holds, so the insertion below changes that list in
                                        // place.
                                        ArrayList reg = reie_fi_tmpFieldInfo.GetValue(clientScript) as ArrayList;

                                        if (reg == null) recreate = true;

                                        if (reg == null && loadFromRequest)
                                            if (!string.IsNullOrEmpty(this.Page.Request["__EVENTVALIDATION"]))
                                            {
                                                // With no list in memory and loadFromRequest set,
                                                // the list is taken from the last comma-separated
                                                // segment of the posted __EVENTVALIDATION field,
                                                // deserialized by the page's own state formatter.
                                                string[] vals = this.Page.Request["__EVENTVALIDATION"].Split(new[] { ',' });
                                                reg = stateFormatter.Deserialize(vals[vals.Length - 1]) as ArrayList;
                                            }
                                        if (reg == null)
                                            reg = new ArrayList();

                                        Type wi_t_tmpType = typeof(System.Web.Util.WorkItem).Assembly.GetType("System.Web.Util.EventValidationHash");
                                        // Computes the framework's EventValidationHash of the
                                        // argument and inserts it at the front of the list.
                                        reg.Insert(0, wi_t_tmpType.GetMethod("GetHashCode", BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { argument }));

                                        // The result is the whole list, serialized with the same
                                        // formatter the page uses for its state.
                                        viewState = stateFormatter.Serialize(reg);
                                        // A list created here, when ClientScript held none, is
                                        // stored back so later registrations on the page see the
                                        // added entry.
                                        if (recreate) reie_fi_tmpFieldInfo.SetValue(clientScript, reg);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch
            {
                // do not throw exception
                // this is internal process
            }

            return viewState;
        }

        private string GetNewEventNonce()
        {
            return this.GetEventNonce(true);
        }

        private string GetEventNonce(bool createNonce)
        {
            // Stays empty if CreateEncryptedNonce is not found or any reflected step throws.
            string nonce = string.Empty;
            try
            {
                MethodInfo cee_mi_tmpMethodInfo = typeof(Page).GetMethod("CreateEncryptedNonce", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                if (cee_mi_tmpMethodInfo != null)
                {
                    // With createNonce true a fresh nonce is created first, so EventNonce returns
                    // the new value; otherwise the existing one is read.
                    if (createNonce) cee_mi_tmpMethodInfo.Invoke(this.Page, null);

                    PropertyInfo en_pi_tmpPropertyInfo = typeof(Page).GetProperty("EventNonce",
                        BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                    nonce = (string)en_pi_tmpPropertyInfo.GetValue(this.Page, null);
                }
            }
            catch
            {
                // do not throw exception
                // this is internal process
            }
            return nonce;
        }
        #region Callback Methods

        #endregion
        private void UpdateCallbackControls(XmlDocument document)
        {
            // The controls in _controlsToUpdate are written into the callback document first;
            // scripts and hidden fields are appended after them.
            JanusCallBack.UpdateControls(this._controlsToUpdate, document);
            // && binds before ||, so the scripts are added when there are controls to update, or
            // when dropdowns exist and rendering is enabled.
            if ((this._controlsToUpdate != null && this._controlsToUpdate.Count > 0 || (this._dropDownList != null && this._dropDownList.Count > 0 && this._renderingEnabled)))
                GridEX.a(document, this);
        }
        #region Callback methods

        internal static void SetScriptContent(Page page, MethodInfo method, ArrayList scripts, ArrayList startups)
        {
            // Forwards its arguments unchanged; the third list is passed as scripts and the fourth
            // as startups.
            JanusCommon.SetScriptContentEx(page, method, scripts, startups);
        }

        internal static void a(XmlDocument document, Control control)
        {
            try
            {
                // Each section appends under the document's root element. An exception ends the
                // method silently and leaves any nodes already added in place.
                Page page = control.Page;

                XmlNode xmlScript = document.DocumentElement;

                #region Ajax Registered Scripts (Include, Hidden Fields)

                // Renders the ClientScriptManager's registered script blocks to a string through
                // its non-public writer method.
                MethodInfo registeredClientScriptBlocksMethodInfo = typeof(ClientScriptManager).GetMethod("GetRegisteredClientScriptBlocks", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                if (registeredClientScriptBlocksMethodInfo != null)
                {
                    StringBuilder stringData = new StringBuilder();
                    StringWriter sw = new StringWriter(stringData);
                    HtmlTextWriter hw = new HtmlTextWriter(sw);
                    registeredClientScriptBlocksMethodInfo.Invoke(page.ClientScript, new object[] { hw });
                    string scripts = stringData.ToString();
                    // Matches pairs of adjacent script elements: group 1 is the first element's
                    // body and group 2 the second's. Without RegexOptions.Singleline the dot does
                    // not cross line breaks, so only pairs whose bodies fit on one line match.
                    Regex r = new Regex(@"<script[^<>]*?>(.*?)</script>\s*?<script[^<>]*?>(.*?)</script>", RegexOptions.IgnoreCase);
                    if (r.IsMatch(scripts))
                    {
                        // The scriptBlocks element is created only when at least one pair matches.
                        XmlNode xmlScriptBlocks = document.CreateNode(XmlNodeType.Element, "scriptBlocks", "");
                        xmlScript.AppendChild(xmlScriptBlocks);

                        MatchCollection matches = r.Matches(scripts);
                        for (int i = 0; i < matches.Count; i++)
                        {
                            Match match = matches[i];

                            XmlNode xmlScriptBlock = document.CreateNode(XmlNodeType.Element, "scriptBlock", "");
                            xmlScriptBlocks.AppendChild(xmlScriptBlock);

                            XmlNode xmlExpression = document.CreateNode(XmlNodeType.Element, "exp", "");
                            XmlNode xmlExpressionContent = document.CreateNode(XmlNodeType.Text, "", "");
                            // The first body goes into exp as a text node; the second goes into
                            // content as CDATA, so its markup is kept unescaped.
                            xmlExpressionContent.Value = match.Groups[1].Value;
                            xmlExpression.AppendChild(xmlExpressionContent);
                            xmlScriptBlock.AppendChild(xmlExpression);

                            XmlNode xmlContent = document.CreateNode(XmlNodeType.Element, "content", "");
                            XmlNode xmlCDATAContent = document.CreateNode(XmlNodeType.CDATA, "", "");
                            xmlCDATAContent.Value = match.Groups[2].Value;
                            xmlContent.AppendChild(xmlCDATAContent);
                            xmlScriptBlock.AppendChild(xmlContent);
                        }
                    }
                }

                // The same reflection approach, applied to the registered hidden fields.
                registeredClientScriptBlocksMethodInfo = typeof(ClientScriptManager).GetMethod("GetRegisteredHiddenFields", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                if (registeredClientScriptBlocksMethodInfo != null)
                {
                    StringBuilder stringData = new StringBuilder();
                    StringWriter sw = new StringWriter(stringData);
                    HtmlTextWriter hw = new HtmlTextWriter(sw);
                    registeredClientScriptBlocksMethodInfo.Invoke(page.ClientScript, new object[] { hw });
                    string hiddenFields = stringData.ToString();
                    // id must come before value inside each input tag. Group 1 is the id and group
                    // 2 the value, stored per hiddenField as exp and CDATA content.
                    Regex r = new Regex(@"<input[^<>]*?id=""([^<>]*?)""[^<>]*?value=""([^<>]*?)""[^<>+]*?/?>");
                    if (r.IsMatch(hiddenFields))
                    {
                        XmlNode xmlHiddenFields = document.CreateNode(XmlNodeType.Element, "hiddenFields", "");
                        xmlScript.AppendChild(xmlHiddenFields);

                        MatchCollection matches = r.Matches(hiddenFields);
                        for (int i = 0; i < matches.Count; i++)
                        {
                            #region Loop
                            Match match = matches[i];

                            XmlNode xmlScriptBlock = document.CreateNode(XmlNodeType.Element, "hiddenField", "");
                            xmlHiddenFields.AppendChild(xmlScriptBlock);

                            XmlNode xmlExpression = document.CreateNode(XmlNodeType.Element, "exp", "");
                            XmlNode xmlExpressionContent = document.CreateNode(XmlNodeType.Text, "", "");
                            xmlExpressionContent.Value = match.Groups[1].Value;
                            xmlExpression.AppendChild(xmlExpressionContent);
                            xmlScriptBlock.AppendChild(xmlExpression);

                            XmlNode xmlContent = document.CreateNode(XmlNodeType.Element, "content", "");
                            XmlNode xmlCDATAContent = document.CreateNode(XmlNodeType.CDATA, "", "");
                            xmlCDATAContent.Value = match.Groups[2].Value;
                            xmlContent.AppendChild(xmlCDATAContent);
                            xmlScriptBlock.AppendChild(xmlContent);
                            #endregion
                        }
                    }
                }

                #endregion

                #region Add Scripts and StartUp Scripts

                // Judging by the argument order of SetScriptContent, prested receives startup
                // scripts and psted plain scripts.
                ArrayList prested = new ArrayList();
                ArrayList psted = new ArrayList();

                registeredClientScriptBlocksMethodInfo = typeof(ClientScriptManager).GetMethod("GetRegisteredClientScriptBlocks", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                if (registeredClientScriptBlocksMethodInfo != null)
                {
                    // The script block call and the startup block call feed the same two lists,
                    // psted as scripts and prested as startups.
                    GridEX.SetScriptContent(page, registeredClientScriptBlocksMethodInfo, psted, prested);
                }

                registeredClientScriptBlocksMethodInfo = typeof(ClientScriptManager).GetMethod("GetRegisteredStartupScriptBlocks", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                if (registeredClientScriptBlocksMethodInfo != null)
                {
                    GridEX.SetScriptContent(page, registeredClientScriptBlocksMethodInfo, psted, prested);
                }

                if (psted.Count > 0)
                {
                    XmlNode xmlPostedScripts = document.CreateNode(XmlNodeType.Element, "postedScripts", "");
                    xmlScript.AppendChild(xmlPostedScripts);

                    for (int cti_i = 0; cti_i < psted.Count; cti_i++)
                    {
                        // Plain scripts are stored as text nodes, which the XML writer escapes;
                        // the startup scripts below use CDATA instead.
                        string content = psted[cti_i] as string;

                        XmlNode xmlScriptContent = document.CreateNode(XmlNodeType.Element, "scriptContent", "");
                        XmlNode xmlTextContent = document.CreateNode(XmlNodeType.Text, "", "");
                        xmlTextContent.Value = content;
                        xmlScriptContent.AppendChild(xmlTextContent);
                        xmlPostedScripts.AppendChild(xmlScriptContent);
                    }
                }

                if (prested.Count > 0)
                {
                    XmlNode xmlPostedScripts = document.CreateNode(XmlNodeType.Element, "postedStartups", "");
                    xmlScript.AppendChild(xmlPostedScripts);

                    for (int cti_i = 0; cti_i < prested.Count; cti_i++)
                    {
                        string content = prested[cti_i] as string;

                        XmlNode xmlScriptContent = document.CreateNode(XmlNodeType.Element, "scriptContent", "");
                        XmlNode xmlCDATAContent = document.CreateNode(XmlNodeType.CDATA, "", "");
                        xmlCDATAContent.Value = content;
                        xmlScriptContent.AppendChild(xmlCDATAContent);
                        xmlPostedScripts.AppendChild(xmlScriptContent);
                    }
                }
                #endregion
            }
            catch
            {
                // do not throw exception
                // this is internal process
            }
        }
        #endregion
    }
}
