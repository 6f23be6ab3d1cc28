/*
 * Keeps the ordered list of stored filters for one owning table, exposed through
 * IJanusStoredFilterCollection by explicit members that forward to protected Base methods over the
 * inherited List. Filters can be found, tested and removed by position, by instance or by key.
 * Keys compare case-insensitively under the invariant culture. Lookups that miss return -1 or
 * null, and removals that miss do nothing.
 */
using System;


namespace Janus.Data
{
  /// <summary>
  /// Represents a generic collection of JanusStoredFilter objects.
  /// </summary>
  public class JanusStoredFilterCollectionBase : JanusCollectionBase, IJanusStoredFilterCollection
	{
    /// <summary>
    /// Creates the collection through the private constructor and then sets the owner field, which
    /// BaseTable casts back to the table.
    /// </summary>
    internal static JanusStoredFilterCollectionBase _Create(JanusTableBase owner)
    {
      JanusStoredFilterCollectionBase cb = new JanusStoredFilterCollectionBase();
      cb.owner = owner;
      return cb;
    }

    private JanusStoredFilterCollectionBase() : base(null)
    {
    }
    
    protected JanusStoredFilterCollectionBase(JanusTableBase table) : base(table)
    {
    }

		protected JanusTableBase BaseTable
		{
			get 
			{
				return (JanusTableBase) owner;
			}
		}

    protected int BaseAdd(JanusStoredFilterBase storedFilter)
    {
      return List.Add(storedFilter);
    }
    
    protected JanusStoredFilterBase BaseGet(int index)
    {
      return (JanusStoredFilterBase) List[index];
    }
    
    /// <summary>
    /// Linear scan that returns the first filter whose Key matches, so when several filters share a
    /// key, the earliest in list order is the one found. A null or empty key returns -1 without
    /// scanning.
    /// </summary>
    protected int BaseIndexOf(string key)
    {
      if (key == null || key.Length == 0)
      {
        return -1;
      }

      for (int i = 0; i < Count; i++)
      {
        IJanusStoredFilter sf = (IJanusStoredFilter) List[i];
        if (string.Compare(sf.Key, key, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
        {
          return i;
        }
      }

      return -1;
    }

    protected int BaseIndexOf(JanusStoredFilterBase storedFilter)
    {
      return List.IndexOf(storedFilter);
    }

    protected bool BaseContains(JanusStoredFilterBase storedFilter)
    {
      return List.Contains(storedFilter);
    }

    protected bool BaseContains(string key)
    {
      return BaseIndexOf(key) != -1;
    }

    protected JanusStoredFilterBase BaseGet(string key)
    {
      int index = BaseIndexOf(key);

      if (index == -1)
      {
        return null;
      }

      return BaseGet(index);
    }

    protected void BaseRemoveAt(int index)
    {
      List.RemoveAt(index);
    }

    protected void BaseRemove(JanusStoredFilterBase storedFilter)
    {
      List.Remove(storedFilter);
    }
    
    protected void BaseRemove(string key)
    {
      int index = BaseIndexOf(key);
      if (index != -1)
      {
        List.RemoveAt(index);
      }
    }

    protected void BaseInsert(int index, JanusStoredFilterBase storedFilter)
    {
      List.Insert(index, storedFilter);
    }

    #region IJanusStoredFilterCollection Members

    IJanusTable IJanusStoredFilterCollection.Table
    {
      get
      {
        return BaseTable;
      }
    }

    IJanusStoredFilter IJanusStoredFilterCollection.this[int index]
    {
      get
      {
        return (IJanusStoredFilter) List[index];
      }
    }

    
    IJanusStoredFilter IJanusStoredFilterCollection.this[string key]
    {
      get
      {
        return BaseGet(key);
      }
    }

    void IJanusStoredFilterCollection.Clear()
    {
      Clear();
    }

    /// <summary>
    /// The cast throws InvalidCastException for an IJanusStoredFilter implementation that does not
    /// derive from JanusStoredFilterBase.
    /// </summary>
    int IJanusStoredFilterCollection.Add(IJanusStoredFilter storedFilter)
    {
      return BaseAdd((JanusStoredFilterBase) storedFilter);
    }

    void IJanusStoredFilterCollection.Remove(string key)
    {
      BaseRemove(key);
    }

    void IJanusStoredFilterCollection.Remove(IJanusStoredFilter storedFilter)
    {
      BaseRemove((JanusStoredFilterBase) storedFilter);
    }

    void IJanusStoredFilterCollection.RemoveAt(int index)
    {
      BaseRemoveAt(index);
    }

    #endregion
  }
}
