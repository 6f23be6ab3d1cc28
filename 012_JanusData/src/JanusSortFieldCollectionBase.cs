/*
 * Holds the ordered list of sort fields for one owning table, exposed through
 * IJanusSortFieldCollection by explicit members that forward to protected Base methods over the
 * inherited List. Lookups find a sort field either by its field object or by the field's key.
 * OnInsert requires that every inserted sort field is unowned, has a field, and uses a field from
 * this collection's table. Error codes 11 and 12 mean different things here than the same numbers
 * in JanusSortFieldBase, because each class maps its own codes in GetErrorMessage.
 */
using System;


namespace Janus.Data
{
  /// <summary>
  /// Represents a generic collection of JanusSortField objects.
  /// </summary>
  public class JanusSortFieldCollectionBase : JanusCollectionBase, IJanusSortFieldCollection
	{
    protected const int ErrorCodeFieldNotSet = 11;
    protected const int ErrorCodeFieldNotInTable = 12;

    internal static JanusSortFieldCollectionBase _Create(JanusTableBase owner)
    {
      JanusSortFieldCollectionBase cb = new JanusSortFieldCollectionBase();
      cb.owner = owner;
      return cb;
    }

    private JanusSortFieldCollectionBase() : base(null)
    {
    }

    protected JanusSortFieldCollectionBase(JanusTableBase table) : base(table)
    {
    }

    protected JanusTableBase BaseTable
    {
      get 
      {
        return (JanusTableBase)owner;
      }
    }

    protected int BaseAdd(JanusSortFieldBase sortField)
    {
      return List.Add(sortField);
    }

    protected JanusSortFieldBase BaseGet(int index)
    {
      return (JanusSortFieldBase) List[index];
    }

    /// <summary>
    /// Compares the field by reference and returns the first sort field that uses it, or null when
    /// none does.
    /// </summary>
    protected JanusSortFieldBase BaseGet(JanusFieldBase field)
    {
      foreach (IJanusSortField sf in this)
      {
        if (sf.Field == field)
        {
          return (JanusSortFieldBase) sf;
        }
      }
      
      return null;
    }

    /// <summary>
    /// Matches on the key of each entry's field, ignoring case under the invariant culture. Entries
    /// whose field is null are skipped, and a null or empty key returns -1.
    /// </summary>
    protected int BaseIndexOf(string fieldKey)
    {
      if (fieldKey == null || fieldKey.Length == 0)
      {
        return -1;
      }

      for (int i = 0; i < Count; i++)
      {
        IJanusSortField jsf = BaseGet(i);
        if (jsf.Field != null)
        {
          IJanusField field = jsf.Field;
          if (string.Compare(field.Key, fieldKey, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
          {
            return i;
          }
        }
      }
      return -1;
    }

    protected JanusSortFieldBase BaseGet(string fieldKey)
    {
      int index = BaseIndexOf(fieldKey);

      if (index == -1)
      {
        return null;
      }

      return BaseGet(index);
    }

    protected void BaseRemove(JanusSortFieldBase sortField)
    {
      List.Remove(sortField);
    }

    protected void BaseRemove(string fieldKey)
    {
      int index = BaseIndexOf(fieldKey);
      if (index != -1)
      {
        List.RemoveAt(index);
      }
    }

    protected void BaseRemoveAt(int index)
    {
      List.RemoveAt(index);
    }

    /// <summary>
    /// Three checks run in this order before the base insertion. The element must not already
    /// belong to a collection, its field must be set, and that field's Table must be the same
    /// object as this collection's table.
    /// </summary>
    protected override bool OnInsert(int index, object value)
    {
      JanusSortFieldBase sf = (JanusSortFieldBase) value;
      if (sf.CollectionOwner != null)
      {
        throw new InvalidOperationException(GetErrorMessage(4));
      }

      IJanusSortField jsf = (IJanusSortField) sf;
      if (jsf.Field == null)
      {
        throw new ArgumentException(GetErrorMessage(ErrorCodeFieldNotSet));
      }
      if (jsf.Field.Table != BaseTable)
      {
        throw new InvalidOperationException(GetErrorMessage(ErrorCodeFieldNotInTable));
      }

      return base.OnInsert(index, value);
    }

    protected override string GetErrorMessage(int errorCode)
    {
      switch(errorCode)
      {
        case ErrorCodeFieldNotInTable:
          return "The table of the collection and the table of the field object are different.";

        // Overrides the text for code 4, the already-in-a-collection error raised by OnInsert.
        case 4:
          return "The operation cannot be completed because this 'JanusSortField' object is already in a collection of type 'JanusSortFieldCollectionBase'. " +
            "You need to remove the object from the collection before adding it into a new collection.";

        case ErrorCodeFieldNotSet:
          return "The field of the sort field must be set before it is added to the collection.";

        default:
          return base.GetErrorMessage(errorCode);
      }
    }

    #region IJanusSortFieldCollection Members

    IJanusTable IJanusSortFieldCollection.Table
    {
      get
      {
        return BaseTable;
      }
    }

    IJanusSortField IJanusSortFieldCollection.this[int index]
    {
      get
      {
        return (IJanusSortField) List[index];
      }
    }

    int IJanusSortFieldCollection.Add(IJanusSortField sortField)
    {
      // The cast throws InvalidCastException for an IJanusSortField implementation that does not
      // derive from JanusSortFieldBase.
      return BaseAdd((JanusSortFieldBase) sortField);
    }

    void IJanusSortFieldCollection.Clear()
    {
      Clear();
    }

    void IJanusSortFieldCollection.Remove(IJanusSortField sortField)
    {
      BaseRemove((JanusSortFieldBase) sortField);
    }

    void IJanusSortFieldCollection.RemoveAt(int index)
    {
      BaseRemoveAt(index);
    }

    #endregion
  }
}
