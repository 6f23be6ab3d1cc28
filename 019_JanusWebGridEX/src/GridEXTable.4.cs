using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security;
using System.Runtime.CompilerServices;
using Janus.Web.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using Janus.Web.Common;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Represents a Table object of an to a GridEX. You can have multiple tables per
	/// GridEX object.
	/// </summary>
	public partial class GridEXTable : JanusTableBase, IFilterConditionOwner, JNSA, IGridEXTableDesigner, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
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
			if (style != null && aw)
			{
				((IStateManager) style).TrackViewState();
				style.r();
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
				if (bd == null)
				{
					bd = new GridEXFormatStyle(this);
					if (aw)
					{
						((IStateManager) bd).TrackViewState();
					}
				}

				return bd;
			}

            set
			{
				if (value == null)
				{
					if (bd != null && bd.apj == this)
					{
						bd.apj = null;
					}
					bd = null;
				}
				else if (bd != value)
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
						if (value.apj != null)
						{
							throw new InvalidOperationException();
						}
						value.apj = this;
					}

					if (bd != null && bd.apj == this)
					{
						bd.apj = null;
					}
					bd = value;
					TrackFormatStyle(bd);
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
				if (bd == null)
				{
					return -1;
				}
				if (bd.apj != this)
				{
					return GridEX.FormatStyles.IndexOf(bd);
				}
				return -1;
			}
			set => cj = value;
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
				if (ck == null)
				{
					ck = new GridEXFormatStyle(this);
					if (aw)
					{
						((IStateManager) ck).TrackViewState();
					}
				}

				return ck;
			}

            set
			{
				if (value == null)
				{
					if (ck != null && ck.apj == this)
					{
						ck.apj = null;
					}

					ck = null;
				}
				else if (ck != value)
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
						if (value.apj != null)
						{
							throw new InvalidOperationException();
						}

						value.apj = this;
					}

					if (ck != null && ck.apj == this)
					{
						ck.apj = null;
					}

					ck = value;
					TrackFormatStyle(ck);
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
				if (ck == null)
				{
					return -1;
				}
				if (ck.apj != this)
				{
					return GridEX.FormatStyles.IndexOf(ck);
				}
				return -1;
			}
			set => cl = value;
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
				if (cm == null)
				{
					cm = new GridEXFormatStyle(this);
					if (aw)
					{
						((IStateManager) cm).TrackViewState();
					}
				}

				return cm;
			}

            set
			{
				if (value == null)
				{
					if (cm != null && cm.apj == this)
					{
						cm.apj = null;
					}
					cm = null;
				}
				else if (cm != value)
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
						if (value.apj != null)
						{
							throw new InvalidOperationException();
						}
						value.apj = this;
					}

					if (cm != null && cm.apj == this)
					{
						cm.apj = null;
					}
					cm = value;
					TrackFormatStyle(cm);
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
				if (cm == null)
				{
					return -1;
				}
				if (cm.apj != this)
				{
					return GridEX.FormatStyles.IndexOf(cm);
				}
				return -1;
			}
			set => cn = value;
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
				if (bc == null)
				{
					bc = new GridEXFormatStyle(this);
					if (aw)
					{
						((IStateManager) bc).TrackViewState();
					}
				}
				return bc;
			}

            set
			{
				if (value == null)
				{
					if (bc != null && bc.apj == this)
					{
						bc.apj = null;
					}
					bc = null;
				}
				else if (bc != value)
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
						if (value.apj != null)
						{
							throw new InvalidOperationException();
						}

						value.apj = this;
					}

					if (bc != null && bc.apj == this)
					{
						bc.apj = null;
					}

					bc = value;
					TrackFormatStyle(bc);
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
				if (bc == null)
				{
					return -1;
				}
				if (bc.apj != this)
				{
					return GridEX.FormatStyles.IndexOf(bc);
				}
				return -1;
			}
			set => co = value;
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
					if (JNSAW.ayq(value) && JNSAW.ayr(value) == Unit.Pixel(18))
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
			if (aw)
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
			if (aw)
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
				if (bm == null)
				{
					bm = new GridEXFormatStyle(this);
					if (aw)
					{
						((IStateManager) bm).TrackViewState();
					}
				}
				return bm;
			}

            set
			{
				if (value == null)
				{
					if (bm != null && bm.apj == this)
					{
						bm.apj = null;
					}
					bm = null;
				}
				else if (bm != value)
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
						if (value.apj != null)
						{
							throw new InvalidOperationException();
						}

						value.apj = this;
					}

					if (bm != null && bm.apj == this)
					{
						bm.apj = null;
					}

					bm = value;
					TrackFormatStyle(bm);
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
				if (bm == null)
				{
					return -1;
				}
				if (bm.apj != this)
				{
					return GridEX.FormatStyles.IndexOf(bm);
				}
				return -1;
			}
			set => cp = value;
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
				if (bn == null)
				{
					bn = new GridEXFormatStyle(this);
					if (aw)
					{
						((IStateManager) bn).TrackViewState();
					}
				}

				return bn;
			}

            set
			{
				if (value == null)
				{
					if (bn != null && bn.apj == this)
					{
						bn.apj = null;
					}
					bn = null;
				}
				else if (bn != value)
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
						if (value.apj != null)
						{
							throw new InvalidOperationException();
						}

						value.apj = this;
					}
					if (bn != null && bn.apj == this)
					{
						bn.apj = null;
					}

					bn = value;
					TrackFormatStyle(bn);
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
				if (bn == null)
				{
					return -1;
				}
				if (bn.apj != this)
				{
					return GridEX.FormatStyles.IndexOf(bn);
				}
				return -1;
			}
			set => cq = value;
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
		internal string ResolveTotalImage()
		{
			if (GridEX.p() || GridEX.o())
			{
				if (!GridEX.n())
				{
					return GridEX.a().a(global::a.asl("ᓜᓞᓖᒗᓐᓒᓏ"));
				}
			}
			string str = TotalImage;

			if (str.Length == 0)
			{
				if (ParentTable != null)
				{
					return ParentTable.ResolveTotalImage();
				}
				return GridEX.l();
			}
			return str;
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
			get => Janus.Web.GridEX.Data.JNSV.a(base.BaseTotalRow);
            set
			{
				base.BaseTotalRow = Janus.Web.GridEX.Data.JNSV.a(value);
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
		private StateBag GetStateBag()
		{
			if (ay == null)
			{
				ay = new StateBag(false);
				if (aw)
				{
					((IStateManager) ay).TrackViewState();
				}
			}
			return ay;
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
				jql.b(GridEX.ControlStyle);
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
				jql.b(GridEX.ControlStyle);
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
				jql.b(GridEX.ControlStyle);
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
				jql.b(GridEX.ControlStyle);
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
				jql.b(GridEX.ControlStyle);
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
				jql.b(GridEX.ControlStyle);
				jql.MergeWith(GroupTotalRowFormatStyle);
				return jql;
			}
			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveGroupTotalRowFormatStyle());
			jqm.MergeWith(GroupTotalRowFormatStyle);
			return jqm;
		}
	}
}
