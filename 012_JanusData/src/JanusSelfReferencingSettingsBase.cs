/*
 * Holds the settings a table uses to treat itself as a self-referencing hierarchy: the member
 * names that link child rows to parent rows, how root rows are identified, and how grouping and
 * aggregation behave. Every value lives in a private field behind a protected Base property, and
 * the explicit IJanusSelfReferencingSettings members forward to those properties. Setters validate
 * their input, store only real changes, and then report the property name to the owning table
 * through OnSettingChanged. With no table attached, a change is stored without notice. SetTable
 * can attach or replace the table later.
 */
using System;

namespace Janus.Data
{
  /// <summary>
  /// Represents a SelfReferencingSettings object inside a <see cref="JanusTableBase"/> object.
  /// </summary>
  public class JanusSelfReferencingSettingsBase : IJanusSelfReferencingSettings
  {
    private ParentRootMode _parenRootMode;
    private JanusTableBase _tableBase;
    private string _childMember;
    private string _parentMember;
    private string _childListMember;
    private object _parentRootValue;
    private HierarchicalGroupMode _groupMode;
    private SelfReferencingAggregationMode _aggregationMode;
    private bool _treatOrphanRowsAsRoot;

    /// <summary>
    /// The factory source argument is not read; the result is the same as calling the constructor
    /// with the owner.
    /// </summary>
    internal static JanusSelfReferencingSettingsBase _Create(Janus.Data.Internal.SettingsFactorySource ssi, JanusTableBase owner)
    {
      JanusSelfReferencingSettingsBase l = new JanusSelfReferencingSettingsBase(owner);
      return l;
    }
    
    protected JanusSelfReferencingSettingsBase(JanusTableBase table)
    {
      _tableBase = table;
      InitValues();
    }

    /// <summary>
    /// Writes the defaults straight to the fields, so construction raises no change notifications.
    /// TreatOrphanRowsAsRoot is left at the bool default, false.
    /// </summary>
    private void InitValues()
    {
      _groupMode = HierarchicalGroupMode.ParentRows;
      _childListMember = "";
      _parenRootMode = ParentRootMode.NullValue;
      _parentRootValue = null;
      _childMember = "";
      _parentMember = "";
      _aggregationMode = SelfReferencingAggregationMode.AllRows;
    }

    protected JanusTableBase BaseTable
    {
      get
      {
        return _tableBase;
      }
    }

    internal void SetTable(JanusTableBase value)
    {
      // Notification happens even when the same table is assigned again, because there is no
      // equality check here.
      _tableBase = value;
      OnPropertiesChanged("Table");
    }

    /// <summary>
    /// Central notification point; with a null table, every change becomes a silent field update.
    /// </summary>
    private void OnPropertiesChanged(string name)
    {
      if (_tableBase != null)
      {
        _tableBase.OnSettingChanged(name);
      }
    }

    protected ParentRootMode BaseParentRootMode
    {
      get
      {
        return _parenRootMode;
      }
      set
      {
        // Enum.IsDefined rejects an integer cast to ParentRootMode that names no member, before
        // any state changes; the other enum setters follow the same rule.
        if (!Enum.IsDefined(typeof(ParentRootMode), value))
        {
          throw new global::System.ComponentModel.InvalidEnumArgumentException();
        }
        
        if (_parenRootMode != value)
        {
          _parenRootMode = value;
          OnPropertiesChanged("ParentRootMode");
        }
      }
    }

    protected SelfReferencingAggregationMode BaseAggregationMode
    {
      get
      {
        return _aggregationMode;
      }
      set
      {
        if (!Enum.IsDefined(typeof(SelfReferencingAggregationMode), value))
        {
          throw new global::System.ComponentModel.InvalidEnumArgumentException();
        }

        if (_aggregationMode != value)
        {
          _aggregationMode = value;
          OnPropertiesChanged("AggregationMode");
        }
      }
    }
    
    protected bool BaseTreatOrphanRowsAsRoot
    {
      get
      {
        return _treatOrphanRowsAsRoot;
      }
      set
      {
        if (_treatOrphanRowsAsRoot != value)
        {
          _treatOrphanRowsAsRoot = value;
          OnPropertiesChanged("TreatOrphanRowsAsRoot");
        }
      }
    }
    
    protected HierarchicalGroupMode BaseHierarchicalGroupMode
    {
      get
      {
        return _groupMode;
      }
      set
      {
        if (!Enum.IsDefined(typeof(HierarchicalGroupMode), value))
        {
          throw new global::System.ComponentModel.InvalidEnumArgumentException();
        }

        // The multi-value check runs only when switching to ParentRows on a table that is already
        // self-referencing. Any group whose field has MultipleValues set blocks the change, and
        // the exception leaves the current mode untouched.
        if (value == HierarchicalGroupMode.ParentRows && _tableBase != null && _tableBase.IsSelfReferencingTable)
        {
          foreach (IJanusGroup group in ((IJanusTable) _tableBase).Groups)
          {
            if (group.Field.MultipleValues)
            {
              throw new InvalidOperationException("Cannot set 'HierarchicalGroupMode' to 'ParentRows' because the table contains at least one multi-value group.");
            }
          }
        }

        if (_groupMode != value)
        {
          _groupMode = value;

          // The new mode is always stored, but a table that is not self-referencing receives no
          // notification for this property.
          if (_tableBase != null && _tableBase.IsSelfReferencingTable)
          {
            OnPropertiesChanged("HierarchicalGroupMode");
          }
        }
      }
    }
    
    protected string BaseChildListMember
    {
      get
      {
        return _childListMember;
      }
      set
      {
        // Null is refused, while an empty string, the default set in InitValues, is accepted; the
        // same rule holds for ParentMember and ChildMember.
        if (value == null)
        {
          throw new ArgumentNullException();
        }

        if (_childListMember != value)
        {
          _childListMember = value;

          OnPropertiesChanged("ChildListMember");
        }
      }
    }

    protected string BaseParentMember
    {
      get
      {
        return _parentMember;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException();
        }
        
        if (_parentMember != value)
        {
          _parentMember = value;

          OnPropertiesChanged("ParentMember");
        }
      }
    }

    protected string BaseChildMember
    {
      get
      {
        return _childMember;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException();
        }
        
        if (_childMember != value)
        {
          _childMember = value;
          
          OnPropertiesChanged("ChildMember");
        }
      }
    }

    protected object BaseParentRootValue
    {
      get
      {
        return _parentRootValue;
      }
      set
      {
        // The != here compares object references. Assigning a second boxed copy of an equal value,
        // such as a new boxed 5 over an existing boxed 5, still counts as a change and raises a
        // notification, while reassigning the same instance does not.
        if (_parentRootValue != value)
        {
          _parentRootValue = value;

          OnPropertiesChanged("ParentRootValue");
        }
      }
    }

    #region IJanusSelfReferencingSettings Members

    Janus.Data.HierarchicalGroupMode IJanusSelfReferencingSettings.HierarchicalGroupMode
    {
      get
      {
        return BaseHierarchicalGroupMode;
      }
      set
      {
        BaseHierarchicalGroupMode = value;
      }
    }

    string IJanusSelfReferencingSettings.ChildListMember
    {
      get
      {
        return BaseChildListMember;
      }
      set
      {
        BaseChildListMember = value;
      }
    }

    string IJanusSelfReferencingSettings.ChildMember
    {
      get
      {
        return BaseChildMember;
      }
      set
      {
        BaseChildMember = value;
      }
    }

    string IJanusSelfReferencingSettings.ParentMember
    {
      get
      {
        return BaseParentMember;
      }
      set
      {
        BaseParentMember = value;
      }
    }

    Janus.Data.ParentRootMode IJanusSelfReferencingSettings.ParentRootMode
    {
      get
      {
        return BaseParentRootMode;
      }
      set
      {
        BaseParentRootMode = value;
      }
    }

    Janus.Data.SelfReferencingAggregationMode IJanusSelfReferencingSettings.AggregationMode
    {
      get
      {
        return BaseAggregationMode;
      }
      set
      {
        BaseAggregationMode = value;
      }
    }

    object IJanusSelfReferencingSettings.ParentRootValue
    {
      get
      {
        return BaseParentRootValue;
      }
      set
      {
        BaseParentRootValue = value;
      }
    }

    bool IJanusSelfReferencingSettings.TreatOrphanRowsAsRoot
    {
      get
      {
        return BaseTreatOrphanRowsAsRoot;
      }
      set
      {
        BaseTreatOrphanRowsAsRoot = value;
      }
    }
    #endregion
  }
}
