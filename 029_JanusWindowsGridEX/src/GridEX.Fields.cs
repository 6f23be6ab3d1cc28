// Fields of GridEX: the state its partial files share; each type is the one its uses show, and a setting starts at
// the default its layout writer (SerializeCodeGridEXProperties) leaves out.
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		// The current row (RowType, CancelEdit, Table; GetJanusRow() gives its Janus.Data row).
		private GridEXRow currentGridEXRow;

		// The grid rows made for data rows, looked up by their data row.
		private GridEXRowMap rowMap;

		// The window of the grid's tooltips, made on first need.
		private ToolTipWindow toolTip;

		// The data row of the last current record, by which the current row is found again after the rows are refreshed.
		private object lastCurrentDataRow;

		// The current column.
		private GridEXColumn currentGridEXColumn;

		// The data source manager (RootRow, RowManager, CheckedBehavior).
		private Janus.Windows.GridEX.Data.GridEXDataSourceManager dataSourceManager;

		// The drag-and-drop state of a header item (targetPosition, draggedItem, targetRow).
		private HeaderDragImage headerDrag;

		// The edit control container of the cell being edited.
		private CellEditorContainer editContainer;

		// The header or group-by box item the mouse pressed.
		private LayoutItem pressedLayoutItem;

		// The filter row.
		private GridEXRow filterRow;

		// The view (table, card or single card) that the View property sets.
		private View viewMode;

		// Whether child tables are shown (the Hierarchical property).
		private bool hierarchical;

		private LayoutRowInfoCollection bodyLayoutRows;

		// The cards of the card and single-card views.
		private CardLayoutInfoCollection cardLayouts;

		// The layout rows of the last layout, kept while the rows are laid out again so that unchanged rows are reused.
		private LayoutRowInfoCollection previousLayoutRows;
		private int cardSpacingValue = 12;
		private int cardInnerSpacing;
		private bool suspendEnsureVisible;
		private bool layoutCurrent;
		private bool movingCurrencyManager;
		private int selectionAnchorRow;
		private LayoutRowInfoCollection topLayoutRows;
		private LayoutItem resizingHeader;
		private bool autoEdit;
		private bool suppressSelectionChanged;
		private BufferedGraphics paintBuffer;
		private int bodyRowsBottom;
		private int firstRowIndex;
		private int bodyRowsTop;
		private Timer ya;
		private LayoutItem hotItemValue;
		private SelectionMode selectionMode;
		private GridEXOwnerDrawnArea ownerDrawnAreas;
		private Timer searchTimer;
		private CellEditorContainer endingEditContainer;
		private string searchText;
		private int maxCardHeight;
		private bool expandableCards = true;
		private LayoutRowInfoCollection bottomLayoutRows;
		private LayoutItem ws;
		private LayoutItem wo;
		private UpdateMode updateMode;
		private GridEXFormatStyle selectedFormatStyleValue;
		private Timer selectionScrollTimer;
		private int savedRowPosition;
		private bool cardBorders = true;
		private bool columnAutoResize;
		private GroupRowVisualStyle groupRowVisualStyle;
		private System.Collections.Generic.List<Janus.Windows.GridEX.Internal.IGridEXListener> listenerList;
		private bool xy;
		private FilterRowUpdateMode filterRowUpdateMode;
		private int tableSpacing = 4;
		private GridEXFormatStyle rowWithErrorsFormatStyle;
		private bool showErrors = true;
		private int horizontalScrollOffset;
		private GridEXFormatStyle linkFormatStyle;
		private GridEXTableCollection tablesValue;
		private int dragSelectionStartRow = -1; // the row where a drag selection in the row-select area began; -1 for none
		private bool yg;
		private bool suppressCurrentCellEvents;
		private AlphaMode defaultAlphaMode;
		private AlphaMode defaultBackColorAlphaMode;
		private AlphaMode defaultForeColorAlphaMode;
		private InvalidValueAction invalidValueAction = InvalidValueAction.DiscardChanges;
		private int verticalDisplacement;
		private Color gridLineColorValue = System.Drawing.SystemColors.ControlDark;
		private GridEXFormatStyle focusCellFormatStyle;
		private int cardWidthValue = 250;
		private FocusStyle focusStyle;
		private bool wx;
		private GridLines gridLinesValue = GridLines.Both;
		private string errorImageKey;
		private int errorImageIndex;
		private Color blendColor = System.Drawing.SystemColors.Window;
		private GridEXFormatStyle previewRowFormatStyle;
		private GridEXFormatStyle selectedInactiveFormatStyle;
		private bool yv = true;
		private TotalRowPosition totalRowPosition;
		private bool cardHeaders = true;
		private bool ul;
		private bool delayEditionOnClick;
		private InheritableBoolean tableHeaders = InheritableBoolean.False;
		private GridEXFormatStyle rowFormatStyleValue;
		private GridEXFormatStyle headerFormatStyleValue;
		private GridEXFormatStyle rowHeaderFormatStyle;
		private GridEXFormatStyle alternatingRowFormatStyle;
		private GridEXFormatStyle groupByBoxFormatStyle;
		private GridEXFormatStyle groupByBoxInfoFormatStyle;
		private GridEXFormatStyle groupRowFormatStyle;
		private GridEXFormatStyle groupTotalRowFormatStyle;
		private GridEXFormatStyle totalRowFormatStyle;
		private GridEXFormatStyle cardCaptionFormatStyle;
		private GridEXFormatStyle cardColumnHeaderFormatStyle;
		private GridEXFormatStyle filterRowFormatStyle;
		private GridEXFormatStyle tableHeaderFormatStyle;
		private int defaultAlphaLevel;
		private InheritableBoolean allowDelete = InheritableBoolean.False;
		private InheritableBoolean allowEdit = InheritableBoolean.True;
		private InheritableBoolean columnHeaders = InheritableBoolean.True;
		private InheritableBoolean columnSetHeaders = InheritableBoolean.True;
		private InheritableBoolean expandableGroups = InheritableBoolean.True;
		private int frozenColumns;
		private InheritableBoolean repeatHeadersValue = InheritableBoolean.True;
		private InheritableBoolean rowHeaders = InheritableBoolean.False;
		private JanusRow savedJanusRow;
		private float defaultBlend;
		private bool flatBorderInHeaders;
		private bool emptyRows;
		private NewRowEnterKeyBehavior newRowEnterKeyBehavior;
		private bool showEmptyFields = true;
		private bool alternatingColors;
		private bool allowColumnDrag = true;
		private bool continuousScroll = true;
		private TabKeyBehavior tabKeyBehavior;
		private bool hasEditorsControlStyle;
		private bool afu;
		private Rectangle wp;
		private bool wr;
		private int wn;
		private LayoutItem wi;
		private bool wb;
		private bool ye;
		private UpdatingCellEventArgs yl;
		private bool afa;
		private InheritableBoolean allowRemoveColumns = InheritableBoolean.False;
		private InheritableBoolean hideColumnsWhenGrouped = InheritableBoolean.False;
		private bool afm;
		private Janus.Windows.Common.JanusApplicationSettings afq;
		private Rectangle[] cardSeparatorLines;
		private DropShadowPainter dropShadowPainter;
		private GridLineStyle gridLineStyleValue;
		private bool allowCardSizing = true;
		private bool acceptsEscape = true;
		private bool updateOnLeave = true;
		private bool eventErrorHandling = true;
		private string cardCaptionPrefix = "";
		private RowHeaderContent rowHeaderContent = RowHeaderContent.RowHeaderText;
		private bool afn;
		private FilterRowButtonStyle filterRowButtonStyle = FilterRowButtonStyle.ClearButton;
		private bool va;
		private bool wg;
		private int wm;
		private bool xr;
		private bool xu;
		private CellEditorContainer yb;
		private GridEXColumn yf;
		private IncrementalSearchMode incrementalSearchMode;
		private string cellToolTipText = "";
		private GridEXColumn searchColumn;
		private int groupByBoxHeight;
		private int vi;
		private bool centerSingleCard;
		private bool xm;
		private GridEXFormatStyle newRowFormatStyle;
		private bool xd = true;
		private bool selectOnExpand = true;
		private FilterConditionOperator defaultFilterRowComparison;
		private bool vv;
		private bool yc;
		private bool pendingState;
		private bool zf;
		private ImageList aam;
		private int xf = 16;
		private string afs;
		private bool wc;
		private FocusCellDisplayMode focusCellDisplayMode;
		private Color groupByBoxStyleColor = System.Drawing.SystemColors.ControlDark;
		private bool wy;
		private bool vx;
		private bool zg;
		private bool aey;
		private ContentAlignment imageAlignment;
		private MouseButtons wk;
		private bool yh;
		private GridEXRow afl;
		private bool zh;
		private int xe = 18;
		private bool xi = true;
		private bool savedNoCurrentRow;
		private bool savedCellBoundsShown;
		private bool saveSettings;
		private Rectangle invalidatedArea;
		private ImageSource imageSource = ImageSource.ExternalImageList;
		private int vp;
		private bool xc;
		private bool aez;
		private bool uo;
		private int wv;
		private Point headerPressPoint;
		private int us;
			// The item whose tooltip shows, and the item under the mouse that is drawn hot.
		private LayoutItem toolTipItem;
		private LayoutItem hotItem;

		// The cell whose spin buttons the mouse is over.
		private LayoutItem hoveredCell;

		// The colour of the tree lines of a self-referencing table and the pens drawn with it.
		private Color treeLineColor;
		private Pen treeLinePen;
		private Pen treeLineDotPen;

		private ImageList imageList;
		private BindingContext bindingCtx;


		// The bound data source and data member.
		private object dataSource;
		private string dataMm = "";

		// The filter mode, the card view's grid lines and the cell selection mode.
		private FilterMode filterModeValue;
		private CardViewGridlines cardViewGridlines;
		private CellSelectionMode cellSelectionMode;

		internal GridEXSelectedItemCollection selectedItems;
		private GridEXFormatStyleCollection formatStyles;
		private GridEXDropDownCollection gridEXDropDownCollection;

		// The row whose data row is the currency manager's current one.
		private GridEXRow activeRow;

		private ResizeState resizeState = new ResizeState();

		// How selected rows look while the grid has no focus, and how the background image is drawn.
		private HideSelection hideSelection = HideSelection.HideSelection;
		private BackgroundImageDrawMode backgroundImageDrawMode = BackgroundImageDrawMode.Center;

		// The handlers of the event whose accessors swap them in with CompareExchange.
		private System.EventHandler ze;

		// The field chooser window, made once and reused.
		private GridEXFieldChooser fieldChooser;

		// The grid's layouts, the one applied now and the one applied last.
		private GridEXLayoutCollection myGridEXLayoutCollection;
		private GridEXLayout currentLayout;
		private GridEXLayout lastAppliedLayout;

		// The grid's control style: its visual style, colors and the drawing style of each area.
		private ControlStyle controlStyle;

		internal ControlStyle ControlStyle
		{
			get { return this.controlStyle; }
		}

		// The control style of the cell editors, used instead of the grid's while HasEditorsControlStyle is set.
		private ControlStyle editorsControlStyle;

		// Whether the paint cache must be made again after a resize.
		private bool resizeFlag;

		// When cells show tooltips, and what the Enter key does.
		private CellToolTip cellToolTip = CellToolTip.UseCellToolTipText;
		private EnterKeyBehavior enterKeyBehavior = EnterKeyBehavior.NextRow;

		// The grid's built-in texts, the images formatted for its columns, its mouse handling and the image drawn
		// behind its rows.
		private GridEXBuiltInTextList builtInTextList;
		private ArrayList formatedImages;
		private GridEXWatermarkImage watermarkImage;

		// The currency manager of the bound list, whether the grid handles its events, and whether its list is
		// being handed to the data source manager.
		private CurrencyManager currencyManager;

		// The handler of a change of one item of the bound list, called on the grid's thread.
		private delegate void IndexHandler(int index);
		private bool isCurrencyManagerBound;
		private bool boundDataManager;

		// Layout settings: whether the group-by box shows, the indents of child tables and groups, the tree lines
		// of a self-referencing table and the horizontal scroll step (-1 for a column at a time).
		private bool groupByBoxVisible = true;
		private int indent = 18;
		private int groupIndent = 16;
		private bool treeLines = true;
		private int horizontalScrollIncrement = 8;

		// Painting state: whether a paint must come from the cache, whether a paint is running and whether updates
		// of the display are suspended.
		private bool needPaintCache;
		private bool isOverPainting;
		private bool suspendUpdateUI;

		// Whether the grid is between BeginInit and EndInit, and the row count at the last refresh.
		private bool initializing;

		// Set while RetrieveStructure makes the binding context (binding then runs during initialization) and while
		// it builds the tables' structure.
		private bool isReinitController;
		private bool isCreatingStructure;

		// Set while an escape after a failed update of the edit container is under way: the new row is then not
		// re-entered when the root list is set again.
		private bool isEscapeAfterInvalidUpdateContainer;

		// The current column kept across the new row's re-entry; UpdateRecords clears it.
		private GridEXColumn saveRestoreColumnOrdinal;
		private int oldRowCount;

		// Keys of the grid's events in its Events list.
		private static readonly object abo = new object(), abp = new object(), abq = new object(), abr = new object(), abs = new object(), abt = new object();
		private static readonly object abu = new object(), abv = new object(), abw = new object(), abx = new object(), aby = new object(), abz = new object();
		private static readonly object aca = new object(), acb = new object(), acc = new object(), acd = new object(), ace = new object(), acf = new object();
		private static readonly object acg = new object(), ach = new object(), aci = new object(), acj = new object(), ack = new object(), acl = new object();
		private static readonly object acm = new object(), acn = new object(), aco = new object(), acp = new object(), acq = new object(), acr = new object();
		private static readonly object acs = new object(), act = new object(), acu = new object(), acv = new object(), acw = new object(), acx = new object();
		private static readonly object acy = new object(), acz = new object(), ada = new object(), adb = new object(), adc = new object(), ade = new object();
		private static readonly object adf = new object(), adg = new object(), adh = new object(), adi = new object(), adj = new object(), adk = new object();
		private static readonly object adl = new object(), adm = new object(), adn = new object(), ado = new object(), adp = new object(), adq = new object();
		private static readonly object adr = new object(), ads = new object(), adt = new object(), adu = new object(), adv = new object(), adw = new object();
		private static readonly object adx = new object(), ady = new object(), adz = new object(), aea = new object(), aeb = new object(), aec = new object();
		private static readonly object aed = new object(), aee = new object(), aef = new object(), aeg = new object(), aeh = new object(), aei = new object();
	}
}
