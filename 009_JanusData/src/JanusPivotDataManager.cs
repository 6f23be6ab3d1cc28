/*
 * Maintains a pivot table over the owner's grouped rows: one grouping supplies row keys, another
 * supplies column keys, and each cell holds an aggregate of the value field. Changing the value
 * field, the aggregate or either group calls _yreset. That rebuilds the root table's Groups (row
 * group outer, column group inner), rescans every group total with events suppressed, then raises
 * a single Reset. After that, OnRowChanged keeps cells current incrementally, and _yinsert and the
 * pruning in updateRootTotals report each cell, row and column change through the owner's Invoke.
 * Rows and Columns stay sorted by PivotKeyComparer, and values stays sorted by this class's own
 * Compare, so BinarySearch can find any cell.
 */
namespace Janus.Data
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Data;

  public class JanusPivotDataManager: IComparer
  {

    /// <summary>
    /// The owner supplies the culture, RootTable and RootRow that every lookup and total uses, and
    /// receives every change notification.
    /// </summary>
    private DataSourceManager janusDataSourceManager;
    private IJanusField janusField;

    private IJanusGroup janusColumnGroup;
    private IJanusGroup janusRowGroup;
    private AggregateFunction janusAggregateFunction;

    /// <summary>
    /// Each list holds distinct keys kept sorted by its own key comparer; the positions in these
    /// lists are the indexes reported in events and used by the indexer.
    /// </summary>
    private ArrayList rows, columns;
    /// <summary>
    /// PivotCells sorted by row key, then column key, using this class's Compare; every
    /// BinarySearch on it must pass this as the comparer.
    /// </summary>
    private ArrayList values;

    /// <summary>
    /// Cached by the getters and cleared on every reset, because a new group may bring a different
    /// sort order.
    /// </summary>
    private PivotKeyComparer _yrowComparer;
    private PivotKeyComparer _ycolComparer;

    /// <summary>
    /// True only while _yreset rebuilds, so the rebuild raises no per-item events and OnRowChanged
    /// ignores row changes raised meanwhile.
    /// </summary>
    private bool disablePivotEvents;

    public JanusPivotDataManager(DataSourceManager owner)
    {
      this.janusDataSourceManager = owner;
      // The manager registers itself on the owner before the first reset.
      owner.pivotDataManager = this;
      this.janusAggregateFunction = AggregateFunction.Sum;
      this._yreset();
    }

    public AggregateFunction ValueAggregate
    {
      get { return this.janusAggregateFunction; }

      set
      {
        // Rejects integers cast to the enum that match no defined member.
        if (!Enum.IsDefined(typeof(AggregateFunction), value))
          throw new InvalidEnumArgumentException();

        if (this.janusAggregateFunction != value)
        {
          this.janusAggregateFunction = value;
          if (this.janusField != null)
            this._yreset();
        }
      }
    }

    public IJanusField ValueField
    {
      get { return this.janusField; }

      set
      {
        if (value != null)
        {
          // A non-null field must come from a table of this same data source manager.
          if (value.Table == null || !object.ReferenceEquals(value.Table.DataSourceManager, this.janusDataSourceManager))
            throw new InvalidOperationException();
        }

        // It's ok for value to be null -- it will just show the counts.
        if (!object.ReferenceEquals(this.janusField, value))
        {
          this.janusField = value;
          this._yreset();
        }
      }
    }

    /// <summary>
    /// Reconciles stored cells with the current group rows: every cell is first marked stale, each
    /// total found goes through _yinsert, which clears the flag, leftover stale cells are removed,
    /// and finally any row or column key no cell uses is pruned.
    /// </summary>
    private void updateRootTotals()
    {
      if (this.values == null)
          this.values = new ArrayList();

      foreach (PivotCell xv in this.values)
            xv.stale = true;

      if (this.janusDataSourceManager.RootTable != null)
      {
        if (this.janusDataSourceManager.RootTable.Groups.Count > 0)
        {
          // The pivot is only based on one or two fields.
          for (int i = 0; i < this.janusDataSourceManager.RootRow.Rows.Count; i++)
          {
            JanusRow jr = (JanusRow) this.janusDataSourceManager.RootRow.Rows[i];
            if (jr is JanusGroupRow)
            {
              JanusGroupRow jgr = (JanusGroupRow) jr;

              // After a reset the row group is the outer grouping, so with a column group present
              // the cells come from its group rows nested one level below each row group row.
              if (jgr.Group == this.janusRowGroup)
              {
                if (this.janusColumnGroup == null)
                  this._yinsert(jgr.GroupValue, System.DBNull.Value, jgr.GetTotal((JanusFieldBase) this.janusField, this.janusAggregateFunction));
                else
                {
                  // We have two levels.
                  for (int jj = 0; jj < jgr.Rows.Count; jj++)
                  {
                    JanusRow jjr = jgr.Rows[jj];
                    if (jjr is JanusGroupRow && jjr.Group == this.janusColumnGroup)
                    {
                      this._yinsert(jgr.GroupValue, ((JanusGroupRow) jjr).GroupValue, jjr.GetTotal((JanusFieldBase) this.janusField, this.janusAggregateFunction));
                    }
                  }
                }
              }
              else
              {
                // A top-level group that is not the row group is taken as column values, all
                // placed under a single DBNull row key.
                this._yinsert(System.DBNull.Value, jgr.GroupValue, jr.GetTotal((JanusFieldBase) this.janusField, this.janusAggregateFunction));
              }
            }
          }
        }
        else if (this.janusField != null)
        {
          // With no grouping the pivot is one DBNull-by-DBNull cell holding the grand total of the
          // root row.
          this._yinsert(System.DBNull.Value, System.DBNull.Value, this.janusDataSourceManager.RootRow.GetTotal((JanusFieldBase) this.janusField, this.janusAggregateFunction));
        }
        else
        {
          // No values, just make the pivot empty.
          this.rows.Clear();
          this.columns.Clear();
        }
      }

      // Remove stale values.
      for (int i = this.values.Count - 1; i >= 0; i--)
      {
        PivotCell xv = (PivotCell) this.values[i];
        if (xv.stale)
        {
          // These lookups give the row and column positions for the ValueChange notification about
          // the removed cell.
          int row = this._yfindAndInsertRow(xv.RowKey());
          int col = this._yfindAndInsertColumn(xv.ColumnKey());
          this.values.RemoveAt(i);
          this._ynotify(row, col);
        }
      }

      // Walks backwards so RemoveAt does not shift entries not yet visited, and the index passed
      // to _yrowDelete is the removed row's position; a row survives if a cell exists for it in
      // any column.
      for (int i = this.rows.Count - 1; i >= 0; i--)
      {
        object e = this.rows[i];
        bool delete = true;
        foreach (object f in this.columns)
        {
          int index = this.values.BinarySearch(new PivotCell(e, f), this);
          if (index >= 0)
          {
            // Still used, don't delete.
            delete = false;
            break;
          }
        }
        if (delete)
        {
          this.rows.RemoveAt(i);
          this._yrowDelete(i);
        }
      }

      // The same pruning for columns, checking every row key against each column key.
      for (int i = this.columns.Count - 1; i >= 0; i--)
      {
        object e = this.columns[i];
        bool delete = true;
        foreach (object f in this.rows)
        {
          int index = this.values.BinarySearch(new PivotCell(f, e), this);
          if (index >= 0)
          {
            // Still used, don't delete.
            delete = false;
            break;
          }
        }
        if (delete)
        {
          this.columns.RemoveAt(i);
          this._ycolDelete(i);
        }
      }
    }

    /// <summary>
    /// Replaces all three lists and rebuilds them from the current group rows.
    /// </summary>
    private void _yrescan()
    {
      this.rows = new ArrayList();
      this.columns = new ArrayList();
      this.values = new ArrayList();
      this.updateRootTotals();
    }

    /// <summary>
    /// Makes sure both keys are present, then adds a new cell or updates the existing one; a
    /// ValueChange is raised for a new cell, and for an existing cell only when the culture-aware
    /// comparison finds a different total.
    /// </summary>
    private void _yinsert(object rowKey, object colKey, object totalValue)
    {
      int row = this._yfindAndInsertRow(rowKey);
      int col = this._yfindAndInsertColumn(colKey);
      PivotCell fp = new PivotCell(rowKey, colKey);
      int temp = this.values.BinarySearch(fp, this);
      if (temp < 0)
      {
        // BinarySearch returns the bitwise complement of the insertion point when no match exists;
        // for example, -3 becomes 3 and then 2, the slot that keeps values sorted.
        temp = -temp;
        temp--;
        this.values.Insert(temp, fp);

        fp.SetValue(totalValue);
        this._ynotify(row, col);
      }
      else
      {
        fp = (PivotCell) this.values[temp];
        // Clearing the flag keeps this cell from being removed by the stale sweep in
        // updateRootTotals.
        fp.stale = false;
        if (!fp.ValueEquals(this.janusDataSourceManager.CurrentCulture, totalValue))
        {
          fp.SetValue(totalValue);
          this._ynotify(row, col);
        }
      }
    }

    /// <summary>
    /// The notification helpers all route through the owner's Invoke, pass -1 for a dimension that
    /// does not apply, and stay silent while a reset is running.
    /// </summary>
    private void _ynotify(int row, int col)
    {
      if (!this.disablePivotEvents && this.janusDataSourceManager != null)
        this.janusDataSourceManager.Invoke(PivotChangeType.ValueChange, row, col);
    }

    private void _yrowAdd(int row)
    {
      if (!this.disablePivotEvents && this.janusDataSourceManager != null)
        this.janusDataSourceManager.Invoke(PivotChangeType.RowAdd, row, -1);
    }

    private void _ycolDelete(int col)
    {
      if (!this.disablePivotEvents && this.janusDataSourceManager != null)
        this.janusDataSourceManager.Invoke(PivotChangeType.ColumnDelete, -1, col);
    }

    private void _yrowDelete(int row)
    {
      if (!this.disablePivotEvents && this.janusDataSourceManager != null)
        this.janusDataSourceManager.Invoke(PivotChangeType.RowDelete, row, -1);
    }

    private void _ycolAdd(int col)
    {
      if (!this.disablePivotEvents && this.janusDataSourceManager != null)
        this.janusDataSourceManager.Invoke(PivotChangeType.ColumnAdd, -1, col);
    }

    /// <summary>
    /// Built on first use; without a row group the keys sort ascending, otherwise in the group's
    /// sort order.
    /// </summary>
    private PivotKeyComparer _yrowComparerGet()
    {
      if (this._yrowComparer == null)
      {
        SortOrder order;
        if (this.janusRowGroup == null)
          order = SortOrder.Ascending;
        else
          order = this.janusRowGroup.SortOrder;
        this._yrowComparer = new PivotKeyComparer(this.janusDataSourceManager.CurrentCulture, order);
      }
      return this._yrowComparer;
    }

    /// <summary>
    /// Returns the key's position, inserting it in sorted order and raising RowAdd when it is new.
    /// </summary>
    private int _yfindAndInsertRow(object value)
    {
      int temp = this.rows.BinarySearch(value, this._yrowComparerGet());
      if (temp < 0)
      {
        temp = -temp;
        temp--;
        this.rows.Insert(temp, value);
        this._yrowAdd(temp);
      }

      return temp;
    }

    private PivotKeyComparer _ycolComparerGet()
    {
      if (this._ycolComparer == null)
      {
        SortOrder order;
        if (this.janusColumnGroup == null)
          order = SortOrder.Ascending;
        else
          order = this.janusColumnGroup.SortOrder;
        this._ycolComparer = new PivotKeyComparer(this.janusDataSourceManager.CurrentCulture, order);
      }
      return this._ycolComparer;
    }

    /// <summary>
    /// Like _yfindAndInsertRow, but for column keys; it raises ColumnAdd when it inserts a new key.
    /// </summary>
    private int _yfindAndInsertColumn(object value)
    {
      int temp = this.columns.BinarySearch(value, this._ycolComparerGet());
      if (temp < 0)
      {
        temp = -temp;
        temp--;
        this.columns.Insert(temp, value);
        this._ycolAdd(temp);
      }

      return temp;
    }

    /// <summary>
    /// Does nothing until the owner has a root table; otherwise it rebuilds the grouping and all
    /// cells and ends with one Reset notification.
    /// </summary>
    private void _yreset()
    {
      this._yrowComparer = null;
      this._ycolComparer = null;
      if (this.janusDataSourceManager != null && this.janusDataSourceManager.RootTable != null)
      {
        this.disablePivotEvents = true;
        // Groups are re-added row first, so updateRootTotals and updateRowTotal find row groups at
        // the top level and column groups nested inside them.
        this.janusDataSourceManager.RootTable.Groups.Clear();
        if (this.janusRowGroup != null)
          this.janusDataSourceManager.RootTable.Groups.Add(this.janusRowGroup);
        if (this.janusColumnGroup != null)
          this.janusDataSourceManager.RootTable.Groups.Add(this.janusColumnGroup);
        this._yrescan();
        // Events are re-enabled before Reset is raised, so listeners rebuild their view from the
        // finished lists.
        this.disablePivotEvents = false;
        this.janusDataSourceManager.Invoke(PivotChangeType.Reset, -1, -1);
      }
    }

    /// <summary>
    /// Clears the value field and both groups, then resets, which leaves the root table with no
    /// groups.
    /// </summary>
    internal void removeFieldReferences()
    {
      this.janusField = null;
      this.janusRowGroup = null;
      this.janusColumnGroup = null;
      this._yreset();
    }

    public void SetRowsGroup(IJanusField @field, SortOrder order)
    {
      if (@field == null)
      {
        this.RowsGroup = null;
        return;
      }
      // A new group object is always built, so calling again with the same field still differs by
      // reference and triggers a reset.
      IJanusGroup g = JanusGroupBase.New();
      g.Field = @field;
      g.SortOrder = order;
      this.RowsGroup = g;
    }

    public void SetColumnsGroup(IJanusField @field, SortOrder order)
    {
      if (@field == null)
      {
        this.ColumnsGroup = null;
        return;
      }
      IJanusGroup g = JanusGroupBase.New();
      g.Field = @field;
      g.SortOrder = order;
      this.ColumnsGroup = g;
    }

    public IJanusGroup RowsGroup
    {
      get { return this.janusRowGroup; }

      set
      {
        // Reference comparison: assigning the same group object again does nothing, while a
        // different object always resets.
        if (!object.ReferenceEquals(this.janusRowGroup, value))
        {
          this.janusRowGroup = value;
          this._yreset();
        }
      }
    }

    public IJanusGroup ColumnsGroup
    {
      get { return this.janusColumnGroup; }

      set
      {
        if (!object.ReferenceEquals(this.janusColumnGroup, value))
        {
          this.janusColumnGroup = value;
          this._yreset();
        }
      }
    }

    /// <summary>
    /// Orders cells by row key, then column key, negating each result for a descending group so the
    /// order of values matches the order of Rows and Columns.
    /// </summary>
    int IComparer.Compare(object x, object y)
    {
      // x and y are pivot cells. They are only compared by the bsearch and sort methods, which only need return -1, 0, or 1.
      PivotCell ox = (PivotCell) x;
      PivotCell oy = (PivotCell) y;
      int g = DataUtility.Compare(this.janusDataSourceManager.CurrentCulture, ox.RowKey(), oy.RowKey(), null, true, false);
      if (this.janusRowGroup != null && this.janusRowGroup.SortOrder == SortOrder.Descending)
        g = -g;

      if (g == 0)
      {
        g = DataUtility.Compare(this.janusDataSourceManager.CurrentCulture, ox.ColumnKey(), oy.ColumnKey(), null, true, false);
        if (this.janusColumnGroup != null && this.janusColumnGroup.SortOrder == SortOrder.Descending)
          g = -g;
      }
      return g;
    }

    public IList Rows
    {
      get { return this.rows; }
    }

    public IList Columns
    {
      get { return this.columns; }
    }

    /// <summary>
    /// Looks up the cell for the row and column positions; it returns null when that combination
    /// has no cell.
    /// </summary>
    public object this[int row, int col]
    {
      get
      {
        object value = this.rows[row];
        object value2 = this.columns[col];
        PivotCell xg = new PivotCell(value, value2);
        int index = this.values.BinarySearch(xg, this);
        if (index >= 0)
        {
          return ((PivotCell) this.values[index]).GetValue();
        }
        return null;
      }
    }

    internal void OnRowChanged(JanusRow jr, RowChangeType e)
    {
      if (this.disablePivotEvents)
        return;
      switch (e)
      {
        case RowChangeType.TotalChanged:
          this.updateRowTotal(jr);
          break;

        // A reset of child rows can change any cell, so the lists are rebuilt from scratch.
        case RowChangeType.ChildRowReset:
          this._yrescan();
          break;

        case RowChangeType.Delete:
          this.updatePostDeleteRowTotal(jr);
          break;
      }
    }

    /// <summary>
    /// Only deleting a group row can remove cells; reconciling all totals sweeps out the stale
    /// ones.
    /// </summary>
    private void updatePostDeleteRowTotal(JanusRow jr)
    {
      if (jr is JanusGroupRow)
      {
        this.updateRootTotals();
      }
    }

    /// <summary>
    /// Cells are taken from the innermost grouping: the column group when one exists, otherwise the
    /// row group.
    /// </summary>
    private IJanusGroup getInnerGroup()
    {
      if (this.janusColumnGroup == null)
        return this.janusRowGroup;
      return this.janusColumnGroup;
    }

    /// <summary>
    /// Updates the single cell that a changed total affects; rows that do not belong to the
    /// innermost group are ignored.
    /// </summary>
    private void updateRowTotal(JanusRow jr)
    {
      IJanusGroup g = this.getInnerGroup();
      if (g == null)
      {
        // This is the no group, one-to-a-row condition.

        if (object.ReferenceEquals(jr, this.janusDataSourceManager.RootRow))
          this._yinsert(System.DBNull.Value, System.DBNull.Value, this.janusDataSourceManager.RootRow.GetTotal((JanusFieldBase) this.janusField, this.janusAggregateFunction));
        return;
      }
      JanusGroupRow jgr = jr as JanusGroupRow;
      if (jgr != null && jgr.Group == g)
      {
        // A group row parent means both groups exist: the parent's value is the row key and this
        // row's value is the column key.
        if (jr.ParentRow is JanusGroupRow)
        {
          // two totals
          this._yinsert(((JanusGroupRow) jr.ParentRow).GroupValue, jgr.GroupValue, jr.GetTotal((JanusFieldBase) this.janusField, this.janusAggregateFunction));
        }
        else
        {
          // With one group only, that group's values become row keys if it is the row group,
          // otherwise column keys.
          if (this.janusRowGroup == null)
            this._yinsert(System.DBNull.Value, jgr.GroupValue, jr.GetTotal((JanusFieldBase) this.janusField, this.janusAggregateFunction));
          else
            this._yinsert(jgr.GroupValue, System.DBNull.Value, jr.GetTotal((JanusFieldBase) this.janusField, this.janusAggregateFunction));
        }
      }
    }
  }
}
