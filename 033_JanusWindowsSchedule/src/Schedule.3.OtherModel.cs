// Members moved here from Schedule.3.cs unchanged. Nothing outside them calls them, and they work on a
// third model of the days and appointments (ScheduleItem, _visuals, _col, _tabDays, ...) that exists in no part;
// the project leaves this file out of the build.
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
        private void UpdateDates(System.DateTime value)
        {
            int dayOfWeek1 = this.From(this.FirstDayOfWeek);
            dayOfWeek1--;
            int dayofweek = (int)value.DayOfWeek;
            int daysInAdvance = 6;
            if (dayofweek > dayOfWeek1)
                daysInAdvance = dayofweek - dayOfWeek1;
            else if (dayofweek == dayOfWeek1)
                daysInAdvance = 0;
            else
                daysInAdvance = 7 - (dayOfWeek1 - dayofweek);

            System.DateTime startdate = value.Date;

            if (startdate.AddDays(-daysInAdvance) < this.NormalizeDate(this.minDate))
            {
                this.Date = value.AddDays(1);
                return;
            }

            startdate = value.Date;
            System.DateTime date = startdate.AddDays(-daysInAdvance);
            System.DateTime enddate = date.AddDays(7);
            this.dates.Clear();
            while (date < enddate)
            {
                if ((JNSAF.GetDOW(date.DayOfWeek) & this.workWeek) != 0)
                {
                    if (!this.dates.Contains(date.Date))
                        this.dates.Add(date);
                }
                date = date.AddDays(1);
            }

            System.DateTime enddate1 = this.dates[this.dates.Count - 1];
            if (enddate1.Date > this.NormalizeMaxDate(this.maxDate))
            {
                System.DateTime startDate = this.dates[0];
                if (startDate.AddDays(-7) > this.NormalizeDate(this.Date))
                {
                    this.Date = this.Date.AddDays(-1);
                    return;
                }
            }
            //setting the public Date property without triggering DatePropertyChnaged
            this._date = this.dates[0];

            _datesUpdated = true;

            this.OnDatesChanged(EventArgs.Empty);
        }

        private bool ShouldChangeWorkWeek()
        {
            if (this.View == ScheduleView.DayView)
            {
                foreach (System.DateTime i in this.dates)
                {
                    if ((JNSAF.GetDOW(i.DayOfWeek) & this.workWeek) == 0)
                        return false;
                }
            }
            return false;
        }

        private void ReallocateAppointments()
        {
            if (!this.Created)
                return;

            int appHeight = _appHeight;

            foreach (ScheduleDay day in this.helper3)
            {
                day.NeedsVerticalScroll = false;
            }

            //reset all AppointmentVisuals
            foreach (AppointmentDrawer appVisual in this._visuals)
            {
                appVisual.Bounds = Rectangle.Empty;
                appVisual.ResetOffScreenState();
            }

            //when the dates changed, ask the appointment collection
            //for the appointments between the first and the last day
            if (this._allocationDates)
            {
                DateRange dr = new DateRange(this.helper3[0].Date, this.helper3[this.helper3.Count - 1].Date);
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

                ScheduleDay day = this.helper3[app.StartTime.Date];

                if (day == null || app.StartTime.Date < this.helper3[0].Date)
                    day = this.helper3[0];

                int x = day.Bounds.Left;
                int y = day.Bounds.Top + appHeight + 4;

                AppointmentDrawer vis = this.CreateMonthLayout(x, y, day, app, this.MonthFont, false);
                if (vis == null)
                    continue;
                vis.Bounds = new Rectangle(day.Bounds.Left + 4, vis.RowTop, 0, appHeight);

                if (vis.Date == app.StartTime.Date)
                    vis.ShowStart = true;
                else
                    vis.ContinuesBefore = true;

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

        private void ReallocateAppointments(AppointmentDrawer visual, ScheduleDay day)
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
                        visual.ShowEnd = false;

                        if (this.VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2010)
                            visual.Bounds.Width = this.ClientRectangle.Right - visual.Bounds.X + 8;
                        if (daynr >= this.helper3.Count)
                            break;
                        ScheduleDay tmpday = this.helper3[daynr];
                        int x = tmpday.Bounds.Left;
                        int y = tmpday.Bounds.Top + _appHeight + 4;

                        AppointmentDrawer tmp = this.CreateMonthLayout(x, y, tmpday, visual.Appointment, this.MonthFont, false);
                        if (tmp == null)
                            break;
                        Rectangle bounds = this.helper3[daynr].Bounds;
                        tmp.Bounds = new Rectangle(bounds.Left + 4, tmp.RowTop, 0, _appHeight);
                        tmp.ShowStart = false;
                        this.ReallocateAppointments(tmp, this.helper3[daynr]);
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
                        if (daynr < this.helper3.Count)
                        {
                            if (cur.DayOfWeek == DayOfWeek.Sunday || cur.DayOfWeek == DayOfWeek.Saturday)
                            {
                                ScheduleDay tmpday = this.helper3[daynr];

                                if (cur.DayOfWeek == DayOfWeek.Saturday)
                                {
                                    if ((visual.RowTop + _appHeight) <= tmpday.Bounds.Bottom)
                                    {
                                        // this saturday has enough space to allocate the appointment
                                        visual.Bounds.Width += dayWidth;
                                    }
                                    else
                                    {
                                        int x = tmpday.Bounds.Left;
                                        int y = tmpday.Bounds.Top + _appHeight + 4;

                                        AppointmentDrawer tmp;
                                        if (firstTime == true)
                                            tmp = visual;
                                        else
                                            tmp = this.CreateMonthLayout(x, y, tmpday, visual.Appointment, this.MonthFont, true);

                                        if (tmp != null)
                                        {
                                            tmp.Bounds = new Rectangle(tmpday.Bounds.Left + 4, tmp.RowTop, dayWidth - 8, _appHeight);

                                            tmp.ShowStart = false;
                                            visual.ShowEnd = false;
                                            if (tmpday.Date.AddDays(1) < visual.Appointment.EndTime)
                                            {
                                                tmp.ShowEnd = false;
                                            }

                                            if (visual.Appointment.StartTime.Date == tmpday.Date)
                                            {
                                                tmp.ShowStart = true;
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
                                            visual.ShowEnd = false;
                                            visual.ContinuesAfter = true;
                                        }
                                    }
                                }
                                else
                                {
                                    //may have several visuals if vertical appointments
                                    ScheduleDay nextday = this.helper3[daynr];
                                    int x = nextday.Bounds.Left;
                                    int y = nextday.Bounds.Top + _appHeight + 4;

                                    AppointmentDrawer tmp;
                                    if (firstTime == true)
                                    {
                                        tmp = visual;
                                    }
                                    else
                                    {
                                        tmp = this.CreateMonthLayout(x, y, nextday, visual.Appointment, this.MonthFont, true);
                                    }
                                    if (tmp != null)
                                    {
                                        tmp.Bounds = new Rectangle(nextday.Bounds.Left + 4, tmp.RowTop, dayWidth - 8, _appHeight);

                                        tmp.ShowStart = false;
                                        visual.ShowEnd = false;

                                        if (tmpday.Date.AddDays(1) < visual.Appointment.EndTime)
                                        {
                                            tmp.ShowEnd = false;
                                        }

                                        if (visual.Appointment.StartTime.Date == tmpday.Date)
                                        {
                                            tmp.ShowStart = true;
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
                                        visual.ShowEnd = false;
                                        visual.ContinuesAfter = true;
                                    }
                                }
                            }
                            else
                            {
                                if (cur.DayOfWeek == DayOfWeek.Monday && firstTime == false)
                                {
                                    ScheduleDay nextday = this.helper3[daynr];
                                    int x = nextday.Bounds.Left;
                                    int y = nextday.Bounds.Top + _appHeight + 4;

                                    AppointmentDrawer tmp;

                                    tmp = this.CreateMonthLayout(x, y, nextday, visual.Appointment, this.MonthFont, true);
                                    if (tmp != null)
                                    {
                                        tmp.Bounds = new Rectangle(nextday.Bounds.Left + 4, tmp.RowTop, 0, _appHeight);

                                        tmp.ShowStart = false;
                                        visual.ShowEnd = false;
                                        visual.ContinuesAfter = false;

                                        this.ReallocateAppointments(tmp, nextday);
                                        break;

                                    }

                                    visual.ShowEnd = false;
                                    visual.ContinuesAfter = true;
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

        private void ReallocateAppointmentsMonth(AppointmentDrawer visual, ScheduleDay day)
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
                visual.ShowStart = false;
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
                        visual.ShowEnd = false;

                        if (this.VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2010)
                            visual.Bounds.Width = this.ClientRectangle.Right - visual.Bounds.X + 8;

                        if (daynr >= this.helper3.Count)
                            break;
                        ScheduleDay tmpday = this.helper3[daynr];
                        int x = tmpday.Bounds.Left;
                        int y = tmpday.Bounds.Top + _appHeight + 4;

                        AppointmentDrawer tmp = this.CreateMonthLayout(x, y, tmpday, visual.Appointment, this.MonthFont, false);
                        if (tmp == null)
                            break;
                        Rectangle bounds = this.helper3[daynr].Bounds;
                        tmp.Bounds = new Rectangle(bounds.Left + 4, tmp.RowTop, 0, _appHeight);
                        tmp.ShowStart = false;
                        this.ReallocateAppointmentsMonth(tmp, this.helper3[daynr]);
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
                visual.ShowEnd = false;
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
    }
}
