/*
 * Renders a month calendar as nested HTML tables for the owning CalendarCombo and keeps its
 * appearance settings in a private StateBag. Each simple setting is stored in view state under its
 * property name, and its default is stored as null, so only non-default values are saved. The five
 * CalendarFormatStyle objects are created on first access and start tracking if the calendar
 * already tracks view state. Bolded-date arrays arrive from markup through AddParsedSubObject and
 * are written back through the Stored properties. RenderHeader draws a month: it builds a 42-cell
 * grid with BuildCalendar and chooses each cell's classes, styles and handlers from the owner's
 * visual style, range, value and client-side settings, so _calendarCombo must be set before any
 * rendering or calculated property is used.
 */
namespace Janus.Web.GridEX.EditControls.CalendarCombo
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Reflection;
	using Janus.Web.GridEX.EditControls.CalendarCombo.Design;
	using Janus.Web.GridEX.EditControls.CalendarCombo.Internal;
	using Janus.Web.GridEX.Internal;
	using Janus.Web.GridEX;

	/// <summary>
	/// Represents a calendar used to edit the value in the CalendarCombo control.
	/// </summary>
	[
	ParseChildren(false),
	PersistChildren(false),
	ControlBuilderAttribute(typeof(CalendarBuilder)),
	]
	public class Calendar : ICalendarComboOwner, IStateManager, IParserAccessor 
	{
		/// <summary>
		/// Owning combo. Control style, visual style, min/max dates, value, scheme classes, image
		/// URLs and client script names are all read through it. The parameterless constructor
		/// leaves it null.
		/// </summary>
		internal CalendarCombo _calendarCombo;
		/// <summary>
		/// Created on first use by the ViewState property. SaveViewState returns null while this is
		/// still null.
		/// </summary>
		private StateBag _viewState;
		/// <summary>
		/// Set by TrackViewState. View state and styles created after that point check it and start
		/// tracking themselves.
		/// </summary>
		private bool _isTrackingViewState;
		/// <summary>
		/// The two date arrays are plain fields outside view state. They are filled by the property
		/// setters or by AddParsedSubObject from markup.
		/// </summary>
		private System.DateTime[] _annuallyBoldedDates;
		private System.DateTime[] _boldedDates;
		private CalendarFormatStyle _dayHeadersFormatStyle;
		private CalendarFormatStyle _daysFormatStyle;
		private CalendarFormatStyle _headerFormatStyle;
		private CalendarFormatStyle _monthBackgroundStyle;
		private System.DateTime _selectedDate;
		private CalendarFormatStyle _selectedFormatStyle;

		/// <summary>
		/// Initializes a new instance of the Janus.Web.GridEX.EditControls.CalendarCombo.Calendar class.
		/// </summary>
		public Calendar()
		{
		}

		/// <summary>
		/// Initializes a new instance of the Janus.Web.GridEX.EditControls.CalendarCombo.Calendar class.
		/// </summary>
		internal Calendar(CalendarCombo calendarCombo):this()
		{
			// Links the calendar to its combo. Every rendering path and every GetCalculated method
			// dereferences this field.
			this._calendarCombo = calendarCombo;
		}

		/// <summary>
		/// Gets or sets the array of DateTime objects that determines which annual days are displayed in bold.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Description("Gets or sets the array of DateTime objects that determines which annual days are displayed in bold."),
		NotifyParentProperty(true),
		]
		public System.DateTime[] AnnuallyBoldedDates
		{
			get
			{
				// Replaces null with an empty array the first time it is read, so callers can
				// enumerate the result without a null check. Setting null just brings back an
				// empty array on the next read.
				if (this._annuallyBoldedDates == null)
				{
					this._annuallyBoldedDates = new System.DateTime[] {};
				}

				return this._annuallyBoldedDates;
			}
			set
			{
				this._annuallyBoldedDates = value;
			}
		}

		/// <summary>
		/// Gets the annually bolded dates as a collection used for persistence.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(null),
		]
		
		public StoredDateTimeCollection StoredAnnuallyBoldedDates
		{
			get
			{
				// Returns null when there is nothing to persist, which matches DefaultValue(null),
				// so no inner element is written. It reads the field directly so that an empty
				// array is not created as a side effect.
				if (this._annuallyBoldedDates == null || this._annuallyBoldedDates.Length == 0)
				{
					return null;
				}

                // Wraps the current array in a new collection on every read.
                return new StoredDateTimeCollection(this._annuallyBoldedDates);
			}
			// The setter does nothing. Parsed markup reaches the field through AddParsedSubObject
			// instead.
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		[
		Description("Gets or sets the background color for the control."),
		DefaultValue(typeof(SystemColors), "Window"),
		NotifyParentProperty(true),
		]
		public Color BackColor
		{
			get
			{
				// A missing key means the default, so SystemColors.Window is returned.
				object obj1 = this.ViewState["BackColor"];

				if (obj1 != null)
				{
					return (Color) obj1;
				}

				return System.Drawing.SystemColors.Window;
			}
			set
			{
				// Unchanged values are skipped, so assigning the current color writes nothing to
				// the bag.
				if (value != this.BackColor)
				{
					// Storing null for the default removes the StateBag entry, so a default color
					// adds nothing to saved view state.
					if (value == System.Drawing.SystemColors.Window)
					{
						this.ViewState["BackColor"] = null;
					}
					else
					{
						this.ViewState["BackColor"] = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the array of DateTime objects that determines which nonrecurring dates are displayed in bold.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Description("Gets or sets the array of DateTime objects that determines which nonrecurring dates are displayed in bold."),
		NotifyParentProperty(true),
		]
		public System.DateTime[] BoldedDates
		{
			get
			{
				if (this._boldedDates == null)
				{
					this._boldedDates = new DateTime[] {};
				}

				return this._boldedDates;
			}
			set
			{
				this._boldedDates = value;
			}
		}

		/// <summary>
		/// Gets the bolded dates as a collection used for persistence.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		Browsable(false),
		DefaultValue(null),
		]
		
		public StoredDateTimeCollection StoredBoldedDates
		{
			get
			{
				// Same rule as StoredAnnuallyBoldedDates: null for an unset or empty array,
				// otherwise a new wrapper around the field.
				if (this._boldedDates == null || this._boldedDates.Length == 0)
				{
					return null;
				}

				return new StoredDateTimeCollection(this._boldedDates);
			}
			set
			{
			}
		}

		/// <summary>
		/// Returns the CalendarFormatStyle object used to draw the section that displays the day of the week.
		/// </summary>
		[
		Description("Returns the CalendarFormatStyle object used to draw the section that displays the day of the week."),
		DefaultValue(null),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public CalendarFormatStyle DayHeadersFormatStyle
		{
			get
			{
				// Creates the style on first access. If the calendar is already tracking, the new
				// style must track too, or changes made later in the request would not be saved.
				if (this._dayHeadersFormatStyle == null)
				{
					this._dayHeadersFormatStyle = new CalendarFormatStyle(this);

					if (((IStateManager) this).IsTrackingViewState)
					{
						((IStateManager) this._dayHeadersFormatStyle).TrackViewState();
					}
				}

				return this._dayHeadersFormatStyle;
			}
		}
        
		/// <summary>
		/// Builds a new style from DayHeadersFormatStyle and then applies the owner's ControlStyle
		/// to it through MergeWith. The stored DayHeadersFormatStyle object is not the one
		/// returned.
		/// </summary>
		private CalendarFormatStyle GetCalculatedDayHeadersFormatStyles()
		{
			CalendarFormatStyle result = new CalendarFormatStyle(this.DayHeadersFormatStyle);
			result.MergeWith(this._calendarCombo.ControlStyle);
			return result;
		}

		/// <summary>
		/// Gets or sets a value indicating the format for the days of the week.
		/// </summary>
		[
		Description("Gets or sets a value indicating the format for the days of the week."),
		DefaultValue(DayOfWeekAbbreviation.UseFirstLetter),
		NotifyParentProperty(true),
		]
		public DayOfWeekAbbreviation DayOfWeekAbbreviation
		{
			get
			{
				object obj1 = this.ViewState["DayOfWeekAbbreviation"];

				if (obj1 != null)
				{
					return (DayOfWeekAbbreviation) obj1;
				}

				return DayOfWeekAbbreviation.UseFirstLetter;
			}
			set
			{
				// Rejects integer casts that do not name a member before anything is stored.
				if (Enum.IsDefined(typeof(Janus.Web.GridEX.EditControls.CalendarCombo.DayOfWeekAbbreviation), value) == false)
				{
					throw new InvalidEnumArgumentException();
				}

				// UseFirstLetter is the default and is stored as a missing key.
				if (value == DayOfWeekAbbreviation.UseFirstLetter)
				{
					this.ViewState["DayOfWeekAbbreviation"] = null;
				}
				else
				{
					this.ViewState["DayOfWeekAbbreviation"] = value;
				}
			}
		}

		/// <summary>
		/// Returns the CalendarFormatStyle object used to draw the days of the months.
		/// </summary>
		[
		Description("Returns the CalendarFormatStyle object used to draw the days of the months."),
		DefaultValue(null),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public CalendarFormatStyle DaysFormatStyle
		{
			get
			{
				if (this._daysFormatStyle == null)
				{
					// Same lazy creation and tracking rule as DayHeadersFormatStyle.
					this._daysFormatStyle = new CalendarFormatStyle(this);

					if (((IStateManager) this).IsTrackingViewState)
					{
						((IStateManager) this._daysFormatStyle).TrackViewState();
					}
				}

				return this._daysFormatStyle;
			}
		}

		/// <summary>
		/// Combines DaysFormatStyle with the owner's ControlStyle in a new object. RenderHeader and
		/// GetCalculatedSelectedFormatStyles both start from this result.
		/// </summary>
		internal CalendarFormatStyle GetCalculatedDaysFormatStyles()
		{
			CalendarFormatStyle result = new CalendarFormatStyle(this.DaysFormatStyle);
			result.MergeWith(this._calendarCombo.ControlStyle);
			return result;
		}

		/// <summary>
		/// Gets or sets the first day of the week as displayed in the Calendar.
		/// </summary>
		[
		Description("Gets or sets the first day of the week as displayed in the Calendar."),
		DefaultValue(CalendarDayOfWeek.Default),
		NotifyParentProperty(true),
		]
		public CalendarDayOfWeek FirstDayOfWeek
		{
			get
			{
				object obj1 = this.ViewState["FirstDayOfWeek"];

				if (obj1 != null)
				{
					return (CalendarDayOfWeek) obj1;
				}

				return CalendarDayOfWeek.Default;
			}
			set
			{
				// The same enum check runs before storing, so an undefined numeric value throws
				// InvalidEnumArgumentException.
				if (Enum.IsDefined(typeof(Janus.Web.GridEX.EditControls.CalendarCombo.CalendarDayOfWeek), value) == false)
				{
					throw new InvalidEnumArgumentException();
				}

				if (value == CalendarDayOfWeek.Default)
				{
					this.ViewState["FirstDayOfWeek"] = null;
				}
				else
				{
					this.ViewState["FirstDayOfWeek"] = value;
				}
			}
		}

		/// <summary>
		/// Default resolves to the current culture's first day of the week. Any other member is
		/// cast by its numeric value to System.DayOfWeek.
		/// </summary>
		internal System.DayOfWeek GetCalculatedFirstDayOfWeek()
		{
			if (this.FirstDayOfWeek == CalendarDayOfWeek.Default)
			{
				return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			}
			else
			{
				return (System.DayOfWeek) this.FirstDayOfWeek;
			}
		}

		/// <summary>
		/// Gets the CalendarFormatStyle used to draw the header in the Calendar control.
		/// </summary>
		[
		Description("Gets the CalendarFormatStyle used to draw the header in the Calendar control."),
		DefaultValue(null),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public CalendarFormatStyle HeaderFormatStyle
		{
			get
			{
				if (this._headerFormatStyle == null)
				{
					// The header style is created with the HeaderFormatStyle kind. The other
					// lazily created styles use the plain constructor, apart from
					// SelectedFormatStyle.
					this._headerFormatStyle = new CalendarFormatStyle(this, DefinedCalendarFormatStyle.HeaderFormatStyle);

					if (((IStateManager) this).IsTrackingViewState)
					{
						((IStateManager) this._headerFormatStyle).TrackViewState();
					}
				}

				return this._headerFormatStyle;
			}
		}

		private CalendarFormatStyle GetCalculatedHeaderFormatStyles()
		{
			CalendarFormatStyle result = new CalendarFormatStyle(this.HeaderFormatStyle);
			result.MergeWith(this._calendarCombo.ControlStyle);
			return result;
		}

		/// <summary>
		/// Returns the CalendarBackgroundStyle object used to draw the background of the months in the Calendar.
		/// </summary>
		[
		Description("Returns the CalendarBackgroundStyle object used to draw the background of the months in the Calendar."),
		DefaultValue(null),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public CalendarFormatStyle MonthBackgroundStyle
		{
			get
			{
				if (this._monthBackgroundStyle == null)
				{
					// Same lazy creation and tracking rule as the other format styles.
					this._monthBackgroundStyle = new CalendarFormatStyle(this);

					if (((IStateManager) this).IsTrackingViewState)
					{
						((IStateManager) this._monthBackgroundStyle).TrackViewState();
					}
				}

				return this._monthBackgroundStyle;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether today's date its framed.
		/// </summary>
		[
		Description("Gets or sets a value indicating whether today's date its framed."),
		DefaultValue(true),
		NotifyParentProperty(true),
		]
		public bool TodayRect
		{
			set
			{
				// True is the default and is stored as a missing key, so only false is kept in
				// view state.
				if (value == true)
				{
					this.ViewState["TodayRect"] = null;
				}
				else
				{
					this.ViewState["TodayRect"] = value;
				}
			}
			get
			{
				object obj1 = this.ViewState["TodayRect"];

				// A missing key reads as true.
				return obj1 == null || (bool) obj1;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the color of the frame in today´s date.
		/// </summary>
		[
		Description("Gets or sets a value indicating the color of the frame in today´s date."),
		DefaultValue(typeof(System.Drawing.Color), "DarkRed"),
		NotifyParentProperty(true),
		]
		public Color TodayRectColor
		{
			get
			{
				// A missing key reads as DarkRed. Setting DarkRed removes the entry again.
				object obj1 = this.ViewState["TodayRectColor"];

				if (obj1 != null)
				{
					return (Color) obj1;
				}
				else
				{
					return System.Drawing.Color.DarkRed;
				}
			}
			set
			{
				if (value == System.Drawing.Color.DarkRed)
				{
					this.ViewState["TodayRectColor"] = null;
				}
				else
				{
					this.ViewState["TodayRectColor"] = value;
				}
			}
		}
        
		/// <summary>
		/// Gets or sets a value specifying the appearance for the control.
		/// </summary>
		[
		Description("Gets or sets a value specifying the appearance for the control."),
		DefaultValue(VisualStyle.Default),
		NotifyParentProperty(true),
		]
		public VisualStyle VisualStyle
		{
			get
			{
				object obj1 = this.ViewState["VisualStyle"];

				if (obj1 != null)
				{
					return (VisualStyle) obj1;
				}
				else
				{
					return VisualStyle.Default;
				}
			}
			set
			{
				// Only defined VisualStyle members are accepted. Default is stored as a missing
				// key.
				if (Enum.IsDefined(typeof(Janus.Web.GridEX.VisualStyle), value) == false)
				{
					throw new InvalidEnumArgumentException();
				}

				if (value == VisualStyle.Default)
				{
					this.ViewState["VisualStyle"] = null;
				}
				else
				{
					this.ViewState["VisualStyle"] = value;
				}
			}
		}
        
		/// <summary>
		/// Default defers to the owner's VisualStyle, so the calendar follows the combo unless it
		/// is set explicitly. Example: calendar Default and combo Custom gives Custom.
		/// </summary>
		internal VisualStyle GetCalculatedVisualStyle()
		{
			VisualStyle result = this.VisualStyle;

			if (result == VisualStyle.Default)
			{
				return this._calendarCombo.VisualStyle;
			}
			else
			{
				return result;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Calendar control displays week numbers (1-52) to the left of each row of days.
		/// </summary>
		[
		Description("Gets or sets a value indicating whether the Calendar control displays week numbers (1-52) to the left of each row of days."),
		DefaultValue(false),
		NotifyParentProperty(true),
		]
		public bool WeekNumbers
		{
			get
			{
				object obj1 = this.ViewState["WeekNumbers"];

				// A missing key reads as false. Only true is stored.
				return obj1 != null && (bool) obj1;
			}
			set
			{
				if (value == false)
				{
					this.ViewState["WeekNumbers"] = null;
				}
				else
				{
					this.ViewState["WeekNumbers"] = value;
				}
			}
		}

		/// <summary>
		/// Specifies the rule that is used to determine the first calendar week in a year in the WeekNumbreds mode.
		/// </summary>
		[
		Description(""),
		DefaultValue(System.Globalization.CalendarWeekRule.FirstDay),
		NotifyParentProperty(true),
		]
		public System.Globalization.CalendarWeekRule WeekRule
		{
			get
			{
				// A missing key reads as CalendarWeekRule.FirstDay. The value is passed to
				// GetWeekOfYear when week numbers are drawn.
				object obj1 = this.ViewState["WeekRule"];

				if (obj1 != null)
				{
					return (System.Globalization.CalendarWeekRule) obj1;
				}

				return System.Globalization.CalendarWeekRule.FirstDay;
			}
			set
			{
				// Undefined CalendarWeekRule values throw before anything is stored. FirstDay is
				// kept as a missing key.
				if (Enum.IsDefined(typeof(System.Globalization.CalendarWeekRule), value) == false)
				{
					throw new InvalidEnumArgumentException();
				}

				if (value == CalendarWeekRule.FirstDay)
				{
					this.ViewState["WeekRule"] = null;
				}
				else
				{
					this.ViewState["WeekRule"] = value;
				}
			}
		}
        
		/// <summary>
		/// Gets or sets a value that indicates the currently selected date.
		/// </summary>
		[
		NotifyParentProperty(true),
		]
		public System.DateTime SelectedDate
		{
			get
			{
				return this._selectedDate;
			}
			set
			{
				this._selectedDate = value;
			}
		}

		/// <summary>
		/// Returns the CalendarFormatStyle object used to draw the selected days in the Calendar.
		/// </summary>
		[
		Description("Returns the CalendarFormatStyle object used to draw the selected days in the Calendar."),
		DefaultValue(null),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		]
		public CalendarFormatStyle SelectedFormatStyle
		{
			get
			{
				if (this._selectedFormatStyle == null)
				{
					// The selected style is created with the SelectedFormatStyle kind and follows
					// the same tracking rule.
					this._selectedFormatStyle = new CalendarFormatStyle(this, DefinedCalendarFormatStyle.SelectedFormatStyle);

					if (((IStateManager) this).IsTrackingViewState)
					{
						((IStateManager) this._selectedFormatStyle).TrackViewState();
					}
				}

				return this._selectedFormatStyle;
			}
		}

		/// <summary>
		/// Starts from the calculated days style, which already carries the owner's control style,
		/// and merges SelectedFormatStyle into that new object.
		/// </summary>
		internal CalendarFormatStyle GetCalculatedSelectedFormatStyles()
		{
			CalendarFormatStyle result = this.GetCalculatedDaysFormatStyles();
			result.MergeWith(this.SelectedFormatStyle);
			return result;
		}
		/// <summary>
		/// Returns true when the calendar is not in design mode and its VisualStyle is different than Standard.
		/// </summary>
		internal bool IsCustomUIMode
		{
			get
			{
				// Design mode is detected on the combo's own site or, when the combo has no site,
				// on its parent's site. In the designer this property is always false.
				if ((this._calendarCombo.Site != null && this._calendarCombo.Site.DesignMode) || (this._calendarCombo.Site == null && this._calendarCombo.Parent.Site != null && this._calendarCombo.Parent.Site.DesignMode) )
				{
					return false;
				}

				VisualStyle visualStyle = this.GetCalculatedVisualStyle();
				
				// Outside the designer, any resolved style other than Standard counts as custom
				// UI, including Custom.
				if (visualStyle != VisualStyle.Standard ) {
					return true;
				}

				return false;
			}
		}
        
		internal bool IsCustomStyle
		{
			get
			{
				
				// True only when the resolved style, after Default falls back to the owner, is
				// Custom.
				return this.GetCalculatedVisualStyle() == VisualStyle.Custom;
			}
		}

		internal bool IsStandardStyle
		{
			get
			{
				// Returns false unless design mode is detected, using the same site-or-parent-site
				// check as IsCustomUIMode. So IsCustomUIMode and IsStandardStyle are never both
				// true.
				if (this._calendarCombo.Site == null || !this._calendarCombo.Site.DesignMode)
				{
					if (this._calendarCombo.Site != null || this._calendarCombo.Parent.Site == null || !this._calendarCombo.Parent.Site.DesignMode)
					{
						return false;
					}
				}

				VisualStyle visualStyle = this.GetCalculatedVisualStyle();

				// In design mode this returns true for every resolved style except Standard.
				if (visualStyle != VisualStyle.Standard ) {
					return true;
				}

				return false;
			}
		}

		private StateBag ViewState
		{
			get
			{
				if (this._viewState == null)
				{
					// StateBag(false) makes key lookups case-sensitive. A bag created after
					// tracking has begun is switched to tracking at once, so later sets are
					// recorded.
					this._viewState = new StateBag(false);

					if (((IStateManager) this).IsTrackingViewState)
					{
						((IStateManager) this._viewState).TrackViewState();
					}
				}

				return this._viewState;
			}
		}
        
		internal string NextButtonImageUrl
		{
			get
			{
				// Both button image URLs come from the owner. The calendar stores no URL of its
				// own.
				return this._calendarCombo.GetNextMonthImage();
			}
		}

		internal string PreviousButtonImageUrl
		{
			get
			{
				return this._calendarCombo.GetPreviousMonthImage();
			}
		}

		/// <summary>
		/// Gets the owner CalendarCombo.
		/// </summary>
		CalendarCombo ICalendarComboOwner.CalendarCombo 
		{ 
			get 
			{ 
				// Explicit interface implementation. Callers reach the owner through
				// ICalendarComboOwner without a public property on the calendar.
				return this._calendarCombo; 
			}
		}
        
		/// <summary>
		///  Gets a value that indicates whether a server control is saving changes to its view state.
		///  A server control can override this method to enable state management for a particular type of state object.
		/// </summary>
		bool IStateManager.IsTrackingViewState 
		{ 
			get 
			{ 
				return this._isTrackingViewState; 
			}
		}

		/// <summary>
		/// Notifies the server control to save state.
		/// A server control can override this method to enable state management for a particular type of state object.
		/// </summary>
		void IStateManager.TrackViewState() 
		{
			// Only the bag is switched here if it exists. Format styles and a bag created later
			// check the flag when they are constructed.
			this._isTrackingViewState = true;

			if (this._viewState != null)
			{
				((IStateManager) this._viewState).TrackViewState();
			}
		}

		/// <summary>
		/// Restores the state of the server control from the previously saved state.
		/// </summary>
		void IStateManager.LoadViewState(object state) 
		{
			// A null state means nothing was saved, so the bag is not created just to load
			// nothing.
			if (state == null)
			{
				return;
			}

			((IStateManager) this.ViewState).LoadViewState(state);
		}

		/// <summary>
		/// Returns the state of the server control that must be persisted.
		/// </summary>
		object IStateManager.SaveViewState() 
		{
			// Returns null when ViewState was never accessed, so an untouched calendar contributes
			// nothing to the page's view state.
			if (this._viewState == null)
			{
				return null;
			}

			object state = ((IStateManager) this.ViewState).SaveViewState();
				
			return state;
		}
        
		/// <summary>
		/// Parser call this method after adding a sub object to our object.
		/// </summary>
		void IParserAccessor.AddParsedSubObject(object obj) 
		{
			// The parser passes inner elements here. A date collection picks its target array by
			// NamingProperty, and any other name throws NotSupportedException.
			if (obj is StoredDateTimeCollection) 
			{
				StoredDateTimeCollection styleDates = (StoredDateTimeCollection) obj;

				if (styleDates.NamingProperty == "AnnuallyBoldedDates")
				{
					// Copies the parsed dates into a new array, replacing any earlier value,
					// including one set through the property.
					this._annuallyBoldedDates = styleDates.CopyToDateTimeArray();
				}
				else if (styleDates.NamingProperty == "BoldedDates")
				{
					this._boldedDates = styleDates.CopyToDateTimeArray();
				}
				else
				{
					throw new NotSupportedException();
				}
			}
			else if (obj is CalendarFormatStyle) 
			{
				// Format styles are rebuilt by AddFormatStyle. Parsed objects of any other type
				// are ignored.
				this.AddFormatStyle((CalendarFormatStyle) obj);
			}
		}
        
		private void AddFormatStyle(CalendarFormatStyle formatStyleObj) 
		{
			// Each case replaces the matching field with a new style bound to this calendar and
			// merges in the parsed settings. It then applies the same tracking rule as the lazy
			// getters. A NamingProperty that matches no case is ignored.
			switch (formatStyleObj.NamingProperty) 
			{
				case CalendarFormatStyle.DayHeadersFormatStyleName:
					this._dayHeadersFormatStyle = new CalendarFormatStyle(this);
					this._dayHeadersFormatStyle.MergeWith(formatStyleObj);

					if (((IStateManager) this).IsTrackingViewState)
					{
						((IStateManager) this._dayHeadersFormatStyle).TrackViewState();
					}

					break;
				case CalendarFormatStyle.DaysFormatStyleName:
					this._daysFormatStyle = new CalendarFormatStyle(this);
					this._daysFormatStyle.MergeWith(formatStyleObj);

					if (((IStateManager) this).IsTrackingViewState)
					{
						((IStateManager) this._daysFormatStyle).TrackViewState();
					}

					break;
				case CalendarFormatStyle.HeaderFormatStyleName:
					// The header style keeps its HeaderFormatStyle kind here, as in the lazy
					// getter, so both paths build the same kind of object.
					this._headerFormatStyle = new CalendarFormatStyle(this, DefinedCalendarFormatStyle.HeaderFormatStyle);
					this._headerFormatStyle.MergeWith(formatStyleObj);

					if (((IStateManager) this).IsTrackingViewState)
					{
						((IStateManager) this._headerFormatStyle).TrackViewState();
					}

					break;
				case CalendarFormatStyle.MonthBackgroundStyleName:
					this._monthBackgroundStyle = new CalendarFormatStyle(this);
					this._monthBackgroundStyle.MergeWith(formatStyleObj);

					if (((IStateManager) this).IsTrackingViewState)
					{
						((IStateManager) this._monthBackgroundStyle).TrackViewState();
					}

					break;
				case CalendarFormatStyle.SelectedFormatStyleName:
					// Unlike the lazy SelectedFormatStyle getter, this path uses the plain
					// constructor before merging the parsed settings.
					this._selectedFormatStyle = new CalendarFormatStyle(this);
					this._selectedFormatStyle.MergeWith(formatStyleObj);

					if (((IStateManager) this).IsTrackingViewState)
					{
						((IStateManager) this._selectedFormatStyle).TrackViewState();
					}

					break;
			}
		}
        
		private bool IsInEnglishLanguage()
		{
			// Compares the thread culture name without regard to case against a fixed list of
			// names. Only an exact match returns true, so a neutral name such as "en" returns
			// false.
			string name = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
			
			if (String.Compare(name, "en-US", true) == 0 || String.Compare(name, "en-UK", true) == 0)
			{
				return true;
			}
			if (String.Compare(name, "en-CA", true) == 0 || String.Compare(name, "en-SG", true) == 0)
			{
				return true;
			}
			if (String.Compare(name, "en-AU", true) == 0)
			{
				return true;
			}
			if (String.Compare(name, "es-ES", true) == 0)
			{
				return true;
			}
			return false;   
		}
        
		private DayOfWeek ConvertCalendarDayOfWeekToDayOfWeek(CalendarDayOfWeek day)
		{
			// Maps each named member one by one. Default and any unnamed value fall back to the
			// current culture's first day of the week.
			switch (day)
			{
				case CalendarDayOfWeek.Sunday:
					return DayOfWeek.Sunday;
				case CalendarDayOfWeek.Monday:
					return DayOfWeek.Monday;
				case CalendarDayOfWeek.Tuesday:
					return DayOfWeek.Tuesday;
				case CalendarDayOfWeek.Wednesday:
					return DayOfWeek.Wednesday;
				case CalendarDayOfWeek.Thursday:
					return DayOfWeek.Thursday;
				case CalendarDayOfWeek.Friday:
					return DayOfWeek.Friday;
				case CalendarDayOfWeek.Saturday:
					return DayOfWeek.Saturday;
				default:
					return DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
			}
		}
        
		/// <summary>
		/// Fills a seven-slot array indexed by DayOfWeek number, starting at the configured first
		/// day and wrapping from 6 back to 0, so each day always lands in its own slot. With
		/// UseFirstLetter, cultures matched by IsInEnglishLanguage get GetShortestDayName and all
		/// others get the first character of the abbreviated name. Any other setting keeps the
		/// abbreviated name. The array must have seven slots, or indexing by day number fails.
		/// </summary>
		internal void GenerateDayOfWeekAbbreviations(string[] dayOfWeekArray)
		{
			bool isInEnglishLanguageCurrently = IsInEnglishLanguage();

			int dayIndex = (int) this.ConvertCalendarDayOfWeekToDayOfWeek(this.FirstDayOfWeek);
			for (int arrayIndex = 0; arrayIndex < dayOfWeekArray.Length; arrayIndex++)
			{
				// Wraps after Saturday (6). Example: a first day of Wednesday (3) fills slots 3,
				// 4, 5, 6 and then 0, 1, 2.
				if (dayIndex == 7)
				{
					dayIndex = 0;
				}
				string abbreviation = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName((DayOfWeek) dayIndex);

				if (this.DayOfWeekAbbreviation == DayOfWeekAbbreviation.UseFirstLetter)
				{
					if (!isInEnglishLanguageCurrently)
					{
						abbreviation = abbreviation.Substring(0, 1);
					}
					else
					{
						abbreviation = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetShortestDayName((DayOfWeek) dayIndex);
					}
				}
				// Writes by day number, not by loop position. RenderHeader then reads the slots in
				// display order with its own two loops.
				dayOfWeekArray[dayIndex] = abbreviation;
				dayIndex++;
			}
		}

		private string GetMonthName(System.DateTime day)
		{
			// Month name in the current culture, for example "March" in en-US. The year is added
			// by the caller.
			return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(day.Month);
		}
        
		/// <summary>
		/// monthTargeted is zero-based (0 = January) and is shifted by one for GregorianCalendar.
		/// Example: (1, 2024) means February and returns 29.
		/// </summary>
		private int GetDaysInMonth(int monthTargeted, int year)
		{
			GregorianCalendar calender = new GregorianCalendar();
			int daysMonth =calender.GetDaysInMonth(year,(monthTargeted+1));
			return daysMonth;
		}
        
		/// <summary>
		/// Lays out six weeks of seven cells (42) for the month of date: leading days from the
		/// previous month, then every day of the month, then next-month days until the grid is
		/// full. Each Pair holds the DateTime, or null, in First and a bool in Second that tells
		/// the renderer whether to show the day number. Current-month days are always true, leading
		/// cells take isUpTo and trailing cells take isDownTo.
		/// </summary>
		private Pair[] BuildCalendar(System.DateTime date, bool isUpTo, bool isDownTo)
		{
			Pair[] array = new Pair[42];

			int semester = -1;
			int monthSemester = -1;
			int monthI = -1;
			int monthF = -1;
			int diaF = -1;
			int diaI = 1;

			// An int-based enum's GetHashCode returns its underlying value, so this is the
			// DayOfWeek number of the 1st of the month (Sunday = 0).
			int iDiaSemana = (new DateTime(date.Year,date.Month,1)).DayOfWeek.GetHashCode();
			int firstDay = this.GetCalculatedFirstDayOfWeek().GetHashCode();

			// Column of the 1st relative to the first weekday, wrapped into 0..6. Example: the 1st
			// is a Tuesday (2) and the week starts Monday (1), so the column is 1 and there is one
			// leading cell. With a Wednesday (3) start it is 2-3+7 = 6 leading cells.
			iDiaSemana = (iDiaSemana - firstDay) < 0 ?( iDiaSemana - firstDay + 7): (iDiaSemana - firstDay);

			// The previous month's length and year are only needed when there are leading cells.
			// Otherwise diaF stays -1 and the leading loop is skipped.
			if (iDiaSemana != 0 )
			{
				if (date.Month == 1)
				{
					// January looks back to December of the previous year. Index 11 is December
					// because GetDaysInMonth is zero-based.
					diaF = GetDaysInMonth(11,date.Year-1);
					semester = 12;
					monthSemester = date.Year - 1;
				} 
				else {
					// date.Month - 2 is the zero-based index of the previous month. Example: March
					// (3) gives 1, which is February.
					diaF = GetDaysInMonth(date.Month - 1 -1, date.Year);
					semester = date.Month-1;
					monthSemester = date.Year;
				}
			}

			// Year and month for the trailing cells. December rolls over to January of the next
			// year.
			if (date.Month == 12)
			{
				monthF = date.Year + 1;
				monthI = 1;
			} 
			else
			{
				monthF = date.Year;
				monthI = date.Month + 1;
			}

			int index = 0;
			int y = iDiaSemana;

			if (diaF != -1)
			{
				// Fills the leading cells from right to left, counting diaF down from the last day
				// of the previous month. Example: two leading cells after a 30-day month put 29 at
				// index 0 and 30 at index 1.
				for (int i=y-1;i>=0;i--)
				{
					Pair par = new Pair();
					try {
						// A date that cannot be built, such as a year before 1 when date is
						// January of year 1, leaves First null. The renderer draws such a cell as
						// a blank.
						par.First = new DateTime(monthSemester,semester,diaF);
					}
					catch {
						par.First = null;
					}
					par.Second = false;
					if (isUpTo)
					{
						par.Second = true;
					}
					array[i] = par;
					diaF -= 1;
					index +=1;
				}
			}

			int semana = 0;
			int jj = 1;
			// Length of the displayed month, again passed as a zero-based month index.
			int diaS = GetDaysInMonth(date.Month-1,date.Year);
			while(jj <= diaS)
			{
				// y is the column. When it reaches 7 it resets to 0 and the row advances. Because
				// y starts at the leading-cell count, day 1 lands in that column of row 0.
				if (y != 0 && (y % 7 == 0))
				{
					semana +=1;
					y = 0;
				}
				Pair par = new Pair();
				par.First = new DateTime(date.Year,date.Month,jj);
				par.Second = true;
				// The slot is 7 * row + column, the same layout RenderHeader reads back with
				// Tabla[7*j + i].
				array[(7*semana + y)] = par;
				jj++; 
				y++; 
				index += 1;
			} 

			// index counts every filled cell, so trailing days fill exactly the remaining slots up
			// to 42. Example: the 1st in column 2 of a 31-day month fills 2 + 31 = 33 slots, and
			// trailing days 1 to 9 complete the grid.
			while(index<42)
			{
				if (y % 7 == 0)
				{
					semana +=1;
					y = 0;
				}
				Pair par = new Pair();
				par.First = new DateTime(monthF,monthI,diaI);
				par.Second = false;
				if (isDownTo)
				{
					par.Second = true;
				}
				array[(7*semana + y)] = par;
				y++;
				index += 1;
				diaI += 1;
			}

			return array;
		}
        
		/// <summary>
		/// Picks the date whose week number is shown for a row. It uses the row's last cell when
		/// that cell is visible (Second true) and later than the first cell, and otherwise the
		/// first cell. It returns null if either end has no date.
		/// </summary>
		private Pair GetFirstValidDate(Pair[] arrayTemp, int iFirstDay, int iLastDay)
		{
			Pair TempFirstDay = arrayTemp[iFirstDay];
			Pair TempLastDay = arrayTemp[iLastDay];

			if (TempFirstDay.First == null || TempLastDay.First == null)
			{
				return null;
			}

			System.DateTime firstDay = (DateTime) TempFirstDay.First;
			System.DateTime lastDay = (DateTime) TempLastDay.First;
			if((bool) TempLastDay.Second == true && lastDay > firstDay)
			{
				return TempLastDay;
			}

			return TempFirstDay;
		}

		/// <summary>
		/// Builds the argument text written into handler attributes: the class name, then the
		/// styles joined with semicolons, each wrapped in single quotes. Example: ("sel", ["a",
		/// "b"]) gives 'sel', 'a;b'. Null or empty styles give an empty second argument.
		/// </summary>
		internal string GetCellString(string className, string[] stylesList)
		{
			if (stylesList == null)
			{
				stylesList = new string[]{};
			}
			return String.Format("'{0}', '{1}'", className, (stylesList.Length == 0? String.Empty:String.Join(";", stylesList)));
		}

		internal void Render(HtmlTextWriter writer)
		{
			// HtmlTextWriter queues attributes and styles and writes them on the next
			// RenderBeginTag, so every Add call in this class must come just before the tag it
			// belongs to.
			writer.AddStyleAttribute("direction", "ltr");
			writer.AddStyleAttribute("unicode-bidi", "embed");
			writer.AddStyleAttribute("font", "11px Tahoma");
			writer.AddStyleAttribute("padding", "2px");
			// The div id is the combo's ClientID followed by "Calendar". Example: ClientID "cc1"
			// gives "cc1Calendar".
			writer.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("{0}Calendar", this._calendarCombo.ClientID));
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
            
			// The fixed width of 180 is only applied outside custom UI mode.
			if (this.IsCustomUIMode == false)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Width, "180");
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "1" );
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");

			// The Custom style takes the owner's scheme class. Other run-time non-Standard styles
			// take the calendar scheme class plus the owner's control style inline. Otherwise the
			// table gets the selected style's back color.
			if (this.IsCustomUIMode || this.IsStandardStyle)
			{
				if (this.IsCustomStyle)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.ScrollableMonths]);
				}
				else if (this.IsCustomUIMode)
				{
					CalendarFormatStyle tempStyle = new CalendarFormatStyle();
					tempStyle.MergeWith(this._calendarCombo.ControlStyle);
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.InternalColorScheme.GetClassName(Internal.CalendarSchemeElement.ScrollableMonths));
					tempStyle.AddAttributesToRender(writer);
				}
				else
				{
					CalendarFormatStyle tempStyle = new CalendarFormatStyle();
					tempStyle.MergeWith(this._calendarCombo.ControlStyle);
					this._calendarCombo.InternalColorScheme.ApplyDefaultStyle(tempStyle, Internal.CalendarSchemeElement.ScrollableMonths);
					tempStyle.AddAttributesToRender(writer);
				}
			}
			else
			{
				CalendarFormatStyle style = new CalendarFormatStyle();
				// The back color is written in HTML form by ColorTranslator.ToHtml. Example:
				// Color.White gives "White".
				style.SetStyleAttribute("background-color", String.Format("{0}", System.Drawing.ColorTranslator.ToHtml(this.SelectedFormatStyle.BackColor)));
				style.AddAttributesToRender(writer);
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
            
			// Seven rows, each holding one empty cell that is 100% wide.
			for(int i = 0; i < 7; i++)
			{
				if (this.IsCustomUIMode || this._calendarCombo.IsCalendarScheme)
				{
					if (this.IsCustomStyle)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.ScrollableMonthItem]);
					}
					else 
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.InternalColorScheme.GetClassName(CalendarSchemeElement.ScrollableMonthItem));
					}
				}
				else
				{
					// Without a scheme, each row collapses to a transparent 1px line.
					CalendarFormatStyle style = new CalendarFormatStyle();
					style.SetStyleAttribute("font-size", "1px");
					style.SetStyleAttribute("line-height", "1px");
					style.SetStyleAttribute("background-color", "transparent");
					style.AddAttributesToRender (writer);
				}
				// All three handlers get the same argument list, the cursor styles plus the client
				// object name. They differ only in the class name passed first.
				string onClickPrev= this.GetCellString(this._calendarCombo.ClientSideOnClickCssClass , new string[]{"cursor:hand;cursor:pointer", this._calendarCombo.GetClientObjectName()});
				writer.AddAttribute(HtmlTextWriterAttribute.Onclick, onClickPrev);
				string onMouseOverPrev = this.GetCellString(this._calendarCombo.ClientSideOnMouseOverCssClass , new string[]{"cursor:hand;cursor:pointer", this._calendarCombo.GetClientObjectName()});
				writer.AddAttribute("onmouseover", onMouseOverPrev);
				string onMouseLeavePrev = this.GetCellString(this._calendarCombo.ClientSideOnMouseLeaveCssClass , new string[]{"cursor:hand;cursor:pointer", this._calendarCombo.GetClientObjectName()});
				writer.AddAttribute("onmouseleave", onMouseLeavePrev);
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				writer.AddAttribute(HtmlTextWriterAttribute.Width, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
				writer.AddAttribute(HtmlTextWriterAttribute.Align, "Left");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				// Closes the empty cell and then its row, so each pass through the loop leaves the
				// table balanced.
				writer.RenderEndTag();
				writer.RenderEndTag();
			}

			// Closes the table and then the div, in reverse order of opening.
			writer.RenderEndTag();
			writer.RenderEndTag();
		}
        
		/// <summary>
		/// Returns true if the date is equal to the system date.
		/// </summary>
		private bool IsToday(System.DateTime day)
		{
			// Uses the server's local date, so "today" follows the server clock, not the
			// browser's.
			System.DateTime today = System.DateTime.Today;
			return day.Date == today.Date;
		}
        
		private bool IsOutsideMonth(System.DateTime day, System.DateTime otherDay)
		{
			// True when day is in a different month from otherDay, or outside the owner's
			// inclusive MinDate..MaxDate range. Example: otherDay in May, day 12 May and MinDate
			// 15 May gives true.
			if (day.Month != otherDay.Month)
			{
				return true;
			}
			if (day >= this._calendarCombo.MinDate && day <= this._calendarCombo.MaxDate)
			{
				return false;
			}
			return true;
		}
        
		private bool IsSelected(System.DateTime day)
		{
			// A DBNull bound value means there is no selection, so no day matches.
			if (Convert.IsDBNull(this._calendarCombo.BindableValue ))
			{
				return false;
			}
			// Only the date parts are compared, so the time of day in Value is ignored.
			return this._calendarCombo.Value.Date == day.Date;
		}
        
		private bool IsInBoldedDates(System.DateTime day)
		{
			// Returns early when both arrays are null or empty.
			if (this._boldedDates == null || this._boldedDates.Length == 0)
			{
				if (this._annuallyBoldedDates == null || this._annuallyBoldedDates.Length == 0)
				{
					return false;
				}
			}
			
			if (_boldedDates != null)
			{
				// One-off dates must match the full date, year included.
				foreach (System.DateTime iDay in this._boldedDates)
				{
					if (iDay.Date == day.Date)
					{
						return true;
					}
				}
			}
            
			if (this._annuallyBoldedDates != null)
			{
				foreach (System.DateTime iDay in this._annuallyBoldedDates)
				{
					// Annual dates match on month and day only. Example: 25 Dec 2000 bolds 25
					// December in every year, and a 29 February entry matches only in leap years.
					if (iDay.Month == day.Month && iDay.Day == day.Day)
					{
						return true;
					}
				}
			}
            
			return false;
		}
        
		internal void RenderHeader(HtmlTextWriter writer, System.DateTime date)
		{

			// Single-month overload: month index 0, both navigation images shown and
			// neighbour-month days visible.
			this.RenderHeader(writer, date, 0, true, true, true);
            
		}
        
		/// <summary>
		/// Draws one month as an outer one-column table. Its first row holds the title bar
		/// (previous image, month and year, next image). Its second row holds the days table:
		/// weekday headers, a separator row and six week rows from BuildCalendar. monthIndex picks
		/// the owner's Rang entry for range checks and is passed in day handler arguments. isUpTo
		/// shows the previous image and leading days, isDownTo shows trailing days, and isHeader
		/// shows the next image.
		/// </summary>
		internal void RenderHeader(HtmlTextWriter writer, System.DateTime date, int monthIndex, bool isUpTo, bool isDownTo, bool isHeader)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "1");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			writer.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "2");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");

			// The header style is computed once. Depending on the branch below, it is used as
			// inline style or merged with the scheme's header element.
			CalendarFormatStyle fStyle = this.GetCalculatedHeaderFormatStyles();
			if (this.IsCustomUIMode || this.IsStandardStyle)
			{
				if (this.IsCustomStyle)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.Header]);
				}
				else if (this.IsCustomUIMode)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.InternalColorScheme.GetClassName(Internal.CalendarSchemeElement.Header));
					// Only the style part of the computed header style is added, next to the
					// scheme class.
					fStyle.AddAttributesToRender(writer);
				}
				else
				{
					// In design mode with a non-Standard, non-Custom style, the scheme's header
					// element is merged into the computed style and written as attributes.
					this._calendarCombo.InternalColorScheme.ApplyDefaultStyle(fStyle, Internal.CalendarSchemeElement.Header);
					fStyle.AddAttributesToRender(writer);
				}
			}
			else
			{
				// At run time with a Standard style, a CssClass on the header style wins over
				// inline attributes.
				if (fStyle.CssClass.Length > 0)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, fStyle.CssClass);
				}
				else
				{
					fStyle.AddAttributesToRender(writer);
				}
			}

			writer.RenderBeginTag(HtmlTextWriterTag.Table);

			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			writer.AddAttribute(HtmlTextWriterAttribute.Align, "Left");
			writer.AddAttribute(HtmlTextWriterAttribute.Width, System.Web.UI.WebControls.Unit.Pixel(20).ToString());
			writer.AddAttribute(HtmlTextWriterAttribute.Valign, "Bottom");

			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			if (isUpTo)
			{
				// In client-side mode the handler string is attached directly. In drop-down mode
				// it goes on mousedown instead of click.
				if (this._calendarCombo.ClientSide)
				{
					if (this._calendarCombo.ShowAsDropDown)
					{
						writer.AddAttribute("onMousedown", this.GetCellString(this._calendarCombo.ClientSideOnClickCssClass , new string[]{"cursor:hand;cursor:pointer", this._calendarCombo.GetClientObjectName()}));
					}
					else
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.GetCellString(this._calendarCombo.ClientSideOnClickCssClass , new string[]{"cursor:hand;cursor:pointer", this._calendarCombo.GetClientObjectName()}));
					}
				}
				else
				{
					// In server mode, outside the designer, a click posts back to the combo with
					// the argument "Back". In the designer no handler is written.
					if (this._calendarCombo.Site == null || !this._calendarCombo.Site.DesignMode)
					{
						if (this._calendarCombo.Site != null || this._calendarCombo.Parent.Site == null || !this._calendarCombo.Parent.Site.DesignMode)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this._calendarCombo.Page.ClientScript.GetPostBackEventReference(this._calendarCombo,"Back"));
						}
					}
				}
				writer.AddAttribute(HtmlTextWriterAttribute.Align, "AbsMiddle");
				writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				writer.AddAttribute(HtmlTextWriterAttribute.Src, this.PreviousButtonImageUrl);
				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
			}

			writer.RenderEndTag();
            
			writer.AddAttribute(HtmlTextWriterAttribute.Width, System.Web.UI.WebControls.Unit.Percentage(100).ToString());

			// The title cell spans 5 columns with week numbers and 4 without.
			if (this.WeekNumbers)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Colspan, "5");
			}
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Colspan, "4");
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Align, "Center");
			writer.AddAttribute(HtmlTextWriterAttribute.Valign, "Bottom");

			if (this._calendarCombo.ClientSide)
			{
				string onMousedown= this.GetCellString(this._calendarCombo.ClientSideOnClickCssClass , new string[]{"cursor:hand;cursor:pointer", this._calendarCombo.GetClientObjectName() });
				writer.AddAttribute("onmousedown", onMousedown);
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			// Title text is the culture's month name and the year, for example "March 2024".
			writer.Write("{0} {1}", this.GetMonthName(date), date.Year);
			writer.RenderEndTag();

			writer.AddAttribute(HtmlTextWriterAttribute.Align,"Right");
			writer.AddAttribute(HtmlTextWriterAttribute.Valign,"Bottom");
			writer.AddAttribute(HtmlTextWriterAttribute.Width,System.Web.UI.WebControls.Unit.Pixel(20).ToString());

			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			// isHeader decides whether the next image and its handler are drawn. The empty 20px
			// cell is always written.
			if (isHeader)
			{
				if (this._calendarCombo.ClientSide)
				{
					if (this._calendarCombo.ShowAsDropDown)
					{
						string onMousedown= this.GetCellString(this._calendarCombo.ClientSideOnClickCssClass , new string[]{"cursor:hand;cursor:pointer", this._calendarCombo.GetClientObjectName() });
						writer.AddAttribute("onmousedown", onMousedown);
					}
					else
					{
						string onClick= this.GetCellString(this._calendarCombo.ClientSideOnClickCssClass , new string[]{"cursor:hand;cursor:pointer", this._calendarCombo.GetClientObjectName() });
						writer.AddAttribute(HtmlTextWriterAttribute.Onclick, onClick);
					}
				}
				else
				{
					if (this._calendarCombo.Site == null || !this._calendarCombo.Site.DesignMode)
					{
						if (this._calendarCombo.Site != null || this._calendarCombo.Parent.Site == null || !this._calendarCombo.Parent.Site.DesignMode)
						{
							// Same design-mode check as the previous button, posting back with the
							// argument "Next".
							writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this._calendarCombo.Page.ClientScript.GetPostBackEventReference(this._calendarCombo,"Next"));
						}
					}
				}
				writer.AddAttribute(HtmlTextWriterAttribute.Align, "AbsMiddle");
				writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				writer.AddAttribute(HtmlTextWriterAttribute.Src, this.NextButtonImageUrl);
				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
			}
			writer.RenderEndTag();

			// Closes the title row, the title table, the outer cell and the outer first row, in
			// that order.
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
            
			// The second outer row holds the days table.
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "1");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			if (this.IsCustomStyle)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.DaysArea]);
			}

			writer.RenderBeginTag(HtmlTextWriterTag.Table);

			// The day header style is computed once. In the non-Custom scheme paths, its style
			// attributes go onto the header row opened next.
			CalendarFormatStyle style = this.GetCalculatedDayHeadersFormatStyles();
			if (this.IsCustomUIMode || this.IsStandardStyle)
			{
				if (!this.IsCustomStyle)
				{
					style.AddAttributesToRender(writer);
				}
			}
            
			// A 20px spacer cell lines the headers up with the week-number column of the day rows.
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(20).ToString());
			if (this.IsCustomStyle)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.DayHeaders]);
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.RenderEndTag();

			// The 1px divider column is repeated in the header so its columns line up with the
			// week rows.
			if (this.WeekNumbers)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(1).ToString());
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, System.Web.UI.WebControls.FontUnit.Point(1).ToString());
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "normal");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.RenderEndTag();
			}

			// Filled by GenerateDayOfWeekAbbreviations in DayOfWeek order, not display order.
			string[] diasSemana = new string[7];
            
			this.GenerateDayOfWeekAbbreviations(diasSemana);
			// Front of the array
			int iniFDay = (int) this.GetCalculatedFirstDayOfWeek();
			// The two loops read slots from the first day to Saturday, then from Sunday up to the
			// first day, giving display order. Example: a Monday (1) start writes 1..6 and then 0,
			// which is Mon..Sat, Sun.
			for(int i = iniFDay ; i < diasSemana.Length ; i++)
			{
				if (this.IsCustomUIMode || this.IsStandardStyle)
				{
					if (this.IsCustomStyle)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.DayHeaders]);
					}
					else if (this.IsCustomUIMode)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.InternalColorScheme.GetClassName(Internal.CalendarSchemeElement.DayHeaders));
					}
					else
					{
						this._calendarCombo.InternalColorScheme.ApplyDefaultStyle(style, Internal.CalendarSchemeElement.DayHeaders);
						style.AddAttributesToRender(writer);
					}
				}
				else
				{
					// For a Standard style at run time, a CssClass on the header style wins over
					// inline attributes.
					if (style.CssClass.Length > 0)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, style.CssClass);
					}
					else
					{
						style.AddAttributesToRender(writer);
					}
				}

				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.Write(diasSemana[i]);
				writer.RenderEndTag();
			}
            
			// End of the array
			for(int i = 0 ; i < iniFDay ; i++)
			{
				if (this.IsCustomUIMode || this.IsStandardStyle)
				{
					if (this.IsCustomStyle)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.DayHeaders]);
					}
					else if (this.IsCustomUIMode)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.InternalColorScheme.GetClassName(Internal.CalendarSchemeElement.DayHeaders));
					}
					else
					{
						this._calendarCombo.InternalColorScheme.ApplyDefaultStyle(style, Internal.CalendarSchemeElement.DayHeaders);
						style.AddAttributesToRender(writer);
					}
				}
				else
				{
					if (style.CssClass.Length > 0)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, style.CssClass);
					}
					else
					{
						style.AddAttributesToRender(writer);
					}
				}

				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.Write(diasSemana[i]);
				writer.RenderEndTag();
			}
            
			// A trailing 20px spacer matches the next-button column.
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(20).ToString());
			if (this.IsCustomStyle)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.DayHeaders]);
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.RenderEndTag();
			writer.RenderEndTag();
    
			// The separator row has a spacer, the optional 1px divider, a 1px-high line spanning 4
			// columns and a trailing spacer.
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(20).ToString());
			if (this.IsCustomStyle)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.Separator]);
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.RenderEndTag();

			if (this.WeekNumbers)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(1).ToString());
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, System.Web.UI.WebControls.FontUnit.Point(1).ToString());
				writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.RenderEndTag();
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Height, System.Web.UI.WebControls.Unit.Pixel(1).ToString());
			writer.AddAttribute(HtmlTextWriterAttribute.Width, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
			writer.AddAttribute(HtmlTextWriterAttribute.Colspan, "4");
			writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, System.Web.UI.WebControls.FontUnit.Point(1).ToString());
			if (this.IsCustomStyle)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.Separator]);
			}
			else
			{
				// Outside the Custom style, the separator line takes the header style's
				// attributes, so it shares the header look.
				this.HeaderFormatStyle.AddAttributesToRender(writer);
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.RenderEndTag();

			if (this.IsCustomStyle)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.Separator]);
			}
            
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(20).ToString());
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.RenderEndTag();
			writer.RenderEndTag();

			// The days style is computed once and reused for every row and cell of this month.
			CalendarFormatStyle format = this.GetCalculatedDaysFormatStyles();
			Pair[] Tabla = this.BuildCalendar(date, isUpTo, isDownTo);

			// Six rows of seven cells, read from the grid at index 7*j + i.
			for(int j = 0; j < 6; j++)
			{
				format.AddAttributesToRender(writer);
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);

				// The first cell of each row is 20px wide and holds the week number when
				// WeekNumbers is on.
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(20).ToString()); 

				if (this.WeekNumbers)
				{
					// With week numbers on, the number cell's font is set to the days font's unit
					// value minus one, in points, but only when that size is a unit. Example: a
					// 9pt days font gives 8pt.
					FontUnit inFSize = format.Font.Size;

					if (!inFSize.IsEmpty)
					{
						FontUnit inFS = format.Font.Size;

						if (inFS.Type == System.Web.UI.WebControls.FontSize.AsUnit)
						{
							FontUnit FS = format.Font.Size;
							System.Web.UI.WebControls.Unit unit = FS.Unit;
							double value = unit.Value;
							writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, System.Web.UI.WebControls.FontUnit.Point(((int) value) - 1).ToString());
						}
					}
				}

				if (this.WeekNumbers)
				{
					if (this.IsCustomStyle)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.WeekNumbers]);
					}
				}
				else
				{
					if (this.IsCustomStyle)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.Separator]);
					}
				}

				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				if (this.WeekNumbers)
				{
					// The week number comes from the date chosen by GetFirstValidDate, using the
					// current culture's calendar, WeekRule and the resolved first day. It is
					// written only when that date is visible.
					Pair diaPrimero = this.GetFirstValidDate(Tabla, 7* j, 7*j + 6) ;
					if (diaPrimero != null)
					{
						DateTime tempDT = (DateTime) diaPrimero.First;

						int valor = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(tempDT, this.WeekRule, this.GetCalculatedFirstDayOfWeek());
                        
						if ((bool) diaPrimero.Second)
						{
							writer.Write(valor.ToString());
						}
					}

				}
				writer.RenderEndTag();

				if (this.WeekNumbers)
				{
					// A 1px divider column, painted with the header back color when one is set.
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(1).ToString());
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(100).ToString());
					writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, System.Web.UI.WebControls.FontUnit.Point(1).ToString());
					if (this.HeaderFormatStyle.BackColor.IsEmpty != true)
					{
						writer.AddStyleAttribute("background-color", String.Format("{0}", System.Drawing.ColorTranslator.ToHtml(this.HeaderFormatStyle.BackColor)));
					}
					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.Write("&nbsp;");
					writer.RenderEndTag();
				}

				for(int i = 0; i < 7; i++)
				{
					Pair par = Tabla[7*j + i];

					// A null date, one outside DateTime's range, is drawn as a blank cell but
					// still carries the day handler in client-side mode.
					if (par.First == null)
					{
						if (this._calendarCombo.ClientSide)
						{
							if (this._calendarCombo.ShowAsDropDown)
							{
								string onMouseDownDay = this.GetCellString(this._calendarCombo.ClientSideOnClickCssClass , new string[]{"cursor:hand;cursor:pointer", this._calendarCombo.GetClientObjectName(), monthIndex.ToString()});
								writer.AddAttribute("onmousedown", onMouseDownDay);
							}
							else
							{
								string onClickDay = this.GetCellString(this._calendarCombo.ClientSideOnClickCssClass , new string[]{"cursor:hand;cursor:pointer", this._calendarCombo.GetClientObjectName(), monthIndex.ToString()});
								writer.AddAttribute(HtmlTextWriterAttribute.Onclick, onClickDay);
							}
						}
						writer.RenderBeginTag(HtmlTextWriterTag.Td);
						writer.Write("&nbsp;");
						writer.RenderEndTag();
					}
					else
					{
						DateTime dat = (DateTime) par.First;
						string cssClass = String.Empty;

						// Base class: the Custom style uses the owner's scheme item, while custom
						// UI or a calendar scheme uses GetSchemeItem.
						if (this.IsCustomStyle)
						{
							cssClass += this._calendarCombo.SchemeItems[CalendarComboSchemeItem.Day];
						}
						else if (this.IsCustomUIMode || this._calendarCombo.IsCalendarScheme)
						{
							cssClass += this._calendarCombo.InternalColorScheme.GetClassName(CalendarSchemeElement.Day);
						}

						// With a calendar scheme, today is only marked when it belongs to the
						// month being drawn. The class string then becomes the today class alone.
						if (this._calendarCombo.IsCalendarScheme)
						{
							if (IsToday(dat) && date.Month == dat.Month)
							{
								if (this.IsCustomStyle)
								{
									if (cssClass.Length > 0)
									{
										cssClass += " ";
									}
									cssClass = this._calendarCombo.SchemeItems[CalendarComboSchemeItem.Today];
								}
								else
								{
									if (cssClass.Length > 0)
									{
										cssClass += " ";
									}
									// The today entry of the combo's scheme classes holds the class name.
									cssClass = this._calendarCombo.GetPairCssClass("dayToday");
								}
							}
						}
						else
						{
							// Without a calendar scheme, today is marked even in neighbour-month
							// cells. Outside the Custom style, TodayRect paints the cell
							// background with TodayRectColor.
							if (IsToday(dat))
							{
								if (this.IsCustomStyle)
								{
									if (cssClass.Length > 0)
									{
										cssClass += " ";
									}
									cssClass = this._calendarCombo.SchemeItems[CalendarComboSchemeItem.Today];
								}
								else 
								{
									if (this.TodayRect == true)
									{
										writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor,String.Format("{0}",System.Drawing.ColorTranslator.ToHtml(this.TodayRectColor)));
									}
								}
							}

						}

						if (this.IsCustomUIMode || this._calendarCombo.IsCalendarScheme || this.IsStandardStyle)
						{
							// When the owner's Rang is null, LoadRangTag is called before Rang is
							// indexed by monthIndex in IsOutsideMonth.
							if (this._calendarCombo.Rang == null)
							{
								this._calendarCombo.LoadRangTag();
							}

							// Custom style: classes are appended in the order invalid, bold,
							// selected. Selected applies only within the drawn month. Extra spaces
							// in the class list do no harm in HTML.
							if (this.IsCustomStyle)
							{
								if (this.IsOutsideMonth(dat, this._calendarCombo.Rang[monthIndex]))
								{
									if (cssClass.Length > 0)
									{
										cssClass += " ";
									}
									cssClass += this._calendarCombo.SchemeItems[CalendarComboSchemeItem.DayInvalid];
								}

								if (this.IsInBoldedDates(dat))
								{
									if (cssClass.Length > 0)
									{
										cssClass += " ";
									}
									cssClass += " " + this._calendarCombo.SchemeItems[CalendarComboSchemeItem.DayBold];
								}

								if (this.IsSelected(dat) && date.Month == dat.Month)
								{
									if (cssClass.Length > 0)
									{
										cssClass += " ";
									}
									cssClass +=  " " + this._calendarCombo.SchemeItems[CalendarComboSchemeItem.DaySelected];
								}
								writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
							}
							else if (this.IsCustomUIMode || this._calendarCombo.IsCalendarScheme)
							{
								// Custom UI or calendar scheme: same checks as above, with
								// selected before bold and class names taken from GetSchemeItem.
								if (this.IsOutsideMonth(dat, this._calendarCombo.Rang[monthIndex]))
								{
									if (cssClass.Length > 0)
									{
										cssClass += " ";
									}
									cssClass += this._calendarCombo.InternalColorScheme.GetClassName(CalendarSchemeElement.DayInvalid);
								}

								if (this.IsSelected(dat) && date.Month == dat.Month)
								{
									if (cssClass.Length > 0)
									{
										cssClass += " ";
									}
									cssClass +=  " " + this._calendarCombo.InternalColorScheme.GetClassName(CalendarSchemeElement.DaySelected);
								}
                            
								if (this.IsInBoldedDates(dat))
								{
									if (cssClass.Length > 0)
									{
										cssClass += " ";
									}
									cssClass += " " + this._calendarCombo.InternalColorScheme.GetClassName(CalendarSchemeElement.DayBold);
								}
								writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
							}
							else
							{
								// Standard style in design mode: an inline style is built from the
								// days style with scheme elements merged in, and bold is set
								// through FontBold instead of a class.
								CalendarFormatStyle newStyle = new CalendarFormatStyle(format);
								if (this.IsOutsideMonth(dat, this._calendarCombo.Rang[monthIndex]))
								{
									this._calendarCombo.InternalColorScheme.ApplyDefaultStyle(newStyle, Internal.CalendarSchemeElement.DayInvalid);
								}

								this._calendarCombo.InternalColorScheme.ApplyDefaultStyle(newStyle, Internal.CalendarSchemeElement.Day);
							
								if (this.IsSelected(dat))
								{
									this._calendarCombo.InternalColorScheme.ApplyDefaultStyle(newStyle, Internal.CalendarSchemeElement.DaySelected);
								}
                            
								if (this.IsInBoldedDates(dat))
								{
									newStyle.FontBold = TriState.True;
								}
							
								newStyle.AddAttributesToRender(writer);
							}
						}
						else
						{
							// Standard style at run time: the cell takes the days style attributes
							// unchanged.
							format.AddAttributesToRender(writer);
						}

						// Day handlers add monthIndex after the client object name, as a third
						// style argument.
						if (this._calendarCombo.ClientSide)
						{
							if (this._calendarCombo.ShowAsDropDown)
							{
								string onMouseDownDay = this.GetCellString(this._calendarCombo.ClientSideOnClickCssClass , new string[]{"cursor:hand;cursor:pointer", this._calendarCombo.GetClientObjectName(), monthIndex.ToString()});
								writer.AddAttribute("onmousedown", onMouseDownDay);
							}
							else
							{
								string onClickDay = this.GetCellString(this._calendarCombo.ClientSideOnClickCssClass , new string[]{"cursor:hand;cursor:pointer", this._calendarCombo.GetClientObjectName(), monthIndex.ToString()});
								writer.AddAttribute(HtmlTextWriterAttribute.Onclick, onClickDay);
							}
						}
                        
						try
						{
		
							// The day pre-render event runs only for visible days, before the cell tag opens.
							// The day render event runs after the content, before the tag closes.
							// Exceptions from either hook, or from GetDayInfo, are swallowed and
							// rendering goes on.
							if ( (bool) par.Second )
							{
								this._calendarCombo.RaiseDayPreRenderEvent(this.GetDayInfo(dat, monthIndex),writer);
							}
						}
						catch 
						{
						}
                        
						writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        
						// Hidden neighbour days write a non-breaking space but keep their class
						// and handler.
						if ( (bool) par.Second )
						{
							writer.Write(dat.Day.ToString());
						}
						else
						{
							writer.Write("&nbsp;");
						}
						
                        
						try
						{
            
							this._calendarCombo.RaiseDayRenderEvent(this.GetDayInfo(dat, monthIndex),writer);
						}
						catch 
						{
						}
						writer.RenderEndTag();
					}
				}

				// A trailing 20px spacer closes each week row.
				writer.AddAttribute(HtmlTextWriterAttribute.Width,System.Web.UI.WebControls.Unit.Pixel(20).ToString());
				if (this.IsCustomStyle)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Class, this._calendarCombo.SchemeItems[CalendarComboSchemeItem.Separator]);
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.RenderEndTag();

				writer.RenderEndTag();
			}

			// Closes the days table, the outer cell, the outer second row and the outer table,
			// matching the four tags opened at the start.
			writer.RenderEndTag();

			writer.RenderEndTag();

			writer.RenderEndTag();

			writer.RenderEndTag();

		}
        
		/// <summary>
		/// Packs a day with the same flags the renderer computes. j indexes the owner's Rang, which
		/// must already be loaded, as RenderHeader ensures before calling.
		/// </summary>
		internal DayInfo GetDayInfo(DateTime day,int j)
		{
			DayInfo di = new DayInfo();
			di.Day = day;
			di.IsOutsideMonth = this.IsOutsideMonth(day, this._calendarCombo.Rang[j]);
			di.IsToday = this.IsToday(day);
			di.IsSelected = this.IsSelected(day);
			return di;
		}

	}
}
