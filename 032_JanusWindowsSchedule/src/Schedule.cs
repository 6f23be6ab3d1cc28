/*
 * Defines part of the schedule control: its fields, its construction, saving and loading of
 * layouts, the hooks it exposes to its own helper objects, and the first of its appearance
 * properties. Construction checks the licence before any other setup runs, and a static flag
 * records a successful runtime check for every later instance in the process. Layouts travel
 * through a writer and reader in one of two shapes, chosen by the serializeAsLayout and
 * deserializeAsLayout flags: either every section, filtered by the current layout's persistence
 * flags, or only the fields, owners and appointments. Between BeginInit and EndInit the
 * initializing flag is set, and EndInit applies the layout returned by layouts.GetCurrentLayout() before raising
 * LayoutLoad. Property setters follow one pattern: ignore an unchanged value, store the new one,
 * then repaint or recompute the day view.
 */
namespace Janus.Windows.Schedule
{
	#region using directives

	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Configuration;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Windows.Forms;
	using System.Xml.Serialization;

	using Janus.Windows.Common;
	using Janus.Windows.Common.Layouts;

	#endregion

	/// <summary>
	/// Represents an Outlook-like schedule.
	/// </summary>
	[DefaultProperty("Date")]
	[DefaultEvent("AppointmentChanged")]
	[ToolboxItem(true)]
	[Designer(typeof(Janus.Windows.Schedule.Design.ScheduleDesigner))]
	[ListBindable(true)]
	[LicenseProvider(typeof(ScheduleLicenseProvider))]
	public partial class Schedule : ScrollableBase, IFormatStyleOwner, IDropListOwner, IConditionContainer, IJanusXmlLayoutsSupport, ISupportInitialize, ICalendarOwner, ITextBoxOwner, IPersistComponentSettings
	{
		#region Variables

		private IContainer components;
		/// <summary>
		/// UpdateClockTimer creates this only while current-time highlighting is on, and disposes
		/// it and sets it back to null when highlighting turns off, so null normally means no
		/// highlighting timer is running.
		/// </summary>
		private Timer clockTimer;
		internal bool flag1;
		private System.DateTime date1;
		private System.DateTime date2;
		private TimeSpan span1;
		internal System.DateTime date3;
		internal ArrayList list1;
		internal bool flag2;
		internal bool flag3;
		private TimeSpan span2;
		private System.DateTime date4;
		internal bool flag4;
		private ScheduleAppointmentOwner owner1;
		internal bool flag5 = true;
		internal bool flag6;
		internal int value1;
		private System.Drawing.Rectangle rect1;
		private TriState showAllDayAreaScrollBar;
		private int value2 = 52;
		internal int value3;
		internal int value4;
		private StorageArea viewInfo1 = new StorageArea();
		internal int value5;
		private StorageInfo renderer1;
		private ScheduleAppointment appointment1;
		private Timer timer1;
		private AppointmentDrawer dragInfo1;
		private StorageArea viewInfo2;
		private StorageInfo renderer2;
		private StorageInfo renderer3;
		private TriState triState1;
		private TriState triState2;
		private Office2007FindButton partInfo1;
		private Office2007FindButton partInfo2;
		internal bool flag7;
		/// <summary>
		/// Starts true and is read and written through the text-box-owner UseDefaultMenu property,
		/// which also attaches the shared default menu to the editor's text box or removes it.
		/// </summary>
		private bool useDefaultMenu = true;
		/// <summary>
		/// GetDefaultMenu builds this on first use and reuses it afterwards, so every caller gets
		/// the same instance and comparing a menu against it by reference works.
		/// </summary>
		private ContextMenu defaultMenu;
		/// <summary>
		/// True only between ISupportInitialize.BeginInit and EndInit; EndInit does nothing while
		/// this is false.
		/// </summary>
		private bool initializing;
		/// <summary>
		/// Empty defers to base.IsVisualStyleUsed() inside UpdateClockTimer, True forces the clock timer on, and
		/// False forces it off.
		/// </summary>
		private TriState highlightCurrentTime;
		private System.Drawing.StringAlignment allDayEventsAlignment = System.Drawing.StringAlignment.Center;
		private bool showMinutesInTimeNavigator;
		private bool showFindAppointmentButtons = true;

		// License
		private ScheduleLicenseProvider.bf license;
		/// <summary>
		/// Static, so every Schedule in the process shares it. ValidateLicense sets it only on the
		/// runtime path and only when Validate returned a licence; after that, later constructions
		/// return from ValidateLicense at once.
		/// </summary>
		private static bool licenseValidated;

		/// <summary>
		/// The DefaultBlend setter keeps this between 0 and 1 inclusive and throws for anything
		/// outside that range.
		/// </summary>
		private float defaultBlend;
		/// <summary>
		/// Empty means unset: the BlendColor getter then falls back to a window colour, and
		/// ShouldSerializeBlendColor reports false.
		/// </summary>
		private System.Drawing.Color blendColor = System.Drawing.Color.Empty;
		private string appointmentsPrefix = "";
		/// <summary>
		/// Exposed through read-only properties whose Reset methods clear the existing object
		/// instead of assigning a new one.
		/// </summary>
		private ScheduleFormatStyle hourBackgroundStyle;
		private ScheduleFormatStyle weekDaysBackgroundStyle;
		private ScheduleFormatStyle monthDaysFormatStyle;
		private ScheduleFormatStyle alternatingMonthDaysFormatStyle;
		private ScheduleFormatStyle alternatingHourBackgroundStyle;
		private ScheduleFormatStyle selectedFormatStyle;
		private ScheduleFormatStyle selectedInactiveFormatStyle;
		private ScheduleFormatStyle timeNavigatorFormatStyle;
		private ScheduleFormatStyle headersFormatStyle;
		private ScheduleFormatStyle allDayAreaBackgroundStyle;
		private ScheduleFormatStyle appointmentsFormatStyle;
		private ScheduleFormatStyle workingHourBackgroundStyle;
		private ScheduleFormatStyle alternatingWorkingHourBackgroundStyle;

		// Misc Fields
		private Timer timer2;
		private Timer timer3;
		private HiddenAppointmentsButton helper1;
		private int appointmentsOption;
		internal ArrayList list2 = new ArrayList();
		/// <summary>
		/// The non-layout branch of the layout reader replaces this collection, and the appointment
		/// collections below, with new instances, so any code still holding an old instance stops
		/// seeing the control's data.
		/// </summary>
		private ScheduleAppointmentOwnerCollection owners;
		private ScheduleAppointmentCollection appointments;
		/// <summary>
		/// Filled from a saved layout rather than from appointments, and it is this collection, not
		/// appointments, that the non-layout serializer writes.
		/// </summary>
		internal ScheduleAppointmentCollection layoutAppointments;
		private RecurrenceAppointmentCollection recurrenceAppointments;
		internal System.DateTime date5;
		/// <summary>
		/// SerializeLayout writes an extra section only when the view is Day and this holds more
		/// than one date.
		/// </summary>
		private DateCollection dates;
		private ScheduleHourRangeCollection hourRanges;
		/// <summary>
		/// Added to a layout only when its bfj() returns true, in both branches of SerializeLayout.
		/// </summary>
		private WorkingHoursSchema workingHoursSchema;
		internal bool flag8;
		private ScheduleView previousView;
		private ScheduleAppointment[] appointmentArray;
		internal ArrayList list3;
		internal bool flag9 = true;
		internal int value6;
		private int value7;
		private HourEvenOdd hourEvenOdd;
		private int value8;
		internal ArrayList list4;
		internal ArrayList list5;
		private string text1 = global::a.bck("ᒷᓎᓡᓝᒉᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ");
		private string text2 = global::a.bck("ᒹᓛᓎᓟᓒᓘᓞᓜᒉᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ");
		private string text3 = global::a.bck("ᒬᓕᓒᓌᓔᒉᓝᓘᒉᓊᓍᓍᒉᓊᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ");
		private string text4 = global::a.bck("ᒯᓛᓘᓖ");
		private string text5 = global::a.bck("ᒽᓘ");
		private string text6 = "";
		/// <summary>
		/// The control-wide alpha mode, Opaque by default; the back-colour and fore-colour alpha
		/// modes resolve to it when they are set to Inherit.
		/// </summary>
		private AlphaMode alphaMode = AlphaMode.Opaque;
		private AlphaMode backColorAlphaMode;
		private AlphaMode foreColorAlphaMode;
		private int defaultAlpha = 255;
		private bool flag10 = true;
		private ScheduleWatermarkImage watermarkImage;
		private ImageDrawMode imageDrawMode;
		private System.Drawing.Rectangle rect2 = System.Drawing.Rectangle.Empty;
		internal bool flag11;
		private System.Drawing.Font font1;
		private System.Drawing.Font font2;
		/// <summary>
		/// The weekday flags are combined with bitwise OR, so the default work week is Monday
		/// through Friday held as one value.
		/// </summary>
		private ScheduleDayOfWeek workWeek = ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday |
			ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday;
		private ScheduleDayOfWeek firstDayOfWeek = ScheduleDayOfWeek.Sunday;
		private ScheduleDayOfWeek dayOfWeek2;
		private System.Drawing.Font font3;
		private System.Nullable<bool> nullableFlag;
		private System.Drawing.Font font4;
		private bool flag12;
		private bool flag13 = true;
		private int dayStartHour;
		private int dayEndHour = 24;
		private TimeSpan span3;
		private TimeSpan span4;
		private int maxAllDayRows = -1;
		internal int value12;
		private int value13;
		private bool flag14;
		private System.Drawing.Color color1 = System.Drawing.Color.Empty;
		private System.Drawing.Color color2 = System.Drawing.Color.Empty;
		private TimeHintOnAppointments timeHintOnAppointments;
		internal bool flag15;
		private bool flag16;
		private System.DateTime date6 = DateTime.MinValue;
		internal DragType dragType = DragType.ResizeLeft;
		internal ScheduleAppointment appointment2;
		private bool flag17 = true;
		private bool flag18 = true;
		internal AppointmentTextEditor textEditor;
		internal ScheduleAppointment appointment3;
		private DateRange dateRange;
		private TimeSpan workStartTime = new TimeSpan(8, 0, 0);
		private System.Windows.Forms.Cursor cursor;
		private System.DateTime date7 = DateTime.MinValue;
		private ScheduleAppointment appointment4;
		internal AppointmentDrawer dragInfo2;
		private System.DateTime date8 = DateTime.MinValue;
		private System.Drawing.Point point1 = System.Drawing.Point.Empty;
		private System.Drawing.Point point2 = System.Drawing.Point.Empty;
		private bool flag19;
		private bool flag20 = true;
		internal AllDayAreaControl allDayArea;
		internal TimeSpan span6;
		internal int value14;
		private StorageInfo renderer4;
		internal ScheduleDayCollection shownDays;
		private int value15 = 5;
		private ScheduleDayCollection cachedDays;
		private int value16 = -1;
		/// <summary>
		/// ICalendarOwner.InvalidateHour sets this to true in every view, but only Day view acts on it
		/// immediately.
		/// </summary>
		internal bool hourLayoutChanged = true;
		private int value17;
		private bool flag21 = true;
		private bool flag22 = true;
		private AllowAppointmentDrag allowAppointmentDrag = AllowAppointmentDrag.All;
		private bool flag23 = true;
		private bool flag24;
		private bool flag25 = true;
		private bool flag26 = true;
		internal bool flag27 = true;
		internal static bool staticFlag;
		private System.Collections.IList dataList;
		private object dataSource;
		private System.Windows.Forms.BindingMemberInfo dataMember;
		private System.Windows.Forms.CurrencyManager currencyManager;
		private ScheduleFieldCollection fields;
		internal bool flag28;
		/// <summary>
		/// EndInit applies this only when it differs by reference from appliedLayout, so the layout
		/// already applied is not applied a second time.
		/// </summary>
		private ScheduleLayout currentLayout;
		private ScheduleLayout appliedLayout;
		/// <summary>
		/// Both this and serializeAsLayout default to true and each picks a branch, so a stream
		/// written with one setting reads back in the same shape only when the other flag matches
		/// it.
		/// </summary>
		private bool deserializeAsLayout = true;
		private ScheduleLayoutCollection layouts;
		private bool serializeAsLayout = true;
		private System.Windows.Forms.CurrencyManager currencyManager2;
		private System.Windows.Forms.BindingMemberInfo startTimeMemberInfo;
		private System.Windows.Forms.BindingMemberInfo endTimeMemberInfo;
		private System.Windows.Forms.BindingMemberInfo textMemberInfo;
		private System.Windows.Forms.BindingMemberInfo descriptionMemberInfo;
		private System.Windows.Forms.BindingMemberInfo ownerMemberInfo;
		private System.Windows.Forms.BindingMemberInfo recurrenceInfoMemberInfo;
		private System.Windows.Forms.BindingMemberInfo appointmentSettingsMemberInfo;
		private System.ComponentModel.PropertyDescriptor startTimeDescriptor;
		private System.ComponentModel.PropertyDescriptor endTimeDescriptor;
		private System.ComponentModel.PropertyDescriptor textDescriptor;
		private System.ComponentModel.PropertyDescriptor descriptionDescriptor;
		private System.ComponentModel.PropertyDescriptor ownerDescriptor;
		private System.ComponentModel.PropertyDescriptor recurrenceInfoDescriptor;
		private System.ComponentModel.PropertyDescriptor appointmentSettingsDescriptor;
		private bool flag29;
		private DataTable dataTable;
		private string startTimeField = "";
		private string endTimeField = "";
		private string textField = "";
		private string descriptionField = "";
		private string ownerField = "";
		private string recurrenceInfoField = "";
		private string appointmentSettingsField = "";
		private ScheduleFormatConditionCollection formatConditions;
		private IFilterCondition filterCondition;
		private System.Drawing.Font font5;
		internal DayAppointmentsCollection dayAppointments = new DayAppointmentsCollection();
		internal DayAppointmentsCollection helper6 = new DayAppointmentsCollection();
		private int value18;
		internal ArrayList drawers = new ArrayList();
		internal ArrayList allDayDrawers = new ArrayList();
		private int value19;
		private ArrayList hiddenAppointmentsButtons = new ArrayList();
		private HiddenAppointmentMode hiddenAppointmentMode;
		private int value20;
		/// <summary>
		/// The default bounds sit one year below the date part of DateTime.MaxValue and one month
		/// above DateTime.MinValue.
		/// </summary>
		private System.DateTime maxDate = DateTime.MaxValue.Date.AddYears(-1);
		private System.DateTime minDate = DateTime.MinValue.AddMonths(1);
		private System.Drawing.Pen pen1;
		private System.Drawing.Pen pen2;
		private System.Drawing.Pen pen3;
		private System.Drawing.Color color3 = System.Drawing.Color.Black;
		private System.Drawing.Pen pen4;
		private ScheduleSelectedAppointments selectedAppointments;
		private TimeFormat timeFormat;
		private System.Drawing.Color color4 = System.Drawing.Color.FromArgb(239, 226, 188);
		private System.Drawing.Color color5 = System.Drawing.Color.FromArgb(248, 206, 106);
		private System.Drawing.Color color6 = System.Drawing.Color.FromArgb(0xbb, 0x55, 03);
		private System.Drawing.Brush brush1;
		private System.Drawing.Brush brush2;
		private bool flag30;
		private StorageInfo renderer5;
		private ScheduleAppointmentOwner currentOwner;
		private ClockStyle clockStyle = ClockStyle.Enhanced;
		private Appearance appearance = Appearance.Light3D;
		private bool flag31;
		private ImageSource imageSource = ImageSource.ExternalImageList;
		private ImageList externalImageList;
		private int reminderImageIndex = -2;
		private int recurrenceImageIndex = -2;
		private int recurrenceExceptionImageIndex = -2;
		private ImageList imageList2;
		private OwnerDrawnArea ownerDrawnArea;
		private System.Drawing.Rectangle rect3 = System.Drawing.Rectangle.Empty;
		internal bool flag32 = true;
		internal bool flag33;
		internal bool flag34 = true;
		private Interval interval;
		private HideSelection hideSelection = HideSelection.HideSelection;
		private bool flag35 = true;
		private bool flag36 = true;
		private int value24 = -1;
		private AddNewMode addNewMode;
		private bool flag37;
		private bool flag38 = true;
		internal bool flag39;
		internal ScheduleAppointment currentAppointment;
		private bool flag40;
		private bool flag41;
		private bool flag42;
		private int value25 = -1;
		private bool flag43 = true;
		private AddAction addAction = AddAction.Code;
		private bool flag44 = true;
		private bool flag45 = true;
		private System.DateTime date9 = DateTime.MaxValue;
		private ScheduleAppointment appointment6;
		internal System.DateTime date10 = DateTime.MinValue;
		internal System.DateTime date11 = DateTime.MaxValue;
		private ScheduleStoredFilterCollection storedFilters;
		/// <summary>
		/// The layout writer adds this only when it is true, so a false value is never written.
		/// </summary>
		private bool ownerSetting;
		internal bool flag46;
		private int value26 = -1;
		private bool flag47;
		private bool flag48;
		private bool flag49 = true;
		/// <summary>
		/// When false, the non-layout reader keeps the current field collection instead of
		/// rebuilding it.
		/// </summary>
		private bool deserializeFields;
		private Janus.Windows.Common.JanusApplicationSettings applicationSettings;
		private bool saveSettings;
		private string settingsKey;
		// Fields the partial files use by these names (the 033 files under other names, pointed here).
		internal int slotHeight;
		internal int columnGap;
		internal int slotMinutes;
		internal int allDayAreaHeight;
		internal int headerRowHeight;
		internal int topSlotIndex = -1;
		internal int dayColumnsLeft;
		internal int firstVisibleColumn;
		internal int rg;
		internal bool allDayAreaVisible = true;
		internal ArrayList slotColumns;
		internal ImageList internalImageList;
		internal ScheduleAppointmentCollection rowAppointments;
		internal ArrayList viewAppointments;
		internal ArrayList allDayAppointments;
		internal ArrayList gx;
		internal int lastAllDayTop;
		internal int hiddenAppointmentsButtonCount;
		// the appointments changed since the last layout read them (the first layout reads them too)
		internal bool appointmentsChanged = true;
		internal bool refreshOnItemChanged = true;
		internal bool removeOnItemDeleted = true;
		internal bool appointmentLayoutPending;
		internal bool addOnItemAdded = true;
		internal bool writingTimes;
		internal bool ownDragRunning;
		internal bool allowEdit = true;
		internal bool qw;
		internal bool qj;
		internal int ko;
		internal TriState showLabelColumn;
		internal System.Drawing.Color appointmentOutlineColor = System.Drawing.Color.Black;
		internal System.Drawing.Color iq;
		internal System.Drawing.Color gridLineColor;
		internal System.Drawing.Color gridLineColorLight;
		internal System.Drawing.Font lb;
		internal System.Drawing.Font kv;
		internal System.Drawing.Font kz;
		internal string nextAppointmentText;
		internal string previousAppointmentText;
		internal string newAppointmentText;
		internal string fromText;
		internal string toText;
		internal string customDateFormat = string.Empty;
		// the slot at the top of the visible part of the day views
		internal AppointmentView topSlot;
		// the find previous / find next appointment buttons
		internal FindButton findPreviousButton;
		internal FindButton findNextButton;
		// the number of week rows in month view
		internal int monthWeeks = 5;
		// owner headers are shown above the day columns in owner view
		internal bool showOwnersHeader;
		// Saturday and Sunday share one column in month view
		internal bool compressWeekEnds;
		// all-day area: first visible row and the gap between rows
		internal int allDayFirstVisibleRow;
		internal int allDayRowGap;
		// the time of the first visible slot
		internal TimeSpan firstVisibleSlotTime;
		// the owners shown as columns in owner view
		internal ArrayList visibleOwners = new ArrayList();
		internal bool reloadingItems;
		internal bool layoutPending;
		internal bool raisingDatesChanged;
		internal bool readingLayout;
		internal bool singleDateSetsDate;
		internal bool skipGetNewObject;
		internal bool printing;
		internal bool copyOnControlDrag;
		internal bool re;
		internal bool acceptsTab;
		internal int spareHeight;
		internal int oy;
		internal int allDayRowCount;
		internal int ga;
		internal DateTime layoutDate;
		internal Rectangle cellArea;
		internal Font timeRulerHourFont;
		internal TimeSpan requestedFirstVisibleTime = new TimeSpan(8, 0, 0);
		internal IList nc;
		internal ScheduleAppointment draggedAppointment;
		internal AppointmentDrawer pressedDrawer;
		// AllowDragInNonWorkingTime and AllowDayResize
		internal bool allowDragInNonWorkingTime = true;
		internal bool allowDayResize = true;
		internal bool flagDisplayUnassignedAppointments;
		internal bool fireDeleteProtect = true;
		internal bool showingAppointment;
		internal bool layoutSerStore;
		internal bool workingHoursChanged;
		// Fields the 033 partial files use by these names.
		internal int _appHeight;
		// the date the views are built around (the Date property)
		internal DateTime _displayDate = DateTime.Today;
		internal int _appHeightConstant;
		internal int yheadheight;
		internal bool usingDataTable;
		internal DateRange _lastRange;
		internal Timer _toolTipTimer;
		internal Timer _timer;
		internal Font _MonthFont;
		internal Font _WeekFont;
		internal Font _DayFont;
		internal Font _dayHeaderFont;
		internal Font _hourFont;
		internal int rowHeight = -1;
		internal DateTime _currentDate;
		internal DateTime _lastTopDate;
		internal DateTime _firstVisibleDate;
		internal DateTime _date;
		internal bool _hourHeightChanged;
		internal TriState _viewNavigationMode;
		internal TriState _showWeekHeaders;
		internal ArrayList _selectedOwners = new ArrayList();
		internal ArrayList _appCollection;
		internal ArrayList _visibleDates = new ArrayList();
		internal bool _reGenerateFirstColumn;
		internal bool _allowed = true;
		internal bool _loading;
		internal bool _allocationDates;
		// ShowAllDayArea: whether the day view shows the all-day area (allDayAreaVisible).
		internal bool showAllDayArea { get { return this.allDayAreaVisible; } set { this.allDayAreaVisible = value; } }
		internal bool showDayNavigation;
		internal TimeSpan workEndTime = new TimeSpan(17, 0, 0);
		internal TimeSpan _dayStart;
		internal bool _layoutChanged;
		internal int _dayColumns = -1;
		internal bool _refreshingDays;
		internal bool _alwaysShowReminders;
		internal string apf;
		internal bool _allowPaint;
		internal bool _listOwnerVisible;
		internal int _firstColLeft;
		internal int _defaultColumnWidth;
		internal int _topTableHeight;
		internal int _timeRowHeight;
		internal bool ape;
		internal ScheduleDayOfWeek _workingFirstDay;
		internal IList boundList;
		internal bool aho;
		internal int _weekScrollDistance;
		internal bool _flagDateChanged;
		internal bool _isExecutingDatesChanged;
		internal bool _isWorkWeek;
		// settings that only 033's layout reader and writer (Schedule.LayoutProperties) read and write
		internal bool ags = true;
		internal bool ajb = true;
		internal bool aix = true;
		internal bool ahx = true;
		internal bool alt;
		internal bool amh = true;
		internal bool ahf;
		internal bool ail = true;
		internal bool aeo;
		internal bool aep = true;
		internal string aev;
		internal string agk;
		internal string agi;
		internal string agj;
		internal string agm;
		internal string agl;
		// keys of the events kept in Events
		private static readonly object _validatingAppointmentTextKey = new object();
		private static readonly object _editingAppointmentKey = new object();
		private static readonly object _currentLayoutChangedKey = new object();
		private static readonly object _currentLayoutChangingKey = new object();
		// the header cells and the week-range labels
		internal StorageArea headerCells;
		internal StorageArea weekRangeLabels;

		#endregion

		#region Public Instance Constructors

		/// <summary>
		/// Constructs a new instance.
		/// </summary>
		public Schedule()
		{
			// The licence check runs before any other setup, so if LicenseManager.Validate throws
			// a LicenseException the instance never reaches InitializeControl, UpdateClockTimer or the style settings.
			this.ValidateLicense();
			this.InitializeControl();
			this.UpdateClockTimer();
			// Sets the style for the control to improve drawing performance.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// Selectable lets the control receive focus and keyboard input, and ContainerControl
			// marks it as a control that can hold child controls.
			this.SetStyle(ControlStyles.Selectable, true);
			this.SetStyle(ControlStyles.ContainerControl, true);
		}
		#endregion

		#region Layouts Serialization support
		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			// With the layout flag set, the whole reader is handed to a together with
			// PersistenceMode.None, and none of the collection handling below runs.
			if (this.deserializeAsLayout)
			{
				this.ReadLayout(info, PersistenceMode.None);
			}
			else
			{
				// Fields are rebuilt only when deserializeFields is set. In that case a new empty
				// collection replaces the old one even when the stream has no entry, so a missing
				// key leaves the control with no fields.
				if (this.deserializeFields)
				{
					Common.Layouts.PropertyValue propertyValue = info[global::a.bck("ᒯᓒᓎᓕᓍᓜ")];
					this.fields = new ScheduleFieldCollection(this);
					if (propertyValue != null)
					{
						propertyValue.DeserializeObject(this.fields);
					}
				}
				// Owners are always replaced by a new collection, which is filled only when the
				// stream has an entry under the key that the non-layout branch of Serialize writes
				// owners under.
				Common.Layouts.PropertyValue propertyValue1 = info[global::a.bck("ᒸᓠᓗᓎᓛᓜ")];
				this.owners = new ScheduleAppointmentOwnerCollection(this);
				if (propertyValue1 != null)
				{
					propertyValue1.DeserializeObject(this.owners);
				}
				// After the owners are restored, ResetViews runs and a is called with a null source and an
				// empty binding member. Both calls happen before the appointment collections are
				// rebuilt.
				this.ResetViews(false);
				this.SetDataConnection(null, new System.Windows.Forms.BindingMemberInfo(""), false);
				Common.Layouts.PropertyValue propertyValue2 = info[global::a.bck("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜ")];
				// Both appointment collections are replaced and the recurrence appointments are
				// cleared, then the saved list is read into layoutAppointments; OnAppointmentRead hands
				// each appointment read on to appointments, built with the current appointmentsOption.
				this.appointments = new ScheduleAppointmentCollection(this, this.appointmentsOption, true);
				this.layoutAppointments = new ScheduleAppointmentCollection(this, 0, false);
				this.recurrenceAppointments.Clear();
				propertyValue2.DeserializeObject(this.layoutAppointments);
			}
		}
        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // The flag chooses between writing the full layout and writing only the data
            // collections, and Deserialize reads the second shape back only when
            // deserializeAsLayout is false.
            if (this.serializeAsLayout)
            {
                this.SerializeLayout(info);
                // Saved layouts are added only when at least one exists, so an empty layout
                // collection adds no entry.
                if (this.layouts.Count > 0)
                {
                    info.AddValue(global::a.bck("ᒵᓊᓢᓘᓞᓝᓜ"), this.layouts);
                }
                // Each data member name is added only when it is not the empty string, so member
                // names left empty add no entries to the stream.
                if (this.StartTimeMember != "")
                {
                    info.AddValue(global::a.bck("ᒼᓝᓊᓛᓝᒽᓒᓖᓎᒶᓎᓖᓋᓎᓛ"), this.StartTimeMember);
                }
                if (this.EndTimeMember != "")
                {
                    info.AddValue(global::a.bck("ᒮᓗᓍᒽᓒᓖᓎᒶᓎᓖᓋᓎᓛ"), this.EndTimeMember);
                }
                if (this.TextMember != "")
                {
                    info.AddValue(global::a.bck("ᒽᓎᓡᓝᒶᓎᓖᓋᓎᓛ"), this.TextMember);
                }
                if (this.OwnerMember != "")
                {
                    info.AddValue(global::a.bck("ᒸᓠᓗᓎᓛᒶᓎᓖᓋᓎᓛ"), this.OwnerMember);
                }
                if (this.DescriptionMember != "")
                {
                    info.AddValue(global::a.bck("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗᒶᓎᓖᓋᓎᓛ"), this.DescriptionMember);
                }
                if (this.AppointmentSettingsMember != "")
                {
                    info.AddValue(global::a.bck("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒼᓎᓝᓝᓒᓗᓐᓜᒶᓎᓖᓋᓎᓛ"), this.AppointmentSettingsMember);
                }
                if (this.RecurrenceInfoMember != "")
                {
                    info.AddValue(global::a.bck("ᒻᓎᓌᓞᓛᓛᓎᓗᓌᓎᒲᓗᓏᓘᒶᓎᓖᓋᓎᓛ"), this.RecurrenceInfoMember);
                }
                // ownerSetting is written only when it is true; the return that follows ends the
                // method exactly as falling through would.
                if (this.ownerSetting)
                {
                    info.AddValue(global::a.bck("ᒶᓞᓕᓝᓒᒸᓠᓗᓎᓛ"), this.ownerSetting);
                    return;
                }
            }
            else
            {
                // Writes the same three collections under the same keys that the non-layout branch
                // of Deserialize reads.
                info.AddValue(global::a.bck("ᒯᓒᓎᓕᓍᓜ"), this.fields);
                info.AddValue(global::a.bck("ᒸᓠᓗᓎᓛᓜ"), this.owners);
                info.AddValue(global::a.bck("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜ"), this.appointments);
            }
        }
        /// <summary>
        /// A null identifier, a false IsCollection and a null element name together present the
        /// control to the layout writer as one object rather than as a collection of elements.
        /// </summary>
        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }
        bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }
        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return null;
            }
        }
        internal void SerializeLayout(JanusLayoutWriter JanusLayoutWriter)
        {
            // With a current layout, each section is written only when its bit is clear in the
            // flags returned by currentLayout.PersistenceMode. For example, if that returns Fields combined
            // with StoredFilters, WriteFields and WriteStoredFilters are skipped while the others
            // still run.
            if (this.currentLayout != null)
            {
                // Update runs before PersistenceMode is first read, so every flag test below sees the
                // layout as it stands after Update.
                this.currentLayout.Update();
                if ((this.currentLayout.PersistenceMode & PersistenceMode.Fields) == 0)
                {
                    this.WriteFields(JanusLayoutWriter);
                }
                if ((this.currentLayout.PersistenceMode & PersistenceMode.FormatConditions) == 0)
                {
                    this.WriteFormatConditions(JanusLayoutWriter);
                }
                if ((this.currentLayout.PersistenceMode & PersistenceMode.StoredFilters) == 0)
                {
                    this.WriteStoredFilters(JanusLayoutWriter);
                }
                if ((this.currentLayout.PersistenceMode & PersistenceMode.FilterCondition) == 0)
                {
                    this.WriteFilterCondition(JanusLayoutWriter);
                }
                if ((this.currentLayout.PersistenceMode & PersistenceMode.InternalImageList) == 0)
                {
                    this.WriteInternalImageList(JanusLayoutWriter);
                }
                if ((this.currentLayout.PersistenceMode & PersistenceMode.AppearanceProperties) == 0)
                {
                    this.WriteAppearanceProperties(JanusLayoutWriter);
                }
                if ((this.currentLayout.PersistenceMode & PersistenceMode.OtherProperties) == 0)
                {
                    this.WriteLayoutProperties(JanusLayoutWriter);
                }
                // The extra date section needs Day view and more than one date: Day view with
                // three dates calls WriteDates, while Day view with one date, or Week view with three
                // dates, does not.
                if (this.View == ScheduleView.DayView && this.dates.Count > 1)
                {
                    this.WriteDates(JanusLayoutWriter);
                }
                // No persistence flag controls WriteOwners, so it is written in both branches.
                this.WriteOwners(JanusLayoutWriter);
                if (this.workingHoursSchema.HasContent())
                {
                    JanusLayoutWriter.AddValue(global::a.bck("ᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒼᓌᓑᓎᓖᓊ"), this.workingHoursSchema);
                    return;
                }
            }
            else
            {
                // Without a current layout every section is written unconditionally but in a
                // different order: WriteOwners follows WriteFields directly, and the working hours schema comes before
                // the extra date section.
                this.WriteFields(JanusLayoutWriter);
                this.WriteOwners(JanusLayoutWriter);
                this.WriteFormatConditions(JanusLayoutWriter);
                this.WriteStoredFilters(JanusLayoutWriter);
                this.WriteFilterCondition(JanusLayoutWriter);
                this.WriteInternalImageList(JanusLayoutWriter);
                this.WriteAppearanceProperties(JanusLayoutWriter);
                this.WriteLayoutProperties(JanusLayoutWriter);
                if (this.workingHoursSchema.HasContent())
                {
                    JanusLayoutWriter.AddValue(global::a.bck("ᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒼᓌᓑᓎᓖᓊ"), this.workingHoursSchema);
                }
                if (this.View == ScheduleView.DayView && this.dates.Count > 1)
                {
                    this.WriteDates(JanusLayoutWriter);
                }
            }
        }
        #endregion

        #region ITextBoxOwner Members
        TextBox ITextBoxOwner.TextBoxControl
        {
            get
            {
                // Null until an in-place editor exists; after that, the editor's yx text box is
                // returned.
                if (this.textEditor != null)
                {
                    return this.textEditor.textBox;
                }
                return null;
            }
        }
        bool ITextBoxOwner.UseDefaultMenu
        {
            get
            {
                return this.useDefaultMenu;
            }
            set
            {
                // When the value changes and an editor exists, turning the option off removes the
                // menu only if the text box is showing the control's default menu. Every other
                // case, including turning the option on, assigns the default menu.
                if (value != this.useDefaultMenu)
                {
                    this.useDefaultMenu = value;
                    if (this.textEditor != null)
                    {
                        if (!this.useDefaultMenu && this.textEditor.textBox.ContextMenu == this.GetDefaultMenu())
                        {
                            this.textEditor.textBox.ContextMenu = null;
                        }
                        else
                        {
                            this.textEditor.textBox.ContextMenu = this.GetDefaultMenu();
                        }
                    }
                }
            }
        }

        internal ContextMenu GetDefaultMenu()
        {
            // Created once on first request and then reused, so the reference comparison in
            // UseDefaultMenu can recognise it.
            if (this.defaultMenu == null)
            {
                this.defaultMenu = new ContextMenu();
            }
            return this.defaultMenu;
        }
        #endregion

        #region IDropListOwner Members
        void IDropListOwner.OnDropListHide(bool cancel)
        {
            // Passes the cancel flag on to i unchanged.
            this.OnDropListClosed(cancel);
        }
        #endregion IDropListOwner Members

        #region ICalendarOwner Members
        Schedule ICalendarOwner.Schedule
        {
            get
            {
                return this;
            }
        }
        System.DateTime ICalendarOwner.MinDate
        {
            get
            {
                return this.MinDate;
            }
        }

        ScheduleDayOfWeek ICalendarOwner.FirstDayOfWeek
        {
            get
            {
                return this.FirstDayOfWeek;
            }
        }
        ScheduleDayOfWeek ICalendarOwner.WorkWeek
        {
            get
            {
                return this.workWeek;
            }
        }

        void ICalendarOwner.InvalidateHour()
        {
            // The flag is set whatever the view, but RedrawControls runs immediately only in Day view; in
            // other views the flag simply stays set.
            this.hourLayoutChanged = true;
            if (this.previousView == ScheduleView.DayView)
            {
                this.RedrawControls();
            }
        }
        #endregion ICalendarOwner Members

        #region IConditionContainer Members
        Schedule IConditionContainer.Schedule
        {
            get
            {
                return this;
            }
        }
        int IFormatStyleOwner.DefaultAlpha
        {
            get
            {
                return this.DefaultAlpha;
            }
        }
        AlphaMode IFormatStyleOwner.BackColorAlphaMode
        {
            get
            {
                // Inherit resolves to the control-wide alphaMode, which is Opaque by default; any
                // other value is returned exactly as set.
                if (this.backColorAlphaMode == AlphaMode.Inherit)
                {
                    return this.alphaMode;
                }
                else
                {
                    return this.backColorAlphaMode;
                }
            }
        }

        float IFormatStyleOwner.DefaultBlend
        {
            get
            {
                return this.DefaultBlend;
            }
        }
        System.Drawing.Color IFormatStyleOwner.BlendColor
        {
            get
            {
                return this.BlendColor;
            }
        }
        AlphaMode IFormatStyleOwner.ForeColorAlphaMode
        {
            get
            {
                // Resolves Inherit the same way the back-colour mode does, so the two modes can
                // each either follow alphaMode or override it independently.
                if (this.foreColorAlphaMode == AlphaMode.Inherit)
                {
                    return this.alphaMode;
                }
                else
                {
                    return this.foreColorAlphaMode;
                }
            }
        }
        #endregion IConditionContainer Members

        #region IFormatStyleOwner Members
        Schedule IFormatStyleOwner.Schedule
        {
            get
            {
                return this;
            }
        }
        void IFormatStyleOwner.InvalidateFormatStyleLayout()
        {
            // Passing true invalidates child controls as well, so they repaint together with the
            // schedule whenever a format style changes.
            this.Invalidate(true);
        }
        #endregion

        #region ISupportInitialize Members
        internal bool IsInitializing()
        {
            return this.initializing;
        }
        void ISupportInitialize.BeginInit()
        {
            this.initializing = true;
        }
        void ISupportInitialize.EndInit()
        {
            // A second EndInit, or an EndInit without a preceding BeginInit, does nothing at all.
            if (this.initializing)
            {
                this.initializing = false;
                // The layout returned by layouts.GetCurrentLayout() becomes current. It is applied only when it
                // is non-null and not the same reference as appliedLayout; isCurrentLayout is set before
                // OwnerSchedule is, and ApplyCurrentLayout runs afterwards.
                this.currentLayout = this.layouts.GetCurrentLayout();
                if (this.currentLayout != null && this.currentLayout != this.appliedLayout)
                {
                    this.currentLayout.isCurrentLayout = true;
                    this.currentLayout.OwnerSchedule = this;
                    this.ApplyCurrentLayout();
                }
                // LayoutLoad is raised on every completed initialisation, whether or not a layout
                // was applied.
                this.OnLayoutLoad(System.EventArgs.Empty);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Specifies whether the current date-time will be highlighted.
        /// </summary>
        [Category("Behavior"), Description("Specifies whether the current date-time will be highlighted")]
        [DefaultValue(TriState.Empty)]
        public TriState HighlightCurrentTime
        {
            get
            {
                return this.highlightCurrentTime;
            }
            set
            {
                if (this.highlightCurrentTime != value)
                {
                    this.highlightCurrentTime = value;
                    // The clock timer is started or stopped to match the new value, and only then
                    // is the control repainted.
                    this.UpdateClockTimer();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the all-day appointments text. 
        /// </summary>
        [Category("Appointments"), Description("Specifies the alignment of the text in the all-day appointments"), DefaultValue(System.Drawing.StringAlignment.Center)]
        public System.Drawing.StringAlignment AllDayEventsAlignment
        {
            get
            {
                return this.allDayEventsAlignment;
            }
            set
            {
                if (this.allDayEventsAlignment != value)
                {
                    this.allDayEventsAlignment = value;
                    this.Invalidate();
                }
            }
        }

        private void UpdateClockTimer()
        {
            // The timer is wanted when highlighting is True, or when it is Empty and base.IsVisualStyleUsed() is
            // true. For example, Empty with base.IsVisualStyleUsed() false tears down an existing timer.
            if (this.highlightCurrentTime == TriState.True || (this.highlightCurrentTime == TriState.Empty && base.IsVisualStyleUsed()))
            {
                // Only one timer is created; while it exists, later calls leave it, its interval
                // and its handler as they are.
                if (this.clockTimer == null)
                {
                    this.clockTimer = new Timer();
                    this.clockTimer.Tick += new EventHandler(this.OnClockTimerTick);
                    this.clockTimer.Interval = 600000000;
                    this.clockTimer.Enabled = true;
                }
            }
            else
            {
                if (this.clockTimer != null)
                {
                    try
                    {
                        this.clockTimer.Enabled = false;
                        // Removing the handler with a new delegate for the same method and target
                        // unhooks the original, because delegates compare equal by target and
                        // method.
                        this.clockTimer.Tick -= new System.EventHandler(this.OnClockTimerTick);
                        this.clockTimer.Dispose();
                        this.clockTimer = null;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether minutes should be displayed in the time navigator bar.
        /// </summary>
        [Category("Behavior"), DefaultValue(false), Description("Specifies whether the minutes should be displayed in the time navigator bar.")]
        public bool ShowMinutesInTimeNavigator
        {
            get
            {
                return this.showMinutesInTimeNavigator;
            }
            set
            {
                if (this.showMinutesInTimeNavigator != value)
                {
                    this.showMinutesInTimeNavigator = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether a scroll bar should be displayed in the all day area when the VisualStyle is set to Office2007.
        /// </summary>
        [Description("Indicates whether a vertical scroll bar should be displayed in the all day area of the Schedule when the VisualStyle is set to Office2007."), DefaultValue(TriState.Empty)]
        public TriState ShowAllDayAreaScrollBar
        {
            get
            {
                return this.showAllDayAreaScrollBar;
            }
            set
            {
                if (this.showAllDayAreaScrollBar != value)
                {
                    this.showAllDayAreaScrollBar = value;
                    // Only Day view triggers RedrawControls immediately; in other views the value is only
                    // stored.
                    if (this.previousView == ScheduleView.DayView)
                    {
                        this.RedrawControls();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to display the navigational buttons.
        /// </summary>
        [Description("Indicates whether a vertical scroll bar should be displayed in the all day area of the Schedule when the VisualStyle is set to Office2007."), DefaultValue(true)]
        public bool ShowFindAppointmentButtons
        {
            get
            {
                return this.showFindAppointmentButtons;
            }
            set
            {
                if (this.showFindAppointmentButtons != value)
                {
                    this.showFindAppointmentButtons = value;
                    // As with the scroll bar setting, only Day view triggers RedrawControls immediately and
                    // other views only store the value.
                    if (this.previousView == ScheduleView.DayView)
                    {
                        this.RedrawControls();
                    }
                }
            }
        }
        internal bool ShowsAllDayScrollBar()
        {
            // Empty defers to the visual style of the all-day area, and the bar is shown only for
            // the style tested on the next line. True always shows the bar and False never does.
            if (this.ShowAllDayAreaScrollBar == TriState.Empty)
            {
                VisualStyle la = this.GetAreaVisualStyle(ScheduleArea.AllDayArea);
                if (la == VisualStyle.Office2007)
                {
                    return true;
                }
            }
            else if (this.showAllDayAreaScrollBar == TriState.True)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The filter condition in force: the condition itself, or the one a stored filter holds;
        /// null when no filter is set.
        /// </summary>
        internal ScheduleFilterCondition FilterConditionApplied
        {
            get
            {
                if (this.filterCondition == null)
                    return null;
                return this.filterCondition.FilterCondition;
            }
        }

        internal ScheduleLicenseProvider.bg GetLicense()
        {
            // Returns the result of a() on the licence object that ValidateLicense obtained.
            return this.license.a();
        }

        private void ValidateLicense()
        {
            // After one successful runtime validation anywhere in the process, later instances
            // skip validation entirely.
            if (licenseValidated)
            {
                return;
            }
            // At run time the process-wide licence context is swapped, so the swap is guarded by a
            // monitor on the LicenseManager type and undone in finally blocks.
            if (System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
            {
                System.ComponentModel.LicenseContext loclctx;
                System.Threading.Monitor.Enter(typeof(System.ComponentModel.LicenseManager));
                try
                {
                    // The current context is saved so that it can be restored whether Validate
                    // returns or throws.
                    loclctx = System.ComponentModel.LicenseManager.CurrentContext;
                    try
                    {
                        // A JNSBA instance becomes the context for this one Validate call, and the
                        // context is locked with im for the duration of the call.
                        System.ComponentModel.LicenseManager.CurrentContext = new JNSBA();
                        System.ComponentModel.LicenseManager.LockContext(im);
                        // Validate throws a LicenseException when no valid licence is granted; a
                        // non-null result sets the static flag.
                        this.license = (ScheduleLicenseProvider.bf)System.ComponentModel.LicenseManager.Validate(typeof(Janus.Windows.Schedule.Schedule), this);
                        if (this.license != null)
                        {
                            licenseValidated = true;
                        }
                    }
                    finally
                    {
                        // Unlocking and restoring the context happen before the monitor is
                        // released, so the swapped context is never left in place once the lock is
                        // given up.
                        System.ComponentModel.LicenseManager.UnlockContext(im);
                        System.ComponentModel.LicenseManager.CurrentContext = loclctx;
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(typeof(System.ComponentModel.LicenseManager));
                }
            }
            else
            {
                // Outside run time the check uses the current context and never sets the static
                // flag, so every design-time construction validates again.
                this.license = (ScheduleLicenseProvider.bf)System.ComponentModel.LicenseManager.Validate(typeof(Janus.Windows.Schedule.Schedule), this);
            }
        }

        /// <summary>
        /// Gets or sets the default percentage of the BlendColor to be used.
        /// </summary>
        [Category("Appearance"), DefaultValue(0.0f), Description("The default percentage of the BlendColor to be used.")]
        public float DefaultBlend
        {
            get
            {
                return this.defaultBlend;
            }
            set
            {
                // Assigning the current value again skips both the range check and the repaint.
                if (this.defaultBlend != value)
                {
                    // The range is inclusive at both ends: 0, 0.5 and 1 are accepted, while 1.2 or
                    // -0.1 throw ArgumentOutOfRangeException and the old value is kept.
                    if (value < 0 || value > 1)
                    {
                        throw new ArgumentOutOfRangeException(global::a.bck("ᒭᓎᓏᓊᓞᓕᓝᒫᓕᓎᓗᓍ"), global::a.bck("ᒽᓑᓎᒉᓟᓊᓕᓞᓎᒉᓖᓞᓜᓝᒉᓋᓎᒉᓋᓎᓝᓠᓎᓎᓗᒉᒙᒉᓊᓗᓍᒉᒚ"));
                    }
                    this.defaultBlend = value;
                    // Invalidate(true) repaints child controls too, since the blend affects the
                    // colours of the format styles they may draw with.
                    this.Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the color used to blend the background color of the day and week periodic
        /// views.
        /// </summary>
        [Category("Appearance"), Description("Gets or sets the color that blend with the BackColor and BackColorGradient properties of the ScheduleFormatStyle and ScheduleFormatStyle objects.")]
        public System.Drawing.Color BlendColor
        {
            get
            {
                // An unset colour falls back to base.GetActiveColorScheme()'s WindowColor when base.GetActiveColorScheme() is non-null,
                // and otherwise to SystemColors.Window. The fallback is computed on each read and
                // never stored.
                if (this.blendColor.IsEmpty)
                {
                    if (base.GetActiveColorScheme() != null)
                    {
                        return base.GetActiveColorScheme().WindowColor;
                    }
                    return System.Drawing.SystemColors.Window;
                }
                return this.blendColor;
            }
            set
            {
                if (!this.blendColor.Equals(value))
                {
                    // Storing Color.Empty here is how the colour returns to the fallback; the next
                    // read of the getter computes it again.
                    this.blendColor = value;
                    this.Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text which is displayed before appointment text. 
        /// </summary>
        [Category("Appointments"), DefaultValue(""), Localizable(true), Description("Represents the string displayed before the text of the appointments.")]
        public string AppointmentsPrefix
        {
            get
            {
                return this.appointmentsPrefix;
            }
            set
            {
                // The comparison is by string value, so assigning an equal string does not
                // repaint.
                if (this.appointmentsPrefix != value)
                {
                    this.appointmentsPrefix = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Resets the BlendColor property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBlendColor()
        {
            // Going through the setter means the control repaints only if a colour had actually
            // been set.
            this.BlendColor = System.Drawing.Color.Empty;
        }
        /// <summary>
        /// Determines whether the BlendColor property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBlendColor()
        {
            // Tests the field rather than the property, so a fallback colour returned by the
            // getter is never serialized.
            return !(this.blendColor.IsEmpty);
        }

        /// <summary>
        /// Gets the ScheduleFormatStyle to use in HourBackgroundStyle periods. 
        /// </summary>
        [Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter)), Description("The ScheduleFormatStyle object used to draw the background of the rows in day or work week views.")]
        public ScheduleFormatStyle HourBackgroundStyle
        {
            get
            {
                // There is no setter; the Content serialization attribute makes the designer save
                // the style's inner properties onto this existing instance.
                return this.hourBackgroundStyle;
            }
        }

        /// <summary>
        /// Determines whether the HourBackgroundStyle property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHourBackgroundStyle()
        {
            // Delegates to the style's own ShouldSerialize, so the property is persisted only when
            // something inside the style differs from its defaults.
            return this.hourBackgroundStyle.ShouldSerialize();
        }
        /// <summary>
        /// Resets the HourBackgroundStyle property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHourBackgroundStyle()
        {
            // Resets the existing object, so the property keeps returning the same instance
            // afterwards.
            this.hourBackgroundStyle.Reset();
        }

        /// <summary>
        /// Gets the ScheduleFormatStyle to use in WeekDaysBackgroundStyle periods. 
        /// </summary>
        [Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter)), Description("The ScheduleFormatStyle object used to draw the days when the Schedule is in week view.")]
        public ScheduleFormatStyle WeekDaysBackgroundStyle
        {
            get
            {
                // Read-only like HourBackgroundStyle; the designer persists only its contents,
                // never a replacement object.
                return this.weekDaysBackgroundStyle;
            }
        }

        /// <summary>
        /// Determines whether the WeekDaysBackgroundStyle property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWeekDaysBackgroundStyle()
        {
            return this.weekDaysBackgroundStyle.ShouldSerialize();
        }
        /// <summary>
        /// Resets the WeekDaysBackgroundStyle property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetWeekDaysBackgroundStyle()
        {
            // Resets in place, keeping the instance that the property returns.
            this.weekDaysBackgroundStyle.Reset();
        }

        /// <summary>
        /// Gets the ScheduleFormatStyle to use in MonthDaysFormatStyle periods. 
        /// </summary>
        [Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter)), Description("The ScheduleFormatStyle object used to draw the days when the Schedule is in month view.")]
        public ScheduleFormatStyle MonthDaysFormatStyle
        {
            get
            {
                return this.monthDaysFormatStyle;
            }
        }

        /// <summary>
        /// Determines whether the MonthDaysFormatStyle property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMonthDaysFormatStyle()
        {
            // Defers to the style's own check, in the same way as the other format style
            // properties.
            return this.monthDaysFormatStyle.ShouldSerialize();
        }
        /// <summary>
        /// Resets the MonthDaysFormatStyle property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMonthDaysFormatStyle()
        {
            this.monthDaysFormatStyle.Reset();
        }

        /// <summary>
        /// Gets the ScheduleFormatStyle to use in AlternatingMonthDaysFormatStyle periods. 
        /// </summary>
        [Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter)), Description("The ScheduleFormatStyle object used to draw the days of the odd months when the Schedule is in month view.")]
        public ScheduleFormatStyle AlternatingMonthDaysFormatStyle
        {
            get
            {
                // The style used for alternating months in month view; it is exposed without a
                // setter, like the other format styles.
                return this.alternatingMonthDaysFormatStyle;
            }
        }

        /// <summary>
        /// Gets the format conditions applied to the appointments.
        /// </summary>
        [Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ScheduleFormatConditionCollection FormatConditions
        {
            get
            {
                return this.formatConditions;
            }
        }
        #endregion
    }
}
