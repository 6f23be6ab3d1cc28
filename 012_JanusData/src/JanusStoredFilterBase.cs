/*
 * Represents a named, stored filter that belongs to a table, made up of a key, a description, a
 * tag, a current flag and one filter condition. The filter owns its condition exclusively, so the
 * setter transfers ownership by clearing the old condition's Owner and setting the new one's Owner
 * to this object. The table is read from the collection the filter lives in. Key, description, tag
 * and current flag are plain fields with no validation or change notification.
 */
using System;

using Janus.Data.Internal;

namespace Janus.Data
{
  /// <summary>
  /// Represents a StoredFilter object inside a <see cref="JanusStoredFilterCollectionBase"/> object.
  /// </summary>
  public class JanusStoredFilterBase : JanusCollectionElement, IFilterCondition, IConditionOwner, IJanusStoredFilter
  {
    private JanusConditionBase _filterBase;

    private string _key;
    private string _description;
    private bool _current;
    private Object _tag;

    public JanusStoredFilterBase()
    {
      _key = "";
      _description = "";
    }

    #region Base class properties
    
    protected JanusConditionBase BaseFilterCondition 
    {
      get
      {
        return _filterBase;
      }
      set
      {
        // Assigning the same condition again does nothing. A condition that already has any owner,
        // including another stored filter, is refused before any state changes. The previous
        // condition is released before the new one is adopted, and null simply detaches the
        // current one.
        if (_filterBase != value)
        {
          if (value != null && value.Owner != null)
          {
            throw new InvalidOperationException("The specified condition belongs to another object.");
          }
          
          if (_filterBase != null)
          {
            _filterBase.Owner = null;
          }

          _filterBase = value;

          if (_filterBase != null)
          {
            _filterBase.Owner = this;
          }
        }
      }
    }

    /// <summary>
    /// Lets code in this assembly mark the filter as current; the public interface has no setter
    /// for this flag.
    /// </summary>
    internal void SetCurrent(bool value)
    {
      this.BaseIsCurrent = value;
    }

    protected string BaseKey
    {
      get
      {
        return _key;
      }
      set
      {
        _key = value;
      }
    }
    
    protected string BaseDescription
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
      }
    }

    protected bool BaseIsCurrent
    {
      get
      {
        return _current;
      }
      set
      {
        _current = value;
      }
    }

    protected Object BaseTag
    {
      get
      {
        return _tag;
      }
      set
      {
        _tag = value;
      }
    }
    #endregion    

    /// <summary>
    /// Null while the filter is not in a collection.
    /// </summary>
    protected JanusTableBase BaseTable
    {
      get
      {
        return (JanusTableBase) CollectionOwner;
      }
    }


    #region IFilterCondition Members

    IJanusCondition IFilterCondition.FilterCondition
    {
      get
      {
        return (JanusConditionBase) BaseFilterCondition;
      }
    }
    #endregion

    #region IJanusStoredFilter Members

    string IJanusStoredFilter.Key
    {
      get
      {
        return BaseKey;
      }
      set
      {
        BaseKey = value;
      }
    }

    object IJanusStoredFilter.Tag
    {
      get
      {
        return BaseTag;
      }
      set
      {
        BaseTag = value;
      }
    }

    string IJanusStoredFilter.Description
    {
      get
      {
        return BaseDescription;
      }
      set
      {
        BaseDescription = value;
      }
    }

    IJanusTable IJanusStoredFilter.Table
    {
      get
      {
        return BaseTable;
      }
    }

    IJanusCondition IJanusStoredFilter.Condition
    {
      get
      {
        return (JanusConditionBase) BaseFilterCondition;
      }
      set
      {
        BaseFilterCondition = (JanusConditionBase) value;
      }
    }

    #endregion

    #region IConditionOwner Members

    IJanusTable IConditionOwner.Table
    {
      get
      {
        return BaseTable;
      }
    }

    #endregion
  }
}
