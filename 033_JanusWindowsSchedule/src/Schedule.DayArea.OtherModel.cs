// Members of 033 Schedule.OwnerColumnsAndEvents.cs, as the first commit holds them, written against a third model of the views (the
// print root, the owner drop-down, the day area control, TextOptions, L10n): ResetViews, whose copy built in
// Schedule.OwnerColumnsAndEvents.cs works on 032's owners and views, and TimeNavigatorWidth, DayAreaBounds, CloseOwnerDropDown and
// RefreshDays, which nothing calls. The project leaves this file out of the build.
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Represents a Schedule component for adding and managing appointments.
    /// </summary>
    public partial class Schedule : ScrollableBase, ISupportInitialize, ITextBoxOwner, IPersistComponentSettings
    {
        internal void ResetViews(bool notify)
        {
            _allowPaint = true;
            if (_printRoot != null)
            {
                _printRoot.Dispose();
                _printRoot = null;
            }
            // Set the default owner appointment.
            if (_appointmentOwners.Count > 0)
            {
                _listOwnerVisible = true;
                if (CurrentOwner != null && _ownerCurrent._collection != _appointmentOwners)
                {
                    _ownerCurrent = null;
                }
            }
            else
            {
                _listOwnerVisible = false;
                _ownerCurrent = null;
            }

            if (MultiOwner)
            {
                SaveSelectedOwners();
                if (CurrentOwner == null && _selectedOwners.Count > 0)
                    CurrentOwner = (ScheduleAppointmentOwner)_selectedOwners[0];
            }

            // Invalidate the first column cache.
            _reGenerateFirstColumn = true;
            UpdateGraphics(null);

            if (notify && Owners.Count > 0)
                OnOwnersChanged(EventArgs.Empty);

            Invalidate();
        }

        /// <summary>
        /// Gets the width in pixels of the vertical navigator .
        /// </summary>
        [Browsable(false)]
        public int TimeNavigatorWidth
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                string amDesignator = culture.DateTimeFormat.AMDesignator;
                TextOptions options = new TextOptions(!UseCompatibleTextRendering);
                options.Alignment = StringAlignment.Center;
                options.LineAlignment = StringAlignment.Center;
                options.AutoSize = false;
                if (amDesignator == "")
                    amDesignator = L10n.GetString("Schedule_AMDesignator");//"AM";

                int num1 = 0;
                if (_hourHeightChanged)
                    AutosizeHourHeight();

                using (Graphics g = CreateGraphics())
                {
                    int num2 = (int)options.MeasureString(g, amDesignator, DayFont, 0).Width;
                    if (UseCompatibleTextRendering)
                        num2 += 2;

                    if (_interval == Interval.SixtyMinutes)
                    {
                        SizeF fSize = options.MeasureString(g, FormatClockText(24, 0, ClockHours.Twenty_Four, false), _hourFont, 0);
                        num1 = (int)fSize.Width + num2;
                    }
                    else
                        num1 = (int)options.MeasureString(g, "9" + FormatTwoDigitDecimal(15), _hourFont, 0).Width
                            + num2;
                }

                return num1 + 5;
            }
        }

        /// <summary>
        /// Gets the bounds of the area in the display rectangle where the
        /// day area are being painted.
        /// </summary>
        [Browsable(false)]
        public Rectangle DayAreaBounds
        {
            get
            {
                if (_hourHeightChanged)
                    UpdateGraphics(null);

                if (_firstColDim != null)
                {
                    if ((View == ScheduleView.Day))
                        return new Rectangle(_firstColLeft - _defaultColumnWidth, _topTableHeight + 1, ClientRectangle.Width - _firstColLeft + _defaultColumnWidth, ClientRectangle.Height - _topTableHeight - 1);
                    else
                    {
                        int top = ClientRectangle.Top + _timeRowHeight;
                        if (_showOwnerHeader && _ownerCurrent != null)
                            top += _timeRowHeight;
                        return new Rectangle(ClientRectangle.Left, top, ClientRectangle.Width, ClientRectangle.Height - top);
                    }
                }

                return ClientRectangle;
            }
        }

        private void CloseOwnerDropDown(bool cancel)
        {
            _ownerDropDownVisible = false;
            _ownerDropDownPressed = false;
            _ownerDropDown.Close();
            if (!cancel && _ownerDropDown.GetSelectedOwner() != null)
                CurrentOwner = _ownerDropDown.GetSelectedOwner();

            if (_ownerDropDown != null)
            {
                _ownerDropDown.Dispose();
                _ownerDropDown = null;
            }
        }

        internal void RefreshDays()
        {
            if (_refreshingDays)
                return;

            _refreshingDays = true;
            if (View != ScheduleView.Day)
            {
                _reGenerateFirstColumn = true;
                _hourHeightChanged = true;
                if (View == ScheduleView.WorkWeek)
                {
                    _reGenerateFirstColumn = true;
                    _hourHeightChanged = true;
                    ShowWorkWeek(_firstVisibleDate);
                    return;
                }
                UpdateVisibleDays();
                UpdateScrollBars();
                return;
            }

            EventArgs e = new EventArgs();
            _reGenerateFirstColumn = true;
            _hourHeightChanged = true;
            if (_dayArea != null)
            {
                _dayArea._needsUpdate = true;
                _dayArea.Invalidate();
            }
            UpdateScrollBars();
            _allowPaint = true;
            if (_visibleDates.Count > 0)
                _firstVisibleDate = _visibleDates[0];
            OnDatesChanged(e);
            _refreshingDays = false;
        }
    }
}
