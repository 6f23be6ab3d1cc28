using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security;
using System.Runtime.CompilerServices;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Represents a Table object of an to a GridEX. You can have multiple tables per
	/// GridEX object.
	/// </summary>
	public partial class GridEXTable : JanusTableBase, IFilterConditionOwner, IGridEXOwner, IGridEXTableDesigner, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
	{
		/// <summary>
		/// Gets or sets a value indicating whether column headers should be drawn again when 
		/// the previous record is from another table.
		/// </summary>
        [Description("Gets or sets a value indicating whether column headers should be drawn again when the previous record is from another table.")]
		[DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean RepeatHeaders
		{
			get
			{
				InheritableBoolean obj = GetStateBag()[global::a.asl("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ")] == null ? InheritableBoolean.Default : (InheritableBoolean)GetStateBag()[global::a.asl("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ")];
				return obj;
			}
            set
			{
				if (! Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new InvalidEnumArgumentException();
				}

				if (value != RepeatHeaders)
				{
					if (value == InheritableBoolean.Default)
					{
						GetStateBag()[global::a.asl("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ")] = null;
					}
					else
					{
						GetStateBag()[global::a.asl("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ")] = value;
					}
				}
			}
		}
		private void TrackFormatStyle(GridEXFormatStyle style)
		{
			if (style != null && this._IsTrackingViewStateTable)
			{
				((IStateManager) style).TrackViewState();
				style.AddStyleAttributesToRenderIfDefined();
			}
		}
		/// <summary>
		/// Gets the GridEXFormatStyle used to render cells in rows that belong to the table.
		/// </summary>
		/// <remarks>This FormatStyle is inherited from the parent GridEX.</remarks>
        [Description("Gets the GridEXFormatStyle used to render cells in rows that belong to the table.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Editor(typeof(FormatStylePropertyEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridEXFormatStyle RowFormatStyle
		{
			get
			{
				if (this.formatStyle2 == null)
				{
					this.formatStyle2 = new GridEXFormatStyle(this);
					if (this._IsTrackingViewStateTable)
					{
						((IStateManager) this.formatStyle2).TrackViewState();
					}
				}

				return this.formatStyle2;
			}

            set
			{
				if (value == null)
				{
					if (this.formatStyle2 != null && this.formatStyle2._owner == this)
					{
						this.formatStyle2._owner = null;
					}
					this.formatStyle2 = null;
				}
				else if (this.formatStyle2 != value)
				{
					if (value.y())
					{
						if (GridEX == null || GridEX != value.R())
						{
							throw new InvalidOperationException();
						}
					}
					else
					{
						if (value._owner != null)
						{
							throw new InvalidOperationException();
						}
						value._owner = this;
					}

					if (this.formatStyle2 != null && this.formatStyle2._owner == this)
					{
						this.formatStyle2._owner = null;
					}
					this.formatStyle2 = value;
					TrackFormatStyle(this.formatStyle2);
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that determines the identifier to the GridEXFormatStyle object 
		/// that is applied to each row in the JanusTable.
		/// </summary>
		/// <remarks>Set this property to -1 (StyleIndex.None) to specify no style.</remarks>
		[DefaultValue(-1)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int RowFormatStyleIndex
		{
			get
			{
				if (this.formatStyle2 == null)
				{
					return -1;
				}
				if (this.formatStyle2._owner != this)
				{
					return GridEX.FormatStyles.IndexOf(this.formatStyle2);
				}
				return -1;
			}
			set => this.index9 = value;
		}
		/// <summary>
		/// Gets the GridEXFormatStyle used to render cells in a hot row.
		/// </summary>
		/// <remarks>This FormatStyle is inherited from the parent GridEX.</remarks>
        [Description("Gets the GridEXFormatStyle used to render cells in a hot row.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(FormatStylePropertyEditor), typeof(UITypeEditor))]
		public GridEXFormatStyle RowHotFormatStyle
		{
			get
			{
				if (this.formatStyle13 == null)
				{
					this.formatStyle13 = new GridEXFormatStyle(this);
					if (this._IsTrackingViewStateTable)
					{
						((IStateManager) this.formatStyle13).TrackViewState();
					}
				}

				return this.formatStyle13;
			}

            set
			{
				if (value == null)
				{
					if (this.formatStyle13 != null && this.formatStyle13._owner == this)
					{
						this.formatStyle13._owner = null;
					}

					this.formatStyle13 = null;
				}
				else if (this.formatStyle13 != value)
				{
					if (value.y())
					{
						if (GridEX == null || GridEX != value.R())
						{
							throw new InvalidOperationException();
						}
					}
					else
					{
						if (value._owner != null)
						{
							throw new InvalidOperationException();
						}

						value._owner = this;
					}

					if (this.formatStyle13 != null && this.formatStyle13._owner == this)
					{
						this.formatStyle13._owner = null;
					}

					this.formatStyle13 = value;
					TrackFormatStyle(this.formatStyle13);
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that determines the identifier to the GridEXFormatStyle object
		/// that is applied to a row when it's hot.
		/// </summary>
		/// <remarks>Set this property to -1 (FormatStyle.None) to specify no style.</remarks>
		[DefaultValue(-1)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int RowHotFormatStyleIndex
		{
			get
			{
				if (this.formatStyle13 == null)
				{
					return -1;
				}
				if (this.formatStyle13._owner != this)
				{
					return GridEX.FormatStyles.IndexOf(this.formatStyle13);
				}
				return -1;
			}
			set => this.index10 = value;
		}
		/// <summary>
		/// Gets the GridEXFormatStyle used to render cells in a pressed row.
		/// </summary>
		/// <remarks>This FormatStyle is inherited from the parent GridEX.</remarks>
        [Description("Gets the GridEXFormatStyle used to render cells in a pressed row.")]
		[Editor(typeof(FormatStylePropertyEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridEXFormatStyle RowPressedFormatStyle
		{
			get
			{
				if (this.formatStyle14 == null)
				{
					this.formatStyle14 = new GridEXFormatStyle(this);
					if (this._IsTrackingViewStateTable)
					{
						((IStateManager) this.formatStyle14).TrackViewState();
					}
				}

				return this.formatStyle14;
			}

            set
			{
				if (value == null)
				{
					if (this.formatStyle14 != null && this.formatStyle14._owner == this)
					{
						this.formatStyle14._owner = null;
					}
					this.formatStyle14 = null;
				}
				else if (this.formatStyle14 != value)
				{
					if (value.y())
					{
						if (GridEX == null || GridEX != value.R())
						{
							throw new InvalidOperationException();
						}
					}
					else
					{
						if (value._owner != null)
						{
							throw new InvalidOperationException();
						}
						value._owner = this;
					}

					if (this.formatStyle14 != null && this.formatStyle14._owner == this)
					{
						this.formatStyle14._owner = null;
					}
					this.formatStyle14 = value;
					TrackFormatStyle(this.formatStyle14);
				}
			}
		}
		internal GridEXFormatStyle ResolveRowPressedFormatStyle() {
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.RowPressedFormatStyle);
				jql.MergeWith(RowPressedFormatStyle);
				return jql;
			}

			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveRowPressedFormatStyle());
			jqm.MergeWith(RowPressedFormatStyle);
			return jqm;
		}
        /// <summary>
        /// Gets or sets a value that determines the identifier that is applied when a row is pressed.
        /// </summary>
        /// <remarks>Set this property to -1 (StyleIndex.None) to specify no style.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(-1)]
		[Browsable(false)]
		public int RowPressedFormatStyleIndex
		{
			get
			{
				if (this.formatStyle14 == null)
				{
					return -1;
				}
				if (this.formatStyle14._owner != this)
				{
					return GridEX.FormatStyles.IndexOf(this.formatStyle14);
				}
				return -1;
			}
			set => this.index11 = value;
		}
		/// <summary>
		/// Gets the GridEXFormatStyle used to draw alternating rows in the table.
		/// </summary>
        [Description("Gets the GridEXFormatStyle used to draw alternating rows in the table.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Editor(typeof(FormatStylePropertyEditor), typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		public GridEXFormatStyle AlternatingRowFormatStyle
		{
			get
			{
				if (this.formatStyle1 == null)
				{
					this.formatStyle1 = new GridEXFormatStyle(this);
					if (this._IsTrackingViewStateTable)
					{
						((IStateManager) this.formatStyle1).TrackViewState();
					}
				}
				return this.formatStyle1;
			}

            set
			{
				if (value == null)
				{
					if (this.formatStyle1 != null && this.formatStyle1._owner == this)
					{
						this.formatStyle1._owner = null;
					}
					this.formatStyle1 = null;
				}
				else if (this.formatStyle1 != value)
				{
					if (value.y())
					{
						if (GridEX == null || GridEX != value.R())
						{
							throw new InvalidOperationException();
						}
					}
					else 
					{
						if (value._owner != null)
						{
							throw new InvalidOperationException();
						}

						value._owner = this;
					}

					if (this.formatStyle1 != null && this.formatStyle1._owner == this)
					{
						this.formatStyle1._owner = null;
					}

					this.formatStyle1 = value;
					TrackFormatStyle(this.formatStyle1);
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that determines the identifier to the GridEXFormatStyle object
		/// that is applied to an alternating row.
		/// </summary>
		/// <remarks>Set this property to -1 (StyleIndex.None) to specify no style.</remarks>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		[DefaultValue(-1)]
		public int AlternatingRowFormatStyleIndex
		{
			get
			{
				if (this.formatStyle1 == null)
				{
					return -1;
				}
				if (this.formatStyle1._owner != this)
				{
					return GridEX.FormatStyles.IndexOf(this.formatStyle1);
				}
				return -1;
			}
			set => this.index12 = value;
		}
		internal InheritableBoolean ResolveRowHeaders()
		{
			InheritableBoolean value = RowHeaders;
	         
			if (value == InheritableBoolean.Default)
			{
				if (ParentTable != null)
				{
					return ParentTable.ResolveRowHeaders();
				}
                      
				return GridEX.RowHeaders;
			}
            
			return value;
		}
        /// <summary>
        /// Gets or sets a value that determines what is rendered in row headers.
        /// </summary>
        [Description("Gets or sets a value that determines what is rendered in row headers.")]
		[DefaultValue(RowHeaderContent.Default)]
		public RowHeaderContent RowHeaderContent
		{
			get
			{
				object obj = GetStateBag()[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ")];
				if (obj != null)
				{
					return (RowHeaderContent) obj;
				}
				return RowHeaderContent.Default;
			}
            set
			{
				if (! Enum.IsDefined(typeof(RowHeaderContent), value))
				{
					throw new InvalidEnumArgumentException();
				}

				if (value != RowHeaderContent)
				{
					if (value == RowHeaderContent.Default)
					{
						GetStateBag()[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ")] = null;
					}
					else
					{
						GetStateBag()[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ")] = value;
					}
				}
			}
		}
		internal RowHeaderContent ResolveRowHeaderContent()
		{
			if (RowHeaderContent == RowHeaderContent.Default)
			{
				if (GridEX != null)
				{
					return GridEX.RowHeaderContent;
				}

				return RowHeaderContent.RowHeaderText;
			}
			return RowHeaderContent;
		}
        /// <summary>
		/// Gets or sets a value indicating whether row headers should be shown 
		/// in rows that belong to the table.
		/// </summary>
        [Description("Gets or sets a value indicating whether row headers should be shown in rows that belong to the table.")]
		[DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean RowHeaders
		{
			get
			{
				InheritableBoolean obj = GetStateBag()[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ")] == null ? InheritableBoolean.Default : (InheritableBoolean) GetStateBag()[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ")];
				return obj;
			}
            set
			{
				if (! Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new InvalidEnumArgumentException();
				}

				if (value != RowHeaders)
				{
					if (value == InheritableBoolean.Default)
					{
						GetStateBag()[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ")] = null;
					}
					else 
					{
						GetStateBag()[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ")] = value;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the width of the row headers that belongs to the table.
		/// </summary>
        [Description("Gets or sets the width of the row headers that belongs to the table.")]
		[DefaultValue(typeof(Unit), "18px")]
		public Unit RowHeaderWidth
		{
			get
			{
				object obj = GetStateBag()[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓀᓒᓍᓝᓑ")];
				if (obj == null)
				{
					if (ResolveRowHeaderContent() == RowHeaderContent.RowHeaderText)
					{
						return Unit.Pixel(18);
					}

					return Unit.Pixel(30);
				}
				return (Unit) obj;
			}

            set
			{
				if (value != RowHeaderWidth)
				{
					if (GridEXHelper.IsPixelUnit(value) && GridEXHelper.GetUnitValue(value) == Unit.Pixel(18) && ResolveRowHeaderContent() == RowHeaderContent.RowHeaderText)
					{
						GetStateBag()[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓀᓒᓍᓝᓑ")] = null;
					}
					else
					{
						GetStateBag()[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓀᓒᓍᓝᓑ")] = value;
					}
				}
			}
		}
        /// <summary>
        /// Gets or sets the height of the rows that belong to the table.
        /// </summary>
        [Description("Gets or sets the height of the rows that belong to the table.")]
		[DefaultValue(typeof(Unit), "")]
		public Unit RowHeight
		{
			get
			{
                return this.RowFormatStyle.Height;
			}

            set
			{
                this.RowFormatStyle.Height = value;
			}
		}
		/// <summary>
		/// Gets a <see cref="GridEXSortKeyCollection">GridEXSortKeyCollection</see> object. This
		/// collection determines the sorting of items inside the table.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		[Browsable(false)]
		public GridEXSortKeyCollection SortKeys => (GridEXSortKeyCollection) base.BaseSortFields;

        /// <summary>
		/// Creates a new instance of the sorting key collection object in
		/// order to be used by the Janus object. This method is intended for internal use.
		/// </summary>
		/// <returns>A new instance of the sorting key collection class. This is the same
		/// object as the one returned by the <see cref="SortKeys">SortKeys</see> property.</returns>
		protected override JanusSortFieldCollectionBase CreateSortFieldCollection()
		{
			GridEXSortKeyCollection jpl = new GridEXSortKeyCollection(this);
			if (this._IsTrackingViewStateTable)
			{
				((IStateManager) jpl).TrackViewState();
			}
			return jpl;
		}
		/// <summary>
		/// Gets a <see cref="GridEXStoredFilterCollection">GridEXStoredFilterCollection</see> 
		/// object. This collection enables you to define a set of filters that users can 
		/// apply in the GridEX.
		/// </summary>
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridEXStoredFilterCollection StoredFilters => (GridEXStoredFilterCollection) base.BaseStoredFilters;

        /// <summary>
		/// Creates the GridEXStoredFilterCollection object used by the table.
		/// </summary>
		/// <returns>A new instance of the JanusStoredFilterCollectionBase class.</returns>
		protected override JanusStoredFilterCollectionBase CreateStoredFiltersCollection()
		{
			GridEXStoredFilterCollection jpz = new GridEXStoredFilterCollection(this);
			if (this._IsTrackingViewStateTable)
			{
				((IStateManager) jpz).TrackViewState();
			}
			return jpz;
		}
		internal InheritableBoolean ResolveTableHeader()
		{
			InheritableBoolean value = TableHeader;
	          
			if (value == InheritableBoolean.Default && ParentTable != null)
			{
				return ParentTable.ResolveTableHeader();
			}
                  
			if (value == InheritableBoolean.Default)
			{
				return GridEX.TableHeaders;
			}

			return value;
		}
        /// <summary>
		/// Gets or sets a value indicating whether a table header should be displayed.
		/// </summary>
        [Description("Gets or sets a value indicating whether a table header should be displayed.")]
		[DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean TableHeader
		{
			get
			{
				InheritableBoolean obj = GetStateBag()[global::a.asl("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛ")] == null ? InheritableBoolean.Default : (InheritableBoolean) GetStateBag()[global::a.asl("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛ")];
				return obj;
			}
            set
			{
				if (! Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new InvalidEnumArgumentException();
				}

				if (value != TableHeader)
				{
					if (value == InheritableBoolean.Default)
					{
						GetStateBag()[global::a.asl("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛ")] = null;
					}
					else
					{
						GetStateBag()[global::a.asl("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛ")] = value;
					}
				}
			}
		}
		/// <summary>
		/// Gets the GridEXFormatStyle object used to draw table headers.
		/// </summary>
		/// <remarks>This FormatStyle is inherited from the parent GridEX.</remarks>
        [Description("Gets the GridEXFormatStyle object used to draw table headers.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Editor(typeof(FormatStylePropertyEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public GridEXFormatStyle TableHeaderFormatStyle
		{
			get
			{
				if (this.formatStyle11 == null)
				{
					this.formatStyle11 = new GridEXFormatStyle(this);
					if (this._IsTrackingViewStateTable)
					{
						((IStateManager) this.formatStyle11).TrackViewState();
					}
				}
				return this.formatStyle11;
			}

            set
			{
				if (value == null)
				{
					if (this.formatStyle11 != null && this.formatStyle11._owner == this)
					{
						this.formatStyle11._owner = null;
					}
					this.formatStyle11 = null;
				}
				else if (this.formatStyle11 != value)
				{
					if (value.y())
					{
						if (GridEX == null || GridEX != value.R())
						{
							throw new InvalidOperationException();
						}
					}
					else
					{
						if (value._owner != null)
						{
							throw new InvalidOperationException();
						}

						value._owner = this;
					}

					if (this.formatStyle11 != null && this.formatStyle11._owner == this)
					{
						this.formatStyle11._owner = null;
					}

					this.formatStyle11 = value;
					TrackFormatStyle(this.formatStyle11);
				}
			}
		}
        /// <summary>
        /// Gets or sets a value that determines the identifier to the GridEXFormatStyle object
        /// that is applied to the table's headers.
        /// </summary>
        /// <remarks>Set this property to -1 (StyleIndex.None) to specify no style.</remarks>
		[DefaultValue(-1)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public int TableHeaderFormatStyleIndex
		{
			get
			{
				if (this.formatStyle11 == null)
				{
					return -1;
				}
				if (this.formatStyle11._owner != this)
				{
					return GridEX.FormatStyles.IndexOf(this.formatStyle11);
				}
				return -1;
			}
			set => this.index13 = value;
		}
		/// <summary>
		/// Gets the GridEXFormatStyle used to draw cells in the total row for the table.
		/// </summary>
		/// <remarks>This FormatStyle is inherited from the parent GridEX.</remarks>
        [Description("Gets the GridEXFormatStyle used to draw cells in the total row for the table.")]
		[Editor(typeof(FormatStylePropertyEditor), typeof(UITypeEditor))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		public GridEXFormatStyle TotalRowFormatStyle
		{
			get
			{
				if (this.formatStyle12 == null)
				{
					this.formatStyle12 = new GridEXFormatStyle(this);
					if (this._IsTrackingViewStateTable)
					{
						((IStateManager) this.formatStyle12).TrackViewState();
					}
				}

				return this.formatStyle12;
			}

            set
			{
				if (value == null)
				{
					if (this.formatStyle12 != null && this.formatStyle12._owner == this)
					{
						this.formatStyle12._owner = null;
					}
					this.formatStyle12 = null;
				}
				else if (this.formatStyle12 != value)
				{
					if (value.y())
					{
						if (GridEX == null || GridEX != value.R())
						{
							throw new InvalidOperationException();
						}
					}
					else
					{
						if (value._owner != null)
						{
							throw new InvalidOperationException();
						}

						value._owner = this;
					}
					if (this.formatStyle12 != null && this.formatStyle12._owner == this)
					{
						this.formatStyle12._owner = null;
					}

					this.formatStyle12 = value;
					TrackFormatStyle(this.formatStyle12);
				}
			}
		}
        /// <summary>
        /// Gets or sets a value that determines the identifier to the GridEXFormatStyle object
        /// that is applied to the total row.
        /// </summary>
        /// <remarks>Set this property to -1 (StyleIndex.None) to specify no style.</remarks>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DefaultValue(-1)]
		[Browsable(false)]
		public int TotalRowFormatStyleIndex
		{
			get
			{
				if (this.formatStyle12 == null)
				{
					return -1;
				}
				if (this.formatStyle12._owner != this)
				{
					return GridEX.FormatStyles.IndexOf(this.formatStyle12);
				}
				return -1;
			}
			set => this.index14 = value;
		}
		/// <summary>
		/// Gets or sets a value indicating the URL of the image to display in a total row.
		/// </summary>
		/// <remarks>If <see cref="TotalImage" /> equals System.String.Empty the image of 
		/// the parent table or of the GridEX will be used.</remarks>
        [Description("Gets or sets a value indicating the URL of the image to display in a total row.")]
		[DefaultValue("")]
		[Editor(typeof(GridEXImageUrlEditor), typeof(UITypeEditor))]
		public string TotalImage
		{
			get
			{
				string str = (string) GetStateBag()[global::a.asl("ᒽᓘᓝᓊᓕᒲᓖᓊᓐᓎ")];
				if (! string.IsNullOrEmpty(str))
				{
					return str;
				}

				return string.Empty;
			}

            set
			{
				if (value != TotalImage)
				{
					if (string.IsNullOrEmpty(value))
					{
						GetStateBag()[global::a.asl("ᒽᓘᓝᓊᓕᒲᓖᓊᓐᓎ")] = null;
					}
					else
					{
						GetStateBag()[global::a.asl("ᒽᓘᓝᓊᓕᒲᓖᓊᓐᓎ")] = value;
					}
				}
			}
		}			
		internal bool AreColumnHeadersVisible()
		{
			InheritableBoolean value = ColumnHeaders;
			if (value == InheritableBoolean.Default && ParentTable != null)
			{
				return ParentTable.AreColumnHeadersVisible();
			}
			if (value == InheritableBoolean.Default)
			{
				return GridEX.ColumnHeaders == InheritableBoolean.True;
			}

			return value == InheritableBoolean.True;
		}
		internal bool AreColumnSetHeadersVisible()
		{
			InheritableBoolean value = ColumnSetHeaders;
			if (value == InheritableBoolean.Default && ParentTable != null)
			{
				return ParentTable.AreColumnSetHeadersVisible();
			}
			if (value == InheritableBoolean.Default)
			{
				return GridEX.ColumnSetHeaders == InheritableBoolean.True;
			}

			return value == InheritableBoolean.True;
		}
		internal bool IsTableHeaderVisible()
		{
			InheritableBoolean value = TableHeader;
			if (value == InheritableBoolean.Default && ParentTable != null)
			{
				return ParentTable.IsTableHeaderVisible();
			}
			if (value == InheritableBoolean.Default)
			{
				return GridEX.TableHeaders == InheritableBoolean.True;
			}

			return value == InheritableBoolean.True;
		}
		internal bool IsTotalRowVisible()
		{
			InheritableBoolean value = TotalRow;
			if (ParentTable != null && value == InheritableBoolean.Default)
			{
				return ParentTable.IsTotalRowVisible();
			}
			if (value == InheritableBoolean.Default)
			{
				return GridEX.TotalRow == InheritableBoolean.True;
			}

			return value == InheritableBoolean.True;
		}
		/// <summary>
		/// Gets or sets a value indicating whether total rows should be displayed for 
		/// the table.
		/// </summary>
        [Description("Gets or sets a value indicating whether total rows should be displayed for the table.")]
		[DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean TotalRow
		{
			get => Janus.Web.GridEX.Data.DataEnumConverter.ConvertOut(base.BaseTotalRow);
            set
			{
				base.BaseTotalRow = Janus.Web.GridEX.Data.DataEnumConverter.ConvertIn(value);
				if (TotalRow != InheritableBoolean.Default)
				{
					GetStateBag()[global::a.asl("ᒽᓘᓝᓊᓕᒻᓘᓠ")] = TotalRow;
				}
				else 
				{
					GetStateBag()[global::a.asl("ᒽᓘᓝᓊᓕᒻᓘᓠ")] = null;
				}
			}
		}
		// Marks all values the table records dirty, so the next SaveViewState writes them even if they were set
		// before tracking began.
		// Marks the table's saved properties, and its child tables', as changed, so that they are all saved: a table
		// made before the grid tracked its state (RetrieveStructure) saves its key and data member this way.
		internal void SetDirty()
		{
			GridEXHelper.SetBagDirty(GetStateBag());
			foreach (GridEXTable child in this.ChildTables)
			{
				child.SetDirty();
			}
		}

		private StateBag GetStateBag()
		{
			if (this.viewState == null)
			{
				this.viewState = new StateBag(false);
				if (this._IsTrackingViewStateTable)
				{
					((IStateManager) this.viewState).TrackViewState();
				}
			}
			return this.viewState;
		}
		internal GridEXFormatStyle ResolveTableHeaderFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.ControlStyle);
				jql.MergeWith(GridEX.HeaderFormatStyle);
				jql.MergeWith(GridEX.TableHeaderFormatStyle);
				jql.MergeWith(TableHeaderFormatStyle);
				return jql;
			}

			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveTableHeaderFormatStyle());
			jqm.MergeWith(TableHeaderFormatStyle);
			return jqm;

		}
	
		internal GridEXFormatStyle ResolveHeaderFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.HeaderFormatStyle);
				jql.MergeControlStyle(GridEX.ControlStyle);
				jql.MergeWith(HeaderFormatStyle);
				return jql;
			}

			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveHeaderFormatStyle());
			jqm.MergeWith(HeaderFormatStyle);
			return jqm;
		}

		internal GridEXFormatStyle ResolveGroupByBoxInfoFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.GroupByBoxInfoFormatStyle);
				jql.MergeControlStyle(GridEX.ControlStyle);
				jql.MergeWith(GroupByBoxInfoFormatStyle);
				return jql;
			}

			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveGroupByBoxInfoFormatStyle());
			jqm.MergeWith(GroupByBoxInfoFormatStyle);
			return jqm;
		}

		internal GridEXFormatStyle ResolveGroupRowFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.GroupRowFormatStyle);
				jql.MergeControlStyle(GridEX.ControlStyle);
				jql.MergeWith(GroupRowFormatStyle);
				return jql;
			}

			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveGroupRowFormatStyle());
			jqm.MergeWith(GroupRowFormatStyle);
			return jqm;
		}

		internal GridEXFormatStyle ResolveGroupIndentFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.GroupIndentFormatStyle);
				jql.MergeControlStyle(GridEX.ControlStyle);
				jql.MergeWith(GroupIndentFormatStyle);
				return jql;
			}

			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveGroupIndentFormatStyle());
			jqm.MergeWith(GroupIndentFormatStyle);
			return jqm;
		}

		internal GridEXFormatStyle ResolveGroupRowIndentJunctionFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.GroupRowIndentJunctionFormatStyle);
				jql.MergeControlStyle(GridEX.ControlStyle);
				jql.MergeWith(GroupRowIndentJunctionFormatStyle);
				return jql;
			}
			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveGroupRowIndentJunctionFormatStyle());
			jqm.MergeWith(GroupRowIndentJunctionFormatStyle);
			return jqm;
		}

		internal GridEXFormatStyle ResolveGroupTotalRowFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.GroupTotalRowFormatStyle);
				jql.MergeControlStyle(GridEX.ControlStyle);
				jql.MergeWith(GroupTotalRowFormatStyle);
				return jql;
			}
			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveGroupTotalRowFormatStyle());
			jqm.MergeWith(GroupTotalRowFormatStyle);
			return jqm;
		}
}
}
