// Members of 033 Schedule.cs, as the first commit holds them, written against a third model of the days and
// appointments (DateItem, DrawableItemCollection, the renaming host, ScrollTo, the time navigator items) that no
// part holds: InitializeControl, Dispose, Date and View, whose copies built in Schedule.cs set up and move 032's
// day, week and month views instead; ShowDateToolTip and IsViewNavigationEnabled, which nothing calls; and the
// Site override, which calls the designer's DesignHelper. The project leaves this file out of the build.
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
	public partial class Schedule : ScrollableBase, IScheduleFormatStyleOwner, IScheduleItemsOwner, IScheduleDrawingHost, IJanusXmlLayoutsSupport, ISupportInitialize, IWorkingHoursOwner, ITextBoxOwner, IPersistComponentSettings
	{
        /// <summary>
		/// Initializes the collections, format styles and default values of the control.
		/// </summary>
		private void InitializeControl()
		{
			//interval
			_iconFont=(Font) Control.DefaultFont.Clone();
			_interval=Janus.Windows.Schedule.Interval.ThirtyMinutes;

			_minuteInterval=60/(int)_interval;

			#region instantiate properties
			this._recurrenceAppointments=new Janus.Windows.Schedule.RecurrenceAppointmentCollection(this);
			this._allAppointments=new Janus.Windows.Schedule.ScheduleAppointmentCollection(this,_minuteInterval,true);
			this._dateAppointments=new Janus.Windows.Schedule.ScheduleAppointmentCollection(this,_minuteInterval,false);
			this._conditions = new Janus.Windows.Schedule.ScheduleFormatConditionCollection(this);
            this._fields = new ScheduleFieldCollection(this);
			this._storedFilters=new ScheduleStoredFilterCollection(this);
			this._owners = new Janus.Windows.Schedule.ScheduleAppointmentOwnerCollection(this);
			this._selectedAppointments=new ScheduleSelectedAppointments(this);
            this._scheduleLayouts =new ScheduleLayoutCollection(this);
			this._dates=new Janus.Windows.Schedule.DateCollection(this);


			this._viewType=Janus.Windows.Schedule.ScheduleView.DayView;
			this._previousView=Janus.Windows.Schedule.ScheduleView.DayView;
			#endregion


			this.InitializeAppointmentType();
			
			//adjust headers height
			this._headerHeight=2*_borderSize+ 10 + ClientRectangle.Top;

			this._nonWorkingHour = new TimeSpan(0,0,0);

			this._firstDayOfWeek=ScheduleDayOfWeek.Sunday;
			this._visibleDays=ScheduleDayOfWeek.Monday|ScheduleDayOfWeek.Tuesday|ScheduleDayOfWeek.Wednesday|ScheduleDayOfWeek.Thursday|ScheduleDayOfWeek.Friday;

			//init time navigator
			this._timeNavigatorItems = new DrawableItemCollection();
			//init the calendar days
			this.InitializeVisibleDays(true);
			//init appointments collection
			this._activeAppointments=new DrawableItemCollection();

			this._lastRange=new DateRange(DateTime.MinValue,DateTime.MinValue);
			
            this._dayStart = new TimeSpan(8, 0, 0);
			this._dayEnd =new TimeSpan(17,0,0);

			this._toolTipTimer = new Timer();
			this._toolTipTimer.Tick+=new EventHandler(OnToolTipTimerTick);

			this._settingsKey = EncodedStrings.Decode("");
			this._appointmentMargin = 4;

			this._hourBackgroundStyle = new ScheduleFormatStyle(this,PredefinedStyle.Hour);
			this._hourBackgroundStyle.Key = EncodedStrings.Decode("ᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ");
			
			this._alternatingHourBackgroundStyle = new ScheduleFormatStyle(this,PredefinedStyle.None);
			this._alternatingHourBackgroundStyle.Key = EncodedStrings.Decode("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ");

			this._alternatingWorkingHourBackgroundStyle = new ScheduleFormatStyle(this,PredefinedStyle.None);
			this._alternatingWorkingHourBackgroundStyle.Key = EncodedStrings.Decode("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ");

			this._workingHourBackgroundStyle = new ScheduleFormatStyle(this,PredefinedStyle.WorkHour);
			this._workingHourBackgroundStyle.Key = EncodedStrings.Decode("ᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ");

			this._selectedFormatStyle = new ScheduleFormatStyle(this,PredefinedStyle.Selected);
			this._selectedFormatStyle.Key = EncodedStrings.Decode("ᒼᓎᓕᓎᓌᓝᓎᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");

			this._selectedInactiveFormatStyle = new ScheduleFormatStyle(this,PredefinedStyle.SelectedInactive);
			this._selectedInactiveFormatStyle.Key = EncodedStrings.Decode("ᒼᓎᓕᓎᓌᓝᓎᓍᒲᓗᓊᓌᓝᓒᓟᓎᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");

			this._allDayAreaBackgroundStyle = new ScheduleFormatStyle(this,PredefinedStyle.AllDay);
			this._allDayAreaBackgroundStyle.Key = EncodedStrings.Decode("ᒪᓕᓕᒭᓊᓢᒪᓛᓎᓊᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ");

			this._appointmentsFormatStyle=new ScheduleFormatStyle(this,PredefinedStyle.Appointment);
			this._appointmentsFormatStyle.Key = EncodedStrings.Decode("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");

			this._timeNavigatorFormatStyle= new ScheduleFormatStyle(this,PredefinedStyle.TimeNavigator);
			this._timeNavigatorFormatStyle.Key = EncodedStrings.Decode("ᒽᓒᓖᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");

			this._headersFormatStyle= new ScheduleFormatStyle(this,PredefinedStyle.Header);
			HeadersFormatStyle.Key = EncodedStrings.Decode("ᒱᓎᓊᓍᓎᓛᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");

			this._dayViewFormatStyle=new ScheduleFormatStyle(this,PredefinedStyle.Day);
			this._dayViewFormatStyle.Key = EncodedStrings.Decode("ᓀᓎᓎᓔᒭᓊᓢᓜᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ");

			this._monthDaysFormatStyle=new ScheduleFormatStyle(this,PredefinedStyle.Day);
			this._monthDaysFormatStyle.Key = EncodedStrings.Decode("ᒶᓘᓗᓝᓑᒭᓊᓢᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");

			this._alternatingMonthDaysFormatStyle=new ScheduleFormatStyle(this,PredefinedStyle.AlternatingDay);
			this._alternatingMonthDaysFormatStyle.Key = EncodedStrings.Decode("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒶᓘᓗᓝᓑᒭᓊᓢᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");

            this._currentDate = this._displayDate.Add(this._dayStart);
            Date = DateTime.Today;
            Dates.SetDate(this._displayDate.Date);
			
			this._dayViewHourRanges=new ScheduleHourRangeCollection(this);
			this._workingHourSchema=new WorkingHoursSchema(this,_dayViewHourRanges);
			this._accessibilityRectangle = Janus.Windows.Schedule.OwnerDrawnArea.None;
		} 

		/// <summary>
		/// Shows or updates the tooltip with the date reached by scrolling.
		/// </summary>
		private void ShowDateToolTip() 
		{
            DateTime currentDate;
            int daysToAdd = (base.GetVerticalScrollBar().Value - _weekScrollDistance) * 7;
            try
            {
                currentDate = Date.AddDays(daysToAdd);
            }
            catch
            {
                currentDate = Date;
            }
            if (_scrollToolTip == null)
            {
                _scrollToolTip = new ScrollDateToolTip(this, currentDate, -1, Janus.Windows.Schedule.HiddenAppointmentMode.Manual);

                Point location = Cursor.Position;
                Graphics graphics = CreateGraphics();
                location = PointToClient(location);

                LabelFormatStyle format = new LabelFormatStyle(!UseCompatibleTextRendering);
                Size size = format.CalculateSize(graphics, currentDate.ToShortDateString(), Font, 0).ToSize();
                format.Close();
                size.Width += 2;
                size.Height += 2;
                Rectangle bounds =
                    new Rectangle(GetClientRectangleMarginRight() - size.Width - 5, location.Y, size.Width, size.Height);
                _scrollToolTip.Bounds =
                    bounds;
                _scrollToolTip.Show(true);

                graphics.Dispose();
                graphics = null;

                Controls.Add(_scrollToolTip);
            }
            else
            {
                _scrollToolTip.DisplayDate = currentDate;
                _scrollToolTip.Invalidate();
            }
		}

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (this._saveSettings && !this.DesignMode)
            {
                this.SaveComponentSettings();
            }
            if (_tlTip != null) { _tlTip.Dispose(); _tlTip = null; }
            if (_toolTipTimer != null)
            {
                _toolTipTimer.Stop();
                _toolTipTimer.Tick -= new EventHandler(OnToolTipTimerTick);
                _toolTipTimer.Dispose();
                _toolTipTimer = null;
            }
            //
            this.FinalizeAppointmentType();

            if (_renamingHost != null && !_renamingHost.IsDisposed)
                this.HideInnerControl(this._renamingHost, true);
            if (_timer != null)
            {
                try
                {
                    _timer.Enabled = false;
                    _timer.Tick -= new EventHandler(OnTimerTick);
                    _timer.Dispose();
                    _timer = null;
                }
                catch { }
            }

            //attempt to free up memory
            if (disposing && imageResizer != null)
                imageResizer.Dispose();
            base.Dispose(disposing);
        }

		/// <summary>
		/// Represents the first visible date in the control
		/// </summary>
		/// <value></value>
		[Localizable(true),Category("Dates/Times"),Description("Represents the first visible date in the control")]
		public DateTime Date
		{
			get{return _displayDate;}
			set
			{
				if (this._displayDate != value.Date)
				{
					if (!this.OnDatesChanging())
						return;

					if (this._toolTip != null)
					{
                        this._toolTip.Close();
						this._toolTip = null;
					}
					DateTime oldDate = this._displayDate;
					this._displayDate = value.Date;
                    this._displayDate = this.NormalizeDate(this._displayDate);
					if (this.View == ScheduleView.DayView)
					{
						this._dates.ClearDates();
						this.Dates.SetDate(this._displayDate.Date);
                        this._flagDateChanged = true;
                        this._isExecutingDatesChanged = true;
                        this.OnDatesChanged(EventArgs.Empty);
                        this._flagDateChanged = false;
						this.AttemptToChangeView();
					}
					else if (this.View == ScheduleView.WorkWeek)
						this.UpdateVisibleDates();
					else
					{	
						//scroll to the day of the specified date
						int days = (int)((_displayDate.Ticks- oldDate.Ticks)/(TimeSpan.TicksPerDay*7));
						this._weekScrollDistance += days;
						ScheduleScrollBar scrollBar = base.GetVerticalScrollBar();
						scrollBar.Value = scrollBar.Value + days;
						this.UpdateVisibleDates();
					}
					if (this.View != ScheduleView.DayView)
						this.AttemptToChangeView();
					_layoutChanged = true;
					this.RefreshUI();
				}
			}		
		}

		/// <summary>
		/// Specifies the style used to display dates in a Schedule control.
		/// </summary>
		[Category("Appearance"),Description("Specifies the style used to display dates in a Schedule control."),DefaultValue(Janus.Windows.Schedule.ScheduleView.DayView)]
		public ScheduleView View
		{
			get{return this._previousView;}
			set
			{
				if (!Enum.IsDefined(typeof(ScheduleView),value))
					throw new InvalidEnumArgumentException();

				if (this._previousView != value)
				{
					this._isExecutingDatesChanged = true;
					if (!this.OnDatesChanging())
						return;

					//redraw the whole schedule control
					this.Invalidate(true);

					//reset the bounds of the day items to force their recalculation
					foreach (DateItem dailyItem in this._dayItems)
						dailyItem.BoundingRectangle = Rectangle.Empty;

					#region Special actions when changing from/to day view mode

					if (this._viewType==ScheduleView.DayView)
					{
						if (this._renamingHost!=null)
						{
							this.HideInnerControl(this._renamingHost,true);
                            this._renamingHost.Dispose();
							this._renamingHost = null;
                            this.Controls.Remove(this._renamingHost);

							this.UpdateOwnerVisibility();
						}

						ScheduleAppointmentComparer comparer  = new ScheduleAppointmentComparer();

						this._allAppointments.InnerItems.Sort(comparer);

                        DateTime scrollTarget = _lastRange.Start;
                        scrollTarget = scrollTarget.Date;
                        _currentDate = scrollTarget;
                        _lastTopDate = scrollTarget;
                        //scroll to the range containing the current date
                        if ((value == ScheduleView.WeekView) || (value == ScheduleView.MonthView))
                        {
                            if (_lastRange.End.Date != scrollTarget || _lastRange.End.TimeOfDay != TimeSpan.Zero)
                                this.ScrollTo(new DateRange(scrollTarget, this._lastRange.End.Date.AddDays(1.0)));
                            else
                                this.ScrollTo(new DateRange(scrollTarget, this._lastRange.End.Date));
                        }
                        else
                        {
                            _currentDate = _currentDate.Add(_lastRange.Start.TimeOfDay);
                            _lastTopDate = _currentDate;
                            this.ScrollTo(new DateRange(scrollTarget, scrollTarget.AddMinutes(this._minuteInterval)));
                        }
					}
					else
					{
						//adjust the date to be between the available days if necessary
						if (this._displayDate<this._min.Date)
							this._displayDate=this._min.Date;
						if (this._displayDate>this._max.Date)
							this._displayDate=this._max.Date;

						//adjust the start of the visible rows from midnight to the start of day hour
						ScheduleAppointmentTimeComparer comparer  = new ScheduleAppointmentTimeComparer();

						this._allAppointments.InnerItems.Sort(comparer);

						DateTime scrollTarget = this._lastRange.Start.Date.Add(_dayStart);
						_currentDate = scrollTarget;
						_lastTopDate = scrollTarget;
						this.ScrollTo(new DateRange(scrollTarget,scrollTarget.AddMinutes(this._minuteInterval)));
					}
					this.RecalculateLayout();
					if (value == ScheduleView.DayView || value == ScheduleView.WeekView) 
						this._dates.ClearDates();
					#endregion
					if(value == ScheduleView.WorkWeek)
					{
						_isWorkWeek = true;
						value = ScheduleView.DayView;
						this._previousView = ScheduleView.WorkWeek;
						_layoutChanged = true;
						this._refreshVisibleDays = true;
                        this._viewType = value;
                        this.SynchronizeDatesToGrid(_displayDate);
					}
					else
					{
						_isWorkWeek = false;
						this._previousView = value;
					}

					this._viewType=value;
					//
					EventArgs args = new EventArgs();
					_layoutChanged = true;
					this.InitializeAppointmentType();
					this.RefreshUI();
					if (this._viewType != ScheduleView.DayView)
						this.UpdateVisibleDates();
					else if (this._previousView == ScheduleView.DayView)
					{
						this._dates.SetDate(this._displayDate);
						this.UpdateRenamingHost();
					}
		
					this.OnViewChanged(args);
					this.AttemptToChangeView();
				}
			}
		}

        /// <summary>
        /// Gets or sets the site of the control.
        /// </summary>
        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                base.Site = value;
                if (this.DesignMode == true)
                    DesignHelper.AcceptVisualStyle();
            }
        }

		internal bool IsViewNavigationEnabled
		{
			get
			{
				if (this._timeNavigatorItems != null && this._timeNavigatorItems.Count > 1)
				{
					if (this._viewNavigationMode == Janus.Windows.Schedule.TriState.True)
						return true;
					if (this._viewNavigationMode == Janus.Windows.Schedule.TriState.Empty && this.IsDefaultViewNavigation())
						return true;
				}
				return false;
			}
		}
	}
}
