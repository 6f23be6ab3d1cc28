/*
 * Turns client postback arguments into changes to grouping, the self-referencing expand column,
 * row expansion, page size, page and page block, and raises the grid's row, paging and
 * child-source events. Every event keeps its handlers in the control's Events list under its own
 * key, and its raiser looks them up by that key. Most changes first raise a cancelable "-ing"
 * event whose arguments the handler may edit, then apply the edited values and raise the matching
 * "-ed" event. In Lite row state mode, several paths call DataBind first when adu is false. Expand
 * and collapse requests go through ToggleRow, which flips the row, lists the shown rows again and
 * divides the pages again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using Janus.Data;

namespace Janus.Web.GridEX
{
    public partial class GridEX
    {
        /// <summary>Occurs each time a GridEXRow is loaded</summary>
        [Description("Occurs each time a GridEXRow is loaded")]
        public event RowLoadEventHandler LoadingRow
        {
            add
            {
                // Handlers are stored in the control's shared Events list under EventLoadingRow,
                // the same key OnLoadingRow reads, so adding and raising must use one key.
                Events.AddHandler(EventLoadingRow, value);
            }
            remove
            {
                Events.RemoveHandler(EventLoadingRow, value);
            }
        }

        /// <summary>Occurs each time a GridEXRow is loaded</summary>
        protected virtual void OnLoadingRow(RowLoadEventArgs e)
        {
            // The as cast yields null when no handler has been added, which is why the call below
            // is guarded; every raiser in this class follows this pattern.
            RowLoadEventHandler handler = Events[EventLoadingRow] as RowLoadEventHandler;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raises LoadingRow for a row the data source manager has read from the data source.
        /// </summary>
        internal void OnDataRowRead(DataHolderRow dataRow)
        {
            // GetGridRow turns the data holder row into the GridEXRow that handlers receive, so
            // handlers see grid rows and never the data rows.
            OnLoadingRow(new RowLoadEventArgs(GetGridRow(dataRow)));
        }

        /// <summary>
        /// Applies a grouping change posted from the client. When adw holds text, it is split on
        /// ':' into six fields: action, table key, old position, new position, group key and
        /// previous group count. Otherwise trx must start with the command prefix and is rebuilt
        /// into the same six fields. "-1" in a field means the value was not given.
        /// </summary>
        internal void ProcessGroups(string trx)
        {
            String[] sGroups = null;

            if (adw == null || adw == string.Empty)
            {
                // A column header's group image posts "command:1:table key:column key" (add a group).
                string command = global::a.asl("ᒰᓛᓘᓞᓙᓜᒬᓑᓊᓗᓐᓒᓗᓐ");
                // A trx that is null, no longer than the prefix, or does not start with it returns
                // quietly, so a postback that is not a group command changes nothing here.
                if (trx == null || trx.Length <= command.Length || trx.IndexOf(command, StringComparison.Ordinal) != 0)
                    return;
                // Skips the prefix and the separator after it. For example
                // "<prefix>:1:Orders:Customer" leaves "1:Orders:Customer", which splits into ["1",
                // "Orders", "Customer"].
                string sInfo = trx.Substring(command.Length + 1);
                string[] sParts = sInfo.Split(':');
                if (Int32.Parse(sParts[0]) == 1)
                {
                    // Action 1 keeps the table key and the group key. Both positions and the
                    // previous count are "-1", so the new group is placed after the existing
                    // groups.
                    sGroups = new string[] { sParts[0], sParts[1], "-1", "-1", sParts[2], "-1" };
                }
                else if (Int32.Parse(sParts[0]) == 2)
                {
                    // Action 2 carries the table key and the old position of the group it acts on;
                    // the group key is not needed because the group is found by position.
                    sGroups = new string[] { sParts[0], sParts[1], sParts[2], "-1", "-1", "-1" };
                }
            }
            else
            {
                sGroups = adw.Split(':');
            }

            // From here on both sources share one layout, so field 0 is the action, field 1 the
            // table key and fields 2, 3 and 5 the positions and count.
            GroupChangeAction action = (GroupChangeAction)Int32.Parse(sGroups[0]);
            string tableKey = sGroups[1];
            GridEXTable table = Tables.GetTable(tableKey);
            int oldPos = sGroups[2] != "-1" ? Int32.Parse(sGroups[2]) : -1,
            newPos = sGroups[3] != "-1" ? Int32.Parse(sGroups[3]) : -1,
            prevGroupCount = sGroups[5] != "-1" ? Int32.Parse(sGroups[5]) : -1;
            GridEXGroup group = null;

            if (action == GroupChangeAction.Add)
            {
                // The group key is either "column" or "table|column". For example "Customer" is
                // looked up in this table, and "Details|ProductID" in the Details table.
                string[] sGroupKey = sGroups[4].Split('|');
                GridEXColumn column;
                if (sGroupKey.Length == 1)
                {
                    column = table.Columns.GetColumnByKey(sGroupKey[0]);
                }
                else
                {
                    GridEXTable targetTable = Tables.GetTable(sGroupKey[0]);
                    column = targetTable.Columns.GetColumnByKey(sGroupKey[1]);
                }
                group = new GridEXGroup(column);
                // A group added with no position (a header's group image) comes after the table's groups.
                if (newPos == -1)
                    newPos = table.Groups.Count;
            }
            else
            {
                // Actions other than Add act on an existing group, so oldPos must name a position
                // in the table's Groups.
                group = table.Groups[oldPos];
            }
            // Handlers may cancel or change Action and ProposedPosition. This is why the call
            // below reads e.Action and e.ProposedPosition and not the parsed values.
            GroupsChangingEventArgs e = new GroupsChangingEventArgs(table, group, action, newPos);
            OnGroupsChanging(e);
            if (!e.Cancel)
            {
                // Remove passes oldPos, the group's current place. Other actions pass the position
                // the handlers left in the event arguments.
                ApplyGroupChange(table, group, e.Action, e.Action != GroupChangeAction.Remove ? e.ProposedPosition : oldPos, prevGroupCount);
            }
            else
            {
                // On cancel no change is applied. In Lite mode with adu false, the grid is bound
                // again here instead.
                if (RowStateMode == RowStateMode.Lite && !adu)
                    DataBind();
            }
        }

        /// <summary>
        /// adw must hold exactly four ':' fields: a table key, two integers for InsertColumnAt, and
        /// the key of the new expand column. For example "Employees:0:3:Name" calls
        /// InsertColumnAt(0, 3) and makes Name the expand column.
        /// </summary>
        private void ProcessExpanding()
        {
            string s = adw;
            string[] sExpanding = s.Split(':');
            if (sExpanding.Length != 4)
                throw new ArgumentException("Expanding string has bad format");
            GridEXTable table = Tables.GetTable(sExpanding[0]);
            // The column is fetched by key before InsertColumnAt changes the column order, and
            // keys are not affected by that change.
            GridEXColumn column = table.Columns.GetColumnByKey(sExpanding[3]);
            table.Columns.InsertColumnAt(Int32.Parse(sExpanding[1]), Int32.Parse(sExpanding[2]));
            table.SelfReferencingSettings.ExpandColumn = column;
            // Unlike the group and paging paths, this rebind in Lite mode does not check adu.
            if (RowStateMode == RowStateMode.Lite)
            {
                DataBind();
            }
        }

        /// <summary>Occurs before a row is expanded.</summary>
        [Description("Occurs before a row is expanded.")]
        public event RowActionCancelEventHandler ExpandingRow
        {
            add
            {
                Events.AddHandler(EventExpandingRow, value);
            }
            remove
            {
                Events.RemoveHandler(EventExpandingRow, value);
            }
        }

        /// <summary>Occurs before a row is expanded.</summary>
        protected virtual void OnExpandingRow(RowActionCancelEventArgs e)
        {
            // A handler that sets Cancel makes OnExpanding return false.
            RowActionCancelEventHandler handler = Events[EventExpandingRow] as RowActionCancelEventHandler;

            if (handler != null)
                handler(this, e);
        }

        #region Childs


        /// <summary>
        /// The root row is always allowed without raising ExpandingRow. For any other row, the
        /// result is true unless a handler cancels.
        /// </summary>
        internal bool OnExpanding(JanusRow r)
        {
            if (r is JanusRootRow)
                return true;
            GridEXRow gr = GetGridRow(r);

            RowActionCancelEventArgs e = new RowActionCancelEventArgs(gr);
            OnExpandingRow(e);
            return !e.Cancel;

        }


        [Description("Occurs before a row is collapsed.")]
        public event RowActionCancelEventHandler CollapsingRow
        {
            add
            {
                Events.AddHandler(EventCollapsingRow, value);
            }
            remove
            {
                Events.RemoveHandler(EventCollapsingRow, value);
            }
        }

        /// <summary>
        /// A handler that sets Cancel makes OnCollapsing return false.
        /// </summary>
        protected virtual void OnCollapsingRow(RowActionCancelEventArgs e)
        {
            RowActionCancelEventHandler handler = Events[EventCollapsingRow] as RowActionCancelEventHandler;

            if (handler != null)
                handler(this, e);
        }



        /// <summary>
        /// Expands the row that a postback argument ("command:row id") names, or the current row when it names none.
        /// </summary>
        internal void ExpandRowFromArgument(string argument)
        {
            // An empty argument falls back to the current row from GetRow(). If the id after ':'
            // is not in the row map, the row is null and nothing happens.
            GridEXRow row = argument.Length == 0 ? GetRow() : GetRowFromArgument(argument);
            if (row != null)
                row.Expanded = true;
        }

        /// <summary>
        /// Expands the row that a postback argument names and makes it the selected, current row.
        /// </summary>
        internal void ExpandAndSelectRowFromArgument(string argument)
        {
            // Expanding comes first, then selection, and both read the same argument, so the row
            // made current is the one just expanded.
            ExpandRowFromArgument(argument);
            SelectRowFromArgument(argument);
        }

        /// <summary>
        /// Collapses the row that a postback argument ("command:row id") names, or the current row when it names none.
        /// </summary>
        internal void CollapseRowFromArgument(string argument)
        {
            // Same lookup as ExpandRowFromArgument: an empty argument means the current row, and
            // an id not found is ignored.
            GridEXRow row = argument.Length == 0 ? GetRow() : GetRowFromArgument(argument);
            if (row != null)
                row.Expanded = false;
        }

        /// <summary>
        /// Collapses the row that a postback argument names and makes it the selected, current row.
        /// </summary>
        internal void CollapseAndSelectRowFromArgument(string argument)
        {
            // Collapsing comes first and selection second, both from the same argument.
            CollapseRowFromArgument(argument);
            SelectRowFromArgument(argument);
        }

        /// <summary>
        /// The row whose client id follows the command in a postback argument ("command:row id").
        /// </summary>
        internal GridEXRow GetRowFromArgument(string argument)
        {
            // Everything after the first ':' is the id, so "cmd:r_12" looks up "r_12". With no ':'
            // IndexOf gives -1, and the whole argument is used as the id.
            return RowMap.GetRow(argument.Substring(argument.IndexOf(':') + 1));
        }

        #endregion

        #region Events

        [Description("Occurs when a value typed by the user is not present in the ValueList or DropDown associated with a column.")]
        public event NotInListEventHandler NotInList
        {
            add
            {
                Events.AddHandler(EventNotInList, value);
            }
            remove
            {
                Events.RemoveHandler(EventNotInList, value);
            }
        }

        [Description("Occurs when the control retrieves the total of pages in a custom paged scenario.")]
        public event GetCustomPagesEventHandler GetCustomPages
        {
            add
            {
                Events.AddHandler(EventGetCustomPages, value);
            }
            remove
            {
                Events.RemoveHandler(EventGetCustomPages, value);
            }
        }

        /// <summary>
        /// Raises the GetCustomPages event of a GridEX.
        /// </summary>
        /// <param name="e">A GetCustomPagesEventArgs object that contains information about the GetCustomPages event.</param>
        protected virtual void OnGetCustomPages(GetCustomPagesEventArgs e)
        {
            GetCustomPagesEventHandler handler = Events[EventGetCustomPages] as GetCustomPagesEventHandler;

            if (handler != null)
                handler(this, e);
        }


        [Description("Occurs after the page count had been changed.")]
        public event PageCountChangedEventHandler PageCountChanged
        {
            add
            {
                Events.AddHandler(EventPageCountChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventPageCountChanged, value);
            }
        }

        /// <summary>
        /// Raises the PageCountChanged event of a GridEX.
        /// </summary>
        /// <param name="e">A PageCountChangedEventArgs object that contains information about the PageCountChanged event.</param>
        protected virtual void OnPageCountChanged(PageCountChangedEventArgs e)
        {
            PageCountChangedEventHandler handler = Events[EventPageCountChanged] as PageCountChangedEventHandler;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// PageCount is updated and PageCountChanged is raised only when the count really differs,
        /// so recounting to the same value raises nothing.
        /// </summary>
        internal void ChangePageCount(int newOne)
        {
            if (newOne != PageCount)
            {
                // The count is stored through the navigator's page data, and the event below then
                // reports the value already stored.
                PageNavigatorSettings.InternalSetPageData("PageCount", newOne);
                OnPageCountChanged(new PageCountChangedEventArgs(newOne));
            }
        }

        [Description("Occurs after the page size had been changed.")]
        public event PageSizeChangedEventHandler PageSizeChanged
        {
            add
            {
                Events.AddHandler(EventPageSizeChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventPageSizeChanged, value);
            }
        }

        /// <summary>
        /// Raises the PageSizeChanged event of a GridEX.
        /// </summary>
        /// <param name="e">A PageSizeChangedEventArgs object that contains information about the PageSizeChanged event.</param>
        protected virtual void OnPageSizeChanged(PageSizeChangedEventArgs e)
        {
            PageSizeChangedEventHandler handler = Events[EventPageSizeChanged] as PageSizeChangedEventHandler;

            if (handler != null)
                handler(this, e);
        }

        [Description("Occurs when the page size is changing.")]
        public event PageSizeChangingEventHandler PageSizeChanging
        {
            add
            {
                Events.AddHandler(EventPageSizeChanging, value);
            }
            remove
            {
                Events.RemoveHandler(EventPageSizeChanging, value);
            }
        }

        /// <summary>
        /// Raises the PageSizeChanging event of a GridEX.
        /// </summary>
        /// <param name="e">A PageSizeChangingEventArgs object that contains information about the PageSizeChanging event.</param>
        protected virtual void OnPageSizeChanging(PageSizeChangingEventArgs e)
        {
            PageSizeChangingEventHandler handler = Events[EventPageSizeChanging] as PageSizeChangingEventHandler;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Reads a new page size from the postback. With the "igcommand_pagesizecontainer" prefix,
        /// the request field "&lt;ClientID&gt;_pageSizes" holds a comma list, and a position parsed
        /// from trx picks one entry. For example "10,20,50" with position 1 gives 20. Without the
        /// prefix, the field itself holds the size.
        /// </summary>
        internal void PageSizeChange(string trx)
        {
            int newPageSize = -1;
            if (trx.IndexOf("igcommand_pagesizecontainer") == 0 || adw.IndexOf("igcommand_pagesizecontainer") == 0)
            {
                String sPageSize = this.Page.Request[this.ClientID + "_pageSizes"];
                if (sPageSize != null && sPageSize.Length > 0)
                {
                    int pos = Int32.Parse(trx.Substring(16));
                    String[] arrPagesize = sPageSize.Split(',');
                    newPageSize = Int32.Parse(arrPagesize[pos]);
                }
            }
            else
            {
                String sPageSize = this.Page.Request[this.ClientID + "_pageSizes"];
                if (sPageSize != null && sPageSize.Length > 0)
                {
                    newPageSize = Int32.Parse(sPageSize);
                }
            }
            // newPageSize stays -1 only when the request field was missing or empty.
            if (newPageSize == -1)
                throw new InvalidOperationException("Page Size argument missing from postback event");
            if (newPageSize < 0)
                throw new ArgumentOutOfRangeException("trx", "Page Size argument cannot be negative");

            // In Lite mode with adu false, the grid is bound again before the handlers run.
            if (RowStateMode == RowStateMode.Lite && !adu)
                DataBind();
            // Handlers receive the current size from GetPageSize and the requested one, and may
            // cancel or replace the new size.
            PageSizeChangingEventArgs e = new PageSizeChangingEventArgs(GetPageSize(), newPageSize);
            OnPageSizeChanging(e);
            if (!e.Cancel)
            {
                if (e != null)
                    newPageSize = e.NewPageSize;
                SetPageSize(newPageSize);
                OnPageSizeChanged(new PageSizeChangedEventArgs(newPageSize));
                // Order matters: the size is stored first, then the rows are divided into pages of
                // that size, and only then is the count recomputed. ChangePageCount raises
                // PageCountChanged only if the count moved.
                DividePages(true);
                ChangePageCount(GetPageCount());
            }
        }

        [Description("Occurs after the page block had been changed.")]
        public event PageBlockChangedEventHandler PageBlockChanged
        {
            add
            {
                Events.AddHandler(EventPageBlockChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventPageBlockChanged, value);
            }
        }

        /// <summary>
        /// Raises the PageBlockChanged event of a GridEX.
        /// </summary>
        /// <param name="e">A BlockChangedEventArgs object that contains information about the PageBlockChanged event.</param>
        protected virtual void OnPageBlockChanged(BlockChangedEventArgs e)
        {
            PageBlockChangedEventHandler handler = Events[EventPageBlockChanged] as PageBlockChangedEventHandler;

            if (handler != null)
                handler(this, e);
        }

        [Description("Occurs when the page block is changing.")]
        public event PageBlockChangingEventHandler PageBlockChanging
        {
            add
            {
                Events.AddHandler(EventPageBlockChanging, value);
            }
            remove
            {
                Events.RemoveHandler(EventPageBlockChanging, value);
            }
        }

        /// <summary>
        /// Shows the page that the page navigator's postback argument ("command:page", the first page 1) names.
        /// </summary>
        internal void GoToPageFromArgument(string argument)
        {
            // The number after the first ':' is a page counted from 1, passed with
            // NavigatorPageIndex as the current page. RequestPageChange validates it and may let
            // handlers cancel.
            RequestPageChange(this.NavigatorPageIndex, Int32.Parse(argument.Substring(argument.IndexOf(':') + 1)));
        }

        /// <summary>
        /// Shows the page block that the page navigator's postback argument ("command:block", the first block 1) names.
        /// </summary>
        internal void GoToPageBlockFromArgument(string argument)
        {
            // The block after ':' counts from 1, and SetPageBlock rejects it when it is out of
            // range.
            SetPageBlock(NavigatorPageBlock, Int32.Parse(argument.Substring(argument.IndexOf(':') + 1)));
        }

        internal void PageBlockChange(string trx)
        {
            // A trx without "igcommand_blockpgr" anywhere in it is ignored, so other commands can
            // pass through this method.
            if (trx.IndexOf("igcommand_blockpgr") < 0)
                return;
            string[] sBlockChangeParams = trx.Split(':');
            // Field 1 is the block index, for example "igcommand_blockpgr:3" gives block 3.
            int nPageBlockIndex = Int32.Parse(sBlockChangeParams[1]);
            SetPageBlock(NavigatorPageBlock, nPageBlockIndex);
        }

        private void SetPageBlock(int currentBlockIndex, int nextBlockIndex)
        {
            // Valid blocks run from 1 to the number of pages divided by the block size, rounded
            // up. For example 23 pages in blocks of 10 give 3 blocks, so block 4 or 0 throws.
            if (nextBlockIndex <= 0 || nextBlockIndex > Math.Ceiling((Convert.ToDouble(PageCount) / Convert.ToDouble(GetPageBlockSize()))))
                throw new IndexOutOfRangeException("Page block index can only be between 1 and ");

            if (RowStateMode == RowStateMode.Lite && !adu)
                DataBind();

            // Event arguments are built only when a handler exists. A null e therefore means no
            // handler could cancel, and the change goes ahead.
            PageBlockChangingEventHandler handler = (PageBlockChangingEventHandler)Events[EventPageBlockChanging];
            BlockChangingEventArgs e = null;
            if (handler != null)
            {
                e = new BlockChangingEventArgs(currentBlockIndex, nextBlockIndex);
                handler(this, e);
            }

            if (e == null || !e.Cancel)
            {
                // Despite its name, this private method checks the range again, raises
                // PageBlockChanged and then moves to the block.
                OnPageBlockChanging(currentBlockIndex, nextBlockIndex);
            }
        }

        private void OnPageBlockChanging(int currentBlockIndex, int nextBlockIndex)
        {
            if (nextBlockIndex <= 0 || nextBlockIndex > Math.Ceiling((Convert.ToDouble(PageCount) / Convert.ToDouble(GetPageBlockSize()))))
                throw new IndexOutOfRangeException("Page block index can only be between 1 and ");
            OnPageBlockChanged(new BlockChangedEventArgs(currentBlockIndex, nextBlockIndex));
            // When the block does not change, only PageBlockChanged is raised.
            if (currentBlockIndex != nextBlockIndex)
            {
                if (AllowPaging == AllowPaging.Custom)
                {
                    // Custom paging requests the first page of the block. For example block 3 with
                    // a block size of 10 gives (3 - 1) * 10 + 1 = 21.
                    int targetPage = (nextBlockIndex - 1) * GetPageBlockSize() + 1;
                    RequestPageChange(PageNavigatorSettings.CurrentPageIndex, targetPage);
                }
                else
                {
                    // agm is true only while ShowPageRows runs and is reset to false right after.
                    agm = true;
                    ShowPageRows(nextBlockIndex);
                    agm = false;
                    // When KeepSelectionOnSort is false, adv is set to true.
                    if (!KeepSelectionOnSort)
                    {
                        adv = true;
                    }
                }
            }
        }
                
        [Description("Occurs when the control retrieves data for the specified page in a custom paged scenario. ")]
        public event GetCustomPageDataEventHandler GetCustomPageData
        {
            add
            {
                Events.AddHandler(EventGetCustomPageData, value);
            }
            remove
            {
                Events.RemoveHandler(EventGetCustomPageData, value);
            }
        }

        [Description("Occurs before the page index is changed")]
        public event PageIndexChangingEventHandler PageIndexChanging
        {
            add
            {
                Events.AddHandler(EventPageIndexChanging, value);
            }
            remove
            {
                Events.RemoveHandler(EventPageIndexChanging, value);
            }
        }

        /// <summary>
        /// Reads the new page index from the postback. With the "igcommand_pagecontainer" prefix,
        /// the value comes from the request field "&lt;ClientID&gt;_selectedPage". There, a
        /// position parsed from trx picks an entry of a comma list, or a single value is used as it
        /// is. Without the prefix, the field's own value is the index.
        /// </summary>
        internal void PageChange(string trx)
        {
            int newPageIndex = -1;

            if (trx.IndexOf("igcommand_pagecontainer") == 0 || trx.IndexOf("igcommand_pagecontainer") == 0)
            {
                string pagevalues = string.Empty;
                if (trx.IndexOf("igcommand_pagecontainer") == 0)
                {
                    pagevalues = this.Page.Request[ClientID + "_selectedPage"];

                }
                else
                {
                    string[] temp = trx.Split(new char[] { ':' });
                    pagevalues = temp[2];
                }


                if (pagevalues != null && pagevalues.Length > 0)
                {
                    if (trx.IndexOf("igcommand_pagecontainer") == 0)
                    {
                        int pos = -1;
                        // The position runs from character 10 of trx up to "_selectedPage" when
                        // that text appears, or to the end of trx when it does not.
                        int endpos = trx.IndexOf("_selectedPage");
                        if (endpos > 0)
                        {
                            pos = int.Parse(trx.Substring(10, endpos - 10));
                        }
                        else
                        {
                            pos = int.Parse(trx.Substring(10));
                        }
                        // A comma after the first character marks a list; the position then picks
                        // the page from it, for example "4,5,6" with position 2 gives 6.
                        if (pagevalues.IndexOf(",") > 0)
                        {
                            String[] arrPagesize = pagevalues.Split(',');
                            newPageIndex = int.Parse(arrPagesize[pos]);
                        }
                        else
                        {
                            newPageIndex = Int32.Parse(pagevalues);
                        }
                    }
                    else
                    {
                        newPageIndex = Int32.Parse(pagevalues);
                    }
                }
            }
            else if (trx.IndexOf("igcommand_pagecontainer") == 0)
            {

                string[] temp = trx.Split(new char[] { ':' });
                newPageIndex = int.Parse(temp[1]);


            }
            else
            {
                string pagevalues = this.Page.Request[ClientID + "_selectedPage"];
                if (pagevalues != null && pagevalues.Length > 0)
                {
                    newPageIndex = Int32.Parse(pagevalues);
                }
            }

            // -1 remains only when no page value was posted, which is an error; any other value is
            // checked by RequestPageChange.
            if (newPageIndex == -1)
                throw new InvalidOperationException("Page index argument missing from postback event");
            RequestPageChange(this.NavigatorPageIndex, newPageIndex);
        }

        /// <summary>
        /// Asks GetCustomPageData handlers for the data of the page already shown and applies it.
        /// The old and new index are the same, so only the data is refreshed.
        /// </summary>
        private void RequestCustomPageData()
        {
            GetCustomPageDataEventHandler handler = (GetCustomPageDataEventHandler)Events[EventGetCustomPageData];
            GetCustomPageDataEventArgs e = new GetCustomPageDataEventArgs(this.NavigatorPageIndex);
            if (handler != null)
                handler(this, e);
            OnPageIndexChange(e, this.NavigatorPageIndex, this.NavigatorPageIndex);
        }

        /// <summary>
        /// Returns true when the page change was applied. Out-of-range pages are handled
        /// differently: custom paging maps them to 0, other paging to the last page. For example
        /// with 5 pages, a request for 9 gives 0 with custom paging and 5 otherwise. Both cases
        /// throw when there are no pages.
        /// </summary>
        private bool RequestPageChange(int currentPageIndex, int nextPageIndex)
        {
            bool changed = false;
            if (AllowPaging == AllowPaging.Custom)
            {
                if (RowStateMode == RowStateMode.Lite && !adu)
                    DataBind();

                if (nextPageIndex <= 0 || nextPageIndex > this.PageCount)
                {
                    if (this.PageCount > 0)
                        nextPageIndex = 0;
                    else
                        throw new IndexOutOfRangeException("Could not validate page index");
                }

                // The event arguments are passed on even when no handler is attached, so
                // OnPageIndexChange can read their data source and item indexes.
                GetCustomPageDataEventHandler handler = (GetCustomPageDataEventHandler)Events[EventGetCustomPageData];
                GetCustomPageDataEventArgs e = new GetCustomPageDataEventArgs(nextPageIndex);
                if (handler != null)
                    handler(this, e);
                OnPageIndexChange(e, currentPageIndex, nextPageIndex);
                // Custom paging offers no cancel, so any page that passes the range check counts
                // as changed.
                changed = true;
            }
            else
            {
                if (RowStateMode == RowStateMode.Lite && !adu)
                    DataBind();

                // A page out of range (-1 among them) is the last page; the pages count from 1.
                if (nextPageIndex <= 0 || nextPageIndex > this.PageCount)
                {
                    if (this.PageCount > 0)
                        nextPageIndex = this.PageCount;
                    else
                        throw new IndexOutOfRangeException("Page index can only be between 0 and ");
                }

                PageIndexChangingEventHandler handler = (PageIndexChangingEventHandler)Events[EventPageIndexChanging];
                PageChangingEventArgs e = null;
                if (handler != null)
                {
                    e = new PageChangingEventArgs(currentPageIndex, nextPageIndex);
                    handler(this, e);
                }
                // A null e means no handler ran and so none could cancel.
                if (e == null || !e.Cancel)
                {
                    SetPageIndex(currentPageIndex, nextPageIndex);
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// Applies a custom page: indexes from 0 to PageCount inclusive are accepted. It raises
        /// PageIndexChanged, clears agz, takes adt from the handler's DataSource and updates the
        /// page data. The item range the handler reported is then stored in the navigator settings.
        /// </summary>
        private void OnPageIndexChange(GetCustomPageDataEventArgs e, int OldIndex, int NewIndex)
        {
            if (NewIndex < 0 || NewIndex > this.PageCount)
                throw new IndexOutOfRangeException("Page index can only be between 0 and ");
            
            PageIndexChangedEventHandler handler = (PageIndexChangedEventHandler)Events[EventPageIndexChanged];
            PageChangedEventArgs ev = null;
            if (handler != null)
            {
                ev = new PageChangedEventArgs(OldIndex, NewIndex);
                handler(this, ev);
            }

            agz = null;
            if (e != null)
                adt = e.DataSource;
            else
                adt = null;
            // Rebinding is requested before and again after the page data and item indexes are
            // written.
            RequireRebind();

            UpdatePageData(NewIndex);

            // FirstItemIndex and LastItemIndex come from the GetCustomPageData arguments and are
            // stored as the navigator's page data.
            PageNavigatorSettings.InternalSetPageData("FirstItemIndex", e.FirstItemIndex);
            PageNavigatorSettings.InternalSetPageData("LastItemIndex", e.LastItemIndex);
            
            RequireRebind();
            
        }
        
        /// <summary>Occurs when the current page index is changed.</summary>
        [Description("Occurs when the current page index is changed.")]
        public event PageIndexChangedEventHandler PageIndexChanged
        {
            add
            {
                Events.AddHandler(EventPageIndexChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventPageIndexChanged, value);
            }
        }

        /// <summary>
        /// Accepts indexes from 0 to PageCount inclusive. PageIndexChanged is raised even when the
        /// page stays the same, but page data and rebinding change only when it moves.
        /// </summary>
        internal void SetPageIndex(int currentPageIndex, int nextPageIndex)
        {
            if (nextPageIndex < 0 || nextPageIndex > this.PageCount)
                throw new IndexOutOfRangeException("Page index can only be between 0 and ");
            PageIndexChangedEventHandler handler = (PageIndexChangedEventHandler)Events[EventPageIndexChanged];
            PageChangedEventArgs e = null;
            if (handler != null)
            {
                e = new PageChangedEventArgs(currentPageIndex, nextPageIndex);
                handler(this, e);
            }

            if (nextPageIndex != currentPageIndex)
            {
                UpdatePageData(nextPageIndex);

                // agm takes the opposite of agl only while RequireRebind runs and is reset to
                // false after.
                agm = !agl;
                RequireRebind();
                agm = false;
                if (!KeepSelectionOnSort)
                {
                    adv = true;
                }
            }

        }
        #endregion

        #region Tables and groups

        /// <summary>
        /// Occurs when a table is retrieving records of a child source.
        /// </summary>
        [Description("Occurs when a table is retrieving records of a child source.")]
        public event RetrieveActionCancelEventHandler RetrievingChildSource
        {
            add
            {
                Events.AddHandler(EventRetrievingChildSource, value);
            }
            remove
            {
                Events.RemoveHandler(EventRetrievingChildSource, value);
            }
        }

        /// <summary>
        /// Raises the RetrievingChildSource event of a GridEX.
        /// </summary>
        /// <param name="e">A RetrieveActionCancelEventArgs object that contains information about the RetrievingChildSourceevent.</param>
        protected virtual void OnRetrievingChildSource(RetrieveActionCancelEventArgs e)
        {
            RetrieveActionCancelEventHandler handler = (RetrieveActionCancelEventHandler)Events[EventRetrievingChildSource];

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Returns null without raising any event while akd is false. Otherwise
        /// RetrievingChildSource handlers supply the child data. A DataTable is wrapped in a
        /// DataView, and an enumerable that is not an IList, or a DataRow array, is converted by
        /// ObjectsToDataTable. Any other IList is used as it is, and anything else (null included)
        /// gives null.
        /// </summary>
        internal System.Collections.IList GetChildRowSource(JanusRow parentRow, GridEXTable childTable)
        {
            if (!akd)
                return null;
            IList childDataSource = null;
            GridEXRow row = GetGridRow(parentRow);

            RetrieveActionCancelEventArgs r = new RetrieveActionCancelEventArgs(row, childTable);
            OnRetrievingChildSource(r);
            if (!r.Cancel)
            {
                if (r.ChildDataSource is DataTable)
                {
                    childDataSource = new DataView((DataTable)r.ChildDataSource);
                }
                else if (r.ChildDataSource is IEnumerable && !(r.ChildDataSource is IList) || (r.ChildDataSource is IList && r.ChildDataSource is DataRow[]))
                {
                    childDataSource = ObjectsToDataTable(r.ChildDataSource, childTable);
                }
                else if (r.ChildDataSource is IList)
                {
                    childDataSource = (IList)r.ChildDataSource;
                }
            }
            // ChildSourceRetrieved gets the source as the handler gave it, not the converted list;
            // a cancel returns null and raises nothing.
            if (!r.Cancel)
                OnChildSourceRetrieved(new RetrieveActionEventArgs(row, childTable, r.ChildDataSource));
            return childDataSource;
        }

        [Description("Occurs after a row is collapsed.")]
        public event RowActionEventHandler RowCollapsed
        {
            add
            {
                Events.AddHandler(EventRowCollapsed, value);
            }
            remove
            {
                Events.RemoveHandler(EventRowCollapsed, value);
            }
        }

        /// <summary>
        /// Mirrors OnExpanding: the root row is always allowed, and for any other row a handler's
        /// Cancel gives false.
        /// </summary>
        internal bool OnCollapsing(JanusRow r)
        {
            if (r is JanusRootRow)
                return true;
            GridEXRow gr = GetGridRow(r);

            RowActionCancelEventArgs e = new RowActionCancelEventArgs(gr);
            OnCollapsingRow(e);
            return !e.Cancel;

        }

        internal void OnCollapsed(Janus.Data.JanusRow r)
        {
            // No RowCollapsed event is raised for the root row, matching OnCollapsing, which skips
            // it too.
            if (!(r is JanusRootRow))
            {
                GridEXRow gr = GetGridRow(r);
                RowActionEventArgs e = new RowActionEventArgs(gr);
                OnRowCollapsed(e);
            }
        }

        /// <summary>
        /// Raises the RowCollapsed event of a GridEX.
        /// </summary>
        /// <param name="e">A RowActionEventArgs object that contains information about the RowCollapsed event.</param>
        protected virtual void OnRowCollapsed(RowActionEventArgs e)
        {
            RowActionEventHandler handler = Events[EventRowCollapsed] as RowActionEventHandler;

            if (handler != null)
                handler(this, e);
        }

        [Description("Occurs after a row is expanded.")]
        public event RowActionEventHandler RowExpanded
        {
            add
            {
                Events.AddHandler(EventRowExpanded, value);
            }
            remove
            {
                Events.RemoveHandler(EventRowExpanded, value);
            }
        }

        internal void OnExpanded(Janus.Data.JanusRow r)
        {
            // As with collapsing, the root row raises no RowExpanded event.
            if (!(r is JanusRootRow))
            {
                GridEXRow gr = GetGridRow(r);
                RowActionEventArgs e = new RowActionEventArgs(gr);
                OnRowExpanded(e);
            }
        }

        /// <summary>
        /// Raises the RowExpanded event of a GridEX.
        /// </summary>
        /// <param name="e">A RowActionEventArgs object that contains information about the RowExpanded event.</param>
        protected virtual void OnRowExpanded(RowActionEventArgs e)
        {
            RowActionEventHandler handler = Events[EventRowExpanded] as RowActionEventHandler;

            if (handler != null)
                handler(this, e);
        }

        #endregion

        internal void OnExpandRow(GridEXRow row, bool raiseExpand)
        {
        }

        // Expands or collapses a record (with child rows) or a group header of a table whose groups expand; the rows
        // shown and the pages are then worked out again, and the row's new state is kept for the next requests.
        internal void ToggleRow(JanusRow row)
        {
            ToggleRow(row, true);
        }

        /// <summary>
        /// Only three kinds of row toggle: rows of a self-referencing table, data rows, and group
        /// rows of tables whose groups expand. Any other row is left unchanged.
        /// </summary>
        internal void ToggleRow(JanusRow row, bool keepState)
        {
            GridEXTable t = (GridEXTable) row.Table;
            if (t.IsSelfReferencing() || row is JanusDataRow || (row is JanusGroupRow && t.IsExpandableGroups()))
            {
                row.Expanded = !row.Expanded;
                // A record of a self-referencing table holds its child records in a table row that starts
                // collapsed: it opens with the record.
                if (row.Expanded && t.IsSelfReferencing())
                {
                    foreach (JanusRow child in row.Rows)
                    {
                        if (child is JanusTableRow && !child.Expanded)
                            child.Expanded = true;
                    }
                }
                // With keepState false, the new state is applied for this request only and is not
                // passed to KeepExpandedState.
                if (keepState)
                    this.KeepExpandedState(row);
                // The row manager lists the shown rows again, so that the rows under an expanded record (of a
                // self-referencing table too) stand right after it.
                this.DataSourceManager.RowManager.Refresh();
                // Pending callbacks are dropped and the pages divided again, because the count of
                // shown rows has changed.
                this.CancelPendingCallbacks();
                this.DividePages(false);
            }
        }

        /// <summary>
        /// Toggles only when the state differs, so asking for the current state does nothing. It
        /// goes through ToggleRow(row), so the state is always kept.
        /// </summary>
        internal void SetExpanded(JanusRow row, bool expanded)
        {
            if (row.Expanded != expanded)
            {
                ToggleRow(row);
            }
        }

        /// <summary>
        /// HTML-encodes the text, then replaces line breaks. CRLF is replaced before lone CR and LF
        /// so that each pair becomes one replacement. For example "a\r\nb" with "&lt;br&gt;" gives
        /// "a&lt;br&gt;b", not "a&lt;br&gt;&lt;br&gt;b".
        /// </summary>
        internal string ConvertToXmlString(string s, string replaceStr)
        {
            s = this.Page.Server.HtmlEncode(s);
            string crlf = new String(new char[] {'\r', '\n'});
            s = s.Replace(crlf, replaceStr);
            crlf = new String(new char[] {'\r'});
            s = s.Replace(crlf, replaceStr);
            crlf = new String(new char[] {'\n'});
            s = s.Replace(crlf, replaceStr);
            return s;
        }

        internal string ConvertObjToXmlString(object o)
        {
            // null and DBNull both become an empty string, so a database null shows as empty text.
            if (o == null || o == DBNull.Value)
                return string.Empty;
            string s = ConvertToXmlString(o.ToString(), "&#013;");
            // This runs after HtmlEncode, so entities it made are encoded once more. For example
            // "a<b" becomes "a&lt;b" and then "a&amp;lt;b", and the line break mark becomes
            // "&amp;#013;".
            s = s.Replace("&", "&amp;");
            s = s.Replace("\"", "&quot;");
            return s;
        }

        /// <summary>Occurs each time a GridEXRow is loaded for display in a GridEX control</summary>
        [Description("Occurs each time a GridEXRow is loaded for display in a GridEX control")]
        public event RowLoadEventHandler FormattingRow
        {
            add
            {
                Events.AddHandler(EventFormattingRow, value);
            }
            remove
            {
                Events.RemoveHandler(EventFormattingRow, value);
            }
        }

        /// <summary>Occurs each time a GridEXRow is loaded for display in a GridEX control</summary>
        protected virtual void OnFormattingRow(RowLoadEventArgs e)
        {
            // Raised like LoadingRow but under its own key, so handlers of one event do not
            // receive the other.
            RowLoadEventHandler handler = Events[EventFormattingRow] as RowLoadEventHandler;

            if (handler != null)
                handler(this, e);
        }

    }
}
