/*
 * Part of the timeline control. The constructor sets defaults and checks the license, layouts are
 * written and read through a layout writer and reader, and application settings hold the layout as
 * a byte array. Keyboard input is split between OnKeyDown and ProcessDialogKey. With the items
 * zone focused, the arrows, plus, minus and Enter keys walk and expand group rows; otherwise the
 * arrows move a time-selection anchor and Shift+arrows stretch the range, scrolling FirstDate to
 * keep it in view. An open drop-down calendar sees keys first, and F2 or Enter opens an in-place
 * editor over one selected item. LastDate brings pending timescale, row and layout work up to date
 * before it reads the date at the right edge.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TimeLineInternal=Janus.Windows.TimeLine.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine.Data;
using System.Security.Permissions;

namespace Janus.Windows.TimeLine
{
	[ToolboxItem(true)]
    [Designer("Janus.Windows.TimeLine.Design.TimeLineDesigner, Janus.Windows.TimeLine.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
	[DefaultProperty("DataSource")]
	[LicenseProvider(typeof(Janus.Windows.TimeLine.TimeLineLicenseProvider))]
	[ListBindable(true)]
	public partial class TimeLine : ScrollableBase, IFormatStyleOwner, IHourRangeContainer, DropDownOwner, IJanusXmlLayoutsSupport, ISupportInitialize, ITextBoxOwner, Janus.Data.ISupportFilterEditor, IPersistComponentSettings
	{
		private Timer timer;
		private TimeLineDataProvider dataManager;
		private Timer autoScrollTimer;
		private IContainer components;
		private Janus.Windows.TimeLine.Calendar dropDownCalendar;
		private bool needsLayout;
		private int updateCount;
		private TimeLineLicenseProvider.TimeLineLicense license;
		/// <summary>
		/// Static, so once a runtime validation succeeds, later instances in the same application
		/// domain skip validation entirely.
		/// </summary>
		private static bool licenseValidated;
		private bool useDefaultMenu;
		private JanusApplicationSettings applicationSettings;
		private bool saveSettings;
		private string settingsKey;
		private ContextMenu defaultContextMenu;
		/// <summary>
		/// True while the drop-down calendar is open; ProcessDialogKey then sends keys to the
		/// calendar first, and OnDropDownCalendarHidden clears it.
		/// </summary>
		private bool calendarDropped;
		/// <summary>
		/// Set only when SetLastDate receives a value different from the stored one.
		/// </summary>
		private bool lastDateChanged;
		private System.DateTime firstDate;
		private int scaleHeight;
		private bool showTimescale;
		private bool allowResize;
		private AllowItemDrag allowItemDrag;
		private bool allowEdit;
		private object dataSource;
		internal bool isBinding;
		private bool layoutLoading;
		private TimeLineLayout currentLayout;
		private TimeLineLayout designTimeLayout;
		private TimeLineLayoutCollection layouts;
		private bool saveLayouts;
		private bool loadLayouts;
		private bool layoutChanging;
		private bool loadFieldsFromLayout;
		private ItemSizeMode itemSizeMode;
		private bool retrieveStructure;
		private BindingMemberInfo dataMember;
		private object pendingDataSource;
		private string pendingDataMember;
		private BindingContext bindingContext;
		private CurrencyManager currencyManager;
		private bool syncCurrentPosition;
		private int groupHeaderWidth;
		private GroupMode appliedGroupMode;
		private bool groupsChanged;
		private TimeLineItem currentItem;
		private TimeLineInternal.LayoutRow hotRow;
		private string filterText;
		private string keyMember;
		private ItemToolTip itemToolTip;
		private ArrayList rows;
		private bool? cachedVisualStyles;
		private bool tableBuilt;
		private DataTable itemsTable;
		private string startTimeMember;
		private string endTimeMember;
		private string textMember;
		private string groupMember;
		private string toolTipMember;
		private BindingMemberInfo startTimeBinding;
		private BindingMemberInfo endTimeBinding;
		private BindingMemberInfo textBinding;
		private BindingMemberInfo groupBinding;
		private BindingMemberInfo toolTipBinding;
		private BindingMemberInfo keyBinding;
		private TimeLineItemCollection items;
		private TimeLineSelectedItemCollection selectedItems;
		private string imageMember;
		private int currentPosition;
		private TimeLineField keyField;
		private AlphaMode backgroundAlphaMode;
		private AlphaMode itemAlphaMode;
		private AlphaMode selectedAlphaMode;
		private int alphaLevel;
		private float fontScale;
		private System.Drawing.Color gridLineColor;
		private Font groupFont;
		private int itemSpacing;
		private int itemHeight;
		private int itemsLineWidth;
		private int fixedItemHeight;
		private float dpiScale;
		private TimeLineInternal.LayoutRowCollection layoutEngine;
		private System.DateTime minDate;
		private System.DateTime maxDate;
		private ArrayList groups;
		private ArrayList groupHeaderTotals;
		private bool filtersEnabled;
		private bool filterApplied;
		private bool autoSizeRows;
		private ItemLayoutMode itemLayoutMode;
		private int hotTrackIndex;
		private bool showItemImages;
		private bool inEndInit;
		private string formatString;
		private int groupHeaderHeight;
		private double secondsPerPixel;
		private double scrollOffset;
		private System.DateTime lastDate;
		private bool layoutPending;
		private bool timescaleValidationEnabled;
		private TimescaleTiers appliedTimescaleTiers;
		private bool timescaleInvalid;
		internal int unitSeconds;
		private bool showWorkingHours;
		private int dragStartX;
		private int dragStartY;
		internal OfficeScheme painter;
		internal bool rowsInvalid;
		private TimeLineInternal.LayoutRow dropTargetRow;
		private DragImageWindow overlay;
		private System.Windows.Forms.ToolTip toolTip;
		private TimeLineItem toolTipItem;
		private TimeFormat timeFormat;
		private OwnerDrawnArea ownerDrawnArea;
		private WorkingHoursSchema workingHourSchema;
		private int toolTipDelay;
		private ArrayList storedFilters;
		private ItemDragType dragType;
		private double dragOffset;
		private TimeLineItem dragItem;
		private bool isDragging;
		private bool dragStarted;
		private bool isResizing;
		private bool mouseCaptured;
		private bool selectingRange;
		private long lastClickTicks;
		private TimeLineItem pressedItem;
		private TimeLineItem editItem;
		private ItemTextEditor editor;
		private System.Drawing.Point mouseDownLocation;
		private TimeLineInternal.LayoutRow focusedRow;
		private TimeLineItem focusedItem;
		private bool itemsChanged;
		private DateRange selectedRange;
		/// <summary>
		/// DateTime.MinValue here means no anchor, and both keyboard range handlers skip their work
		/// in that case.
		/// </summary>
		private System.DateTime selectionAnchor;
		private GroupMode groupMode;
		private BackgroundImageDrawMode backgroundImageDrawMode;
		private TimeSpan workStartTime;
		private TimeSpan workEndTime;
		private DayOfWeek workWeek;
		private TimeLineFormatStyle itemFormatStyle;
		private HideSelection hideSelection;
		private TimeLineFormatStyle selectedFormatStyle;
		private TimeLineFormatStyle groupRowFormatStyle;
		private TimeLineFormatStyle headerFormatStyle;
		private TimeLineFormatStyle focusedFormatStyle;
		private Timescale topTier;
		private Timescale middleTier;
		private Timescale bottomTier;
		private TimescaleTiers timescaleTiers;
		private TimeLineFormatStyle timescaleFormatStyle;
		private TimeLineFormatStyle workingTimeFormatStyle;
		private TimeLineFormatStyle nonWorkingTimeFormatStyle;
		private TimeLineFormatStyle groupTotalFormatStyle;
		private TimeLineFormatStyle hotItemFormatStyle;
		private TimeLineFormatStyle inactiveFormatStyle;
		private int rowHeight;
		private Appearance appearance;
		private ItemsLineStyle itemsLineStyle;
		private TimeLineInternal.LayoutRow lastRow;
		private Rectangle itemsArea;
		private TimeLineFormatConditionCollection formatConditions;
		private Image itemsBackgroundImage;
		private Image groupImage;
		private Image selectedItemImage;
		private Image timescaleImage;
		private ImageSource imageSource;
		private ImageList internalImageList;
		private ImageList externalImageList;
		private bool saveDefaultLayout;
		private System.Globalization.CalendarWeekRule calendarWeekRule;
		private DayOfWeek firstDayOfWeek;
		private GridLines gridLines;
		private GridLineStyle gridLineStyle;
		private ExpandBoxStyle expandBoxStyle;
		private Image expandImage;
		private Image collapseImage;
		private System.Drawing.Color selectionColor;
		private string timeFormatString;
		private int zoomPercent;
		internal bool isPainting;
		private TimeLineWatermarkImage watermarkImage;
		private FocusZone focusZone;
		private bool tabKeyNavigation;
		private int pendingScroll;
		// Fields that the partial files use under these names and that the list above does not hold.
		private double begPos;
		private double endPos;
		private ArrayList visibleItems;
		private bool isInitializing;
		private ArrayList draggedItems;
		private TimeLineToolTip textTooltipWindow;
		private int explicitRowHeight;
		private TimeLineInternal.LayoutRow currentGroupRow;
		private int groupIndent;
		private AlphaMode defaultBackColorAlphaMode;
		private AlphaMode defaultForeColorAlphaMode;
		private float defaultBlend;
		private bool forceDropOnIntervals;
		private TimeLineFormatStyle backgroundFormatStyle;
		private TimeLineFormatStyle lowerScaleTierFormatStyle;
		private TimeLineFormatStyle upperScaleTiersFormatStyle;
		private TimeLineFormatStyle itemsBarFormatStyle;
		private TimeLineFormatStyle itemsEstimatedBarFormatStyle;
		private System.Drawing.Color blendColor;
		private int defaultItemsImageIndex;
		private string defaultItemsImageKey;
		private TimeLineInternal.LayoutRow firstVisibleRow;
		private bool internalDrag;
		private bool dropInClientArea;
		private bool unboundMode;
		private bool highlightCurrentTime;
		private bool showItemsDurationBar;
		private bool showItemsEstimatedDurationBar;
		private bool autoStretchCalendarToGroupNameWidth;
		private bool dropDownNavigator;
		private bool showWeekNumbers;
		private bool showNonWorkingHours;
		private bool acceptsTab;
		private bool rowBuildEnabled;
		private bool zo;
		private bool themingOn;
		private bool? showHorizontalGridLines;
		private int itemTimeLineRowHeight;
		private int itemsDurationBarHeight;
		private int itemDurationBarOpacity;
		private int aeb;
		private int intervalSize;
		private double firstCellX;
		private BindingMemberInfo estimatedStartTimeBinding;
		private BindingMemberInfo estimatedEndTimeBinding;
		private string startTimeField;
		private string estimatedStartTimeField;
		private string endTimeField;
		private string estimatedEndTimeField;
		private string textField;
		private string acj;
		private string aci;
		private string weekText;
		private string yearText;
		private TimeLineItem hotTrackItem;
		private TimeLineField itemsImageField;
		private Font tooltipFont;
		private GroupMode abb;
		private TimeLineLayout lastLoadedLayout;
		private int dataCellMaxSize;
		private ArrayList _renderedItems;
		private float startVisiblePixelX;
		private int maximumLabelLength;
		private bool boundMode;
		private int indentWidth;
		private bool showLabel;
		private int minItemWidth;
		private bool layoutUpdating;
		private string itemsPrefix;
		private string itemsSuffix;
		private TimeLineItem ignoreChangeEvents;
		private ArrayList rowsArray;
		private ArrayList additionalItems;
		private int rowIndent;
		private bool multiSelect;
		private string labelPrefix;
		private string labelSuffix;
		private bool gridFormatConditionQueue;
		private int emptyAreaTop;
		private int dataCellMaxVisualized;
		private int bottomDataCellMaxVisualized;
		private bool calcDirty;
		private bool pageDirty;
		private bool resizeDirty;
		private TimeLineFormatStyle todayFormatStyle;
		private AlphaMode imageAlphaMode;
		private float gradientAngle;
		private int lineIndent;
		private string theme;
		private System.Drawing.Color shadowColor;
		private bool flatBorderInResizableControl;
		private bool drawFlatBorder;
		private bool flatBorderInThemedControl;
		private bool showTooltips;
		private string headerDateFormat;
		private string imageIndexMember;
		private Timer updateTimer;
		private int lastHorizontalScrollValue;
		private bool scrollVertically;
		private bool scrollForward;
		private bool inScrollBand;
		private bool oj;
		private bool pk;
		private bool ahn;
		private int hotTrackBlinkCount;
		private int zp;
		private int aeq;
		private TimeLineItem abw;
		private Image expandChevronImage;
		private Image expandPlusMinusImage;
		private Image collapseChevronImage;
		private Image collapsePlusMinusImage;
		private bool? useCompatibleTextRendering;
		private bool showLastGroupAsRowHeader;
		private int rowHeaderWidth;
		private bool allowExpandLastGroup;
		private GroupMode allRowsCollapsed;
		private int defaultTextBasedItemWidth;
		/// <summary>
		/// Content serialization makes the designer write out the calendar's own properties instead
		/// of assigning a new instance, which the read-only getter could not accept anyway.
		/// </summary>
		[Editor(typeof(Janus.Windows.TimeLine.Design.DropDownEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[Category("Timescale")]
		[Description("The drop-down Calendar control associated with this CalendarCombo control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Calendar DropDownCalendar
		{
			get
			{
				return dropDownCalendar;
			}
		}
		/// <summary>
		/// Defaults are assigned before ValidateLicense, InitializeComponent and InitializeMembers run, so those calls
		/// already see the default field values.
		/// </summary>
		public TimeLine()
		{
			needsLayout = true;
			useDefaultMenu = true;
			scaleHeight = 84;
			showTimescale = true;
			allowResize = true;
			allowItemDrag = AllowItemDrag.All;
			allowEdit = true;
			saveLayouts = true;
			loadLayouts = true;
			itemSizeMode = ItemSizeMode.TextBased;
			retrieveStructure = true;
			syncCurrentPosition = true;
			groupHeaderWidth = 120;
			filterText = "";
			keyMember = string.Empty;
			itemToolTip = ItemToolTip.UseToolTipText;
			startTimeMember = "";
			endTimeMember = "";
			textMember = "";
			groupMember = "";
			toolTipMember = "";
			imageMember = "";
			currentPosition = -1;
			backgroundAlphaMode = AlphaMode.Opaque;
			alphaLevel = 255;
			gridLineColor = System.Drawing.Color.Empty;
			itemSpacing = 7;
			itemsLineWidth = 1;
			fixedItemHeight = -1;
			// MinDate and MaxDate keep a margin of one month above DateTime.MinValue and one year
			// below DateTime.MaxValue rather than using the extremes.
			minDate = System.DateTime.MinValue.Date.AddMonths(1);
			maxDate = System.DateTime.MaxValue.Date.AddYears(-1);
			filtersEnabled = true;
			autoSizeRows = true;
			itemLayoutMode = ItemLayoutMode.NewRowOnOverlap;
			hotTrackIndex = -1;
			showItemImages = true;
			groupHeaderHeight = 20;
			layoutPending = true;
			timescaleValidationEnabled = true;
			appliedTimescaleTiers = TimescaleTiers.TwoTiers;
			timescaleInvalid = true;
			unitSeconds = 0x15180;
			showWorkingHours = true;
			rowsInvalid = true;
			toolTipDelay = 5000;
			mouseDownLocation = System.Drawing.Point.Empty;
			selectionAnchor = System.DateTime.MinValue;
			groupMode = GroupMode.Expanded;
			backgroundImageDrawMode = BackgroundImageDrawMode.Stretch;
			// The working day defaults to 8:00 through 17:00, since the first TimeSpan argument is
			// hours.
			workStartTime = new System.TimeSpan(8, 0, 0);
			workEndTime = new System.TimeSpan(0x11, 0, 0);
			workWeek = (DayOfWeek.Monday | DayOfWeek.Tuesday) | (DayOfWeek.Wednesday | DayOfWeek.Thursday | DayOfWeek.Friday);
			hideSelection = HideSelection.HighlightInactive;
			timescaleTiers = TimescaleTiers.TwoTiers;
			rowHeight = 20;
			appearance = Appearance.Light3D;
			itemsArea = Rectangle.Empty;
			imageSource = ImageSource.ExternalImageList;
			firstDayOfWeek = DayOfWeek.Sunday;
			gridLines = GridLines.None;
			selectionColor = System.Drawing.Color.Empty;
			timeFormatString = "ᓂᓎᓊᓛ";
			zoomPercent = 100;
			focusZone = FocusZone.BottomTierScale;
			tabKeyNavigation = true;
			ValidateLicense();
			InitializeComponent();
			InitializeMembers();
			// UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer let the control paint
			// everything itself into a back buffer. ResizeRedraw repaints the whole control on
			// every resize, and Selectable lets it take keyboard focus.
			base.SetStyle(ControlStyles.ResizeRedraw, true);
			base.SetStyle(ControlStyles.UserPaint, true);
			base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			base.SetStyle(ControlStyles.Selectable, true);
			// The drop-down calendar is created last and receives this control as its owner.
			dropDownCalendar = new Janus.Windows.TimeLine.Calendar(this);
		}
		internal TimeLineLicenseProvider.TrialInfo GetLicenseInfo()
		{
			return license.Trial;
		}
		/// <summary>
		/// LicenseManager.Validate throws a LicenseException when no valid license is found, so a
		/// failure here stops the constructor.
		/// </summary>
		private void ValidateLicense()
		{
			if (licenseValidated)
			{
				return;
			}
			// At runtime the global LicenseManager context is swapped for a TimeLineLicenseContext instance, so the
			// lock on the LicenseManager type keeps other threads from seeing or changing the
			// context mid-swap. The finally block always unlocks and restores the previous
			// context, even if Validate throws.
			if (LicenseManager.CurrentContext.UsageMode==LicenseUsageMode.Runtime)
			{
				lock (typeof(LicenseManager))
				{
					LicenseContext currentContext = LicenseManager.CurrentContext;
					try
					{
                        TimeLineLicenseContext runtimeContext = new TimeLineLicenseContext();
						LicenseManager.CurrentContext = runtimeContext;
						LicenseManager.LockContext(zr);
						license = (Janus.Windows.TimeLine.TimeLineLicenseProvider.TimeLineLicense)LicenseManager.Validate(typeof(Janus.Windows.TimeLine.TimeLine), this);
						if (license != null)
						{
							licenseValidated = true;
						}
					}
					finally
					{
						LicenseManager.UnlockContext(zr);
						LicenseManager.CurrentContext = currentContext;
					}
				}
			}
			else
			{
				// At design time the result is not cached in licenseValidated, so every designer
				// instance validates again.
				license = (Janus.Windows.TimeLine.TimeLineLicenseProvider.TimeLineLicense)LicenseManager.Validate(typeof(Janus.Windows.TimeLine.TimeLine), this);
			}
		}
		public override ISite Site
		{
			get
			{
				return base.Site;
			}
			set
			{
				base.Site = value;
				if (DesignMode)
				{
					Design.DesignHelper.VerifyComponentAssemblyLoaded();
				}
			}
		}
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}
		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// When layouts are saved, the current layout is written first and the collection only when
		/// it is non-empty. Otherwise only the fields and the items themselves are written, under
		/// their own keys.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (saveLayouts)
			{
				SerializeLayout(info);
				if (layouts.Count > 0)
				{
					info.AddValue("ᒵᓊᓢᓘᓞᓝᓜ", layouts);
					return;
				}
			}
			else
			{
				info.AddValue("ᒯᓒᓎᓕᓍᓜ", Fields);
				info.AddValue("ᒲᓝᓎᓖᓜ", items);
			}
		}
		/// <summary>
		/// With a current layout, each section is written or skipped according to its
		/// PersistenceMode flag in the value currentLayout.a() returns, after Update refreshes the
		/// layout. Without one, all eleven sections are written, in the same order as the flagged
		/// path.
		/// </summary>
		internal void SerializeLayout(JanusLayoutWriter writer)
		{
			if (currentLayout != null)
			{
				currentLayout.Update();
				if ((currentLayout.Persistence & PersistenceMode.Fields) == 0)
				{
					WriteFields(writer);
				}
				if ((currentLayout.Persistence & PersistenceMode.Groups) == 0)
				{
					WriteGroups(writer);
				}
				if ((currentLayout.Persistence & PersistenceMode.WorkingHourSchema) != 0)
				{
					WriteWorkingHourSchema(writer);
				}
				if ((currentLayout.Persistence & PersistenceMode.GroupHeaderTotals) == 0)
				{
					WriteGroupHeaderTotals(writer);
				}
				if ((currentLayout.Persistence & PersistenceMode.StoredFilters) == 0)
				{
					WriteStoredFilters(writer);
				}
				if ((currentLayout.Persistence & PersistenceMode.FilterCondition) == 0)
				{
					WriteFilterCondition(writer);
				}
				if ((currentLayout.Persistence & PersistenceMode.InternalImageList) == 0)
				{
					WriteInternalImageList(writer);
				}
				if ((currentLayout.Persistence & PersistenceMode.AppearanceProperties) == 0)
				{
					SaveAppearanceProperties(writer);
				}
				if ((currentLayout.Persistence & PersistenceMode.OtherProperties) == 0)
				{
					SaveLayoutProperties(writer);
				}
				if ((currentLayout.Persistence & PersistenceMode.FormatConditions) == 0)
				{
					WriteFormatConditions(writer);
				}
				if ((currentLayout.Persistence & PersistenceMode.DropDownCalendar) == 0)
				{
					SaveCalendarLayout(writer);
					return;
				}
			}
			else
			{
				WriteFields(writer);
				WriteGroups(writer);
				WriteWorkingHourSchema(writer);
				WriteGroupHeaderTotals(writer);
				WriteStoredFilters(writer);
				WriteFilterCondition(writer);
				WriteInternalImageList(writer);
				SaveAppearanceProperties(writer);
				SaveLayoutProperties(writer);
				WriteFormatConditions(writer);
				SaveCalendarLayout(writer);
			}
		}
		/// <summary>
		/// Both paths end with ApplyLoadedLayout(). In the items path, groups, filters, totals, stored filters and
		/// format conditions are emptied before the fields are read, so none set up for the
		/// previous fields remain.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			if (loadLayouts)
			{
				ReadLayout(info, default(PersistenceMode));
			}
			else
			{
				if (loadFieldsFromLayout)
				{
					Groups.Clear();
					FilterCondition = null;
					GroupHeaderTotals.Clear();
					StoredFilters.Clear();
					FormatConditions.Clear();
					info.DeserializeObject("ᒯᓒᓎᓕᓍᓜ", Fields);
				}
				ClearCurrentRows();
				SetDataConnection(null, new BindingMemberInfo(""), false);
				PropertyValue itemsValue = info["ᒲᓝᓎᓖᓜ"];
				itemsValue.DeserializeObject(items);
			}
			ApplyLoadedLayout();
		}
        /// <summary>
        /// Gets the TimeLine version.
        /// </summary>
        public static string GetTimeLineVersion()
        {            
            // EscapedCodeBase is converted through Uri to a local file path, so the value returned
            // is the file version stamped on the assembly file on disk, not the assembly version.
            string path = new Uri(typeof(Janus.Windows.TimeLine.TimeLine).Assembly.EscapedCodeBase).LocalPath;
            System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
            return fileVersionInfo.FileVersion;
        }
		/// <summary>
		/// Null whenever no in-place editor is open.
		/// </summary>
		TextBox ITextBoxOwner.TextBoxControl
		{
			get
			{
				if (editor != null)
				{
					return editor.textBox;
				}
				return null;
			}
		}
		bool ITextBoxOwner.UseDefaultMenu
		{
			get
			{
				return useDefaultMenu;
			}
			// Only a real change does anything. Turning the menu off removes the shared default
			// context menu from an open editor's text box when that menu is the one attached.
			set
			{
				if (value != useDefaultMenu)
				{
					useDefaultMenu = value;
					if (editor != null)
					{
						if (!useDefaultMenu && editor.textBox.ContextMenu == GetDefaultContextMenu())
						{
							editor.textBox.ContextMenu = null;
						}
						else
						{
							editor.textBox.ContextMenu = GetDefaultContextMenu();
						}
					}
				}
			}
		}
		/// <summary>
		/// The settings object is cached and rebuilt only when SettingsKey has changed. The
		/// comparison ignores case, so "TimeLine1" and "timeline1" reuse the same object.
		/// </summary>
		internal JanusApplicationSettings GetApplicationSettings()
		{
			if (applicationSettings == null)
			{
				applicationSettings = new JanusApplicationSettings(this, SettingsKey);
			}
			else if (string.Compare(applicationSettings.SettingsKey, SettingsKey, true) != 0)
			{
				applicationSettings = new JanusApplicationSettings(this, SettingsKey);
			}
			return applicationSettings;
		}
		/// <summary>
		/// When saveDefaultLayout is set, the layout as it stands before any saved settings are
		/// applied is stored as DefaultLayoutSettings first. A null or empty saved layout leaves
		/// the current layout untouched.
		/// </summary>
		public void LoadComponentSettings()
		{
			if (DesignMode)
			{
				return;
			}
			if (saveDefaultLayout)
			{
				System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
				SaveLayoutFile(memoryStream);
				byte[] arrayValue = memoryStream.ToArray();
				GetApplicationSettings().DefaultLayoutSettings = arrayValue;
				memoryStream.Close();
				memoryStream.Dispose();
				memoryStream = null;
			}
			byte[] arrayValue2 = GetApplicationSettings().LayoutSettings;
			if (arrayValue2 != null && arrayValue2.Length > 0)
			{
				System.IO.MemoryStream memoryStream2 = new System.IO.MemoryStream(arrayValue2);
				LoadLayoutFile(memoryStream2);
				memoryStream2.Close();
				memoryStream2.Dispose();
				memoryStream2 = null;
			}
		}
		/// <summary>
		/// Clears the stored settings and then reloads, so the control picks up whatever the reset
		/// store now holds.
		/// </summary>
		public void ResetComponentSettings()
		{
			if (DesignMode)
			{
				return;
			}
			GetApplicationSettings().Reset();
			LoadComponentSettings();
		}
		/// <summary>
		/// The whole layout is written to memory and stored as a byte array, then the settings are
		/// saved immediately. Unlike loading and resetting, this runs in design mode too.
		/// </summary>
		public void SaveComponentSettings()
		{
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			SaveLayoutFile(memoryStream);
			byte[] arrayValue = memoryStream.ToArray();
			GetApplicationSettings().LayoutSettings = arrayValue;
			GetApplicationSettings().Save();
			memoryStream.Close();
			memoryStream.Dispose();
			memoryStream = null;
		}
		[DefaultValue(false)]
		[Description("Indicates whether the control should automatically persist its application settings properties.")]
		public bool SaveSettings
		{
			get
			{
				return saveSettings;
			}
			set
			{
				saveSettings = value;
			}
		}
		[Description("Gets or sets the value of the application settings key for the current instance of the control.")]
		public string SettingsKey
		{
			// Falls back to the control's Name when no key is set. For example, a null key on a
			// control named "timeLine1" yields "timeLine1", and a null key with an empty Name
			// yields an empty string, never null.
			get
			{
				if (settingsKey==null || settingsKey.Length == 0)
				{
					if (base.Name != null && base.Name.Length > 0)
					{
						return base.Name;
					}
				}
				if (settingsKey == null)
				{
					return "";
				}
				return settingsKey;
			}
			set
			{
				settingsKey = value;
			}
		}
		/// <summary>
		/// One lazily created, initially empty menu per control. The editor and UseDefaultMenu
		/// compare against this same instance.
		/// </summary>
		internal ContextMenu GetDefaultContextMenu()
		{
			if (defaultContextMenu == null)
			{
				defaultContextMenu = new ContextMenu();
			}
			return defaultContextMenu;
		}
		TimeLine IHourRangeContainer.TimeLine
		{
			get
			{
				return this;
			}
		}
		System.DateTime IHourRangeContainer.MinDate
		{
			get
			{
				return minDate;
			}
		}
		void IHourRangeContainer.InvalidateWorkingTime()
		{
			Invalidate();
		}
		DayOfWeek IHourRangeContainer.FirstDayOfWeek
		{
			get
			{
				return FirstDayOfWeek;
			}
		}
		DayOfWeek IHourRangeContainer.WorkWeek
		{
			get
			{
				return workWeek;
			}
		}
		TimeLine IFormatStyleOwner.TimeLine
		{
			get
			{
				return this;
			}
		}
		void DropDownOwner.OnDropListHide(bool cancel)
		{
			OnDropDownCalendarHidden(cancel);
		}
		/// <summary>
		/// Handlers are stored in the control's Events list under the static key EventDropDown and raised by
		/// OnCalendarDropDown.
		/// </summary>
		[System.ComponentModel.Description("Event fired when the drop-down Calendar is shown.")]
		public event EventHandler DropDown
		{
			add
			{
				base.Events.AddHandler(TimeLine.EventDropDown, value);
			}
			remove
			{
				base.Events.RemoveHandler(TimeLine.EventDropDown, value);
			}
		}
		protected virtual void OnCalendarDropDown(System.EventArgs e)
		{
			EventHandler eventHandler = (Events[EventDropDown] as EventHandler);
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}
		[System.ComponentModel.Description("Event fired when the drop-down calendar is dismissed and disappears.")]
		public event EventHandler CalendarCloseUp
		{
			add
			{
				base.Events.AddHandler(TimeLine.EventCalendarCloseUp, value);
			}
			remove
			{
				base.Events.RemoveHandler(TimeLine.EventCalendarCloseUp, value);
			}
		}
		protected virtual void OnCalendarCloseUp(System.EventArgs e)
		{
			EventHandler eventHandler = (Events[EventCalendarCloseUp] as EventHandler);
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}
		/// <summary>
		/// When only an item has focus, its row is found from the item's location first; with
		/// neither set, the key is ignored. Enter toggles a group row, minus only collapses it and
		/// plus only expands it, depending on focusedRow.Expanded. Each of these calls BuildRowList() and then
		/// repaints.
		/// </summary>
		private void NavigateRows(Keys keyData)
		{
			if (focusedRow == null && currentItem != null)
			{
				focusedRow = _RowAtPoint((int)currentItem.itemBounds.Location.X, (int)currentItem.itemBounds.Location.Y);
			}
			if (focusedRow == null)
			{
				return;
			}
			TimeLineInternal.LayoutRow row = null;
			switch (keyData)
			{
			case Keys.Return:
				if (focusedRow.RowType == RowType.Group)
				{
					focusedRow.GroupRow.Expanded = !focusedRow.GroupRow.Expanded;
					BuildRowList();
					Invalidate();
					return;
				}
				return;
			case Keys.Subtract:
				if (focusedRow.RowType == RowType.Group && focusedRow.Expanded)
				{
					focusedRow.GroupRow.Expanded = false;
					BuildRowList();
					Invalidate();
					return;
				}
				return;
			case Keys.Add:
				if (focusedRow.RowType == RowType.Group && !focusedRow.Expanded)
				{
					focusedRow.GroupRow.Expanded = true;
					BuildRowList();
					Invalidate();
					return;
				}
				return;
			case Keys.Left:
				if (focusedRow.RowType == RowType.Group)
				{
					if (focusedRow.Expanded)
					{
						focusedRow.GroupRow.Expanded = false;
						BuildRowList();
						Invalidate();
						return;
					}
					// Moving up selects the previous group row and clears the focused item. If the
					// row's index is below base.VerticalScrollingBar.Value, that index is assigned to base.VerticalScrollingBar.Value.
					row = GetPreviousGroupRow();
					if (row != null)
					{
						FocusRow(row);
						focusedRow = row;
						currentItem = null;
						if (row.RowIndex < base.VerticalScrollingBar.Value)
						{
							base.VerticalScrollingBar.Value = row.RowIndex;
							return;
						}
					}
				}
				else if (focusedRow.GroupRow != null)
				{
					if (currentItem != null)
					{
						MoveToPreviousItem(focusedRow, currentItem.StartTime, currentItem.Index, currentItem.GetSubRowIndex(), focusedRow.GroupRow.GroupRow.GroupValue);
					}
					else
					{
						MoveToPreviousItem(focusedRow, FirstDate, focusedRow.RowIndex, focusedRow.RowIndex);
					}
				}
				else if (currentItem != null)
				{
					row = GetPreviousGroupRow();
					MoveToPreviousItem(row, currentItem.StartTime, currentItem.Index, currentItem.GetSubRowIndex());
				}
				return;
			case Keys.Up:
				row = GetPreviousGroupRow();
				if (row != null)
				{
					FocusRow(row);
					focusedRow = row;
					currentItem = null;
					if (row.RowIndex < base.VerticalScrollingBar.Value)
					{
						base.VerticalScrollingBar.Value = row.RowIndex;
						return;
					}
				}
				return;
			case Keys.Right:
				if (focusedRow.RowType == RowType.Group)
				{
					if (!focusedRow.Expanded)
					{
						focusedRow.GroupRow.Expanded = true;
						BuildRowList();
						Invalidate();
						return;
					}
					// An expanded group whose Rows.Group is null goes to b with firstDate;
					// otherwise focus moves on to the next group row.
					if (focusedRow.Node.Rows.Group == null)
					{
						MoveToNextItem(focusedRow, firstDate, -1, -1);
						return;
					}
					row = GetNextGroupRow();
					if (row != null)
					{
						FocusRow(row);
						focusedRow = row;
						currentItem = null;
						// Bottom-edge check: with Value at 10, LargeChange at 5 and the row at index 15, 16
						// exceeds 15, so 11 is passed to e() and rows 11 through 15 remain in
						// view.
						if (row.RowIndex + 1 > base.VerticalScrollingBar.Value + base.VerticalScrollingBar.LargeChange)
						{
							base.VerticalScrollingBar.Value = row.RowIndex + 1 - base.VerticalScrollingBar.LargeChange;
							return;
						}
					}
				}
				else if (focusedRow.GroupRow != null)
				{
					if (currentItem != null)
					{
						MoveToNextItem(focusedRow, currentItem.StartTime, currentItem.Index, currentItem.GetSubRowIndex(), focusedRow.GroupRow.GroupRow.GroupValue);
					}
					else
					{
						MoveToNextItem(focusedRow, FirstDate, focusedRow.RowIndex, focusedRow.RowIndex);
					}
				}
				else if (currentItem != null)
				{
					row = GetPreviousGroupRow();
					MoveToNextItem(row, currentItem.StartTime, currentItem.Index, currentItem.GetSubRowIndex());
				}
				return;
			case Keys.Down:
				row = GetNextGroupRow();
				if (row != null)
				{
					FocusRow(row);
					focusedRow = row;
					currentItem = null;
					if (row.RowIndex + 1 > base.VerticalScrollingBar.Value + base.VerticalScrollingBar.LargeChange)
					{
						base.VerticalScrollingBar.Value = row.RowIndex + 1 - base.VerticalScrollingBar.LargeChange;
					}
				}
				return;
			}
		}
		/// <summary>
		/// Scans rows forward from the index after focusedRow.b() and returns the first group row.
		/// It returns null at the end of the list or when nothing is focused.
		/// </summary>
		private TimeLineInternal.LayoutRow GetNextGroupRow()
		{
			TimeLineInternal.LayoutRow row = null;
			if (focusedRow != null)
			{
				for (int i = focusedRow.RowIndex + 1; i < rows.Count; i++)
				{
					row = (TimeLineInternal.LayoutRow)rows[i];
					if (row.RowType == RowType.Group)
					{
						return row;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Mirror of GetNextGroupRow, scanning backward toward index 0.
		/// </summary>
		private TimeLineInternal.LayoutRow GetPreviousGroupRow()
		{
			TimeLineInternal.LayoutRow row = null;
			if (focusedRow != null)
			{
				for (int num = focusedRow.RowIndex - 1; num >= 0; num--)
				{
					row = (TimeLineInternal.LayoutRow)rows[num];
					if (row.RowType == RowType.Group)
					{
						return row;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Row navigation takes precedence when the items zone has focus and a row or item is
		/// focused. Otherwise, unshifted arrows move the selection anchor itself.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled)
			{
				if (GetFocusZone() == FocusZone.Items && (focusedRow != null || currentItem != null))
				{
					NavigateRows(e.KeyData);
					return;
				}
				if (selectionAnchor != System.DateTime.MinValue)
				{
					System.TimeSpan zero = System.TimeSpan.Zero;
					switch (e.KeyData)
					{
					case Keys.Left:
					case Keys.Down:
						// Left and Down step back by GetDstDifference(true) seconds; Up and Right step forward by
						// GetDstDifference(false).
						zero = new System.TimeSpan(0, 0, -this.GetDstDifference(true));
						break;
					case Keys.Up:
					case Keys.Right:
						zero = new System.TimeSpan(0, 0, this.GetDstDifference(false));
						break;
					}
					if (zero != System.TimeSpan.Zero)
					{
						System.DateTime dateTime = selectionAnchor.Add(zero);
						// The new range starts at the moved anchor and spans GetDstDifference(dateTime, false)
						// seconds. FirstDate is moved when the range starts before the visible
						// start or ends at or past lastDate.
						System.DateTime dateTime2 = dateTime.AddSeconds((double)GetDstDifference(dateTime, false));
						selectionAnchor = dateTime;
						if (dateTime < firstDate)
						{
							FirstDate = dateTime;
						}
						else if (dateTime2 >= lastDate)
						{
							FirstDate = firstDate.AddSeconds((double)this.GetDstDifference(false));
						}
						SelectedRange = new DateRange(dateTime, dateTime2);
						Invalidate();
						return;
					}
				}
			}
		}
		/// <summary>
		/// Reporting the arrow keys as input keys sends them to OnKeyDown instead of letting the
		/// form use them to move focus between controls.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			return keyData == Keys.Down || keyData == Keys.Up || keyData == System.Windows.Forms.Keys.Left || keyData == System.Windows.Forms.Keys.Right || base.IsInputKey(keyData);
		}
		[UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (calendarDropped)
			{
				// Tab closes any nested drop-down of the calendar and then the calendar itself,
				// both with false passed to UnDrop. Any other key goes to the calendar, and the
				// method returns true at once if the calendar consumed it.
				if (tabKeyNavigation && keyData == Keys.Tab)
				{
					if (calendarDropped)
					{
						if (dropDownCalendar.calendarUpDownControl != null && dropDownCalendar.calendarUpDownControl.isDrop)
						{
							dropDownCalendar.calendarUpDownControl.UnDrop(false);
						}
						dropDownCalendar.UnDrop(false);
					}
				}
				else if (dropDownCalendar.ProcessDlgKey(keyData))
				{
					return true;
				}
			}
			if (keyData == Keys.F2 || keyData == System.Windows.Forms.Keys.Return)
			{
				// In-place editing starts only when exactly one selected entry is a TimeLineItem,
				// AllowEdit is set and RaiseEditingItem(editItem) agrees. StopHotTracking() runs before those checks.
				if (selectedItems.Count == 1 && selectedItems[0].ItemType == ItemType.TimeLineItem)
				{
					editItem = selectedItems[0].Item;
					StopHotTracking();
					if (AllowEdit && RaiseEditingItem(editItem))
					{
						editor = new ItemTextEditor(this, editItem, useDefaultMenu);
						Controls.Add(editor);
						// The editor bounds are clipped to the visible items area. For example, an
						// item at X 50 and width 200 with a left limit of 120 becomes X 120 and
						// width 130, and sh is cleared to mark the cut on that side; si marks a
						// cut on the right.
						System.Drawing.Rectangle rectangle = TimeLineHelper.ToRectangle(editItem.itemBounds);
						int num = GetGroupColumnsRight(ClientRectangle.Left);
						if (rectangle.X < num)
						{
							int value = num - rectangle.X;
							editor.DrawLeftBorder = false;
							rectangle.Width -= value;
							rectangle.X = num;
						}
						if (rectangle.Right > ClientRectangle.Right)
						{
							int value2 = rectangle.Right - ClientRectangle.Right;
							editor.DrawRightBorder = false;
							rectangle.Width -= value2;
						}
						editor.Bounds = rectangle;
					}
				}
			}
			else if (keyData == Keys.Tab && tabKeyNavigation)
			{
				// Consuming Tab here keeps focus inside the control, and FocusNextZone() handles the move
				// instead.
				FocusNextZone();
				return true;
			}
			System.TimeSpan timeSpan = System.TimeSpan.Zero;
			switch (keyData)
			{
			case Keys.Shift | Keys.Left:
			case Keys.Shift | Keys.Down:
				timeSpan = new System.TimeSpan(0, 0, -GetDstDifference(true));
				break;
			case Keys.Shift | Keys.Up:
			case Keys.Shift | Keys.Right:
				timeSpan = new System.TimeSpan(0, 0, GetDstDifference(false));
				break;
			}
			// Shift+arrows resize the range around the anchor. With the anchor at 10:00, the range
			// from 10:00 to 11:00 and one-hour steps, moving forward makes the end 12:00. Moving
			// back first makes the end 10:00; because that is not after the anchor, the range
			// becomes 09:00 to 11:00.
			if (timeSpan != System.TimeSpan.Zero && selectionAnchor != System.DateTime.MinValue)
			{
				System.DateTime start = selectedRange.Start;
				System.DateTime end = selectedRange.End;
				if (timeSpan > System.TimeSpan.Zero)
				{
					if (start != selectionAnchor)
					{
						start = start.Add(timeSpan);
						end = selectionAnchor.Add(timeSpan);
					}
					else
					{
						end = end.Add(timeSpan);
					}
				}
				else
				{
					start = selectedRange.Start;
					end = selectedRange.End.Add(timeSpan);
					if (end <= selectionAnchor)
					{
						start = start.Add(timeSpan);
						end = selectionAnchor.Add(-timeSpan);
					}
				}
				// The same scrolling rule as in OnKeyDown, but only the area BottomTier.a()
				// returns is repainted.
				if (start < firstDate)
				{
					FirstDate = start;
				}
				else if (end >= lastDate)
				{
					FirstDate = firstDate.AddSeconds((double)GetDstDifference(false));
				}
				SelectedRange = new DateRange(start, end);
				Invalidate(BottomTier.Bounds);
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}
		/// <summary>
		/// A committed pick keeps firstDate's hour, minute and second but takes the calendar's day,
		/// so any milliseconds are dropped. CalendarCloseUp is raised whether or not the pick was
		/// cancelled.
		/// </summary>
		private void OnDropDownCalendarHidden(bool cancel)
		{
			calendarDropped = false;
			if (!cancel)
			{
				int hour = firstDate.Hour;
				int minute = firstDate.Minute;
				int second = firstDate.Second;
				FirstDate = new System.DateTime(dropDownCalendar.CurrentDate.Year, dropDownCalendar.CurrentDate.Month, dropDownCalendar.CurrentDate.Day, hour, minute, second);
			}
			OnCalendarCloseUp(System.EventArgs.Empty);
		}
		protected override void Dispose(bool disposing)
		{
			// Settings are saved before anything is released, while the layout can still be
			// written in full.
			if (saveSettings && !DesignMode)
			{
				SaveComponentSettings();
			}
			if (toolTip != null)
			{
				toolTip.Dispose();
				toolTip = null;
			}
			if (timer != null)
			{
				try
				{
					timer.Enabled = false;
					// The Tick handler is unhooked before disposal, and any exception from
					// stopping or disposing the timer is swallowed so disposal continues.
					timer.Tick -= this.OnTimerTick;
					timer.Dispose();
					timer = null;
				}
				catch
				{
				}
			}
			if (overlay != null)
			{
				overlay.Remove();
				overlay = null;
			}
			// Only the components container depends on disposing; the tooltip, timer and overlay
			// are released on both paths.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		[Browsable(false)]
		public System.DateTime LastDate
		{
			get
			{
				try
				{
					// Pending work is brought up to date only when a layout is pending on a
					// created control or the timescale is invalid. Timescale validation is resumed
					// if it was suspended, and rows are rebuilt before the layout pass.
					if ((layoutPending && Created) || timescaleInvalid)
					{
						if (timescaleInvalid)
						{
							if (!timescaleValidationEnabled)
							{
								ResumeTimescaleValidation();
							}
							InitUI();
						}
						if (rowsInvalid)
						{
							BuildLayoutRows();
						}
						if (layoutPending)
						{
							RefreshScrollBars();
						}
					}
				}
				catch (System.Exception ex)
				{
					// Any failure is shown in a message box rather than thrown, and the date at
					// the client area's right edge is still returned through e.
					System.Windows.Forms.MessageBox.Show(ex.ToString());
				}
				return GetDateTimeAt(ClientRectangle.Right);
			}
		}
		/// <summary>
		/// lastDateChanged is raised only on a real change and is never cleared here.
		/// </summary>
		private void SetLastDate(System.DateTime value)
		{
			if (lastDate != value)
			{
				lastDate = value;
				lastDateChanged = true;
			}
		}
	}
}
