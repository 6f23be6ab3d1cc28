namespace Janus.Web.GridEX
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Drawing;
	using System.ComponentModel;
	using System.Data;
	using System.Text;
	using Janus.Web.Common;
	using Janus.Windows.Common.Layouts;
	using Janus.Web.GridEX.Internal;
	/// <summary>
	/// Represents a ComboBox control that drops down a GridEX control (<see cref="Janus.Web.GridEX.GridEX"/>) to select a value.
	/// </summary>
	[ToolboxItem(false)]
	[ControlBuilder(typeof(Janus.Web.GridEX.Design.JNSAA))]
	[ParseChildren(false)]
	[PersistChildren(false)]
	public class GridEXDropDown : GridEX, IJanusXmlLayoutsSupport
	{
		// Starts the keys of the drop-down's own view state entries, apart from the grid's.
		private const string ViewStateKeyPrefix = "DropDown.";

	[EditorBrowsable(EditorBrowsableState.Never)]
		public GridEXDropDown()
		{
			initDropDown();
		}

		internal GridEXDropDown(string key, bool lateBinding)
		{
			this.lateBinding = lateBinding;
			this.Key = key;
			if (!lateBinding)
				initDropDown();
		}

#region Private Notify Props
		private bool allowEdit;
		private bool allowTyping;
		internal bool ClientEditing;
		private bool lateBinding;
		private int entryPoint = -1;
        internal string onClientDropUp = string.Empty;
		internal bool IsMDropDownCombo = true;
		internal bool DesignModeCombo;

		internal GridEX gridEX;
		private Janus.Web.GridEX.EditControls.ComboBase combo;
		private GridEXDropDownCollection dropDownCollection;
		private GridEXColumn valueColumn;
		private GridEXColumn displayColumn;
#endregion

#region Public Props
/// <summary>
/// Gets or sets the key used to identify an object in a collection.
/// </summary>
[DefaultValue("")]
[Description("Gets or sets the key used to identify an object in a collection.")]
public string Key
 {
      get
      {
		  string key = (string)this.ViewState[(ViewStateKeyPrefix + "Key")];
		  if (!string.IsNullOrEmpty(key))
			  return key;
		return string.Empty;
      }
      set
      {
          if (string.IsNullOrEmpty(value))
              this.ViewState[(ViewStateKeyPrefix  + "Key")] = null;
          else
              this.ViewState[(ViewStateKeyPrefix  + "Key")] = value;
      }
}

/// <summary>
/// Gets or sets a value specifying whether the list should replace values using the display member.
/// </summary>
[DefaultValue(true)]
[Description("Gets or sets a value specifying whether the list should replace values using the display member.")]
public bool ReplaceValues
 {
      get
      {
          object oValue = this.ViewState[(ViewStateKeyPrefix + "ReplaceValues")];
		return (oValue == null || (bool)oValue == true);
      }
      set
      {
          if (value == true)
              this.ViewState[(ViewStateKeyPrefix + "ReplaceValues")] = null;
          else
              this.ViewState[(ViewStateKeyPrefix + "ReplaceValues")] = value;
      }
}

		/// <summary>
		/// Gets or sets a value indicating how coluwns will be rendered.
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="CellLayoutMode.AutoSize"/></item>
		/// <item><see cref="CellLayoutMode.UseControlWidth"/></item>
		/// <item><see cref="CellLayoutMode.UseLayoutRules"/></item>
		/// <item><see cref="CellLayoutMode.UseColumns"/></item>
		/// </list>
		/// </remarks>
		[DefaultValue(CellLayoutMode.UseColumns)]
		[Description("Gets or sets a value indicating how coluwns will be rendered.")]
		public CellLayoutMode CellLayoutMode
		{
			get
			{
				return this.RootTable.CellLayoutMode;
			}
			set
			{
				this.RootTable.CellLayoutMode = value;
			}
		}
		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="InheritableBoolean.True"/></item>
		/// <item><see cref="InheritableBoolean.False"/></item>
		/// <item><see cref="InheritableBoolean.Inherit"/></item>
		/// </list>
		/// </remarks>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public InheritableBoolean AllowAddNew
		{
			get
			{
				return InheritableBoolean.False;
			}
			set
			{
				throw new System.NotSupportedException();
			}
		}
		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="InheritableBoolean.True"/></item>
		/// <item><see cref="InheritableBoolean.False"/></item>
		/// <item><see cref="InheritableBoolean.Inherit"/></item>
		/// </list>
		/// </remarks>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public InheritableBoolean AllowDelete
		{
			get
			{
				return InheritableBoolean.False;
			}
			set
			{
				throw new System.NotSupportedException();
			}
		}
		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="InheritableBoolean.True"/></item>
		/// <item><see cref="InheritableBoolean.False"/></item>
		/// <item><see cref="InheritableBoolean.Inherit"/></item>
		/// </list>
		/// </remarks>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public InheritableBoolean AllowEdit
        {
            get
            {
                return InheritableBoolean.False;
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="AllowPaging.Automatic"/></item>
		/// <item><see cref="AllowPaging.Client"/></item>
		/// <item><see cref="AllowPaging.Client2"/></item>
		/// <item><see cref="AllowPaging.Never"/></item>
		/// <item><see cref="AllowPaging.Server"/></item>
		/// </list>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new AllowPaging AllowPaging
        {
            get
            {
                return base.AllowPaging;
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		public bool AutomaticSort
        {
            get
            {
                return base.AutomaticSort;
            }
            set
            {
                base.AutomaticSort = value;
            }
        }

		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="Janus.Web.GridEX.FilterMode.Automatic"/></item>
		/// <item><see cref="Janus.Web.GridEX.FilterMode.Excel2007"/></item>
		/// <item><see cref="Janus.Web.GridEX.FilterMode.Excel2003"/></item>
		/// <item><see cref="Janus.Web.GridEX.FilterMode.Office2007"/></item>
		/// <item><see cref="Janus.Web.GridEX.FilterMode.Outlook"/></item>
		/// </list>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public new FilterMode FilterMode
        {
            get
            {
                return base.FilterMode;
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }
		/// <summary>
		/// Inherited
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ChildLoadingMode ChildLoadingMode
		{
			get
			{
				return base.ChildLoadingMode;
			}
			set
			{
				throw new System.NotSupportedException();
			}
		}
		/// <summary>
		/// Inherited
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public new GridEXClientEvents ClientEvents
		{
			get
			{
				return base.ClientEvents;
			}
		}
		/// <summary>
		/// Gets the columns of the dropdown.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public GridEXColumnCollection Columns
		{
			get
			{
				return this.RootTable.Columns;
			}
		}
		/// <summary>
		/// Gets the column sets of the dropdown.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEXColumnSetCollection ColumnSets
		{
			get
			{
				return this.RootTable.ColumnSets;
			}
		}
		/// <summary>
		/// Inherited
		/// </summary>
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[DefaultValue(null)]
		public new object DataSource
		{
			get
			{
				return base.DataSource;
			}
			set
			{
				base.DataSource = value;
			}
		}
		/// <summary>
		/// Inherited
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DefaultValue("")]
		public new string DataMember
		{
			get
			{
				return base.DataMember;
			}
			set
			{
				base.DataMember = value;
			}
		}
		/// <summary>
		/// Gets or sets a string that specifies the property of the data source whose contents you want to display.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets a string that specifies the property of the data source whose contents you want to display.")]
		public string DisplayMember
		{
			  get
			  {
				  string displayMember = (string)this.ViewState[(ViewStateKeyPrefix + "DisplayMember")];
				  if (!string.IsNullOrEmpty(displayMember))
					  return displayMember;
				return string.Empty;
			  }
			  set
			  {
				  if (string.IsNullOrEmpty(value))
					  this.ViewState[(ViewStateKeyPrefix + "DisplayMember")] = null;
				  else
					  this.ViewState[(ViewStateKeyPrefix + "DisplayMember")] = value;
			  }
		}

		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEXFormatConditionCollection FormatConditions
		{
			get
			{
				return this.RootTable.FormatConditions;
			}
		}
		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new GridEXGroupCollection Groups
		{
			get
			{
				return this.RootTable.Groups;
			}
		}
		/// <summary>
		/// Inherited
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool Hierarchical
        {
            get
            {
                return base.Hierarchical;
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }
		/// <summary>
		/// Gets or sets a string that specifies the property of the data source whose image you want to display.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets a string that specifies the property of the data source whose image you want to display.")]
		public string ImageMember
		{
			  get
			  {
				  string imageMember = (string)this.ViewState[(ViewStateKeyPrefix + "ImageMember")];
				  if (!string.IsNullOrEmpty(imageMember))
					  return imageMember;
				return string.Empty;
			  }
			  set
			  {
				  this.ViewState[(ViewStateKeyPrefix + "ImageMember")] = value;
			  }
		}
		/// <summary>
		/// Inherited
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Unit Indent
        {
            get
            {
                return base.Indent;
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="InvalidValueAction.SetToNextValidValue"/></item>
		/// <item><see cref="InvalidValueAction.SetToPreviousValidValue"/></item>
		/// <item><see cref="InvalidValueAction.SetToNearestValidValue"/></item>
		/// <item><see cref="InvalidValueAction.RaiseExceptionAndCancelEdit"/></item>
		/// </list>
		/// </remarks>
        [Browsable(false)]
		public new InvalidValueAction InvalidValueAction
        {
            get
            {
                return base.InvalidValueAction;
            }
            set
            {
                base.InvalidValueAction = value;
            }
        }
		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="SelectionMode.Default"/></item>
		/// <item><see cref="SelectionMode.CellSelect"/></item>
		/// <item><see cref="SelectionMode.MultipleColumns"/></item>
		/// <item><see cref="SelectionMode.MultipleRows"/></item>
		/// <item><see cref="SelectionMode.None"/></item>
		/// <item><see cref="SelectionMode.SingleColumn"/></item>
		/// <item><see cref="SelectionMode.SingleRow"/></item>
		/// </list>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public new SelectionMode SelectionMode
        {
            get
            {
                return base.SelectionMode;
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }
		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new GridEXSortKeyCollection SortKeys
		{
			get
			{
				return this.RootTable.SortKeys;
			}
		}
		/// <summary>
		/// Gets or sets a string that specifies the property of the data source from which to draw the value.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets a string that specifies the property of the data source from which to draw the value.")]
		public string ValueMember
		{
			  get
			  {
				  string valueMember = (string)this.ViewState[(ViewStateKeyPrefix + "ValueMember")];
				  if (!string.IsNullOrEmpty(valueMember))
					  return valueMember;
				return string.Empty;
			  }
			  set
			  {
				  this.ViewState[(ViewStateKeyPrefix + "ValueMember")] = value;
			  }
		}
		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="Janus.Web.GridEX.InheritableBoolean.True"/></item>
		/// <item><see cref="Janus.Web.GridEX.InheritableBoolean.False"/></item>
		/// <item><see cref="Janus.Web.GridEX.InheritableBoolean.Inherit"/></item>
		/// </list>
		/// </remarks>

		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new InheritableBoolean ExpandableGroups
		{
			get
			{
				return base.ExpandableGroups;
			}
			set
			{
                throw new System.NotSupportedException();
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		public new GridEXFormatStyle FilterRowFormatStyle
		{
            get
            {
                return base.FilterRowFormatStyle;
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		public new GridEXFormatStyle GroupByBoxFormatStyle
		{
            get
            {
                return base.GroupByBoxFormatStyle;
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		public new GridEXFormatStyle GroupByBoxInfoFormatStyle
		{
            get
            {
                return base.GroupByBoxInfoFormatStyle;
            }
		}

		/// <summary>
		/// Inherited
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		public new Unit GroupIndent
        {
            get
            {
                return base.GroupIndent;
            }
            set
            {
                base.GroupIndent = value;
            }
        }
		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="GroupTotals.Automatic"/></item>
		/// <item><see cref="GroupTotals.Bottom"/></item>
		/// <item><see cref="GroupTotals.Top"/></item>
		/// <item><see cref="GroupTotals.None"/></item>
		/// </list>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		public new GroupTotals GroupTotals
		{
			get
			{
                return base.GroupTotals;
			}
			set
			{
                base.GroupTotals = value;
			}
		}
		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public new GridEXFormatStyle GroupTotalRowFormatStyle
		{
            get
            {
                return base.GroupTotalRowFormatStyle;
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="InheritableBoolean.True"/></item>
		/// <item><see cref="InheritableBoolean.False"/></item>
		/// <item><see cref="InheritableBoolean.Inherit"/></item>
		/// </list>
		/// </remarks>
        [Browsable(false)]
		public new InheritableBoolean HideColumnsWhenGrouped
		{
			get
			{
                return base.HideColumnsWhenGrouped;
            }
			set
			{
                base.HideColumnsWhenGrouped = value;
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="NewRowPosition.Top"/></item>
		/// <item><see cref="NewRowPosition.Bottom"/></item>
		/// <item><see cref="NewRowPosition.None"/></item>
		/// </list>
		/// </remarks>
        [Browsable(false)]
		public new NewRowPosition NewRowPosition
		{
			get
			{
                return base.NewRowPosition;
            }
			set
			{
                base.NewRowPosition = value;
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		public new GridEXFormatStyle NewRowFormatStyle
		{
            get
            {
                return base.NewRowFormatStyle;
            }
		}
		/// <summary>
		///  Inherited
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		public new GridEXFormatStyle PageNavigatorFormatStyle
		{
            get
            {
                return base.PageNavigatorFormatStyle;
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		public new GridEXPageNavigatorSettings PageNavigatorSettings
		{
            get
            {
                return base.PageNavigatorSettings;
            }
		}

		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include: 
		/// <list type="bullet">
		/// <item><see cref="Janus.Web.GridEX.PagingMode.Automatic"/></item>
		/// <item><see cref="Janus.Web.GridEX.PagingMode.Numeric"/></item>
		/// <item><see cref="Janus.Web.GridEX.PagingMode.NumericAndPrevNext"/></item>
		/// <item><see cref="Janus.Web.GridEX.PagingMode.PrevNext"/></item>
		/// <item><see cref="Janus.Web.GridEX.PagingMode.UpDown"/></item>
		/// </list>
		/// </remarks>
		[Browsable(false)]
		public new PagingMode PagingMode
        {
            get
            {
                return base.PagingMode;
            }
        }
		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		public new string RowHeaderEditImage
		{
			get
			{
                return base.RowHeaderEditImage;
            }
			set
			{
                base.RowHeaderEditImage = value;
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		public new string RowHeaderFilterImage
		{
			get
			{
                return base.RowHeaderFilterImage;
            }
			set
			{
                base.RowHeaderFilterImage = value;
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		public new string RowHeaderNewImage
		{
			get
			{
                return base.RowHeaderNewImage;
            }
			set
			{
                base.RowHeaderNewImage = value;
            }
		}

		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool Visible
		{
			get
			{
                return base.Visible;
            }
			set
			{
                base.Visible = value;
            }
		}
		/// <summary>
		/// Gets the <see cref="Janus.Web.GridEX.GridEX"/> control associated to this instance.
		/// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEX GridEX
		{
			get
			{
				if (this.gridEX != null)
					return this.gridEX;
				else if (this.dropDownCollection != null)
                    return this.dropDownCollection.GridEX;
				return null;
			}
			set
			{
				this.gridEX = value;
			}
		}
		///<summary>
		///(Designer/Programmer) Determines the GridEX control associated to this DropDown instance.
		///</summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEX GridEXOwner
		{
			get
			{
				return this.gridEX;
			}
		}

		internal Janus.Web.GridEX.EditControls.ComboBase Combo
		{
			get
			{
				return this.combo;
			}
			set
			{
				this.combo = value;
			}
		}
#endregion

		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new GridEXDropDownCollection DropDowns
		{
			get
			{
				return base.DropDowns;
			}
		}
		/// <summary>
		/// Inherited
		/// </summary>
		[DefaultValue(false)]
		[Browsable(false)]
		public new bool GroupByBoxVisible
        {
			get
			{
				object oValue = this.ViewState[(ViewStateKeyPrefix + "GroupByBoxVisible")];
				return (oValue != null && (bool)oValue == true);
			}
            set
            {
				if (value == false)
					this.ViewState[(ViewStateKeyPrefix + "GroupByBoxVisible")] = null;
				else
					this.ViewState[(ViewStateKeyPrefix + "GroupByBoxVisible")] = value;
			}
        }
		/// <summary>
		/// Inherited
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
		public new string GroupByBoxInfoText
        {
            get
            {
                return base.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo];
            }
            set
            {
                base.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo] = value;
            }
        }
		/// <summary>
		/// Inherited
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
		public new string GroupByBoxInfoTextForDownLevelBrowsers
        {
            get
            {
                return base.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfoTextForDownLevelBrowsers];
            }
            set
            {
                base.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfoTextForDownLevelBrowsers] = value;
            }
        }
		/// <summary>
		/// Inherited
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public new GridEXDropDownCollection DropDownCollection
		{
			get
			{
				return this.dropDownCollection;
			}
			set
			{
				this.dropDownCollection = value;
			}
		}

		/// <summary>
		/// The position of the drop-down in its grid's drop-down collection (-1 when it is in none).
		/// </summary>
		internal int Index
		{
			get
			{
				return this.dropDownCollection == null ? -1 : this.dropDownCollection.IndexOf(this);
			}
		}

		/// <summary>
		/// Inherited
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public new GridEXFormatStyle EditorsFormatStyle
        {
            get
            {
                return base.EditorsFormatStyle;
            }
        }

		internal bool DropDownEnabled
		{
			get
			{
				return this.allowEdit;
			}
			set
			{
				this.allowEdit = value;
			}
		}

		internal bool AllowTyping
		{
			get
			{
				return this.allowTyping;
			}
			set
			{
				this.allowTyping = value;
			}
		}
		/// <summary>
		/// Inherited
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public new GroupMode GroupMode
        {
            get
            {
                return GroupMode.Expanded;
            }
        }
		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="InheritableBoolean.True"/></item>
		/// <item><see cref="InheritableBoolean.False"/></item>
		/// <item><see cref="InheritableBoolean.Inherit"/></item>
		/// </list>
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new InheritableBoolean RepeatHeaders
        {
            get
            {
                return base.RepeatHeaders;
            }
            set
            {
                base.RepeatHeaders = value;
            }
        }


		/// <summary>
		/// Gets or sets how many row levels will the dropdown have in a column set layout.
		/// </summary>
		[DefaultValue(2)]
		[Description("Gets or sets how many row levels will the dropdown have in a column set layout.")]
		public int ColumnSetRowCount
		{
			get
			{
				return this.RootTable.ColumnSetRowCount;
			}
			set
			{
				this.RootTable.ColumnSetRowCount = value;
			}
		}

		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
        [DefaultValue(typeof(Unit), "18px")]
		public Unit RowHeaderWidth
		{
            get
            {
                return this.RootTable.RowHeaderWidth;
            }
            set
            {
                this.RootTable.RowHeaderWidth = value;
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
        [DefaultValue(typeof(Unit), "")]
		public Unit RowHeight
		{
            get
            {
                return this.RootTable.RowHeight;
            }
            set
            {
                this.RootTable.RowHeight = value;
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public new Unit TableSpacing
		{
            get
            {
                return base.TableSpacing;
            }
            set
            {
                throw new System.NotSupportedException();
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string TotalImage
		{
			get 
			{
				return base.TotalImage;
			}
			set 
			{
				throw new System.NotSupportedException();
			}
		}
		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="InheritableBoolean.True"/></item>
		/// <item><see cref="InheritableBoolean.False"/></item>
		/// <item><see cref="InheritableBoolean.Inherit"/></item>
		/// </list>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public new InheritableBoolean TotalRow
		{
			get
			{
				return base.TotalRow;
			}
			set
			{
                throw new System.NotSupportedException();
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		public new GridEXFormatStyle TotalRowFormatStyle
		{
            get
            {
                return base.TotalRowFormatStyle;
            }
		}
		/// <summary>
		/// Inherited
		/// </summary>
		/// <remarks>
		/// Possible values include:
		/// <list type="bullet">
		/// <item><see cref="UpdateMode.AddRecords"/></item>
		/// <item><see cref="UpdateMode.CacheOnly"/></item>
		/// <item><see cref="UpdateMode.ChangeRecords"/></item>
		/// <item><see cref="UpdateMode.Read"/></item>
		/// </list>
		/// </remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        public new UpdateMode UpdateMode
        {
            get
            {
                return base.UpdateMode;
            }
            set
            {
                base.UpdateMode = value;
            }
        }
		/// <summary>
		/// Inherited
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
		public new bool UpdateOnLeave
        {
            get
            {
                return base.UpdateOnLeave;
            }
            set
            {
                base.UpdateOnLeave = value;
            }
        }

		internal int PushButtonState
		{
			get
			{
				return this.entryPoint;
			}
			set
			{
				this.entryPoint = value;
			}
		}

		internal bool IsLateBinding
		{
			get
			{
				return this.lateBinding;
			}
		}


public object FindItem(object value)
{
Janus.Data.JanusRow row = this.FindItemInternal(value);
if (row != null)
    return row.DataRow;
return null;
}

		/// <summary>
		/// The grid row whose cell the drop-down edits, for a list that depends on that row (null for a top-level list).
		/// </summary>
		internal Janus.Data.JanusRow ParentRow;

		// Set while BuildStream writes the rows, so that they are written even when the drop-down is not enabled.
		internal bool isbuild;

		// Whether BuildStream writes nothing while the drop-down is hidden.
		internal bool buildvisibleonly = true;

		/// <summary>
		/// Makes the drop-down show in the designer: enabled, and bound when it has a data source.
		/// </summary>
		internal void BindForDesigner(bool enable)
		{
			this.DropDownEnabled = enable;
			if (enable && (this.DataSource != null || !string.IsNullOrEmpty(this.DataSourceID)))
				this.DataBind();
		}

		/// <summary>
		/// Retrieves the rows of the list from its data source, so that its items can be found by value.
		/// </summary>
		internal void RetrieveInnerItems()
		{
			if (this.GridDataBinder.RootRow != null)
				((Janus.Data.JanusRow)this.GridDataBinder.RootRow).GetDataRows(this.RootTable);
		}

		/// <summary>
		/// Writes the drop-down's rows as HTML, for a callback answer.
		/// </summary>
		internal string BuildStream()
		{
			if (this.buildvisibleonly && !this.Visible)
				return string.Empty;
			StringBuilder html = new StringBuilder();
			HtmlTextWriter writer = new HtmlTextWriter(new System.IO.StringWriter(html));
			this.RenderContents(writer);
			writer.Flush();
			return html.ToString();
		}

		/// <summary>
		/// The height in pixels of the list's rows.
		/// </summary>
		internal int rowsHeight
		{
			get
			{
				int rowHeight = this.RowFormatStyle.Height.IsEmpty ? 18 : GridEXHelper.toPixels(this.RowFormatStyle.Height);
				return this.GetPagedRowCount() * rowHeight;
			}
		}

		/// <summary>
		/// Finds the row of the list whose client id, the drop-down's client id, "_" and the row's position among
		/// the shown rows, is given; null when there is none.
		/// </summary>
		internal Janus.Data.JanusRow FindItemByClientID(string rowClientID)
		{
			string prefix = this.ClientID + "_";
			int position;
			if (rowClientID == null || !rowClientID.StartsWith(prefix, StringComparison.Ordinal)
				|| !int.TryParse(rowClientID.Substring(prefix.Length), out position)
				|| this.GridDataBinder.RootRow == null)
				return null;
			// The positions are those the shown rows take when they are worked out.
			this.GetShownRows();
			foreach (Janus.Data.JanusRow row in ((Janus.Data.JanusRow)this.GridDataBinder.RootRow).GetDataRows(this.RootTable))
			{
				if (Data.RowPositionTag.GetRowPosition(row) == position)
					return row;
			}
			return null;
		}

internal Janus.Data.JanusRow FindItemInternal(object value)
{
if (this.GridDataBinder.RootRow != null)
{
     GridEXColumn col = this.Columns[this.ValueMember];
     if (col != null)
     {
         Janus.Data.JanusRow[] rows = null;
         rows = ((Janus.Data.JanusRow)this.GridDataBinder.RootRow).GetDataRows(this.RootTable);
         foreach (Janus.Data.JanusRow row in rows)
         {
             object itemValue = row.GetValue(col);
             if (Janus.Web.GridEX.Internal.JNSBQ.CompareValues(itemValue, value, null, true) == 0)
                 return row;
         }
     }
}
     return null;
}

internal void CheckItems(object[] values)
{
if (values == null || values.Length == 0)
    return;
if (this.GridDataBinder.RootRow != null)
{
     GridEXColumn col = this.Columns[this.ValueMember];
     Janus.Data.JanusRow[] rows = null;
     rows = ((Janus.Data.JanusRow)this.GridDataBinder.RootRow).GetDataRows(this.RootTable);

     foreach (Janus.Data.JanusRow row in rows)
     {
         object itemValue = row.GetValue(col);
         foreach (object currVal in values)
         {
             if (Janus.Web.GridEX.Internal.JNSBQ.CompareValues(itemValue, currVal, null, true) == 0)
             {
                 row.IsChecked = true;
                 break;
             }
         }
     }
}
}

private GridEXColumn ValueColumn()
{
if (this.valueColumn == null)
{
this.valueColumn = this.Columns[this.ValueMember];
}
return this.valueColumn;
}

private GridEXColumn DisplayColumn()
{
if (this.displayColumn == null)
{
this.displayColumn = this.Columns[this.DisplayMember];
}
return this.displayColumn;
}
internal string getDisplayText(object value)
{
	if (this.GridDataBinder.RootRow != null)
	{
	    Janus.Data.JanusRow[] rows = ((Janus.Data.JanusRow)this.GridDataBinder.RootRow).GetLoadedDataRows(this.RootTable);
	    foreach (Janus.Data.JanusRow row in rows)
	    {
	        object rowValue = row.GetValue(this.ValueColumn());
	        if (Janus.Web.GridEX.Internal.JNSBQ.CompareValues(rowValue, value, null, true) == 0)
	        {
	            value = row.GetValue(this.DisplayColumn());
	            break;
	        }
	    }
	}
	if (Convert.IsDBNull(value))
	    return string.Empty;
	else
		return Janus.Web.GridEX.Internal.JNSBQ.ConvertToString(value);
}
internal object getValue(GridEXRow row)
		{
			GridEXColumn column = this.Columns[this.ValueMember];
			if (column != null)
			{
				return column.GetValue(row);
			}
			return null;
		}
internal object getValue(object row)
{
if (row != null)
{
    PropertyDescriptorCollection oDescriptors = TypeDescriptor.GetProperties(row);
    if (oDescriptors != null)
    {
	PropertyDescriptor orowValue = oDescriptors.Find(this.ValueMember,true);
	if (orowValue != null)
	    return orowValue.GetValue(row);
    }
}
return null;
}
		/// <summary>
		/// Binds the list to the rows its data source selected; a list given no columns of data first takes the
		/// structure of its data source (RetrieveStructure), so that its value and display members have columns.
		/// </summary>
		protected override void PerformDataBinding(System.Collections.IEnumerable data)
		{
			if (data != null && !this.HasDataColumns())
				this.RetrieveStructure();
			base.PerformDataBinding(data);
		}

		// Whether the list's root table has a column bound to a field of the data.
		private bool HasDataColumns()
		{
			if (this.RootTable == null)
				return false;
			foreach (GridEXColumn column in this.RootTable.Columns)
			{
				if (!column.ActAsSelector && !string.IsNullOrEmpty(column.DataMember))
					return true;
			}
			return false;
		}

		private void initDropDown()
		{
			this.RootTable = new GridEXTable();
			base.AllowAddNew = InheritableBoolean.False;
			base.AllowDelete = InheritableBoolean.False;
			base.AllowEdit = InheritableBoolean.False;
			base.AllowPaging = AllowPaging.Never;
			base.GroupByBoxVisible = false;
			base.ExpandableGroups = InheritableBoolean.False;
			base.Hierarchical = false;
			base.Visible = false;
		}

internal object getValueByMember(object val)
{
Janus.Data.JanusRow row = this.FindItemInternal(val);
if (row != null)
{
    GridEXColumn col = this.Columns[this.DisplayMember];
    if (col != null)
        return row.GetValue(col);
}
return null;
}

internal string getImageByMember(object val)
{
Janus.Data.JanusRow row = this.FindItemInternal(val);
if (row != null)
{
    GridEXColumn col = this.Columns[this.ImageMember];
    if (col != null)
        return Janus.Web.GridEX.Internal.JNSBQ.ConvertToString(row.GetValue(col));
}
return string.Empty;
}

		/// <summary>
		/// Custom Code
		/// </summary>
		/// <returns>An <see cref="System.Object"/> containing the view state</returns>
		protected override object SaveViewState()
		{
			return base.SaveViewState();
		}
		
		/// <summary>
		/// Custom Code
		/// </summary>
		/// <param name="savedState">Object containing the saved view state</param>
		protected override void LoadViewState(object savedState)
		{
			if (savedState == null)
			return;
			base.LoadViewState(savedState);
		}
		
		/// <summary>
		/// Custom Code
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
		}
		
		/// <summary>
		/// Custom Code
		/// </summary>
		/// <param name="writer">Html write </param>
		protected override void AddAttributesToRender(System.Web.UI.HtmlTextWriter writer)
		{
			if (this.IsMDropDownCombo == true)
				writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
			else
				writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
			if (this.onClientDropUp != string.Empty)
				writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.onClientDropUp);

			base.AddAttributesToRender(writer);
		}
		
		/// <summary>
		/// Custom Code
		/// </summary>
		/// <param name="writer">HtmlWriter</param>
		protected override void AddCustomStyleAttributesToRender(System.Web.UI.HtmlTextWriter writer)
		{
			writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(SystemColors.Window));
			writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
			writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "100");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
			writer.AddStyleAttribute("outline", string.Format("100 solid {0}",ColorTranslator.ToHtml(SystemColors.WindowFrame)));
		}
		/// <summary>
		/// Raises the <see cref="Control.PreRender"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> object that contains the event data.</param>
		protected override void OnPreRender(System.EventArgs e)
		{
			try
			{
				if (this.allowEdit)
				{

                    Unit ch = this.ControlStyle.Height;
                    Unit cw = this.ControlStyle.Width;

                    if (this.GridEX != null)
                        this.ControlStyle.MergeWith(this.GridEX.ControlStyle);
                    else if (this.gridEX != null)
                        this.ControlStyle.MergeWith(this.gridEX.ControlStyle);
                    if (cw.IsEmpty)
                        this.ControlStyle.Width = Unit.Pixel(350);
                    if (ch.IsEmpty)
                        this.ControlStyle.Height = Unit.Pixel(350);

                    if (this.GridEX != null)
                        this.VisualStyle = this.GridEX.VisualStyle;
                    else if(gridEX != null)
                        this.VisualStyle = this.gridEX.VisualStyle;

					base.OnPreRender(e);
				}
			}
			catch (System.Exception ex)
			{
			    throw ex;
			}
		}
		/// <summary>
		/// Custom Code
		/// </summary>
		/// <param name="writer">An <see cref="System.Web.UI.HtmlTextWriter"/> to render the grid</param>
		protected override void RenderContents(System.Web.UI.HtmlTextWriter writer)
		{
			if (this.allowEdit || this.isbuild)
			{
				if (this.GridEX != null && this.GridEX.Site != null && this.GridEX.Site.DesignMode)
					return;
				base.RenderContents(writer);
			}
		}	

		#region IJanusXmlLayoutsSupport Members

		void IJanusXmlLayoutsSupport.Serialize ( JanusLayoutWriter writer )
		{
			base.performSerialize(writer, LayoutPersistenceMode.All);
			this.performSerialize(writer);
		}

		private void performSerialize ( JanusLayoutWriter info )
		{
            if (this.Key != "")
                info.AddValue("Key", Key);
            if (this.DisplayMember != "")
                info.AddValue("DisplayMember", DisplayMember);
            if (this.ValueMember != "")
                info.AddValue("ValueMember", ValueMember);
			if (!this.ReplaceValues)
				info.AddValue("ReplaceValues", ReplaceValues);
		}
		private void performDeserialize ( JanusLayoutReader info, bool raiseEvents )
		{
			if (!raiseEvents)
				base.LoadFromStream(info, LayoutPersistenceMode.All);
            this.Key= (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(System.String), string.Empty);
            this.DisplayMember = (string)JanusLayoutReader.GetPropertyValue(info, "DisplayMember", typeof(System.String), string.Empty);
            this.ValueMember = (string)JanusLayoutReader.GetPropertyValue(info, "ValueMember", typeof(System.String), string.Empty);
            this.ReplaceValues = (bool)JanusLayoutReader.GetPropertyValue(info, "ReplaceValues", typeof(System.Boolean), true);
            base.AllowEdit = InheritableBoolean.False;
            base.GroupByBoxVisible = false;
            base.ExpandableGroups = InheritableBoolean.False;
            base.Visible = false;
			if (this.RootTable == null)
			{
                this.RootTable = new GridEXTable();
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize ( JanusLayoutReader info )
		{
			this.performDeserialize( info, false );
		}

		#endregion

	}


}
