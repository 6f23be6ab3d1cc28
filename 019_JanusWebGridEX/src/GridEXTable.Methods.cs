/*
 * Holds the working methods of a grid table: building columns and nested child tables from a data
 * source's schema, resolving each table's effective row styles, tracking filters and sort keys,
 * and caching a few layout flags. Style getters recurse up the ParentTable chain, so a root table
 * must have GridEX set before any of them runs. The flag caches are nullable fields filled on
 * first query and changed afterwards only by their setters. AddChildTables calls AddColumns and
 * then itself for each list-valued property, giving one GridEXTable per nested list.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Text.RegularExpressions;
using System.Text;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
    public partial class GridEXTable : JanusTableBase, IFilterConditionOwner, IGridEXOwner, IGridEXTableDesigner, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
    {
        #region Internal Properties


        /// <summary>
        /// Root tables start from the grid-level hot style and child tables from the parent's fully
        /// resolved hot style, then merge this table's RowHotFormatStyle. Unlike the row, preview,
        /// total and alternating getters, the root branch does not merge the control's
        /// ControlStyle.
        /// </summary>
        internal GridEXFormatStyle GetRowHotFormatStyle()
        {
            GridEXFormatStyle style;

            if (this.ParentTable == null)
            {
                style = new GridEXFormatStyle(this.GridEX, this.GridEX.RowHotFormatStyle);
                style.MergeWith(RowHotFormatStyle);
            }
            else
            {
                style = new GridEXFormatStyle(this.GridEX, this.ParentTable.GetRowHotFormatStyle());
                style.MergeWith(RowHotFormatStyle);
            }

            return style;
        }




        /// <summary>
        /// Walks up from the given table through ParentTable, so the result is true when the table
        /// is this one or any descendant of it. A null argument, or a table in another branch, ends
        /// the walk at null and gives false.
        /// </summary>
        internal bool ContainsTable(GridEXTable table)
        {
            GridEXTable ptable = table;

            while ((ptable != null) && (ptable != this))
                ptable = ptable.ParentTable;

            return ptable == this;
        }

        /// <summary>
        /// Both conditions are needed: the layout mode alone does not make column sets usable when
        /// the collection is empty.
        /// </summary>
        internal bool HasColumnSetLayout()
        {
            return ((this.CellLayoutMode == CellLayoutMode.UseColumnSets) && (this.ColumnSets.Count > 0));
        }

        internal bool HasGroupHeaderTotals()
        {
            return (this.GroupHeaderTotals != null && this.GroupHeaderTotals.Count > 0);
        }




        #endregion

        #region Public Properties

        /// <summary>
        /// Read by IsMainTable only when the table has a parent or is not attached to a grid.
        /// </summary>
        private bool isMainTable;

        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public bool IsMainTable
        {
            // A parentless table that belongs to a grid counts as the main table whatever the
            // stored flag says.
            get
            {
                if (this.ParentTable == null && this.GridEX != null)
                    return true;
                else
                    return this.isMainTable;
            }
            set
            {
                this.isMainTable = value;
            }
        }

        #endregion

        internal bool IsSelfReferencing()
        {
            return BaseIsSelfReferencingTable;
        }








        #region Public Methods

        /// <summary>
        /// Assigns the condition to FilterCondition, so passing null has the same effect as
        /// RemoveFilter.
        /// </summary>
        public void ApplyFilter(GridEXFilterCondition condition)
        {
            this.FilterCondition = condition;
        }

        public void RemoveFilter()
        {
            this.FilterCondition = null;
        }

        #endregion

        /// <summary>
        /// Depth-first recursion clears the filter on this table and on every table beneath it.
        /// </summary>
        internal void ClearFilters()
        {
            this.FilterCondition = null;

            foreach (GridEXTable table in this.ChildTables)
                table.ClearFilters();
        }

        /// <summary>
        /// The hashtable is created lazily on first use, and each key maps to an ArrayList of
        /// distinct format strings. For example, AddFormat("a","x") twice and then
        /// AddFormat("a","y") leaves ["x","y"] under "a".
        /// </summary>
        internal void AddFormat(string key, string format)
        {
            if (this.formatsByKey == null)
                this.formatsByKey = new Hashtable();

            object list = this.formatsByKey[key];

            if (list == null)
            {
                ArrayList columns = new ArrayList();
                columns.Add(format);
                this.formatsByKey[key] = columns;
            }
            else
            {
                ArrayList columns = (ArrayList)list;
                if (!columns.Contains(format))
                    columns.Add(format);
            }
        }














        /// <summary>
        /// Keeps input order and returns only group-header rows whose Group is == to the given
        /// group. An empty input gives an empty array rather than null.
        /// </summary>
        private GridEXRow[] GetGroupRows(GridEXRow[] rows, GridEXGroup group)
        {
            System.Collections.ArrayList groupRows = new System.Collections.ArrayList();

            foreach (GridEXRow row in rows)
            {
                if (row.RowType == RowType.GroupHeader && row.Group == group)
                    groupRows.Add(row);
            }
            return (GridEXRow[])groupRows.ToArray(typeof(GridEXRow));
        }


        /// <summary>
        /// Computed once from PreviewRow and PreviewRowTemplate and then cached. Later changes to
        /// either property are not seen unless SetHasPreviewRowTemplate overwrites the cache.
        /// </summary>
        internal bool HasPreviewRowTemplate()
        {
            if (this.hasPreviewRowTemplate == null)
            {
                if (PreviewRow && PreviewRowTemplate != null)
                    this.hasPreviewRowTemplate = true;
                else
                    this.hasPreviewRowTemplate = false;
            }

            return (bool)this.hasPreviewRowTemplate;
        }

        internal void SetHasPreviewRowTemplate(bool value)
        {
            this.hasPreviewRowTemplate = value;
        }

        /// <summary>
        /// Scans Columns only on the first call and stops at the first template column. An empty
        /// collection, or one with no template column, caches false.
        /// </summary>
        internal bool HasTemplateColumns()
        {
            if (this.hasTemplateColumns == null)
            {
                foreach (GridEXColumn column in Columns)
                {
                    if (column.ColumnType == ColumnType.Template)
                    {
                        this.hasTemplateColumns = true;
                        break;
                    }
                }
                if (this.hasTemplateColumns == null)
                    this.hasTemplateColumns = false;
            }
            return (bool)this.hasTemplateColumns;
        }

        internal void SetHasTemplateColumns(bool value)
        {
            this.hasTemplateColumns = value;
        }

        #region Internal Methods

        /// <summary>
        /// Method bodies below are empty, so calling them changes no state.
        /// </summary>
        internal void UpdateRowValues(GridEXRow row, IEnumerable values)
        {
        }



        internal void RemoveRow(GridEXRow row)
        {
        }

        internal void MoveRow(GridEXRow row, GridEXRow relatedRow)
        {
        }

        private void MoveRows(GridEXRow  [] rowsToMove, GridEXRow relatedRow, int rowType)
        {
        }

        #endregion


        /// <summary>
        /// Looks only at descendants, not this table's own Groups. It recurses through every level
        /// and returns true as soon as any nested table has at least one group.
        /// </summary>
        internal bool HasGroupedChildTables()
        {
            if (ChildTables != null && ChildTables.Count > 0)
            {
                foreach (GridEXTable table in ChildTables)
                {
                    if (table.Groups.Count > 0 || table.HasGroupedChildTables())
                        return true;
                }
            }

            return false;
        }

    
        /// <summary>
        /// A child table inherits its parent's resolved style, so the grid-level preview style and
        /// ControlStyle are merged only once, at the root, before this table's own
        /// PreviewRowFormatStyle.
        /// </summary>
        internal GridEXFormatStyle GetPreviewRowFormatStyle()
        {
            GridEXFormatStyle style;

            if (this.ParentTable == null)
            {
                style = new GridEXFormatStyle(this.GridEX, this.GridEX.PreviewRowFormatStyle);
                style.MergeControlStyle(this.GridEX.ControlStyle);
                style.MergeWith(PreviewRowFormatStyle);
            }
            else
            {
                style = new GridEXFormatStyle(this.GridEX, this.ParentTable.GetPreviewRowFormatStyle());
                style.MergeWith(PreviewRowFormatStyle);
            }

            return style;
        }

        /// <summary>
        /// Follows the same root-or-parent pattern as the preview style, seeded from the grid's
        /// RowFormatStyle.
        /// </summary>
        internal GridEXFormatStyle GetRowFormatStyle()
        {
            GridEXFormatStyle style;

            if (this.ParentTable == null)
            {
                style = new GridEXFormatStyle(this.GridEX, this.GridEX.RowFormatStyle);
                style.MergeControlStyle(this.GridEX.ControlStyle);
                style.MergeWith(RowFormatStyle);
            }
            else
            {
                style = new GridEXFormatStyle(this.GridEX, this.ParentTable.GetRowFormatStyle());
                style.MergeWith(RowFormatStyle);
            }

            return style;
        }

        /// <summary>
        /// Follows the same pattern, seeded at the root from the grid's TotalRowFormatStyle.
        /// </summary>
        internal GridEXFormatStyle GetTotalRowFormatStyle()
        {
            GridEXFormatStyle style;

            if (this.ParentTable == null)
            {
                style = new GridEXFormatStyle(this.GridEX, this.GridEX.TotalRowFormatStyle);
                style.MergeControlStyle(this.GridEX.ControlStyle);
                style.MergeWith(TotalRowFormatStyle);
            }
            else
            {
                style = new GridEXFormatStyle(this.GridEX, this.ParentTable.GetTotalRowFormatStyle());
                style.MergeWith(TotalRowFormatStyle);
            }

            return style;
        }

        /// <summary>
        /// Follows the same pattern, seeded at the root from the grid's AlternatingRowFormatStyle.
        /// </summary>
        internal GridEXFormatStyle GetAlternatingRowFormatStyle()
        {
            GridEXFormatStyle style;

            if (this.ParentTable == null)
            {
                style = new GridEXFormatStyle(this.GridEX, this.GridEX.AlternatingRowFormatStyle);
                style.MergeControlStyle(this.GridEX.ControlStyle);
                style.MergeWith(AlternatingRowFormatStyle);
            }
            else
            {
                style = new GridEXFormatStyle(this.GridEX, this.ParentTable.GetAlternatingRowFormatStyle());
                style.MergeWith(AlternatingRowFormatStyle);
            }

            return style;
        }

        /// <summary>
        /// List-valued properties are skipped here because AddChildTables turns them into child
        /// tables. Each remaining property becomes a column whose first two constructor arguments
        /// are both the property name, with UseType set to the property type's full name.
        /// </summary>
        private void AddColumns(PropertyDescriptorCollection properties)
        {
            foreach (PropertyDescriptor property in properties)
            {
                if ((GridEX.IsList(property) || GridEX.IsExcluded(property)) == false)
                {
                    GridEXColumn column = new GridEXColumn(property.Name, property.Name, this);
                    column.UseType = property.PropertyType.FullName;
                    Columns.Add(column);
                }
            }
        }

        /// <summary>
        /// Unlike the descriptor overload, this one also drops fields whose type GridEX reports as
        /// unsupported.
        /// </summary>
        private void AddColumns(IDataSourceFieldSchema[] fields)
        {
            foreach (IDataSourceFieldSchema field in fields)
            {
                Type dataType = field.DataType;

                if (GridEX.IsExcluded(dataType) || GridEX.IsUnsupportedType(dataType) || GridEX.IsList(dataType))
                    continue;

                GridEXColumn column = new GridEXColumn(field.Name, field.Name, this);
                column.UseType = dataType.FullName;
                Columns.Add(column);
            }
        }

        /// <summary>
        /// Expects a schema table with "DataType" and "ColumnName" columns, one row per field. The
        /// casts throw if a row lacks them or holds other types, and list types are not filtered
        /// out here.
        /// </summary>
        private void AddColumns(DataTable schemaTable)
        {
            foreach (DataRow row in schemaTable.Rows)
            {
                Type dataType = (Type)row["DataType"];

                if (GridEX.IsExcluded(dataType) || GridEX.IsUnsupportedType(dataType))
                    continue;

                GridEXColumn column = new GridEXColumn((string)row["ColumnName"], (string)row["ColumnName"], this);
                column.UseType = dataType.FullName;
                Columns.Add(column);
            }
        }

        /// <summary>
        /// Without a supplied property set, an ITypedList source describes its item properties
        /// through GetItemProperties with an empty accessor list, and any other source goes through
        /// TypeDescriptor.
        /// </summary>
        private void AddChildTables(object dataSource, PropertyDescriptorCollection tableProperties)// throws Exception
        {
            try
            {
                if (dataSource is ITypedList)
                {
                    if (tableProperties == null)
                        tableProperties = ((ITypedList)dataSource).GetItemProperties(new PropertyDescriptor[] { });
                }
                else
                {
                    if (tableProperties == null)
                        tableProperties = TypeDescriptor.GetProperties(dataSource);
                }

                foreach (PropertyDescriptor property in tableProperties)
                {
                    // Only list-valued, non-excluded properties become child tables; scalar
                    // properties are left for AddColumns.
                    if (GridEX.IsList(property) == false || GridEX.IsExcluded(property))
                        continue;

                    string caption = string.Empty;
                    PropertyDescriptorCollection columnProperties;

                    // ITypedList sources give both the nested item properties and a caption from
                    // GetListName. Other sources read the property's current value, and the
                    // caption stays empty.
                    if (dataSource is ITypedList)
                    {
                        ITypedList list = (ITypedList)dataSource;
                        columnProperties = list.GetItemProperties(new PropertyDescriptor[] { property });
                        caption = ((ITypedList)dataSource).GetListName(new PropertyDescriptor[] { property });
                    }
                    else
                    {
                        columnProperties = TypeDescriptor.GetProperties(property.GetValue(dataSource));
                    }

                    GridEXTable table = new GridEXTable();
                    table.Caption = caption;
                    // The property name serves as both DataMember and Key of the new table.
                    table.DataMember = table.Key = property.Name;
                    // Starts view-state tracking before any columns are added, so a table created
                    // while this one tracks view state records its later changes too.
                    if (this._IsTrackingViewStateTable)
                        ((IStateManager)table).TrackViewState();

                    // Added to ChildTables before its columns and grandchildren are built.
                    ChildTables.Add(table);

                    table.AddColumns(columnProperties);
                    table.AddChildTables(dataSource, columnProperties);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// A grouped column reverses its group's order. With no sort keys, the column becomes the
        /// only key and a rebind is requested. If the column already has a key, its order is
        /// toggled and a rebind is requested. Otherwise every existing key is replaced by a new key
        /// on this column. For example, with SortKeys = [A], clicking A toggles A, and clicking B
        /// leaves [B].
        /// </summary>
        internal void SortByColumn(GridEXColumn column)
        {
            if (column.Group != null)
            {
                column.Group.reverseSortOrder();
            }
            else if (SortKeys.Count == 0)
            {
                SortKeys.Add(new GridEXSortKey(column));
                this.GridEX.RequireRebind();
            }
            else
            {
                GridEXSortKey key = SortKeys[column];

                if (key != null)
                {
                    key.ToggleSortOrder();
                    this.GridEX.RequireRebind();
                }
                else
                {
                    key = new GridEXSortKey(column);
                    SortKeys.Clear();
                    SortKeys.Add(key);
                }
            }

            // Selected items are marked for clearing after a sort unless KeepSelectionOnSort is
            // set.
            if (this.GridEX.SelectedItems.Count > 0 && !this.GridEX.KeepSelectionOnSort)
                this.GridEX._shouldClearSelection = true;
        }
}
}
