// Members of 033 Schedule.ViewSettingsAndQueries.cs, as the first commit holds them, that work on a third model of the days and
// appointments (ScheduleItem, AppointmentVisual, _visuals, _col, _days, _dates, ...) that exists in no part:
// the selected/focused day and appointment, UpdateDates and ShouldChangeWorkWeek, the appointment allocation of
// the week and month views, and Reset. IsValidRange, DateRange and WorkWeek stand here in their first form too;
// the copies built in Schedule.ViewSettingsAndQueries.cs read 032's fields instead, and WorkWeek no longer calls UpdateDates. The two
// EnsureVisible methods scroll that model's day tabs; the ones built in Schedule.ViewSettingsAndQueries.cs scroll 032's day view.
// Nothing outside this file calls the other members; the project leaves this file out of the build.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Schedule
{
    public partial class Schedule : ScrollableBase
    {
        #region Selected Day

        internal ScheduleItem _SelectedDay
        {
            get { return _selectedDay; }
            set
            {
                if (_selectedDay != value)
                {
                    if (_selectedDay != null)
                        _selectedDay.IsSelected = false;

                    _selectedDay = value;

                    if (_selectedDay != null)
                    {
                        _selectedDay.IsSelected = true;
                        this.SetCursor(null);
                    }

                    this.Invalidate(true);
                }
            }
        }
        #endregion

        #region Focused Day

        internal ScheduleItem _FocusedDay
        {
            get { return this._focusedDay; }
            set
            {
                if (this._focusedDay != value)
                {
                    if (this._focusedDay != null)
                        this._focusedDay.IsFocused = false;

                    this._focusedDay = value;

                    if (this._focusedDay != null)
                    {
                        this._focusedDay.IsFocused = true;
                    }

                    this.Invalidate(true);
                }
            }
        }
        #endregion

        #region Selected Appointment

        internal ScheduleItem _SelectedAppointment
        {
            get { return _selectedAppointment; }
            set
            {
                if (_selectedAppointment != value)
                {
                    if (_selectedAppointment != null)
                        _selectedAppointment.IsSelected = false;

                    _selectedAppointment = value;

                    if (_selectedAppointment != null)
                    {
                        _selectedAppointment.IsSelected = true;
                        this.SetCursor(null);
                    }

                    this.Invalidate(true);
                }
            }
        }
        #endregion

        #region DateRange

        private void UpdateDates(System.DateTime value)
        {
            int firstDayOfWeek = this.From(this.FirstDayOfWeek);
            firstDayOfWeek--;
            int dayofweek = (int)value.DayOfWeek;
            int daysInAdvance = 6;
            if (dayofweek > firstDayOfWeek)
                daysInAdvance = dayofweek - firstDayOfWeek;
            else if (dayofweek == firstDayOfWeek)
                daysInAdvance = 0;
            else
                daysInAdvance = 7 - (firstDayOfWeek - dayofweek);

            System.DateTime startdate = value.Date;

            if (startdate.AddDays(-daysInAdvance) < this.NormalizeDate(this._minDate))
            {
                this.Date = value.AddDays(1);
                return;
            }

            startdate = value.Date;
            System.DateTime date = startdate.AddDays(-daysInAdvance);
            System.DateTime enddate = date.AddDays(7);
            this._dates.Clear();
            while (date < enddate)
            {
                if ((ScheduleHelper.From(date.DayOfWeek) & this.workWeek) != 0)
                {
                    if (!this._dates.Contains(date.Date))
                        this._dates.Add(date);
                }
                date = date.AddDays(1);
            }

            System.DateTime enddate1 = this._dates[this._dates.Count - 1];
            if (enddate1.Date > this.NormalizeMaxDate(this._maxDate))
            {
                System.DateTime startDate = this._dates[0];
                if (startDate.AddDays(-7) > this.NormalizeDate(this.Date))
                {
                    this.Date = this.Date.AddDays(-1);
                    return;
                }
            }
            //setting the public Date property without triggering DatePropertyChnaged
            this._date = this._dates[0];

            _datesUpdated = true;

            this.OnDatesChanged(EventArgs.Empty);
        }

        private bool ShouldChangeWorkWeek()
        {
            if (this.View == ScheduleView.DayView)
            {
                foreach (System.DateTime i in this._dates)
                {
                    if ((ScheduleHelper.From(i.DayOfWeek) & this.workWeek) == 0)
                        return false;
                }
            }
            return false;
        }

        public bool IsValidRange()
        {
            System.DateTime previousValue = this._dates[0];

            for (int i = 1; i < this._dates.Count; i++)
            {
                System.DateTime currentvalue = this._dates[i];
                if (currentvalue != previousValue.AddDays(1))
                    return false;

                previousValue = previousValue.AddDays(1);
            }

            return true;
        }

        /// <summary>
        /// Gets the current date range displayed by the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DateRange DateRange
        {
            get { return _dates.Count > 0 ? new DateRange(_dates[0], _dates[_dates.Count - 1]) : new DateRange(DateTime.MinValue, DateTime.MinValue); }
        }
        #endregion

        private void ReallocateAppointments()
        {
            if (!this.Created)
                return;

            int appHeight = _appHeight;

            foreach (ScheduleDay day in this._days)
            {
                day.NeedsVerticalScroll = false;
            }

            //reset all AppointmentVisuals
            foreach (AppointmentVisual appVisual in this._visuals)
            {
                appVisual.Bounds = Rectangle.Empty;
                appVisual.NeedsUpdate();
            }

            //when the dates changed, ask the appointment collection
            //for the appointments between the first and the last day
            if (this._allocationDates)
            {
                DateRange dr = new DateRange(this._days[0].Date, this._days[this._days.Count - 1].Date);
                if (this.HasEvents || this.CurrentOwner != null)
                {
                    this._appCollection = this._col.BetweenDates(dr, true, this._filterFlags);
                }
                else
                {
                    this._appCollection = this._col.BetweenDates(dr, true);
                }
                _allocationDates = false;
            }
            else
            {
                this.UpdateAppointments();
            }

            foreach (ScheduleAppointment app in this._appCollection)
            {

                ScheduleDay day = this._days[app.StartTime.Date];

                if (day == null || app.StartTime.Date < this._days[0].Date)
                    day = this._days[0];

                int x = day.Bounds.Left;
                int y = day.Bounds.Top + appHeight + 4;

                AppointmentVisual vis = this.AllocateAppointment(x, y, day, app, this.MonthFont, false);
                if (vis == null)
                    continue;
                vis.Bounds = new Rectangle(day.Bounds.Left + 4, vis.Top, 0, appHeight);

                if (vis.Date == app.StartTime.Date)
                    vis.IsShowDate = true;
                else
                    vis.IsContinued = true;

                this.ReallocateAppointmentsMonth(vis, day);

                //if the current visual is already selected 
                //let 's draw it selected 
                if (this.SelectedAppointment != null && this.SelectedAppointment.InternalReference == vis.Appointment)
                {
                    Graphics g = this.CreateGraphics();
                    try
                    {
                        vis.Draw(g, this.SelectedAppointment);
                    }
                    finally
                    {
                        g.Dispose();
                    }
                }

            }

            this.DistributeVisuals();

            this.Calculate(0);

            this.RepositionControls();

            this._needsUpdate = false;

        }

        private void ReallocateAppointments(AppointmentVisual visual, ScheduleDay day)
        {
            int daynr = day.Index;
            int dayWidth = day.Bounds.Width;
            System.DateTime cur = day.Date;
            int lastDayIndex = 6;

            if (this._workingFirstDay == ScheduleDayOfWeek.Monday)
                lastDayIndex++;

            bool firstTime = true;

            if (visual.Appointment.StartTime.Date.AddDays(1) < visual.Appointment.EndTime)
            {
                int index = day.WeekIndex;
                while (true)
                {
                    if (index > lastDayIndex)
                    {
                        //the appointment continues on the next row
                        visual.IsShowEndDate = false;

                        if (this.VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2010)
                            visual.Bounds.Width = this.ClientRectangle.Right - visual.Bounds.X + 8;
                        if (daynr >= this._days.Count)
                            break;
                        ScheduleDay tmpday = this._days[daynr];
                        int x = tmpday.Bounds.Left;
                        int y = tmpday.Bounds.Top + _appHeight + 4;

                        AppointmentVisual tmp = this.AllocateAppointment(x, y, tmpday, visual.Appointment, this.MonthFont, false);
                        if (tmp == null)
                            break;
                        Rectangle bounds = this._days[daynr].Bounds;
                        tmp.Bounds = new Rectangle(bounds.Left + 4, tmp.Top, 0, _appHeight);
                        tmp.IsShowDate = false;
                        this.ReallocateAppointments(tmp, this._days[daynr]);
                        if (this.VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2010)
                        {
                            tmp.Bounds.X = tmp.Bounds.X - 4;
                            tmp.Bounds.Width = tmp.Bounds.Width + 4;
                        }

                        break;
                    }
                    else
                    {
                        //appointment continues
                        if (daynr < this._days.Count)
                        {
                            if (cur.DayOfWeek == DayOfWeek.Sunday || cur.DayOfWeek == DayOfWeek.Saturday)
                            {
                                ScheduleDay tmpday = this._days[daynr];

                                if (cur.DayOfWeek == DayOfWeek.Saturday)
                                {
                                    if ((visual.Top + _appHeight) <= tmpday.Bounds.Bottom)
                                    {
                                        // this saturday has enough space to allocate the appointment
                                        visual.Bounds.Width += dayWidth;
                                    }
                                    else
                                    {
                                        int x = tmpday.Bounds.Left;
                                        int y = tmpday.Bounds.Top + _appHeight + 4;

                                        AppointmentVisual tmp;
                                        if (firstTime == true)
                                            tmp = visual;
                                        else
                                            tmp = this.AllocateAppointment(x, y, tmpday, visual.Appointment, this.MonthFont, true);

                                        if (tmp != null)
                                        {
                                            tmp.Bounds = new Rectangle(tmpday.Bounds.Left + 4, tmp.Top, dayWidth - 8, _appHeight);

                                            tmp.IsShowDate = false;
                                            visual.IsShowEndDate = false;
                                            if (tmpday.Date.AddDays(1) < visual.Appointment.EndTime)
                                            {
                                                tmp.IsShowEndDate = false;
                                            }

                                            if (visual.Appointment.StartTime.Date == tmpday.Date)
                                            {
                                                tmp.IsShowDate = true;
                                            }

                                            if (this.SelectedAppointment != null && this.SelectedAppointment.InternalReference == tmp.Appointment)
                                            {
                                                Graphics g = this.CreateGraphics();
                                                try
                                                {
                                                    tmp.Draw(g, this.SelectedAppointment);
                                                }
                                                finally
                                                {
                                                    g.Dispose();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            visual.IsShowEndDate = false;
                                            visual.IsTruncated = true;
                                        }
                                    }
                                }
                                else
                                {
                                    //may have several visuals if vertical appointments
                                    ScheduleDay nextday = this._days[daynr];
                                    int x = nextday.Bounds.Left;
                                    int y = nextday.Bounds.Top + _appHeight + 4;

                                    AppointmentVisual tmp;
                                    if (firstTime == true)
                                    {
                                        tmp = visual;
                                    }
                                    else
                                    {
                                        tmp = this.AllocateAppointment(x, y, nextday, visual.Appointment, this.MonthFont, true);
                                    }
                                    if (tmp != null)
                                    {
                                        tmp.Bounds = new Rectangle(nextday.Bounds.Left + 4, tmp.Top, dayWidth - 8, _appHeight);

                                        tmp.IsShowDate = false;
                                        visual.IsShowEndDate = false;

                                        if (tmpday.Date.AddDays(1) < visual.Appointment.EndTime)
                                        {
                                            tmp.IsShowEndDate = false;
                                        }

                                        if (visual.Appointment.StartTime.Date == tmpday.Date)
                                        {
                                            tmp.IsShowDate = true;
                                        }

                                        if (this.SelectedAppointment != null && this.SelectedAppointment.InternalReference == tmp.Appointment)
                                        {
                                            Graphics g = this.CreateGraphics();
                                            try
                                            {
                                                tmp.Draw(g, this.SelectedAppointment);
                                            }
                                            finally
                                            {
                                                g.Dispose();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        visual.IsShowEndDate = false;
                                        visual.IsTruncated = true;
                                    }
                                }
                            }
                            else
                            {
                                if (cur.DayOfWeek == DayOfWeek.Monday && firstTime == false)
                                {
                                    ScheduleDay nextday = this._days[daynr];
                                    int x = nextday.Bounds.Left;
                                    int y = nextday.Bounds.Top + _appHeight + 4;

                                    AppointmentVisual tmp;

                                    tmp = this.AllocateAppointment(x, y, nextday, visual.Appointment, this.MonthFont, true);
                                    if (tmp != null)
                                    {
                                        tmp.Bounds = new Rectangle(nextday.Bounds.Left + 4, tmp.Top, 0, _appHeight);

                                        tmp.IsShowDate = false;
                                        visual.IsShowEndDate = false;
                                        visual.IsTruncated = false;

                                        this.ReallocateAppointments(tmp, nextday);
                                        break;

                                    }

                                    visual.IsShowEndDate = false;
                                    visual.IsTruncated = true;
                                }
                                else
                                {
                                    visual.Bounds.Width += dayWidth;
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    firstTime = false;
                    daynr++;
                    index++;
                    cur = cur.AddDays(1);
                    if (cur >= visual.Appointment.EndTime)
                        break;
                }
            }
            else
            {
                visual.Bounds.Width += dayWidth;
            }

            visual.Bounds.Width -= 8;
        }

        private void ReallocateAppointmentsMonth(AppointmentVisual visual, ScheduleDay day)
        {
            if (this.View == ScheduleView.MonthView && this.AllowVerticalAppointments)
            {
                this.ReallocateAppointments(visual, day);
                return;
            }

            int daynr = day.Index;
            int dayWidth = day.Bounds.Width;
            System.DateTime cur = day.Date;

            if (visual.Appointment.StartTime.Date < this.DateRange.Start)
            {
                visual.IsShowDate = false;
            }

            if (visual.Appointment.StartTime.Date == visual.Appointment.EndTime.Date)
            {
                visual.Bounds.Width = dayWidth;
            }
            else
            {
                int max = 7;

                int index = day.WeekIndex;
                while (true)
                {

                    if (index > max)
                    {
                        //the appointment continues on the next row
                        visual.IsShowEndDate = false;

                        if (this.VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2010)
                            visual.Bounds.Width = this.ClientRectangle.Right - visual.Bounds.X + 8;

                        if (daynr >= this._days.Count)
                            break;
                        ScheduleDay tmpday = this._days[daynr];
                        int x = tmpday.Bounds.Left;
                        int y = tmpday.Bounds.Top + _appHeight + 4;

                        AppointmentVisual tmp = this.AllocateAppointment(x, y, tmpday, visual.Appointment, this.MonthFont, false);
                        if (tmp == null)
                            break;
                        Rectangle bounds = this._days[daynr].Bounds;
                        tmp.Bounds = new Rectangle(bounds.Left + 4, tmp.Top, 0, _appHeight);
                        tmp.IsShowDate = false;
                        this.ReallocateAppointmentsMonth(tmp, this._days[daynr]);
                        if (this.VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2010)
                        {
                            tmp.Bounds.X = tmp.Bounds.X - 4;
                            tmp.Bounds.Width = tmp.Bounds.Width + 4;
                        }
                        break;
                    }

                    //appointment continues
                    cur = cur.AddDays(1);
                    daynr++;
                    index++;
                    visual.Bounds.Width += dayWidth;

                    if (this.SelectedAppointment != null && this.SelectedAppointment.InternalReference == visual.Appointment)
                    {
                        Graphics g = this.CreateGraphics();
                        try
                        {
                            visual.Draw(g, this.SelectedAppointment);
                        }
                        finally
                        {
                            g.Dispose();
                        }
                    }

                    if (cur >= visual.Appointment.EndTime)
                        break;
                }
            }
            visual.Bounds.Width -= 8;

            if (visual.Appointment.EndTime.Date > this.DateRange.End.Date.AddDays(1))
            {
                visual.IsShowEndDate = false;
            }
        }

        public ScheduleDayOfWeek WorkWeek
        {
            get { return this.workWeek; }
            set
            {
                if (this.workWeek != value)
                {
                    if (value == 0)
                        throw new System.ArgumentException();

                    this.workWeek = value;
                    if (this._allocateDatesNow)
                    {
                        this.UpdateDates(this._date);
                        this._allocationDates = true;
                    }
                    this.RedrawControls();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            this._images.Clear();
            this._appo.Clear();
            this._AppointmentGroups.Clear();
            this.FilterCondition = null;
            this._categoryNames.Clear();
            this.CategoryColor.Reset();
            this.AppAlternatingBackgroundColor.Reset();
            this.AppBackgroundColor.Reset();
            this.AppForeColor.Reset();
            this.TodayVisualBackgroundColor.Reset();
            this.TodayVisualForeColor.Reset();
            this.ScheduleDayFirstHalfBackColor.Reset();
            this.ScheduleDaySecondHalfBackColor.Reset();
            this.ScheduleDayBackColor.Reset();
            this.ScheduleDayWeekendBackColor.Reset();
            this.ActiveAppointmentBackColor.Reset();
            this.ActiveAppointmentForeColor.Reset();
            this.HourBackColor.Reset();

            this.RedrawControls();
        }

        #region EnsureVisible(DateTime date)
        /// <summary>
        /// EnsureVisible looks for the date supplied as a parameter and sets the relevant controls
        /// to display it.
        /// </summary>
        /// <param name="date"></param>
        public void EnsureVisible(System.DateTime date, ScheduleAppointmentOwner owner)
        {
            if (this._layoutNeedsUpdate == true)
            {
                this.RepositionControls(null);
            }
            //start with the current date if not displayed
            //jump to the new date

            if (!this._dates.Contains(date.Date))
            {
                if (this.Date.Date != date.Date)
                {
                    this.Date = date;
                    this.RepositionControls(null);

                }
            }

            //now if the argument has hours too
            //make sure the view is scrolled down so
            //the hours matches

            if (this.View == ScheduleView.DayView)
            {
                int value = ((int)date.TimeOfDay.TotalMinutes - (this.dayStartHour * 60)) / this._minute;
                int pageSize = (this.ClientRectangle.Height - this.yheadheight) / _appHeight;
                if (this._verticalScroll != null)
                {
                    int maximum = this._verticalScroll.Value + pageSize;
                    if (value < this._verticalScroll.Value || value >= maximum)
                    {
                        base.BaseVerticalScrollBar.Value = value;
                    }
                }
                else
                {
                    this.TopVisibleHour = value;
                }

                if (this.DaysPerPage > 0)
                {
                    ScheduleDay selectedday = null;

                    if (this.HasEvents && owner != null)
                    {
                        selectedday = this.GetDay(date, owner);
                    }
                    else
                    {
                        selectedday = this.SelectDay(date);
                    }

                    if (selectedday != null && (selectedday.Index < this.FirstDayVisible || selectedday.Index > this.FirstDayVisible + this.DaysPerPage - 1))
                    {
                        base.BaseHorizontalScrollBar.Value = selectedday.Index;
                    }
                }
            }
            else
            {
                if (this.HasEvents && owner != null)
                {
                    this.CurrentOwner = owner;
                }
            }
        }

        public void EnsureVisible(ScheduleAppointment appointment)
        {
            if (appointment == null)
                return;

            this.EnsureVisible(appointment.StartTime, this.GetOwner(appointment.Category));

            //if appointment is all day it is displayed in the all-day area
            if (appointment.Duration.TotalDays >= 1 && this.View == ScheduleView.DayView)
            {
                if (this._tabDays != null)
                    this._tabDays.ShowAllDay(appointment);
            }
        }
        #endregion
    }
}
