/*
 * Holds the view settings of the schedule control and a few appointment queries: colors, per-view
 * fonts, working days and hours, the visible hour range, row height and scrolling a date into
 * view. Most setters compare the new value with the stored one. Only on a change do they store it
 * and call RedrawControls, and often only when the current View is the view the setting affects.
 * Font and RowHeight changes go through UpdateCalendarRowHeight, which derives _appHeightConstant
 * and _appHeight from the current view's font, the image list and the visual style. An unset font
 * falls back to the parent's font, and ShouldSerialize/Reset pairs keep non-default values apart
 * from defaults for the designer.
 */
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
        #region Background Color

        /// <summary>
        /// Reads and writes straight through to the base property. Declaring it here puts it next
        /// to ShouldSerializeBackColor and ResetBackColor, which treat SystemColors.Window as the
        /// default.
        /// </summary>
        public new Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }
        /// <summary>
        /// The active color scheme's text color applies only while ForeColor is still
        /// SystemColors.ControlText. Any other explicit ForeColor wins over the scheme, and without
        /// a scheme the base ForeColor is returned.
        /// </summary>
        internal Color _ControlTextColor
        {
            get
            {
                if (ForeColor == SystemColors.ControlText && this.GetActiveColorScheme() != null)
                    return this.GetActiveColorScheme().ControlTextColor;
                else
                    return base.ForeColor;
            }
        }
        /// <summary>
        /// Same rule as _ControlTextColor for the background. The scheme's WindowColor is used only
        /// while BackColor equals SystemColors.Window, which is when ShouldSerializeBackColor
        /// returns false.
        /// </summary>
        internal Color _WindowColor
        {
            get
            {
                if (!ShouldSerializeBackColor() && this.GetActiveColorScheme() != null)
                    return this.GetActiveColorScheme().WindowColor;
                else
                    return BackColor;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            return !BackColor.Equals(SystemColors.Window);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            this.BackColor = SystemColors.Window;
        }
        #endregion


        #region DateRange

        /// <summary>
        /// True when dates holds consecutive calendar days in order, starting from dates[0]. For
        /// example, days d, d+1, d+2 pass, while d, d+2 fails at i = 1. A single date skips the
        /// loop and returns true.
        /// </summary>
        public bool IsValidRange()
        {
            System.DateTime previousValue = this.dates[0];

            for (int i = 1; i < this.dates.Count; i++)
            {
                System.DateTime currentvalue = this.dates[i];
                if (currentvalue != previousValue.AddDays(1))
                    return false;

                // Stepping previousValue by one day matches setting it to currentvalue, because
                // the check above has just shown they are equal.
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
            // Built from the first and last entries of dates, so it follows list order and not the
            // smallest and largest value. With no dates, both ends are DateTime.MinValue. Each
            // read creates a new DateRange.
            get { return dates.Count > 0 ? new DateRange(dates[0], dates[dates.Count - 1]) : new DateRange(DateTime.MinValue, DateTime.MinValue); }
        }
        #endregion

        #region MonthFont/WeekFont/DayFont Colors

        /// <summary>
        /// Fonts are compared by reference, so assigning a different Font instance with the same
        /// face and size still counts as a change. Unlike the public fonts, this one does not
        /// recompute row height, and it redraws only in day view.
        /// </summary>
        internal Font DayHeaderFont
        {
            get { return this._dayHeaderFont; }
            set
            {
                if (this._dayHeaderFont != value)
                {
                    this._dayHeaderFont = value;
                    if (View == ScheduleView.DayView)
                        this.RedrawControls();
                }
            }
        }

        [Localizable(true)]
        [Category("Fonts")]
        [Description("The font of the text displayed by the Schedule and the appointments on month view")]
        public Font MonthFont
        {
            // While no font is set, the font of the control returned by
            // ScheduleHelper.GetControlParent is used, or Control.DefaultFont if there is none. So
            // the getter never hands back the null held in _MonthFont.
            get
            {
                if (this._MonthFont == null)
                {
                    Control parentControl = ScheduleHelper.GetControlParent(this);
                    if (parentControl == null)
                        return Control.DefaultFont;
                    return parentControl.Font;
                }
                return this._MonthFont;
            }

            set
            {
                if (this._MonthFont != value)
                {
                    this._MonthFont = value;
                    // The recalculation uses the font of the current view, so changing MonthFont
                    // while in day view leaves the row height driven by DayFont.
                    this.UpdateCalendarRowHeight();
                    if (View == Janus.Windows.Schedule.ScheduleView.MonthView)
                        this.RedrawControls();

                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMonthFont()
        {
            // Only an explicitly assigned font is persisted. One inherited from the parent is not.
            return _MonthFont != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMonthFont()
        {

            // Clearing the field makes the getter fall back to the parent font again, and the
            // setter recomputes row height.
            this.MonthFont = null;
        }
        #endregion

        #region Work Week
        [Category("Dates/Times"),
        Description("Indicates the working days of the week"),
        Localizable(true),
        Editor(typeof(FlagsEnumEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday),
        TypeConverter(typeof(FlagsEnumConverter))]
        public ScheduleDayOfWeek WorkWeek
        {
            get { return this.workWeek; }
            set
            {
                if (this.workWeek != value)
                {
                    // At least one working day flag must be set. The zero check runs only when the
                    // value differs from the current one.
                    if (value == 0)
                        throw new System.ArgumentException();

                    this.workWeek = value;
                    this.RedrawControls();
                }
            }
        }

        #endregion

        #region FirstDayOfWeek
        [Category("Dates/Times"),
        Description("The first day of the week as displayed in the Schedule"),
        Localizable(true),
        DefaultValue(ScheduleDayOfWeek.Sunday)]
        public ScheduleDayOfWeek FirstDayOfWeek
        {
            get { return this.firstDayOfWeek; }
            set
            {
                if (this.firstDayOfWeek != value)
                {
                    this.firstDayOfWeek = value;
                    // _workingFirstDay is overwritten together with firstDayOfWeek, so any value
                    // held there is replaced by the new setting.
                    this._workingFirstDay = value;
                    this.RedrawControls();
                }
            }
        }
        #endregion

        #region WeekFont
        /// <summary>
        /// Gets or sets the font of the text displayed by the <see cref="Schedule"/>
        /// control in the week view.
        /// </summary>
        /// <value>The value to use as an week font.</value>
        [
        Localizable(true),
        Category("Fonts"),
        Description("The font of the text displayed by the Schedule and the appointments on week view.")
        ]
        public Font WeekFont
        {
            get
            {
                if (this._WeekFont == null)
                {
                    Control parentControl = ScheduleHelper.GetControlParent(this);
                    if (parentControl == null)
                        return Control.DefaultFont;
                    return parentControl.Font;
                }
                return this._WeekFont;
            }
            set
            {
                if (this._WeekFont != value)
                {
                    this._WeekFont = value;
                    this.UpdateCalendarRowHeight();
                    if (View == Janus.Windows.Schedule.ScheduleView.WeekView)
                        this.RedrawControls();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWeekFont()
        {
            return _WeekFont != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetWeekFont()
        {
            this.WeekFont = null;
        }
        #endregion

        #region UseCompatibleTextRendering
        [System.ComponentModel.Description("Specifies whether the text rendering should be compatible with previous release of Windows Forms.")]
        public bool UseCompatibleTextRendering
        {
            get
            {
                // A null nullableFlag means the property was never set, so the shared
                // VisualStyleManager default is read each time.
                return this.nullableFlag.HasValue ? this.nullableFlag.Value : VisualStyleManager.DefaultUseCompatibleTextRendering;
            }
            set
            {
                // A null flag compares unequal to any bool, so the first explicit assignment is
                // always stored and then serialized, even when it equals the default.
                if (this.nullableFlag != value)
                {
                    this.nullableFlag = value;
                    RedrawControls();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetUseCompatibleTextRendering()
        {
            // Redraws only when an explicit value is actually being cleared.
            if (nullableFlag.HasValue)
            {
                nullableFlag = null;
                RedrawControls();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCompatibleTextRendering()
        {
            return nullableFlag.HasValue;
        }
        #endregion

        /// <summary>
        /// Copies the ArrayList returned by the appointments collection into a typed array in the
        /// same order. A day without appointments gives a zero-length array.
        /// </summary>
        public ScheduleAppointment[] GetAppointmentsFromDate(DateTime date)
        {
            ArrayList tmp = this.appointments.GetAppointmentsForDay(date);
            ScheduleAppointment[] col = new ScheduleAppointment[tmp.Count];
            int i = 0;
            foreach (ScheduleAppointment ap in tmp)
            {
                col.SetValue(ap, i);
                i++;
            }
            return col;
        }

        /// <summary>
        /// Same copy as GetAppointmentsFromDate, but over a DateRange across all owners.
        /// </summary>
        public ScheduleAppointment[] GetAppointmentsFromRange(DateRange range)
        {
            ArrayList tmp = this.appointments.GetAppointmentsByDateRange(range);
            ScheduleAppointment[] col = new ScheduleAppointment[tmp.Count];
            int i = 0;
            foreach (ScheduleAppointment ap in tmp)
            {
                col.SetValue(ap, i);
                i++;
            }
            return col;
        }

        /// <summary>
        /// The owner filter applies only when MultiOwner is set, and then owner must be non-null
        /// because its Value is read. Otherwise owner is ignored, and the call returns the same
        /// result as the range-only overload.
        /// </summary>
        public ScheduleAppointment[] GetAppointmentsFromRange(DateRange range, ScheduleAppointmentOwner owner)
        {
            if (this.MultiOwner)
            {
                ArrayList tmp = this.appointments.GetAppointmentsByDateRange(range, owner.Value);
                ScheduleAppointment[] col = new ScheduleAppointment[tmp.Count];
                int i = 0;
                foreach (ScheduleAppointment ap in tmp)
                {
                    col.SetValue(ap, i);
                    i++;
                }
                return col;
            }
            else
            {
                return GetAppointmentsFromRange(range);
            }
        }

        #region Day Font

        [
        Localizable(true),
        Category("Fonts"),
        Description("The font of the text displayed by the Schedule and the appointments on day view")
        ]
        public Font DayFont
        {
            get
            {
                if (this._DayFont == null)
                {
                    Control parentControl = ScheduleHelper.GetControlParent(this);
                    if (parentControl == null)
                        return Control.DefaultFont;
                    return parentControl.Font;
                }
                return this._DayFont;
            }
            set
            {
                if (this._DayFont != value)
                {
                    this._DayFont = value;
                    this.UpdateCalendarRowHeight();
                    if (View == ScheduleView.DayView)
                        this.RedrawControls();

                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDayFont()
        {
            return _DayFont != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetDayFont()
        {

            this.DayFont = null;
        }

        /// <summary>
        /// Only the current view matters. Row height is recomputed and the control redrawn only if
        /// that view's own font is unset, since only then does it follow the parent font. For
        /// example, in week view a null _DayFont alone triggers nothing, because the DayView test
        /// fails first.
        /// </summary>
        protected override void OnParentFontChanged(EventArgs e)
        {
            base.OnParentFontChanged(e);
            if (_DayFont == null && View == ScheduleView.DayView)
            {
                this.UpdateCalendarRowHeight();
                this.RedrawControls();
            }
            else if (_WeekFont == null && View == ScheduleView.WeekView)
            {
                this.UpdateCalendarRowHeight();
                this.RedrawControls();

            }
            else if (_MonthFont == null && View == ScheduleView.MonthView)
            {
                this.UpdateCalendarRowHeight();
                this.RedrawControls();
            }
        }
        #endregion

        #region DayNavigationButtons

        /// <summary>
        /// Plain flag; any change redraws in every view.
        /// </summary>
        [Category("Behavior"),
        Description("Indicates whether the day-navigation buttons are displayed"),
        DefaultValue(false)]
        public bool DayNavigationButtons
        {
            get
            {
                return this.showDayNavigation;
            }

            set
            {
                if (this.showDayNavigation != value)
                {
                    this.showDayNavigation = value;
                    this.RedrawControls();
                }
            }
        }

        #endregion

        #region ShowAllDayArea

        [Category("Behavior"),
        Description("Specifies whether the all-day area is displayed"),
        DefaultValue(true)]
        public bool ShowAllDayArea
        {
            get
            {
                return this.showAllDayArea;
            }

            set
            {
                if (this.showAllDayArea != value)
                {
                    this.showAllDayArea = value;
                    // Setting yheadheight to zero makes UpdateCalendarRowHeight compute the header
                    // height again, because it only does so while the height is zero. The redraw
                    // here depends on previousView, not on View.
                    this.yheadheight = 0;

                    if (this.previousView == ScheduleView.DayView)
                    {
                        this.RedrawControls();
                    }
                }
            }
        }

        #endregion

        #region DayStartHour

        [Category("Dates/Times"),
        Description("Indicates the start of the hour range displayed by the Schedule on DayView."),
        DefaultValue(0)]
        public int DayStartHour
        {
            get
            {
                return this.dayStartHour;
            }
            set
            {
                // The order of checks decides which message is thrown. With DayEndHour at 24, a
                // value of 24 fails the first check and gets the Error text, not the Range text.
                // Only values 0 through 23 that are below DayEndHour are accepted.
                if (value >= this.DayEndHour)
                {
                    throw new ArgumentException(Janus.Windows.Common.SR.GetString("Schedule.DayStartHour.Error"));
                }
                else if (value < 0 || value > 23)
                {
                    throw new ArgumentException(Janus.Windows.Common.SR.GetString("Schedule.DayStartHour.Range"));
                }
                else if (this.dayStartHour != value)
                {
                    this.dayStartHour = value;
                    // FirstVisibleTime is passed through ConvertDayEndHour after the field
                    // changes, so the conversion sees the new hour range.
                    this.FirstVisibleTime = this.ConvertDayEndHour(this.FirstVisibleTime);
                    if (this.View == ScheduleView.DayView)
                        this.RedrawControls();
                }
            }
        }
        #endregion

        #region DayEndHour

        [Category("Dates/Times"),
        Description("Indicates the end of the hour range displayed by the Schedule on DayView."),
        DefaultValue(24)]
        public int DayEndHour
        {
            get
            {
                return this.dayEndHour;
            }
            set
            {
                // Must be greater than DayStartHour and within 1 through 24. For example, with a
                // start of 8, setting 8 fails the first check. The default of 24 ends the range at
                // midnight.
                if (value <= this.dayStartHour)
                {
                    throw new ArgumentException(Janus.Windows.Common.SR.GetString("Schedule.DayStartHour.Error"));
                }
                else if (value < 1 || value > 24)
                {
                    throw new ArgumentException(Janus.Windows.Common.SR.GetString("Schedule.DayEndHour.Range"));
                }
                else if (this.dayEndHour != value)
                {
                    this.dayEndHour = value;
                    this.FirstVisibleTime = this.ConvertDayEndHour(this.FirstVisibleTime);
                    if (this.View == ScheduleView.DayView)
                        this.RedrawControls();
                }
            }
        }
        #endregion

        #region WorkStartTime

        [Category("Dates/Times"),
        Description("Indicates the start time of the day for the working hours."),
        Localizable(true)]
        public TimeSpan WorkStartTime
        {
            get
            {
                return this.workStartTime;
            }

            set
            {
                if (this.workStartTime != value)
                {
                    this.workStartTime = value;
                    // The test runs after the new start time is stored. It is true when the
                    // current selection is exactly one slot beginning at the new work start. For
                    // example, with 30-minute slots and 9:00, a 9:00–9:30 selection matches, and
                    // SetSelection is called again with that same slot.
                    if (this.dateRange.Start.TimeOfDay == this.workStartTime && this.dateRange.End.TimeOfDay == this.workStartTime.Add(new TimeSpan(0, this.slotMinutes, 0)))
                        this.SetSelection(this.dateRange.Start.Date.Add(this.workStartTime), this.dateRange.Start.AddMinutes(this.slotMinutes));

                    this.RedrawControls();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWorkStartTime()
        {
            // The default work day starts at 8:00, and only other values are persisted.
            return !this.workStartTime.Equals(new TimeSpan(8, 0, 0));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetWorkStartTime()
        {
            this.WorkStartTime = new TimeSpan(8, 0, 0);
        }
        #endregion

        #region WorkEndTime

        [Category("Dates/Times"),
        Description("Indicates the end time of the day for the working hours."),
        Localizable(true)]
        public TimeSpan WorkEndTime
        {
            get
            {
                return this.workEndTime;
            }

            set
            {
                // No check against WorkStartTime is made, so an end earlier than the start is
                // stored as given.
                if (this.workEndTime != value)
                {
                    this.workEndTime = value;
                    this.RedrawControls();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWorkEndTime()
        {
            // The default work day ends at 17:00.
            return !this.workEndTime.Equals(new TimeSpan(17, 0, 0));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetWorkEndTime()
        {
            this.WorkEndTime = new TimeSpan(17, 0, 0);
        }
        #endregion

        #region RowHeight
        /// <summary>
        /// Gets or sets the height of a row displayed in the <see cref="Schedule"/> control.
        /// </summary>
        /// <value>The value indicating the height of a row displayed in the <see cref="Schedule"/> control.</value>
        /// <returns>The value indicating the height of a row displayed in the <see cref="Schedule"/> control.</returns>
        /// <remarks>
        /// If RowHeight is not set the height will be calculated.
        /// </remarks>
        [DefaultValue(-1),
        Description("Specifies the height of the rows in the control ")]
        public int RowHeight
        {
            get
            {
                return this.rowHeight;
            }
            set
            {
                // Zero or negative values mean automatic height, worked out from the fonts in
                // UpdateCalendarRowHeight.
                if (this.rowHeight != value)
                {
                    this.rowHeight = value;
                    this.UpdateCalendarRowHeight();
                    this.RedrawControls();
                }
            }
        }

        /// <summary>
        /// Sets _appHeightConstant, the base row height, and _appHeight, the row height used. In
        /// day view it also sets yheadheight when that is zero. It then stretches automatic rows so
        /// the hour range fills the client area.
        /// </summary>
        private void UpdateCalendarRowHeight()
        {
            if (this.rowHeight <= 0)
            {
                // The automatic height is the font height plus 6, plus 3 more if that is 18 or
                // less. For example, a font height of 11.x gives 17 and then 20, while 13 gives
                // 19. Without a font, the result is 21.
                Font font = null;
                if (this.View == ScheduleView.DayView)
                    font = this.DayFont;
                else if (this.View == ScheduleView.WeekView)
                    font = this.WeekFont;
                else
                    font = this.MonthFont;

                if (font != null)
                {
                    _appHeightConstant = (int)font.GetHeight() + 6;

                    if (_appHeightConstant <= 18)
                        _appHeightConstant += 3;
                }
                else
                {
                    _appHeightConstant = 21;
                }

                // Rows are never shorter than an image plus 5 pixels. With 16-pixel images that is
                // 21. The Office2007 style then adds 4 more.
                ImageList il = this.GetImageList();
                if (il != null)
                {
                    if (_appHeightConstant < il.ImageSize.Height + 5)
                        _appHeightConstant = il.ImageSize.Height + 5;
                }
                if (this.VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2007)
                    _appHeightConstant = _appHeightConstant + 4;
            }
            else
            {
                // An explicit RowHeight is used as is, with no font, image or style adjustment.
                // Because of the rowHeight check below, it is also never stretched.
                _appHeightConstant = this.rowHeight;
            }

            _appHeight = _appHeightConstant;

            if (this.View == ScheduleView.DayView)
            {
                // The row count is the integer value of interval times the number of visible
                // hours, and it serves as the divisor below.
                int hours = (int)this.interval * (this.dayEndHour - this.dayStartHour);

                // Header height is worked out once per reset of yheadheight. It is one row without
                // the all-day area, or two rows plus 2 with it. One more row is added when several
                // owners are shown with their header. For example, 21-pixel rows with the all-day
                // area give 44.
                if (this.yheadheight == 0)
                {
                    if (this.showAllDayArea == false)
                    {
                        this.yheadheight = _appHeightConstant;

                        if (this.MultiOwner && this.showOwnersHeader)
                            this.yheadheight += _appHeightConstant;
                    }
                    else
                    {
                        this.yheadheight = _appHeight * 2 + 2;
                        if (this.MultiOwner && this.showOwnersHeader)
                            this.yheadheight += _appHeight;
                    }
                }

                // Short automatic rows are stretched by integer division of the remaining height.
                // For example, a 600-pixel client, a 44-pixel header and 24 rows: 21 × 24 = 504,
                // which is less than 556, so _appHeight becomes 556 / 24 = 23.
                if ((_appHeight * hours) < this.ClientRectangle.Height - this.yheadheight && this.rowHeight <= 0)
                    _appHeight = (this.ClientRectangle.Height - this.yheadheight) / hours;

            }

        }

        #endregion

        #region EnsureVisible(DateTime date)
        /// <summary>
        /// EnsureVisible looks for the date supplied as a parameter and sets the relevant controls
        /// to display it: the date is brought into the shown dates, and in the day and work-week
        /// views the day is scrolled so that the time of the date shows.
        /// </summary>
        /// <param name="date"></param>
        public void EnsureVisible(System.DateTime date, ScheduleAppointmentOwner owner)
        {
            // Only the date part is compared with the shown dates, and Date is assigned only when
            // that day is not already shown.
            if (!this.dates.Contains(date.Date))
            {
                this.Date = date;
            }
            // Vertical scrolling applies only to day and work-week views with positive slot height
            // and slot minutes, which also keeps the division below from being by zero.
            if ((this.View == ScheduleView.DayView || this.View == ScheduleView.WorkWeek) && this.slotHeight > 0 && this.slotMinutes > 0)
            {
                // The number of slots that fit below the all-day area, at least 1. For example, a
                // 500-pixel client, a 60-pixel all-day area and 20-pixel slots give 22 slots. With
                // 30-minute slots from 8:00, the last visible time is 19:00, so a time of 19:00 or
                // later scrolls to it.
                int visibleSlots = Math.Max(1, (this.ClientRectangle.Height - this.allDayAreaHeight) / this.slotHeight);
                TimeSpan lastVisible = this.firstVisibleSlotTime.Add(new TimeSpan(0, visibleSlots * this.slotMinutes, 0));
                if (date.TimeOfDay < this.firstVisibleSlotTime || date.TimeOfDay >= lastVisible)
                {
                    // The requested time becomes the first visible time, whether it lies above or
                    // below the visible window.
                    this.FirstVisibleTime = date.TimeOfDay;
                }
            }
            // A null owner, or a view without owners, leaves CurrentOwner as it is.
            if (owner != null && this.IsOwnerView())
            {
                this.CurrentOwner = owner;
            }
        }

        public void EnsureVisible(ScheduleAppointment appointment)
        {
            // A null appointment is ignored without an error.
            if (appointment == null)
                return;

            // The appointment's Owner value is resolved to an owner object through GetOwner before
            // the date-based overload is called with its start time.
            this.EnsureVisible(appointment.StartTime, this.GetOwner(appointment.Owner));
        }
        #endregion
    }

}
