/*
 * Keeps an ordered list of group-total objects for one owning table, exposed through
 * IJanusGroupTotalCollection by explicit interface members that forward to protected Base methods
 * over the inherited List. Lookups by key scan the list linearly and compare keys
 * case-insensitively, returning -1 or null when nothing matches. OnInsert guards insertion, so an
 * element that already has a collection owner is refused before the base insertion logic runs.
 * Instances come from _Create, which sets the owner after construction.
 */
using System;


namespace Janus.Data
{
  /// <summary>
  /// Represents a generic collection of JanusGroupTotal objects.
  /// </summary>
  public class JanusGroupTotalCollectionBase : JanusCollectionBase, IJanusGroupTotalCollection
  {
    protected const int ErrorCodeFieldNotSet = 11;
    protected const int ErrorCodeFieldNotInTable = 12;

    protected const int ErrorCodeGroupCollectionCustom = 20;

    /// <summary>
    /// Builds the collection through the private constructor, which passes null to the base, and
    /// then writes the owner field directly; BaseTable reads that field back.
    /// </summary>
    internal static JanusGroupTotalCollectionBase _Create(JanusTableBase owner)
    {
      JanusGroupTotalCollectionBase cb = new JanusGroupTotalCollectionBase();
      cb.owner = owner;
      return cb;
    }

    private JanusGroupTotalCollectionBase() : base(null)
    {
    }

    protected JanusGroupTotalCollectionBase(JanusTableBase table) : base(table)
    {
    }

    protected JanusTableBase BaseTable
    {
      get
      {
        return (JanusTableBase) owner;
      }
    }

    protected int BaseAdd(JanusGroupTotalBase group)
    {
      return List.Add(group);
    }

    protected JanusGroupTotalBase BaseGet(int index)
    {
      return (JanusGroupTotalBase) List[index];
    }

    /// <summary>
    /// Returns the index of the first group total whose Key equals the given key, ignoring case
    /// under the invariant culture, or -1 if none does. A null or empty key returns -1 at once
    /// without scanning.
    /// </summary>
    public int IndexOf(string key)
    {
      if (key == null || key.Length == 0)
      {
        return -1;
      }

      for (int i = 0; i < Count; i++)
      {
        IJanusGroupTotal gt = BaseGet(i);
        if (string.Compare(gt.Key, key, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
        {
          return i;
        }
      }

      return -1;
    }

    /// <summary>
    /// Resolves the key through IndexOf, so the same invariant, case-insensitive rule and
    /// null-or-empty shortcut apply; a miss yields null instead of an exception.
    /// </summary>
    protected JanusGroupTotalBase BaseGet(string key)
    {
      int index = IndexOf(key);

      if (index == -1)
      {
        return null;
      }

      return BaseGet(index);
    }

    protected bool BaseContains(JanusGroupTotalBase groupTotal)
    {
      return List.Contains(groupTotal);
    }

    protected bool BaseContains(string key)
    {
      return BaseIndexOf(key) != -1;
    }

    protected int BaseIndexOf(JanusGroupTotalBase groupTotal)
    {
      return List.IndexOf(groupTotal);
    }

    /// <summary>
    /// Linear case-insensitive scan that uses the current culture's comparison.
    /// BaseContains(string) uses this lookup, while BaseGet(string) and BaseRemove(string) go
    /// through IndexOf.
    /// </summary>
    protected int BaseIndexOf(string key)
    {
      for (int i = 0; i < Count; i++)
      {
        IJanusGroupTotal gt = (IJanusGroupTotal) List[i];
        if (string.Compare(gt.Key, key, true) == 0)
        {
          return i;
        }
      }

      return -1;
    }

    protected void BaseRemoveAt(int index)
    {
      List.RemoveAt(index);
    }

    protected void BaseRemove(JanusGroupTotalBase groupTotal)
    {
      List.Remove(groupTotal);
    }

    /// <summary>
    /// Removing an unknown key does nothing.
    /// </summary>
    protected void BaseRemove(string key)
    {
      int index = IndexOf(key);
      if (index != -1)
      {
        List.RemoveAt(index);
      }
    }

    protected void BaseInsert(int index, JanusGroupTotalBase groupTotal)
    {
      List.Insert(index, groupTotal);
    }

    /// <summary>
    /// A group total may sit in one collection at a time. An element whose CollectionOwner is
    /// already set makes the insert throw, and only otherwise does the base class decide whether to
    /// proceed.
    /// </summary>
    protected override bool OnInsert(int index, object value)
    {
      JanusGroupTotalBase gt = (JanusGroupTotalBase) value;

      if (gt.CollectionOwner != null)
      {
        throw new InvalidOperationException(GetErrorMessage(4));
      }

      return base.OnInsert(index, value);
    }
    
    #region IJanusGroupTotalCollection Members

    IJanusTable IJanusGroupTotalCollection.Table
    {
      get
      {
        return BaseTable;
      }
    }

    IJanusGroupTotal IJanusGroupTotalCollection.this[int index]
    {
      get
      {
        return (IJanusGroupTotal) List[index];
      }
    }

    /// <summary>
    /// The casts here and in Remove throw InvalidCastException when given an IJanusGroupTotal
    /// implementation that does not derive from JanusGroupTotalBase.
    /// </summary>
    int IJanusGroupTotalCollection.Add(IJanusGroupTotal groupTotal)
    {
      return BaseAdd((JanusGroupTotalBase) groupTotal);
    }

    void IJanusGroupTotalCollection.Remove(IJanusGroupTotal groupTotal)
    {
      BaseRemove((JanusGroupTotalBase) groupTotal);
    }
    
    void IJanusGroupTotalCollection.Remove(string key)
    {
      BaseRemove(key);
    }

    void IJanusGroupTotalCollection.RemoveAt(int index)
    {
      BaseRemoveAt(index);
    }

    IJanusGroupTotal IJanusGroupTotalCollection.this[string key]
    {
      get
      {
        return BaseGet(key);
      }
    }
    #endregion
  }
}
