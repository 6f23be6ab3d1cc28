/*
 * Lays out the schedule control's month and week views. Each redraw divides the client area into
 * day cells and, for every date in aft, reuses or creates a DateTimeItem. The item gets its bounds
 * and text, is marked unused when outside alb..ala, and is collected in aiq. Month view also
 * builds weekday header strips in adt and, when a left strip is reserved, week-range labels in
 * aeb; DrawArea and drawShadows then pick full or shortened text that fits. Week view lays days
 * out in a two-column, three-row grid and titles each cell through drawHeaders. Redraw routes to
 * the view named by afx and owns a temporary Graphics when none is passed in.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Renders a Schedule/Calendar control.
    /// </summary>
    public partial class Schedule
    {
        #region RedrawMonthView
        /// <summary>
        /// Month layout: rows of height / air pixels and seven columns, or six when alt is set.
        /// With alt, Saturday and Sunday are stacked as two half-height cells in one column. Cells
        /// are walked left to right, and a row ends when another cell would pass GetRightBound().
        /// </summary>
        private void RedrawMonthView(Graphics P_0)
        {
            checkDays();
            // While resizing, only the back buffer is reset and all layout below is skipped.
            if (base.IsResizing())
            {
                base.ResetBackbuffer(false);
                return;
            }
            base.SetBackbuffer(0);
            // air divides the height into rows below; when it is 1 the month layout is dropped,
            // View is switched to WeekView and the week layout is drawn instead.
            if (air == 1)
            {
                View = ScheduleView.WeekView;
                RedrawWeekView(P_0);
                return;
            }
            this.areaInit();
            this.InitDateRow();
            int num3 = 0;
            bool flag3 = false;
            // num3 is the width of a left strip (ahm pixels) that is kept free of day cells; flag3
            // records that the strip exists, so week-range labels are built for it at each row
            // end.
            if (aee == TriState.True || (aee == TriState.Default && IsRightToLeft()))
            {
                num3 = ahm;
                flag3 = true;
            }
            // The top ahm pixels are left for the weekday header strips, and when owners are shown
            // with amw set, a further ahm + 1 pixels are taken before the cells start.
            int num8 = ahm;
            System.Drawing.Rectangle cellBounds = System.Drawing.Rectangle.Empty;
            int height = ClientRectangle.Height - num8;
            int left = ClientRectangle.Left + num3;
            int y = num8 + ClientRectangle.Top;
            if (HasOwners() && amw)
            {
                y += num8 + 1;
                height -= num8 + 1;
            }
            base.GetScrollState().Reset(104);
            SetScrollRange(0, 104, Weeks, adq);
            base.ShowScrollBars(true);
            int columns = 7;
            // With alt, one column is dropped because Saturday and Sunday share a single column.
            if (alt)
            {
                columns--;
            }
            // Integer division leaves pixels over; num9 and num2a hold that remainder plus one,
            // and they are added to the last column and last row. Example: 703 px over 7 columns
            // gives width1 = 100 and num9 = 3 + 1 = 4.
            int num9 = (ClientRectangle.Width - num3) % columns;
            int num2a = height % air;
            num9++;
            num2a++;
            int height1 = height / air;
            int width1 = (ClientRectangle.Width - num3) / columns;
            aiq.Clear();
            // Halves used for the stacked weekend cells: an odd height1 gives Sunday the spare
            // pixel, e.g. 101 splits into Saturday 50 and Sunday 51.
            int valaddday1 = (height1) / 2;
            int num5 = (height1) % 2;
            int rownum = 1;
            string dayString = string.Empty;
            var dtfi = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            bool flag4 = false;
            bool flag5 = false;
            // daycount is the cell's position within its row, handed to setPreSpace and reset to 1
            // on each new row. weeknumber limits header-strip creation to the first seven dates.
            int daycount = 1;
            int weeknumber = 0;
            this.adt = new StorageArea();
            this.agv = new System.Drawing.Rectangle(ClientRectangle.Left + num3, y, ClientRectangle.Width - num3, height);
            int rtop = ClientRectangle.Top;
            this.aeb = new StorageArea();
            if (HasOwners() && this.amw)
            {
                rtop += this.ahm;
            }
            JanusGraphics gp = new JanusGraphics(!UseCompatibleTextRendering);
            foreach (DateTime date in aft)
            {
                // The first date shown and every 1st of a month carry the month name; all other
                // cells show only the day number. Right-to-left layouts use the abbreviated name
                // once the full name is longer than 3 characters. Otherwise the full name is kept
                // unless its measured width reaches the cell width.
                if (dayString == string.Empty ||
                    date.Day == 1)
                {
                    dayString = dtfi.GetMonthName(date.Month);
                    if (IsRightToLeft() && dayString.Length > 3)
                    {
                        dayString = dtfi.GetAbbreviatedMonthName(date.Month) + " " + date.Day.ToString();
                    }
                    else
                    {
                        dayString = dtfi.GetMonthName(date.Month) + " " + date.Day.ToString();
                    }
                    int strlen = (int)gp.CalcStringMetrics(P_0, dayString,
                                                           this.MonthFont, 0).Width;
                    if (strlen >= width1)
                    {
                        dayString = dtfi.GetAbbreviatedMonthName(date.Month) + " " + date.Day.ToString();
                    }
                }
                else
                {
                    dayString = date.Day.ToString(System.Windows.Forms.Application.CurrentCulture);
                }
                int cheight1 = height1;
                // flag4 and flag5 mark the stacked Saturday or Sunday so that the row-advance code
                // below moves down inside the column instead of across.
                if (alt)
                {
                    if (date.DayOfWeek == DayOfWeek.Saturday)
                    {
                        cheight1 = valaddday1;
                        flag4 = true;
                    }
                    else if (date.DayOfWeek == DayOfWeek.Sunday)
                    {
                        cheight1 = (valaddday1 + num5);
                        flag5 = true;
                    }
                }
                // Only the last row absorbs the spare num2a pixels, and the upper Saturday half is
                // excluded so that the extra height sits below it.
                if (rownum == air &&
                    flag4 == false)
                {
                    cheight1 += num2a;
                }
                cellBounds = new System.Drawing.Rectangle(left, y, width1, cheight1);
                // Items already in ais are reused, so only their bounds and text are replaced. A
                // new item is created only when FindItem finds none in the range 0..Count-1.
                DateTimeItem item = this.FindItem(date, 0, ais.Count - 1);
                if (item == null)
                {
                    item = new DateTimeItem(date, cellBounds, dayString);
                }
                else
                {
                    item.cellBounds = cellBounds;
                    item.setString(dayString);
                }
                // A per-cell header rectangle, ahm high at the top of the cell, exists only in
                // right-to-left layouts; otherwise it is cleared.
                if (IsRightToLeft())
                {
                    var rect = new System.Drawing.Rectangle(left, y, width1, ahm);
                    item.headerRectangle = new StorageInfo(date, rect);
                }
                else
                {
                    item.headerRectangle = null;
                }
                // Dates before alb or after ala are still laid out, but they are marked unused;
                // both ends are inclusive.
                if (date < alb ||
                    date > ala)
                {
                    item.setUsed(false);
                }
                else
                {
                    item.setUsed(true);
                }
                item.setPreSpace(daycount);
                // This cell ends its row, so it takes the extra num9 width (its header as well)
                // before y moves down.
                if ((cellBounds.Right + width1) > GetRightBound())
                {
                    item.cellBounds.Width += num9;
                    if (item.headerRectangle != null)
                    {
                        item.headerRectangle.storeBounds.Width +=
                            num9;
                    }
                    // Row ending on the stacked Sunday. The week label covers the six days before
                    // this date plus the date itself, e.g. Sunday 14th gives 8th..14th. Because y
                    // is still at Sunday's top, half a row below the row's top, tpos is moved back
                    // up by valaddday1.
                    if (flag5 == true)
                    {
                        if (flag3 == true)
                        {
                            int ypos = 0;
                            if (IsRightToLeft())
                            {
                                ypos = this.ahm;
                            }
                            int tpos = y + ypos;
                            if (alt)
                            {
                                tpos -= valaddday1;
                            }
                            System.Drawing.Rectangle r = ClientRectangle;
                            System.Drawing.Rectangle newWrect = new System.Drawing.Rectangle(r.Left, tpos, num3, height1 - ypos);
                            StorageInfo newWeekstorrect = new StorageInfo(newWrect, "");
                            newWeekstorrect.headerRange = new DateRange(date.AddDays(-6), date);
                            aeb.addItem(newWeekstorrect);
                        }
                        // Sunday's height plus the Saturday half above it brings y to the top of
                        // the next row.
                        y += cheight1;
                        System.Drawing.Rectangle r1 = ClientRectangle;
                        left = r1.Left + num3;
                        rownum++;
                        daycount = 1;
                    }
                    else if (flag4 == false)
                    {
                        // Row ending on an ordinary weekday: the same week label is added, then
                        // the layout wraps to the left edge of the next row.
                        if (flag3 == true)
                        {
                            int ypos = 0;
                            if (IsRightToLeft())
                            {
                                ypos = ahm;
                            }
                            var r = ClientRectangle;
                            System.Drawing.Rectangle newWrect = new System.Drawing.Rectangle(r.Left, y + ypos, num3, cheight1 - ypos);
                            StorageInfo newWeekstorrect = new StorageInfo(newWrect, "");
                            newWeekstorrect.headerRange = new DateRange(date.AddDays(-6), date);
                            aeb.addItem(newWeekstorrect);
                        }
                        System.Drawing.Rectangle r1 = ClientRectangle;
                        left = r1.Left + num3;
                        y += cheight1;
                        rownum++;
                        daycount = 1;
                    }
                    else
                    {
                        // Saturday at the row end keeps its column and moves down one half so
                        // Sunday is placed beneath it.
                        y += cheight1;
                    }
                }
                else
                {
                    // Not a row end: step one column right. In alt mode a Saturday undoes the step
                    // and moves down instead. The following Sunday then steps right and climbs
                    // back to the row top by subtracting its height less num5 (and num2a in the
                    // last row, re-added below).
                    left = left + width1;
                    daycount++;
                    if (alt)
                    {
                        if (flag4 == true)
                        {
                            y += cheight1;
                            left = left - width1;
                            daycount--;
                        }
                        else if (flag5 == true)
                        {
                            y = y - (cheight1 - num5);
                            if (rownum == air)
                            {
                                y += num2a;
                            }
                        }
                    }
                }
                // The first seven dates each add a weekday header strip at rtop. In alt mode
                // Sunday is skipped because the Saturday strip covers the shared column, so only
                // six strips are made. wstart stores the day of week that DrawArea turns into a
                // name.
                if (weeknumber < 7)
                {
                    bool doit = false;
                    DayOfWeek wstart = DayOfWeek.Monday;
                    if (flag4 == true)
                    {
                        doit = true;
                        wstart = date.DayOfWeek;
                    }
                    else if (flag5 == false)
                    {
                        doit = true;
                        wstart = date.DayOfWeek;
                    }
                    if (doit == true)
                    {
                        StorageInfo newtstorrect = new StorageInfo(new System.Drawing.Rectangle(item.cellBounds.Left, rtop, item.cellBounds.Width, ahm), "");
                        // A strip that would pass the right bound is trimmed by one pixel.
                        if (newtstorrect.storeBounds.Right > GetRightBound())
                        {
                            newtstorrect.storeBounds.Width -= 1;
                        }
                        newtstorrect.setHeaderBackgroundColumn(wstart);
                        newtstorrect.setupDrawing(item.getStyle());
                        adt.addItem(newtstorrect);
                    }
                    weeknumber++;
                }
                // Weekend flags apply to one date only and must be cleared before the next.
                flag4 = false;
                flag5 = false;

                if (HasOwners())
                {
                    item.setOwner(CurrentOwner);
                }
                aiq.addItem(item);
            }
            // After every cell is placed, the week labels get their text and the weekday strips
            // get their names; amc is cleared once layout completes.
            ScheduleFormatStyle wstyle = new ScheduleFormatStyle(afe);
            this.drawShadows(P_0, gp, wstyle.getFormatStyle(MonthFont), false);
            gp.ReleaseHeightFont();
            wstyle.resetFormat();
            setupNoDrawRect();
            amc = false;
            DrawArea(P_0);
        }
        #endregion

        #region DrawArea
        /// <summary>
        /// Writes weekday names into the adt strips. Full names are tried first; in alt mode
        /// Saturday's strip reads Saturday/Sunday. Once one name's width reaches its strip width,
        /// notEnough turns false, the loop stops and every strip is rewritten with abbreviated
        /// names. Strips already given full names are overwritten as well.
        /// </summary>
        private void DrawArea(Graphics graphics)
        {
            System.Globalization.DateTimeFormatInfo dtfi = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            bool notEnough = true;
            foreach (StorageInfo dayStore in adt)
            {
                string wday;
                if (alt == true &&
                    dayStore.getHeaderBackgroundColumn() == DayOfWeek.Saturday)
                {
                    wday = dtfi.GetDayName(dayStore.getHeaderBackgroundColumn()) + "/" + dtfi.GetDayName(DayOfWeek.Sunday);
                }
                else
                {
                    wday = dtfi.GetDayName(dayStore.getHeaderBackgroundColumn());
                }
                // A separate measuring object is made for each strip and released straight after
                // measuring.
                JanusGraphics gp = new JanusGraphics(!UseCompatibleTextRendering);
                int wdw = (int)gp.CalcStringMetrics(graphics, wday,
                                                    this.MonthFont, 0).Width;
                gp.ReleaseHeightFont();
                if (wdw >= dayStore.storeBounds.Width)
                {
                    notEnough = false;
                    break;
                }
                dayStore.setHeaderBackgroundText(wday);
            }
            if (notEnough == false)
            {
                foreach (StorageInfo dayStore in adt)
                {
                    string wday;
                    if (alt == true &&
                        dayStore.getHeaderBackgroundColumn() == DayOfWeek.Saturday)
                    {
                        wday = dtfi.GetAbbreviatedDayName(dayStore.getHeaderBackgroundColumn()) + "/" + dtfi.GetAbbreviatedDayName(DayOfWeek.Sunday);
                    }
                    else
                    {
                        wday = dtfi.GetAbbreviatedDayName(dayStore.getHeaderBackgroundColumn());
                    }
                    dayStore.setHeaderBackgroundText(wday);
                }
            }
        }
        #endregion

        #region drawShadows
        /// <summary>
        /// Sets the text of the week-range labels in aeb. In week view aeb is null and nothing
        /// happens. The long form is "d MMM - d", or "d MMM - d MMM" when the months differ. If any
        /// label's width is greater than its strip height, the whole set is redone with the numeric
        /// forms "d/M - d" and "d/M - d/M". Month names follow the current culture.
        /// </summary>
        private void drawShadows(Graphics graphics, JanusGraphics gp, System.Drawing.Font startFont, bool smallDates)
        {
            if (this.aeb != null)
            {
                foreach (StorageInfo storeinfo in this.aeb)
                {
                    System.DateTime rangeStart = storeinfo.headerRange.Start;
                    System.DateTime rangeEnd = storeinfo.headerRange.End;
                    if (smallDates == false)
                    {
                        string startstring = rangeStart.ToString("d MMM");
                        string endstring = string.Empty;
                        if (rangeEnd.Month == rangeStart.Month)
                        {
                            endstring = rangeEnd.ToString("d");
                        }
                        else
                        {
                            endstring = rangeEnd.ToString("d MMM");
                        }
                        string dtxt = startstring + " - " + endstring;
                        int strlen = (int)gp.CalcStringMetrics(graphics, dtxt,
                                                               MonthFont, 0).Width + 1;
                        if (strlen > storeinfo.storeBounds.Height)
                        {
                            this.drawShadows(graphics, gp, startFont, true);
                            return;
                        }
                        storeinfo.setHeaderBackgroundText(dtxt);
                    }
                    else
                    {
                        string startstring = rangeStart.ToString("d/M");
                        string endstring = string.Empty;
                        if (rangeEnd.Month == rangeStart.Month)
                        {
                            endstring = rangeEnd.ToString("d");
                        }
                        else
                        {
                            endstring = rangeEnd.ToString("d/M");
                        }
                        storeinfo.setHeaderBackgroundText(startstring + " - " + endstring);
                    }
                }
            }
        }
        #endregion

        #region drawHeaders
        /// <summary>
        /// Builds one header strip per week-view cell: it is ahm high at the top of the cell and
        /// trimmed one pixel at the right bound. Each strip starts with the long date. If agn is
        /// not empty, it is used as a custom date format for every header. Otherwise, once any long
        /// date measured with the view font does not fit, every header falls back to the short
        /// date.
        /// </summary>
        private void drawHeaders(Graphics graphics)
        {
            bool notEnough = true;
            string busday;
            ScheduleFormatStyle wstyle = new ScheduleFormatStyle(afe);

            foreach (DateTimeItem item in this.aiq)
            {
                System.DateTime date = item.getDate();
                busday = date.ToLongDateString();
                System.Drawing.Rectangle r = item.cellBounds;
                r.Height = ahm;
                if (r.Right > GetRightBound())
                {
                    r.Width -= 1;
                }
                StorageInfo dayStore = new StorageInfo(r, busday);
                dayStore.setDate(item.getDate());
                JanusGraphics gp = new JanusGraphics(!UseCompatibleTextRendering);
                int cLength = (int)gp.CalcStringMetrics(graphics, busday, this.GetViewFont(wstyle), 0).Width;
                gp.ReleaseHeightFont();
                if (cLength >= dayStore.storeBounds.Width)
                {
                    notEnough = false;
                }
                dayStore.setupDrawing(item.getStyle());
                adt.addItem(dayStore);
            }
            if (agn != "")
            {
                foreach (StorageInfo dayStore in adt)
                {
                    System.DateTime item = dayStore.getDate();
                    System.DateTime date = item.Date;
                    // The agn format is applied with the application's current culture, not the
                    // thread culture.
                    busday = date.ToString(this.agn, System.Windows.Forms.Application.CurrentCulture);
                    dayStore.setHeaderBackgroundText(busday);
                }
            }
            else if (notEnough == false)
            {
                foreach (StorageInfo dayStore in adt)
                {
                    System.DateTime date = dayStore.getDate();
                    busday = date.Date.ToShortDateString();
                    dayStore.setHeaderBackgroundText(busday);
                }
            }
            wstyle.resetFormat();
        }
        #endregion

        #region GetViewFont
        /// <summary>
        /// Returns the font for the view in afx; MonthView and any other value fall through to
        /// MonthFont. When a style is given, the font is passed through myStyle.getFormatStyle.
        /// </summary>
        internal System.Drawing.Font GetViewFont(ScheduleFormatStyle myStyle)
        {
            switch (afx)
            {
                case ScheduleView.DayView:
                    if (myStyle != null)
                    {
                        return myStyle.getFormatStyle(this.DayFont);
                    }
                    return this.DayFont;
                case ScheduleView.WeekView:
                    if (myStyle != null)
                    {
                        return myStyle.getFormatStyle(WeekFont);
                    }
                    return this.WeekFont;
                default:
                    if (myStyle != null)
                    {
                        return myStyle.getFormatStyle(MonthFont);
                    }
                    return MonthFont;
            }
        }
        #endregion

        #region RedrawWeekView
        /// <summary>
        /// Week layout: the client area is split into two columns and three rows. Each column is
        /// filled top to bottom, and Saturday and Sunday are stacked as half-height cells in the
        /// last slot. aeb is set to null, so this view shows no week-range labels. A Graphics is
        /// created only when none is passed in, and it is disposed at the end.
        /// </summary>
        private void RedrawWeekView(Graphics redrawgraphic)
        {
            checkDays();
            bool forcenew = false;
            if (base.IsResizing())
            {
                base.ResetBackbuffer(false);
                return;
            }
            base.SetBackbuffer(0);
            this.aeb = null;
            if (redrawgraphic == null)
            {
                redrawgraphic = CreateGraphics();
                forcenew = true;
            }
            this.areaInit();
            this.InitDateRow();

            int num4 = this.ahm;
            SetScrollRange(0, 104, 1, adq);
            base.ShowScrollBars(true);
            int height = 0;
            int top = ClientRectangle.Top;
            int currenttop = 0;
            // With owners shown and amw set, ahm pixels are taken off the top before the height is
            // split into three rows.
            if (!HasOwners() ||
                !amw)
            {
                height = (ClientRectangle.Height) / 3;
            }
            else
            {
                height = ((ClientRectangle.Height) - num4) / 3;
                top += num4;
            }
            currenttop = top;
            // Spare pixels from the divisions, plus one, go to the second column (num5) and to the
            // bottom cell of each column (num6). Example: a height of 601 gives rows of 200 and
            // num6 = 1 + 1 = 2.
            int width = (ClientRectangle.Width) / 2;
            int num5 = (ClientRectangle.Width) % 2;
            int num6 = ((ClientRectangle.Height) - (top - ClientRectangle.Top)) % 3;
            num5++;
            num6++;
            aiq.Clear();
            System.Drawing.Rectangle cellRect = System.Drawing.Rectangle.Empty;
            // The weekend halves split height; an odd height gives Sunday the extra pixel from
            // num2e.
            int halfheight = (height) / 2;
            int num2e = (height) % 2;
            int weekract = 1;
            int previewttop = ClientRectangle.Left;
            this.adt = new StorageArea();
            this.agv = ClientRectangle;
            DateTimeItem item;
            foreach (System.DateTime date in aft)
            {
                // weekract starts at 1 and reaches 2 when the first column ends, so the first date
                // of the second column widens width by num5.
                if (weekract == 2)
                {
                    width += num5;
                    weekract = 0;
                }
                int wheight = height;
                if (date.DayOfWeek == DayOfWeek.Saturday)
                {
                    cellRect = new System.Drawing.Rectangle(previewttop, top, width, halfheight);
                    item = this.FindItem(date, 0, ais.Count - 1);
                    if (item == null)
                    {
                        item = new DateTimeItem(date, cellRect);
                    }
                    else
                    {
                        item.cellBounds = cellRect;
                    }
                    wheight = halfheight;
                }
                else if (date.DayOfWeek == DayOfWeek.Sunday)
                {
                    cellRect = new System.Drawing.Rectangle(previewttop, top, width, halfheight + num2e);
                    item = this.FindItem(date, 0, ais.Count - 1);
                    if (item == null)
                    {
                        item = new DateTimeItem(date, cellRect);
                    }
                    else
                    {
                        item.cellBounds = cellRect;
                    }
                    wheight = halfheight + num2e;
                }
                else
                {
                    cellRect = new System.Drawing.Rectangle(previewttop, top, width, height);
                    item = this.FindItem(date, 0, ais.Count - 1);
                    if (item == null)
                    {
                        item = new DateTimeItem(date, cellRect);
                    }
                    else
                    {
                        item.cellBounds = cellRect;
                    }
                }
                // A cell is the last in its column when another cell of its height would pass
                // GetBottomBound(). It takes num6, and the next date starts at the top of the next
                // column. A Saturday never moves to a new column, so Sunday stays beneath it.
                if ((cellRect.Bottom + wheight) > GetBottomBound())
                {
                    item.cellBounds.Height += num6;
                    if (date.DayOfWeek != DayOfWeek.Saturday)
                    {
                        previewttop = previewttop + width;
                        top = currenttop;
                        weekract++;
                    }
                }
                else
                {
                    top = top + wheight;
                }
                if (date < alb ||
                    date > ala)
                {
                    item.setUsed(false);
                }
                else
                {
                    item.setUsed(true);
                }
                if (HasOwners())
                {
                    item.setOwner(CurrentOwner);
                }
                aiq.addItem(item);
            }
            // Headers are built only after every cell has its final bounds, because each header
            // copies its cell's rectangle.
            this.drawHeaders(redrawgraphic);
            RefreshLayout();
            if (forcenew == true)
            {
                redrawgraphic.Dispose();
                redrawgraphic = null;
            }
            amc = false;
        }
        #endregion

        #region GetCachedSchess
        /// <summary>
        /// Gets the working hours for a date range. With an owner, the owner's WorkingHourSchema is
        /// passed to the control's GetCachedHours; with no owner, GetHours is used on the control's
        /// schema alone.
        /// </summary>
        internal ScheduleHourRangeCollection GetCachedSchess(DateRange sDateRange, ScheduleAppointmentOwner sOwner)
        {
            ScheduleHourRangeCollection sRet = null;

            if (sOwner != null)
            {
                sRet = this.WorkingHourSchema.GetCachedHours(sDateRange, sOwner.WorkingHourSchema);
            }
            else
            {
                sRet = this.WorkingHourSchema.GetHours(sDateRange);
            }
            return sRet;
        }
        #endregion

        #region FindHours
        /// <summary>
        /// Linear search of sourceArray. A match needs the exact same DateTime, including time of
        /// day, and the very same owner object. The object casts force a reference comparison, and
        /// a null owner matches only items whose owner is null. With no match, a new empty
        /// collection tied to this control is returned.
        /// </summary>
        private ScheduleHourRangeCollection FindHours(System.Collections.ArrayList sourceArray, System.DateTime sDate, ScheduleAppointmentOwner sOwner)
        {
            foreach (DateTimeItem mDTitem in sourceArray)
            {
                if (mDTitem.getDate() == sDate &&
                    (object)mDTitem.getOwner() == (object)sOwner)
                {
                    return mDTitem.getHours();
                }
            }
            return new ScheduleHourRangeCollection(this);
        }
        #endregion

        #region Redraw
        /// <summary>
        /// Does nothing until the control has been created. DayView and MonthView have their own
        /// layouts, and every other value falls to week view; month view may still switch itself to
        /// week view. A Graphics created here is disposed here, while one passed in by the caller
        /// is left open.
        /// </summary>
        internal void Redraw(Graphics privategraphics)
        {
            if (!Created)
            {
                return;
            }

            bool forcenew = false;
            if (privategraphics == null)
            {
                privategraphics = CreateGraphics();
                forcenew = true;
            }
            if (afx == ScheduleView.DayView)
            {
                this.RedrawDayView(privategraphics);
            }
            else if (this.afx == ScheduleView.MonthView)
            {
                RedrawMonthView(privategraphics);
            }
            else
            {
                this.RedrawWeekView(privategraphics);
            }
            if (forcenew == true)
            {
                privategraphics.Dispose();
                privategraphics = null;
            }
        }
        #endregion
    }
}
