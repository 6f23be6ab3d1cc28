/*
 * Helpers for a grid table that build class-index path strings, resolve date format strings,
 * restore a saved filter condition and rebuild the table's structure. The structure builders first
 * clear columns, groups, format conditions, column sets, sort keys and child tables and reset the
 * cell layout to columns. They then add columns from whichever property source the data offers
 * and, for hierarchical grids, child tables.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Data;
using System.Reflection;
using System.Security.Permissions;
using System.Globalization;
using System.Text;
using Janus.Web.GridEX.Design;
using Janus.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using System.Web.Configuration;
using System.ComponentModel.Design;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// Represents a table in a <see cref="GridEX">GridEX</see> control.
    /// </summary>
    public partial class GridEXTable : JanusTableBase, IFilterConditionOwner, IGridEXOwner, IGridEXTableDesigner, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
    {
        /// <summary>
        /// Appends an "index,className" pair and puts a slash before it when the builder is not
        /// empty, so 3 with Div and then 0 with Cell gives "3,Div/0,Cell".
        /// </summary>
        internal void a(StringBuilder sb, int index, string className)
        {
            if (sb.Length > 0)
            {
                sb.Append("/");
            }
            sb.AppendFormat("{0},{1}", index, className);
        }

        /// <summary>
        /// Replaces ShortDate with the current culture's short date pattern and an empty format
        /// with the culture's first 'G' pattern, and leaves any other format as passed; it returns
        /// true on every path.
        /// </summary>
        internal bool a(ref string format)
        {
            if (format == "ShortDate")
            {
                format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            }
            else if (format == string.Empty)
            {
                format = DateTimeFormatInfo.CurrentInfo.GetAllDateTimePatterns('G')[0];
            }
            return true;
        }

        /// <summary>
        /// Passes the column's format string through the resolver above and returns the resolved
        /// pattern.
        /// </summary>
        private string GetDateFormatString(GridEXColumn column)
        {
            string format = column.FormatString;
            if (this.a(ref format))
            {
                return string.Format("{0}", format);
            }
            DateTimeFormatInfo formatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
            return string.Format("{0}", formatInfo.ShortDatePattern);
        }

        private void b(object savedState)
        {
            // A null saved state leaves the current filter as it is.
            if (savedState == null)
            {
                return;
            }
            GridEXFilterCondition condition = new GridEXFilterCondition();
            // Starts tracking first when this table already tracks view state, so later changes to
            // the new condition are kept in its own view state.
            if (this._IsTrackingViewStateTable)
                ((IStateManager)condition).TrackViewState();
            // The condition points at this table only while LoadViewState runs and is detached
            // right after.
            condition.tableOverride = this;
            ((IStateManager)condition).LoadViewState(savedState);
            condition.tableOverride = null;
            // In Lite row state mode the condition goes into the separate field without running
            // the FilterCondition setter; otherwise, including when there is no grid, it goes
            // through FilterCondition.
            if (GridEX != null && GridEX.RowStateMode == RowStateMode.Lite)
            {
                filterCondition2 = condition;
                return;
            }
            FilterCondition = condition;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        PropertyDescriptor[] IGridEXTableDesigner.GetFields(bool includeFields, bool includeChildLists)
        {
            // With no data source object and an empty DataSourceID there are no fields to
            // describe.
            if (GridEX != null && GridEX.DataSource == null && GridEX.DataSourceID.Length == 0)
            {
                return new PropertyDescriptor[0];
            }
            PropertyDescriptor[] result = new PropertyDescriptor[0];
            // Any exception from reading the properties is swallowed, and the empty array is
            // returned.
            try
            {
                result = BaseGetProperties(includeFields, includeChildLists);
            }
            catch
            {
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void IGridEXTableDesigner.RetrieveFields()
        {
            BaseRetrieveFields();
        }

        /// <summary>
        /// Resets the structure in the same way as RetrieveStructure but takes columns from a view
        /// schema and adds no child tables.
        /// </summary>
        internal void a(IDataSourceViewSchema schema)
        {
            Columns.Clear();
            Groups.Clear();
            FormatConditions.Clear();
            ColumnSets.Clear();
            SortKeys.Clear();
            ChildTables.Clear();
            CellLayoutMode = CellLayoutMode.UseColumns;
            IDataSourceFieldSchema[] list = schema.GetFields();
            this.AddColumns(list);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IGridEXTableDesigner.RetrieveStructure(bool retrieveChildTables)
        {
            Columns.Clear();
            Groups.Clear();
            FormatConditions.Clear();
            ColumnSets.Clear();
            SortKeys.Clear();
            ChildTables.Clear();
            CellLayoutMode = CellLayoutMode.UseColumns;
            // Columns come from the first shape that matches: an ITypedList's item properties, an
            // IDataReader's schema table, or the properties of the first item of another
            // enumerable.
            object dataSource = GridEX.GetDataSourceData(GetDataMember());
            if (dataSource is ITypedList)
            {
                // An empty DataMember is set to the list name, and then an empty Key is set to
                // DataMember.
                if (DataMember.Length == 0)
                {
                    DataMember = ((ITypedList)dataSource).GetListName(null);
                }
                if (Key.Length == 0)
                {
                    Key = DataMember;
                }
                this.AddColumns(((ITypedList)dataSource).GetItemProperties(null));
                if (GridEX.Hierarchical)
                {
                    if (retrieveChildTables)
                    {
                        this.AddChildTables(dataSource, null);
                    }
                }
            }
            else if (dataSource is IDataReader)
            {
                IDataReader dataReader = (IDataReader)dataSource;
                DataTable schemaTable = dataReader.GetSchemaTable();
                AddColumns(schemaTable);
                if (GridEX.Hierarchical)
                {
                    if (retrieveChildTables)
                    {
                        IEnumerator enumerator = ((IEnumerable)dataSource).GetEnumerator();
                        if (enumerator.MoveNext())
                        {
                            this.AddChildTables(enumerator.Current, null);
                        }
                    }
                }
            }
            else if (dataSource is IEnumerable)
            {
                IEnumerator enumerator2 = ((IEnumerable)dataSource).GetEnumerator();
                // An empty enumerable gives no columns, because properties are read from its first
                // item.
                if (enumerator2.MoveNext())
                {
                    this.AddColumns(TypeDescriptor.GetProperties(enumerator2.Current));
                    if (GridEX.Hierarchical)
                    {
                        if (retrieveChildTables)
                        {
                            this.AddChildTables(enumerator2.Current, null);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Toggles the group's sort order once for each existing group on the same column, so two
        /// matches leave it unchanged.
        /// </summary>
        internal void asy(GridEXGroup group)
        {
            for (int i = 0; i < Groups.Count; i++)
            {
                if (Groups[i].Column == group.Column)
                    group.reverseSortOrder();
            }
        }
    }
}
