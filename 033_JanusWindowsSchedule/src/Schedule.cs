using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using Janus.Windows.Common;
using System.Configuration;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Schedule.Design;


namespace Janus.Windows.Schedule
{
	public partial class Schedule : ScrollableBase, IFormatStyleOwner, IDropListOwner, IConditionContainer, IJanusXmlLayoutsSupport, ISupportInitialize, ICalendarOwner, ITextBoxOwner, IPersistComponentSettings
	{

		/// <summary>
		/// Determines whether the AlternatingMonthDaysFormatStyle property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAlternatingMonthDaysFormatStyle()
		{
			return alternatingMonthDaysFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets the style properties of the AlternatingMonthDaysFormatStyle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAlternatingMonthDaysFormatStyle()
		{
			alternatingMonthDaysFormatStyle.Reset();
		}

		/// <summary>
		/// The ScheduleFormatStyle object used to draw the background of alternating rows in day or work week views.
		/// </summary>
		/// <value>The alternating hour background style.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance"),
         TypeConverter(typeof(ExpandableObjectConverter)),Description("The ScheduleFormatStyle object used to draw the background of alternating rows in day or work week views.")]
		public ScheduleFormatStyle AlternatingHourBackgroundStyle { get { return alternatingHourBackgroundStyle; } }

		/// <summary>
		/// Determines whether the AlternatingHourBackgroundStyle property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAlternatingHourBackgroundStyle()
		{
			return alternatingHourBackgroundStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets the style properties of the AlternatingHourBackgroundStyle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAlternatingHourBackgroundStyle()
		{
			alternatingHourBackgroundStyle.Reset();
		}

		/// <summary>
		/// The ScheduleFormatStyle object used to draw the selected items in the Schedule.
		/// </summary>
		/// <value>The selected format style.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance"),
         TypeConverter(typeof(ExpandableObjectConverter)),Description("The ScheduleFormatStyle object used to draw the selected items in the Schedule.")]
		public ScheduleFormatStyle SelectedFormatStyle { get { return selectedFormatStyle; } }

		/// <summary>
		/// Determines whether the SelectedFormatStyle property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSelectedFormatStyle()
		{
			return selectedFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets the style properties of the SelectedFormatStyle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSelectedFormatStyle()
		{
			selectedFormatStyle.Reset();
		}

		/// <summary>
		/// The ScheduleFormatStyle object used to draw the selected items in the Schedule when the control does not have the focus.
		/// </summary>
		/// <value>The selected inactive format style.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance"),
         TypeConverter(typeof(ExpandableObjectConverter)),Description("The ScheduleFormatStyle object used to draw the selected items in the Schedule when the control does not have the focus.")]
		public ScheduleFormatStyle SelectedInactiveFormatStyle { get { return selectedInactiveFormatStyle; } }

		/// <summary>
		/// Determines whether the SelectedInactiveFormatStyle property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSelectedInactiveFormatStyle()
		{
			return selectedInactiveFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets the style properties of the SelectedInactiveFormatStyle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSelectedInactiveFormatStyle()
		{
			selectedInactiveFormatStyle.Reset();
		}

		/// <summary>
		/// Returns the ScheduleFormatStyle object used to draw the time navigator of the Schedule.
		/// </summary>
		/// <value>The time navigator format style.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance"),
         TypeConverter(typeof(ExpandableObjectConverter)),Description("Returns the ScheduleFormatStyle object used to draw the time navigator of the Schedule.")]
		public ScheduleFormatStyle TimeNavigatorFormatStyle { get { return timeNavigatorFormatStyle; } }

		/// <summary>
		/// Determines whether the TimeNavigatorFormatStyle property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTimeNavigatorFormatStyle()
		{
			return timeNavigatorFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets the style properties of the TimeNavigatorFormatStyle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTimeNavigatorFormatStyle()
		{
			timeNavigatorFormatStyle.Reset();
		}

		/// <summary>
		/// The ScheduleFormatStyle used to draw the headers in the Schedule control.
		/// </summary>
		/// <value>The headers format style.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance"),
         TypeConverter(typeof(ExpandableObjectConverter)),Description("The ScheduleFormatStyle used to draw the headers in the Schedule control.")]
		public ScheduleFormatStyle HeadersFormatStyle
		{get{return headersFormatStyle;}}

		/// <summary>
		/// Determines whether the HeadersFormatStyle property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHeadersFormatStyle()
		{
			return headersFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets the style properties of the HeaderFormatStyle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHeaderFormatStyle()
		{
			headersFormatStyle.Reset();
		}

		/// <summary>
		/// The ScheduleFormatStyle to apply to the all-day area on day and work-week view. 
		/// </summary>
		/// <value>The all day area background style.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance"),
         TypeConverter(typeof(ExpandableObjectConverter)),Description("The ScheduleFormatStyle to apply to the all-day area on day and work-week view.")]
		public ScheduleFormatStyle AllDayAreaBackgroundStyle { get { return allDayAreaBackgroundStyle; } }
		
		/// <summary>
		/// Determines whether the AllDayAreaBackgroundStyle property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAllDayAreaBackgroundStyle()
		{
			return allDayAreaBackgroundStyle.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the style properties of the AllDayAreaBackgroundStyle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAllDayAreaBackgroundStyle()
		{
			allDayAreaBackgroundStyle.Reset();
		}

		/// <summary>
		/// The ScheduleFormatStyle object used to draw the ScheduleAppointment objects in the Schedule control.
		/// </summary>
		/// <value>The appointments format style.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appointments"),
         TypeConverter(typeof(ExpandableObjectConverter)),Description("The ScheduleFormatStyle object used to draw the ScheduleAppointment objects in the Schedule control.")]
		public ScheduleFormatStyle AppointmentsFormatStyle { get { return appointmentsFormatStyle; } }
		
		/// <summary>
		/// Determines whether the AppointmentsFormatStyle property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAppointmentsFormatStyle()
		{
			return appointmentsFormatStyle.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the style properties of the AppointmentFormatStyle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAppointmentFormatStyle()
		{
			appointmentsFormatStyle.Reset();
		}

		/// <summary>
		/// The ScheduleFormatStyle object used to draw the background of the rows, in the working hour range,  when the Schedule is in day or work week views.
		/// </summary>
		/// <value>The working hour background style.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance"),
         TypeConverter(typeof(ExpandableObjectConverter)),Description("The ScheduleFormatStyle object used to draw the background of the rows, in the working hour range,  when the Schedule is in day or work week views.")]
		public ScheduleFormatStyle WorkingHourBackgroundStyle { get { return workingHourBackgroundStyle; } }
		
		/// <summary>
		/// Determines whether the WorkingHourBackgroundStyle property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWorkingHourBackgroundStyle()
		{
			return workingHourBackgroundStyle.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the style properties of the WorkingHourBackgroundStyle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetWorkingHourBackgroundStyle()
		{
			workingHourBackgroundStyle.Reset();
		}

		/// <summary>
		/// The ScheduleFormatStyle object used to draw the background of alternating rows, in the working hour range, when the Schedule is in day or work week views.
		/// </summary>
		/// <value>The alternating working hour background style.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance"),
         TypeConverter(typeof(ExpandableObjectConverter)),Description("The ScheduleFormatStyle object used to draw the background of alternating rows, in the working hour range, when the Schedule is in day or work week views.")]
		public ScheduleFormatStyle AlternatingWorkingHourBackgroundStyle { get { return alternatingWorkingHourBackgroundStyle; } }
		
		/// <summary>
		/// Determines whether the AlternatingWorkingHourBackgroundStyle property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAlternatingWorkingHourBackgroundStyle()
		{
			return alternatingWorkingHourBackgroundStyle.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets the style properties of the AlternatingWorkingHourBackgroundStyle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAlternatingWorkingHourBackgroundStyle()
		{
			alternatingWorkingHourBackgroundStyle.Reset();
		}
    
        /// <summary>
		/// Initializes the collections, format styles and default values of the control.
		/// </summary>
		private void InitializeControl()
		{
			//interval
			interval=Janus.Windows.Schedule.Interval.ThirtyMinutes;

			slotMinutes=60/(int)interval;

			#region instantiate properties
			this.recurrenceAppointments=new Janus.Windows.Schedule.RecurrenceAppointmentCollection(this);
			this.appointments=new Janus.Windows.Schedule.ScheduleAppointmentCollection(this,slotMinutes,true);
			this.layoutAppointments=new Janus.Windows.Schedule.ScheduleAppointmentCollection(this,slotMinutes,false);
			this.rowAppointments=new Janus.Windows.Schedule.ScheduleAppointmentCollection(this,slotMinutes,false);
			this.formatConditions = new Janus.Windows.Schedule.ScheduleFormatConditionCollection(this);
            this.fields = new ScheduleFieldCollection(this);
			this.storedFilters=new ScheduleStoredFilterCollection(this);
			this.owners = new Janus.Windows.Schedule.ScheduleAppointmentOwnerCollection(this);
			this.selectedAppointments=new ScheduleSelectedAppointments(this);
            this.layouts =new ScheduleLayoutCollection(this);
			this.dates=new Janus.Windows.Schedule.DateCollection(this);


			this.previousView=Janus.Windows.Schedule.ScheduleView.DayView;
			this.previousView=Janus.Windows.Schedule.ScheduleView.DayView;
			#endregion


			


			this.firstDayOfWeek=ScheduleDayOfWeek.Sunday;


			


			this.settingsKey = EncodedStrings.Decode("");

			this.hourBackgroundStyle = new ScheduleFormatStyle(this,PredefinedStyle.Hour);
			this.hourBackgroundStyle.SetIdentifier(EncodedStrings.Decode("ᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"));
			
			this.alternatingHourBackgroundStyle = new ScheduleFormatStyle(this,PredefinedStyle.None);
			this.alternatingHourBackgroundStyle.SetIdentifier(EncodedStrings.Decode("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"));

			this.alternatingWorkingHourBackgroundStyle = new ScheduleFormatStyle(this,PredefinedStyle.None);
			this.alternatingWorkingHourBackgroundStyle.SetIdentifier(EncodedStrings.Decode("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"));

			this.workingHourBackgroundStyle = new ScheduleFormatStyle(this,PredefinedStyle.WorkHour);
			this.workingHourBackgroundStyle.SetIdentifier(EncodedStrings.Decode("ᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"));

			this.selectedFormatStyle = new ScheduleFormatStyle(this,PredefinedStyle.Selected);
			this.selectedFormatStyle.SetIdentifier(EncodedStrings.Decode("ᒼᓎᓕᓎᓌᓝᓎᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"));

			this.selectedInactiveFormatStyle = new ScheduleFormatStyle(this,PredefinedStyle.SelectedInactive);
			this.selectedInactiveFormatStyle.SetIdentifier(EncodedStrings.Decode("ᒼᓎᓕᓎᓌᓝᓎᓍᒲᓗᓊᓌᓝᓒᓟᓎᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"));

			this.allDayAreaBackgroundStyle = new ScheduleFormatStyle(this,PredefinedStyle.AllDay);
			this.allDayAreaBackgroundStyle.SetIdentifier(EncodedStrings.Decode("ᒪᓕᓕᒭᓊᓢᒪᓛᓎᓊᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"));

			this.appointmentsFormatStyle=new ScheduleFormatStyle(this,PredefinedStyle.Appointment);
			this.appointmentsFormatStyle.SetIdentifier(EncodedStrings.Decode("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"));

			this.timeNavigatorFormatStyle= new ScheduleFormatStyle(this,PredefinedStyle.TimeNavigator);
			this.timeNavigatorFormatStyle.SetIdentifier(EncodedStrings.Decode("ᒽᓒᓖᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"));

			this.headersFormatStyle= new ScheduleFormatStyle(this,PredefinedStyle.Header);
			HeadersFormatStyle.SetIdentifier(EncodedStrings.Decode("ᒱᓎᓊᓍᓎᓛᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"));

			this.weekDaysBackgroundStyle=new ScheduleFormatStyle(this,PredefinedStyle.Day);
			this.weekDaysBackgroundStyle.SetIdentifier(EncodedStrings.Decode("ᓀᓎᓎᓔᒭᓊᓢᓜᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"));

			this.monthDaysFormatStyle=new ScheduleFormatStyle(this,PredefinedStyle.Day);
			this.monthDaysFormatStyle.SetIdentifier(EncodedStrings.Decode("ᒶᓘᓗᓝᓑᒭᓊᓢᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"));

			this.alternatingMonthDaysFormatStyle=new ScheduleFormatStyle(this,PredefinedStyle.AlternatingDay);
			this.alternatingMonthDaysFormatStyle.SetIdentifier(EncodedStrings.Decode("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒶᓘᓗᓝᓑᒭᓊᓢᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"));

            Date = DateTime.Today;
            Dates.SetDate(this._displayDate.Date);
			
			this.hourRanges=new ScheduleHourRangeCollection(this);
			this.workingHoursSchema=new WorkingHoursSchema(this,hourRanges);
		} 
		
        /// <summary>
        /// Gets schedule version as string.
        /// </summary>
        /// <returns>Schedule version</returns>
        public static string GetScheduleVersionString()
        {
            string ln = new Uri(typeof(Schedule).Assembly.EscapedCodeBase).LocalPath;
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(ln);

            return fvi.FileVersion;
        }
        private int GetClientRectangleMarginRight()
        {
            Rectangle ret = ClientRectangle;
            return ret.Width + ClientRectangle.Left;
        }
        private int GetClientRectangleMarginBottom()
        {
            Rectangle ret = ClientRectangle;
            return ret.Height + ClientRectangle.Top;
        }

        /// <summary>
        /// Gets the minute interval used in the control.
        /// </summary>
        [Browsable(false)]
        public int MinuteInterval
        {
            get
            {
                return slotMinutes;
            }
        }
        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (this.saveSettings && !this.DesignMode)
            {
                this.SaveComponentSettings();
            }
            // An open in-place editor is closed without keeping its text.
            this.CancelTextEdit();
            base.Dispose(disposing);
        }
		

		private void InitializeSelectedOwners()
		{
			this._selectedOwners = new ArrayList();
			foreach (ScheduleAppointmentOwner owner in owners)
			{
				if (owner.Visible)
					_selectedOwners.Add(owner);
			}
		}
		/// <summary>
		/// Gets a collection of the appointment owners that can be used to group appointments.
		/// </summary>
		/// <value>The owners.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         Browsable(false)]
		public ScheduleAppointmentOwnerCollection Owners
		{
			get{return owners;}
		}
		
		/// <summary>
		/// Gets the collection of appointments displayed in this schedule control.
		/// </summary>
		/// <value>The appointments.</value>
		[Browsable(false)]
		public ScheduleAppointmentCollection Appointments
		{
			get{return appointments;}
		}
		
		/// <summary>
		/// Gets the collection of recurrence appointments displayed in this schedule control.
		/// </summary>
		/// <value>The recurrence appointments.</value>
		[Browsable(false)]
		public RecurrenceAppointmentCollection RecurrenceAppointments
		{
			get{return this.recurrenceAppointments;}
		}

		/// <summary>
		/// Gets or sets the date the views show: the day of the day view, the week of the work-week and
		/// week views and the month of the month view. It is kept between MinDate and MaxDate.
		/// </summary>
		public DateTime Date
		{
			get{return _displayDate;}
			set
			{
				DateTime date = value.Date;
				if (date < this.minDate.Date)
					date = this.minDate.Date;
				if (date > this.maxDate.Date)
					date = this.maxDate.Date;
				if (this._displayDate != date || this.dates.Count == 0)
				{
					this._displayDate = date;
					this.SetViewDates();
					this.OnDatesChanged(EventArgs.Empty);
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// Fills Dates with the days the current view shows for Date: the date itself in the day, week and
		/// month views (which lay their days out from it), and the working days of its week in the
		/// work-week view.
		/// </summary>
		private void SetViewDates()
		{
			// Other days are shown: their appointments and hour ranges are fetched again.
			this.appointmentsChanged = true;
			this.hourLayoutChanged = true;
			this.layoutDate = this._displayDate;
			this.dates.ClearDates();
			if (this.previousView == ScheduleView.WorkWeek)
			{
				int offset = ((int)this._displayDate.DayOfWeek - (int)ScheduleUtility.ToDayOfWeek(this.FirstDayOfWeek) + 7) % 7;
				DateTime first = this._displayDate.AddDays(-offset);
				for (int i = 0; i < 7; i++)
				{
					DateTime day = first.AddDays(i);
					if ((ScheduleUtility.ToScheduleDayOfWeek(day.DayOfWeek) & this.workWeek) != 0)
						this.dates.AppendDate(day);
				}
			}
			if (this.dates.Count == 0)
				this.dates.AppendDate(this._displayDate);
		}

        /// <summary>
        /// Determines whether the Date property should be serialized.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDate()
		{
			return _displayDate!=DateTime.Today;
		}
        
        /// <summary>
        /// Resets the value of the Date property to the current date.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDate()
		{
			Date=DateTime.Today;
		}

		/// <summary>
		/// Represents the collection of the dates displayed by this Schedule
		/// </summary>
		/// <value></value>
		[Category("Dates/Times"),Description("Represents the collection of the dates displayed by this Schedule"),DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Editor("System.ComponentModel.Design.CollectionEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public DateCollection Dates
		{
			get {return this.dates;}
		}

		/// <summary>
		/// Gets the workingHourSchema.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),Browsable(false)]
		public WorkingHoursSchema WorkingHourSchema
		{
			get{return this.workingHoursSchema;}
		}

		/// <summary>
		/// Determines whether the Dates property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDates()
		{
			if (this.currentLayout != null)
				return false;
			return this.previousView==ScheduleView.DayView&&this.dates.Count>1;
		}

		/// <summary>
		/// Resets the value of the Dates property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDates()
		{
			this.dates=new Janus.Windows.Schedule.DateCollection(this);
			this.SetViewDates();
			this._layoutChanged = true;
			this.RedrawControls();
		}

		/// <summary>
		/// Determines whether the DayViewHourRange property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDayViewHourRange()
		{
			if (this.currentLayout != null)
				return false;
			return this.hourRanges.Count > 0;
		}

		/// <summary>
		/// Resets the value of the DayViewHourRange property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDayViewHourRange()
		{
			this.hourRanges.Clear();
			this.Invalidate();
		}

		/// <summary>
        /// Represents the collection of ScheduleHourRange object used to format the rows in the Schedule control.
		/// </summary>
		/// <value></value>
        [Browsable(false),Description("Represents the collection of ScheduleHourRange object used to format the rows in the Schedule control.")
        , Obsolete("This property is obsolete. Use WorkingHourSchema.WorkingHoursRange property instead.")]
        public ScheduleHourRangeCollection DayViewHourRanges
        {
            get { return this.hourRanges; }
        }

		private void Schedule_MouseDoubleClick(object sender, MouseEventArgs e)
		{	
			base.OnMouseDoubleClick(e);
		}
		private void Schedule_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseClick(e);
		}
		private void Schedule_DoubleClick(object sender, System.EventArgs e)
		{
			this.OnDoubleClick(e);
		}

		#region Mouse methods wrapper
		private void Schedule_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!this.DesignMode)
			{
				Point pos =Cursor.Position;
				pos = PointToClient(pos);
				MouseEventArgs args = new MouseEventArgs(e.Button,e.Clicks,pos.X,pos.Y,e.Delta);
				this.OnMouseDown(args);
			}
		}

		private void Schedule_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point pos =Cursor.Position;
			pos = PointToClient(pos);
			MouseEventArgs args = new MouseEventArgs(e.Button,e.Clicks,pos.X,pos.Y,e.Delta);
			this.OnMouseUp(args);
		}

		private void Schedule_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Point pos =Cursor.Position;
			pos = PointToClient(pos);
            DragEventArgs args = new DragEventArgs(e.Data,e.KeyState,pos.X,pos.Y,e.AllowedEffect,e.Effect);
			this.OnDragOver(args);
		}

		private void Schedule_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Point pos =Cursor.Position;
			pos = PointToClient(pos);
			DragEventArgs args = new DragEventArgs(e.Data,e.KeyState,pos.X,pos.Y,e.AllowedEffect,e.Effect);
			this.OnDragDrop(args);
		}
		private void Schedule_Click(object sender, System.EventArgs e)
		{
			this.OnClick(e);
		}
		private void Schedule_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Point pos =Cursor.Position;
			pos = PointToClient(pos);

			MouseEventArgs args = new MouseEventArgs(e.Button,e.Clicks,pos.X,pos.Y,e.Delta);
			this.OnMouseMove(args);
		}
		private void Schedule_DragLeave(object sender, System.EventArgs e)
		{
			Point pos =Cursor.Position;
			pos = PointToClient(pos);
			if (!ClientRectangle.Contains(pos))
				this.OnDragLeave(e);
		}
		private void Schedule_MouseLeave(object sender, System.EventArgs e)
		{
			Point pos =Cursor.Position;
			pos = PointToClient(pos);
			if (!ClientRectangle.Contains(pos))
				this.OnMouseLeave(e);
		}
		private void Schedule_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			this.OnKeyPress(e);
		}
		private void Schedule_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.OnKeyDown(e);
		}
		private void Schedule_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.OnKeyUp(e);
		}
		#endregion

		#region View
		/// <summary>
		/// Gets or sets the view of the control: day, work week, week or month.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(ScheduleView.DayView)]
		[Description("Specifies the view of the control.")]
		public ScheduleView View
		{
			get{return this.previousView;}
			set
			{
				if (!Enum.IsDefined(typeof(ScheduleView),value))
					throw new InvalidEnumArgumentException();

				if (this.previousView != value)
				{
					// An appointment edited in place keeps its text before the view changes.
					this.EndEdit();
					this.previousView = value;
					this.SetViewDates();
					this.OnDatesChanged(EventArgs.Empty);
					this.OnViewChanged(EventArgs.Empty);
					this.RedrawControls();
				}
			}
		}


		/// <summary>
		/// Specifies whether the Schedule should change its View property after clicking on the scroll button of the days.
		/// </summary>
		[Description("Specifies whether the Schedule should change its View property after clicking on the scroll button of the days."),DefaultValue(Janus.Windows.Schedule.TriState.Empty)]
		public Janus.Windows.Schedule.TriState ViewNavigationMode
		{
			get{return this._viewNavigationMode;}
			set
			{
				if (this._viewNavigationMode!=value)
				{
					this._viewNavigationMode=value;
				}
			}
		}
		
		/// <summary>
        /// Indicates whether a header for the weeks on month view should be displayed.
		/// </summary>
		[Description("Indicates whether a header for the weeks on month view should be displayed."),DefaultValue(Janus.Windows.Schedule.TriState.Empty)]
		public Janus.Windows.Schedule.TriState ShowWeekHeaders
		{
			get{return this._showWeekHeaders;}
			set
			{
				if (this._showWeekHeaders!=value)
				{
					this._showWeekHeaders=value;
					if (this.previousView==ScheduleView.MonthView)
						this.RedrawControls();
				}
			}
		}
		#endregion



		internal void InvalidateAll()
		{
			this.Invalidate(true);
		}

		internal ScheduleAppointment CreateAppointment(DateTime start, DateTime end, string text)
		{
			return this.CreateAppointmentInstance(start, end, text);
		}

		/// <summary>
		/// Creates the appointment object used by the control for the specified start, end and text.
		/// </summary>
		protected virtual ScheduleAppointment CreateAppointmentInstance(DateTime start, DateTime end, string text)
		{
			return new ScheduleAppointment(start, end, text);
		}
	}
}
