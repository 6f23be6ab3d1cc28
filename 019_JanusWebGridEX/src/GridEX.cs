using System;
using System.Globalization;
using System.Drawing.Design;
using System.Reflection;
using System.Collections;
using Janus.Web.GridEX.Data;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;
using Janus.Web.GridEX.Design;
using System.Web;
using System.Collections.Generic;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Web.GridEX.Internal;
using System.Web.UI.Design;
using System.Security.Permissions;
using System.ComponentModel.Design;
using Janus.Data;
using System.Timers;
using System.Text;
namespace Janus.Web.GridEX
{
	/// <summary>
	/// Represents an interactive table bound to a data source.
	/// </summary>
	[Designer(typeof(GridEXDesigner))]
	[DefaultProperty("DataSourceID")]
	[DefaultEvent("FormattingRow")]
	[ControlBuilder(typeof(JNSAA))]
	[ParseChildren(false)]
	[PersistChildren(false)]
	[ToolboxData("<{0}:GridEX runat=server></{0}:GridEX>")]
	[LicenseProvider(typeof(JNSBR))]
	public partial class GridEX : DataBoundControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, IGridEXOwner, IJanusControl, IJanusXmlLayoutsSupport, ICallbackEventHandler {
		/// <summary>
		/// The filter row position
		/// </summary>
		public const int filterRowPosition = -2;
		/// <summary>
		/// The _cell style width
		/// </summary>
		private readonly int _cellStyleWidth = 32;
		/// <summary>
		/// The wid
		/// </summary>
		internal int wid = -1;
		/// <summary>
		/// The hei
		/// </summary>
		internal int hei = -1;
		/// <summary>
		/// Represents the cell styles
		/// </summary>
		private GridEXFormatStyle cellStyles;
		/// <summary>
		/// The _empty data row style
		/// </summary>
		private GridEXFormatStyle _emptyDataRowStyle;
		/// <summary>
		/// The _filter row style
		/// </summary>
		private GridEXFormatStyle _filterRowStyle;
		/// <summary>
		/// The _group row style
		/// </summary>
		private GridEXFormatStyle _groupRowStyle;
		/// <summary>
		/// The _group total row style
		/// </summary>
		private GridEXFormatStyle _groupTotalRowStyle;
		/// <summary>
		/// The _filter row button style
		/// </summary>
		private GridEXFormatStyle _filterRowButtonStyle;
		/// <summary>
		/// The _new row style
		/// </summary>
		private GridEXFormatStyle _newRowStyle;
		/// <summary>
		/// The _preview row style
		/// </summary>
		private GridEXFormatStyle _previewRowStyle;
		/// <summary>
		/// The _record navigator style
		/// </summary>
		private GridEXFormatStyle _recordNavigatorStyle;
		/// <summary>
		/// The _selected inactive style
		/// </summary>
		private GridEXFormatStyle _selectedInactiveStyle;
		/// <summary>
		/// The _selected style
		/// </summary>
		private GridEXFormatStyle _selectedStyle;
		/// <summary>
		/// The _total row style
		/// </summary>
		private GridEXFormatStyle _totalRowStyle;
		/// <summary>
		/// The _empty data row display mode
		/// </summary>
		private GridEXFormatStyle _emptyDataRowDisplayMode;
		/// <summary>
		/// The _header style
		/// </summary>
		private GridEXFormatStyle _headerStyle;
		/// <summary>
		/// The _row style
		/// </summary>
		private GridEXFormatStyle _rowStyle;
		/// <summary>
		/// The _alternating row style
		/// </summary>
		private GridEXFormatStyle _alternatingRowStyle;
		/// <summary>
		/// The _group by box style
		/// </summary>
		private GridEXFormatStyle _groupByBoxStyle;
		/// <summary>
		/// The _scroll bars
		/// </summary>
		private GridEXScrollBarFormatStyle _scrollBars;
		/// <summary>
		/// The _styles
		/// </summary>
		private GridEXFormatStyleCollection _styles;
		/// <summary>
		/// The _drop down list
		/// </summary>
		private GridEXDropDownCollection _dropDownList;
		/// <summary>
		/// The _selected items
		/// </summary>
		private GridEXSelectedItemCollection _selectedItems;
		/// <summary>
		/// The _client events
		/// </summary>
		private GridEXClientEvents _clientEvents;
		/// <summary>
		/// The _root row
		/// </summary>
		internal GridEXRow _rootRow;
		/// <summary>
		/// The _tables
		/// </summary>
		private GridEXTableCollection _tables;
		/// <summary>
		/// The _current row
		/// </summary>
		internal GridEXRow _currentRow;
		/// <summary>
		/// The _record navigator
		/// </summary>
		private GridEXRow _recordNavigator;
		/// <summary>
		/// The _page navigator template
		/// </summary>
		internal GridEXPageNavigatorTemplate _pageNavigatorTemplate;
		/// <summary>
		/// The caption template
		/// </summary>
		internal GridEXTemplatePanel[] captionTemplate;
		/// <summary>
		/// The footer template
		/// </summary>
		internal GridEXTemplatePanel[] footerTemplate;
		/// <summary>
		/// The _focused row
		/// </summary>
		internal GridEXRow _focusedRow;
		/// <summary>
		/// The allow client side filtering
		/// </summary>
		internal bool allowClientSideFiltering;
		/// <summary>
		/// The _call back state
		/// </summary>
		private string _callBackState;
		/// <summary>
		/// The _flat data
		/// </summary>
		private object _flatData;
		/// <summary>
		/// The _call back
		/// </summary>
		internal bool _callBack;
		/// <summary>
		/// The _call back data bound
		/// </summary>
		internal bool _callBackDataBound;
		/// <summary>
		/// The callback funtion
		/// </summary>
		private string callbackFuntion = string.Empty;
		/// <summary>
		/// The _error
		/// </summary>
		private string _error = string.Empty;
		/// <summary>
		/// The column descending indexes.
		/// </summary>
		private ArrayList colDescendingIndexes;
		/// <summary>
		/// The splitted html no encoded fields.
		/// </summary>
		private ArrayList splittedHtmlNoEncodedFields;
		/// <summary>
		/// The sb call back
		/// </summary>
		private StringBuilder sbCallBack;
		/// <summary>
		/// The data flat
		/// </summary>
		internal bool dataFlat;
		/// <summary>
		/// The use df
		/// </summary>
		internal bool useDF;
		/// <summary>
		/// The call back server data
		/// </summary>
		private Hashtable callBackServerData;
		/// <summary>
		/// The control state
		/// </summary>
		private Hashtable controlState;
		/// <summary>
		/// The _allow edit
		/// </summary>
		internal object _allowEdit;
		/// <summary>
		/// The _allow delete
		/// </summary>
		internal object _allowDelete;
		/// <summary>
		/// The _inline editing control
		/// </summary>
		private JNSAU _inlineEditingControl;
		/// <summary>
		/// The _infinite paging data loaded
		/// </summary>
		internal object _infinitePagingDataLoaded;
		/// <summary>
		/// The _need page count
		/// </summary>
		internal object _needPageCount;
		/// <summary>
		/// The is group organized
		/// </summary>
		internal bool isGroupOrganized;
		/// <summary>
		/// The have child tables
		/// </summary>
		internal bool haveChildTables;
		/// <summary>
		/// The is hierarchical
		/// </summary>
		internal bool isHierarchical;
		/// <summary>
		/// The grid data binder.
		/// </summary>
		private Janus.Web.GridEX.Data.DataSourceManager _gridDataBinder;
		/// <summary>
		/// The _callback rendered
		/// </summary>
		internal bool _callbackRendered;
		/// <summary>
		/// The _partial rendering
		/// </summary>
		internal bool _partialRendering;
		/// <summary>
		/// The _state loaded
		/// </summary>
		internal bool _stateLoaded;
		/// <summary>
		/// The _layout
		/// </summary>
		private GridEXLayout _layout;
		/// <summary>
		/// The _load state
		/// </summary>
		private string _loadState;
		/// <summary>
		/// The _save state
		/// </summary>
		private string _saveState;
		/// <summary>
		/// The _call back update state
		/// </summary>
		private string _callBackUpdateState;
		/// <summary>
		/// The _initial state update
		/// </summary>
		private string _initialStateUpdate;
		/// <summary>
		/// The _row height
		/// </summary>
		internal int _rowHeight = -1;
		/// <summary>
		/// The _call back client templates
		/// </summary>
		private GridEXCallBackClientSideTemplates _callBackClientTemplates;
		/// <summary>
		/// The item separator
		/// </summary>
		private string itemSeparator = global::a.asl("ᒥᓝᓊᓋᓕᓎᒉᓑᓎᓒᓐᓑᓝᒦᒋᒚᒙᒙᒎᒋᒉᓠᓒᓍᓝᓑᒦᒋᒚᒙᒙᒎᒋᒉᓌᓎᓕᓕᓙᓊᓍᓍᓒᓗᓐᒦᒋᒙᒋᒉᓌᓎᓕᓕᓜᓙᓊᓌᓒᓗᓐᒦᒋᒙᒋᒧᒥᓝᓛᒧᒥᓝᓍᒉᓜᓝᓢᓕᓎᒦᒋᓟᓎᓛᓝᓒᓌᓊᓕᒖᓊᓕᓒᓐᓗᒣᓖᓒᓍᓍᓕᓎᒤᓑᓎᓒᓐᓑᓝᒣᒚᒙᒙᒎᒤᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗᒣᓕᓎᓏᓝᒤᒋᒧᒥᓒᓖᓐᒉᓜᓛᓌᒦᒋᓤᒚᓦᒋᒉᓊᓕᓒᓐᓗᒦᒋᓕᓎᓏᓝᒋᒉᓑᓜᓙᓊᓌᓎᒦᒋᒜᒋᒉᓟᓜᓙᓊᓌᓎᒦᒋᒜᒋᒉᒘᒧᒥᒘᓝᓍᒧᒥᓝᓍᒉᓜᓝᓢᓕᓎᒦᒋᓟᓎᓛᓝᓒᓌᓊᓕᒖᓊᓕᓒᓐᓗᒣᓖᓒᓍᓍᓕᓎᒤᓑᓎᓒᓐᓑᓝᒣᒚᒙᒙᒎᒤᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗᒣᓕᓎᓏᓝᒤᒋᒧᓤᒙᓦᒥᒘᓝᓍᒧᒥᒘᓝᓛᒧᒥᒘᓝᓊᓋᓕᓎᒧ");
		/// <summary>
		/// The _controls to update
		/// </summary>
		private ControlsToUpdate _controlsToUpdate;
		/// <summary>
		/// The d schema
		/// </summary>
		internal IDataSourceViewSchema dSchema;
		/// <summary>
		/// The _resize marker
		/// </summary>
		private object _resizeMarker;
		/// <summary>
		/// The _previous state
		/// </summary>
		private string _previousState;
		/// <summary>
		/// The _force update callback
		/// </summary>
		private bool _forceUpdateCallback;
		/// <summary>
		/// The _layout ids
		/// </summary>
		private string[] _layoutIds;
		/// <summary>
		/// The _delta y
		/// </summary>
		internal int _deltaY;
		/// <summary>
		/// The _last logical row
		/// </summary>
		internal GridEXRow _lastLogicalRow;
		/// <summary>
		/// The _page navigator settings
		/// </summary>
		private GridEXPageNavigatorSettings _pageNavigatorSettings;
		/// <summary>
		/// The clone data rows
		/// </summary>
		private Control cloneDataRows;
		/// <summary>
		/// The _also group by columns
		/// </summary>
		private GridEXSchemeItemsList _alsoGroupByColumns;
		/// <summary>
		/// The _also column sets
		/// </summary>
		private GridEXFormatStyle _alsoColumnSets = null;
		/// <summary>
		/// The _also total fields
		/// </summary>
		private GridEXFormatStyle _alsoTotalFields = null;
		/// <summary>
		/// The _automatic built in texts
		/// </summary>
		private GridEXBuiltInTextList _automaticBuiltInTexts;
		/// <summary>
		/// The _distinct value refresh column
		/// </summary>
		internal string _distinctValueRefreshColumn = string.Empty;
		/// <summary>
		/// The _distinct value refresh column unbound
		/// </summary>
		internal string _distinctValueRefreshColumnUnbound = string.Empty;
		/// <summary>
		/// The _distinct values need refreshing
		/// </summary>
		internal bool _distinctValuesNeedRefreshing;
		/// <summary>
		/// The _distinct values needs to refresh
		/// </summary>
		internal bool _distinctValuesNeedsToRefresh;
		/// <summary>
		/// The totals style
		/// </summary>
		private GridEXFormatStyle totalsStyle;
		/// <summary>
		/// The styles
		/// </summary>
		private GridEXFormatStyleCollection styles;
		/// <summary>
		/// The fully restored
		/// </summary>
		internal bool fullyRestored;
		/// <summary>
		/// The layout modified
		/// </summary>
		internal bool _layoutModified;
		/// <summary>
		/// The _layouts collection
		/// </summary>
		private GridEXLayoutCollection _layoutsCollection;
		/// <summary>
		/// The initialized
		/// </summary>
		internal bool initialized = true;
		/// <summary>
		/// The _margins string
		/// </summary>
		private string _marginsString;
		/// <summary>
		/// The _margins string origin
		/// </summary>
		private string _marginsStringOrigin;
		/// <summary>
		/// The _margins string destiny
		/// </summary>
		private string _marginsStringDestiny;
		/// <summary>
		/// The _edition markers
		/// </summary>
		private GridEXScheme _editionMarkers;
		/// <summary>
		/// The _timer
		/// </summary>
		private System.Timers.Timer _timer;
		/// <summary>
		/// The _async loading state
		/// </summary>
		private object _asyncLoadingState = new object();
		/// <summary>
		/// The selected rows
		/// </summary>
		private Janus.Data.JanusRow[] selectedRows = null;
		/// <summary>
		/// The sel rows
		/// </summary>
		private GridEXRow[] selRows = null;
		/// <summary>
		/// The _original data source
		/// </summary>
		private IEnumerable _originalDataSource;
		/// <summary>
		/// The _data source row
		/// </summary>
		private object _dataSourceRow;
		/// <summary>
		/// The skip population
		/// </summary>
		private bool skipPopulation = false;
		/// <summary>
		/// The _avoid layout schema states
		/// </summary>
		private bool _avoidLayoutSchemaStates = false;
		/// <summary>
		/// The needs store ids
		/// </summary>
		internal bool needsStoreIds;
		/// <summary>
		/// The groups callback
		/// </summary>
		private ArrayList groupsCallback = null;
		/// <summary>
		/// The groups hash codes
		/// </summary>
		private ArrayList groupsHashCodes = null;
		/// <summary>
		/// The last logical rows
		/// </summary>
		private GridEXRow[] lastLogicalRows;
		/// <summary>
		/// The last logical rows janus
		/// </summary>
		private Janus.Data.JanusRow[] lastLogicalRowsJanus;
		/// <summary>
		/// The _last group by columns
		/// </summary>
		private ArrayList _lastGroupByColumns = null;
		/// <summary>
		/// The _last group order
		/// </summary>
		private ArrayList _lastGroupOrder = null;
		/// <summary>
		/// The _last sort by columns
		/// </summary>
		private ArrayList _lastSortByColumns = null;
		/// <summary>
		/// The has multiple use
		/// </summary>
		internal bool hasMultipleUse = false;
		/// <summary>
		/// The dataset serialize hierarchies
		/// </summary>
		private bool datasetSerializeHierarchies = false;
		/// <summary>
		/// The _layout added
		/// </summary>
		private bool _layoutAdded = false;
		/// <summary>
		/// The _layout organized
		/// </summary>
		internal bool _layoutOrganized = false;
		/// <summary>
		/// The _table
		/// </summary>
		private GridEXLayout _table;
		/// <summary>
		/// The layout modified columns
		/// </summary>
		internal object layoutModifiedColumns;
		/// <summary>
		/// The load on demand
		/// </summary>
		private ChildLoadingMode loadOnDemand;
		/// <summary>
		/// The has flat parent data
		/// </summary>
		private bool hasFlatParentData = false;
		/// <summary>
		/// The selection changed flag
		/// </summary>
		internal bool _selectionChangedFlag = false;
		/// <summary>
		/// The _inserted row
		/// </summary>
		internal LogicalRowMap _insertedRow;
		/// <summary>
		/// The selected row to scroll
		/// </summary>
		private Janus.Data.JanusRow selectedRowToScroll;
		/// <summary>
		/// The last updated time
		/// </summary>
		private int lastUpdatedTime = -1;
		/// <summary>
		/// The updating values
		/// </summary>
		internal GridEXRowMap updatingValues;
		/// <summary>
		/// The ensure clean
		/// </summary>
		private bool _ensureClean = false;
		/// <summary>
		/// The should clear selection
		/// </summary>
		internal bool _shouldClearSelection = false;
		/// <summary>
		/// The _dope columns
		/// </summary>
		internal ArrayList _dopeColumns = null;
		/// <summary>
		/// The allow load I ds layout
		/// </summary>
		internal bool allowLoadIDsLayout = true;
		/// <summary>
		/// The dont update already rendered rows after insert
		/// </summary>
		internal bool dontUpdateAlreadyRenderedRowsAfterInsert = false;
		/// <summary>
		/// The _rendering enabled
		/// </summary>
		private bool _renderingEnabled = true;
		/// <summary>
		/// The _callback rebind
		/// </summary>
		internal bool _callbackRebind;
		/// <summary>
		/// The _callback refresh
		/// </summary>
		internal bool _callbackRefresh;
		/// <summary>
		/// The _callback response
		/// </summary>
		internal bool _callbackResponse;
		/// <summary>
		/// The _callback result
		/// </summary>
		private object _callbackResult;
		/// <summary>
		/// The callback script
		/// </summary>
		internal StringBuilder callbackScript;
		/// <summary>
		/// The _callback argument
		/// </summary>
		private object _callbackArgument;
		/// <summary>
		/// The use client script
		/// </summary>
		internal bool useClientScript = true;
		/// <summary>
		/// The do not render resize panels
		/// </summary>
		internal bool doNotRenderResizePanels = false;
		/// <summary>
		/// The _rendering callback
		/// </summary>
		internal bool _renderingCallback;
		/// <summary>
		/// The _deleted rows
		/// </summary>
		internal ArrayList _deletedRows;
		/// <summary>
		/// The _updated rows
		/// </summary>
		internal ArrayList _updatedRows;
		/// <summary>
		/// The sb startup script
		/// </summary>
		private StringBuilder sbStartupScript;
		/// <summary>
		/// The _inserted rows
		/// </summary>
		internal ArrayList _insertedRows;
		/// <summary>
		/// The _client state value
		/// </summary>
		private string _clientStateValue;
		/// <summary>
		/// The _reapply filter after load from layouts
		/// </summary>
		internal bool _reapplyFilterAfterLoadFromLayouts = true;
		/// <summary>
		/// The _state restored
		/// </summary>
		private bool _stateRestored;
		/// <summary>
		/// The _editing row
		/// </summary>
		internal GridEXRow _editingRow;
		/// <summary>
		/// The _editing row id
		/// </summary>
		internal string _editingRowId;
		/// <summary>
		/// The _posted value
		/// </summary>
		private string _postedValue = string.Empty;
		/// <summary>
		/// The _track changes
		/// </summary>
		private bool _trackChanges = true;
		/// <summary>
		/// The attache clone events
		/// </summary>
		internal bool attacheCloneEvents = false;
		/// <summary>
		/// The _loading layout
		/// </summary>
		private bool _loadingLayout;
		/// <summary>
		/// The _saving layout
		/// </summary>
		private bool _savingLayout;
		/// <summary>
		/// The _layout loaded
		/// </summary>
		internal bool _layoutLoaded;
		/// <summary>
		/// The _scroll to row
		/// </summary>
		private GridEXRow _scrollToRow;
		/// <summary>
		/// The _children created
		/// </summary>
		internal bool _childrenCreated;
		/// <summary>
		/// The _pre rendered
		/// </summary>
		private bool _preRendered;
		/// <summary>
		/// The _pending callbacks
		/// </summary>
		private ArrayList _pendingCallbacks;
		/// <summary>
		/// The _callback controls
		/// </summary>
		internal ArrayList _callbackControls;
		/// <summary>
		/// The _render client state
		/// </summary>
		internal bool _renderClientState = true;
		/// <summary>
		/// The _rendering print
		/// </summary>
		internal bool _renderingPrint;
		/// <summary>
		/// The _validate selection
		/// </summary>
		internal bool _validateSelection = true;
		/// <summary>
		/// The _selection restored
		/// </summary>
		private bool _selectionRestored;
		/// <summary>
		/// Initializes a new instance of the <see cref="GridEX"/> class.
		/// </summary>
		public GridEX() {
			this.InitializeLicense();
			this.CreateDataBinder();
		}
		/// <summary>
		/// Gets the grid data binder.
		/// </summary>
		/// <value>The grid data binder.</value>
		internal Janus.Web.GridEX.Data.DataSourceManager GridDataBinder {
			get {
				return this._gridDataBinder;
			}
		}
		/// <summary>
		/// Creates the grid data binder.
		/// </summary>
		private void CreateDataBinder() {
			this._gridDataBinder = new Janus.Web.GridEX.Data.DataSourceManager(this);
		}
		/// <summary>
		/// Gets the tag that wraps the control's markup.
		/// </summary>
		/// <value></value>
		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}
		/// <summary>
		/// Releases the resources held by the control.
		/// </summary>
		public override void Dispose() {
			if (this._inlineEditingControl != null)
				this._inlineEditingControl.Dispose();
			this._inlineEditingControl = null;
			if (this.Controls != null) {
				foreach (Control child in this.Controls) {
					child.Dispose();
				}
				try {
					base.Controls.Clear();
				}
				catch {
				}
			}
			if (this.cellStyles != null)
				this.cellStyles.Dispose();
			this.cellStyles = null;
			if (this._emptyDataRowStyle != null)
				this._emptyDataRowStyle.Dispose();
			this._emptyDataRowStyle = null;
			if (this._filterRowStyle != null)
				this._filterRowStyle.Dispose();
			this._filterRowStyle = null;
			if (this._groupRowStyle != null)
				this._groupRowStyle.Dispose();
			this._groupRowStyle = null;
			if (this._groupTotalRowStyle != null)
				this._groupTotalRowStyle.Dispose();
			this._groupTotalRowStyle = null;
			if (this._previewRowStyle != null)
				this._previewRowStyle.Dispose();
			this._previewRowStyle = null;
			if (this._newRowStyle != null)
				this._newRowStyle.Dispose();
			this._newRowStyle = null;
			if (this._recordNavigatorStyle != null)
				this._recordNavigatorStyle.Dispose();
			this._recordNavigatorStyle = null;
			if (this._filterRowButtonStyle != null)
				this._filterRowButtonStyle.Dispose();
			this._filterRowButtonStyle = null;
			if (this._selectedInactiveStyle != null)
				this._selectedInactiveStyle.Dispose();
			this._selectedInactiveStyle = null;
			if (this._selectedStyle != null)
				this._selectedStyle.Dispose();
			this._selectedStyle = null;
			if (this._totalRowStyle != null)
				this._totalRowStyle.Dispose();
			this._totalRowStyle = null;
			if (this._emptyDataRowDisplayMode != null)
				this._emptyDataRowDisplayMode.Dispose();
			this._emptyDataRowDisplayMode = null;
			if (this._headerStyle != null)
				this._headerStyle.Dispose();
			this._headerStyle = null;
			this._scrollBars = null;
			if (this._rowStyle != null)
				this._rowStyle.Dispose();
			this._rowStyle = null;
			if (this._alternatingRowStyle != null)
				this._alternatingRowStyle.Dispose();
			this._alternatingRowStyle = null;
			if (this._groupByBoxStyle != null)
				this._groupByBoxStyle.Dispose();
			this._groupByBoxStyle = null;
			this._pageNavigatorSettings = null;
			if (this.styles != null)
				this.styles.Dispose();
			this.styles = null;
			if (this._styles != null)
				this._styles.Dispose();
			this._styles = null;
			this._clientEvents = null;
			this._lastLogicalRow = null;
			this._currentRow = null;
			this.lastLogicalRows = null;
			this.groupsCallback = null;
			this._lastGroupByColumns = null;
			this._tables = null;
			base.Dispose();
		}
		/// <summary>
		/// Gets the grid ex.
		/// </summary>
		/// <value>The grid ex.</value>
		GridEX IGridEXOwner.GridEX {
			get {
				return this;
			}
		}
		/// <summary>
		/// Gets the control.
		/// </summary>
		/// <value>The control.</value>
		WebControl IGridEXOwner.Control {
			get {
				return this;
			}
		}
		/// <summary>
		/// Returns the controlState hashtable.
		/// If it doesn't exists, creates one.
		/// </summary>
		internal Hashtable ControlStateTable
		{
			get
			{
				if (controlState == null)
				{
					controlState = new Hashtable();
				}
				return controlState;
			}
		}
		/// <summary>
		/// Gets a value indicating whether this instance is active for user interaction.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is active for user interaction; otherwise, <c>false</c>.
		/// </value>
		internal bool IsActiveForUserInteraction {
			get {
				if (!this.AllowUserInteraction || !this.Enabled)
					// If the user interface is disabled or the GridEX
					// control is disabled the GridEX not be active.
					return false;

				// In this point we are sure that the UI is enabled and the GridEX is enable.
				if (this.IsDropDown) {
					// Looking if the dropdown is visible.
					if (!((GridEXDropDown)this).Visible)
						return false;
				}

				return true;
			}
		}
		/// <summary>
		/// Gets a value indicating whether this GridEX instance is rendering in a platform that support any of our
		/// client side enhacements.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this GridEX instance is rendering in a platform that support any of out
		/// towards the client technologies; otherwise, <c>false</c>.
		/// </value>
		internal bool IsClientTechnologySupported {
			get {
				if (this.IsIE || this.IsMozila || this.IsOpera || this.IsSafari) {
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Gets a value indicating whether [uses only server technology].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [uses only server technology]; otherwise, <c>false</c>.
		/// </value>
		private bool UsesOnlyServerTechnology {
			get {
				return !this.IsClientTechnologySupported;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the userAgent is capable of posting to the server.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is posteable; otherwise, <c>false</c>.
		/// </value>
		internal bool IsPosteable {
			get {
				if (this.DownLevel)
					return true;
				else
					if (this.IsClientTechnologySupported)
						return true;

				if (typeof(Html32TextWriter).IsAssignableFrom(this.Page.Request.Browser.TagWriter))
					return false;

				return true;
			}
		}
		/// <summary>
		/// Determines if the current GridEX is rendering to Internet Explorer.
		/// </summary>
		/// <value>True if the client is Internet Explorer.</value>
		internal bool IsIE {
			get {
				return JanusClient.SupportsIE50(this);
			}
		}
		/// <summary>
		/// Determines if the current GridEX is rendering to Internet Explorer version 8 or above.
		/// </summary>
		/// <value>True if the client is Internet Explorer.</value>
		internal bool IsIE8 {
			get {
				return JanusClient.SupportsIE80(this);
			}
		}
		/// <summary>
		/// Gets the culture info.
		/// </summary>
		private CultureInfo CurrentCulture {
			get {
				return CultureInfo.CurrentCulture;
			}
		}
		/// <summary>
		/// Determines if the current GridEX is rendering
		/// to Internet Explorer 5.0 or below 5.5.
		/// </summary>
		/// <value>True if the client is Internet Explorer 5 below 5.5.</value>
		internal bool IsIE5
		{
			get
			{
				if (this.DownLevel == true)
				{
					return false;
				}
				HttpBrowserCapabilities hData = this.Page.Request.Browser;

				if (string.Compare(hData.Browser, global::a.asl("ᒲᒮ"), System.StringComparison.OrdinalIgnoreCase) == 0
					&& hData.MajorVersion == 5
					&& hData.MinorVersion < 5)
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Determines if the current GridEX is rendering to a Macintosh Platform.
		/// </summary>
		/// <value>True if the platform is Macintosh.</value>
		internal bool IsMacintosh
		{
			get
			{
				if (this.DownLevel == true)
				{
					return false;
				}
				HttpBrowserCapabilities hData = this.Page.Request.Browser;

				if (hData.Platform.ToLower().IndexOf(global::a.asl("ᓖᓊᓌ"), System.StringComparison.Ordinal) == 0)
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Determines if the current GridEX is rendering to Internet Explorer 5.5
		/// </summary>
		/// <value>True if the client is Internet Explorer 5.5.</value>
		internal bool IsIE55
		{
			get
			{
				if (this.DownLevel == true)
				{
					return false;
				}
				HttpBrowserCapabilities hData = this.Page.Request.Browser;

				if (string.Compare(hData.Browser, global::a.asl("ᒲᒮ"), System.StringComparison.OrdinalIgnoreCase) == 0
					&& hData.MajorVersion == 5
					&& hData.MinorVersion == 5)
				{
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Determines if the current GridEX is rendering to a Chrome
		/// </summary>
		/// <value>True if the client is Chrome.</value>
		internal bool IsChrome {
			get {
				return JanusClient.SupportsChrome(this);
			}
		}
		/// <summary>
		/// Determines if the current GridEX is rendering to a Mozilla Compatible navigator.
		/// </summary>
		/// <value>True if the client is Mozilla Firefox or Netscape Navigator.</value>
		internal bool IsMozila
		{
			get
			{
				return JanusClient.SupportsMozilla(this);
			}
		}
        /// <summary>
        /// Determines if the current GridEX is rendering to a Safari client.
        /// </summary>
        /// <value>True if the client is Safari.</value>
        internal bool IsSafari {
            get {
                return JanusClient.SupportsSafari(this);
            }
        }
        /// <summary>
        /// Determines if the current GridEX is rendering to a Opera client.
        /// </summary>
        /// <value>True if the client is Opera.</value>
        internal bool IsOpera {
            get {
                return JanusClient.SupportsOpera(this);
            }
        }
		/// <summary>
		/// Determines if the current GridEX is rendering the Custom theming.
		/// </summary>
		/// <value>True if the theme is the Custom Theme.</value>
		internal bool IsCustom
		{
			get
			{
				return this.VisualStyle == VisualStyle.Custom;
			}
		}
		/// <summary>
		/// Determines if a non standard visual style is used on an up-level client.
		/// </summary>
		/// <value></value>
		internal bool HasVisualStyleVersion {
			get {
				if (this.DownLevel) {
					return false;
				}
				return this.VisualStyle != VisualStyle.Standard;
			}
		}
		/// <summary>
		/// Determines if a non standard visual style is used on a down-level client.
		/// </summary>
		/// <value></value>
		internal bool HasDownLevelVisualStyle {
			get {
				if (!this.DownLevel) {
					return false;
				}
				return this.VisualStyle != VisualStyle.Standard;
			}
		}
		/// <summary>
		/// Gets a value that depends on whether the client is Mozilla compatible.
		/// </summary>
		/// <value></value>
		internal string BrowserSpecificValue {
			get {
				if (IsMozila) {
					return global::a.asl("ᓙᓘᓒᓗᓝᓎᓛ");
				}
				else {
					return global::a.asl("ᓑᓊᓗᓍ");
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating wheter the group header rows should be rendered using a XHTML strict mode.
		/// </summary>
		/// <value><c>true</c> if [render group rows in strict mode]; otherwise, <c>false</c>.</value>
		[Description("Gets or sets a value indicating wheter the group header rows should be rendered using a XHTML strict mode.")]
		[DefaultValue(true)]
		public bool RenderGroupRowsInStrictMode
		{
			get
			{
				object obj = this.ViewState[global::a.asl("ᒻᓎᓗᓍᓎᓛᒰᓛᓘᓞᓙᒻᓘᓠᓜᒲᓗᒼᓝᓛᓒᓌᓝᒶᓘᓍᓎ")];
				return (obj == null ? true : (bool)obj);
			}
			set
			{
				if (value)
				{
					ViewState[global::a.asl("ᒻᓎᓗᓍᓎᓛᒰᓛᓘᓞᓙᒻᓘᓠᓜᒲᓗᒼᓝᓛᓒᓌᓝᒶᓘᓍᓎ")] = null;
				}
				else
				{
					ViewState[global::a.asl("ᒻᓎᓗᓍᓎᓛᒰᓛᓘᓞᓙᒻᓘᓠᓜᒲᓗᒼᓝᓛᓒᓌᓝᒶᓘᓍᓎ")] = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating wheter the gridex can be interactive in the browser window
		/// </summary>
		/// <value>
		/// 	<c>true</c> if the GridEX can be interactive; otherwise, <c>false</c>.
		/// </value>
		[Description("Gets or sets a value indicating wheter the gridex can be interactive in the browser window")]
		[DefaultValue(true)]
		public bool AllowUserInteraction
		{
			get
			{
				object obj = ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒾᓜᓎᓛᒲᓗᓝᓎᓛᓊᓌᓝᓒᓘᓗ")];
				return (obj == null ? true : (bool)obj);
			}
			set
			{
				if (value)
				{
					ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒾᓜᓎᓛᒲᓗᓝᓎᓛᓊᓌᓝᓒᓘᓗ")] = null;
				}
				else
				{
					ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒾᓜᓎᓛᒲᓗᓝᓎᓛᓊᓌᓝᓒᓘᓗ")] = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the user can add rows to the
		/// <see cref="GridEX"/>
		/// .
		/// </summary>
		[Description("Gets or sets a value indicating whether the user can add rows to the GridEX control")]
		[DefaultValue(InheritableBoolean.False)]
		[Category("Edition")]
		public InheritableBoolean AllowAddNew {
			get
			{
				return Janus.Web.GridEX.Data.DataEnumConverter.ConvertInheritableBoolean(this._gridDataBinder.AllowAddNew);
			}
			set
			{
				this._gridDataBinder.AllowAddNew = Janus.Web.GridEX.Data.DataEnumConverter.ConvertBool(value, false);
				if (this.AllowAddNew != InheritableBoolean.False)
				{
					this.ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒪᓍᓍᒷᓎᓠ")] = this.AllowAddNew;
				}
				else
				{
					this.ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒪᓍᓍᒷᓎᓠ")] = null;
				}
				this._allowEdit = null;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the user can delete rows.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [allow delete]; otherwise, <c>false</c>.
		/// </value>
		[DefaultValue(InheritableBoolean.False)]
		[Category("Edition")]
		[Description("Gets or sets a value indicating whether the user can delete rows.")]
		public InheritableBoolean AllowDelete
		{
			get
			{
				object obj = ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒭᓎᓕᓎᓝᓎ")];
				if (obj != null)
				{
					return (InheritableBoolean)obj;
				}
				return InheritableBoolean.False;
			}
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value != this.AllowDelete)
				{
					if (value == InheritableBoolean.False || value == InheritableBoolean.Default)
					{
						ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒭᓎᓕᓎᓝᓎ")] = null;
					}
					else
					{
						ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒭᓎᓕᓎᓝᓎ")] = value;
					}
					_allowDelete = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether [allow edit].
		/// </summary>
		/// <value><c>true</c> if [allow edit]; otherwise, <c>false</c>.</value>
		[DefaultValue(InheritableBoolean.False)]
		[Category("Edition")]
		[Description("Gets or sets a value indicating whether a user can edit rows.")]
		public InheritableBoolean AllowEdit
		{
			get
			{
				object obj = this.ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒮᓍᓒᓝ")];
				if (obj != null)
				{
					return (InheritableBoolean)obj;
				}
				return InheritableBoolean.False;
			}
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value != this.AllowEdit)
				{
					if (value == InheritableBoolean.Default || value == InheritableBoolean.False)
					{
						this.ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒮᓍᓒᓝ")] = null;
					}
					else
					{
						this.ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒮᓍᓒᓝ")] = value;
					}
					this._allowEdit = null;
					_layoutModified = true;
				}
			}
		}
		/// <summary>
		/// Returns a value that determines if paging is enabled
		/// </summary>
		[DefaultValue(AllowPaging.Automatic)]
		[Description("Gets or sets a value indicating whether the control should be paged.")]
		public AllowPaging AllowPaging {
			get {
				object obj = this.ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒹᓊᓐᓒᓗᓐ")];
				if (obj != null && (AllowPaging)obj == AllowPaging.Allways) {
					obj = AllowPaging.Always;
				}

				if (obj != null) {
					return (AllowPaging)obj;
				}
				return AllowPaging.Automatic;
			}
			set {
				if (!Enum.IsDefined(typeof(AllowPaging), value)) {
					throw new InvalidEnumArgumentException();
				}

				if (value == AllowPaging.Allways) {
					value = AllowPaging.Always;
				}

				if (value != this.AllowPaging) {
					if (AllowPaging.Automatic == value) {
						ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒹᓊᓐᓒᓗᓐ")] = null;
					}
					else {
						ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒹᓊᓐᓒᓗᓐ")] = value;
					}
					_needPageCount = null;
					_infinitePagingDataLoaded = null;
				}
			}
		}
		/// <summary>
		/// Gets a value indicating whether the user can drag columns are enable.
		/// </summary>
		/// <value>True if the user can drag columns.</value>
		[Description("Gets or sets a value indicating whether the user can drag columns.")]
		[DefaultValue(true)]
		[Category("Behavior")]
		public bool AllowColumnDrag {
			get {
				object obj = this.ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒬᓘᓕᓞᓖᓗᒭᓛᓊᓐ")];
				return (obj == null ? true : (bool)obj);
			}
			set {
				if (value == this.AllowColumnDrag)
					return;

				if (value) {
					this.ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒬᓘᓕᓞᓖᓗᒭᓛᓊᓐ")] = null;
				}
				else {
					this.ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒬᓘᓕᓞᓖᓗᒭᓛᓊᓐ")] = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that determines if the user can group rows in a table
		/// using a column from one of its child tables.
		/// </summary>
		/// <value>True if the user can group rows in a table
		/// using a column from one of its child tables, otherwise false.</value>
		[Description("Gets or sets a value that determines whether the user can group rows in a table using a column from one of its child tables.")]
		[DefaultValue(false)]
		public bool AllowChildTableGroups {
			get {
				return _gridDataBinder.AllowChildTableGroups;
			}
			set {
				this._gridDataBinder.AllowChildTableGroups = value;
				if (this.AllowChildTableGroups) {
					ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ")] = AllowChildTableGroups;
				}
				else {
					ViewState[global::a.asl("ᒪᓕᓕᓘᓠᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ")] = null;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether [alternating colors].
		/// </summary>
		/// <value><c>true</c> if [alternating colors]; otherwise, <c>false</c>.</value>
		[Category("Appearance")]
		[DefaultValue(false)]
		public bool AlternatingColors
		{
			get
			{
				object obj = ViewState[global::a.asl("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒬᓘᓕᓘᓛᓜ")];
				return (obj != null && (bool)obj);
			}
			set
			{
				if (!value)
				{
					ViewState[global::a.asl("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒬᓘᓕᓘᓛᓜ")] = null;
				}
				else
				{
					ViewState[global::a.asl("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒬᓘᓕᓘᓛᓜ")] = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether column headers are shown.
		/// </summary>
		[Description("Gets or sets a value indicating whether column headers are shown.")]
		[DefaultValue(InheritableBoolean.True)]
		[Category("Table View")]
		public InheritableBoolean ColumnHeaders {
			get {
				object obj = ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᓜ")];
				if (obj != null) {
					return (InheritableBoolean)obj;
				}
				return InheritableBoolean.True;
			}
			set {
				if (!Enum.IsDefined(typeof(InheritableBoolean), value)) {
					throw new InvalidEnumArgumentException();
				}
				if (value == InheritableBoolean.Default || value == InheritableBoolean.True) {
					ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᓜ")] = null;
					return;
				}
				ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᓜ")] = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether column set headers should be shown.
		/// </summary>
		[Category("Table View")]
		[Description("Gets or sets a value indicating whether column set headers should be shown.")]
		[DefaultValue(InheritableBoolean.True)]
		public InheritableBoolean ColumnSetHeaders
		{
			get
			{
				object obj = this.ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᓜ")];
				if (obj != null)
				{
					return (InheritableBoolean)obj;
				}
				return InheritableBoolean.True;
			}
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value == InheritableBoolean.True || value == InheritableBoolean.Default)
				{
					this.ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᓜ")] = null;
				}
				else
				{
					this.ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᓜ")] = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that determines the navigation mode in tables using column sets.
		/// </summary>
		[DefaultValue(ColumnSetNavigation.Row)]
		[Category("Table View")]
		[Description("Gets or sets a value that determines the navigation mode in tables using column sets.")]
		public ColumnSetNavigation ColumnSetNavigation
		{
			get
			{
				object obj = ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒷᓊᓟᓒᓐᓊᓝᓒᓘᓗ")];
				if (obj != null)
				{
					return (ColumnSetNavigation)obj;
				}
				return ColumnSetNavigation.Row;
			}
			set
			{
				if (!Enum.IsDefined(typeof(ColumnSetNavigation), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value == ColumnSetNavigation.Row)
				{
					ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒷᓊᓟᓒᓐᓊᓝᓒᓘᓗ")] = null;
				}
				else
				{
					ViewState[global::a.asl("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒷᓊᓟᓒᓐᓊᓝᓒᓘᓗ")] = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the current column.
		/// </summary>
		/// <value>The current column.</value>
		[Browsable(false)]
		[DefaultValue((string)null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEXColumn CurrentColumn
		{
			get
			{
				string str2 = (string)ViewState[global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒬᓘᓕᓞᓖᓗ")];
				if ((str2 == null) || (str2.Length == 0))
				{
					return null;
				}
				return this.GetColumnFromString(str2);
			}
			set
			{
				if (value == null)
				{
					ViewState[global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒬᓘᓕᓞᓖᓗ")] = null;
				}
				else
				{
					if ((value.GridEX == null) || (value.GridEX != this))
					{
						throw new InvalidOperationException();
					}
					ViewState[global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒬᓘᓕᓞᓖᓗ")] = string.Format(global::a.asl("ᓤᒙᓦᒕᓤᒚᓦ"), value.Table.Key, value.Index);
				}
			}
		}
		/// <summary>
		/// From the string coordinates, find the column.
		/// </summary>
		/// <param name="str2">The column coordinates.</param>
		/// <returns>The column instance, otherwise null.</returns>
		private GridEXColumn GetColumnFromString(string str2) {
			string str4 = str2;
			string[] textArray = str4.Split(new char[] { ',' });
			GridEXTable table = this.Tables.GetTable(textArray[0]);
			return table.Columns[int.Parse(textArray[1])];
		}
	}
}
