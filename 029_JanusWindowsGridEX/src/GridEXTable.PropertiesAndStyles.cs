using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Defines the metadata associated with a table in a GridEX object.
	/// </summary>
	public partial class GridEXTable : JanusTableBase, IFormatStyleOwner, IJanusXmlLayoutsSupport
	{

		#region Public properties

		internal bool AllowEditInternal
		{
			get
			{
				if (this.expandableGroupsValue == InheritableBoolean.Default)
				{
					if (this.ParentTable != null)
					{
						return this.ParentTable.AllowEditInternal;
					}
					else if (this.GridEX != null)
					{
						return this.GridEX.GetAllowEdit();
					}
				}
				else if (this.expandableGroupsValue == InheritableBoolean.False)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the message displayed when an empty new row is shown in the grid.
		/// </summary>
		[
		DefaultValue(""),
		Localizable(true),
		Description("The text displayed in an empty new row.")
		]
		public string NewRowInfoText
		{
			get { return this.newRowInfoText; }
			set
			{
				if (this.newRowInfoText != value)
				{
					this.newRowInfoText = value;

					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the property descriptors of the table.
		/// </summary>
		internal PropertyDescriptor[] GetTableProperties(bool requireCategorized, bool balancedCategorized)
		{
			return this.BaseGetProperties(requireCategorized, balancedCategorized);
		}

		internal void RetrieveFields()
		{
			BaseRetrieveFields();
		}

		internal void RetrieveTables()
		{
			BaseRetrieveChildTables();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the table displays a header panel.
		/// </summary>
		[
		DefaultValue(InheritableBoolean.Default),
		Description("Indicates whether a table header should be displayed.")
		]
		public InheritableBoolean TableHeader
		{
			get { return this.tableHeaderValue; }
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (this.tableHeaderValue != value)
				{
					this.tableHeaderValue = value;
					this.OnChanged();
				}
			}
		}

		internal bool TableHeaderInternal
		{
			get
			{
				if (this.tableHeaderValue == InheritableBoolean.Default)
				{
					if (this.ParentTable != null)
					{
						return this.ParentTable.TableHeaderInternal;
					}
					else if (this.GridEX != null)
					{
						return this.GridEX.TableHeaderInternal;
					}
				}
				else if (this.tableHeaderValue == InheritableBoolean.True)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the image list index value of the image displayed on the table header.
		/// </summary>
		[Editor(typeof(Janus.Windows.GridEX.Design.ImageIndexEditor), typeof(UITypeEditor)), DefaultValue(-1), Description("The image list index value of the image displayed on the table header."), TypeConverter(typeof(Janus.Windows.GridEX.Design.ImageIndexConverter))]
		public int ImageIndex
		{
			get { return this.imageIndex; }
			set
			{
				if (value != this.imageIndex)
				{
					if (this.imageIndex != -1)
						this.imageKey = "";
					this.imageIndex = value;
					this.OnChanged();
				}
			}
		}

		internal bool HasImage
		{
			get
			{
				if (this.imageIndex != -1)
					return true;
				if (this.imageKey.Length > 0)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the key of the image displayed on the table header.
		/// </summary>
		[Editor(typeof(Janus.Windows.GridEX.Design.ImageIndexEditor), typeof(UITypeEditor)), DefaultValue(""), Description("The key of the image displayed on the table header."), TypeConverter(typeof(Janus.Windows.GridEX.Design.ImageIndexConverter))]
		public string ImageKey
		{
			get { return this.imageKey; }
			set
			{
				if (value == null)
					value = "";
				if (this.imageKey != value)
				{
					if (value.Length > 0)
						this.imageIndex = -1;
					this.imageKey = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user is allowed to group records in the table.
		/// </summary>
		[
		DefaultValue(true),
		Description("Indicates whether the user can group records in the table.")
		]
		public bool AllowGroup
		{
			get { return this.allowGroup; }
			set { this.allowGroup = value; }
		}

		internal bool HasGroups
		{
			get
			{
				if (Groups.Count > 0) return true;
				return false;
			}
		}

		internal bool HasAnyGroup
		{
			get
			{
				foreach (GridEXTable ch in ChildTables)
					if (ch.HasGroups || ch.HasAnyGroup)
						return true;
				return false;
			}
		}

		internal GridEXTable TableGroupFlat
		{
			get
			{
				if (this.Groups.Count > 0)
				{
					return this;
				}
				else
				{
					if (this.ParentTable != null)
					{
						return this.ParentTable.TableGroupFlat;
					}
					else
						return null;
				}
			}
		}

		internal bool AddHeaders(StringBuilder headersBuilder, char delimiter, char linebreak)
		{
			if (this.cellLayoutMode == Janus.Windows.GridEX.CellLayoutMode.UseColumns)
				return AddSingleColumnHeader(headersBuilder, delimiter, linebreak);
			else
				return AddMultipleColumnHeader(headersBuilder, delimiter, linebreak);
		}

		/// <summary>
		/// adds single column Header to ClipBoard object
		/// </summary>
		private bool AddSingleColumnHeader(StringBuilder headersBuilder, char delimiter, char linebreak)
		{

			if (!this.ShouldDisplayHeaderColumns && !this.TableHeaderInternal)
				return false;

			if (this.TableHeaderInternal)
			{
				headersBuilder.Append(Caption);
				headersBuilder.Append(linebreak);
			}

			if (this.ShouldDisplayHeaderColumns)
			{
				//sorted by position
				GridEXColumn[] cols = new GridEXColumn[Columns.Count];
				foreach (GridEXColumn col in Columns)
					cols[col.Position] = col;

				bool first = true;

				for (int i = 0; i < cols.Length; i++)
					if (cols[i].Visible)
					{
						if (!first)
							headersBuilder.Append(delimiter);
						else
							first = false;
						headersBuilder.Append('"');
						headersBuilder.Append(cols[i].Caption);
						headersBuilder.Append('"');
					}
			}

			return true;
		}

		/// <summary>
		/// adds mutiple column Header to ClipBoard object
		/// </summary>
		private bool AddMultipleColumnHeader(StringBuilder headersBuilder, char delimiter, char linebreak)
		{
			if (!this.TableHeaderInternal && !this.ShouldDisplayHeaderColumns && !this._ShowColumnSetHeaders())
				return false;

			bool isFirstInLine = true;
			if (this.TableHeaderInternal)
			{
				headersBuilder.Append(Caption);
				isFirstInLine = false;
			}

			GridEXColumnSet[] sets = new GridEXColumnSet[columnSetsValue.Count];
			foreach (GridEXColumnSet set in columnSetsValue)
				sets[set.Position] = set;
			{
				//add the headers
				if (this._ShowColumnSetHeaders())
				{


					if (!isFirstInLine)
						headersBuilder.Append(linebreak);
					isFirstInLine = false;

					int c = 0;
					for (int i = 0; i < sets.Length; i++)
						if (sets[i].Visible)
						{
							for (int j = 0; j < c; j++)
							{
								headersBuilder.Append(delimiter);
							}
							headersBuilder.Append(sets[i].Caption);
							c = sets[i].ColumnCount;
						}
				}

			}



			if (this.ShouldDisplayHeaderColumns)
			{
				for (int iRow = 0; iRow < this.ColumnSetRowCount; iRow++)
				{
					if (!isFirstInLine)
						headersBuilder.Append(linebreak);
					else
						isFirstInLine = false;

					bool isFirst = true;
					for (int j = 0; j < sets.Length; j++)
						if (sets[j].Visible)
						{
							for (int iCol = 0; iCol < sets[j].ColumnCount; iCol++)
							{
								if (!isFirst)
									headersBuilder.Append(delimiter);
								else
									isFirst = false;
								GridEXColumn column = sets[j][iRow, iCol];
								if (column != null && column.Visible && column.RowIndex == iRow && column.ColumnIndex == iCol)
								{
									headersBuilder.Append(column.Caption);
								}
							}
						}
				}
			}
			return true;
		}

		/// <summary>
		/// Gets or sets user defined data to associate with a column.
		/// </summary>
		[DefaultValue(null), Description("User defined data to associate with the column."), TypeConverter("System.ComponentModel.StringConverter")]
		public object Tag
		{
			get { return this.tagValue; }
			set { this.tagValue = value; }
		}

		/// <summary>
		/// Gets a collection of GroupTotalRow objects that belong to the table.
		/// </summary>
		[Browsable(false)]
		public GridEXGroupHeaderTotalCollection GroupHeaderTotals
		{
			get { return (GridEXGroupHeaderTotalCollection)this.BaseGroupTotals; }
		}

		/// <summary>
		/// Gets the stored filters for this table.
		/// </summary>
		[Browsable(false)]
		public GridEXStoredFilterCollection StoredFilters
		{
			get { return (GridEXStoredFilterCollection)this.BaseStoredFilters; }
		}

		/// <summary>
		/// Gets or sets the text to display in tool tips for cells that belong to the table.
		/// </summary>
		[DefaultValue(null), Description("The text to display in tool tips for cells that belong to the table.")]
		public string CellToolTipText
		{
			get { return cellToolTipTextValue; }
			set
			{
				cellToolTipTextValue = value;
			}
		}

		internal string CellToolTipTextInternal
		{
			get
			{
				if (this.cellToolTipTextValue == null)
				{
					if (GridEX != null)
						return GridEX.CellToolTipText;
					return "";
				}
				return this.cellToolTipTextValue;
			}
		}

		/// <summary>
		/// Gets or sets the type of tool tip to display when users hover over a cell.
		/// </summary>
		[DefaultValue(CellToolTip.Default), Description("Indicates which tool tip to use in cells that belong to this table.")]
		public CellToolTip CellToolTip
		{
			get
			{
				return this.cellToolTipValue;
			}
			set
			{
				this.cellToolTipValue = value;
			}
		}

		internal CellToolTip CellToolTipInternal
		{
			get
			{
				if (this.cellToolTipValue == CellToolTip.Default)
				{
					if (GridEX != null)
						return GridEX.CellToolTip;
					return CellToolTip.UseCellToolTipText;
				}
				return this.cellToolTipValue;
			}
		}

		internal bool IsChildTable(string s)
		{
			if (DataMember == s)
				return true;
			return ParentTable != null && ParentTable.IsChildTable(s);
		}
		#endregion //Public properties

		#region Self reference members

		/// <summary>
		/// Gets the self referencing settings used by the current table.  
		/// </summary>
		[Browsable(false)]
		public GridEXSelfReferencingSettings SelfReferencingSettings
		{
			get { return (GridEXSelfReferencingSettings)BaseSelfReferencingSettings; }
		}

		internal bool IsSelfReferencingTableInternal
		{
			get { return BaseIsSelfReferencingTable; }
		}

		internal GridEXColumn SelfReferencingExpandColumn
		{
			get
			{
				if (this.IsSelfReferencingTableInternal && BaseActAsSelfReferencingTable)
				{
					if (this.SelfReferencingSettings.ExpandColumn == null)
					{
						//Search for the first visible column
						for (int i = 0; i < this.Columns.Count; i++)
						{
							GridEXColumn c = this.Columns.GetColumnInPosition(i);
							if (c.Visible)
								return c;
						}
						return null;
					}
					return this.SelfReferencingSettings.ExpandColumn;
				}
				return null;
			}

		}

		#endregion Self reference members

		#region Hierarchical members

		/// <summary>
		/// Gets or sets a value that determines the kind of hierarchy that should be used in the child rows of the table.
		/// </summary>
		[DefaultValue(HierarchicalMode.UseChildTables), Description("Determines the kind of hierarchy to use in child rows of the table.")]
		public HierarchicalMode HierarchicalMode
		{
			get { return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(BaseHierarchicalMode); }
			set { BaseHierarchicalMode = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value); this.OnChanged(); }
		}

		/// <summary>
		///	Indicates whether a column can be used for grouping.
		/// </summary>
		/// <param name="column">The column to examine.</param>
		/// <returns>Returns true if grouping can be done.</returns>
		public bool CanGroupBy(GridEXColumn column)
		{
			return CanGroupByField(column);
		}

		/// <summary>
		/// Gets or sets a value that determines what is rendered in row headers.
		/// </summary>
		[DefaultValue(RowHeaderContent.Default), Description("Determines what is rendered in row headers.")]
		public RowHeaderContent RowHeaderContent
		{
			get
			{
				return this.rowHeaderContentValue;
			}
			set
			{
				if (!Enum.IsDefined(typeof(RowHeaderContent), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (this.rowHeaderContentValue != value)
				{
					this.rowHeaderContentValue = value;
					this.OnChanged();
				}
			}
		}

		internal RowHeaderContent RowHeaderContentInternal
		{
			get
			{
				if (this.rowHeaderContentValue == RowHeaderContent.Default)
				{
					if (GridEX != null)
						return GridEX.RowHeaderContent;
					return RowHeaderContent.RowHeaderText;
				}
				return this.rowHeaderContentValue;
			}
		}

		internal bool UseGroupRowSelectorInternal
		{
			get
			{
				if (useGroupRowSelector == InheritableBoolean.Default)
				{
					if (GridEX != null)
						return GridEX.UseGroupRowSelector;
				}
				else if (useGroupRowSelector == InheritableBoolean.True)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether check box selectors are shown in group rows too.
		/// </summary>
		[DefaultValue(InheritableBoolean.Default), Description("Determines whether check box selectors are shown in group rows too.")]
		public InheritableBoolean UseGroupRowSelector
		{
			get { return useGroupRowSelector; }
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (this.useGroupRowSelector != value)
				{
					useGroupRowSelector = value;
					if (GridEX != null)
						GridEX.Relayout();
				}
			}
		}
		#endregion //Hierarchical members

		#region Table sorting members

		internal void SuspendSort()
		{
			BaseSuspendSort();
		}

		internal void ResumeSort()
		{
			BaseResumeSort();
			this.RelayoutGrid();
		}

		// A change of the sort keys re-sorts the rows (Janus.Data) and lays the grid out again, so that the rows are
		// shown in their new order (the grid was painted in the old order until something else repainted it).
		protected override void OnSortSettingsChanged(CollectionChangeType change, JanusSortFieldBase sortField)
		{
			base.OnSortSettingsChanged(change, sortField);
			this.RelayoutGrid();
		}

		private void RelayoutGrid()
		{
			if (this.GridEX != null && this.GridEX.IsHandleCreated)
				this.GridEX.Relayout();
		}

		/// <summary>
		/// This method is called whenever the sort settings are about to change.
		/// It gives the application the possibility to cancel the operation by settings Cancel to true.
		/// </summary>
		/// <param name="change">Defines the type of change.</param>
		/// <param name="sortField">The JanusSortFieldBase object affected by the change.</param>
		/// <returns>A CollectionChangingAction value.</returns>
		protected override CollectionChangingAction OnSortSettingsChanging(CollectionChangeType change, JanusSortFieldBase sortField)
		{
			if (GridEX != null && GridEX.UpdateData() == false)
			{
				return CollectionChangingAction.Cancel;
			}
			return CollectionChangingAction.Continue;
		}

		#endregion //Table sorting members

		#region Table filtering members

		/// <summary>
		/// This method is called when the FilterCondition property changes its value.
		/// </summary>
		protected override void OnFilterConditionChanged()
		{
			base.OnFilterConditionChanged();

			// Handle FilterConditions in GridEX:
			if (GridEX != null)
				GridEX.FilterApply(this);
		}

		#endregion //Table filtering members

		#region Format Styles

		/// <summary>
		/// Gets the format settings used to draw the caption of the table in the 'Group By Box'.
		/// </summary>
		[
		Category("Format Styles"),
		Description("Format settings used to draw the caption of the table in the 'Group By Box'."),
		Editor(typeof(Janus.Windows.GridEX.Design.FormatStylePropertyEditor), typeof(UITypeEditor))
		]
		public GridEXFormatStyle GroupByBoxInfoFormatStyle
		{
			get
			{
				if (this.groupByBoxInfoFormatStyleValue == null)
				{
					this.groupByBoxInfoFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.None);
				}
				return this.groupByBoxInfoFormatStyleValue;
			}
			set
			{
				if (value == null)
				{
					value = new GridEXFormatStyle();
				}
				if (value != this.groupByBoxInfoFormatStyleValue)
				{
					if (value.IsPredefinedFormatStyle())
					{
						if (GridEX == null ||
							GridEX != value.GridEX)
							throw new InvalidOperationException();
					}
					else
					{
						if (value.GridEXTable != null)
							throw new InvalidOperationException();
						value.GridEXTable = this;
					}

					if (this.groupByBoxInfoFormatStyleValue != null && this.groupByBoxInfoFormatStyleValue.GridEXTable == this)
						this.groupByBoxInfoFormatStyleValue.GridEXTable = null;

					this.groupByBoxInfoFormatStyleValue = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the format settings used to draw the rows that belong to the table.
		/// </summary>
		[
		Category("Format Styles"),
		Description("Format settings used to draw cells in rows that belong to the table. "),
		Editor(typeof(Janus.Windows.GridEX.Design.FormatStylePropertyEditor), typeof(UITypeEditor))
		]
		public GridEXFormatStyle RowFormatStyle
		{
			get
			{
				if (this.rowFormatStyleValue == null)
				{
					this.rowFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.None);
				}
				return this.rowFormatStyleValue;
			}
			set
			{
				if (value == null)
				{
					value = new GridEXFormatStyle();
				}
				if (value != this.rowFormatStyleValue)
				{
					if (value.IsPredefinedFormatStyle())
					{
						if (GridEX == null ||
							GridEX != value.GridEX)
							throw new InvalidOperationException();
					}
					else
					{
						if (value.GridEXTable != null)
							throw new InvalidOperationException();
						value.GridEXTable = this;
					}
					if (this.rowFormatStyleValue != null && this.rowFormatStyleValue.GridEXTable == this)
						this.rowFormatStyleValue.GridEXTable = null;

					this.rowFormatStyleValue = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the format settings used to draw row headers that belongs to the table.
		/// </summary>
		[
		Category("Format Styles"),
		Description("Format settings used to draw row headers that belongs to the table."),
		Editor(typeof(Janus.Windows.GridEX.Design.FormatStylePropertyEditor), typeof(UITypeEditor))
		]
		public GridEXFormatStyle RowHeaderFormatStyle
		{
			get
			{
				if (this.rowHeaderFormatStyleValue == null)
				{
					this.rowHeaderFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.None);
				}
				return this.rowHeaderFormatStyleValue;
			}
			set
			{
				if (value == null)
				{
					value = new GridEXFormatStyle();
				}
				if (value != this.rowHeaderFormatStyleValue)
				{
					if (value.IsPredefinedFormatStyle())
					{
						if (GridEX == null ||
							value.GridEX != GridEX)
							throw new InvalidOperationException();
					}
					else
					{
						if (value.GridEXTable != null)
							throw new InvalidOperationException();
						value.GridEXTable = this;
					}
					if (this.rowHeaderFormatStyleValue != null && this.rowHeaderFormatStyleValue.GridEXTable == this)
						this.rowHeaderFormatStyleValue.GridEXTable = null;

					this.rowHeaderFormatStyleValue = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the format settings used to draw column and row headers.
		/// </summary>
		[
		Category("Format Styles"),
		Description("Format settings used to draw column and row headers that belongs to the table."),
		Editor(typeof(Janus.Windows.GridEX.Design.FormatStylePropertyEditor), typeof(UITypeEditor))
		]
		public GridEXFormatStyle HeaderFormatStyle
		{
			get
			{
				if (this.headerFormatStyleValue == null)
				{
					this.headerFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.None);
				}
				return this.headerFormatStyleValue;
			}
			set
			{
				if (value == null)
				{
					value = new GridEXFormatStyle();
				}
				if (value != this.headerFormatStyleValue)
				{
					if (value.IsPredefinedFormatStyle())
					{
						if (GridEX == null ||
							value.GridEX != GridEX)
							throw new InvalidOperationException();
					}
					else
					{
						if (value.GridEXTable != null)
							throw new InvalidOperationException();
						value.GridEXTable = this;
					}
					if (this.headerFormatStyleValue != null && this.headerFormatStyleValue.GridEXTable == this)
						this.headerFormatStyleValue.GridEXTable = null;

					this.headerFormatStyleValue = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the format settings used to draw table headers.
		/// </summary>
		[
		Category("Format Styles"),
		Description("Format settings used to draw table headers."),
		Editor(typeof(Janus.Windows.GridEX.Design.FormatStylePropertyEditor), typeof(UITypeEditor))
		]
		public GridEXFormatStyle TableHeaderFormatStyle
		{
			get
			{
				if (this.tableHeaderFormatStyleValue == null)
				{
					this.tableHeaderFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.None);
				}
				return this.tableHeaderFormatStyleValue;
			}
			set
			{
				if (value == null)
				{
					value = new GridEXFormatStyle();
				}
				if (value != this.tableHeaderFormatStyleValue)
				{
					if (value.IsPredefinedFormatStyle())
					{
						if (GridEX == null ||
							value.GridEX != GridEX)
							throw new InvalidOperationException();
					}
					else
					{
						if (value.GridEXTable != null)
							throw new InvalidOperationException();
						value.GridEXTable = this;
					}
					if (this.tableHeaderFormatStyleValue != null && this.tableHeaderFormatStyleValue.GridEXTable == this)
						this.tableHeaderFormatStyleValue.GridEXTable = null;

					this.tableHeaderFormatStyleValue = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the format settings used to draw alternating rows in the table.
		/// </summary>
		[
		Category("Format Styles"),
		Description("Format settings used to draw alternating rows in the table."),
		Editor(typeof(Janus.Windows.GridEX.Design.FormatStylePropertyEditor), typeof(UITypeEditor))
		]
		public GridEXFormatStyle AlternatingRowFormatStyle
		{
			get
			{
				if (this.alternatingRowFormatStyleValue == null)
				{
					this.alternatingRowFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.None);
				}
				return this.alternatingRowFormatStyleValue;
			}
			set
			{
				if (value == null)
				{
					value = new GridEXFormatStyle();
				}
				if (this.alternatingRowFormatStyleValue != value)
				{
					if (value.IsPredefinedFormatStyle())
					{
						if (GridEX == null ||
							GridEX != value.GridEX)
							throw new InvalidOperationException();
					}
					else
					{
						if (value.GridEXTable != null)
							throw new InvalidOperationException();
						value.GridEXTable = this;
					}
					if (this.alternatingRowFormatStyleValue != null && this.alternatingRowFormatStyleValue.GridEXTable == this)
						this.alternatingRowFormatStyleValue.GridEXTable = null;

					this.alternatingRowFormatStyleValue = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the format settings used to draw group header rows that belong to the table.
		/// </summary>
		[
		Category("Format Styles"),
		Description("Format settings used to draw group header rows that belong to the table."),
		Editor(typeof(Janus.Windows.GridEX.Design.FormatStylePropertyEditor), typeof(UITypeEditor))
		]
		public GridEXFormatStyle GroupRowFormatStyle
		{
			get
			{
				if (this.groupFormatStyle == null)
				{
					this.groupFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.None);
				}
				return this.groupFormatStyle;
			}
			set
			{
				if (value == null)
				{
					value = new GridEXFormatStyle();
				}
				if (this.groupFormatStyle != value)
				{
					if (value.IsPredefinedFormatStyle())
					{
						if (GridEX == null ||
							GridEX != value.GridEX)
							throw new InvalidOperationException();
					}
					else
					{
						if (value.GridEXTable != null)
							throw new InvalidOperationException();
						value.GridEXTable = this;
					}
					if (this.groupFormatStyle != null && this.groupFormatStyle.GridEXTable == this)
						this.groupFormatStyle.GridEXTable = null;

					this.groupFormatStyle = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the format settings used to draw group total rows that belongs to the table.
		/// </summary>
		[
		Category("Format Styles"),
		Description("Format settings used to draw group total rows that belongs to the table."),
		Editor(typeof(Janus.Windows.GridEX.Design.FormatStylePropertyEditor), typeof(UITypeEditor))
		]
		public GridEXFormatStyle GroupTotalRowFormatStyle
		{
			get
			{
				if (this.groupTotalRowFormatStyleValue == null)
				{
					this.groupTotalRowFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.None);
				}
				return this.groupTotalRowFormatStyleValue;
			}
			set
			{
				if (value == null)
				{
					value = new GridEXFormatStyle();
				}
				if (this.groupTotalRowFormatStyleValue != value)
				{
					if (value.IsPredefinedFormatStyle())
					{
						if (GridEX == null ||
							GridEX != value.GridEX)
							throw new InvalidOperationException();
					}
					else
					{
						if (value.GridEXTable != null)
							throw new InvalidOperationException();
						value.GridEXTable = this;
					}
					if (this.groupTotalRowFormatStyleValue != null && this.groupTotalRowFormatStyleValue.GridEXTable == this)
						this.groupTotalRowFormatStyleValue.GridEXTable = null;

					this.groupTotalRowFormatStyleValue = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the format settings used to draw cells in the total row for the table.
		/// </summary>
		[
		Category("Format Styles"),
		Description("Format settings used to draw cells in the total row for the table."),
		Editor(typeof(Janus.Windows.GridEX.Design.FormatStylePropertyEditor), typeof(UITypeEditor))
		]
		public GridEXFormatStyle TotalRowFormatStyle
		{
			get
			{
				if (this.totalRowFormatStyleValue == null)
				{
					this.totalRowFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.None);
				}
				return this.totalRowFormatStyleValue;
			}
			set
			{
				if (value == null)
				{
					value = new GridEXFormatStyle();
				}
				if (this.totalRowFormatStyleValue != value)
				{
					if (value.IsPredefinedFormatStyle())
					{
						if (GridEX == null ||
							GridEX != value.GridEX)
							throw new InvalidOperationException();
					}
					else
					{
						if (value.GridEXTable != null)
							throw new InvalidOperationException();
						value.GridEXTable = this;
					}
					if (this.totalRowFormatStyleValue != null && this.totalRowFormatStyleValue.GridEXTable == this)
						this.totalRowFormatStyleValue.GridEXTable = null;

					this.totalRowFormatStyleValue = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the format settings used to draw cells in the new row(s) that belong to the table.
		/// </summary>
		[
		Category("Format Styles"),
		Description("Format settings used to draw cells in the new row(s) that belong to the table."),
		Editor(typeof(Janus.Windows.GridEX.Design.FormatStylePropertyEditor), typeof(UITypeEditor))
		]
		public GridEXFormatStyle NewRowFormatStyle
		{
			get
			{
				if (this.newRowFormatStyleValue == null)
				{
					this.newRowFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.None);
				}
				return this.newRowFormatStyleValue;
			}
			set
			{
				if (value == null)
				{
					value = new GridEXFormatStyle();
				}
				if (this.newRowFormatStyleValue != value)
				{
					if (value.IsPredefinedFormatStyle())
					{
						if (GridEX == null ||
							value.GridEX != GridEX)
							throw new InvalidOperationException();
					}
					else
					{
						if (value.GridEXTable != null)
							throw new InvalidOperationException();
						value.GridEXTable = this;
					}
					if (this.newRowFormatStyleValue != null && this.newRowFormatStyleValue.GridEXTable == this)
						this.newRowFormatStyleValue.GridEXTable = null;

					this.newRowFormatStyleValue = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the format settings used to draw previews rows under the rows that belongs to the table.
		/// </summary>
		[
		Category("Format Styles"),
		Description("Format settings used to draw previews rows under the rows that belongs to the table."),
		Editor(typeof(Janus.Windows.GridEX.Design.FormatStylePropertyEditor), typeof(UITypeEditor))
		]
		public GridEXFormatStyle PreviewRowFormatStyle
		{
			get
			{
				if (this.previewRowFormatStyleValue == null)
				{
					this.previewRowFormatStyleValue = new GridEXFormatStyle(this, PredefinedStyle.None);
				}
				return this.previewRowFormatStyleValue;
			}
			set
			{
				if (value == null)
				{
					value = new GridEXFormatStyle();
				}
				if (this.previewRowFormatStyleValue != value)
				{
					if (value.IsPredefinedFormatStyle())
					{
						if (GridEX == null ||
							value.GridEX != GridEX)
							throw new InvalidOperationException();
					}
					else
					{
						if (value.GridEXTable != null)
							throw new InvalidOperationException();
						value.GridEXTable = this;
					}
					if (this.previewRowFormatStyleValue != null && this.previewRowFormatStyleValue.GridEXTable == this)
						this.previewRowFormatStyleValue.GridEXTable = null;

					this.previewRowFormatStyleValue = value;
					this.OnChanged();
				}
			}
		}
		#endregion //Format Styles

		#region IFormatStyleOwner Members

		GridEX IFormatStyleOwner.GridEX
		{
			get { return this.GridEX; }
		}

		void IFormatStyleOwner.InvalidateFormatStyleLayout()
		{
			this.OnChanged();
		}

		#endregion //IFormatStyleOwner Members
	}
}
