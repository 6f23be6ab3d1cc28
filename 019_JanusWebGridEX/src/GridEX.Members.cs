// Members of GridEX that its parts use: the licence fields that InitializeLicense (GridEXclass1.cs) fills, fields
// the parts set and read, and the grid's data source manager.
namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		/// <summary>
		/// The licence validated when the grid is created.
		/// </summary>
		private JNSAU aeh;

		/// <summary>
		/// The design-time timer that shows the trial notice.
		/// </summary>
		private System.Timers.Timer age;

		/// <summary>
		/// The key that locks the licence context while the grid validates its licence.
		/// </summary>
		private static readonly object agf = new object();

		// The keys of the grid's events in its event list.
		private static readonly object EventFormattingRow = new object();
		private static readonly object EventColumnButtonClick = new object();
		private static readonly object EventCustomCallBack = new object();
		private static readonly object EventDoubleClick = new object();
		private static readonly object EventLinkClicked = new object();
		private static readonly object EventSelectionChanged = new object();
		private static readonly object EventRowCheckedChanged = new object();
		private static readonly object EventAddingRecord = new object();
		private static readonly object EventApplyingFilter = new object();
		private static readonly object EventFilterApplied = new object();
		private static readonly object EventRecordAdded = new object();
		private static readonly object EventDeletingRecord = new object();
		private static readonly object EventDeletingRecords = new object();
		private static readonly object EventParseEditValue = new object();
		private static readonly object EventRecordsDeleted = new object();
		private static readonly object EventDropDownCallBack = new object();
		private static readonly object EventDropDown = new object();
		private static readonly object EventSortKeysChanged = new object();
		private static readonly object EventCellUpdated = new object();
		private static readonly object EventUpdatingCell = new object();
		private static readonly object EventRecordUpdated = new object();
		private static readonly object EventUpdatingRecord = new object();
		private static readonly object EventColumnVisibleChanged = new object();
		private static readonly object EventChildSourceRetrieved = new object();
		private static readonly object EventColumnHeaderClick = new object();
		private static readonly object EventColumnMoved = new object();
		private static readonly object EventCurrentLayoutChanged = new object();
		private static readonly object EventCurrentLayoutChanging = new object();
		private static readonly object EventGetNewRow = new object();
		private static readonly object EventGroupByBoxHeaderClick = new object();
		private static readonly object EventGroupsChanged = new object();
		private static readonly object EventGroupsChanging = new object();
		private static readonly object EventLoadingRow = new object();
		private static readonly object EventExpandingRow = new object();
		private static readonly object EventCollapsingRow = new object();
		private static readonly object EventNotInList = new object();
		private static readonly object EventGetCustomPages = new object();
		private static readonly object EventPageCountChanged = new object();
		private static readonly object EventPageSizeChanged = new object();
		private static readonly object EventPageSizeChanging = new object();
		private static readonly object EventPageBlockChanged = new object();
		private static readonly object EventPageBlockChanging = new object();
		private static readonly object EventGetCustomPageData = new object();
		private static readonly object EventPageIndexChanging = new object();
		private static readonly object EventPageIndexChanged = new object();
		private static readonly object EventRetrievingChildSource = new object();
		private static readonly object EventRowCollapsed = new object();
		private static readonly object EventRowExpanded = new object();

		/// <summary>
		/// The number of pages, as the page navigator settings hold it (GetPageCount, GridEX.FormatStyleAndPagingProperties.cs).
		/// </summary>
		internal int PageCount
		{
			get { return this.GetPageCount(); }
		}

		// Fields that the parts set and read under these names and that no part declares.
		private System.Collections.ArrayList pageRanges;
		private System.Collections.ArrayList ago;
		private System.Collections.ArrayList agt;
		private System.Collections.ArrayList ajs;
		private string adw;
		private string adx;
		private bool adu;
		private bool ajn;
		private Janus.Data.JanusRow[] rowsInPage;
		private Janus.Data.JanusRow[] shownRows;
		private GridEXRow[] gridRowsInPage;

		// Backing fields of the format style properties that GridEX.cs does not declare.
		private GridEXFormatStyle _pageNavigatorStyle;
		private GridEXFormatStyle _tableHeaderStyle;
		private GridEXFormatStyle _groupByBoxInfoStyle;
		private GridEXFormatStyle _editorsStyle;
		private GridEXFormatStyle _focusCellStyle;
		private GridEXFormatStyle _groupIndentStyle;
		private GridEXFormatStyle _groupRowIndentJunctionStyle;
		private GridEXFormatStyle _rowHotStyle;
		private GridEXFormatStyle _rowPressedStyle;

		// State the parts keep between calls.
		internal LogicalRowMap activeRows;
		internal System.Text.StringBuilder ahr = new System.Text.StringBuilder();
		private System.Text.StringBuilder ahy = new System.Text.StringBuilder();
		private System.Collections.ArrayList pagesRows;
		private System.Collections.ArrayList ags;
		private System.Collections.ArrayList _pageLimits;
		private System.Collections.ArrayList ahx;
		private System.Collections.IEnumerable agi;
		private object afd;
		private object adt;
		private object agj;
		private object agz;
		private GridEXBuiltInTextList _builtInTexts;
		private System.Web.UI.HtmlControls.HtmlForm _parentForm;
		private Janus.Web.GridEX.Internal.GridEXScheme _scheme;
		private GridEXRow aid;
		private GridEXRow _focusRow;
		private string _clientSideEvents;
		internal string focusCellClassName = "";
		internal string focusRowClassName = "";
		private int ahe = -1;
		private bool agm;
		private bool agl;
		private bool agk;
		private bool ahg;
		private bool? aef;
		internal bool? aeg;
		private bool adv;
		private bool agv;
		// The addresses of the grid's images, worked out on first use.
		private string _openedImageUrl;
		private string _collapseImageUrl;
		private string _closedImageUrl;
		private string _expandImageUrl;
		private string _recordExpandImageUrl;
		private string _recordCollapseImageUrl;
		private string _recordAlignmentImageUrl;
		private GridEXRow[] shownGridRows;
		// The rows shown (shownRows) that shownGridRows was made from.
		private Janus.Data.JanusRow[] shownGridRowsSource;
		// The rows shown (shownRows) that the pages were divided from.
		private Janus.Data.JanusRow[] pagesSource;

		private System.Collections.Hashtable hiddenColumnValues;

		/// <summary>
		/// The values of the hidden columns of each row formatted for the client (SendHiddenColumnsToClient), as
		/// JSON text by the row's data row; made on first use.
		/// </summary>
		internal System.Collections.Hashtable HiddenColumnValues
		{
			get
			{
				if (this.hiddenColumnValues == null)
					this.hiddenColumnValues = new System.Collections.Hashtable();
				return this.hiddenColumnValues;
			}
		}

		private GridEXFormatStyleCollection _internalFormatStyles;
		private bool aet;
		private bool aht;
		private int aci = -1;
		private int ach = -1;
		internal System.Collections.ArrayList _columnsCollection;
		// State of the layout loading (GridEX.ChildControlsAndLayouts.cs).
		private GridEXLayout previousLayout;
		private bool isCurrentLayoutLoadedByCode;
		private bool isLayoutLoading;
		private bool isViewStateTrackingStarted;
		/// <summary>
		/// Whether a layout loads onto the grid's existing structure (the root table, its child tables, columns and
		/// column sets keep their items and take the layout's settings) rather than replacing it.
		/// </summary>
		internal bool isSelectableFields;
		private bool isExpandDropDownsCollectionNeeded;
		private string lastLoadedLayoutString;
		private string lastLoadedQualifiedLayoutString;
		private int aez = -1;
		private object _pendingDataSource;
		private string aff;
		private bool dataMembersStored;
		private string[] storedDataMembers;
		private System.Collections.Hashtable aed;
		private System.Collections.ArrayList ady;
		private System.Collections.ArrayList adz;
		private GridEXRow ail;
		private bool aii;
		private bool aij;
		private bool? _isAjaxCallback;
		private bool isInCallback;
		private string callbackArgument;
		// The calendar pickers of the grid's date columns: the default one and the one that acts as a combo drop-down.
		private CalendarPicker _calendarPicker;
		private CalendarPicker _comboCalendarPicker;
		private GridEXSchemeItemsList _schemeItems;
		private GridEXTemplatePanel[] tnpTemplateContainers;
		private GridEXTemplatePanel[] bnpTemplateContainers;
		private bool aeb;
		private bool akg;
		private bool ajo;
		private bool aic;


		private int pageFirstRow;
		private int pageLastRow;
		private bool aki;

		/// <summary>
		/// Whether the grid may show its rows in pages.
		/// </summary>
		internal bool IsPagingAllowed()
		{
			return this.AllowPaging != AllowPaging.Never;
		}

		/// <summary>
		/// The grid row that shows a bound row: made on first request and kept in the map by bound row.
		/// </summary>
		internal GridEXRow GetGridRow(Janus.Data.JanusRow row)
		{
			if (row == null)
			{
				return null;
			}
			if (this.activeRows == null)
			{
				this.activeRows = new LogicalRowMap(this);
			}
			GridEXRow gridRow = this.activeRows[row];
			if (gridRow == null)
			{
				gridRow = new GridEXRow(row, this);
				this.activeRows.Add(gridRow);
			}
			return gridRow;
		}

		/// <summary>
		/// The grid row of the root table's new row, or null when the grid has no bound rows.
		/// </summary>
		internal GridEXRow NewRow
		{
			get
			{
				Janus.Data.JanusRow row = this.DataSourceManager.JanusNewDataRow;
				return row != null ? this.GetGridRow(row) : null;
			}
		}

		/// <summary>
		/// The grid's resource manager: the class names of its scheme elements and the addresses of its images.
		/// </summary>
		internal Janus.Web.GridEX.Internal.GridEXScheme a()
		{
			return this.ResourceManager();
		}

		/// <summary>
		/// Whether any of the grid's scheme items is customized.
		/// </summary>
		internal bool HasSchemeItems
		{
			get { return this._schemeItems != null && this._schemeItems.IsDirty(); }
		}

		/// <summary>
		/// Writes the parts of the grid that stand outside its rows: the row headers area when the grid shows
		/// row headers.
		/// </summary>
		protected virtual void RenderCommonObjects(System.Web.UI.HtmlTextWriter output)
		{
			if (this.RowHeaders == InheritableBoolean.True)
			{
				this.RenderRowHeaders(output);
			}
		}

		/// <summary>
		/// Whether the browser takes no up-level scripts, so that the grid renders for a down-level client.
		/// </summary>
		internal bool DownLevel
		{
			get { return !Janus.Web.Common.JanusClient.SupportsUpLevelScripts(this); }
		}

		/// <summary>
		/// Hands the rows that the data source selected to the data source manager, which makes the grid's
		/// rows from them (sorted by the tables' sort keys, which view state may have given before the rows were
		/// made), drops the rows kept from an earlier binding and makes the child controls for them, then divides
		/// the new rows into pages (keeping the current page while it still exists).
		/// </summary>
		protected override void PerformDataBinding(System.Collections.IEnumerable data)
		{
			base.PerformDataBinding(data);
			this.agi = data;
			this.DataSourceManager.RootList = data as System.Collections.IList;
			if (this.RootTable != null)
				this.RootTable.RefreshSorts();
			// The root of a self-referencing table starts collapsed, as its records do: it is expanded, so that
			// the records at the top of the tree show.
			if (this.RootTable != null && this.RootTable.IsSelfReferencing() && this.DataSourceManager.RootRow != null)
				this.DataSourceManager.RootRow.Expanded = true;
			this.RestoreExpandedStates();
			this.RestoreCheckedStates(this.DataSourceManager.RootRow);
			this.shownRows = null;
			this.ClearPageRows();
			this.CreateBoundChildControls();
			this.DividePages(false);
			// The selection read back from view state finds its rows, which then read as selected.
			if (this._selectedItems != null)
			{
				foreach (GridEXSelectedItem item in this._selectedItems)
					item.FindRow();
			}
		}

		/// <summary>
		/// Raises RecordAdded or RecordUpdated for a row whose edited values UpdateData has written (after
		/// AddingRecord or UpdatingRecord let it through, AllowRowUpdate), and hands the row to the grid's data source control
		/// as posted edits do (InsertIntoDataSource, UpdateDataSource).
		/// </summary>
		private void CommitUpdatedRow(GridEXRow row)
		{
			if (row.RowType == RowType.NewRecord)
			{
				this.OnRecordAdded(new RowActionEventArgs(row));
				this.InsertIntoDataSource(row);
			}
			else
			{
				this.OnRecordUpdated(new RowActionEventArgs(row));
				this.UpdateDataSource(row);
			}
		}

		/// <summary>
		/// Adds the record that a posted row element describes: the grid row its Row attribute names takes the
		/// cell values it carries in the table its Table attribute names (AddRecord), as UpdateRecord does for an
		/// edited row.
		/// </summary>
		private void AddPostedRecord(System.Xml.XmlNode r)
		{
			System.Xml.XmlAttribute table = r.Attributes["Table"];
			if (table == null || table.Value.Length == 0)
				throw new System.Exception("Invalid/Missing Layout.Table attribute.");
			System.Xml.XmlAttribute row = r.Attributes["Row"];
			if (row == null || row.Value.Length == 0)
				throw new System.Exception("Invalid/Missing Layout.Row attribute.");
			GridEXRow newRow = this.RowMap.GetRow(row.Value);
			if (newRow == null)
				throw new System.Exception("No row with position");
			this.AddRecord(r, newRow, this.Tables.GetTable(table.Value));
		}

		/// <summary>
		/// Drops the rows the grid kept from the data source manager's earlier rows (the flat row list and the page
		/// ranges) when the manager makes its rows again, so that the next rendering or callback works them out anew.
		/// </summary>
		internal void CancelPendingCallbacks()
		{
			this.shownRows = null;
			this.ClearPageRows();
		}

		/// <summary>
		/// Whether the page handles RetrievingChildSource, so that child rows come from the sources it gives.
		/// </summary>
		internal bool akd
		{
			get { return this.Events[EventRetrievingChildSource] != null; }
		}

		/// <summary>
		/// Binds the grid if a binding is still due, prepares the root table's control and those of its child
		/// tables for rendering, and registers the grid for its postback data and events (and for callbacks when
		/// it works by callbacks).
		/// </summary>
		protected override void OnPreRender(System.EventArgs e)
		{
			this.EnsureDataBound();
			if (this.RootTable != null)
				this.RootTable.HI().PrepareRender();
			base.OnPreRender(e);
			if (this.Page == null)
				return;
			this.Page.ClientScript.GetPostBackEventReference(this, "");
			if (this.OperationMode == OperationMode.CallBack)
				this.Page.ClientScript.GetCallbackEventReference(this, "", "", "");
			this.Page.RegisterRequiresPostBack(this);
			this.Page.RegisterRequiresRaiseEvent(this);
		}

		/// <summary>
		/// Writes the root table's control, which renders the rows, between the top and bottom page navigators
		/// when the grid pages, then the grid's other child controls (the drop-downs): the page navigators write
		/// their template containers themselves.
		/// </summary>
		protected override void RenderContents(System.Web.UI.HtmlTextWriter writer)
		{
			this.PageNavigatorSettings.RenderNavigator(writer, true);
			if (this.RootTable != null)
			{
				this.RootTable.GetTableControl().RenderControl(writer);
			}
			this.PageNavigatorSettings.RenderNavigator(writer, false);
			foreach (System.Web.UI.Control child in this.Controls)
			{
				if (!(child is GridEXTemplatePanel) && !(child is GridEXPageNavigatorTemplate))
					child.RenderControl(writer);
			}
		}

		/// <summary>
		/// Whether this grid is the list of a drop-down.
		/// </summary>
		internal bool x()
		{
			return this is GridEXDropDown;
		}

		/// <summary>
		/// The current page (1 for the first).
		/// </summary>
		internal int GetCurrentPage()
		{
			return this.NavigatorPageIndex;
		}

		internal void SetCurrentPage(int page)
		{
			this.NavigatorPageIndex = page;
		}

		/// <summary>
		/// The number of rows that the pages share.
		/// </summary>
		internal int GetPagedRowCount()
		{
			return this.GetShownRows().Length;
		}

		/// <summary>
		/// The number of pages.
		/// </summary>
		internal int g()
		{
			return this.GetPageCount();
		}

		/// <summary>
		/// The number of pages in a block of the page navigator.
		/// </summary>
		internal int h()
		{
			return this.GetPageBlockSize();
		}

		/// <summary>
		/// The number of rows in a page.
		/// </summary>
		internal int i()
		{
			return this.GetPageSize();
		}

		/// <summary>
		/// Stores the number of pages that the page ranges make.
		/// </summary>
		internal void SetPageCount(int pageCount)
		{
			this.PageNavigatorSettings.InternalSetPageData("PageCount", pageCount);
		}

		/// <summary>
		/// The position of the first row in the current page.
		/// </summary>
		internal int GetPageFirstRow()
		{
			return this.pageFirstRow;
		}

		internal void SetPageFirstRow(int position)
		{
			this.pageFirstRow = position;
		}

		/// <summary>
		/// The position of the last row in the current page.
		/// </summary>
		internal int GetPageLastRow()
		{
			return this.pageLastRow;
		}

		internal void SetPageLastRow(int position)
		{
			this.pageLastRow = position;
		}

		private GridEXRowMap rowMap;

		/// <summary>
		/// The map between the grid's rows and the bound rows they show, created on first use.
		/// </summary>
		internal GridEXRowMap RowMap
		{
			get
			{
				if (this.rowMap == null)
				{
					this.rowMap = new GridEXRowMap(this);
				}
				return this.rowMap;
			}
		}

		/// <summary>
		/// Whether the grid tracks view state, so that the tables, columns and conditions its data source
		/// manager creates track theirs too.
		/// </summary>
		internal bool ViewStateEnabled
		{
			get { return this.IsTrackingViewState; }
		}

		/// <summary>
		/// The manager of the grid's bound rows, created on first use.
		/// </summary>
		internal Janus.Web.GridEX.Data.DataSourceManager DataSourceManager
		{
			get
			{
				if (this._gridDataBinder == null)
				{
					this.CreateDataBinder();
				}
				return this._gridDataBinder;
			}
		}
	
		/// <summary>
		/// Whether a field holds a list of child rows (a list or list source other than a byte array), which
		/// becomes a child table rather than a column.
		/// </summary>
		internal bool IsList(System.ComponentModel.PropertyDescriptor property)
		{
			return this.IsList(property.PropertyType);
		}

		internal bool IsList(System.Type type)
		{
			return (typeof(System.Collections.IList).IsAssignableFrom(type) || typeof(System.ComponentModel.IListSource).IsAssignableFrom(type))
				&& type != typeof(byte[]);
		}

		/// <summary>
		/// Whether the page was requested by an iPad, where the grid's box does not hide what overflows it.
		/// </summary>
		internal bool isIPad()
		{
			System.Web.HttpContext context = this.Context;
			string agent = context != null ? context.Request.UserAgent : null;
			return agent != null && agent.IndexOf("iPad", System.StringComparison.OrdinalIgnoreCase) >= 0;
		}

		/// <summary>
		/// Makes a bindable list of the rows a page gives for a child table as a sequence of objects or of data
		/// rows: a view of a table named after the child table's data member, with the data rows' columns or a
		/// column for each property of the objects, and a row for each item (null when the sequence is empty).
		/// </summary>
		private System.Collections.IList ObjectsToDataTable(object source, GridEXTable childTable)
		{
			System.Data.DataTable table = null;
			System.ComponentModel.PropertyDescriptorCollection properties = null;
			foreach (object item in (System.Collections.IEnumerable)source)
			{
				System.Data.DataRow dataRow = item as System.Data.DataRow;
				if (dataRow != null)
				{
					if (table == null)
					{
						table = dataRow.Table.Clone();
						table.TableName = childTable.DataMember;
					}
					table.ImportRow(dataRow);
					continue;
				}
				if (table == null)
				{
					table = new System.Data.DataTable(childTable.DataMember);
					properties = System.ComponentModel.TypeDescriptor.GetProperties(item);
					foreach (System.ComponentModel.PropertyDescriptor property in properties)
						table.Columns.Add(property.Name, System.Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
				}
				System.Data.DataRow row = table.NewRow();
				foreach (System.ComponentModel.PropertyDescriptor property in properties)
					row[property.Name] = property.GetValue(item) ?? System.DBNull.Value;
				table.Rows.Add(row);
			}
			return table == null ? null : table.DefaultView;
		}

		private System.Collections.Hashtable clientFeatures;

		/// <summary>
		/// The client-side features (editors, progressive search, focus rectangles) that the grid's script provides
		/// for the rendering, by name; the tables mark those their columns use.
		/// </summary>
		internal System.Collections.Hashtable HE()
		{
			if (this.clientFeatures == null)
			{
				this.clientFeatures = new System.Collections.Hashtable();
			}
			return this.clientFeatures;
		}

		/// <summary>
		/// Whether the grid takes the look of the Windows theme (its Default visual style), with larger check boxes.
		/// </summary>
		internal bool IsXPStyle()
		{
			return this.VisualStyle == VisualStyle.Default;
		}

		/// <summary>
		/// Whether the first column of the row's table also stands over the table's hierarchical expand column
		/// (GridEXTable.GetExpandColumnWidth), so its cells take that column's width too.
		/// </summary>
		internal bool IsColumnHeaderSelected(GridEXRow row)
		{
			return row != null && row.Table.GetExpandColumnWidth() != -1;
		}

		/// <summary>
		/// The width in pixels of the hierarchical expand column of a grid that shows child tables, else -1.
		/// </summary>
		internal int GetHeaderbarColumnIndent()
		{
			return this.Hierarchical && this.RootTable.HierarchicalMode == HierarchicalMode.UseChildTables ? 18 : -1;
		}

		/// <summary>
		/// The child rows of a child-table row that belong to the given table.
		/// </summary>
		internal Janus.Data.JanusRow[] GetChildRowsOfTable(Janus.Data.JanusTableRow tableRow, GridEXTable table)
		{
			System.Collections.ArrayList rows = new System.Collections.ArrayList();
			foreach (Janus.Data.JanusRow row in tableRow.GetChildRows())
			{
				if (row.Table == table)
				{
					rows.Add(row);
				}
			}
			return (Janus.Data.JanusRow[])rows.ToArray(typeof(Janus.Data.JanusRow));
		}

		/// <summary>
		/// The checked child rows of a child-table row that belong to the given table.
		/// </summary>
		internal Janus.Data.JanusRow[] GetCheckedChildRowsOfTable(Janus.Data.JanusTableRow tableRow, GridEXTable table)
		{
			System.Collections.ArrayList rows = new System.Collections.ArrayList();
			foreach (Janus.Data.JanusRow row in this.GetChildRowsOfTable(tableRow, table))
			{
				if (row.IsChecked)
				{
					rows.Add(row);
				}
			}
			return (Janus.Data.JanusRow[])rows.ToArray(typeof(Janus.Data.JanusRow));
		}

		/// <summary>
		/// Whether the grid is bound: its data source manager holds the bound rows.
		/// </summary>
		internal bool IsDataBound
		{
			get { return this._gridDataBinder != null && (object)this._gridDataBinder.RootRow != null; }
		}

		/// <summary>
		/// Whether a field is left out of a retrieved structure: a row-state field (IsDataRowStateType).
		/// </summary>
		internal bool IsExcluded(System.ComponentModel.PropertyDescriptor property)
		{
			return GridEX.IsDataRowStateType(property.PropertyType);
		}

		internal bool IsExcluded(System.Type type)
		{
			return GridEX.IsDataRowStateType(type);
		}

		/// <summary>
		/// Whether a field's type has no column kind in the grid: binary data (IsByteArrayType).
		/// </summary>
		internal bool IsUnsupportedType(System.Type type)
		{
			return GridEX.IsByteArrayType(type);
		}

		/// <summary>
		/// Connects the grid to its new root table: the rows it made for the old one are dropped, so they are made
		/// anew for the new table.
		/// </summary>
		private void ConnectRootTable()
		{
			this.shownGridRows = null;
			this.GetActiveRows().Clear();
		}

		/// <summary>
		/// The address of one of the grid's client scripts, served from its resources.
		/// </summary>
		internal string GetUrl(string scriptName)
		{
			return this.Page.ClientScript.GetWebResourceUrl(typeof(GridEX), string.Format("Janus.Web.GridEX.Scripts.{0}", scriptName));
		}

		/// <summary>
		/// The name of the built-in image of a drop-down button.
		/// </summary>
		internal static readonly string DropDownButtonImageResource = "jsDropDown.gif";

		/// <summary>
		/// The image of the calendar popup's drop-down button: the grid's DropDownButtonImage, else the built-in one.
		/// </summary>
		internal string GetCalendarDropDownButtonImage()
		{
			return string.IsNullOrEmpty(this.DropDownButtonImage) ? this.GetWebResourceUrl(GridEX.DropDownButtonImageResource) : this.ResolveClientUrl(this.DropDownButtonImage);
		}
	}
}
