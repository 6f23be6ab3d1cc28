/*
 * Caches GridEXRow objects in a hashtable keyed by the value each row's a() returns, so a row can
 * be found again by that key. It also supports a mark-and-sweep pass: MarkAllRows sets bto on
 * every cached row, and a later RemoveMarkedRows drops each row whose bto is still true then.
 * ReleaseAll calls cgn() on every row before emptying the cache, while Clear only empties it.
 */
namespace Janus.Windows.GridEX
{
  using System;
  using System.Collections;
  using System.ComponentModel.Design;
  using System.ComponentModel.Design.Serialization;
  using System.Windows.Forms;

  internal class RowCache : ICollection, IEnumerable
  {
    /// <summary>
    /// Holds one row per key; the key is whatever the row's a() returns.
    /// </summary>
    private Hashtable rows;

    internal readonly GridEX owner;

    internal RowCache(GridEX owner)
    {
      this.owner = owner;
      this.rows = new Hashtable();
    } // RowCache

    internal void MarkAllRows()
    {
      foreach (GridEXRow row in this.rows.Values)
      {
        row.bto = true;
      }
    } // MarkAllRows

    internal void Add(GridEXRow row)
    {
      // Replaces any row already stored under the same key, so a duplicate key never throws and
      // the newest row wins.
      if (this.rows.Contains(row.a()))
      {
        this.rows.Remove(row.a());
      }
      this.rows.Add(row.a(), row);
    } // Add

    internal GridEXRow this[Internal.JNSBF key]
    {
      get
      {
        // Returns null when no row is cached under key.
        if (this.rows.ContainsKey(key))
        {
          return (GridEXRow) this.rows[key];
        }
        return null;
      }
    } // Item

    internal void ReleaseAll()
    {
      // Copies the rows into an array first so the loop does not enumerate the live table while
      // each cgn() runs.
      GridEXRow[] cachedRows = new GridEXRow[checked((uint) this.rows.Values.Count)];
      this.rows.Values.CopyTo(cachedRows, 0);
      foreach (GridEXRow row in cachedRows)
      {
        row.cgn();
      }
      this.rows.Clear();
    } // ReleaseAll

    internal void Clear()
    {
      this.rows.Clear();
    } // Clear

    internal void RemoveMarkedRows()
    {
      // Keys are gathered first and removed in a second loop, because removing from a Hashtable
      // while enumerating it throws InvalidOperationException.
      ArrayList markedKeys = new ArrayList();
      foreach (object key in this.rows.Keys)
      {
        GridEXRow row;
        row = (GridEXRow) this.rows[key];
        if (row.bto)
        {
          markedKeys.Add(key);
        }
      }
      foreach (object key in markedKeys)
      {
        this.rows.Remove(key);
      }
    } // RemoveMarkedRows

    #region ICollection Members

    public void CopyTo(Array array, int index)
    {
      // Copies the rows, not their keys.
      this.rows.Values.CopyTo(array, index);
    } // CopyTo

    public int Count
    {
      get
      {
        return this.rows.Count;
      }
    } // Count

    public bool IsReadOnly
    {
      get
      {
        return this.rows.IsReadOnly;
      }
    } // IsReadOnly

    public bool IsSynchronized
    {
      get
      {
        return this.rows.IsSynchronized;
      }
    } // IsSynchronized

    public object SyncRoot
    {
      get
      {
        return this.rows.SyncRoot;
      }
    } // SyncRoot

    #endregion

    #region IEnumerable Members

    public IEnumerator GetEnumerator()
    {
      // Hashtable gives no fixed order, so rows come back in no particular sequence.
      return this.rows.Values.GetEnumerator();
    } // GetEnumerator

    #endregion
  } // RowCache
} // Janus.Windows.GridEX
