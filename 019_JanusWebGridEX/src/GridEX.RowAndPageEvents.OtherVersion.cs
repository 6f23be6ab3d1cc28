using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
        /// <summary>
        /// Expands the row of the GridEX identified by the specified key.
        /// </summary>
        internal void ExpandRow(string args)
        {
            GridEXRow row = RowMap.GetRow(args);
            if (row == null)
                return;
            ajn = true;
            row.Expanded = true;
            LoadExpandedRow(row, true);
            ajn = false;
        }

        /// <summary>
        /// Expands the child data for a <see cref="GridEXRow"/> identified by the specified key, or for the current row when no key is given.
        /// </summary>
        internal void ExpandChildRow(string args)
        {
            GridEXRow row = null;
            if (string.IsNullOrEmpty(args))
            {
                row = GetRow();
            }
            else
            {
                row = RowMap.GetRow(args);
            }

            if (row == null)
                return;
            ajo = true;
            ajn = true;

            RefreshChildRows(row, false);
            row.Expanded = true;
            ajn = false;
        }

        internal void CollapseRow(string args)
        {
            GridEXRow row = RowMap.GetRow(args);
            if (row == null)
                return;
            ajn = true;
            row.Expanded = false;
            OnCollapseRow(row);
            ajn = false;
        }

        /// <summary>
        /// Collapses the child data for a <see cref="GridEXRow"/> identified by the specified key, or for the current row when the key is empty.
        /// </summary>
        internal void CollapseChildRow(string args)
        {
            GridEXRow row = null;

            if (args.Length == 0)
            {
                row = GetRow();
            }
            else
            {
                row = RowMap.GetRow(args);
            }

            if (row == null)
                return;
            ajn = true;
            RefreshChildRows(row, false);
            row.Expanded = false;
            ajn = false;
        }

        internal void RequestCustomPages()
        {
            ajs = null;
            _pageLimits = null;

            GetCustomPagesEventArgs e = new GetCustomPagesEventArgs();
            OnGetCustomPages(e);

            if (PageNavigatorSettings.SendFirstRecordPerPage && e.TopPageRecords != null)
            {
                ajs = new ArrayList();
                IList records = e.TopPageRecords;
                for (int i = 0; i < records.Count; i++)
                {
                    ajs.Add(new Janus.Web.GridEX.Data.PageFirstRecord(records[i], RootTable));
                }
            }
            if (PageNavigatorSettings.SendPageLimits && e.PageLimits != null)
                _pageLimits = e.PageLimits;

            PageNavigatorSettings.InternalSetPageData("RowsCount", e.RowsCount);
            PageNavigatorSettings.InternalSetPageData("PageCount", e.PageCount);
        }
	}
}
