using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX
{
    internal partial class GridEXTableControl : WebControl, INamingContainer
    {
        private Pair SearchCellEquivalent(SortedList sortedList, GridEXColumn original)
        {
            Pair searchColumn;

            foreach (int key in sortedList.Keys)
            {
                searchColumn = (Pair)sortedList[key];

                GridEXColumn searchColumnColumn = (GridEXColumn)searchColumn.First;

                if (searchColumnColumn.ColumnType == original.ColumnType
                    && searchColumnColumn.WordWrap == original.WordWrap
                    && searchColumnColumn.CellStyle.IsEqualTo(original.CellStyle))
                {
                    if (original.ColumnType == ColumnType.Image ||
                         original.ColumnType == ColumnType.ImageAndText)
                    {
                        if (!searchColumnColumn.ImageStyle.IsEqualTo(original.ImageStyle))
                        {
                            continue;
                        }
                        return searchColumn;
                    }
                    return searchColumn;
                }
            }
            return null;
        }

        private Pair SearchCellEquivalentColumnSet(SortedList sortedList, GridEXColumn original)
        {
            Pair searchColumn;

            foreach (int key in sortedList.Keys)
            {
                searchColumn = (Pair)sortedList[key];

                GridEXColumn searchColumnColumn = (GridEXColumn)searchColumn.First;

                if (searchColumnColumn.ColumnType == original.ColumnType
                    && searchColumnColumn.ColumnSet == original.ColumnSet
                    && searchColumnColumn.ColumnSetRow == original.ColumnSetRow
                    && searchColumnColumn.RowSpan == original.RowSpan
                    && searchColumnColumn.CellStyle.IsEqualTo(original.CellStyle))
                {
                    if (original.ColumnType == ColumnType.Image ||
                         original.ColumnType == ColumnType.ImageAndText)
                    {
                        if (!searchColumnColumn.ImageStyle.IsEqualTo(original.ImageStyle))
                        {
                            continue;
                        }
                        return searchColumn;
                    }
                    return searchColumn;
                }
            }
            return null;
        }

        private void PopulateCellSchema(SortedList sortedList)
        {
            try
            {
                Pair cell;
                foreach (GridEXColumn column in this.Table.Columns)
                {
                    cell = null;
                    if (this.Table.CellLayoutMode == CellLayoutMode.UseColumns)
                    {
                        if (column.Visible)
                        {
                            cell = SearchCellEquivalent(sortedList, column);
                            if (cell == null)
                            {
                                cell = new Pair(column, null);
                            }
                        }
                    }
                    else
                    {
                        if ((column.Visible && column.ColumnSet != null) || (column.ColumnSet != null))
                        {
                            if ((cell = SearchCellEquivalentColumnSet(sortedList, column)) == null)
                            {
                                cell = new Pair(column, null);
                            }
                        }
                    }

                    if (cell != null)
                        sortedList.Add(column.Index, cell);
                }
            }
            catch (Exception e)
            {
                throw (e);
            }
        }
    }
}
