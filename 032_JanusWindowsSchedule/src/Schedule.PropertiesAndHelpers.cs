/*
 * Public properties and small helpers that the other files call on the schedule and that neither
 * copy of the Schedule partials declares. Each one reads and writes the field that Schedule.cs
 * declares for it (or that the layout reader and writer in Schedule.LayoutSerialization already fill).
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
	public partial class Schedule
	{
		/// <summary>
		/// Gets or sets the owner whose appointments are shown when the schedule is not grouped by owner.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScheduleAppointmentOwner CurrentOwner
		{
			get { return this.currentOwner; }
			set
			{
				if (this.currentOwner != value)
				{
					this.currentOwner = value;
					this.OnCurrentOwnerChanged(EventArgs.Empty);
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// Gets or sets the condition an appointment must meet to be shown: a filter condition or one of
		/// the stored filters, chosen in the property grid's list or made in the filter dialog.
		/// </summary>
		[TypeConverter(typeof(Design.TableFilterConverter))]
		[Editor(typeof(Design.TableFilterConditionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IFilterCondition FilterCondition
		{
			get { return this.filterCondition; }
			set
			{
				if (this.filterCondition != value)
				{
					this.filterCondition = value;
					// The bound rows are read again through the new filter.
					if (this.currencyManager != null)
						this.ReloadItems();
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// Gets the filters stored with the schedule.
		/// </summary>
		[Category("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ScheduleStoredFilterCollection StoredFilters
		{
			get
			{
				if (this.storedFilters == null)
					this.storedFilters = new ScheduleStoredFilterCollection(this);
				return this.storedFilters;
			}
		}

		/// <summary>
		/// Gets the selected appointments.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScheduleSelectedAppointments SelectedAppointments
		{
			get { return this.selectedAppointments; }
		}

		/// <summary>
		/// Gets or sets whether the day views show a column for each owner.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Determines whether the day views show a column for each owner.")]
		public bool MultiOwner
		{
			get { return this.ownerSetting; }
			set
			{
				if (this.ownerSetting != value)
				{
					this.ownerSetting = value;
					// the appointments are read again into the owners' columns, or out of them
					this.appointmentsChanged = true;
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// Gets or sets how the day and owner headers are drawn.
		/// </summary>
		[DefaultValue(Appearance.Light3D)]
		[Category("Appearance")]
		[Description("Determines how the headers are drawn.")]
		public Appearance HeaderAppearance
		{
			get { return this.appearance; }
			set
			{
				if (this.appearance != value)
				{
					this.appearance = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether times are shown in 12 or 24 hour format.
		/// </summary>
		[Category("Appearance")]
		[Description("Determines whether times are shown in 12 or 24 hour format.")]
		public TimeFormat TimeFormat
		{
			get { return this.timeFormat; }
			set
			{
				if (this.timeFormat != value)
				{
					this.timeFormat = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets how the start and end clocks of appointments are drawn.
		/// </summary>
		[DefaultValue(ClockStyle.Enhanced)]
		[Category("Appearance")]
		[Description("Determines how the start and end clocks of appointments are drawn.")]
		public ClockStyle ClockStyle
		{
			get { return this.clockStyle; }
			set
			{
				if (this.clockStyle != value)
				{
					this.clockStyle = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets when the start and end times are written in the appointment text.
		/// </summary>
		[Category("Appearance")]
		[Description("Determines when the start and end times are written in the appointment text.")]
		public TimeHintOnAppointments ShowTimeHintOnAppointments
		{
			get { return this.timeHintOnAppointments; }
			set
			{
				if (this.timeHintOnAppointments != value)
				{
					this.timeHintOnAppointments = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets how the user reaches appointments that do not fit in a day.
		/// </summary>
		[Category("Behavior")]
		[Description("Determines how the user reaches appointments that do not fit in a day.")]
		public HiddenAppointmentMode HiddenAppointmentMode
		{
			get { return this.hiddenAppointmentMode; }
			set { this.hiddenAppointmentMode = value; }
		}

		/// <summary>
		/// Gets or sets how the selection is shown when the control does not have the focus.
		/// </summary>
		[DefaultValue(HideSelection.HideSelection)]
		[Category("Behavior")]
		[Description("Determines how the selection is shown when the control does not have the focus.")]
		public HideSelection HideSelection
		{
			get { return this.hideSelection; }
			set
			{
				if (this.hideSelection != value)
				{
					this.hideSelection = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets how the user adds appointments.
		/// </summary>
		[Category("Behavior")]
		[Description("Determines how the user adds appointments.")]
		public AddNewMode AddNewMode
		{
			get { return this.addNewMode; }
			set { this.addNewMode = value; }
		}

		/// <summary>
		/// Gets or sets the length of a time slot in the day views.
		/// </summary>
		[Category("Behavior")]
		[Description("Determines the length of a time slot in the day views.")]
		public Interval Interval
		{
			get { return this.interval; }
			set
			{
				if (this.interval != value)
				{
					this.interval = value;
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the owner names are shown above the day columns in owner view.
		/// </summary>
		[DefaultValue(false)]
		[Category("Appearance")]
		[Description("Determines whether the owner names are shown above the day columns in owner view.")]
		public bool ShowOwnersHeader
		{
			get { return this.showOwnersHeader; }
			set
			{
				if (this.showOwnersHeader != value)
				{
					this.showOwnersHeader = value;
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of weeks shown in month view.
		/// </summary>
		[DefaultValue(5)]
		[Category("Behavior")]
		[Description("Determines the number of weeks shown in month view.")]
		public int Weeks
		{
			get { return this.monthWeeks; }
			set
			{
				if (this.monthWeeks != value)
				{
					this.monthWeeks = value;
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether Saturday and Sunday share one column in month view.
		/// </summary>
		[DefaultValue(false)]
		[Category("Appearance")]
		[Description("Determines whether Saturday and Sunday share one column in month view.")]
		public bool CompressWeekEnds
		{
			get { return this.compressWeekEnds; }
			set
			{
				if (this.compressWeekEnds != value)
				{
					this.compressWeekEnds = value;
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of rows the all-day area shows before it scrolls; -1 for no limit.
		/// </summary>
		[DefaultValue(-1)]
		[Category("Appearance")]
		[Description("Determines the number of rows the all-day area shows before it scrolls.")]
		public int MaxAllDayRows
		{
			get { return this.maxAllDayRows; }
			set
			{
				if (this.maxAllDayRows != value)
				{
					this.maxAllDayRows = value;
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// Gets or sets the earliest date the user can move to.
		/// </summary>
		[Category("Behavior")]
		[Description("The earliest date the user can move to.")]
		public DateTime MinDate
		{
			get { return this.minDate; }
			set { this.minDate = value; }
		}

		/// <summary>
		/// Gets or sets the latest date the user can move to.
		/// </summary>
		[Category("Behavior")]
		[Description("The latest date the user can move to.")]
		public DateTime MaxDate
		{
			get { return this.maxDate; }
			set { this.maxDate = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMinDate()
		{
			return this.minDate != DateTime.MinValue.AddMonths(1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMaxDate()
		{
			return this.maxDate != DateTime.MaxValue.Date.AddYears(-1);
		}

		/// <summary>
		/// Gets the range of days that is selected.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateRange SelectedDays
		{
			get { return this.dateRange; }
		}

		/// <summary>
		/// Gets or sets the images the appointments and owners refer to by index or key.
		/// </summary>
		[DefaultValue(null)]
		[Category("Appearance")]
		[Description("The images the appointments and owners refer to by index or key.")]
		public ImageList Images
		{
			get { return this.externalImageList; }
			set
			{
				if (this.externalImageList != value)
				{
					this.externalImageList = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the image shown on appointments with a reminder.
		/// </summary>
		[Category("Appearance")]
		public int ReminderImageIndex
		{
			get { return this.reminderImageIndex; }
			set { this.reminderImageIndex = value; this.Invalidate(true); }
		}

		/// <summary>
		/// Gets or sets the image shown on recurring appointments.
		/// </summary>
		[Category("Appearance")]
		public int RecurrenceImageIndex
		{
			get { return this.recurrenceImageIndex; }
			set { this.recurrenceImageIndex = value; this.Invalidate(true); }
		}

		/// <summary>
		/// Gets or sets the image shown on the exceptions of recurring appointments.
		/// </summary>
		[Category("Appearance")]
		public int RecurrenceExceptionImageIndex
		{
			get { return this.recurrenceExceptionImageIndex; }
			set { this.recurrenceExceptionImageIndex = value; this.Invalidate(true); }
		}

		/// <summary>
		/// The owner whose Value equals the given appointment owner value, or null.
		/// </summary>
		internal ScheduleAppointmentOwner GetOwner(object value)
		{
			return this.owners == null ? null : this.owners.FindByValue(value);
		}

		/// <summary>
		/// True when an appointment starts after the last shown date; with move set, the schedule
		/// moves to the date of the first such appointment.
		/// </summary>
		internal bool NextAppointmentsExist(bool move)
		{
			if (this.appointments == null || this.dates == null || this.dates.Count == 0)
				return false;
			DateTime last = this.dates[this.dates.Count - 1].Date.AddDays(1);
			ScheduleAppointment found = null;
			foreach (ScheduleAppointment appointment in this.appointments)
			{
				if (appointment.StartTime >= last && (found == null || appointment.StartTime < found.StartTime))
					found = appointment;
			}
			if (found != null && move)
				this.Date = found.StartTime.Date;
			return found != null;
		}

		/// <summary>
		/// True when an appointment ends before the first shown date; with move set, the schedule
		/// moves to the date of the last such appointment.
		/// </summary>
		internal bool PreviousAppointmentsExist(bool move)
		{
			if (this.appointments == null || this.dates == null || this.dates.Count == 0)
				return false;
			DateTime first = this.dates[0].Date;
			ScheduleAppointment found = null;
			foreach (ScheduleAppointment appointment in this.appointments)
			{
				if (appointment.EndTime <= first && (found == null || appointment.StartTime > found.StartTime))
					found = appointment;
			}
			if (found != null && move)
				this.Date = found.StartTime.Date;
			return found != null;
		}

		/// <summary>
		/// Sets the mouse cursor over the schedule; null restores the default cursor.
		/// </summary>
		internal void SetCursor(Cursor cursor)
		{
			this.Cursor = cursor == null ? Cursors.Default : cursor;
		}

		/// <summary>
		/// True when the area is one of ThemedAreas and the control draws with a visual style.
		/// </summary>
		internal bool IsThemedAreaUsed(ThemedArea area)
		{
			return (this.ThemedAreas & area) == area && this.IsVisualStyleUsed();
		}

		/// <summary>
		/// The visual style an area is drawn with: its own setting in VisualStyleAreas, or the
		/// control's VisualStyle when that is Default.
		/// </summary>
		internal VisualStyle GetAreaVisualStyle(ScheduleArea area)
		{
			VisualStyle style = VisualStyle.Default;
			ScheduleVisualStyleAreas areas = this.VisualStyleAreas;
			if (areas != null)
			{
				switch (area)
				{
					case ScheduleArea.Headers:
						style = areas.HeadersStyle;
						break;
					case ScheduleArea.TimeNavigator:
						style = areas.TimeNavigatorStyle;
						break;
					case ScheduleArea.AllDayArea:
						style = areas.AllDayAreaStyle;
						break;
					case ScheduleArea.GridLine:
						style = areas.GridLineStyle;
						break;
					case ScheduleArea.ControlBorder:
						style = areas.ControlBorderStyle;
						break;
					case ScheduleArea.AppointmetsBorder:
						style = areas.AppointmentsBorder;
						break;
				}
			}
			return style == VisualStyle.Default ? this.VisualStyle : style;
		}

		/// <summary>
		/// The right edge of the area the views lay their columns and cells out in.
		/// </summary>
		internal int GetAvailableWidth()
		{
			return this.ClientRectangle.Right;
		}

		/// <summary>
		/// The bottom edge of the area the views lay their rows and cells out in.
		/// </summary>
		internal int GetAvailableHeight()
		{
			return this.ClientRectangle.Bottom;
		}

		/// <summary>
		/// True when the appointment passes the schedule's FilterCondition (always, without one).
		/// </summary>
		internal bool AppointmentInRange(ScheduleAppointment appointment)
		{
			if (this.filterCondition == null || this.filterCondition.FilterCondition == null)
				return true;
			return this.filterCondition.FilterCondition.Evaluate(appointment);
		}

		/// <summary>
		/// The Office 2007 painter for the current Office2007ColorScheme and Office2007CustomColor;
		/// made again when either has changed.
		/// </summary>
		internal Office2007ScheduleRenderer GetOffice2007Colors()
		{
			if (this.office2007Renderer == null || this.office2007RendererScheme != this.Office2007ColorScheme
				|| this.office2007RendererColor != this.Office2007CustomColor)
			{
				this.office2007RendererScheme = this.Office2007ColorScheme;
				this.office2007RendererColor = this.Office2007CustomColor;
				this.office2007Renderer = new Office2007ScheduleRenderer(this.office2007RendererScheme, this.office2007RendererColor);
			}
			return this.office2007Renderer;
		}

		/// <summary>
		/// Gives the predefined format styles the default colours of the active visual style and
		/// colour scheme when either changes.
		/// </summary>
		internal override void OnAreaStyleChanged(EventArgs e)
		{
			Janus.Windows.Common.Office2007ControlRenderer renderer = this.VisualStyle == VisualStyle.Office2010
				? Janus.Windows.Common.Office2010SchemeInformation.GetControlRenderer(this.OfficeColorScheme.Convert(), this.OfficeCustomColor) : null;
			foreach (ScheduleFormatStyle style in new ScheduleFormatStyle[] { this.hourBackgroundStyle, this.workingHourBackgroundStyle,
				this.selectedFormatStyle, this.selectedInactiveFormatStyle, this.allDayAreaBackgroundStyle, this.appointmentsFormatStyle,
				this.timeNavigatorFormatStyle, this.headersFormatStyle, this.weekDaysBackgroundStyle, this.monthDaysFormatStyle,
				this.alternatingMonthDaysFormatStyle })
				style.SetFormatStyle(this.VisualStyle, this.GetActiveColorScheme(), this.OfficeColorScheme, this.OfficeCustomColor, renderer);
		}

		private Office2007ScheduleRenderer office2007Renderer;
		private Office2007ColorScheme office2007RendererScheme;
		private Color office2007RendererColor;

		/// <summary>
		/// True when the slot of the given length that starts at time on day lies in working hours:
		/// the first of the day's hour ranges (the owner's ranges before the schedule's, as
		/// QueryHourRange left them) that covers the slot is working time; a day with no ranges of
		/// its own reads the working-hours schema. While neither holds a range, the working hours
		/// are WorkStartTime to WorkEndTime on the days of WorkWeek.
		/// </summary>
		internal bool IsWorkingTime(DateTime day, DateTime time, TimeSpan length, ScheduleHourRangeCollection hourRanges)
		{
			DateTime start = day.Date.Add(time.TimeOfDay);
			DateRange slot = new DateRange(start, start.Add(length));
			ScheduleHourRange range = null;
			if (hourRanges != null)
			{
				foreach (ScheduleHourRange candidate in hourRanges)
				{
					if (ScheduleUtility.IsInHourRange(slot, candidate.DayOfWeek, candidate))
					{
						range = candidate;
						break;
					}
				}
			}
			else if (this.workingHoursSchema != null)
			{
				range = this.workingHoursSchema.HourRangeFromDateRange(slot);
			}
			if (range == null && (hourRanges == null || hourRanges.Count == 0)
				&& (this.workingHoursSchema == null || this.workingHoursSchema.WorkingHoursRange.Count == 0))
				return (ScheduleUtility.ToScheduleDayOfWeek(day.DayOfWeek) & this.workWeek) != 0
					&& start.TimeOfDay >= this.WorkStartTime && start.TimeOfDay < this.WorkEndTime;
			return range != null && range.IsWorkingTime;
		}

		/// <summary>
		/// The cached month or week cell for a date, searched by date between two indexes of the
		/// cache (which is in date order); null when there is none.
		/// </summary>
		internal ScheduleDay FindCachedDay(DateTime date, int first, int last)
		{
			while (first <= last)
			{
				int middle = (first + last) / 2;
				ScheduleDay day = this.cachedDays.GetDay(middle);
				if (day.Date == date)
					return day;
				if (day.Date < date)
					first = middle + 1;
				else
					last = middle - 1;
			}
			return null;
		}

		/// <summary>
		/// The images appointments and owners use: the Images list, or the list stored with the
		/// layout when ImageSource is ImageList.
		/// </summary>
		internal ImageList GetImageList()
		{
			return this.imageSource == ImageSource.ExternalImageList ? this.externalImageList : this.internalImageList;
		}

		/// <summary>
		/// Raises AddingAppointment for an appointment about to be added; false when a handler
		/// cancels the add.
		/// </summary>
		internal bool NotifyAppointmentAdd(ScheduleAppointment appointment)
		{
			AddAppointmentEventArgs e = new AddAppointmentEventArgs(appointment, this.addAction);
			this.OnAddingAppointment(e);
			return !e.Cancel;
		}

		/// <summary>
		/// Raises CreatingRecurrenceException for an occurrence about to become an exception; false
		/// when a handler cancels it.
		/// </summary>
		internal bool CanCreateException(ScheduleAppointment occurrence)
		{
			AppointmentCancelEventArgs e = new AppointmentCancelEventArgs(occurrence);
			this.OnCreatingRecurrenceException(e);
			return !e.Cancel;
		}

		/// <summary>
		/// Raises AppointmentAdded once an appointment is in the collection.
		/// </summary>
		internal void ProcessAppointmentAdd(ScheduleAppointment appointment)
		{
			this.OnAppointmentAdded(appointment);
		}

		/// <summary>
		/// Raises RemovingAppointment for an appointment about to be removed; false when a handler
		/// cancels it. While the collection is being cleared (fireDeleteProtect off) it is not asked.
		/// An occurrence of a recurring appointment is not in the collection: RemovingRecurrentAppointment
		/// is raised for its master, and unless cancelled the occurrence is deleted from the pattern,
		/// or the whole series is removed when the handler asks for it.
		/// </summary>
		internal bool NotifyDelete(ScheduleAppointment appointment)
		{
			if (!this.fireDeleteProtect)
				return true;
			if (appointment.MasterAppointment != null && appointment.RecurrenceState != RecurrenceState.Master)
			{
				RemovingRecurrentAppointmentEventArgs removing = new RemovingRecurrentAppointmentEventArgs(appointment.MasterAppointment);
				this.OnRemovingRecurrentAppointment(removing);
				if (removing.Cancel)
					return false;
				if (removing.DeleteTheSeries)
				{
					this.appointments.Remove(appointment.MasterAppointment);
					return false;
				}
				appointment.CreateException();
				appointment.RecurrenceException.Deleted = true;
				this.OnAppointmentChange(this.appointments, appointment, EditType.Change);
				return false;
			}
			AppointmentCancelEventArgs e = new AppointmentCancelEventArgs(appointment);
			this.OnRemovingAppointment(e);
			return !e.Cancel;
		}

		/// <summary>
		/// Raises AppointmentRemoved once an appointment has left the collection; a bound
		/// appointment's row is removed from the data source.
		/// </summary>
		internal void ProcessAppointmentRemove(ScheduleAppointment appointment)
		{
			// The bound list then reports the change and the appointments are read again from its
			// rows, so each keeps the index of its row.
			if (appointment.boundToDataSource)
				this.RemoveAppointmentFromDataSource(appointment);
			this.OnAppointmentRemoved(appointment);
		}

		/// <summary>
		/// Called by the appointment collection after every add, remove, change or clear: the
		/// recurring appointments of the schedule's own collection are kept in RecurrenceAppointments,
		/// a changed appointment read from a bound row is written back to its row, and the schedule
		/// lays its appointments out again.
		/// </summary>
		internal void OnAppointmentChange(ScheduleAppointmentCollection collection, ScheduleAppointment appointment, EditType editType)
		{
			if (editType == EditType.Change && appointment.boundToDataSource)
				this.UpdateAppointmentInDataSource(appointment);
			if (collection == this.appointments)
			{
				if (editType == EditType.Add && appointment.RecurrencePattern != null)
					this.RecurrencePatternChanged(appointment, false);
				else if (editType == EditType.Remove)
					this.recurrenceAppointments.Remove(appointment);
				else if (editType == EditType.Clear)
					this.recurrenceAppointments.Clear();
			}
			this.appointmentsChanged = true;
			this.RedrawControls();
		}

		/// <summary>
		/// Unselects every appointment.
		/// </summary>
		internal void ClearSelection()
		{
			if (this.selectedAppointments != null)
				this.selectedAppointments.Clear();
		}

		/// <summary>
		/// Adds an appointment just read from a stream to the appointments, when no filter is set or
		/// the filter accepts it, and raises AppointmentRead. AppointmentAdded is raised by the
		/// collection being read, so the appointment is appended without raising it a second time.
		/// </summary>
		internal void OnAppointmentRead(ScheduleAppointment appointment, JanusLayoutReader reader)
		{
			if (this.FilterConditionApplied == null || this.FilterConditionApplied.Evaluate(appointment))
			{
				this.appointments.FastAppend(appointment);
				if (appointment.RecurrencePattern != null)
					this.RecurrencePatternChanged(appointment, false);
			}
			this.OnAppointmentRead(new AppointmentEventArgs(appointment));
		}

		/// <summary>
		/// True when the day views show one column per owner: MultiOwner is set and there are owners.
		/// </summary>
		internal bool IsOwnerView()
		{
			return this.ownerSetting && this.owners != null && this.owners.Count > 0;
		}

		/// <summary>
		/// Asks for the hour ranges of every day again (working hours or their exceptions changed)
		/// and lays the schedule out again.
		/// </summary>
		internal void RefreshWorkingHours()
		{
			this.hourLayoutChanged = true;
			this.RedrawControls();
		}

		/// <summary>
		/// Lays the schedule out again for its current view and repaints it.
		/// </summary>
		internal void RedrawControls()
		{
			this.UpdateUI(null);
			this.Invalidate(true);
		}
	}
}
