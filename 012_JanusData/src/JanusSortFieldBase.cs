/*
 * Pairs one field with a sort direction and turns the field's value comparisons into ordered
 * comparisons for that pair. A sort field may be built with no field while it stands alone. Once
 * it belongs to a table's collection, its field must be non-null and must belong to that table.
 * Changes to the field or order go through OnSettingsChanging, which may veto them, and
 * OnSettingsChanged afterwards.
 */
using System;

namespace Janus.Data
{
  /// <summary>
  /// Represents a JanusSortField object inside a <see cref="JanusSortFieldCollectionBase"/> object.
  /// </summary>
  public class JanusSortFieldBase : JanusCollectionElement, IJanusSortField
  {
    protected const int ErrorCodeFieldNotInTable = 11;
    protected const int ErrorCodeFieldNull = 12;

    protected const int ErrorCodeSortFieldCustom = 20;

    private IJanusField _fieldBase;
    private SortOrder _sortOrder;

    public JanusSortFieldBase() : this((JanusFieldBase) null)
    {
    }

    public JanusSortFieldBase(JanusFieldBase field) : this(field, SortOrder.Ascending)
    {
    }

    public JanusSortFieldBase(JanusFieldBase field, SortOrder sortOrder)
    {
      _sortOrder = sortOrder;
      _fieldBase = field;
    }

    protected JanusFieldBase BaseField
    {
      get
      {
        return (JanusFieldBase) _fieldBase;
      }
      set
      {
        // Clearing the field is allowed only while the sort field is outside any collection.
        if (value == null && CollectionOwner != null)
        {
          throw new ArgumentException(GetErrorMessage(ErrorCodeFieldNull));
        }
        
        if (_fieldBase != value)
        {
          // The order of steps matters: the field is validated first, then the change may be
          // vetoed, and only then is it stored and announced. A veto returns quietly without an
          // exception.
          if (!IsValidField(value))
          {
            throw new InvalidOperationException(GetErrorMessage(ErrorCodeFieldNotInTable));
          }

          if (!OnSettingsChanging())
          {
            return;
          }

          _fieldBase = value;
          OnSettingsChanged();
        }
      }
    }

    /// <summary>
    /// With no owning table, every field is accepted; otherwise the field's Table must be the same
    /// object as the owner.
    /// </summary>
    protected virtual bool IsValidField(JanusFieldBase field)
    {
      if (BaseTable != null && ((IJanusField) field).Table != BaseTable)
      {
        return false;
      }

      return true;
    }


    protected SortOrder BaseSortOrder
    {
      get
      {
        return _sortOrder;
      }
      set
      {
        if (!Enum.IsDefined(typeof(SortOrder), value))
        {
          throw new global::System.ComponentModel.InvalidEnumArgumentException();
        }

        if (_sortOrder != value)
        {
          if (!OnSettingsChanging())
          {
            return;
          }

          _sortOrder = value;
          OnSettingsChanged();
        }
      }
    }

    protected JanusTableBase BaseTable
    {
      get
      {
        return (JanusTableBase) CollectionOwner;
      }
    }
    

    protected override string GetErrorMessage(int errorCode)
    {
      switch(errorCode)
      {
        case ErrorCodeFieldNotInTable:
          return "The field is not in this table.";

        case ErrorCodeFieldNull:
          return "The field cannot be null.";

        default:
          return base.GetErrorMessage(errorCode);
      }
    }

    #region Internal methods
    /// <summary>
    /// Delegates to the field's value comparison and flips the sign for Descending. A raw result of
    /// 1 becomes -1, so the larger value sorts first; any other order leaves the result unchanged.
    /// </summary>
    internal int _Compare(object x, object y)
    {
      int comp = BaseField._compareValues(x, y);
      if (_sortOrder == SortOrder.Descending)
      {
        return -comp;
      }

      return +comp;
    }
    #endregion

    #region IJanusSortField Members

    IJanusField IJanusSortField.Field
    {
      get
      {
        return BaseField;
      }
      set
      {
        BaseField = (JanusFieldBase) value;
      }
    }

    SortOrder IJanusSortField.SortOrder
    {
      get
      {
        return BaseSortOrder;
      }
      set
      {
        BaseSortOrder = value;
      }
    }

    IJanusTable IJanusSortField.Table
    {
      get
      {
        return BaseTable;
      }
    }
    #endregion
  }


}
