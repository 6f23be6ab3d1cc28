/*
 * Holds the state of a grid control that displays and edits a set of records, and implements its
 * construction and its layout persistence. The constructor validates a license for every instance
 * that is not a GridEXDropDown, builds components and glyph images, and sets user-painted,
 * double-buffered drawing. Saving goes through SerializeObject or SerializeExtended, which pick
 * sections (table structure, format styles, drop-downs, internal image list, appearance, other
 * settings) by PersistenceMode flags and write each to a JanusLayoutWriter under its own key.
 * Loading goes through Deserialize, which reads the same sections from a JanusLayoutReader while
 * the initializing flag is set, then ends initialization and restores the filter last.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;
using System.ComponentModel.Design.Serialization;
namespace Janus.Windows.GridEX{	
	/// <summary>
	/// Represents the display and editing of a set of records.
	/// </summary>	
	
	[Designer(typeof(GridEXDesigner)),LicenseProvider(typeof(GridEXLicenseProvider)), ToolboxItem(true), DefaultProperty("DataSource"), DefaultEvent("FormattingRow")]
	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport,IJanusControl
	{
		/// <summary>
		/// Set by ValidateLicense during construction and read by GetLicenseDetails.
		/// </summary>
		private GridEXLicenseProvider.GridEXLicense license;
		private IContainer components;
		private ImageList glyphImages;
		/// <summary>
		/// True while a layout is being loaded; Deserialize saves the old value and puts it back,
		/// so a load that runs inside an initialization already in progress does not end that outer
		/// initialization early.
		/// </summary>
		private bool initializing;
		private CurrencyManager currencyManager;
		private object dataSource;
		private DataBinder dataBinder;
		private GridEXTable rootTable;
		/// <summary>
		/// Cleared and refilled by Deserialize when format styles are loaded, and written by
		/// SerializeFormatStyles only when it holds at least one style.
		/// </summary>
		private GridEXFormatStyleCollection formatStyles;
		private GridEXLayout loadedLayout;
		/// <summary>
		/// Written by the explicit Serialize after the control's own sections, and only when it
		/// holds at least one layout.
		/// </summary>
		private GridEXLayoutCollection layouts;
		private Rectangle gridBounds;
		internal GridEXPrintDocument printDocument;
		private GridEXWatermarkImage watermarkImage;
		private int firstVisibleRow;
		private int horizontalScrollPosition;
		private bool isResizing;
		private HitTestInfo hitTestInfo;
		private DragInfo dragInfo;
		private DragInfo dropInfo;
		private int dragStartX;
		private int dragStartY;
		private Rectangle dragBounds;
		private Point mouseDownLocation;
		private bool isMouseDown;
		private bool isDragging;
		private bool isColumnResizing;
		private ToolTipWindow toolTipWindow;
		private Brush backgroundBrush;
		private bool hasFocus;
		private LayoutCalculator layoutCalculator;
		private GridElement hotElement;
		private Timer autoScrollTimer;
		private MouseButtons pressedButtons;
		private GridElement dragElement;
		private bool isAutoScrolling;
		private GridElement toolTipElement;
		private GroupByBoxRenderer groupByBoxRenderer;
		private GridElement focusedElement;
		private bool isOverDropArea;
		private GridElement mouseOverElement;
		private ColumnHeaderRenderer columnHeaderRenderer;
		private GridElement dropElement;
		private Pen gridLinePen;
		private Pen treeLinePen;
		private ImageList dragImages;
		private GridRenderer renderer;
		private GridEXRow currentRow;
		private GridEXRow previousRow;
		private GridEXColumn currentColumn;
		private bool rowChanged;
		private GridEXTableCollection tables;
		private GridEXSelectedItemCollection selectedItems;
		private bool isEditing;
		private Timer toolTipTimer;
		private bool layoutPending;
		private Rectangle[] columnSetBounds;
		private EventHandler dataSourceChangedHandler;
		private IncrementalSearch incrementalSearch;
		private GridEXDropDownCollection dropDowns;
		private bool hasEditorsControlStyle;
		private ControlStyle editorsControlStyle;
		private ImageList internalImageList;
		private GridEXFormatStyle rowWithErrorsFormatStyle;
		private GridEXFormatStyle linkFormatStyle;
		private GridEXFormatStyle focusCellFormatStyle;
		private GridEXFormatStyle rowFormatStyle;
		private GridEXFormatStyle headerFormatStyle;
		private GridEXFormatStyle tableHeaderFormatStyle;
		private GridEXFormatStyle alternatingRowFormatStyle;
		private GridEXFormatStyle groupByBoxFormatStyle;
		private GridEXFormatStyle groupByBoxInfoFormatStyle;
		private GridEXFormatStyle groupRowFormatStyle;
		private GridEXFormatStyle groupTotalRowFormatStyle;
		private GridEXFormatStyle totalRowFormatStyle;
		private GridEXFormatStyle newRowFormatStyle;
		private GridEXFormatStyle previewRowFormatStyle;
		private GridEXFormatStyle selectedFormatStyle;
		private GridEXFormatStyle selectedInactiveFormatStyle;
		private GridEXFormatStyle cardCaptionFormatStyle;
		private GridEXFormatStyle cardColumnHeaderFormatStyle;
		private GridEXFormatStyle filterRowFormatStyle;
		private Timer clickTimer;
		private string dataMember = global::StringCipher.Decrypt("");
		private bool isDisposing = false;
		private int updateCount = 0;
		private bool allowDraw = true;
		/// <summary>
		/// When set, SerializeObject calls its Update and then writes only the sections that its
		/// PersistenceMode does not include.
		/// </summary>
		private GridEXLayout layout = null;
		private View view = Janus.Windows.GridEX.View.TableView;
		private int firstVisibleColumn = 0;
		private int visibleRowCount = 0;
		private int visibleColumnCount = 0;
		private bool scrollBarsDirty = false;
		private int headerLines = 0;
		/// <summary>
		/// Starts at -1, below any valid column index.
		/// </summary>
		private int resizingColumnIndex = -1;
		private int hotColumnIndex = -1;
		private GridElement pressedElement = null;
		private int dragOffset = 0;
		private string childRowsText = global::StringCipher.Decrypt("");
		private bool showColumnHeaders = true;
		private int headerHeight = 18;
		private int rowHeaderWidth = 16;
		private bool rowHeaders = false;
		private SelectionMode selectionMode = Janus.Windows.GridEX.SelectionMode.SingleSelection;
		private CellSelectionMode cellSelectionMode = Janus.Windows.GridEX.CellSelectionMode.EntireRow;
		private bool showTreeLines = true;
		private Color treeLineColor = SystemColors.ControlDark;
		private bool wordWrap = false;
		private EditorHost activeEditor = null;
		private EditorHost defaultEditor = new EditorHost();
		private bool allowColumnDrag = true;
		private bool columnHeaderToolTips = true;
		private bool previewRow = false;
		private bool autoScroll = false;
		private int expandDelay = 250;
		private string groupByBoxInfoText = global::StringCipher.Decrypt("");
		private int indent = 12;
		private bool allowDrop = true;
		private bool showGroupByBox = true;
		private bool showExpandButtons = true;
		private bool showEmptyFields = true;
		private bool showFocusRectangle = true;
		private bool repaintOnResize = true;
		private HideSelection hideSelection = Janus.Windows.GridEX.HideSelection.HideSelection;
		/// <summary>
		/// Many of these initial values (Center, SmallDots, ControlDark, Window, Opaque, 0f,
		/// alphaEmpty) are the same values SerializeAppearance compares against. Changing an
		/// initializer without changing the matching comparison means a user who picks the old
		/// default has that choice skipped on save, and it loads back as the new initial value.
		/// </summary>
		private BackgroundImageDrawMode backgroundImageDrawMode = Janus.Windows.GridEX.BackgroundImageDrawMode.Center;
		private bool alternatingColors = false;
		private int cardSpacing = 4;
		private bool hasChildTables = false;
		private bool columnAutoResize = true;
		/// <summary>
		/// While this stays at the enum default, SerializeObject writes no filter data.
		/// </summary>
		private FilterMode filterMode = Janus.Windows.GridEX.FilterMode.None;
		private bool hierarchical = false;
		private InheritableBoolean allowAddNew = InheritableBoolean.False;
		private InheritableBoolean allowDelete = InheritableBoolean.False;
		private InheritableBoolean allowRemoveColumns = InheritableBoolean.False;
		private InheritableBoolean autoEdit = InheritableBoolean.False;
		private InheritableBoolean allowCardSizing = InheritableBoolean.False;
		private InheritableBoolean allowEdit = InheritableBoolean.True;
		private InheritableBoolean allowColumnSort = InheritableBoolean.True;
		private InheritableBoolean allowColumnResize = InheritableBoolean.True;
		private ColumnSetNavigation columnSetNavigation = Janus.Windows.GridEX.ColumnSetNavigation.Row;
		private Color gridLineColor = SystemColors.ControlDark;
		private GridLines gridLines = Janus.Windows.GridEX.GridLines.Both;
		private GridLineStyle gridLineStyle = Janus.Windows.GridEX.GridLineStyle.SmallDots;
		private GroupTotals groupTotals = Janus.Windows.GridEX.GroupTotals.Never;
		private NewRowPosition newRowPosition = Janus.Windows.GridEX.NewRowPosition.TopRow;
		private InheritableBoolean allowGroup = InheritableBoolean.True;
		private InheritableBoolean totalRow = InheritableBoolean.False;
		private string calendarNoneButtonText = global::StringCipher.Decrypt("\u001454?");
		private string calendarTodayButtonText = global::StringCipher.Decrypt("\u000E5>;#");
		private GroupMode groupMode = Janus.Windows.GridEX.GroupMode.Expanded;
		private bool showCalendarNoneButton = true;
		private bool recordNavigator = false;
		private bool showCalendarTodayButton = true;
		private InheritableBoolean visibleGroupRows = InheritableBoolean.True;
		private float defaultBlend = 0f;
		private Color blendColor = SystemColors.Window;
		private FocusStyle focusStyle = Janus.Windows.GridEX.FocusStyle.Dotted;
		private bool flatBordersInHeaders = true;
		private TabKeyBehavior tabKeyBehavior = Janus.Windows.GridEX.TabKeyBehavior.ColumnNavigation;
		private EnterKeyBehavior enterKeyBehavior = Janus.Windows.GridEX.EnterKeyBehavior.NextRow;
		private bool acceptsEscape = true;
		private ImageSource imageSource = Janus.Windows.GridEX.ImageSource.ExternalImageList;
		private bool cardViewGridlines = true;
		private string emptyText = global::StringCipher.Decrypt("");
		private InheritableBoolean allowCardEdit = InheritableBoolean.False;
		private GridEXOwnerDrawnArea ownerDrawnAreas = GridEXOwnerDrawnArea.None;
		private int defaultAlphaLevel = alphaEmpty;
		private AlphaMode defaultAlphaMode = AlphaMode.Opaque;
		private AlphaMode defaultBackColorAlphaMode = AlphaMode.Empty;
		private AlphaMode defaultForeColorAlphaMode = AlphaMode.Empty;
		private bool selectOnExpand = true;
		private bool saveSettings = false;
		private string settingsKey = global::StringCipher.Decrypt("");
		private CellToolTip cellToolTip = Janus.Windows.GridEX.CellToolTip.UseCellToolTipText;
		private IncrementalSearchMode incrementalSearchMode = Janus.Windows.GridEX.IncrementalSearchMode.None;
		/// <summary>
		/// Restored by Deserialize from a saved column index, and only when that index lies inside
		/// the root table's column range.
		/// </summary>
		private GridEXColumn searchColumn = null;
		private string searchText = global::StringCipher.Decrypt("");
		private UpdateMode updateMode = Janus.Windows.GridEX.UpdateMode.RowUpdate;
		private bool autoUpdate = true;
		private int pendingRowPosition = -2;
		private InvalidValueAction invalidValueAction = Janus.Windows.GridEX.InvalidValueAction.DiscardChanges;
		private int cardWidth = 0;

		/// <summary>
		/// Drop-down instances skip license validation. Every other instance validates before any
		/// other setup, and LicenseManager.Validate throws when validation fails, so construction
		/// stops there.
		/// </summary>
		public GridEX()
		{
			if (!(this is GridEXDropDown))
				ValidateLicense();
			InitializeComponent();
			InitializeFormatStyles();
			// LoadGlyphs adds images to glyphImages, so that list must already exist when this
			// call runs.
			this.LoadGlyphs();
			SetStyle(ControlStyles.Selectable, true);
			// Opaque together with UserPaint and AllPaintingInWmPaint removes the separate
			// background-erase pass. The control's own painting must cover its whole client area,
			// or stale pixels stay on screen. DoubleBuffer draws off screen to avoid flicker,
			// ResizeRedraw repaints on every size change, and StandardDoubleClick lets DoubleClick
			// events be raised.
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, false);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.StandardDoubleClick, true);
		}
		internal GridEXLicenseProvider.LicenseDetails GetLicenseDetails()
		{
			return license.GetDetails();
		}
		private void LoadGlyphs()
		{
			string[] glyphNames = new string[] {
				"",
				"\u00137;=?\u0014?-\u0002\nt87*",
				"",
				"",
				"",
				"\u00137;=?\u0016?<.\u0002\nt87*",
				"",
				"",
				"",
				"\u00137;=?\u0014;,\u0014?-\u0002\nt87*",
				"\u00137;=?\u000F*\u0002\nt87*",
				"",
				"",
				"",
				"",
				"",
				""
			};
			// Images are appended in array order, so each entry's position becomes its index in
			// glyphImages. Inserting or reordering entries shifts the index of every later glyph.
			foreach (string glyphName in glyphNames)
				glyphImages.Images.Add(ResourceImages.GetBitmap(global::StringCipher.Decrypt(glyphName), Color.Magenta));
		}
		private void ValidateLicense()
		{
			// At run time, validation goes through GridEXLicenseContext instead of whatever
			// context the host application has installed.
			if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				// Locking on typeof(LicenseManager) stops other threads that take the same lock
				// from swapping CurrentContext while this thread has replaced it.
				lock (typeof(LicenseManager))
				{
					LicenseContext savedContext = LicenseManager.CurrentContext;
					try
					{
						LicenseManager.CurrentContext = new GridEXLicenseContext();
						// LockContext keeps the installed context from being changed until
						// UnlockContext is called with the same key object.
						LicenseManager.LockContext(aqu);
						license = (GridEXLicenseProvider.GridEXLicense)LicenseManager.Validate(typeof(GridEX), this);
					}
					finally
					{
						// This runs even when Validate throws, so the context lock is released and
						// the caller's context is put back before the exception leaves the
						// constructor.
						LicenseManager.UnlockContext(aqu);
						LicenseManager.CurrentContext = savedContext;
					}
				}
			}
			else
			{
				// Outside run time, such as in a designer, validation uses the current context as
				// it is.
				license = (GridEXLicenseProvider.GridEXLicense)LicenseManager.Validate(typeof(GridEX), this);
			}
		}
		/// <summary>
		/// A null identifier together with IsCollection returning false makes the control persist
		/// as a single object rather than as a collection.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection{ get{ return false; } }		
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			// Passing the enum default makes Deserialize treat it as PersistenceMode.All, so every
			// section is loaded.
			Deserialize(info, default(PersistenceMode));
		}
		/// <summary>
		/// Each section is loaded only when its flag is set in the chosen mode, and it is read in a
		/// fixed order: format styles, drop-downs, table structure with the search column, image
		/// list, appearance, settings. Sections left out of the mode keep their current content.
		/// The filter is always read last.
		/// </summary>
		internal void Deserialize(JanusLayoutReader info, PersistenceMode persistenceMode)
		{			
			bool oldInit = initializing;
			initializing = true;
			PersistenceMode pm = persistenceMode;
			// The enum default stands for "load everything" and is mapped to PersistenceMode.All.
			if (persistenceMode == default(PersistenceMode))
				pm = PersistenceMode.All;			
			bool hasMainStructure = true;
			bool hasFormatStyles = true;
			bool hasDropDown = true;
			bool hasImageList = true;
			bool hasAppearance = true;
			bool hasSettings = true;
			if (pm != default(PersistenceMode))
			{
				hasMainStructure = (pm & PersistenceMode.TableStructure) != 0;
				hasFormatStyles = (pm & PersistenceMode.FormatStyles) !=0;
				hasDropDown = (pm & PersistenceMode.DropDowns) !=0;
				hasImageList = (pm & PersistenceMode.InternalImageList) !=0;
				hasAppearance = (pm & PersistenceMode.AppearanceProperties) !=0;
				hasSettings = (pm & PersistenceMode.OtherProperties) !=0;
			}
			if(hasFormatStyles)
			{
				// Existing styles are cleared first, so styles that are absent from the layout do
				// not survive the load.
				this.formatStyles.Clear();
				info.DeserializeObject(global::StringCipher.Decrypt("\u001C5(7;.\t.#6?)"), 
					this.formatStyles);
			}
			if(hasDropDown)
			{
				// Drop-downs are cleared for the same reason, so the loaded layout fully replaces
				// the old set.
				this.dropDowns.Clear();
				info.DeserializeObject(global::StringCipher.Decrypt("\u001E(5*\u001E5-4)"), 
					this.dropDowns);
			}
			if(hasMainStructure)
			{				
				PropertyValue pval = info[global::StringCipher.Decrypt("\u000855.\u000E;86?")];
				if (pval != null)
				{
					// A fresh table has AutoLoadLayout set, is bound to this control with Init,
					// and is filled before SetTable installs it. When no table was saved,
					// SetTable(null) removes the current root table.
					GridEXTable table = new GridEXTable();
					table.AutoLoadLayout = true;
					table.Init(this);
					pval.DeserializeObject(table);
					SetTable(table);
				}
				else SetTable(null);
				if (this.rootTable != null)
				{
					// A missing value defaults to -1, which fails the range check, so searchColumn
					// keeps its previous value. For example, with 5 columns, index 3 selects
					// Columns[3], while index 5 is ignored.
					int columnIndex = (int) JanusLayoutReader.GetPropertyValue(info, global::StringCipher.Decrypt("\t?;(92\u001956/74\u00134>?\""), typeof(int), -1);
					if (columnIndex >= 0 && columnIndex < this.rootTable.Columns.Count)
						this.searchColumn = this.rootTable.Columns[columnIndex];
				}
			}
			// When this flag is set, the internal image list is always rebuilt, even if the layout
			// holds no image-list data.
			if(hasImageList)
				this.DeserializeInternalImageList(info);
			if(hasAppearance)
				this.DeserializeAppearance(info);
			if(hasSettings)
				this.DeserializeSettings(info);
			// Only the outermost load calls EndInit. A nested load just puts the flag back and
			// leaves finishing to the initialization that was already running.
			if (!oldInit)
				((ISupportInitialize)this).EndInit();
			else
				initializing = oldInit;
			// The filter is read after initialization has ended and is not governed by the
			// persistence flags.
			this.DeserializeFilter(info);
		}		
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			SerializeObject(info);			
			// The layouts collection is appended after the control's own sections, and only when
			// it is non-empty.
			if (layouts.Count > 0)
				info.AddValue(global::StringCipher.Decrypt("\u0016;#5/.)"), layouts);
		}
		/// <summary>
		/// With an active layout, Update runs first and then each section whose flag is set in the
		/// layout's PersistenceMode is left out. For example, a layout that has only FormatStyles
		/// set causes every section except format styles to be written here. Without a layout, all
		/// six sections are written.
		/// </summary>
		internal void SerializeObject(JanusLayoutWriter info)
		{
			if (this.layout != null)
			{
				this.layout.Update();
				if ((this.layout.PersistenceMode & PersistenceMode.TableStructure) == 0)
					SerializeTable(info);
				if ((this.layout.PersistenceMode & PersistenceMode.FormatStyles) == 0)
					SerializeFormatStyles(info);
				if ((this.layout.PersistenceMode & PersistenceMode.DropDowns) == 0)
					SerializeDropDowns(info);
				if ((this.layout.PersistenceMode & PersistenceMode.InternalImageList) == 0)
					SerializeInternalImageList(info);
				if ((this.layout.PersistenceMode & PersistenceMode.AppearanceProperties) == 0)
					SerializeAppearance(info);
				if ((this.layout.PersistenceMode & PersistenceMode.OtherProperties) == 0)
					SerializeSettings(info);
			}
			else
			{
				this.SerializeTable(info);
				this.SerializeFormatStyles(info);
				this.SerializeDropDowns(info);
				this.SerializeInternalImageList(info);
				this.SerializeAppearance(info);
				this.SerializeSettings(info);
			}
			// Filter data is written only here and not by SerializeExtended, and only when
			// filterMode differs from its enum default.
			if (filterMode != default(FilterMode))
				this.SerializeFilter(info);
		}
		/// <summary>
		/// SaveXmlLayout writes the chosen sections with SerializeExtended, wraps that text
		/// unparsed as RawXML under the single property gridEXLayoutData of a second writer, and
		/// returns the second writer's text. The result is therefore one outer value holding the
		/// whole layout.
		/// </summary>
		private string SaveXmlLayout(PersistenceMode persMode)
		{
			JanusLayoutWriter info1 = new JanusLayoutWriter();
			this.SerializeExtended(info1, persMode);
			PropertyValue mainProperty = new PropertyValue("gridEXLayoutData", new RawXML(info1.ToString()));
			JanusLayoutWriter info2 = new JanusLayoutWriter(mainProperty, false);
			return info2.ToString();
		}
		/// <summary>
		/// Unlike SerializeObject, this writes exactly the sections whose flags are set in
		/// persistenceMode, ignores any active layout, and writes no filter data.
		/// </summary>
		internal void SerializeExtended(JanusLayoutWriter info, PersistenceMode persistenceMode)
		{			
			if ((persistenceMode & PersistenceMode.TableStructure) != 0)
				SerializeTable(info);
			if ((persistenceMode & PersistenceMode.FormatStyles) != 0)
				SerializeFormatStyles(info);
			if ((persistenceMode & PersistenceMode.DropDowns) != 0)
				SerializeDropDowns(info);
			if ((persistenceMode & PersistenceMode.InternalImageList) != 0)
				SerializeInternalImageList(info);
			if ((persistenceMode & PersistenceMode.AppearanceProperties) != 0)
				SerializeAppearance(info);
			if ((persistenceMode & PersistenceMode.OtherProperties) != 0)
				SerializeSettings(info);
		}
		private void SerializeTable(JanusLayoutWriter info)
		{
			if (rootTable != null)
				info.AddValue(global::StringCipher.Decrypt("\u000855.\u000E;86?"), rootTable);
			// The search column is stored by its Index rather than by reference, and Deserialize
			// maps it back through the root table's Columns.
			if (searchColumn != null)
				info.AddValue(global::StringCipher.Decrypt("\t?;(92\u001956/74\u00134>?\""), searchColumn.Index);
		}
		private void SerializeFormatStyles(JanusLayoutWriter info)
		{
			// An empty collection writes nothing, but loading still clears the collection, so an
			// empty saved set comes back empty.
			if (formatStyles.Count > 0)
				info.AddValue(global::StringCipher.Decrypt("\u001C5(7;.\t.#6?)"), formatStyles);			
		}
		private void SerializeDropDowns(JanusLayoutWriter info)
		{
			if (dropDowns.Count > 0)
				info.AddValue(global::StringCipher.Decrypt("\u001E(5*\u001E5-4)"), dropDowns);			
		}
		private void SerializeInternalImageList(JanusLayoutWriter info)
		{
			// Nothing is written when there is no list or the list has no images; otherwise each
			// of the four properties goes under its own constant key.
			if (internalImageList != null && internalImageList.Images.Count > 0)
			{
				info.AddValue(GridEX_PROPERTY_NAME_IMAGELIST_COLORDEPTH, internalImageList.ColorDepth);
				info.AddValue(GridEX_PROPERTY_NAME_IMAGELIST_IMAGESIZE, internalImageList.ImageSize);
				info.AddValue(GridEX_PROPERTY_NAME_IMAGELIST_IMAGESTREAM, internalImageList.ImageStream);
				info.AddValue(GridEX_PROPERTY_NAME_IMAGELIST_TRANSPARENTCOLOR, internalImageList.TransparentColor);
			}
		}
		private void DeserializeInternalImageList(JanusLayoutReader info)
		{
			// Any existing list is disposed and replaced, so an image list that was in use before
			// the load is not kept.
			if(this.internalImageList != null)
			{
				this.internalImageList.Dispose();				
				this.internalImageList = null;
			}
			this.internalImageList = new ImageList();
			// Each read falls back to the new list's own current value, so a missing key leaves
			// the ImageList default in place. ColorDepth and ImageSize are set before ImageStream
			// because changing either one after images are loaded makes ImageList recreate its
			// handle, which can drop the streamed images.
			this.internalImageList.ColorDepth = (ColorDepth)JanusLayoutReader.GetPropertyValue(info, 
				GridEX_PROPERTY_NAME_IMAGELIST_COLORDEPTH, 
				typeof(ColorDepth), 
				internalImageList.ColorDepth);
			this.internalImageList.ImageSize = (Size)JanusLayoutReader.GetPropertyValue(info, 
				GridEX_PROPERTY_NAME_IMAGELIST_IMAGESIZE, 
				typeof(Size), 
				internalImageList.ImageSize);
			this.internalImageList.ImageStream = (ImageListStreamer)JanusLayoutReader.GetPropertyValue(info, 
				GridEX_PROPERTY_NAME_IMAGELIST_IMAGESTREAM, 
				typeof(ImageListStreamer), 
				internalImageList.ImageStream);
			// TransparentColor is applied after the images have been loaded.
			this.internalImageList.TransparentColor = (Color)JanusLayoutReader.GetPropertyValue(info, 
				GridEX_PROPERTY_NAME_IMAGELIST_TRANSPARENTCOLOR, 
				typeof(Color), 
				internalImageList.TransparentColor);
		}
		/// <summary>
		/// Each format style is written only when it is not empty, and each plain property only
		/// when it differs from its initial value, so an unchanged appearance adds almost nothing
		/// to the layout. The watermark image is the one entry that is written every time.
		/// </summary>
		private void SerializeAppearance(JanusLayoutWriter info)
		{
			if (!tableHeaderFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u000E;86?\u0012?;>?(\u001C5(7;.\t.#6?"), tableHeaderFormatStyle);
			if (!rowWithErrorsFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u00085-\r3.2\u001F((5()\u001C5(7;.\t.#6?"), rowWithErrorsFormatStyle);
			if (!linkFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u0016341\u001C5(7;.\t.#6?"), linkFormatStyle);
			if (!alternatingRowFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u001B6.?(4;.34=\u00085-\u001C5(7;.\t.#6?"), alternatingRowFormatStyle);
			if (!cardCaptionFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u0019;(>\u0019;*.354\u001C5(7;.\t.#6?"), cardCaptionFormatStyle);
			if (!cardColumnHeaderFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u0019;(>\u001956/74\u0012?;>?(\u001C5(7;.\t.#6?"), cardColumnHeaderFormatStyle);
			if (!filterRowFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u001C36.?(\u00085-\u001C5(7;.\t.#6?"), filterRowFormatStyle);
			if (!groupByBoxFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u001D(5/*\u0018#\u00185\"\u001C5(7;.\t.#6?"), groupByBoxFormatStyle);
			if (!groupByBoxInfoFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u001D(5/*\u0018#\u00185\"\u00134<5\u001C5(7;.\t.#6?"), groupByBoxInfoFormatStyle);
			if (!groupRowFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u001D(5/*\u00085-\u001C5(7;.\t.#6?"), groupRowFormatStyle);
			if (!groupTotalRowFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u001D(5/*\u000E5.;6\u00085-\u001C5(7;.\t.#6?"), groupTotalRowFormatStyle);
			if (!headerFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u0012?;>?(\u001C5(7;.\t.#6?"), headerFormatStyle);
			if (!previewRowFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\n(?,3?-\u00085-\u001C5(7;.\t.#6?"), previewRowFormatStyle);
			if (!rowFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u00085-\u001C5(7;.\t.#6?"), rowFormatStyle);
			if (!selectedFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\t?6?9.?>\u001C5(7;.\t.#6?"), selectedFormatStyle);
			if (!selectedInactiveFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\t?6?9.?>\u00134;9.3,?\u001C5(7;.\t.#6?"), selectedInactiveFormatStyle);
			if (!totalRowFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u000E5.;6\u00085-\u001C5(7;.\t.#6?"), totalRowFormatStyle);
			if (!focusCellFormatStyle.IsEmpty())
				info.AddValue(global::StringCipher.Decrypt("\u001C59/)\u0019?66\u001C5(7;.\t.#6?"), focusCellFormatStyle);
			info.AddValue(global::StringCipher.Decrypt("\r;.?(7;(1\u00137;=?"), watermarkImage);
			if (alternatingColors)
				info.AddValue(global::StringCipher.Decrypt("\u001B6.?(4;.34=\u0019565()"), alternatingColors);
			if (this.BackgroundImage != null)
				info.AddValue(global::StringCipher.Decrypt("\u0018;91=(5/4>\u00137;=?"), BackgroundImage);
			if (backgroundImageDrawMode != Janus.Windows.GridEX.BackgroundImageDrawMode.Center)
				info.AddValue(global::StringCipher.Decrypt("\u0018;91=(5/4>\u00137;=?\u001E(;-\u00175>?"), backgroundImageDrawMode);
			if (defaultAlphaLevel != alphaEmpty)
				info.AddValue(global::StringCipher.Decrypt("\u001E?<;/6.\u001B6*2;\u0016?,?6"), defaultAlphaLevel);			
			if (defaultAlphaMode != AlphaMode.Opaque)
				info.AddValue(global::StringCipher.Decrypt("\u001E?<;/6.\u001B6*2;\u00175>?"), defaultAlphaMode);
			if (defaultBackColorAlphaMode != default(AlphaMode))
				info.AddValue(global::StringCipher.Decrypt("\u001E?<;/6.\u0018;91\u0019565(\u001B6*2;\u00175>?"), defaultBackColorAlphaMode);
			if (defaultForeColorAlphaMode != default(AlphaMode))
				info.AddValue(global::StringCipher.Decrypt("\u001E?<;/6.\u001C5(?\u0019565(\u001B6*2;\u00175>?"), defaultForeColorAlphaMode);
			if (defaultBlend != 0f)
				info.AddValue(global::StringCipher.Decrypt("\u001E?<;/6.\u00186?4>"), defaultBlend);
			if (!flatBordersInHeaders)
				info.AddValue(global::StringCipher.Decrypt("\u001C6;.\u00185(>?()\u00134\u0012?;>?()"), flatBordersInHeaders);
			if (gridLineColor != SystemColors.ControlDark)
				info.AddValue(global::StringCipher.Decrypt("\u001D(3>\u001634?\u0019565("), gridLineColor);			
			if (this.GridLineStyle != Janus.Windows.GridEX.GridLineStyle.SmallDots)
				info.AddValue(global::StringCipher.Decrypt("\u001D(3>\u001634?\t.#6?"), gridLineStyle);
			if (treeLineColor != SystemColors.ControlDark)
				info.AddValue(global::StringCipher.Decrypt("\u000E(??\u001634?\u0019565("), treeLineColor);			
			if (blendColor != SystemColors.Window)
				info.AddValue(global::StringCipher.Decrypt("\u00186?4>\u0019565("), blendColor);
			if (this.BorderStyle != Janus.Windows.GridEX.BorderStyle.SunkenLight3D)
				info.AddValue(global::StringCipher.Decrypt("\u00185(>?(\t.#6?"), this.BorderStyle);									
			if (this.ThemedAreas != ThemedArea.All)
				info.AddValue(global::StringCipher.Decrypt("\u000E2?7?>\u001B(?;)"), this.ThemedAreas);			
			if (ShouldSerializeFlatBorderColor())
				info.AddValue(global::StringCipher.Decrypt("\u001C6;.\u00185(>?(\u0019565("), this.FlatBorderColor);			
			if (!this.BackColor.Equals(SystemColors.Window))
				info.AddValue(global::StringCipher.Decrypt("\u0018;91\u0019565("), this.BackColor);
			// The font is saved only when the control has a parent and its font differs from the
			// parent's, so an inherited font stays inherited. Without a parent, no font is saved.
			if (Parent != null && Font != Parent.Font)
				info.AddValue(global::StringCipher.Decrypt("\u001C54."), this.Font);
			if (this.ControlStyle.ShouldSerialize())
				info.AddValue(global::StringCipher.Decrypt("\u001954.(56\t.#6?"), this.controlStyle);
			// The flag is saved first. The editors' style itself is saved only when its
			// ShouldSerialize returns true.
			if (hasEditorsControlStyle)
			{
				info.AddValue(global::StringCipher.Decrypt("\u0012;)\u001F>3.5()\u001954.(56\t.#6?"), hasEditorsControlStyle);
				if (editorsControlStyle.ShouldSerialize())
					info.AddValue(global::StringCipher.Decrypt("\u001F>3.5()\u001954.(56\t.#6?"), editorsControlStyle);
			}
		}
		/// <summary>
		/// Resetting before reading means properties missing from the saved style go back to their
		/// defaults instead of keeping earlier values.
		/// </summary>
		private void Deserialize(JanusLayoutReader info, string name, GridEXFormatStyle style)
		{
			style.Reset();
			info.DeserializeObject(name, style);
		}		
	}
}
