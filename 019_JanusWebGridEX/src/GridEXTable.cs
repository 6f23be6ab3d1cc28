/*
 * Holds one table level of a hierarchical data grid: its columns, groups, child tables, filter,
 * format rules and key fields. Each scalar setting is stored in a view state bag under its own
 * key, and the entry is removed when the setting goes back to its default, so only explicit values
 * are saved with the page. Tri-state InheritableBoolean settings resolve Default by climbing
 * ParentTable links until a table sets a value; at the root table the owning grid's own setting
 * decides. The owned collections come from factory overrides, and any collection created while the
 * table already tracks view state starts tracking at once, so its later changes are saved. Caches
 * are cleared recursively through ChildTables, and the row-selection helpers ask the owning grid
 * for rows and then keep those that match this table.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Web;
using Janus.Web.GridEX.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
 /// <summary>
 ///  Represents the info about the rows in a GridEX control bound to data.
 /// </summary>
[ParseChildren(false, "PreviewRowTemplate")]
[ControlBuilder(typeof(GridEXTableBuilder))]
[PersistChildren(false)]
 public partial class GridEXTable:JanusTableBase,IFilterConditionOwner, IGridEXOwner, IGridEXTableDesigner, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
  { 
   /// <summary>
   /// View state keys, one per persisted property. A value is read and written only under its own
   /// key, so two properties must never share a key.
   /// </summary>
   private static readonly string ChildColumnKey = global::a.asl("ᒬᓑᓒᓕᓍᒬᓘᓕᓞᓖᓗ");
   private static readonly string ExpandableGroupsKey = global::a.asl("ᒮᓡᓙᓊᓗᓍᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ");
   private static readonly string PreviewRowCollapseImageKey = global::a.asl("ᒮᓡᓙᓊᓗᓍᓎᓍᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒲᓖᓊᓐᓎ");
   private static readonly string FilterParentRowsKey = global::a.asl("ᒯᓒᓕᓝᓎᓛᒹᓊᓛᓎᓗᓝᒻᓘᓠᓜ");
   private static readonly string DataKeyMemberKey = global::a.asl("ᒭᓊᓝᓊᒴᓎᓢᒶᓎᓖᓋᓎᓛ");
   private static readonly string DataMemberKey = global::a.asl("ᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛ");
   private static readonly string KeyKey = global::a.asl("ᒴᓎᓢ");
   private static readonly string ShowGroupConditionCountKey = global::a.asl("ᒼᓑᓘᓠᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗᒬᓘᓞᓗᓝ");
   private static readonly string UseGroupConditionKey = global::a.asl("ᒾᓜᓎᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗ");
   private static readonly string UseGroupRowSelectorKey = global::a.asl("ᒾᓜᓎᒰᓛᓘᓞᓙᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛ");
   private static readonly string AllowAddNewKey = global::a.asl("ᒪᓕᓕᓘᓠᒪᓍᓍᒷᓎᓠ");
   private static readonly string AllowChildTableGroupsKey = global::a.asl("ᒪᓕᓕᓘᓠᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ");
   private static readonly string AllowDeleteKey = global::a.asl("ᒪᓕᓕᓘᓠᒭᓎᓕᓎᓝᓎ");

   private GridEXFormatConditionCollection formatConditions;
   private GridEXDataKeyMemberCollection compositeDataKeyMembers;
   private GridEXFormatCondition groupCondition;
   /// <summary>
   /// Read by every collection factory and by the FilterCondition setter. While it is true, newly
   /// created or newly assigned parts begin tracking view state straight away.
   /// </summary>
   private bool _IsTrackingViewStateTable;
   private StateBag viewState;
   /// <summary>
   /// Only a root table uses this field. Tables with a parent find the grid through their parent
   /// chain, even when this field is also set.
   /// </summary>
   private GridEX _GridEX;
   private object data;
   private GridEXColumnSetCollection columnSets;
   private GridEXFormatStyle formatStyle1;
   private GridEXFormatStyle formatStyle2;
   private GridEXFormatStyle formatStyle3;
   private GridEXFormatStyle formatStyle4;
   private GridEXFormatStyle formatStyle5;
   private GridEXFormatStyle formatStyle6;
   private GridEXFormatStyle formatStyle7;
   private GridEXFormatStyle formatStyle8;
   private GridEXFormatStyle formatStyle9;
   private GridEXFormatStyle formatStyle10;
   private GridEXFormatStyle formatStyle11;
   private GridEXFormatStyle formatStyle12;
   private GridEXTableControl _tableControl;
   private bool flag1;
   internal bool flag2;
   /// <summary>
   /// Set to null for this table and every descendant by ClearCachedData.
   /// </summary>
   internal object cachedData;
   private Hashtable table1;
   private ITemplate previewRowTemplate;
   internal IFilterCondition _UseFilterCondition;
   /// <summary>
   /// Null means not yet computed. After the first call to HasMultipleValuesColumns it holds a
   /// boxed bool that is reused until the field is set back to null.
   /// </summary>
   internal object hasMultipleValues;
   private string dataMember;
   private GridEXFormatStyle formatStyle13;
   private GridEXFormatStyle formatStyle14;
   private bool flag3;
   private Hashtable table2;
   internal GridEXRow cachedRow;
   private object cachedValue1;
   private object cachedValue2;
   private object cachedValue3;
   private object cachedValue4;
   internal object cachedValue5;
   internal IFilterCondition filterCondition2;
   internal bool flag4;
   private ArrayList list1;
   private ArrayList list2;
   private ArrayList list3;
   private ArrayList list4;
   private ArrayList storedFilters;
   /// <summary>
   /// Empty means the client id has not been built yet. GetClientID fills it on the first call and
   /// returns the stored value after that.
   /// </summary>
   private string _ClientID=string.Empty;
   private int number1=24;
   /// <summary>
   /// Returned by UseStoredFilter whenever no applied stored filter can be found in storedFilters.
   /// The default of -1 matches the property's DefaultValue.
   /// </summary>
   private int _UseStoredFilter=-1;
   internal int index1=-1;
   internal int index2=-1;
   internal int index3=-1;
   internal int index4=-1;
   internal int index5=-1;
   internal int index6=-1;
   internal int index7=-1;
   internal int index8=-1;
   internal string text1=string.Empty;
   internal int index9=-1;
   internal int index10=-1;
   internal int index11=-1;
   internal int index12=-1;
   internal int index13=-1;
   internal int index14=-1;

   public GridEXTable()
   {
     _tableControl = new GridEXTableControl(this);
   }

   /// <summary>
   /// Used for a root table, which keeps a direct reference to its grid.
   /// </summary>
   internal GridEXTable(GridEX  gridEX):this()
   {
     _GridEX = gridEX;   
   }

  internal void Prepare()
  {
  }

     [Browsable(false)]
     [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
     public GridEX GridEX
     {
         get
         {
             // A root table returns its stored grid, and a child asks its parent. For example, a
             // grandchild table reaches the grid through two parent hops and then uses the root's
             // _GridEX. A root table that has no grid assigned returns null, and the
             // inherited-setting resolvers below would then throw when they reach the root.
             if (this._GridEX != null && this.ParentTable == null)
                 return this._GridEX;
             else if (this.ParentTable != null)
                 return this.ParentTable.GridEX;
             return null;
         }
     }

   internal  void SetGridEX(GridEX z) 
   {
     _GridEX = z;
   }
 
  
  /// <summary>
  /// Gets the groups in which the  GridEXTable control is grouped by.
  /// </summary>
  [Browsable(false)]
  [PersistenceMode(PersistenceMode.InnerProperty)]
  public GridEXGroupCollection Groups
  {
     get
     {
        return (GridEXGroupCollection)this.BaseGroups;
     }
  }

  /// <summary>
  /// Each collection factory follows the same rule: a collection made while the table tracks view
  /// state must track as well, or changes made to it before saving would be lost.
  /// </summary>
  protected override JanusGroupCollectionBase CreateGroupsCollection()
  {
     GridEXGroupCollection col = new GridEXGroupCollection(this);
     
     if (_IsTrackingViewStateTable)
       ((IStateManager)col).TrackViewState();
    return col;
   }
    
  /// <summary>
  /// Gets the custom groups defined for the GridEXTable. A custom group acts as a filter 
  /// rule when the Aplies(GridEXRow) method is called for the custom group.
  /// </summary>
  [PersistenceMode(PersistenceMode.InnerProperty)]
  [Description("Gets the collection GridEXCustomGroup objects defined for the table.")]
  public GridEXCustomGroupCollection CustomGroups
  {
     get
     {
        return (GridEXCustomGroupCollection)this.BaseCustomGroups;
     }
  }
  
  protected override JanusCustomGroupCollectionBase CreateCustomGroupCollection()
  {
    GridEXCustomGroupCollection col = new GridEXCustomGroupCollection(this);
    
    if (_IsTrackingViewStateTable)
       ((IStateManager)col).TrackViewState();
    return col;
  }

  /// <summary>
  /// Gets the columns defined for the GridEXTable.
  /// </summary>
  [PersistenceMode(PersistenceMode.InnerProperty)]
  [DefaultValue((string)null)]
  public GridEXColumnCollection Columns
  {
     get
     {
        return (GridEXColumnCollection)this.BaseFields;
     }
  }

  protected override JanusFieldCollectionBase CreateFieldCollection()
  {
     GridEXColumnCollection col = new GridEXColumnCollection(this);
     
     if (_IsTrackingViewStateTable)
       ((IStateManager)col).TrackViewState();
    return col;
   }
  

      /// <summary>
      /// Stops at the first column that is both visible and word-wrapping. Hidden columns are
      /// ignored, and an empty column collection gives false.
      /// </summary>
      internal bool HasWordWrapColumns()
        {
            foreach (GridEXColumn c in this.Columns)
                if (c.Visible && c.WordWrap)
                    return true;
            return false;
        }


   /// <summary>
   /// Clears cachedData here and in every descendant table.
   /// </summary>
   internal void ClearCachedData()
   {
     cachedData=null;
     if (ChildTables!=null)
     {
        foreach(GridEXTable c in this.ChildTables)
            c.ClearCachedData();
     }
   }



  [
  DefaultValue(""),
  Description("Gets or sets the key of the GridEXColumn in the table that is going to be used as child column.")
  ]
  public string ChildColumn
  {
     get
     {
       // A missing or empty entry reads as an empty string, so callers never get null. The setter
       // mirrors this: assigning null or an empty string removes the entry.
       string z=(string)GetStateBag()[ChildColumnKey];
       if (!string.IsNullOrEmpty(z))
         return z;
       else
         return string.Empty;
     }
     set
     {
      if (string.IsNullOrEmpty(value))
         GetStateBag()[ChildColumnKey]=null;
      else
         GetStateBag()[ChildColumnKey]=value;
     }
  }
  
 /// <summary>
 /// Gets a collection that contains the tables that are hierarchically  related to 
 ///  the table  to be displayed in the  GridEX control.
 /// </summary>
    [
    NotifyParentProperty(true),
    PersistenceMode(PersistenceMode.InnerProperty),
    Browsable(false)
    ] 
 public  GridEXChildTableCollection ChildTables
  {
    get
    {
     return (GridEXChildTableCollection)this.BaseChildTables;
    }
  }
  
  protected override JanusChildTableCollectionBase CreateChildTableCollection()
  {
     GridEXChildTableCollection col = new GridEXChildTableCollection(this);
  
     if (_IsTrackingViewStateTable)
        ((IStateManager)col).TrackViewState();

     return col;
  }
  
  /* expandablegroups properties*/
  internal bool IsExpandableGroups()
  {
     return (this.ExpandableGroupsValue==InheritableBoolean.True);
  }
  
  /// <summary>
  /// Resolves Default upward through the tables. For example, if the grid is True and both parent
  /// and child are Default, the child resolves to True. If the parent is set to False, the child
  /// resolves to False no matter what the grid says.
  /// </summary>
  private InheritableBoolean ExpandableGroupsValue 
  {
      get
      {
          InheritableBoolean expandableGroups = ExpandableGroups;
          if (expandableGroups == InheritableBoolean.Default)
          {
              if (this.ParentTable != null)
                  return this.ParentTable.ExpandableGroupsValue;
              else
                  return this.GridEX.ExpandableGroups;
          }
          else
              return expandableGroups;      
      }
  } 
  
  /// <summary>
  ///  Gets or sets a value indicating whether groups can be expanded and collapsed.
  /// </summary>
        [DefaultValue(InheritableBoolean.Default)]
        [Description("Gets or sets a value indicating whether groups can be expanded and collapsed.")]
        public InheritableBoolean ExpandableGroups
        {
         get
         {
           // A missing entry reads as Default, which is what the setter leaves behind when Default
           // is assigned.
           InheritableBoolean expandableGroups=(this.GetStateBag()[ExpandableGroupsKey]==null?InheritableBoolean.Default:(InheritableBoolean)this.GetStateBag()[ExpandableGroupsKey]);
           return expandableGroups;
         }
         set
         {
           // Undefined enum values are rejected. Assigning the current value writes nothing, and
           // Default removes the entry instead of storing it.
           if (!Enum.IsDefined(typeof(InheritableBoolean),value))
            throw new InvalidEnumArgumentException();
          
          if (value!=this.ExpandableGroups)
          {
            if (value==InheritableBoolean.Default)
              GetStateBag()[ExpandableGroupsKey]=null;
            else    
              GetStateBag()[ExpandableGroupsKey]=value;
          }
        }
        }
   
 [Description("Gets or sets a value containing the image to use as preview row expand image ")]
 [DefaultValue("jsprevdown.gif")]
        public string PreviewRowCollapseImage
        {
           get
           {
              // When nothing is stored, the getter falls back to the built-in default name.
              // Assigning null or an empty string resets the property to that default.
              string z=(string)GetStateBag()[PreviewRowCollapseImageKey];
              if (!string.IsNullOrEmpty(z))
               return z;
              else
               return global::a.asl("ᓓᓜᓙᓛᓎᓟᓍᓘᓠᓗᒗᓐᓒᓏ");
           }
           set
           {
            if (string.IsNullOrEmpty(value))
              GetStateBag()[PreviewRowCollapseImageKey]=null;
            else
              GetStateBag()[PreviewRowCollapseImageKey]=value;
           }
        }
 
 
  /// <summary>
  /// Gets the GridEXFilterCondition object that represents the filter condition being 
  /// applied to the table.
  /// </summary>
  [
  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
  Browsable(false)
  ]
  public GridEXFilterCondition FilterApplied
  {
     get
     {
        // Returns the inner condition of the applied filter, cast to GridEXFilterCondition. The
        // cast throws if the inner object is of another type, and the result is null when no
        // filter is applied.
        if (this.FilterCondition!=null)
          return ((GridEXFilterCondition  )this.FilterCondition.FilterCondition);
        else
          return null;
     }
  }

      /// <summary>
      /// Gets or sets the GridEXFilterCondition or GridEXStoredFilter applied to the rows that belongs to the table.
      /// </summary>
      [TypeConverter(typeof(TableFilterConverter))]
      [Editor(typeof(TableFilterConditionEditor), typeof(UITypeEditor))]
      [DefaultValue((string)null)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Description("Gets or sets the GridEXFilterCondition or GridEXStoredFilter applied to the rows that belongs to the table.")]
      public IFilterCondition FilterCondition
      {
          get
          {
              return (IFilterCondition)BaseFilterCondition;
          }
          set
          {
              // The value is always handed to the base table. The view state steps run only while
              // this table tracks and the value has an inner condition: vv is set, aya is called,
              // and the inner condition starts tracking, so changes made to it afterwards are
              // saved.
              BaseFilterCondition = (Janus.Data.IFilterCondition)value;
              if (this._IsTrackingViewStateTable && value != null && value.FilterCondition != null)
              {
                  if (!(value.FilterCondition as IStateManager).IsTrackingViewState || this._IsTrackingViewStateTable)
                  {
                      value.FilterCondition.vv = true;
                      value.FilterCondition.MarkStateDirty();
                  }
                  (value.FilterCondition as IStateManager).TrackViewState();
              }
          }
      }


        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue(-1)]
        public int UseStoredFilter
        {
          get
          {
             // When a GridEXStoredFilter is applied and storedFilters is not empty, the result is
             // that filter's position in the list, or -1 if IndexOf does not find it. In every
             // other case it is the last value assigned, which starts at -1.
             if (FilterCondition!=null && FilterCondition is GridEXStoredFilter && this.storedFilters!=null && this.storedFilters .Count>0)
               return this.storedFilters .IndexOf((GridEXStoredFilter)FilterCondition);
            else
               return this._UseStoredFilter;
          }
          set
          {
          _UseStoredFilter=value;
          }
        }

        [
        DefaultValue((string)null),
        PersistenceMode(PersistenceMode.InnerProperty),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public  IFilterCondition UseFilterCondition
        {
          get
          {
            // Gives the applied filter only when it is not a stored filter and it carries an inner
            // condition. In every other case the result is null.
            if (this.FilterCondition!=null)
            {
              if (this.FilterCondition is GridEXStoredFilter)
                return null;
              if (this.FilterCondition.FilterCondition!=null)
                return this.FilterCondition;
            }
             return null;
            }
          set
          {
          this._UseFilterCondition=value;
          }
        }

  /// <summary>
  /// Gets or sets a value indicating whether parent rows should be filtered when 
  /// applying a filter condition to the table.
  /// </summary>
  [
  DefaultValue(true),
  Description("Gets or sets a value indicating whether parent rows should be filtered when applying a filter condition to the table.")
  ]
  public bool FilterParentRows
  {
     get
     {
      // The value lives in the base table. A view state entry is written only for false, because
      // true is the default and needs no entry.
      return base.BaseFilterParentRows;
     }
     set
     {
       base.BaseFilterParentRows=value;
       if (!FilterParentRows)
          GetStateBag()[FilterParentRowsKey]=FilterParentRows;
       else 
          GetStateBag()[FilterParentRowsKey]=null;
     }
  }

 /// <summary>
 ///  Gets a collection that contains all condition-formatting rules 
 ///  that will be applied to the table.
 /// </summary>
 [
 PersistenceMode(PersistenceMode.InnerProperty),
 DefaultValue((string)null)
 ]
 public  GridEXFormatConditionCollection FormatConditions
 {
    get
    {
        // Created on first access. If the table is already tracking, the new collection starts
        // tracking at the same time.
        if (formatConditions == null)
        {
            formatConditions = new GridEXFormatConditionCollection(this);

            if (_IsTrackingViewStateTable) ((IStateManager)formatConditions).TrackViewState();
        }
        return formatConditions;
    }
 }
 
 internal bool HasMultipleValuesColumns()
 {
  // Scans the columns only once, stopping at the first MultipleValues column. Columns added or
  // changed afterwards are not taken into account until hasMultipleValues is set back to null.
  if (hasMultipleValues == null)
  {
  hasMultipleValues = false;
    foreach (GridEXColumn c in this.Columns )
    {
      if (c.MultipleValues)
      {
      hasMultipleValues = true;
      break;
      }
    }
  }
  return (bool) hasMultipleValues;
 }
 
 internal bool HasSelectorColumns()
 {
  for(int i=0;i<this.Columns.Count;i++)
  {
    GridEXColumn c= this.Columns[i];
    // A column counts if it acts as a selector or shows a row selector.
    if (c.ActAsSelector || c.ShowRowSelector)
      return true;
  }
   return false;
 }

      internal GridEXRow[] SelectRowsInPage()
      {
        // Takes the rows of the grid's current page and keeps only Record rows that belong to this
        // table. Group rows, other row types and rows of other tables are left out.
        ArrayList list=new ArrayList();
        GridEXRow[] rows=this.GridEX.GetRowsInPage();
        foreach(GridEXRow row in rows)
        {
            if (row.RowType==RowType.Record && row.Table==this)
              list.Add(row);
        }
        return (GridEXRow[])list.ToArray(typeof(GridEXRow));
      }




       internal static GridEXRow[] GetRows(GridEXRow[] rows,RowType rowType,GridEXTable table)
       {
            // Keeps only the rows that match both the given row type and the given table, in their
            // original order. An empty input gives an empty array.
            ArrayList list=new ArrayList();
            foreach (GridEXRow row in rows )
             if (row.RowType==rowType && row.Table==table)
               list.Add(row);
            return (GridEXRow[])list.ToArray(typeof(GridEXRow));
      }


  internal void SetDataSource(object  z)
  {
    // Only non-null objects that implement IListSource or IEnumerable are accepted; anything else
    // throws. A string passes this check, since strings implement IEnumerable.
    if (z!=null && (z is IListSource || z is IEnumerable))
    {
      data=z;
    }
    else
      throw new Exception (global::a.asl("ᓒᓗᓟᓊᓕᓒᓍᒉᓍᓊᓝᓊᓜᓘᓞᓛᓌᓎ"));
  }

  internal object GetDataSource()
  {
    return data ;
  }

  /// <summary>
  /// Gets a collection containing the data fields to use as key values in rows.
  /// </summary>
  [
  PersistenceMode(PersistenceMode.InnerProperty),
  DefaultValue((string)null),
  Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
  Description("Gets a collection containing the data fields to use as key values in rows.")
  ]
  public GridEXDataKeyMemberCollection CompositeDataKeyMembers
  {
     get 
     {
      // Created on first access. It tracks view state at once if the table already does.
      if (compositeDataKeyMembers==null)
      {
        compositeDataKeyMembers=new GridEXDataKeyMemberCollection(this);
        if (_IsTrackingViewStateTable)
          ((IStateManager)compositeDataKeyMembers).TrackViewState();
      }
      return compositeDataKeyMembers;
     } 
  }

  /// <summary>
  /// Gets or sets the name of a primary field in the data source to use as key value 
  /// in rows.
  /// </summary>
  [
  DefaultValue(""),
  Description("Gets or sets the name of a primary field in the data source to use as key value in rows.")
  ]
  public string DataKeyMember 
  {
     get
     {
        string[] s=base.BaseDataKeyMembers;
        
        // A value is shown only when there is exactly one key member. With two composite key
        // members, for example, this reads as an empty string.
        if ( s==null || s.Length!=1 )
          return string.Empty;
        return s[0];
     }
     set
     {
       // Replaces any composite key set with a single member. The entry is saved to view state
       // only when the value read back is not empty.
       string[] s={value};
         
       base.BaseDataKeyMembers=s;
            
       if (DataKeyMember!=string.Empty)
          GetStateBag()[DataKeyMemberKey]=DataKeyMember;
       else 
          GetStateBag()[DataKeyMemberKey]=null;
     }
  }
  
  internal void ApplyCompositeDataKeyMembers()
  {
		// Copies the collection's Key values into the base table in collection order. An empty
		// collection leaves an empty key array, after which DataKeyMember reads as an empty
		// string.
		string[] names=new string[CompositeDataKeyMembers.Count];
		for (int i=0;i<CompositeDataKeyMembers.Count;i++)
		{
		  names[i]=CompositeDataKeyMembers[i].Key;
		}
		base.BaseDataKeyMembers=names;
  }
  
  /// <summary>
  /// Gets or sets the name of a list in the data source for which the table displays  
  /// its data.
  /// </summary>
  [
  DefaultValue(""),
  Description("Gets or sets the name of a list in the data source for which the table displays its data.")
  ]
  public string DataMember
  {
     get
     {
       // A null base value is returned as an empty string. As with the other setters, the entry is
       // stored only when it is not empty.
       string s=base.BaseDataMember;
       if (string.IsNullOrEmpty(s))
         return  string.Empty;
       else
         return s;
     }
     set
     {
       base.BaseDataMember=value;
       if (DataMember!=string.Empty)
          GetStateBag()[DataMemberKey]=DataMember;
       else 
          GetStateBag()[DataMemberKey]=null;
     }
  }
 
  internal void SetDataMember(string z)
  {
   // Kept apart from DataMember and not written to view state here. It is used only as the
   // fallback in GetDefaultDataMember.
   dataMember=z;
  }
  
  internal string GetDefaultDataMember()
  {
    // Lookup order is the internal fallback, then the grid's DataMember, then an empty string when
    // no grid can be reached.
    if (string.IsNullOrEmpty(this.dataMember))
    {
        if (this.GridEX != null)
            return this.GridEX.DataMember;
        else
            return string.Empty;
    }
    else
        return this.dataMember;
  }
  
  private string GetDataMember()
  {
    // An explicit DataMember always wins. Only an empty one falls back to GetDefaultDataMember.
    if (string.IsNullOrEmpty(DataMember))
       return this.GetDefaultDataMember();
    else
     return DataMember;
  }
  /// <summary>
  /// Gets or sets the key used to identify an object in a collection.
  /// </summary>
  [
  DefaultValue(""),
  Description("Gets or sets the key used to identify an object in a collection.")
  ]
  public string Key
  {
    get
    {
       return base.BaseKey;
    }
    set
    {
       // The key is kept in the base table. The view state entry is written when Key reads as
       // something other than an empty string, and removed when it reads as empty.
       base.BaseKey=value;
       if (Key!=String.Empty)
          GetStateBag()[KeyKey]=Key;
       else 
          GetStateBag()[KeyKey]=null;
    }
  }

  /// <summary>
  ///  Gets the settings to use in an SelfReferencing Hierarchical GridEXTable
  /// </summary>
  [
  PersistenceMode(PersistenceMode.InnerProperty),
  Browsable(false),
  Description("Gets the settings to use in an SelfReferencing Hierarchical GridEXTable")
  ]
  public GridEXSelfReferencingSettings SelfReferencingSettings
  {
     get
     {
        return (GridEXSelfReferencingSettings)base.BaseSelfReferencingSettings ;
     }
   }

   protected override JanusSelfReferencingSettingsBase CreateSelfReferencingSettings()
   {
       GridEXSelfReferencingSettings s = new GridEXSelfReferencingSettings(this);
       if (_IsTrackingViewStateTable)
           ((IStateManager)s).TrackViewState();
       return s;
   }
  
  /// <summary>
  /// Gets or sets whether the count of rows that meet the criteria in the 
  ///  GroupCondition settings, will be displayed in group rows.
  /// </summary>
      [DefaultValue(false)]
      [Description("Gets or sets whether the count of rows that meet the criteria in the GroupCondition settings, will be displayed in group rows.")]
      public bool ShowGroupConditionCount
      {
          get
          {
              // A missing entry reads as false. Only true is stored, and assigning the current
              // value writes nothing.
              object _o = this.GetStateBag()[ShowGroupConditionCountKey];
              return _o != null && (bool)_o;
          }

          set
          {
              if (value != ShowGroupConditionCount)
              {
                  if (!value)
                      GetStateBag()[ShowGroupConditionCountKey] = null;
                  else
                      GetStateBag()[ShowGroupConditionCountKey] = value;
              }
          }
      }

      /// <summary>
      /// Gets or sets a value indicating whether the group condition should be used or not to format group rows.
      /// </summary>
      [DefaultValue(false)]
      [Description("Gets or sets a value indicating whether the group condition should be used or not to format group rows.")]
      public bool UseGroupCondition
      {
          get
          {
              // Same storage rule as ShowGroupConditionCount: only true is stored. Unlike it, the
              // setter writes even when the value does not change.
              object _o = this.GetStateBag()[UseGroupConditionKey];
              return _o != null && (bool)_o;
          }
          set
          {
              if (!value)
                  this.GetStateBag()[UseGroupConditionKey] = null;
              else
                  this.GetStateBag()[UseGroupConditionKey] = value;
          }
      }

   internal bool RowGroupRowSelector()
   {
     // Resolves Default through the parent chain. At the root only an explicit True on the grid
     // counts, so a grid value of Default gives false.
     InheritableBoolean groupRowSelector=UseGroupRowSelector          ;
     if (groupRowSelector==InheritableBoolean.Default)
     {
      if (this.ParentTable==null)
        return this.GridEX.UseGroupRowSelector==InheritableBoolean.True;
       return ParentTable.RowGroupRowSelector();
     }
     else
       return groupRowSelector == InheritableBoolean.True;
   }

  /// <summary>
  ///  Determines whether check box selectors are shown in group rows too
  /// </summary>
  [
  Description("Gets or sets a values that determines whether check box selectors are shown in group rows too."),
  DefaultValue(InheritableBoolean.Default)
  ]
  public InheritableBoolean UseGroupRowSelector
  {
     get
     {
        // A missing entry reads as Default. The setter rejects undefined enum values and removes
        // the entry when Default is assigned.
        object _o=this.GetStateBag()[UseGroupRowSelectorKey];
        if (_o!=null)
          return (InheritableBoolean)_o;
        return InheritableBoolean.Default;
     }
     set
     {
        if (!Enum.IsDefined(typeof(InheritableBoolean),value))
          throw new InvalidEnumArgumentException();
        if (value==InheritableBoolean.Default)
          GetStateBag()[UseGroupRowSelectorKey]=null;
        else
          GetStateBag()[UseGroupRowSelectorKey]=value;
     }
  }

    internal GridEX GetGridEX()
    {
        return this.GridEX;
    }
 
 internal void UpdateGridEX(GridEX z)
 {
   if (this._GridEX!=z)
      this._GridEX=z;
 }
 

  internal string GetClientID()
  {
   // The id is built once and kept. A root table formats it from the grid's ClientID, and a child
   // formats it from its parent's id plus its own Index, which recurses up the chain. The result
   // is then passed by reference to GridEXHelper.a before it is stored. A later change to Index does not
   // rebuild an id that has already been cached.
   if (_ClientID==string.Empty)
   {
       if (this.ParentTable == null)
           _ClientID = string.Format(global::a.asl("ᓤᒙᓦᓛᓝ"), this.GridEX.ClientID);
       else
           _ClientID = string.Format(global::a.asl("ᓤᒙᓦᓈᓤᒚᓦ"), this.ParentTable.GetClientID(), this.Index);
       GridEXHelper.a(ref _ClientID);
   }
   return _ClientID;
  }

  internal GridEXTableControl GetTableControl()
  {
    return this._tableControl;
  }

      internal bool AllowAddNewValue()
      {
          // Resolves Default by asking the parent, and at the root by checking whether the grid's
          // AllowAddNew is True. For example, if the grid is True, the parent is Default and the
          // child is Default, adding is allowed; if the child is set to False, it is not.
          InheritableBoolean _z = AllowAddNew;
          if (_z == InheritableBoolean.Default)
          {
              if (this.ParentTable == null)
                  return this.GridEX.AllowAddNew == InheritableBoolean.True;
              return ParentTable.AllowAddNewValue();
          }
          else
              return _z == InheritableBoolean.True;
      }

    /// <summary>
  /// Gets or sets a value indicating whether the user can add rows.
  /// </summary>
      [Description("Gets or sets a value indicating whether the user can add rows.")]
      [DefaultValue(InheritableBoolean.Default)]
      public InheritableBoolean AllowAddNew
      {
          get
          {
              // Both the getter and the setter pass the value through DataEnumConverter.a. The entry is saved
              // only when the converted value is not Default.
              return DataEnumConverter.ConvertOut(base.BaseAllowAddNew);
          }
          set
          {
              base.BaseAllowAddNew = DataEnumConverter.ConvertIn(value);
              if (AllowAddNew != InheritableBoolean.Default)
                  this.GetStateBag()[AllowAddNewKey] = this.AllowAddNew;
              else
                  this.GetStateBag()[AllowAddNewKey] = null;
          }
      }

      internal bool allowEditValue()
      {
          // Same inheritance rule as AllowAddNewValue, but for the AllowEdit setting.
          // GetColumnPositions depends on this result.
          InheritableBoolean _z = AllowEdit;
          if (_z == InheritableBoolean.Default)
          {
              if (this.ParentTable != null)
                  return ParentTable.allowEditValue();
              else
                  return this.GridEX.AllowEdit == InheritableBoolean.True;
          }
          else
              return _z == InheritableBoolean.True;
      }

      /// <summary>
      /// Gets or sets a value that determines whether the user can group rows in the table using a column from one its child tables.
      /// </summary>
      [DefaultValue(InheritableBoolean.Default)]
      [Description("Gets or sets a value that determines whether the user can group rows in the table using a column from one its child tables.")]
      public InheritableBoolean AllowChildTableGroups
      {
          get
          {
              // Uses the same DataEnumConverter.a conversion and the same rule for saving to view state as
              // AllowAddNew.
              return DataEnumConverter.ConvertOut(base.BaseAllowChildTableGroups);
          }
          set
          {
              base.BaseAllowChildTableGroups = DataEnumConverter.ConvertIn(value);
              if (AllowChildTableGroups != InheritableBoolean.Default)
                  this.GetStateBag()[AllowChildTableGroupsKey] = this.AllowChildTableGroups;
              else
                  this.GetStateBag()[AllowChildTableGroupsKey] = null;
          }
      }

  internal bool AllowChildTableGroupsValue()
  {
   // Resolves Default through the parents. At the root the grid's AllowChildTableGroups value is
   // returned directly.
   if (this.AllowChildTableGroups==InheritableBoolean.Default)
    {
     if (this.ParentTable==null)	
       return this.GridEX.AllowChildTableGroups;
     else
       return this.ParentTable.AllowChildTableGroupsValue();
    }
    else
      return this.AllowChildTableGroups == InheritableBoolean.True;
  }

  /// <summary>
  /// Gets or sets a value indicating whether the user can delete rows.
  /// </summary>
      [DefaultValue(InheritableBoolean.Default)]
      [Description("Gets or sets a value indicating whether the user can delete rows.")]
      public InheritableBoolean AllowDelete
      {
          get
          {
              // A missing entry reads as Default.
              object _o = GetStateBag()[AllowDeleteKey];
              if (_o != null)
                  return (InheritableBoolean)_o;
              return InheritableBoolean.Default;
          }
          set
          {
              // Undefined enum values are rejected. Only an actual change writes to view state,
              // and the same change also clears aeg on the grid when a grid can be reached.
              if (!System.Enum.IsDefined(typeof(InheritableBoolean), value))
                  throw new InvalidEnumArgumentException();
              if (value != AllowDelete)
              {
                  if (value == InheritableBoolean.Default)
                      this.GetStateBag()[AllowDeleteKey] = null;
                  else
                      this.GetStateBag()[AllowDeleteKey] = value;

                  if (this.GridEX != null)
                      this.GridEX.aeg = null;
              }
          }
      }

  internal bool allowDeleteValue()
  {
     // Resolves Default through the parent chain. At the root only an explicit True on the grid's
     // AllowDelete allows deleting.
     InheritableBoolean _z=this.AllowDelete;
   if (_z==InheritableBoolean.Default)
    {
     if (this.ParentTable!=null)
       return this.ParentTable.allowDeleteValue();
     else
       return this.GridEX.AllowDelete==InheritableBoolean.True;
    }
    else
      return _z == InheritableBoolean.True;
  }
 }
}
