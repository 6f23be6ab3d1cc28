/*
 * Holds the self-referencing parent/child settings of one GridEX table. Most values live in the
 * base settings class, and each non-default value is mirrored into a lazily created StateBag so it
 * survives postbacks through IStateManager. The same values are written to and read from XML
 * layouts through IJanusXmlLayoutsSupport, again writing only those that differ from their
 * defaults. The expand column and the parent root value can also arrive as a column index and a
 * string through UseExpandColumn and UseParentRootValue. These wait in fields until
 * ApplyPendingValues resolves them against the table's columns.
 */
using System;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Data;
using System.ComponentModel;
using System.Web.UI;
using Janus.Web.Common;
using Janus.Web.GridEX.Internal;

////+:cnd:noEmit
#pragma warning disable 1023,1591
////-:cnd:noEmit
////+:cnd:noTrial
#pragma warning disable 1418
////-:cnd:noTrial
#region Source
namespace Janus.Web.GridEX
{
	/// <summary>
	/// Represents the self referencing settings of the GridEX.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GridEXSelfReferencingSettings : JanusSelfReferencingSettingsBase, IJanusXmlLayoutsSupport, IStateManager
	{
		/// <summary>
		/// Returning null here, along with IsCollection returning false, makes the layout writer
		/// treat these settings as a single object rather than a collection.
		/// </summary>
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		/// <summary>
		/// Holds the pending expand column index given to the UseExpandColumn setter; -1 means none
		/// is pending. ApplyPendingValues resolves it against Table.Columns.
		/// </summary>
		internal int _useExpandColumn=-1;
		/// <summary>
		/// Holds the resolved expand column. It is only ever set to a column of this table, because
		/// the ExpandColumn setter enforces that. ApplyViewState assigns it directly by index.
		/// </summary>
		private GridEXColumn _expandColumn;
		/// <summary>
		/// Records whether TrackViewState has been called, so that a StateBag created later by the
		/// ViewState getter starts tracking at once.
		/// </summary>
		private bool _isTrackingViewState;
		/// <summary>
		/// Created on first use by the ViewState getter. Stays null until a setter or a loaded view
		/// state needs it, so SaveViewState returns null for untouched settings.
		/// </summary>
		private StateBag _stateBag;
		/// <summary>
		/// Holds the pending string form of the parent root value from the UseParentRootValue
		/// setter. ApplyPendingValues converts it to the type of the matching column.
		/// </summary>
		private string _useParentRootValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridEXSelfReferencingSettings"/> class.
		/// </summary>
		public GridEXSelfReferencingSettings() : this(null)	{}

		/// <summary>
		/// Orphan rows default to being treated as root rows. The value is set on the base
		/// directly, so no view-state entry is written for this default.
		/// </summary>
		internal GridEXSelfReferencingSettings(GridEXTable table) : base(table)
		{
		    this.BaseTreatOrphanRowsAsRoot = true;
		}

		/// <summary>
		/// Creates the bag on first access with case-sensitive keys. If tracking has already begun,
		/// the new bag tracks too, so entries set afterwards are marked dirty and included by
		/// SaveViewState.
		/// </summary>
		private StateBag ViewState
		{
			get
			{
				if(this._stateBag == null)
				{
					this._stateBag = new StateBag(false);
					if (_isTrackingViewState)
					{
	                    ((IStateManager)this._stateBag).TrackViewState();
					}
				}
				return _stateBag;
			}
		}

		internal bool IsConfigured
		{
			get
			{
	            // All four conditions must hold: an attached table, an expand column, and
	            // non-empty member names through the obsolete aliases. ChildMember reads
	            // ParentDataMember and ParentMember reads ChildDataMember.
	            if ((this.Table!=null)&&(this._expandColumn!=null)&&(this.ChildMember.Length>0)&&(this.ParentMember.Length>0) )
	            {
	                return true;
	            }
	            return false;
			}
		}


		/// <summary>
		/// Gets the table to which this object is attached.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public new GridEXTable Table
		{
			get
			{
                // Casts the base table to GridEXTable. The value is null for instances built with
                // the parameterless constructor until a table is attached.
                return (GridEXTable)base.BaseTable;
			}
		}

		private GridEX OwnerGridEX
		{
			get
			{
	            // Goes through Table, so it cannot be used while no table is attached.
	            return this.Table.GridEX;
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether an expand column could be swap
        /// </summary>
        [Description("Gets or sets a value indicating whether an expand column could be swap")]        
        [DefaultValue(true)]
        public bool AllowExpandColumnSwapping
        {
            get
            {
                // A missing entry means the default of true, so only an explicit false is ever
                // stored.
                object v=this.ViewState["AllowExpandColumnSwapping"];
                return (v==null)||((bool)v);
            }
            set
            {
                // Writes only on a real change. Setting true removes the stored value so the
                // default applies again; setting false stores false.
                if (value!=this.AllowExpandColumnSwapping)
                {
                    if (value)
                    {
                        this.ViewState["AllowExpandColumnSwapping"]=null;
                    }
                    else
                    {
                        this.ViewState["AllowExpandColumnSwapping"]=value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating wheter an expand column should be autoresized in an expand or collapse action.
        /// </summary>
        [Description("Gets or sets a value indicating wheter an expand column should be autoresized in an expand or collapse action.")]
        [DefaultValue(false)]
        public bool AutoSizeColumnOnExpand
        {
            get
            {
                // A missing entry reads as false, the default. Only a stored true turns the option
                // on.
                object v=this.ViewState["AutoSizeColumnOnExpand"];
                return (v!=null)&&((bool)v);
            }
            set
            {
                // Only a change of value writes to the bag. Unlike AllowExpandColumnSwapping, both
                // true and false are stored as explicit entries.
                if (value!=this.AutoSizeColumnOnExpand)
                {
                    if (!value)
                    {
                        this.ViewState["AutoSizeColumnOnExpand"]=false;
                    }
                    else
                    {
                        this.ViewState["AutoSizeColumnOnExpand"]=value;
                    }
                }                
            }
        }

		/// <summary>
		/// Gets or sets the property of the datasource that acts as parent column in a self referencing relation.
		/// </summary>
		[Description("The property of the datasource that acts as parent column in the self referencing relation.")]
        [DefaultValue("")]        
		public string ParentDataMember
		{
			get
			{
                return this.BaseParentMember;
			}
			set
			{
                // The base holds the real value. The view-state entry only mirrors it so
                // ApplyViewState can restore it on the next request.
                this.BaseParentMember = value;
                // Compares the value read back from the base, so an empty name clears the stored
                // entry rather than storing an empty string.
                if (this.ParentDataMember!=string.Empty)
                {
                    this.ViewState["ParentDataMember"]=this.ParentDataMember;
                }
                else
                {
                    this.ViewState["ParentDataMember"]=null;
                }
			}
		}

        /// <summary>
        /// Gets or sets the property of the datasource that acts as child column in a self referencing relation.
        /// </summary>
        [Description("The property of the datasource that acts as child column in the self referencing relation.")]
        [DefaultValue("")]        
        public string ChildDataMember
        {
            get
            {
                return this.BaseChildMember;
            }
            set
            {
                // Same pattern as ParentDataMember: the base holds the value, and a non-empty name
                // is mirrored into view state while an empty one clears the entry.
                this.BaseChildMember = value;
                if (this.ChildDataMember!=string.Empty)
                {
                    this.ViewState["ChildDataMember"]=value;
                }
                else
                {
                    this.ViewState["ChildDataMember"]=null;
                }                
            }
        }


        /// <summary>
        /// The ChildMember property is obsolete. Use the <see cref="GridEXSelfReferencingSettings.ChildDataMember"/> property instead.
        /// </summary>
		[Obsolete("ChildMember property is obsolete. Use ChildDataMember property instead")]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string ChildMember
		{
			get
			{
				// This obsolete alias maps to ParentDataMember, not ChildDataMember. Deserialize
				// relies on this mapping when it applies legacy layout keys.
				return this.ParentDataMember;
			}
			set
			{
				this.ParentDataMember = value;
			}
		}

        /// <summary>
        /// Gets or sets the expand column.
        /// </summary>
        /// <value>The expand column.</value>
		[Description("The column that contains the expand glyph. If this property is not set, the first visible column in the table is used.")]
		[TypeConverter(typeof(Janus.Web.GridEX.Design.ColumnConverter))]
        [Editor(typeof(Janus.Web.GridEX.Design.ColumnEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [DefaultValue(null)]
		public GridEXColumn ExpandColumn
		{
			get
			{
                return this._expandColumn;
			}
			set
			{
                // Assigning the column that is already set skips the table check. Assigning a
                // column whose Table differs from this one throws InvalidOperationException and
                // leaves the current column in place.
                if (this._expandColumn!=value)
                {
                    if ((value!=null)&&(value.Table!=this.Table))
                    {
                        throw new InvalidOperationException();
                    }
                    else
                    {
                        this._expandColumn=value;
                    }
                }
                // Runs on every assignment, even an unchanged one. It stores the column's Index
                // rather than the column, so ApplyViewState can look it up again in Table.Columns.
                if (this._expandColumn!=null)
                {
                    this.ViewState["ExpandColumn"]=this._expandColumn.Index;

                }
                else
                {
                    this.ViewState["ExpandColumn"]=null;
                }
			}
		}

        /// <summary>
        /// Gets or sets the use expand column.
        /// </summary>
        /// <value>The use expand column.</value>
        [DefaultValue(-1)]
        [Browsable(false)]
        [EditorBrowsable( EditorBrowsableState.Never )]
        public int UseExpandColumn
        {
            get
            {
                // Reports the resolved column, not the pending value. After setting 3, the getter
                // still returns -1 until ApplyPendingValues has run, and then returns the resolved
                // column's index.
                if (this._expandColumn!=null)
                {
                    return this._expandColumn.Index;
                }
                return -1;
            }
            set
            {
                // Only records the index. Nothing is validated until ApplyPendingValues looks it
                // up.
                this._useExpandColumn=(int)value;
            }
        }

		///<summary>
		///Determines how self referencing rows are grouped.
		///</summary>
        [Description("Determines how self referencing rows are grouped.")]
        [DefaultValue(HierarchicalGroupMode.ParentRows)]
		public new HierarchicalGroupMode HierarchicalGroupMode
		{
			get
			{
                // DataEnumConverter translates between the base class's enum and this public
                // HierarchicalGroupMode enum in both directions.
                return DataEnumConverter.ConvertOut( base.BaseHierarchicalGroupMode );
			}
			set
			{
                base.BaseHierarchicalGroupMode = DataEnumConverter.ConvertIn( ( HierarchicalGroupMode )value );
                // Compares the converted value read back from the base. ParentRows is treated as
                // the default and clears the view-state entry.
                if (this.HierarchicalGroupMode!=HierarchicalGroupMode.ParentRows)
                {
                    this.ViewState["HierarchicalGroupMode"]=this.HierarchicalGroupMode;
                }
                else
                {
                    this.ViewState["HierarchicalGroupMode"]=null;
                }
			}
		}

        /// <summary>
        /// The ParentMember property is obsolete. Use the <see cref="GridEXSelfReferencingSettings.ParentDataMember"/> property instead
        /// </summary>
		[Obsolete("ParentMember property is obsolete. Use ParentDataMember property instead.")]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string ParentMember
		{
			get
			{
				// This obsolete alias maps to ChildDataMember, the reverse of its name, mirroring
				// ChildMember.
				return this.ChildDataMember;
			}
			set
			{
				this.ChildDataMember = value;
			}
		}

		///<summary>
		///Determines how first level rows are calculated.
		///</summary>
        [Description("Determines how first level rows are calculated.")]        
        [DefaultValue( ParentRootMode.NullValue )]        
		public ParentRootMode ParentRootMode
		{
			get
			{
			    return DataEnumConverter.ConvertOut( base.BaseParentRootMode );
			}
			set
			{
                base.BaseParentRootMode = DataEnumConverter.ConvertIn( value );
                // Here UseParentRootValue is the mode treated as the default. It clears the entry,
                // matching Serialize and the fallback that Deserialize uses.
                if (this.ParentRootMode!=ParentRootMode.UseParentRootValue)
                {
                    this.ViewState["ParentRootMode"] = this.ParentRootMode;
                }
                else
                {
                    this.ViewState["ParentRootMode"] = null;
                }
			}
		}

        /// <summary>
        /// Gets or sets the parent root value.
        /// </summary>
        /// <value>The parent root value.</value>
		[Description("The value that determines which rows are treated as first level rows.")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [TypeConverter(typeof(StringConverter))]
		public object ParentRootValue
		{
			get
			{
                return this.BaseParentRootValue;
			}
			set
			{
                this.BaseParentRootValue=value;
                // Only a non-null value is mirrored. Setting null removes the stored value.
                if (this.ParentRootValue!=null)
                {
                    this.ViewState["ParentRootValue"]=this.ParentRootValue;
                }
                else
                {
                    this.ViewState["ParentRootValue"]=null;
                }
			}
		}

        /// <summary>
        /// Gets or sets the use parent root value.
        /// </summary>
        /// <value>The use parent root value.</value>
        [Browsable(false)]
        [EditorBrowsable( EditorBrowsableState.Never )]
        [DefaultValue(null)]
        public string UseParentRootValue
        {
            get
            {
                // When JNSBQ.a returns true for the current value, null is reported. Otherwise the
                // value is turned into a string by PropertyValue.ConvertObjectToString, which
                // ApplyPendingValues can convert back.
                if (JNSBQ.a(this.ParentRootValue))
                {
                    return null;
                }
                return PropertyValue.ConvertObjectToString(this.ParentRootValue);
            }
            set
            {
                // Only records the string. ParentRootValue itself changes when ApplyPendingValues
                // runs.
                this._useParentRootValue=value;
            }
        }

        /// <summary>
        /// Specifies whether rows without parent should be treated as root rows.
        /// </summary>
        [Description("Specifies whether rows without parent should be treated as root rows.")]
        [DefaultValue(true)]
        public bool TreatOrphanRowsAsRoot
    	{
    		get
    		{
    			return base.BaseTreatOrphanRowsAsRoot;
    		}
    		set
    		{
			    // Writes only on a real change. False is stored explicitly, and true, the
			    // constructor's default, clears the entry.
			    if (value != this.TreatOrphanRowsAsRoot)
			    {
    				base.BaseTreatOrphanRowsAsRoot = value;
                    if (!this.TreatOrphanRowsAsRoot)
                    {
                        this.ViewState["TreatOrphanRowsAsRoot"]=this.TreatOrphanRowsAsRoot;
                    }
                    else
                    {
                        this.ViewState["TreatOrphanRowsAsRoot"]=null;
                    }
                }
    		}
    	}

        /// <summary>
        /// The TreatOrphanRecordsAsRoot property is obsolete. Use the <see cref="GridEXSelfReferencingSettings.TreatOrphanRowsAsRoot"/> property instead.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [Obsolete("TreatOrphanRecordsAsRoot is obsolete. Use TreatOrphanRowsAsRoot property instead.")]
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool TreatOrphanRecordsAsRoot
        {
            get
            {
                return this.TreatOrphanRowsAsRoot;
            }
            set
            {
                this.TreatOrphanRowsAsRoot = value;
            }
        }

        /// <summary>
        /// Turns the pending values into real settings once the table's columns exist. The pending
        /// fields are not cleared, so each call applies them again.
        /// </summary>
        internal void ApplyPendingValues()
        {
            if (this._useExpandColumn!=-1)
            {
                // Goes through the ExpandColumn setter, so the column's table is checked and its
                // index is mirrored into view state.
                this.ExpandColumn = this.Table.Columns[this._useExpandColumn];
            }
            if (this._useParentRootValue!=null)
            {
                // ParentMember reads ChildDataMember, so the lookup uses the column bound to
                // ChildDataMember. The string is converted to that column's type; for example, a
                // column of type Int32 turns "0" into the integer 0.
                GridEXColumn column=this.Table.Columns.GetColumnByDataMember(this.ParentMember);
                if (column!=null)
                {
                    this.ParentRootValue = PropertyValue.ConvertValue(this._useParentRootValue,column.Type );
                }
                else
                {
                    // When no column matches, the value is converted to System.String.
                    this.ParentRootValue = PropertyValue.ConvertValue(this._useParentRootValue, Type.GetType("System.String"));
                }
            }
        }

		#region IJanusXmlLayoutsSupport Members
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is collection.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {                
                return false;
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
            // Each value is written only when it differs from its default. The defaults checked
            // here are the same ones Deserialize falls back to for a missing key.
            if (!this.AllowExpandColumnSwapping)
            {
                writer.AddValue("AllowExpandColumnSwapping", this.AllowExpandColumnSwapping);
            }
            if (this.AutoSizeColumnOnExpand)
            {
                writer.AddValue("AutoSizeColumnOnExpand", this.AutoSizeColumnOnExpand);
            }
            if (!string.IsNullOrEmpty(this.ChildDataMember))
            {
                writer.AddValue("ChildDataMember", this.ChildDataMember);
            }
            if (this._expandColumn!=null)
            {
                // The index is written under "ExpandColumnIndex", which is a different key from
                // the "ExpandColumn" entry kept in view state.
                writer.AddValue("ExpandColumnIndex", this._expandColumn.Index);
            }
            if (this.HierarchicalGroupMode!=HierarchicalGroupMode.ParentRows)
            {
                writer.AddValue("HierarchicalGroupMode", this.HierarchicalGroupMode);
            }
            if (!string.IsNullOrEmpty(this.ParentDataMember))
            {
                writer.AddValue("ParentDataMember", this.ParentDataMember);
            }
            if (this.ParentRootMode != ParentRootMode.UseParentRootValue)
            {
                writer.AddValue("ParentRootMode", this.ParentRootMode);
            }
            if (this.ParentRootValue != null)
            {
                writer.AddValue("ParentRootValue", this.ParentRootValue);
            }            
            if (!this.TreatOrphanRowsAsRoot)
            {
                writer.AddValue("TreatOrphanRowsAsRoot", this.TreatOrphanRowsAsRoot);
            }
		}

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			// Each property is set through its public setter, so restoring a layout also updates
			// the view-state mirror. Missing keys fall back to the defaults that Serialize omits.
			this.AllowExpandColumnSwapping = (bool)JanusLayoutReader.GetPropertyValue( reader, "AllowExpandColumnSwapping", typeof( bool ), true );
			this.AutoSizeColumnOnExpand = (bool)JanusLayoutReader.GetPropertyValue( reader, "AutoSizeColumnOnExpand", typeof( bool ), false );
            // Reads the legacy "ChildMember" key into a local variable; it is applied only by the
            // check after ParentDataMember is read.
            string parentDataMember= (string)JanusLayoutReader.GetPropertyValue( reader, "ChildMember", typeof( string ), string.Empty );
			this.ChildDataMember = (string)JanusLayoutReader.GetPropertyValue( reader, "ChildDataMember", typeof( string ), string.Empty );            
            int expandColumnIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "ExpandColumnIndex", typeof(int), -1);
            // A missing key yields -1. In that case the current expand column is left unchanged
            // rather than cleared.
            if (expandColumnIndex!=-1)
            {
                this.ExpandColumn=this.Table.Columns[expandColumnIndex];
            }
			this.HierarchicalGroupMode = (HierarchicalGroupMode)JanusLayoutReader.GetPropertyValue( reader, "HierarchicalGroupMode", typeof( HierarchicalGroupMode ), HierarchicalGroupMode.ParentRows );
            string parentMember = (string)JanusLayoutReader.GetPropertyValue(reader, "ParentMember", typeof(string), string.Empty);
            this.ParentDataMember = (string)JanusLayoutReader.GetPropertyValue(reader, "ParentDataMember", typeof(string), string.Empty); 
            // Legacy keys are used only when both old names are present and neither new name is.
            // Through the aliases, the old ChildMember value ends up in ParentDataMember and the
            // old ParentMember value ends up in ChildDataMember.
            if (!string.IsNullOrEmpty(parentDataMember) && !string.IsNullOrEmpty(parentMember) && string.IsNullOrEmpty(this.ChildDataMember) && string.IsNullOrEmpty(this.ParentDataMember))
            {
                this.ChildMember = parentDataMember;
                this.ParentMember = parentMember;
            }
			this.ParentRootMode = (ParentRootMode)JanusLayoutReader.GetPropertyValue( reader, "ParentRootMode", typeof( ParentRootMode ), ParentRootMode.UseParentRootValue );
            this.ParentRootValue = JanusLayoutReader.GetPropertyValue( reader, "ParentRootValue", typeof( object ), null );
			// Both orphan keys are applied in turn, and the newer key is read last. Its stored
			// value, or its default of true, is what remains.
			this.TreatOrphanRecordsAsRoot = (bool)JanusLayoutReader.GetPropertyValue( reader, "TreatOrphanRecordsAsRoot", typeof( bool ), true );
			this.TreatOrphanRowsAsRoot = (bool)JanusLayoutReader.GetPropertyValue( reader, "TreatOrphanRowsAsRoot", typeof( bool ), true );
		}
        #endregion

        #region IStateManager Members

        void IStateManager.TrackViewState()
        {
            // The flag is kept even while no bag exists yet, so the ViewState getter can start
            // tracking on a bag it creates later.
            this._isTrackingViewState = true;
            if (this._stateBag != null)
            {
                ((IStateManager)this._stateBag).TrackViewState();
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get { return _isTrackingViewState; }
        }

        object IStateManager.SaveViewState()
        {
            // With no bag created yet, there is nothing to save and null is returned.
            // LoadViewState then ignores that null on the next request.
            if (this._stateBag != null)
            {
                return ((IStateManager)this._stateBag).SaveViewState();
            }
            return null;
        }

        internal void UpdateStateBag()
        {
            // Passes an existing bag to GridEXHelper.SetBagDirty and does nothing when no bag has
            // been created yet.
            if (this._stateBag!=null)
            {
                GridEXHelper.SetBagDirty(this._stateBag);
            }
        }

        /// <summary>
        /// Replays stored entries through the setters so the base class receives the values; the
        /// setters write the same entries again. AllowExpandColumnSwapping and
        /// AutoSizeColumnOnExpand need no step here because their getters read the bag directly.
        /// </summary>
        private void ApplyViewState()
        {
            if (this.ViewState["ChildDataMember"] != null)
            {
                this.ChildDataMember = (string)this.ViewState["ChildDataMember"];
            }
            if (this.ViewState["HierarchicalGroupMode"]!=null)
            {
                this.HierarchicalGroupMode = (HierarchicalGroupMode)this.ViewState["HierarchicalGroupMode"];
            }
            if (this.ViewState["ParentDataMember"] != null)
            {
                this.ParentDataMember = (string)this.ViewState["ParentDataMember"];
            }
            if (this.ViewState["ParentRootMode"]!=null)
            {
                this.ParentRootMode=(ParentRootMode)this.ViewState["ParentRootMode"];
            }
            if (this.ViewState["ParentRootValue"]!=null)
            {
                this.ParentRootValue=this.ViewState["ParentRootValue"];
            }
            if (this.ViewState["TreatOrphanRowsAsRoot"]!=null)
            {
                // Restored through the obsolete alias, which forwards to TreatOrphanRowsAsRoot.
                // Its setter only writes when the value differs from the current one.
                this.TreatOrphanRecordsAsRoot=(bool)this.ViewState["TreatOrphanRowsAsRoot"];
            }
            if (this.ViewState["ExpandColumn"]!=null)
            {
                // Assigns the field directly from the stored index. This skips the table check and
                // the view-state write that the ExpandColumn setter would perform.
                this._expandColumn=this.Table.Columns[(int)this.ViewState["ExpandColumn"]];
            }

        }

		void IStateManager.LoadViewState(object savedState)
		{
			// A null saved state leaves every current value untouched and creates no bag.
			if (savedState==null)
			{
				return;
			}
            ((IStateManager)this.ViewState).LoadViewState(savedState);
            // The bag must be loaded first, because ApplyViewState reads its entries to rebuild
            // the settings.
            this.ApplyViewState();
		}

        #endregion

        /// <summary>
        /// Whether the settings name an expand column of their table.
        /// </summary>
        internal bool HasValidColumn()
        {
            // The setter has already ensured that any assigned column belongs to this table, so
            // only presence is checked here.
            return this.ExpandColumn != null;
        }
    }
}
#endregion
