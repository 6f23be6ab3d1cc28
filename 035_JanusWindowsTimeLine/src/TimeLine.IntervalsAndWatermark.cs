/*
 * Paints the timeline's lower time scale and the shaded interval columns beneath it, marks the
 * current time, draws background and watermark images, and resolves the format styles used for
 * owner-drawn items, group rows and row headers. Interval drawing walks left to right in steps of
 * one interval width. For Month and Year intervals it advances the date by whole calendar units,
 * and otherwise by unitSeconds seconds, so labels and backgrounds line up only because both loops start
 * from the same aligned date. Working-time checks consult WorkingHourSchema ranges first and fall
 * back on the daily bounds workStartTime/workEndTime and the weekday mask workWeek. Focus changes and in-place editing
 * share state such as focusZone, editItem and editor with the rest of the control.
 */
namespace Janus.Windows.TimeLine
{
    using Janus.Data;
    using Janus.Windows.Common;
    using Janus.Windows.Common.Layouts;
    using Janus.Windows.TimeLine.Data;
    using Janus.Windows.TimeLine.Internal;
    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Windows.Forms;

    public partial class TimeLine : ScrollableBase, ISupportInitialize, IJanusXmlLayoutsSupport, ITextBoxOwner, ISupportFilterEditor, IPersistComponentSettings
    {
        /// <summary>
        /// Draws the labels and tick marks of the lower time scale across bounds. It starts at
        /// pixel left and moves intervalWidth pixels per interval until it reaches the right edge.
        /// Each interval gets its own DrawTimeLineAreaEventArgs, so owner-draw code can replace the
        /// label text. Tick marks and the closing bottom border are drawn in every case.
        /// </summary>
        internal void DrawLowerScaleIntervals(Graphics graphics, TextDrawer textPainter, DateTime startDate, Rectangle bounds, float left, int intervalWidth, bool themed, TimeLineFormatStyle formatStyle, RectangleF selectedBounds)
        {
            DateTimeFormatInfo formatInfo = DateTimeFormatInfo.CurrentInfo;
            // The label box is inset 2 pixels from the top and ends 8 above the bottom. For
            // example, with bounds Top 0 and Height 30 the box spans y 2 to 22, lineTop is 21,
            // each tick runs from 23 to 29, and the border is at 29.
            RectangleF intervalBounds = new RectangleF(left, (float) (bounds.Top + 2), (float) intervalWidth, (float) (bounds.Height - 10));
            int x = (int) left;
            Font font = this.BottomTier.Font;
            Pen pen = null;
            // When themed, the pen comes from painter for the lower-tier visual style. Otherwise it is
            // built from formatStyle's colour for EffectiveForeColor.
            VisualStyle visualStyle = this.GetStyle(ThemedArea.LowerTierScale);
            if (themed)
            {
                pen = this.painter.GetPen(visualStyle);
            }
            else
            {
                pen = new Pen(formatStyle.GetForeColor(this.EffectiveForeColor));
            }
            float lineTop = intervalBounds.Bottom - 1f;
            string text = "";
            string format = this.GetTimeDateDescription();
            // The first date is aligned by the same call that starts the background loop, which
            // keeps the text and the shaded columns on the same intervals.
            DateTime date = this._CalcGroupDate(startDate, this.BottomTier.Interval, this.BottomTier.Count);
            // Week numbers are added only when the showWeekNumbers flag is set and the bottom tier counts in
            // weeks.
            bool showWeekNumber = this.showWeekNumbers && (this.BottomTier.Interval == TimeLineInterval.Week);
            while ((double) x < ((double) bounds.Right))
            {
                string dayName;
                // A format of exactly "W" gives only the abbreviated day name for the current
                // culture, for example "Mon" in an English culture.
                if (format == "W")
                {
                    text = formatInfo.GetAbbreviatedDayName(date.DayOfWeek);
                }
                else
                {
                    // If DateTime.ToString throws on the format, the raw format text is shown
                    // instead, so one bad format does not stop painting.
                    try
                    {
                        text = date.ToString(format, formatInfo);
                    }
                    catch
                    {
                        text = format;
                    }
                    // ToString copies an unrecognised "W" into the output as literal text. Here
                    // every uppercase W in the formatted result is replaced by the abbreviated day
                    // name.
                    if (format.IndexOf("W", 0) >= 0)
                    {
                        dayName = formatInfo.GetAbbreviatedDayName(date.DayOfWeek);
                        text = text.Replace("W", dayName);
                    }
                }
                if (showWeekNumber)
                {
                    // The week number is taken from the start of the week that contains date,
                    // using the control's WeekRule and the first weekday converted from
                    // FirstDayOfWeek.
                    System.DayOfWeek firstDay = TimeLineHelper.ToSystemDayOfWeek(this.FirstDayOfWeek);
                    DateTime weekStart = TimeLineHelper.GetLastDayOfWeek(date, firstDay);
                    int weekNumber = formatInfo.Calendar.GetWeekOfYear(weekStart, this.WeekRule, firstDay);
                    // The label becomes weekText, a space, the week number, the fixed literal, and then
                    // the original text.
                    object[] parts = new object[] { this.weekText, " ", weekNumber, ". tj. ", text };
                    text = string.Concat(parts);
                }
                // Each interval gets a fresh copy of formatStyle, so merging a highlight into it
                // never changes the caller's style. DisposeStyleCachedData is called on the copy before the next
                // pass.
                TimeLineFormatStyle intervalStyle = new TimeLineFormatStyle(formatStyle);
                // Only intervals that lie wholly inside a non-empty selectedBounds are
                // highlighted. With focus, or when hideSelection is Highlight, selectedFormatStyle is merged. Without focus,
                // inactiveFormatStyle is merged only when hideSelection is HighlightInactive. In any other case the plain
                // style is kept.
                if (!selectedBounds.IsEmpty && selectedBounds.Contains(intervalBounds))
                {
                    if (!this.ContainsFocus && (this.hideSelection != HideSelection.Highlight))
                    {
                        if (this.hideSelection == HideSelection.HighlightInactive)
                        {
                            intervalStyle = intervalStyle.ApplyStyle(this.inactiveFormatStyle);
                        }
                    }
                    else
                    {
                        intervalStyle = intervalStyle.ApplyStyle(this.selectedFormatStyle);
                    }
                }
                Brush brush = intervalStyle.GetForeBrush(this.EffectiveForeColor);
                DrawTimeLineAreaEventArgs drawArgs = new DrawTimeLineAreaEventArgs(graphics, this, OwnerDrawnArea.BottomTierInterval, TimeLineHelper.ToRectangle(intervalBounds), null, brush, date);
                this.RaiseDrawTimeLineArea(drawArgs);
                // When drawArgs comes back with Handled set, the built-in label is skipped, but
                // the tick mark below is still drawn.
                if (!drawArgs.Handled)
                {
                    textPainter.DrawString(graphics, text, TimeLineHelper.ToRectangle(intervalBounds), font, brush);
                }
                graphics.DrawLine(pen, (float) x, lineTop + 2f, (float) x, lineTop + 8f);
                // Months and years vary in length, so they step by Count calendar units. AddMonths
                // clamps the day of the month: starting from Jan 31 with Count 1, the next date is
                // the last day of February, and every later date keeps that smaller day number.
                if (this.BottomTier.Interval == TimeLineInterval.Month)
                {
                    date = date.AddMonths(this.BottomTier.Count);
                }
                else if (this.BottomTier.Interval == TimeLineInterval.Year)
                {
                    date = date.AddYears(this.BottomTier.Count);
                }
                else
                {
                    date = date.AddSeconds((double) this.unitSeconds);
                }
                // x always moves by the same pixel width, whatever the calendar length of the
                // interval.
                x += intervalWidth;
                intervalBounds.X = (float) x;
                intervalStyle.DisposeStyleCachedData();
            }
            // This closing line runs along the last pixel row of bounds, below all the ticks.
            graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            pen.Dispose();
        }

        /// <summary>
        /// Draws a 5-pixel gradient bar at the current time, only when now lies strictly between
        /// FirstDate and LastDate. The position is the client left plus (offset - begPos) * scaleHeight. For
        /// example, offset 10, begPos 4 and scaleHeight 20 put the bar 120 pixels from the left edge.
        /// </summary>
        private void DrawCurrentTimeMarker(Graphics graphics)
        {
            DateTime now = DateTime.Now;
            if ((this.FirstDate < now) && (this.LastDate > now))
            {
                double offset = this.DateToPixel(this.minDate, now);
                float x = this.ClientRectangle.Left + ((float) ((offset - this.begPos) * this.scaleHeight));
                Color startColor = Color.FromArgb(0xef, 0xe2, 0xbc);
                Color endColor = Color.FromArgb(0xf8, 0xce, 0x6a);
                // The bar spans from x-2 to x+2 so it is centred on the computed position. Its
                // height is zp.
                Rectangle markerBounds = new Rectangle(((int) x) - 2, this.ClientRectangle.Top, 5, this.zp);
                // The gradient runs horizontally (angle 0) between two fixed colours. The brush is
                // disposed right after use.
                Brush brush = new LinearGradientBrush(markerBounds, startColor, endColor, 0f);
                graphics.FillRectangle(brush, markerBounds);
                brush.Dispose();
            }
        }

        /// <summary>
        /// Fills each bottom-tier interval column, below the header height base.GetHeaderHeight(), with the style
        /// picked for that interval's date range. The picker receives fresh copies of the
        /// working-time and background styles for every interval, so changes it makes do not carry
        /// over to the next one.
        /// </summary>
        internal void FillIntervalColumns(Graphics graphics, Rectangle bounds, DateTime startDate, int intervalWidth, int left)
        {
            DateTime intervalStart = this._CalcGroupDate(startDate, this.BottomTier.Interval, this.BottomTier.Count);
            DateTime intervalEnd = intervalStart;
            int x = left;
            int intervalSeconds = this.unitSeconds;
            int bottom = bounds.Bottom;
            // When groups exist and rows has entries, the fill stops at the bottom of the last
            // entry in rows if that is higher than bounds.Bottom. The area below the last group
            // then gets no interval shading.
            if (((this.Groups.Count > 0) && (this.rows != null)) && (this.rows.Count > 0))
            {
                Janus.Windows.TimeLine.Internal.LayoutRow lastGroup = (Janus.Windows.TimeLine.Internal.LayoutRow) this.rows[this.rows.Count - 1];
                Rectangle groupBounds = lastGroup.Bounds;
                if (groupBounds.Bottom < bottom)
                {
                    bottom = lastGroup.Bounds.Bottom;
                }
            }
            while (x < bounds.Right)
            {
                // The interval end uses the same stepping rules as the label loop, so the shaded
                // columns line up with the labels.
                if (this.BottomTier.Interval == TimeLineInterval.Year)
                {
                    intervalEnd = intervalStart.AddYears(this.BottomTier.Count);
                }
                else if (this.BottomTier.Interval == TimeLineInterval.Month)
                {
                    intervalEnd = intervalStart.AddMonths(this.BottomTier.Count);
                }
                else
                {
                    intervalEnd = intervalStart.AddSeconds((double) intervalSeconds);
                }
                DateRange range = new DateRange(intervalStart, intervalEnd);
                TimeLineFormatStyle workingStyle = new TimeLineFormatStyle(this.WorkingTimeFormatStyle);
                TimeLineFormatStyle backgroundStyle = new TimeLineFormatStyle(this.BackgroundFormatStyle);
                TimeLineFormatStyle intervalStyle = this.GetIntervalStyle(range, backgroundStyle, workingStyle);
                Rectangle intervalBounds = new Rectangle(x, base.GetHeaderHeight() + bounds.Top, intervalWidth, bottom - base.GetHeaderHeight());
                Brush brush = intervalStyle.GetBackBrush(intervalBounds);
                if (brush != null)
                {
                    graphics.FillRectangle(brush, intervalBounds);
                    intervalStyle.DisposeStyleCachedData();
                }
                // An interval's background image is drawn over its fill, with the interval
                // rectangle used both as the target and as the clip.
                if (intervalStyle.BackgroundImage != null)
                {
                    this.DrawBackgroundImage(graphics, Rectangle.Ceiling((RectangleF) intervalBounds), intervalStyle.BackgroundImage, intervalStyle.BackgroundImageDrawMode, intervalBounds);
                }
                x += intervalWidth;
                // Each end becomes the next start, so the intervals chain together with no gap or
                // overlap.
                intervalStart = intervalEnd;
            }
        }

        /// <summary>
        /// Returns true only when every step-sized slice from startTime onward counts as working
        /// time. The first failing slice returns false at once. A zero or negative span returns
        /// true without checking any slice.
        /// </summary>
        public bool IsWorkingTime(DateTime startTime, DateTime endTime)
        {
            TimeSpan duration = endTime.Subtract(startTime);
            TimeLineHourRangeCollection hourRanges;
            // When endTime falls exactly on midnight, schema ranges are fetched only up to that
            // date. Otherwise one more day is added so endTime's own day is covered. Both Mon
            // 09:00 to Wed 00:00 and Mon 09:00 to Tue 17:00 request Mon through Wed.
            if (endTime.Date == endTime)
            {
                hourRanges = this.WorkingHourSchema.GetWorkingHoursRanges(new DateRange(startTime.Date, endTime.Date));
            }
            else
            {
                hourRanges = this.WorkingHourSchema.GetWorkingHoursRanges(new DateRange(startTime.Date, endTime.Date.AddDays(1.0)));
            }
            // The step length in seconds comes from GetBottomTierDifference(startTime, false).
            TimeSpan step = new TimeSpan(0, 0, this.GetBottomTierDifference(startTime, false));
            DateTime current = startTime;
            // The last slice may extend past endTime. For example, a 90-minute span with a
            // 60-minute step checks two full hours.
            double remainingSeconds = duration.TotalSeconds;
            while (remainingSeconds > 0.0)
            {
                if (!this.IsWorkingSlice(hourRanges, current, step))
                {
                    return false;
                }
                remainingSeconds -= step.TotalSeconds;
                current = current.Add(step);
            }
            return true;
        }

        /// <summary>
        /// Decides whether the single slice from start to start+length is working time. The first
        /// schema range for which TimeLineHelper.IsInHourRange returns true decides the answer, so the order of
        /// hourRanges matters.
        /// </summary>
        internal bool IsWorkingSlice(TimeLineHourRangeCollection hourRanges, DateTime start, TimeSpan length)
        {
            DateRange range = new DateRange(start, start.Add(length));
            if (hourRanges != null)
            {
                foreach (TimeLineHourRange hourRange in hourRanges)
                {
                    if (TimeLineHelper.IsInHourRange(range, hourRange.DayOfWeek, hourRange))
                    {
                        return hourRange.IsWorkingTime;
                    }
                }
            }
            // Fallback when no schema range decides: the slice must start at or after workStartTime, end at
            // or before workEndTime, and its weekday bit must be set in workWeek. Both bounds use start's date.
            // With workStartTime 08:00 and workEndTime 17:00, a 16:00 to 17:00 slice passes but 16:30 to 17:30
            // fails.
            if ((start >= start.Date.Add(this.workStartTime)) && ((start.Add(length) <= start.Date.Add(this.workEndTime)) && ((TimeLineHelper.ToTimeLineDayOfWeek(start.DayOfWeek) & this.workWeek) != 0)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// When a range is supplied, its IsWorkingTime alone decides. Otherwise the start day must
        /// be in workWeek. A span of one whole day or more then counts as working outright, because the
        /// cast to int truncates, so 1.5 days counts as 1. A shorter span must fit between workStartTime and
        /// workEndTime.
        /// </summary>
        internal bool IsWorkingSlice(TimeLineHourRange hourRange, DateTime start, TimeSpan length)
        {
            if (hourRange != null)
            {
                return hourRange.IsWorkingTime;
            }
            DateRange range = new DateRange(start, start.Add(length));
            DayOfWeek day = TimeLineHelper.ToTimeLineDayOfWeek(range.Start.DayOfWeek);
            if ((this.workWeek & day) != 0)
            {
                TimeSpan endTime;
                if (((int) range.End.Subtract(range.Start).TotalDays) < 1)
                {
                    endTime = range.End.TimeOfDay;
                    // An end exactly at midnight of a later day is treated as 24:00. For example,
                    // Mon 23:00 to Tue 00:00 compares 24 hours against workEndTime instead of zero.
                    if ((endTime == TimeSpan.Zero) && (range.End.Date > range.Start.Date))
                    {
                        endTime = new TimeSpan(1, 0, 0, 0);
                    }
                    if ((range.Start.TimeOfDay >= this.workStartTime) && (endTime <= this.workEndTime))
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the brush from the resolved style for EffectiveForeColor, or null when GetAreaFormatStyle gives no style for
        /// the area.
        /// </summary>
        internal Brush GetAreaForeBrush(DrawTimeLineAreaEventArgs args)
        {
            TimeLineFormatStyle style = this.GetAreaFormatStyle(args);
            if (style != null)
            {
                return style.GetForeBrush(this.EffectiveForeColor);
            }
            return null;
        }

        /// <summary>
        /// Returns a brush sized to args.Bounds from the resolved style, or null when no style
        /// applies.
        /// </summary>
        internal Brush GetAreaBackBrush(DrawTimeLineAreaEventArgs args)
        {
            TimeLineFormatStyle style = this.GetAreaFormatStyle(args);
            if (style != null)
            {
                return style.GetBackBrush(args.Bounds);
            }
            return null;
        }

        /// <summary>
        /// Resolves the format style for an owner-drawn area by starting from the area's base style
        /// and merging more specific styles over it, with later merges winning. Areas not handled
        /// here return null.
        /// </summary>
        internal TimeLineFormatStyle GetAreaFormatStyle(DrawTimeLineAreaEventArgs args)
        {
            TimeLineFormatStyle style = null;
            switch (args.OwnerDrawnArea)
            {
                case OwnerDrawnArea.RowHeader:
                    {
                        TimeLineGroupRow groupRow = args.GroupRow;
                        style = new TimeLineFormatStyle(this.headerFormatStyle, this.EffectiveAlpha, this.EffectiveBackAlphamode, this.EffectiveForeAlphamode);
                        // Group rows and row headers merge the group's FormatStyle and then the
                        // row's own. Each merge happens only when that style's c() is false.
                        if (groupRow != null)
                        {
                            if (groupRow.Group.FormatStyle.ShouldSerialize())
                            {
                                style = style.ApplyStyle(groupRow.Group.FormatStyle);
                            }
                            if (groupRow.FormatStyle.ShouldSerialize())
                            {
                                style = style.ApplyStyle(groupRow.FormatStyle);
                            }
                        }
                        break;
                    }
                case OwnerDrawnArea.GroupRow:
                    {
                        TimeLineGroupRow groupRow = args.GroupRow;
                        style = new TimeLineFormatStyle(this.groupRowFormatStyle, this.EffectiveAlpha, this.EffectiveBackAlphamode, this.EffectiveForeAlphamode);
                        if (groupRow != null)
                        {
                            if (groupRow.Group.FormatStyle.ShouldSerialize())
                            {
                                style = style.ApplyStyle(groupRow.Group.FormatStyle);
                            }
                            if (groupRow.FormatStyle.ShouldSerialize())
                            {
                                style = style.ApplyStyle(groupRow.FormatStyle);
                            }
                        }
                        break;
                    }
                case OwnerDrawnArea.ControlBackground:
                    style = new TimeLineFormatStyle(this.backgroundFormatStyle);
                    // An empty BackColor in backgroundFormatStyle is filled with GetControlBackColor(), so the control background
                    // always has a colour.
                    if (style.BackColor.IsEmpty)
                    {
                        style.BackColor = this.GetControlBackColor();
                    }
                    break;

                case OwnerDrawnArea.Items:
                    {
                        TimeLineItem item = args.Item;
                        if (item != null)
                        {
                            style = new TimeLineFormatStyle(this.itemFormatStyle, this.EffectiveAlpha, this.EffectiveBackAlphamode, this.EffectiveForeAlphamode);
                            // Only conditions that are enabled, that evaluate true for the item,
                            // and that have AllowMerge set are applied here, in formatConditions order. The
                            // item's own style is applied last.
                            foreach (TimeLineFormatCondition condition in this.formatConditions)
                            {
                                if (condition.Enabled && condition.EvaluateItem(item) && condition.AllowMerge)
                                {
                                    style = style.ApplyStyle(condition.FormatStyle);
                                }
                            }
                            if ((item.FormatStyle != null) && item.FormatStyle.ShouldSerialize())
                            {
                                style = style.ApplyStyle(item.FormatStyle);
                            }
                        }
                        break;
                    }
            }
            return style;
        }

        /// <summary>
        /// Performs the default drawing for an owner-drawn area. owner must be a LayoutRow for group
        /// rows and row headers, otherwise nothing is drawn.
        /// </summary>
        internal void DrawAreaDefault(DrawTimeLineAreaEventArgs args, object owner)
        {
            switch (args.OwnerDrawnArea)
            {
                case OwnerDrawnArea.Items:
                    {
                        TimeLineItem item = args.Item;
                        if (item == null)
                        {
                            return;
                        }
                        // Three separate style chains are built for the item body, its bar and its
                        // estimated bar, each starting from its own base style.
                        TimeLineFormatStyle itemStyle = new TimeLineFormatStyle(this.itemFormatStyle, this.EffectiveAlpha, this.EffectiveBackAlphamode, this.EffectiveForeAlphamode);
                        TimeLineFormatStyle barStyle = new TimeLineFormatStyle(this.itemsBarFormatStyle, this.EffectiveAlpha, this.EffectiveBackAlphamode, this.EffectiveForeAlphamode);
                        TimeLineFormatStyle estimatedBarStyle = new TimeLineFormatStyle(this.itemsEstimatedBarFormatStyle, this.EffectiveAlpha, this.EffectiveBackAlphamode, this.EffectiveForeAlphamode);
                        TimeLineFormatStyle appliedItemStyle = itemStyle;
                        TimeLineFormatStyle appliedBarStyle = barStyle;
                        TimeLineFormatStyle appliedEstimatedBarStyle = estimatedBarStyle;
                        // Conditions run in formatConditions order. A merging condition layers over what
                        // earlier conditions applied. A non-merging one rebuilds all three chains
                        // from the base styles, discarding earlier results. If A (merge) and then
                        // B (no merge) both match, the result is base plus B.
                        foreach (TimeLineFormatCondition condition in this.formatConditions)
                        {
                            if (condition.Enabled && condition.EvaluateItem(item))
                            {
                                if (condition.AllowMerge)
                                {
                                    appliedItemStyle = appliedItemStyle.ApplyStyle(condition.FormatStyle);
                                    appliedBarStyle = appliedBarStyle.ApplyStyle(condition.ItemsBarFormatStyle);
                                    appliedEstimatedBarStyle = appliedEstimatedBarStyle.ApplyStyle(condition.ItemsEstimatedBarFormatStyle);
                                }
                                else
                                {
                                    appliedItemStyle = itemStyle.ApplyStyle(condition.FormatStyle);
                                    appliedBarStyle = barStyle.ApplyStyle(condition.ItemsBarFormatStyle);
                                    appliedEstimatedBarStyle = estimatedBarStyle.ApplyStyle(condition.ItemsEstimatedBarFormatStyle);
                                }
                            }
                        }
                        // Item-level styles are merged last, so they override every condition.
                        if (item.FormatStyle.ShouldSerialize())
                        {
                            appliedItemStyle = appliedItemStyle.ApplyStyle(item.FormatStyle);
                        }
                        if (item.ItemBarFomatStyle.ShouldSerialize())
                        {
                            appliedBarStyle = appliedBarStyle.ApplyStyle(item.ItemBarFomatStyle);
                        }
                        if (item.ItemEstimatedBarFormatStyle.ShouldSerialize())
                        {
                            appliedEstimatedBarStyle = appliedEstimatedBarStyle.ApplyStyle(item.ItemEstimatedBarFormatStyle);
                        }
                        this.DrawItemsBackground(args.Graphics, item, this.ClientRectangle, appliedItemStyle, appliedBarStyle, appliedEstimatedBarStyle, args.Bounds, !this.ahn);
                        // DisposeStyleCachedData is called on all three applied styles after drawing.
                        appliedItemStyle.DisposeStyleCachedData();
                        appliedEstimatedBarStyle.DisposeStyleCachedData();
                        appliedBarStyle.DisposeStyleCachedData();
                        return;
                    }
                case OwnerDrawnArea.ControlBackground:
                    // The area bounds serve as both the target and the clip.
                    this.DrawControlBackground(args.Graphics, args.Bounds, this.BackgroundImage, args.Bounds);
                    return;

                case OwnerDrawnArea.GroupRow:
                    {
                        Janus.Windows.TimeLine.Internal.LayoutRow group = owner as Janus.Windows.TimeLine.Internal.LayoutRow;
                        if (group == null)
                        {
                            return;
                        }
                        VisualStyle visualStyle = this.GetStyle(ThemedArea.GroupRows);
                        bool themed = this.NeedsFlatStyling(ThemedArea.GroupRows);
                        TimeLineFormatStyle groupStyle = new TimeLineFormatStyle(this.groupRowFormatStyle, this.EffectiveAlpha, this.EffectiveBackAlphamode, this.EffectiveForeAlphamode);
                        // The group row is drawn with no text painter and with themed and visual
                        // settings taken from the GroupRows area.
                        TimeLineGroupRow groupRow = this.GetGroupRow(group.Node);
                        this.DrawRowBorder(args.Graphics, args.Bounds, group, groupRow, (TextDrawer) null, args.GetPreviousRow(), themed, visualStyle, groupStyle, args.Bounds, false);
                        return;
                    }
                case OwnerDrawnArea.RowHeader:
                    {
                        Janus.Windows.TimeLine.Internal.LayoutRow group = owner as Janus.Windows.TimeLine.Internal.LayoutRow;
                        if (group != null)
                        {
                            bool themed = this.NeedsFlatStyling(ThemedArea.RowHeader);
                            TimeLineFormatStyle headerStyle = new TimeLineFormatStyle(this.headerFormatStyle, this.EffectiveAlpha, this.EffectiveBackAlphamode, this.EffectiveForeAlphamode);
                            VisualStyle visualStyle = this.GetStyle(ThemedArea.RowHeader);
                            // The row header is drawn in two calls, the first placed just below
                            // the header at base.GetHeaderHeight() + ClientRectangle.Top + 1, the second using
                            // the group's top and indent.
                            this.DrawRowHeader(args.Graphics, base.GetHeaderHeight() + this.ClientRectangle.Top + 1, group, group.GroupRow, args.GetPreviousRow(), (TextDrawer) null, themed, visualStyle, headerStyle, args.Bounds, false);
                            this.DrawRowIndent(args.Graphics, this.ClientRectangle, group, group.Bounds.Top, group.Indent, themed, headerStyle, false);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Paints the control background only where bounds overlaps clipBounds. It fills backgroundFormatStyle's
        /// colour (or GetControlBackColor() when backgroundFormatStyle has none), then draws BackgroundImage in backgroundImageDrawMode mode, then the
        /// watermark. Nothing is drawn when the overlap is empty.
        /// </summary>
        internal void DrawControlBackground(Graphics graphics, Rectangle bounds, Image image, Rectangle clipBounds)
        {
            Rectangle visibleBounds = Rectangle.Intersect(clipBounds, bounds);
            if ((visibleBounds.Width != 0) && (visibleBounds.Height != 0))
            {
                TimeLineFormatStyle backgroundStyle = new TimeLineFormatStyle(this.backgroundFormatStyle);
                if (backgroundStyle.BackColor.IsEmpty)
                {
                    backgroundStyle.BackColor = this.GetControlBackColor();
                }
                Brush brush = backgroundStyle.GetBackBrush(visibleBounds);
                if (brush != null)
                {
                    graphics.FillRectangle(brush, visibleBounds);
                }
                backgroundStyle.DisposeStyleCachedData();
                if (this.BackgroundImage != null)
                {
                    this.DrawBackgroundImage(graphics, bounds, this.BackgroundImage, this.backgroundImageDrawMode, clipBounds);
                }
                if (this.WatermarkImage != null)
                {
                    // The WatermarkImage getter creates watermarkImage on first access, so this check always
                    // passes and watermarkImage exists before watermarkImage.a runs.
                    this.watermarkImage.Draw(graphics, bounds);
                }
            }
        }

        /// <summary>
        /// Draws image inside bounds according to drawMode. Empty falls back to backgroundImageDrawMode, and if backgroundImageDrawMode is
        /// also Empty the image is stretched. clipBounds only decides whether anything is drawn;
        /// the drawing itself covers all of bounds.
        /// </summary>
        internal void DrawBackgroundImage(Graphics graphics, Rectangle bounds, Image image, BackgroundImageDrawMode drawMode, Rectangle clipBounds)
        {
            Rectangle visibleBounds = Rectangle.Intersect(clipBounds, bounds);
            if ((visibleBounds.Width != 0) && (visibleBounds.Height != 0))
            {
                if (drawMode == BackgroundImageDrawMode.Empty)
                {
                    drawMode = this.backgroundImageDrawMode;
                }
                if (image != null)
                {
                    switch (drawMode)
                    {
                        case BackgroundImageDrawMode.Empty:
                        case BackgroundImageDrawMode.Stretch:
                            graphics.DrawImage(image, bounds, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                            return;

                        case BackgroundImageDrawMode.Tile:
                            {
                                // TextureBrush tiles from the origin of the drawing surface, not
                                // from bounds' corner, so the pattern keeps its position as bounds
                                // moves.
                                Brush brush = new TextureBrush(image, WrapMode.Tile);
                                graphics.FillRectangle(brush, bounds);
                                brush.Dispose();
                                return;
                            }
                        case BackgroundImageDrawMode.Center:
                            {
                                // The clip is narrowed to bounds and restored afterwards, so an
                                // image larger than bounds is cropped. For example, bounds 100
                                // wide with an image 140 wide gives x = X - 20.
                                Region clipRegion = new Region(bounds);
                                Region previousClip = graphics.Clip;
                                graphics.Clip = clipRegion;
                                int x = bounds.X + ((bounds.Width - image.Width) / 2);
                                int y = bounds.Y + ((bounds.Height - image.Height) / 2);
                                graphics.DrawImage(image, new Rectangle(x, y, image.Width, image.Height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                                graphics.Clip = previousClip;
                                clipRegion.Dispose();
                                previousClip.Dispose();
                                return;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Tiles the image from the top-left of bounds in whole-image steps without clipping, so
        /// the last row and column can overhang bounds.
        /// </summary>
        private void TileImage(Graphics graphics, Image image, Rectangle bounds, Rectangle clipBounds)
        {
            for (int y = bounds.Y; y < bounds.Bottom; y += image.Height)
            {
                for (int x = bounds.X; x < bounds.Right; x += image.Width)
                {
                    Rectangle tileBounds = new Rectangle(x, y, image.Width, image.Height);
                    graphics.DrawImage(image, tileBounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                }
            }
        }

        /// <summary>
        /// Centres the image in bounds at its natural size, without narrowing the clip.
        /// </summary>
        private void CenterImage(Graphics graphics, Image image, Rectangle bounds, Rectangle clipBounds)
        {
            int x = bounds.X + ((bounds.Width - image.Width) / 2);
            int y = bounds.Y + ((bounds.Height - image.Height) / 2);
            Rectangle imageBounds = new Rectangle(x, y, image.Width, image.Height);
            graphics.DrawImage(image, imageBounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Stretches the whole image over bounds.
        /// </summary>
        private void StretchImage(Graphics graphics, Image image, Rectangle bounds, Rectangle clipBounds)
        {
            graphics.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
        }

        [Description("Indicates how to draw a watermark image in the background."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Appearance"), TypeConverter(typeof(ExpandableObjectConverter))]
        public TimeLineWatermarkImage WatermarkImage
        {
            // watermarkImage is created on first access, so this property never returns null.
            get
            {
                if (this.watermarkImage == null)
                {
                    this.watermarkImage = new TimeLineWatermarkImage(this);
                }
                return this.watermarkImage;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWatermarkImage()
        {
            // Nothing is serialized when the watermark was never created.
            if (this.watermarkImage == null)
            {
                return false;
            }
            return this.watermarkImage.ShouldSerialize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetWatermarkImage()
        {
            // Goes through the getter, which creates watermarkImage if needed before resetting it.
            this.WatermarkImage.Reset();
        }

        /// <summary>
        /// Returns false when Cancel is set on the args after OnEditingItem. OnTimerTick() checks this before
        /// creating an in-place editor.
        /// </summary>
        internal bool RaiseEditingItem(TimeLineItem item)
        {
            ItemCancelEventArgs args = new ItemCancelEventArgs(item);
            this.OnEditingItem(args);
            return !args.Cancel;
        }

        /// <summary>
        /// Called with the item once its edit is done.
        /// </summary>
        internal void RaiseItemEdited(TimeLineItem item)
        {
            ItemEventArgs args = new ItemEventArgs(item);
            this.OnItemEdited(args);
        }

        private FocusZone GetFocusZone()
        {
            return this.focusZone;
        }

        /// <summary>
        /// Switching to the same zone does nothing. Otherwise the old zone is cleaned up first (currentItem
        /// and focusedRow cleared for Items, HasFocus cleared on a tier), then focusZone is set, then HasFocus is set
        /// on the new tier. Entering Items needs no extra step.
        /// </summary>
        private void SetFocusZone(FocusZone focusZone)
        {
            if (this.focusZone != focusZone)
            {
                switch (this.focusZone)
                {
                    case FocusZone.Items:
                        this.currentItem = null;
                        this.focusedRow = null;
                        break;

                    case FocusZone.BottomTierScale:
                        this.BottomTier.HasFocus = false;
                        break;

                    case FocusZone.MiddleTierScale:
                        this.MiddleTier.HasFocus = false;
                        break;

                    case FocusZone.TopTierScale:
                        this.TopTier.HasFocus = false;
                        break;
                }
                this.focusZone = focusZone;
                switch (this.focusZone)
                {
                    case FocusZone.BottomTierScale:
                        this.BottomTier.HasFocus = true;
                        break;

                    case FocusZone.MiddleTierScale:
                        this.MiddleTier.HasFocus = true;
                        break;

                    case FocusZone.TopTierScale:
                        this.TopTier.HasFocus = true;
                        break;
                }
            }
        }

        [Category("Behavior"), Description("Indicates whether the Tab key is handled by the control to select items."), DefaultValue(true)]
        public bool AcceptsTab
        {
            get
            {
                return this.acceptsTab;
            }
            set
            {
                this.acceptsTab = value;
            }
        }

        /// <summary>
        /// Returns the x position just right of the group columns: left + groupIndent * (Groups.Count - 1)
        /// + 1, plus RowHeaderWidth when the last group is shown as a row header. With left 0, groupIndent
        /// 20, 3 groups and width 100 the result is 141. With no groups, left is returned
        /// unchanged.
        /// </summary>
        internal int GetGroupColumnsRight(int left)
        {
            if (this.Groups.Count <= 0)
            {
                return left;
            }
            int result = (left + (this.groupIndent * (this.Groups.Count - 1))) + 1;
            if (this.ShowLastGroupAsRowHeader)
            {
                result += this.RowHeaderWidth;
            }
            return result;
        }

        /// <summary>
        /// With editItem set, calls StopHotTracking(), and if editing is allowed and not vetoed, adds an ItemTextEditor
        /// for editItem. When vetoed, it only repaints. With only hotTrackItem set, it toggles hotTrackItem.IsHotTracking, repaints
        /// that area and counts calls in hotTrackBlinkCount.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs args)
        {
            if (this.editItem != null)
            {
                this.StopHotTracking();
                if (this.AllowEdit)
                {
                    if (this.RaiseEditingItem(this.editItem))
                    {
                        this.editor = new ItemTextEditor(this, this.editItem, this.useDefaultMenu);
                        base.Controls.Add(this.editor);
                        // The editor starts at editItem's bounds and is clipped to the space between
                        // the group columns and the client's right edge.
                        Rectangle editorBounds = TimeLineHelper.ToRectangle(this.editItem.itemBounds);
                        int minLeft = this.GetGroupColumnsRight(this.ClientRectangle.Left);
                        // Overflow on the left is cut from the width and the left edge moved to
                        // minLeft, and DrawLeftBorder is set false. For example, X 120 and width 200 with
                        // minLeft 141 become X 141 and width 179.
                        if (editorBounds.X < minLeft)
                        {
                            int overflow = minLeft - editorBounds.X;
                            this.editor.DrawLeftBorder = false;
                            editorBounds.Width -= overflow;
                            editorBounds.X = minLeft;
                        }
                        // Overflow on the right is cut from the width only, and DrawRightBorder is set false.
                        if (editorBounds.Right > this.ClientRectangle.Right)
                        {
                            int overflow = editorBounds.Right - this.ClientRectangle.Right;
                            this.editor.DrawRightBorder = false;
                            editorBounds.Width -= overflow;
                        }
                        this.editor.Bounds = editorBounds;
                    }
                    else
                    {
                        this.Invalidate();
                    }
                }
            }
            else if (this.hotTrackItem != null)
            {
                this.hotTrackItem.IsHotTracking = !this.hotTrackItem.IsHotTracking;
                this.Invalidate(TimeLineHelper.ToRectangle(this.hotTrackItem.itemBounds));
                this.hotTrackBlinkCount++;
                // Once hotTrackBlinkCount goes past 4, StopHotTracking() ends the toggling.
                if (this.hotTrackBlinkCount > 4)
                {
                    this.StopHotTracking();
                }
            }
        }

        /// <summary>
        /// timer is stopped and its Interval reset to the system double-click time only when timer exists
        /// and is enabled. The blinking item is cleared in every case.
        /// </summary>
        private void StopHotTracking()
        {
            if ((this.timer != null) && this.timer.Enabled)
            {
                this.timer.Stop();
                this.timer.Interval = SystemInformation.DoubleClickTime;
            }
            this.HotTrackItem = null;
        }

        internal TimeLineTable GetTimeLineTable()
        {
            // The cast throws InvalidCastException if dataManager's root table is not a TimeLineTable.
            return (TimeLineTable) this.dataManager.RootTable;
        }

        /// <summary>
        /// Gives the row's ItemTag a TimeLineItem once; a holder that already has one is left
        /// alone. While ignoreChangeEvents holds the item being written, that instance is rebound to this row rather than a new
        /// item being made. Otherwise a new item is created with its itemCollection taken from items, and OnItemRead
        /// is called.
        /// </summary>
        internal void EnsureRowItem(JanusRow row)
        {
            ItemTag holder = (ItemTag) row.Tag;
            if (holder.item == null)
            {
                if (this.ignoreChangeEvents != null)
                {
                    this.ignoreChangeEvents.dataRow = row as DataHolderRow;
                    holder.item = this.ignoreChangeEvents;
                }
                else
                {
                    holder.item = new TimeLineItem(row as DataHolderRow);
                    holder.item.itemCollection = this.items;
                    this.OnItemRead(new ItemEventArgs(holder.item));
                }
            }
        }

        #region ISupportFilterEditor Members

        IJanusCondition ISupportFilterEditor.CreateCondition()
        {
            return new TimeLineFilterCondition();
        }

        IJanusTable ISupportFilterEditor.RootTable
        {
            get { return this.GetTimeLineTable(); }
        }

        /// <summary>
        /// Handlers are stored in the Events list under the key EventRootTableChanged.
        /// </summary>
        event EventHandler ISupportFilterEditor.RootTableChanged
        {
            add { this.Events.AddHandler(EventRootTableChanged, value); }
            remove { this.Events.RemoveHandler(EventRootTableChanged, value); }
        }

        #endregion

        /// <summary>
        /// Each new object() has a distinct identity that can serve as an EventHandlerList key by
        /// reference, as EventRootTableChanged does for RootTableChanged.
        /// </summary>
        private static readonly object zr = new object();
        private static readonly object EventDropDown = new object();
        private static readonly object EventCalendarCloseUp = new object();
        private static readonly object EventDrawTimeLineArea = new object();
        private static readonly object EventSelectedItemsChanged = new object();
        private static readonly object EventEditingItem = new object();
        private static readonly object EventFormattingGroupRow = new object();
        private static readonly object EventFilterApplied = new object();
        private static readonly object EventItemRead = new object();
        private static readonly object EventApplyingFilter = new object();
        private static readonly object EventValidatingItemText = new object();
        private static readonly object EventItemDropped = new object();
        private static readonly object EventDroppingItem = new object();
        private static readonly object EventItemDrag = new object();
        private static readonly object EventDraggingItem = new object();
        private static readonly object EventGetNewObject = new object();
        private static readonly object EventAddingItem = new object();
        private static readonly object EventItemChanging = new object();
        private static readonly object EventRootTableChanged = new object();
        private static readonly object EventReset = new object();
        private static readonly object EventItemChanged = new object();
        private static readonly object EventItemAdded = new object();
        private static readonly object EventItemRemoved = new object();
        private static readonly object EventRemovingItem = new object();
        private static readonly object EventLayoutLoad = new object();
        private static readonly object EventCurrentLayoutChanged = new object();
        private static readonly object EventSelectedRangeChanged = new object();
        private static readonly object EventLastDateChanged = new object();
        private static readonly object EventVerticalScrollPositionChanged = new object();
        private static readonly object EventFirstDateChanged = new object();
        private static readonly object EventCurrentLayoutChanging = new object();
        private static readonly object EventItemEdited = new object();
        private static readonly object EventItemsLoaded = new object();
    }
}
