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
	public partial class GridEXTable
	{




        internal bool HasValueListCombos()
        {
            if (IsNewRowVisible())
                return false;

            foreach (GridEXColumn column in Columns)
            {
                if (column.Visible
                    && (column.EditType == EditType.Combo || column.EditType == EditType.DropDownList)
                    && (column.HasValueList && column.ValueList != null))
                    return true;
            }

            return false;
        }

        internal void SetIndexOfTableLevelWithChilds(int level)
        {
            this.GetPendingValues()["$IndexOfTableLevelWithChilds"] = level;
        }

        internal int GetIndexOfTableLevelWithChilds()
        {
            object level = this.GetPendingValues()["$IndexOfTableLevelWithChilds"];
            if (level != null)
                return (int)level;
            else
                return 0;
        }

        internal void SetTableFlag(bool value)
        {
            this.tableFlag = value;
        }

        internal bool GetTableFlag()
        {
            return this.tableFlag;
        }

        internal bool HasRenderedRows()
        {
            if (this.hasRenderedRows == null)
            {
                foreach (JanusRow row in this.GridEX.GetNonGroupRowsForStrictCalculation())
                {
                    if (row.Visible && row.Table == this)
                    {
                        GridEXRowTag rowTag = row.Tag as GridEXRowTag;

                        if (rowTag != null && rowTag.RowPosition != -1)
                        {
                            this.hasRenderedRows = true;
                            break;
                        }
                        else if (row.IsRowVisible() && row.RowManagerPosition != -1)
                        {
                            this.hasRenderedRows = true;
                            break;
                        }
                    }
                }
                if (this.hasRenderedRows == null)
                    this.hasRenderedRows = false;
            }
            if ((!(bool)this.hasRenderedRows) && this.ParentTable == null)
                if ((this.GridEX.FilterMode != FilterMode.None && this.GridEX.FilterRow != null) ||
                    HasVisibleColumnSets())
                    this.hasRenderedRows = true;

            return (bool)this.hasRenderedRows;
        }

        internal Hashtable GetPendingValues()
        {
            if (this.pendingValues == null)
                this.pendingValues = new Hashtable();

            return this.pendingValues;
        }

        internal bool HasMatchingStrictCells()
        {
            if (this.matchingStrictCells == null)
            {
                if (!HasChildTables())
                {
                    this.matchingCaptionCells = false;
                    return (bool)this.matchingCaptionCells;
                }

                if (this.GridEX.IsStrictMode())
                {
                    int rows = this.GridEX.GetStrictCaptionCells(this).Length;
                    int columns = this.GridEX.GetStrictColumnCells(this).Length;

                    this.matchingStrictCells = (columns == rows && columns > 0 && rows > 0);
                }
                else
                {
                    int rows = this.GridEX.GetColumnCells(this).Length;
                    int columns = this.GridEX.GetCaptionCells(this).Length;

                    this.matchingStrictCells = (columns == rows && columns > 0 && rows > 0);
                }
            }
            return (bool)this.matchingStrictCells;
        }

        private int GetChildCaptionCount()
        {
            if (!HasChildTables())
                return 0;

            return this.GridEX.GetCaptionCells(this).Length;
        }

        internal bool HasMatchingCaptionCells()
        {
            if (this.matchingCaptionCells == null)
            {
                if (!HasChildTables())
                {
                    this.matchingCaptionCells = false;
                    return (bool)this.matchingCaptionCells;
                }

                this.GridEX.useCellCache = false;
                int captions = this.GridEX.GetCaptionCells(this).Length;
                int columns = this.GridEX.GetColumnCells(this).Length;
                this.GridEX.useCellCache = true;

                this.matchingCaptionCells = (columns == captions);
            }
            return (bool)this.matchingCaptionCells;
        }

        internal int GetCaptionRowCount(int tableLevel)
        {
            int totalRows = 0;

            if (CellLayoutMode == CellLayoutMode.UseColumns)
            {
                totalRows = this.Columns.GetVisibleCount() * 2;
            }
            else
            {
                if (ColumnSets.Count > 0)
                {
                    for (int i = 0; i < ColumnSets.Count; i++)
                    {
                        GridEXColumnSet columnSet = ColumnSets[i];
                        if (columnSet.Visible)
                            totalRows += columnSet.ColumnCount * 2;
                    }
                }
            }

            if (Groups.Count > 0)
            {
                if (GetInheritRowCaptionStyleFromParent() == InheritableBoolean.True)
                {
                    totalRows += Groups.Count - tableLevel;
                    if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Standard)
                        totalRows += 2;
                    else
                        totalRows += 1;
                }
                else
                {
                    totalRows += Groups.Count;
                    if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Standard)
                        totalRows -= tableLevel;
                }
            }

            return totalRows;
        }

        internal int GetCaptionLevelCount(int tableLevel)
        {
            int totalRows = 0;

            if (GetInheritRowCaptionStyleFromParent() == InheritableBoolean.True)
            {
                if (tableLevel > 0)
                    totalRows = 1;
            }
            else
            {
                if (tableLevel > 0)
                    totalRows = tableLevel;
            }

            return totalRows;
        }

        internal bool AppendCaptions(StringBuilder sb, char separator,char quote)
        {
            if (CellLayoutMode == CellLayoutMode.UseColumns)
                return this.AppendColumnCaptions(sb, separator, quote);
            else
                return this.AppendColumnSetCaptions(sb, separator, quote);
        }

        private bool AppendColumnCaptions(StringBuilder sb, char separator, char quote)
        {
            if (GetInheritColumnCaptionsFromParent() == InheritableBoolean.False 
                && GetInheritTableCaptionFromParent() != InheritableBoolean.False)
                return false;

            if (GetInheritTableCaptionFromParent() == InheritableBoolean.True)
            {
                sb.Append(Caption);
                sb.Append(quote);
            }

            if (GetInheritColumnCaptionsFromParent() == InheritableBoolean.True)
            {
                GridEXColumn[] columns = new GridEXColumn[Columns.Count];

                foreach (GridEXColumn column in Columns)
                    columns[column.Position] = column;

                bool separate = true;
                for (int i = 0; i < columns.Length; i++)
                {
                    if (columns[i].Visible)
                    {
                        if (!separate)
                            sb.Append(separator);
                        else
                            separate = false;

                        sb.Append(columns[i].Caption);
                    }
                }
            }
            return true;
        }

        private bool AppendColumnSetCaptions(StringBuilder sb, char separator, char quote)
        {
            if (GetInheritTableCaptionFromParent() == InheritableBoolean.False
                && GetInheritColumnCaptionsFromParent() == InheritableBoolean.False
                && GetInheritColumnSetCaptionsFromParent() == InheritableBoolean.False)
                return false;

            bool newLine = true;

            if (GetInheritTableCaptionFromParent() == InheritableBoolean.True)
            {
                sb.Append(Caption);
                newLine = false;
            }

            GridEXColumnSet[] columnsSets = null;
            if (this.columnSets != null)
                columnsSets = new GridEXColumnSet[this.columnSets.Count];
            else
                columnsSets = new GridEXColumnSet[0];

            if (this.columnSets != null)
            {
                foreach (GridEXColumnSet columnSet in this.columnSets)
                    columnsSets[columnSet.Position] = columnSet;
            }


            if (GetInheritColumnSetCaptionsFromParent() == InheritableBoolean.True)
            {
                if (!newLine) sb.Append(quote);
                newLine = false;

                int maxRowSpan = 0;

                for (int i = 0; i < columnsSets.Length; i++)
                {
                    if (columnsSets[i].Visible)
                    {
                        for (int j = 0; j < maxRowSpan; j++)
                            sb.Append(separator);
                        sb.Append(columnsSets[i].Caption);
                        maxRowSpan = columnsSets[i].ColumnCount;
                    }
                }
            }

            if (GetInheritColumnCaptionsFromParent() == InheritableBoolean.True)
            {
                for (int i = 0; i < ColumnSetRowCount; i++)
                {
                    if (!newLine)
                        sb.Append(quote);
                    else
                        newLine = false;

                    bool separate = true;
                    for (int j = 0; j < columnsSets.Length; j++)
                    {
                        if (columnsSets[j].Visible)
                        {
                            for (int k = 0; k < columnsSets[j].ColumnCount; k++)
                            {
                                if (!separate)
                                    sb.Append(separator);
                                else
                                    separate = false;

                                GridEXColumn column = columnsSets[j][i, k];
                                if (column != null && column.Visible && column.ColumnSetRow == i &&
                                    column.ColumnSetColumn == k)
                                    sb.Append(column.Caption);
                            }
                        }
                    }
                }
            }

            return true;
        }

        internal void AssignDropDown(GridEXDropDown dropDown)
        {
            object array = this.GetPendingValues()[dropDown.Key];
            if (array != null && array is ArrayList)
            {
                ArrayList columns = (ArrayList)array;
                for (int i = 0; i < columns.Count; i++)
                {
                    GridEXColumn column = (GridEXColumn)columns[i];
                    column.DropDown = dropDown;
                }
                columns.Clear();
                this.GetPendingValues().Remove(dropDown.Key);
            }
        }

        internal void InitializeLoadedLayout()
        {
            if (ChildTables != null && ChildTables.Count > 0)
            {
                foreach (GridEXTable table in ChildTables)
                {
                    table.InitializeLoadedLayout();
                }
            }

            if (Columns != null && Columns.Count > 0)
            {
                if (this.formatConditions != null && this.formatConditions.Count > 0)
                {
                    foreach (GridEXFormatCondition condition in FormatConditions)
                    {
                        condition.InitializeKeysFromIndices();
                    }
                }

                if (this.loadedCustomGroups != null)
                {
                    for (int i = 0; i < this.loadedCustomGroups.Count; i++)
                    {
                        GridEXCustomGroup group = (GridEXCustomGroup)this.loadedCustomGroups[i];
                        group.SetTable(this);
                        group.ResolveColumns();
                        group.SetTable(null);
                        CustomGroups.Add(group);
                    }
                }

                if (this.loadedGroups != null)
                {
                    for (int i = 0; i < this.loadedGroups.Count; i++)
                    {
                        GridEXGroup group = (GridEXGroup)this.loadedGroups[i];
                        group.ownerTable = this;
                        group.ResolveColumn();
                        group.ownerTable = null;
                        Groups.Add(group);
                    }
                }

                if (this.loadedGroupHeaderTotals != null)
                {
                    for (int i = 0; i < this.loadedGroupHeaderTotals.Count; i++)
                    {
                        GridEXGroupHeaderTotal group = (GridEXGroupHeaderTotal)this.loadedGroupHeaderTotals[i];
                        group.ownerTable = this;
                        group.ResolveColumn();
                        group.ownerTable = null;
                        GroupHeaderTotals.Add(group);
                    }
                }

                if (this.loadedSortKeys != null)
                {
                    for (int i = 0; i < this.loadedSortKeys.Count; i++)
                    {
                        GridEXSortKey key = (GridEXSortKey)this.loadedSortKeys[i];
                        if (key.columnIndex != -1)
                        {
                            key.Column = Columns[key.columnIndex];
                            key.columnIndex = -1;
                        }
                        SortKeys.Add(key);
                    }
                }

                if (this.columnSets != null && this.columnSets.Count > 0)
                {
                    foreach (GridEXColumnSet columnSet in ColumnSets)
                    {
                        columnSet.ResolveColumns();
                    }
                }

                if (this.loadedStoredFilters != null)
                {
                    for (int i = 0; i < this.loadedStoredFilters.Count; i++)
                    {
                        GridEXStoredFilter filter = (GridEXStoredFilter)this.loadedStoredFilters[i];
                        StoredFilters.Add(filter);
                        filter.ResolveColumns();
                    }
                }


                if (SelfReferencingSettings != null)
                    SelfReferencingSettings.ResolveColumns();

                if (UseStoredFilter != -1 && this.loadedStoredFilters != null && this.loadedStoredFilters.Count > 0)
                {
                    FilterCondition = StoredFilters[UseStoredFilter];
                }
                else if (this.loadedFilter != null)
                {
                    this.loadedFilter.FilterCondition.Initialize(this);
                    this.loadedFilter.FilterCondition.InitializeKeysFromIndices();
                    FilterCondition = this.loadedFilter.FilterCondition;
                }
            }
        }





        internal void SuspendState()
        {
            this.tableState.GetStore().Suspend();

            if (ChildTables != null && ChildTables.Count > 0)
            {
                foreach (GridEXTable table in ChildTables)
                {
                    table.SuspendState();
                }
            }
        }

        internal void ResumeState()
        {
            this.tableState.GetStore().Resume();

            if (ChildTables != null && ChildTables.Count > 0)
            {
                foreach (GridEXTable table in ChildTables)
                {
                    table.ResumeState();
                }
            }
        }

        internal int GetGroupIndent()
        {
            int groupIndent = -1;

            if (GetInheritRowCaptionStyleFromParent() == InheritableBoolean.False)
            {
                if (Groups != null && Groups.Count > 0)
                {
                    groupIndent = groupIndent == -1 ? 0 : groupIndent;

                    if (GridEXHelper.IsPixelUnit(this.GridEX.GroupIndent) && Groups.Count > 0)
                    {
                        if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                        {
                            groupIndent += (Groups.Count - 1) * GridEXHelper.GetUnitValue(this.GridEX.GroupIndent);
                            if (this.GridEX.RenderGroupRowsInStrictMode && this.GridEX.HasContentBody())
                                groupIndent += Groups.Count - 1;
                        }
                        else
                        {
                            groupIndent += Groups.Count * GridEXHelper.GetUnitValue(this.GridEX.GroupIndent);
                            if (this.GridEX.RenderGroupRowsInStrictMode && this.GridEX.HasContentBody())
                                groupIndent += Groups.Count;
                        }
                    }
                }

                if (this.GridEX.Hierarchical && HierarchicalMode == HierarchicalMode.UseChildTables &&
                    ChildTables.Count > 0)
                {
                    if (ParentTable == null || (ParentTable != null && Groups != null && Groups.Count > 0))
                    {
                        groupIndent = groupIndent == -1 ? 0 : groupIndent;
                        groupIndent += GridEXHelper.GetUnitValue(this.GridEX.Indent);
                    }
                }

                if (PreviewRow && ExpandablePreviewRows)
                {
                    groupIndent = groupIndent == -1 ? 0 : groupIndent;
                    groupIndent += 18;
                }
            }

            return groupIndent;
        }

        internal void ApplyColumnLayout(string layout)
        {
            string[] layoutParameters = null;
            GridEXColumn column = null;
            bool translateColumnSets = false;
            int width = -1;

            foreach (string column1Layout in layout.Split(','))
            {
                if (!string.IsNullOrEmpty(column1Layout))
                {
                    layoutParameters = column1Layout.Split(':');
                    try
                    {
                        column = Columns.GetColumnByKey(layoutParameters[0]);
                    }
                    catch
                    {
                        column = null;
                    }

                    if (column != null)
                    {
                        //position
                        width = int.Parse(layoutParameters[1], CultureInfo.InvariantCulture);
                        if (width != -1 && column.Position != width)
                        {
                            column.SetPosition(width);
                        }
                        //width
                        if (column.ColumnSet != null)
                            width = int.Parse(layoutParameters[3], CultureInfo.InvariantCulture);
                        else
                            width = int.Parse(layoutParameters[2], CultureInfo.InvariantCulture);

                        if (width != -1 && column.Width != Unit.Pixel(width))
                        {
                            ((IGridEXColumnDesigner)column).SetWidth(Unit.Pixel(width));
                            if (column.ColumnSet != null)
                            {
                                column.hasLayoutColumnSetWidth = true;
                                column.layoutColumnSetWidth = int.Parse(layoutParameters[2], CultureInfo.InvariantCulture);
                                column.ColumnSet.needsTranslation = true;
                                translateColumnSets = true;
                            }
                        }
                    }
                }
            }
            //translate column sets
            if (translateColumnSets && this.HasColumnSetLayout())
            {
                foreach (GridEXColumnSet columnSet in ColumnSets)
                    if (columnSet.needsTranslation)
                        columnSet.TranslateWidths();
            }
        }


        private string GetChildTablesLayout()
        {
            if (ChildTables != null && ChildTables.Count > 0)
            {
                string[] layouts = new string[ChildTables.Count];
                for (int i = 0; i < ChildTables.Count; i++)
                {
                    layouts[i] = ChildTables[i].GetLayout();
                }
                return string.Join(global::a.asl("ᒍ"), layouts);
            }
            return null;
        }

        private string GetExpandColumnLayout()
        {
            if (!this.GridEX.Hierarchical || (HierarchicalMode != HierarchicalMode.SelfReferencing &&
                HierarchicalMode != HierarchicalMode.SelfReferencingChildList))
                return null;

            if (SelfReferencingSettings.AutoSizeColumnOnExpand && SelfReferencingSettings.ExpandColumn != null)
                return SelfReferencingSettings.ExpandColumn.GetLayout();

            return null;
        }
	}
}
