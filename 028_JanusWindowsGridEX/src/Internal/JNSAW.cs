/*
 * Fixed-size slot array of JNSBY child-table entries that belong to one parent row. The
 * constructor sets the size once, either one slot or one slot per child table, and callers fill
 * slots by index. Lookups by GridEXTable scan for the first non-null slot whose Table matches.
 * Dispose closes every remaining entry and drops both the array and the parent reference.
 */
using System;
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
  //Collection of object references to child hierarchical tables
  internal class JNSAW : ICollection
  {
    private JNSBY[] _mChildTables;
    internal JNSBG ParentRow;

    /// <summary>
    /// The table argument is only null-checked; one slot is reserved whatever it is.
    /// </summary>
    public JNSAW(JNSBG parentRow, GridEXTable table)
    {
      if (parentRow == null || table == null)
        throw new ArgumentNullException();
      this.ParentRow = parentRow;
      this._mChildTables = new JNSBY[1];
    }

    /// <summary>
    /// Slots start as null, one per table in the collection. For example, three child tables give
    /// Count 3 before any entry is loaded.
    /// </summary>
    internal JNSAW(JNSBG parentRow, GridEXChildTableCollection tables)
    {
      if (parentRow == null || tables == null)
        throw new ArgumentNullException();
      this.ParentRow = parentRow;
      this._mChildTables = new JNSBY[tables.Count];
    }

    public JNSBY this[int index]
    {
      get
      {
        return this._mChildTables[index];
      }
      set
      {
        this._mChildTables[index] = value;
      }
    }

    /// <summary>
    /// An unknown table reads as null, and a set for it is ignored.
    /// </summary>
    public JNSBY this[GridEXTable table]
    {
      get
      {
        int num = this.IndexOf(table);
        if (num == -1)
          return (JNSBY) null;
        return this._mChildTables[num];
      }
      set
      {
        int index = this.IndexOf(table);
        if (index == -1)
          return;
        this[index] = value;
      }
    }

    /// <summary>
    /// Counts slots, including empty ones.
    /// </summary>
    public int Count
    {
      get
      {
        return this._mChildTables.Length;
      }
    }

    public IEnumerator GetEnumerator()
    {
      return (IEnumerator) this._mChildTables.GetEnumerator();
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    public object SyncRoot
    {
      get
      {
        return this._mChildTables.SyncRoot;
      }
    }

    public void CopyTo(Array array, int index)
    {
      this._mChildTables.CopyTo(array, index);
    }

    public bool IsSynchronized
    {
      get
      {
        return this._mChildTables.IsSynchronized;
      }
    }

    public bool Contains(GridEXTable table)
    {
      foreach (JNSBY jnsby in this._mChildTables)
      {
        if (jnsby != null && jnsby.Table == table)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Linear scan that skips empty slots and returns the first match, or -1 if there is none.
    /// </summary>
    public int IndexOf(GridEXTable table)
    {
      for (int index = 0; index < this._mChildTables.Length; ++index)
      {
        if (this._mChildTables[index] != null && this._mChildTables[index].Table == table)
          return index;
      }
      return -1;
    }

    /// <summary>
    /// The instance must not be used after Dispose: the array is null, so Count, the indexers and
    /// enumeration would dereference null. A second call only clears ParentRow.
    /// </summary>
    public void Dispose()
    {
      if (this._mChildTables != null)
      {
        foreach (JNSBY jnsby in this._mChildTables)
        {
          if (jnsby != null)
            jnsby.CloseAsChild();
        }
        this._mChildTables = (JNSBY[]) null;
      }
      this.ParentRow = (JNSBG) null;
    }
  }
}
