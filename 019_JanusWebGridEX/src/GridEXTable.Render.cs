// Grid-wide settings that the table's renderers read through the table (each is its grid's value), the table's
// render control, and the registry of the style classes its rows and default styles render with.
namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
		internal bool Hierarchical
		{
			get { return this.GridEX.Hierarchical; }
		}

		internal ChildLoadingMode ChildLoadingMode
		{
			get { return this.GridEX.ChildLoadingMode; }
		}

		internal System.Web.UI.WebControls.Unit Indent
		{
			get { return this.GridEX.Indent; }
		}

		internal System.Web.UI.WebControls.Unit GroupIndent
		{
			get { return this.GridEX.GroupIndent; }
		}

		internal GroupRowVisualStyle GroupRowVisualStyle
		{
			get { return this.GridEX.GroupRowVisualStyle; }
		}

		/// <summary>
		/// The control that renders this table and keeps its style classes.
		/// </summary>
		internal GridEXTableControl TableStyles
		{
			get { return this.GetTableControl(); }
		}

		/// <summary>
		/// Whether the table lays its cells out in column sets.
		/// </summary>
		internal bool o()
		{
			return this.HasColumnSetLayout();
		}

		/// <summary>
		/// Sorts the rows of the table and of its child tables by their sort keys again (keys that view state or a
		/// layout gave before the rows were made).
		/// </summary>
		internal void RefreshSorts()
		{
			if (this.SortKeys.Count > 0)
				this.BaseRefreshSort();
			foreach (GridEXTable childTable in this.ChildTables)
				childTable.RefreshSorts();
		}

		internal GridEXTableControl HI()
		{
			return this.GetTableControl();
		}

		internal bool IsEditing()
		{
			return this.GridEX.IsEditing();
		}

		/// <summary>
		/// The styles the grid's tables prepare for a rendering (the grid's internal styles), where the table's
		/// styles stand under keys made from its key.
		/// </summary>
		internal GridEXFormatStyleCollection GetRenderStyles()
		{
			return this.GridEX.InternalFormatStyles;
		}

		/// <summary>
		/// The control that renders this table, with its per-rendering state.
		/// </summary>
		internal GridEXTableControl GetRenderInfo()
		{
			return this.GetTableControl();
		}

		/// <summary>
		/// The row before which the table's column headers are being written (null while none are, or when they
		/// head the table).
		/// </summary>
		internal GridEXRow headersBeforeRow;

		private Janus.Web.GridEX.Internal.StyleClassList styleClasses;

		/// <summary>
		/// The style classes registered for the table's rows and default styles.
		/// </summary>
		internal Janus.Web.GridEX.Internal.StyleClassList StyleClasses
		{
			get
			{
				if (this.styleClasses == null)
				{
					this.styleClasses = new Janus.Web.GridEX.Internal.StyleClassList();
				}
				return this.styleClasses;
			}
		}

		/// <summary>
		/// Registers a style class for the table; the class then knows the control that renders the table.
		/// </summary>
		internal void RegisterStyleClass(Janus.Web.GridEX.Internal.InternalStyleBase styleClass)
		{
			styleClass.GridClass = this.GetTableControl();
			this.StyleClasses.AddStyleClass(styleClass);
			if (styleClass.Owner is GridEXRow)
			{
				this.StyleClasses.Take(styleClass);
			}
		}

		/// <summary>
		/// The registered class of the given kind whose style equals the given one, or null; a row takes the class found.
		/// </summary>
		internal Janus.Web.GridEX.Internal.InternalStyleBase FindStyleClass(StyleType styleType, GridEXFormatStyle formatStyle)
		{
			return this.Taken(this.StyleClasses.GetStyleClass(styleType, formatStyle));
		}

		internal Janus.Web.GridEX.Internal.InternalStyleBase a(StyleType styleType, GridEXFormatStyle formatStyle)
		{
			return this.FindStyleClass(styleType, formatStyle);
		}

		/// <summary>
		/// The registered class of the given kind for rows of the given kind whose style equals the given one, or null;
		/// a row takes the class found.
		/// </summary>
		internal Janus.Web.GridEX.Internal.InternalStyleBase FindRowStyleClass(StyleType styleType, GridEXFormatStyle formatStyle, RowType rowType)
		{
			return this.Taken(this.StyleClasses.GetStyleClass(styleType, formatStyle, rowType));
		}

		private Janus.Web.GridEX.Internal.InternalStyleBase Taken(Janus.Web.GridEX.Internal.InternalStyleBase styleClass)
		{
			if (styleClass != null)
			{
				this.StyleClasses.Take(styleClass);
			}
			return styleClass;
		}

		/// <summary>
		/// A row gives up the class it held (it takes another one).
		/// </summary>
		internal void ReleaseStyleClass(Janus.Web.GridEX.Internal.InternalStyleBase styleClass)
		{
			this.StyleClasses.Release(styleClass);
		}

		internal Janus.Web.GridEX.Internal.InternalStyleBase[] beq(StyleType styleType, GridEXFormatStyle formatStyle)
		{
			return this.StyleClasses.GetStyleClasses(styleType, formatStyle);
		}

		/// <summary>
		/// The number that names a registered class of a row: its place among the table's classes.
		/// </summary>
		internal int GetStyleClassNumber(Janus.Web.GridEX.Internal.InternalStyleBase styleClass, GridEXRow row)
		{
			return this.StyleClasses.IndexOf(styleClass);
		}

		/// <summary>
		/// The width in pixels that the first column of the table's headers takes in addition to its own: the
		/// hierarchical expand column of the records (18 pixels) when the grid shows the table's child tables,
		/// else -1.
		/// </summary>
		internal int GetExpandColumnWidth()
		{
			if (this.GridEX.Hierarchical && this.HierarchicalMode == HierarchicalMode.UseChildTables && this.ChildTables.Count > 0)
			{
				return 18;
			}
			return -1;
		}

		/// <summary>
		/// Whether the table's rows are among the rows the page shows.
		/// </summary>
		internal bool HasRowsInPage()
		{
			GridEXRow[] rows = this.GridEX.IsPagingAllowed() ? this.GridEX.GetRowsInPage() : this.GridEX.GetShownGridRows();
			foreach (GridEXRow row in rows)
			{
				if (row.Table == this)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether the table is a child table of a hierarchical grid, whose rows the page loads with their parents.
		/// </summary>
		internal bool IsHierarchicalChildTable()
		{
			return this.ParentTable != null && this.GridEX.Hierarchical;
		}

		/// <summary>
		/// Whether rows of one of the table's child tables are among the rows the page shows.
		/// </summary>
		internal bool HasChildRowsInPage()
		{
			foreach (GridEXTable childTable in this.ChildTables)
			{
				if (childTable.HasRowsInPage() || childTable.HasChildRowsInPage())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether the table's style sheet comes from the grid's scheme items rather than its own styles.
		/// </summary>
		internal bool UsesSchemeItemsStyle()
		{
			return this.GridEX.HasSchemeItems;
		}

		/// <summary>
		/// Whether the table shows no row headers.
		/// </summary>
		internal bool HasNoRowHeaders()
		{
			return this.ResolveRowHeaders() != InheritableBoolean.True;
		}

		/// <summary>
		/// Whether a date format is one the table's date editors take as it stands: a format of its own (a composite
		/// "{0:...}" format gives its inner part) that formats a date.
		/// </summary>
		internal bool IsDefaultDateValue(ref string format)
		{
			if (string.IsNullOrEmpty(format))
			{
				return false;
			}
			if (format.StartsWith("{0:") && format.EndsWith("}"))
			{
				format = format.Substring(3, format.Length - 4);
			}
			try
			{
				System.DateTime.Today.ToString(format);
				return true;
			}
			catch (System.FormatException)
			{
				return false;
			}
		}

		/// <summary>
		/// The client handler of a check box or expand icon in the table's rows: the given call while the grid is
		/// enabled, none while it is disabled.
		/// </summary>
		internal string RenderCheckEvent(string script)
		{
			return this.GridEX.Enabled ? script : string.Empty;
		}

		/// <summary>
		/// The table's position among the grid's tables, which names its client styles and handlers.
		/// </summary>
		internal int TableStylesIndex
		{
			get { return this.GridEX.Tables.IndexOf(this); }
		}

		/// <summary>
		/// The blank image that keeps the place of an expand icon.
		/// </summary>
		internal string GetBlankImage()
		{
			return this.GridEX.GetWebResourceUrl("blank.gif");
		}

		/// <summary>
		/// The images of the expand icon of a self-referencing row: the grid's expand and collapse images, else its
		/// closed and opened images.
		/// </summary>
		internal string GetCollapseImage()
		{
			return this.GridEX.CollapseImageUrl;
		}

		internal string GetDefaultCollapseImage()
		{
			return this.GridEX.OpenedImageUrl;
		}

		internal string GetExpandImage()
		{
			return this.GridEX.ExpandImageUrl;
		}

		internal string GetDefaultExpandImage()
		{
			return this.GridEX.ClosedImageUrl;
		}

		/// <summary>
		/// The table's cell tool tips: its own setting, else its parent table's, else the grid's.
		/// </summary>
		internal CellToolTip getCellToolTip()
		{
			if (this.CellToolTip != CellToolTip.Default)
			{
				return this.CellToolTip;
			}
			return this.ParentTable != null ? this.ParentTable.getCellToolTip() : this.GridEX.CellToolTip;
		}

		/// <summary>
		/// The tool tip text of the table's cells when they use a tool tip text: its own, else its parent table's,
		/// else the grid's.
		/// </summary>
		internal string getTableToolTipText()
		{
			if (!string.IsNullOrEmpty(this.CellToolTipText))
			{
				return this.CellToolTipText;
			}
			return this.ParentTable != null ? this.ParentTable.getTableToolTipText() : this.GridEX.CellToolTipText;
		}

		/// <summary>
		/// Whether every record of the table that the page shows is checked (and the page shows one).
		/// </summary>
		internal bool AreAllPageRecordsChecked()
		{
			GridEXRow[] rows = this.GridEX.IsPagingAllowed() ? this.GridEX.GetRowsInPage() : this.GridEX.GetShownGridRows();
			bool any = false;
			foreach (GridEXRow row in rows)
			{
				if (row.Table == this && row.RowType == RowType.Record)
				{
					if (!row.IsChecked)
					{
						return false;
					}
					any = true;
				}
			}
			return any;
		}

		/// <summary>
		/// A template column's template changed: the table's rows make their template containers again.
		/// </summary>
		internal void OnTemplateChanged()
		{
			this.InvalidateChildControls(false);
		}

		/// <summary>
		/// The rows' child controls (their template containers) are made again: the grid binds again before it
		/// renders, which makes the rows and their templates anew.
		/// </summary>
		internal void InvalidateChildControls(bool columnTypeChanged)
		{
			if (this.GridEX != null)
			{
				this.GridEX.RequireRebind();
			}
		}

		/// <summary>
		/// The table's columns changed: the order of its visible columns and the widths worked out from them are
		/// worked out again.
		/// </summary>
		internal void EnsureVisibilityOfColumns()
		{
			this.Columns._SortedColumns = null;
			this.GetTableControl().Reset();
		}

		/// <summary>
		/// Whether the table's columns were loaded from view state, so its sort keys and groups find their columns
		/// again by index once the table's own state is loaded.
		/// </summary>
		internal bool columnsLoadedFromViewState;

		/// <summary>
		/// Marks the table's rows to be made again from its data: the grid binds again before it renders.
		/// </summary>
		internal void SetRebind(bool rebind)
		{
			if (rebind && this.GridEX != null)
			{
				this.GridEX.RequireRebind();
			}
		}
	}
}
