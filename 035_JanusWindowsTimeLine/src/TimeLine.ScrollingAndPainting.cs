/*
 * Keeps the control's visible date window in step with wheel and scroll-bar input, moves between
 * items inside groups, checks the timescale tiers and paints everything. Every date move ends by
 * setting FirstDate after two clamps: first to MinDate, then so that the current span (LastDate
 * minus FirstDate) ends no later than MaxDate. The lastHorizontalScrollValue field holds the last synced base.HorizontalScrollingBar.Value
 * value, and the ThumbTrack path turns the difference between the two into a date offset. Pending
 * work is flagged in timescaleInvalid, rowsInvalid and layoutPending, and OnPaint and EnsureVisible clear these flags in that
 * order by calling InitUI, then BuildLayoutRows, then RefreshScrollBars. Suspending timescale validation takes a snapshot through SaveTimescaleDisplay;
 * resuming restores it through RestoreTimescaleDisplay and throws if the tiers fail the check.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine.Data;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
    public partial class TimeLine : ScrollableBase, IFormatStyleOwner, IHourRangeContainer, DropDownOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ITextBoxOwner, ISupportFilterEditor, IPersistComponentSettings
    {
        // Methods
        private TimeLineHourRange FindHourRange(TimeLineHourRangeCollection hourRanges, DateRange dateRange)
        {
            // Returns the first range in collection order that TimeLineHelper.IsInHourRange matches for dateRange and
            // the range's DayOfWeek, so an earlier entry wins when several ranges match.
            foreach (TimeLineHourRange range in hourRanges)
            {
                if (TimeLineHelper.IsInHourRange(dateRange, range.DayOfWeek, range))
                {
                    return range;
                }
            }
            // Returns null when the collection is empty or no range matches.
            return null;
        }

        internal void BuildLayoutRows()
        {
            // The rebuild is skipped when rowBuildEnabled is unset or isInitializing is set, but layoutPending is still raised
            // below, so a repaint is always requested.
            if (this.rowBuildEnabled && !this.isInitializing)
            {
                if (this.layoutEngine == null)
                {
                    // The LayoutRowCollection is created on first use and then reused, so it is cleared instead
                    // of being replaced.
                    this.layoutEngine = new LayoutRowCollection();
                }
                this.layoutEngine.Clear();
                LayoutRow rootRow = new LayoutRow(RowType.SourceRow, this.dataManager.RootRow, null);
                Graphics graphics = base.CreateGraphics();
                // The starting y is one pixel below base.GetHeaderHeight() measured from the client top, which
                // is the same offset OnPaint uses for the top of the item clip.
                int num = (base.GetHeaderHeight() + base.ClientRectangle.Top) + 1;
                // rowsInvalid is cleared before the rebuild so that OnPaint and EnsureVisible do not call
                // BuildLayoutRows again for the same pending change.
                this.rowsInvalid = false;
                this.GetRowWithLanesHeights(graphics, this.dataManager.RootRow.Rows, rootRow, num);
                this.BuildRowList();
                // The Graphics comes from CreateGraphics and is owned here, so it is disposed once
                // the rebuild and BuildRowList() are done.
                graphics.Dispose();
                graphics = null;
            }
            // Setting layoutPending makes the next OnPaint or EnsureVisible call RefreshScrollBars before it uses the
            // layout.
            this.layoutPending = true;
            this.Invalidate();
        }

        internal void ApplyFieldEdit(TimeLineField field, EditType editType)
        {
            // Field edits are applied to itemsTable only when IsUnbound() is true and itemsTable exists; otherwise they
            // are ignored.
            if (this.IsUnbound() && (this.itemsTable != null))
            {
                switch (editType)
                {
                    case EditType.Change:
                        // Change requires no column work and falls out of the switch.
                        break;

                    case EditType.Add:
                        // Only fields with custom mapping get a column in itemsTable, added under their
                        // DataMember with the field's Type.
                        if (field.DataMemberMapping == DataMemberMapping.Custom)
                        {
                            this.itemsTable.Columns.Add(field.DataMember, field.Type);
                        }
                        return;

                    case EditType.Remove:
                        if (field.DataMemberMapping == DataMemberMapping.Custom)
                        {
                            // Removal is by DataMember name and again only for custom-mapped
                            // fields, mirroring the Add case.
                            this.itemsTable.Columns.Remove(field.DataMember);
                        }
                        return;

                    case EditType.Clear:
                        this.RecreateUnboundTable();
                        break;

                    default:
                        return;
                }
            }
        }

        public void SuspendTimescaleValidation()
        {
            // Clearing timescaleValidationEnabled makes IsValidTimescaleTiers(TimescaleTiers) return true for every tier combination, so tier
            // properties can be changed one at a time without failing the interval check in
            // between.
            this.timescaleValidationEnabled = false;
            // SaveTimescaleDisplay takes the snapshot that RestoreTimescaleDisplay restores if the tiers turn out to be invalid on resume.
            this.SaveTimescaleDisplay();
        }

        public void ResumeTimescaleValidation()
        {
            // Validation is turned back on before the check; otherwise IsValidTimescaleTiers(timescaleTiers) would pass
            // automatically.
            this.timescaleValidationEnabled = true;
            if (!this.IsValidTimescaleTiers(this.timescaleTiers))
            {
                // The snapshot is restored before throwing, so the control keeps its last valid
                // tier setup.
                this.RestoreTimescaleDisplay();
                throw new ArgumentException(global::a.apr("ᒪᓗᒉᓞᓙᓙᓎᓛᒉᓝᓒᓎᓛᒉᓑᓊᓜᒉᓕᓎᓜᓜᒉᓝᓒᓖᓎᒉᓙᓎᓛᒉᓝᓒᓌᓔᒉᓝᓑᓊᓗᒉᓘᓗᓎᒉᓘᓏᒉᓝᓑᓎᒉᓝᓒᓎᓛᓜᒉᓋᓎᓕᓘᓠᒉᓒᓝᒗ"));
            }
            // Reached only when the tiers pass the check; InvalidateTimescale flags timescaleInvalid so the next paint or
            // EnsureVisible calls InitUI.
            this.InvalidateTimescale();
        }

        private void SaveTimescaleDisplay()
        {
            // Saves timescaleTiers into appliedTimescaleTiers and calls ResetDisplay on the three timescale objects topTier, middleTier and bottomTier; RestoreTimescaleDisplay
            // undoes both steps with ApplyDisplay.
            this.appliedTimescaleTiers = this.timescaleTiers;
            this.topTier.ResetDisplay();
            this.middleTier.ResetDisplay();
            this.bottomTier.ResetDisplay();
        }

        private void RestoreTimescaleDisplay()
        {
            // Puts timescaleTiers back from the snapshot that SaveTimescaleDisplay took and calls ApplyDisplay on the same three
            // timescale objects.
            this.timescaleTiers = this.appliedTimescaleTiers;
            this.topTier.ApplyDisplay();
            this.middleTier.ApplyDisplay();
            this.bottomTier.ApplyDisplay();
        }

        internal void InvalidateTimescale()
        {
            // timescaleInvalid stays set until a paint or EnsureVisible sees it; those callers first resume
            // validation if it is off, then call InitUI.
            this.timescaleInvalid = true;
            this.InvalidateTimescaleAndRows();
        }

        internal bool IsValidTimescaleTiers(TimescaleTiers tiers)
        {
            // The check uses the control's own TimescaleTiers and tier properties. It passes at
            // once when validation is suspended, when isInitializing is set, or when only one tier is shown.
            if (this.timescaleValidationEnabled && (!this.isInitializing && (this.TimescaleTiers != TimescaleTiers.OneTier)))
            {
                // In two-tier mode only BottomTier against MiddleTier is compared; three-tier mode
                // also requires MiddleTier to be no longer than TopTier.
                if (this.IsValidTierPair(this.BottomTier, this.MiddleTier))
                {
                    if ((this.TimescaleTiers == TimescaleTiers.ThreeTiers) && !this.IsValidTierPair(this.MiddleTier, this.TopTier))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        internal bool IsValidTierPair(Timescale lowerTier, Timescale upperTier)
        {
            // Both tiers are turned into a length in seconds (interval unit times Count) and
            // compared. An interval outside the seven cases below leaves its length at 0.
            int num = 0;
            int num2 = 0;
            TimeLineInterval interval = lowerTier.Interval;
            switch (interval)
            {
                case TimeLineInterval.Second:
                    num = lowerTier.Count;
                    break;

                case TimeLineInterval.Minute:
                    num = 60 * lowerTier.Count;
                    break;

                case TimeLineInterval.Hour:
                    num = 3600 * lowerTier.Count;
                    break;

                case TimeLineInterval.Day:
                    num = 86400 * lowerTier.Count;
                    break;

                case TimeLineInterval.Week:
                    num = 604800 * lowerTier.Count;
                    break;

                case TimeLineInterval.Month:
                    // A month is counted as a fixed 28 days here, so the comparison does not
                    // depend on the calendar.
                    num = 2419200 * lowerTier.Count;
                    break;

                case TimeLineInterval.Year:
                    // A year is counted as 365 days.
                    num = 31536000 * lowerTier.Count;
                    break;
            }
            interval = upperTier.Interval;
            switch (interval)
            {
                case TimeLineInterval.Second:
                    num2 = upperTier.Count;
                    break;

                case TimeLineInterval.Minute:
                    num2 = 60 * upperTier.Count;
                    break;

                case TimeLineInterval.Hour:
                    num2 = 3600 * upperTier.Count;
                    break;

                case TimeLineInterval.Day:
                    num2 = 86400 * upperTier.Count;
                    break;

                case TimeLineInterval.Week:
                    num2 = 604800 * upperTier.Count;
                    break;

                case TimeLineInterval.Month:
                    num2 = 2419200 * upperTier.Count;
                    break;

                case TimeLineInterval.Year:
                    num2 = 31536000 * upperTier.Count;
                    break;
            }
            // Equal lengths pass. For example, a lower tier of Hour with Count 6 gives 21600, an
            // upper tier of Day with Count 1 gives 86400, and 21600 <= 86400 passes; Day 2 against
            // Hour 12 gives 172800 > 43200 and fails.
            return (num <= num2);
        }

        internal void RequestLayout()
        {
            // Requests a rebuild through RefreshScrollBars on the next paint without doing the work now.
            this.layoutPending = true;
            this.Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            this.ScrollByWheel(e.Delta);
        }

        private void ScrollByWheel(int delta)
        {
            // Wheel scrolling is ignored until the handle exists, and also while editItem is set or calendarDropped
            // is set.
            if (base.Created && ((this.editItem == null) && !this.calendarDropped))
            {
                // The base class handles the wheel first; the date window moves only when pk is
                // set after that call.
                base.ProcessMouseWheel(delta);
                if (this.pk)
                {
                    // The local copy of scaleHeight is taken just before the divisions below, so the ratio
                    // scaleHeight / this.scaleHeight is 1 and each notch moves the window by one whole unit of the
                    // bottom tier.
                    int scaleHeight = this.scaleHeight;
                    int num2 = 0;
                    // A negative delta moves the window later and a positive one moves it earlier;
                    // a zero delta leaves the step at 0, so time becomes firstDate unchanged.
                    if (delta < 0)
                    {
                        num2 = 1;
                    }
                    else if (delta > 0)
                    {
                        num2 = -1;
                    }
                    DateTime time = this.FirstDate;
                    if (this.BottomTier.Interval == TimeLineInterval.Year)
                    {
                        float num3 = num2 * (((float)scaleHeight) / ((float)this.scaleHeight));
                        // For a yearly bottom tier, one notch is the number of days in firstDate's year,
                        // for example 365 days forward for a downward notch in a non-leap year.
                        num3 *= DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInYear(this.firstDate.Year);
                        time = this.firstDate.AddDays((double)num3);
                    }
                    else if (this.BottomTier.Interval == TimeLineInterval.Month)
                    {
                        float num4 = num2 * (((float)scaleHeight) / ((float)this.scaleHeight));
                        // For a monthly bottom tier, one notch is the number of days in firstDate's
                        // month, so a downward notch from a 30-day month moves 30 days.
                        num4 *= DateTime.DaysInMonth(this.firstDate.Year, this.firstDate.Month);
                        time = this.firstDate.AddDays((double)num4);
                    }
                    else
                    {
                        // For finer tiers, one notch is unitSeconds seconds, added to firstDate.
                        float num5 = (num2 * (((float)scaleHeight) / ((float)this.scaleHeight))) * this.unitSeconds;
                        time = this.firstDate.AddSeconds((double)num5);
                    }
                    if (time < this.MinDate)
                    {
                        time = this.MinDate;
                    }
                    // The MaxDate clamp runs after the MinDate clamp, so when the span is wider
                    // than MaxDate minus MinDate the result can land before MinDate.
                    if (time.Add(this.LastDate.Subtract(this.FirstDate)) > this.MaxDate)
                    {
                        time = this.MaxDate.Subtract(this.LastDate.Subtract(this.FirstDate));
                    }
                    this.FirstDate = time;
                    // After FirstDate changes, base.HorizontalScrollingBar.RestartThumbDrag() is called and lastHorizontalScrollValue is resynced to
                    // base.HorizontalScrollingBar.Value, so a later ThumbTrack event does not count this move again.
                    base.HorizontalScrollingBar.RestartThumbDrag();
                    this.lastHorizontalScrollValue = base.HorizontalScrollingBar.Value;
                }
            }
        }

        public void ScrollUp(int steps)
        {
            // Nothing happens while base.VerticalScrollingBar is not visible; the new value is passed to e
            // unchanged, with no range check here.
            if (base.VerticalScrollingBar.Visible)
            {
                base.VerticalScrollingBar.Value = base.VerticalScrollingBar.Value - steps;
            }
        }

        public void ScrollDown(int steps)
        {
            if (base.VerticalScrollingBar.Visible)
            {
                base.VerticalScrollingBar.Value = base.VerticalScrollingBar.Value + steps;
            }
        }

        public void ScrollRight(int steps)
        {
            if (base.HorizontalScrollingBar.Visible)
            {
                // lastHorizontalScrollValue is shifted by the same step count because the ThumbTrack branch of
                // OnHorizontalScroll measures movement as base.HorizontalScrollingBar.Value minus lastHorizontalScrollValue.
                base.HorizontalScrollingBar.Value = base.HorizontalScrollingBar.Value + steps;
                this.lastHorizontalScrollValue -= steps;
                this.OnHorizontalScroll(ScrollEventType.ThumbTrack);
            }
        }

        public void ScrollLeft(int steps)
        {
            if (base.HorizontalScrollingBar.Visible)
            {
                base.HorizontalScrollingBar.Value = base.HorizontalScrollingBar.Value - steps;
                this.lastHorizontalScrollValue += steps;
                this.OnHorizontalScroll(ScrollEventType.ThumbTrack);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int VerticalScrollbarPosition
        {
            get
            {
                // Returns 0 when base.VerticalScrollingBar is null; the setter below ignores the value in that
                // case.
                if (base.VerticalScrollingBar != null)
                {
                    return base.VerticalScrollingBar.Value;
                }
                return 0;
            }
            set
            {
                if (base.VerticalScrollingBar != null)
                {
                    base.VerticalScrollingBar.Value = value;
                }
            }
        }

        protected override void OnScrollBarScroll(int scrollCode)
        {
            // When ValidateCellEditing() is false, codes 7, 8 and 12 only call base.HorizontalScrollingBar.SetValueSilently with lastHorizontalScrollValue. Every other code
            // calls base.VerticalScrollingBar.SetValueSilently with the index from firstVisibleRow.b(), or 0 when firstVisibleRow is null, and raises
            // VerticalScrollPositionChanged.
            if (!this.ValidateCellEditing())
            {
                switch (scrollCode)
                {
                    case 7:
                    case 8:
                    case 12:
                        base.HorizontalScrollingBar.SetValueSilently(this.lastHorizontalScrollValue);
                        return;
                }
                int num = 0;
                if (this.firstVisibleRow != null)
                {
                    num = this.firstVisibleRow.RowIndex;
                }
                base.VerticalScrollingBar.SetValueSilently(num);
                this.OnVerticalScrollPositionChanged(EventArgs.Empty);
                return;
            }
            // When ValidateCellEditing() is true, codes above 6 other than 7 do nothing.
            if (scrollCode > 6)
            {
                if (scrollCode == 7)
                {
                    // Code 7 with oj set: at MinDate, currentValue is set to Min. Otherwise, if Value sits at
                    // Min, currentValue is set to Min plus LargeChange, capped at Max. Either way ApplyValue() then applies
                    // currentValue, so the thumb rests at its lower end only while the window truly starts
                    // at MinDate.
                    if (this.oj)
                    {
                        if (this.FirstDate == this.MinDate)
                        {
                            base.HorizontalScrollingBar.currentValue = base.HorizontalScrollingBar.Min;
                            base.HorizontalScrollingBar.ApplyValue();
                        }
                        else if (base.HorizontalScrollingBar.Value == base.HorizontalScrollingBar.Min)
                        {
                            base.HorizontalScrollingBar.currentValue = base.HorizontalScrollingBar.Min + base.HorizontalScrollingBar.LargeChange;
                            if (base.HorizontalScrollingBar.currentValue > base.HorizontalScrollingBar.Max)
                            {
                                base.HorizontalScrollingBar.currentValue = base.HorizontalScrollingBar.Max;
                            }
                            base.HorizontalScrollingBar.ApplyValue();
                        }
                    }
                    // lastHorizontalScrollValue is resynced after each adjustment so that ThumbTrack deltas start from
                    // the applied position.
                    this.lastHorizontalScrollValue = base.HorizontalScrollingBar.Value;
                    if (this.oj)
                    {
                        // The mirror check for the upper end allows a one-minute margin before
                        // MaxDate. Away from that end, a thumb at Max is pulled back by LargeChange, but
                        // not below Min.
                        if (this.LastDate >= this.MaxDate.AddMinutes(-1.0))
                        {
                            base.HorizontalScrollingBar.currentValue = base.HorizontalScrollingBar.Max;
                            base.HorizontalScrollingBar.ApplyValue();
                        }
                        else if (base.HorizontalScrollingBar.Value == base.HorizontalScrollingBar.Max)
                        {
                            base.HorizontalScrollingBar.currentValue = base.HorizontalScrollingBar.Max - base.HorizontalScrollingBar.LargeChange;
                            if (base.HorizontalScrollingBar.currentValue < base.HorizontalScrollingBar.Min)
                            {
                                base.HorizontalScrollingBar.currentValue = base.HorizontalScrollingBar.Min;
                            }
                            base.HorizontalScrollingBar.ApplyValue();
                        }
                    }
                    this.lastHorizontalScrollValue = base.HorizontalScrollingBar.Value;
                }
                return;
            }
            if (this.firstVisibleRow != null)
            {
                // For codes 6 and below, firstVisibleRow becomes the entry of rows at the position Value, or null
                // when the position is past the end. This runs only while firstVisibleRow is non-null.
                if (base.VerticalScrollingBar.Value < this.rows.Count)
                {
                    this.firstVisibleRow = (LayoutRow) this.rows[base.VerticalScrollingBar.Value];
                }
                else
                {
                    this.firstVisibleRow = null;
                }
                this.OnVerticalScrollPositionChanged(EventArgs.Empty);
                this.BuildRowList();
                base.Invalidate();
            }
        }

        protected internal override void OnScrollFindNext(EventArgs e)
        {
        }

        private void MoveToPreviousItem(LayoutRow fromGroup, DateTime fromDate, int itemIndex, int itemRow)
        {
            JanusRow[] rows;
            JanusRow row2;
            JanusRow dataRow = null;
            JanusRow row = null;
            TimeLineItem item;
            // Searches the given group's row, or the root when there is no group or the group has
            // no row. The search goes backward and finds the last item that starts at or before
            // fromDate.
            if ((fromGroup != null) && (fromGroup.Node != null))
            {
                row = fromGroup.Node;
            }
            else
            {
                row = this.DataProvider.RootRow;
            }
            rows = row.GetDataRows(this.GetTimeLineTable());
            for (int i = rows.Length - 1; i >= 0; i--)
            {
                row2 = rows[i];
                item = TimeLineDataProvider.GetTimeLineItem(row2);
                if ((item == null) || !(fromDate >= item.StartTime))
                {
                    continue;
                }
                // An item that starts exactly at fromDate is taken only if its Index differs from
                // itemIndex and its GetSubRowIndex() is no greater than itemRow. This keeps the search from
                // landing on the item it started from.
                if (!(fromDate == item.StartTime) || ((item.Index != itemIndex) && (item.GetSubRowIndex() <= itemRow)))
                {
                    dataRow = row2;
                    break;
                }
            }
            if (dataRow != null)
            {
                item = TimeLineDataProvider.GetTimeLineItem(dataRow);
                // The found item is used only if it starts strictly between MinDate and MaxDate;
                // otherwise the search falls back to the group returned by GetPreviousGroupRow().
                if (((item != null) && (item.StartTime > this.MinDate)) && (item.StartTime < this.MaxDate))
                {
                    this.currentItem = item;
                    // SetSelection selects the item and ScrollRowIntoView(dataRow) scrolls it into view. Update then forces
                    // the pending paint, so the layout that itemBounds reads is current.
                    this.SetSelection(this.currentItem);
                    this.ScrollRowIntoView(dataRow);
                    base.Update();
                    // currentItem is assigned again after the calls above, so the location lookup reads
                    // this item's itemBounds whatever those calls left in currentItem.
                    this.currentItem = item;
                    // The group for the focused item is found from the item's own position through
                    // _RowAtPoint(x, y).
                    this.focusedRow = this._RowAtPoint((int)this.currentItem.itemBounds.Location.X, (int)this.currentItem.itemBounds.Location.Y);
                    return;
                }
            }
            // Fallback when no earlier item qualifies: the previous group row is focused instead, currentItem
            // is cleared, and ScrollRowIntoView(JanusRow) is asked to show that group's row. ScrollRowIntoView(JanusRow) does
            // nothing for a row without a visible item.
            LayoutRow previousGroupRow = this.GetPreviousGroupRow();
            if (previousGroupRow != null)
            {
                this.focusedRow = previousGroupRow;
                this.currentItem = null;
                this.FocusRow(this.focusedRow);
                this.ScrollRowIntoView(this.focusedRow.Node);
            }
        }

        private void MoveToPreviousItem(LayoutRow fromGroup, DateTime fromDate, int itemIndex, int itemRow, object groupValue)
        {
            JanusRow[] rows;
            JanusRow row2;
            JanusRow dataRow = null;
            JanusRow row = null;
            TimeLineItem item;
            object obj2;
            if ((fromGroup != null) && (fromGroup.Node != null))
            {
                row = fromGroup.Node;
            }
            else
            {
                row = this.DataProvider.RootRow;
            }
            rows = row.GetDataRows(this.GetTimeLineTable());
            for (int i = rows.Length - 1; i >= 0; i--)
            {
                row2 = rows[i];
                item = TimeLineDataProvider.GetTimeLineItem(row2);
                if (item == null)
                {
                    continue;
                }
                // The group filter reads the value of the last group's field, so Groups must hold
                // at least one group when this overload is used.
                obj2 = item.GetValue(this.Groups[this.Groups.Count - 1].Field);
                // A non-null groupValue must be Equals to the item's value; a null groupValue
                // matches only a null value. The same start-time and tie rules as the ungrouped
                // backward search apply.
                if (((groupValue == null) || groupValue.Equals(obj2)) && ((groupValue != null) || (groupValue == obj2)) && (fromDate >= item.StartTime) && (!(fromDate == item.StartTime) || ((item.Index != itemIndex) && (item.GetSubRowIndex() <= itemRow))))
                {
                    dataRow = row2;
                    break;
                }
            }
            if (dataRow != null)
            {
                item = TimeLineDataProvider.GetTimeLineItem(dataRow);
                if (((item != null) && (item.StartTime > this.MinDate)) && (item.StartTime < this.MaxDate))
                {
                    this.currentItem = item;
                    this.SetSelection(this.currentItem);
                    this.ScrollRowIntoView(dataRow);
                    base.Update();
                    this.currentItem = item;
                    this.focusedRow = this._RowAtPoint((int)this.currentItem.itemBounds.Location.X, (int)this.currentItem.itemBounds.Location.Y);
                    return;
                }
            }
            LayoutRow previousGroupRow = this.GetPreviousGroupRow();
            if (previousGroupRow != null)
            {
                this.currentItem = null;
                this.focusedRow = previousGroupRow;
                this.FocusRow(this.focusedRow);
                this.ScrollRowIntoView(this.focusedRow.Node);
            }
        }

        private void MoveToNextItem(LayoutRow fromGroup, DateTime fromDate, int itemIndex, int itemRow, object groupValue)
        {
            JanusRow[] rows;
            JanusRow row2;
            JanusRow dataRow = null;
            JanusRow row = null;
            TimeLineItem item;
            object obj2;
            if ((fromGroup != null) && (fromGroup.Node != null))
            {
                row = fromGroup.Node;
            }
            else if ((fromGroup != null) && (fromGroup.Node != null))
            {
                row = fromGroup.Node;
            }
            else
            {
                row = this.DataProvider.RootRow;
            }
            rows = row.GetDataRows(this.GetTimeLineTable());
            // Forward search: takes the first item in row order that starts at or after fromDate.
            // On an exact tie it requires a different Index and a GetSubRowIndex() at or after itemRow.
            for (int i = 0; i < rows.Length; i++)
            {
                row2 = rows[i];
                item = TimeLineDataProvider.GetTimeLineItem(row2);
                if (item == null)
                {
                    continue;
                }
                obj2 = item.GetValue(this.Groups[this.Groups.Count - 1].Field);
                if (((groupValue == null) || groupValue.Equals(obj2)) && ((groupValue != null) || (groupValue == obj2)) && (fromDate <= item.StartTime) && (!(fromDate == item.StartTime) || ((item.Index != itemIndex) && (item.GetSubRowIndex() >= itemRow))))
                {
                    dataRow = row2;
                    break;
                }
            }
            if (dataRow != null)
            {
                item = TimeLineDataProvider.GetTimeLineItem(dataRow);
                // currentItem is set before the range check, so it keeps this item even when the check
                // fails and a fallback below runs. This overload checks EndTime, not StartTime,
                // against MaxDate.
                this.currentItem = item;
                if (((item != null) && (item.StartTime > this.MinDate)) && (item.EndTime < this.MaxDate))
                {
                    this.SetSelection(this.currentItem);
                    this.ScrollRowIntoView(dataRow);
                    base.Update();
                    this.currentItem = item;
                    this.focusedRow = this._RowAtPoint((int)this.currentItem.itemBounds.Location.X, (int)this.currentItem.itemBounds.Location.Y);
                    return;
                }
            }
            // First fallback: the first item in the row that starts after MinDate. Neither
            // groupValue nor fromDate nor MaxDate is checked here.
            for (int j = 0; j < rows.Length; j++)
            {
                row2 = rows[j];
                item = TimeLineDataProvider.GetTimeLineItem(row2);
                if ((item != null) && (item.StartTime > this.MinDate))
                {
                    this.currentItem = item;
                    this.SetSelection(this.currentItem);
                    this.ScrollRowIntoView(row2);
                    base.Update();
                    this.focusedRow = this._RowAtPoint((int)this.currentItem.itemBounds.Location.X, (int)this.currentItem.itemBounds.Location.Y);
                    return;
                }
            }
            // Last fallback: the next group row is focused with no item, and it may be null,
            // which leaves currentItem untouched.
            this.focusedRow = this.GetNextGroupRow();
            if (this.focusedRow != null)
            {
                this.currentItem = null;
                this.FocusRow(this.focusedRow);
                this.ScrollRowIntoView(this.focusedRow.Node);
            }
        }

        private void MoveToNextItem(LayoutRow fromGroup, DateTime fromDate, int itemIndex, int itemRow)
        {
            JanusRow[] rows;
            JanusRow row2;
            JanusRow dataRow = null;
            JanusRow row = null;
            TimeLineItem item;
            if ((fromGroup != null) && (fromGroup.Node != null))
            {
                row = fromGroup.Node;
            }
            else
            {
                row = this.DataProvider.RootRow;
            }
            rows = row.GetDataRows(this.GetTimeLineTable());
            for (int i = 0; i < rows.Length; i++)
            {
                row2 = rows[i];
                item = TimeLineDataProvider.GetTimeLineItem(row2);
                if (item == null)
                {
                    continue;
                }
                // Items starting before fromDate are skipped; ties are handled as in the grouped
                // forward search.
                if (!(fromDate <= item.StartTime))
                {
                    continue;
                }
                if (!(fromDate == item.StartTime) || ((item.Index != itemIndex) && (item.GetSubRowIndex() >= itemRow)))
                {
                    dataRow = row2;
                    break;
                }
            }
            if (dataRow != null)
            {
                item = TimeLineDataProvider.GetTimeLineItem(dataRow);
                if (((item != null) && (item.StartTime > this.MinDate)) && (item.StartTime < this.MaxDate))
                {
                    this.currentItem = item;
                    this.SetSelection(this.currentItem);
                    this.ScrollRowIntoView(dataRow);
                    base.Update();
                    this.currentItem = item;
                    // The null guard protects the itemBounds read, in case currentItem was cleared by SetSelection, ScrollRowIntoView or the
                    // forced paint.
                    if (this.currentItem != null)
                    {
                        this.focusedRow = this._RowAtPoint((int)this.currentItem.itemBounds.Location.X, (int)this.currentItem.itemBounds.Location.Y);
                    }
                    return;
                }
            }
            // As in the grouped version, this fallback takes the first item after MinDate in the
            // row, whatever its start time.
            for (int j = 0; j < rows.Length; j++)
            {
                row2 = rows[j];
                item = TimeLineDataProvider.GetTimeLineItem(row2);
                if ((item != null) && (item.StartTime > this.MinDate))
                {
                    this.currentItem = item;
                    this.SetSelection(this.currentItem);
                    this.ScrollRowIntoView(row2);
                    base.Update();
                    this.currentItem = item;
                    if (this.currentItem != null)
                    {
                        this.focusedRow = this._RowAtPoint((int)this.currentItem.itemBounds.Location.X, (int)this.currentItem.itemBounds.Location.Y);
                    }
                    return;
                }
            }
            this.focusedRow = this.GetNextGroupRow();
            if (this.focusedRow != null)
            {
                this.currentItem = null;
                this.FocusRow(this.focusedRow);
                this.ScrollRowIntoView(this.focusedRow.Node);
            }
        }

        public void EnsureVisible(TimeLineItem item)
        {
            // The result of ValidateCellEditing() is not used here.
            this.ValidateCellEditing();
            if (item != null)
            {
                // Pending work is cleared in the same order as OnPaint (InitUI, then BuildLayoutRows, then RefreshScrollBars), so row
                // layout is current before the row search.
                if (this.timescaleInvalid)
                {
                    if (!this.timescaleValidationEnabled)
                    {
                        this.ResumeTimescaleValidation();
                    }
                    this.InitUI();
                }
                if (this.rowsInvalid)
                {
                    this.BuildLayoutRows();
                }
                if (this.layoutPending)
                {
                    this.RefreshScrollBars();
                }
                // Only when the item is found in the row tree is it scrolled into view; an item
                // not bound to any row is ignored.
                JanusRow dataRow = this.FindRow(this.dataManager.RootRow.Rows, item);
                if (dataRow != null)
                {
                    this.ScrollRowIntoView(dataRow);
                }
            }
        }

        private JanusRow FindRow(JanusRowCollection rows, TimeLineItem itemToFind)
        {
            // Depth-first search in row order that checks each row before its children and returns
            // the first row whose item is == itemToFind; a null collection returns null.
            if (rows != null)
            {
                foreach (JanusRow row in rows)
                {
                    TimeLineItem item = TimeLineDataProvider.GetTimeLineItem(row);
                    if (item == itemToFind)
                    {
                        return row;
                    }
                    JanusRow row2 = this.FindRow(row.Rows, itemToFind);
                    if (row2 != null)
                    {
                        return row2;
                    }
                }
            }
            return null;
        }

        public void EnsureVisible(DateTime date)
        {
            // The result of ValidateCellEditing() is not used here.
            this.ValidateCellEditing();
            if (this.timescaleInvalid)
            {
                if (!this.timescaleValidationEnabled)
                {
                    this.ResumeTimescaleValidation();
                }
                this.InitUI();
            }
            // The target is moved back by the pixel width in front of the item area: the columns
            // of all groups but the last (groupIndent each), plus groupHeaderWidth when autoStretchCalendarToGroupNameWidth is set, plus
            // ClientRectangle.Left. That width is converted into bottom-tier units by dividing by
            // scaleHeight, so date ends up just inside the item area.
            DateTime agy = date;
            if (this.BottomTier.Interval == TimeLineInterval.Year)
            {
                double groupsRowsCount = 0.0;
                if (this.Groups.Count > 0)
                {
                    groupsRowsCount = ((float) (this.groupIndent*(this.Groups.Count - 1)))/((float) this.scaleHeight);
                    if (this.autoStretchCalendarToGroupNameWidth)
                    {
                        groupsRowsCount += ((float) this.groupHeaderWidth)/((float) this.scaleHeight);
                    }
                }
                groupsRowsCount += ((float) base.ClientRectangle.Left)/((float) this.scaleHeight);
                // Whole units go back as years; the fraction goes back as days of the resulting
                // year, plus one. For example, a width of 2.5 units moves back 2 years and then
                // 0.5 × 365 = 182, plus 1, giving 183 days.
                agy = agy.AddYears(-((int) groupsRowsCount));
                int num2 = DateTime.IsLeapYear(agy.Year) ? 366 : 365;
                int num3 = ((int) ((groupsRowsCount - ((int) groupsRowsCount))*num2)) + 1;
                agy = agy.AddDays(-num3);
            }
            else if (this.BottomTier.Interval == TimeLineInterval.Month)
            {
                double num1 = 0.0;
                if (this.Groups.Count > 0)
                {
                    num1 = ((float) (this.groupIndent*(this.Groups.Count - 1)))/((float) this.scaleHeight);
                    if (this.autoStretchCalendarToGroupNameWidth)
                    {
                        num1 += ((float) this.groupHeaderWidth)/((float) this.scaleHeight);
                    }
                }
                num1 += ((float) base.ClientRectangle.Left)/((float) this.scaleHeight);
                agy = agy.AddMonths(-((int) num1));
                // The month case is the same: whole months first, then the fraction times the days
                // of the resulting month, plus one day.
                int num3 = ((int) ((num1 - ((int) num1))*DateTime.DaysInMonth(agy.Year, agy.Month))) + 1;
                agy = agy.AddDays(-num3);
            }
            else
            {
                int num1 = 0;
                if (this.Groups.Count > 0)
                {
                    // For finer tiers, each part is turned into seconds through unitSeconds and rounded
                    // down. The group and row-header parts each get one more second, while the
                    // Left part does not. For example, groupIndent 100, two groups, scaleHeight 40 and unitSeconds 3600
                    // give 100/40 × 3600 + 1 = 9001 seconds.
                    num1 = ((int) ((((float) (this.groupIndent*(this.Groups.Count - 1)))/((float) this.scaleHeight))*this.unitSeconds)) + 1;
                    if (this.autoStretchCalendarToGroupNameWidth)
                    {
                        num1 += ((int) ((((float) this.groupHeaderWidth)/((float) this.scaleHeight))*this.unitSeconds)) + 1;
                    }
                }
                num1 += (int) (((((float) base.ClientRectangle.Left)/((float) this.scaleHeight))*this.unitSeconds));
                agy = agy.AddSeconds((double)-num1);
            }
            // If the result equals DateTime.MinValue, FirstDate falls back to minDate.
            if (agy > DateTime.MinValue)
            {
                this.FirstDate = agy;
            }
            else
            {
                this.FirstDate = this.minDate;
            }
        }

        private void ScrollRowIntoView(JanusRow dataRow)
        {
            TimeLineItem item = TimeLineDataProvider.GetTimeLineItem(dataRow);
            // Rows whose item is missing or whose dataRow is not visible are ignored.
            if ((item != null) && item.dataRow.Visible)
            {
                dataRow.EnsureVisible();
                // rowPosition is item.GetRowIndex() plus item.GetSubRowIndex(). If Value plus LargeChange is less than rowPosition + 1, Value is
                // moved so that rowPosition is the last position shown; if Value is past rowPosition, Value becomes
                // rowPosition. For example, Value 10, LargeChange 5 and rowPosition 20 give Value 16.
                int rowPosition = item.GetRowIndex() + item.GetSubRowIndex();
                if ((base.VerticalScrollingBar.Value + base.VerticalScrollingBar.LargeChange) < (rowPosition + 1))
                {
                    base.VerticalScrollingBar.Value = ((rowPosition + 1) - base.VerticalScrollingBar.LargeChange);
                }
                else if (base.VerticalScrollingBar.Value > rowPosition)
                {
                    base.VerticalScrollingBar.Value = rowPosition;
                }
                int num2 = 0;
                // For yearly and monthly tiers the date offset is left to EnsureVisible(DateTime),
                // which does its own month and year arithmetic.
                if ((this.BottomTier.Interval == TimeLineInterval.Year) || (this.BottomTier.Interval == TimeLineInterval.Month))
                {
                    this.EnsureVisible(item.StartTime);
                }
                else
                {
                    // The offset in front of the item uses item.GroupLevel columns of width groupIndent, plus the
                    // row-header width groupHeaderWidth when autoStretchCalendarToGroupNameWidth is set. Each part is converted to seconds
                    // through scaleHeight and unitSeconds, plus one second.
                    if (item.GroupLevel > 0)
                    {
                        num2 = ((int) ((((float) (this.groupIndent*item.GroupLevel))/((float) this.scaleHeight))*this.unitSeconds)) + 1;
                        if (this.autoStretchCalendarToGroupNameWidth)
                        {
                            num2 += ((int) ((((float) this.groupHeaderWidth)/((float) this.scaleHeight))*this.unitSeconds)) + 1;
                        }
                    }
                    else if ((this.Groups.Count > 0) && this.ShowLastGroupAsRowHeader)
                    {
                        num2 += ((int) ((((float) this.groupHeaderWidth)/((float) this.scaleHeight))*this.unitSeconds)) + 1;
                    }
                    DateTime startTime = item.StartTime;
                    if (startTime > DateTime.MinValue)
                    {
                        // The start time is first passed through a(DateTime, TimeLineInterval,
                        // int) with the bottom tier's interval and count, and then moved back by
                        // the offset, so the item lands just after the header columns.
                        startTime = this._CalcGroupDate(startTime, this.BottomTier.Interval, this.BottomTier.Count);
                        startTime = startTime.AddSeconds((double)-num2);
                        this.FirstDate = startTime;
                    }
                    else
                    {
                        this.FirstDate = this.minDate;
                    }
                }
                // The item starts blinking after both the vertical and the date adjustment.
                this.HotTrackItem = item;
            }
        }

        protected internal override void OnScrollFindPrevious(EventArgs e)
        {
        }

        protected internal override void OnHorizontalScroll(ScrollEventType eventType)
        {
            int num = 0;
            int num2 = 0;
            DateTime fromDate = this.FirstDate;
            ScrollEventType type = eventType;
            switch (type)
            {
                case ScrollEventType.SmallDecrement:
                    num = -1;
                    num2 = this.scaleHeight;
                    break;

                case ScrollEventType.SmallIncrement:
                    num = 1;
                    num2 = this.scaleHeight;
                    break;

                case ScrollEventType.LargeDecrement:
                    num = -base.HorizontalScrollingBar.LargeChange / base.HorizontalScrollingBar.SmallChange;
                    num2 = this.scaleHeight;
                    break;

                case ScrollEventType.LargeIncrement:
                    num = base.HorizontalScrollingBar.LargeChange / base.HorizontalScrollingBar.SmallChange;
                    num2 = this.scaleHeight;
                    break;

                case ScrollEventType.ThumbPosition:
                    num2 = this.scaleHeight;
                    break;

                case ScrollEventType.EndScroll:
                    num2 = this.scaleHeight;
                    break;

                case ScrollEventType.ThumbTrack:
                    num = base.HorizontalScrollingBar.Value - this.lastHorizontalScrollValue;
                    num2 = 8;
                    break;
            }
            if (this.BottomTier.Interval == TimeLineInterval.Year)
            {
                if ((num2 % this.scaleHeight) == 0)
                {
                    int num3 = ((num * num2) / this.scaleHeight);
                    fromDate = this.firstDate.AddYears(num3*this.BottomTier.Count);
                }
                else
                {
                    float num3 = num * (((float) num2) / ((float) this.scaleHeight));
                    num3 *= DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInYear(this.firstDate.Year);
                    this.lastHorizontalScrollValue = base.HorizontalScrollingBar.Value;
                    fromDate = this.firstDate.AddDays((double)(num3*this.BottomTier.Count));
                }
            }
            else if (this.BottomTier.Interval == TimeLineInterval.Month)
            {
                if ((num2 % this.scaleHeight) == 0)
                {
                    int num3 = (num * num2) / this.scaleHeight;
                    fromDate = this.firstDate.AddMonths(num3 * this.BottomTier.Count);
                }
                else
                {
                    float num3 = num * (((float) num2) / ((float) this.scaleHeight));
                    num3 *= DateTime.DaysInMonth(this.firstDate.Year, this.firstDate.Month);
                    this.lastHorizontalScrollValue = base.HorizontalScrollingBar.Value;
                    fromDate = this.firstDate.AddDays((double)(num3 * this.BottomTier.Count));
                }
            }
            else
            {
                float num3 = num*((((float) num2)/((float) this.scaleHeight))*this.unitSeconds);
                fromDate = this.firstDate.AddSeconds((double) ((int) Math.Ceiling((double) num3)));
                if (fromDate != this.FirstDate)
                {
                    this.lastHorizontalScrollValue = base.HorizontalScrollingBar.Value;
                }
            }
            if (fromDate < this.MinDate)
            {
                fromDate = this.MinDate;
            }
            if (fromDate.Add(this.LastDate.Subtract(this.FirstDate)) > this.MaxDate)
            {
                fromDate = this.MaxDate.Subtract(this.LastDate.Subtract(this.FirstDate));
            }
            this.FirstDate = fromDate;
        }

        internal bool IsThemingOn()
        {
            return this.themingOn;
        }

        internal void SetThemingOn(bool value)
        {
            // SetThemingOn acts only when the value changes. It invalidates and calls base.ApplyVisualStyleChange(); called from
            // OnPaint, a change therefore queues one more paint.
            if (this.themingOn != value)
            {
                this.themingOn = value;
                this.Invalidate();
                base.ApplyVisualStyleChange();
            }
        }

        internal Pen GetBorderPen()
        {
            // Uses the themed pen from painter when the border is themed, creating painter if needed.
            // Otherwise it returns a new Pen on each call, which the caller then owns.
            if (this.NeedsFlatStyling(ThemedArea.Border))
            {
                if (this.painter == null)
                {
                    this.painter = new OfficeScheme(this.VisualStyle, this.OfficeColorScheme, this.OfficeCustomColor);
                }
                return this.painter.GetPen(this.GetStyle(ThemedArea.Border));
            }
            return new Pen(SystemColors.ControlDarkDark);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Theming is on when base.UsesOfficeStyle() is true, or when some themed area is set and ThemeHelper.CanUseThemes
            // accepts base.GetThemedVisualStyle(). painter is created here because the drawing calls below read it.
            if (base.UsesOfficeStyle() || ((this.ThemedAreas != ThemedArea.None) && ThemeHelper.CanUseThemes(base.GetThemedVisualStyle())))
            {
                this.SetThemingOn(true);
                if (this.painter == null)
                {
                    this.painter = new OfficeScheme(this.VisualStyle, this.OfficeColorScheme, this.OfficeCustomColor);
                }
            }
            else
            {
                this.SetThemingOn(false);
            }
            // Pending tier changes (InitUI), rebuilds (BuildLayoutRows) and layout (RefreshScrollBars) are applied first, in this
            // order, because each step reads what the one before produced.
            if (this.timescaleInvalid)
            {
                if (!this.timescaleValidationEnabled)
                {
                    this.ResumeTimescaleValidation();
                }
                this.InitUI();
            }
            if (this.rowsInvalid)
            {
                this.BuildLayoutRows();
            }
            if (this.layoutPending)
            {
                this.RefreshScrollBars();
            }
            // The background is offered to owner drawing first; the default background is drawn
            // only when the handler leaves Handled false.
            DrawTimeLineAreaEventArgs args = new DrawTimeLineAreaEventArgs(e.Graphics, this, OwnerDrawnArea.ControlBackground, base.ClientRectangle, null, null, DateTime.MinValue);
            this.RaiseDrawTimeLineArea(args);
            if (!args.Handled)
            {
                this.DrawControlBackground(e.Graphics, base.ClientRectangle, this.BackgroundImage, e.ClipRectangle);
            }
            // The call with FirstDate, scaleHeight and firstCellX is skipped for yearly, monthly and weekly
            // bottom tiers.
            if (!((this.BottomTier.Interval == TimeLineInterval.Year) || ((this.BottomTier.Interval == TimeLineInterval.Month) || (this.BottomTier.Interval == TimeLineInterval.Week))))
            {
                this.FillIntervalColumns(e.Graphics, base.ClientRectangle, this.FirstDate, this.scaleHeight, (int) this.firstCellX);
            }
            if (this.HighlightCurrentTime)
            {
                this.DrawCurrentTimeMarker(e.Graphics);
            }
            Janus.Windows.TimeLine.TextDrawer format = new Janus.Windows.TimeLine.TextDrawer(!this.UseCompatibleTextRendering);
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            Rectangle clientRectangle = base.ClientRectangle;
            // The header height is base.GetHeaderHeight() + 1; the clip set below adds one more pixel so that
            // the bottom edge of the tiers is drawn too.
            clientRectangle.Height = base.GetHeaderHeight() + 1;
            if (this.GridLines != GridLines.None)
            {
                this.DrawGridLines(e.Graphics, base.ClientRectangle);
            }
            this.DrawRows(e.Graphics, e.ClipRectangle, format);
            // The caller's clip is saved and restored at the end, after the header and item clips
            // have been set in turn.
            Region clip = e.Graphics.Clip;
            Region region2 = new Region(new Rectangle(clientRectangle.Left, clientRectangle.Top, clientRectangle.Width, clientRectangle.Height + 1));
            e.Graphics.Clip = region2;
            if (this.TimescaleTiers == TimescaleTiers.ThreeTiers)
            {
                bool aed = this.showWeekNumbers;
                // The top tier draws with aed turned off when the middle tier is Month, Week or
                // Day; the middle tier draws with it off when the bottom tier is Week.
                if (aed && ((this.MiddleTier.Interval == TimeLineInterval.Month) || ((this.MiddleTier.Interval == TimeLineInterval.Week) || (this.MiddleTier.Interval == TimeLineInterval.Day))))
                {
                    aed = false;
                }
                this.DrawRemainingRange(e.Graphics, this.TopTier, this.firstDate, this.TopTier.Bounds, e.ClipRectangle, aed, true, true);
            }
            if (this.TimescaleTiers != TimescaleTiers.OneTier)
            {
                bool flag2 = this.showWeekNumbers;
                if (flag2 && (this.BottomTier.Interval == TimeLineInterval.Week))
                {
                    flag2 = false;
                }
                // The next-to-last flag is true only when timescaleTiers is TwoTiers, so the middle tier
                // draws differently when it is the upper tier.
                this.DrawRemainingRange(e.Graphics, this.MiddleTier, this.firstDate, this.MiddleTier.Bounds, e.ClipRectangle, flag2, this.timescaleTiers == TimescaleTiers.TwoTiers, false);
                // In three-tier mode a separator is drawn along the top edge of the middle tier.
                // VS2010 uses painter's borderColor in a pen disposed here; other styles except
                // Office2010 use the system ControlLightLight pen.
                if ((this.TimescaleTiers == TimescaleTiers.ThreeTiers) && (this.VisualStyle != VisualStyle.Office2010))
                {
                    if (this.VisualStyle == VisualStyle.VS2010)
                    {
                        if (this.painter == null)
                        {
                            this.painter = new OfficeScheme(this.VisualStyle, this.OfficeColorScheme, this.OfficeCustomColor);
                        }
                        using (Pen pen = new Pen(this.painter.borderColor))
                        {
                            e.Graphics.DrawLine(pen, this.MiddleTier.Bounds.Left, this.MiddleTier.Bounds.Top, this.MiddleTier.Bounds.Right, this.MiddleTier.Bounds.Top);
                        }
                    }
                    else
                    {
                        e.Graphics.DrawLine(SystemPens.ControlLightLight, this.MiddleTier.Bounds.Left, this.MiddleTier.Bounds.Top, this.MiddleTier.Bounds.Right, this.MiddleTier.Bounds.Top);
                    }
                }
            }
            this.DrawEveryTime(e.Graphics, this.firstDate, this.BottomTier.Bounds, (float)this.firstCellX, this.scaleHeight, e.ClipRectangle, this.BottomTier.HasFocus);
            region2.Dispose();
            region2 = null;
            int x = clientRectangle.Left;
            if (this.Groups.Count > 0)
            {
                // Items are clipped to the right of the group columns: all groups but the last
                // take groupIndent each, plus one pixel, plus RowHeaderWidth when the last group is shown
                // as a row header. For example, three groups with groupIndent 100 and Left 0 start at x
                // 201, or 281 with an 80-pixel row header.
                x = (((this.Groups.Count - 1) * this.groupIndent) + clientRectangle.Left) + 1;
                if (this.ShowLastGroupAsRowHeader && (this.Groups.Count > 0))
                {
                    x += this.RowHeaderWidth;
                }
            }
            // The item clip starts one pixel below the header and extends to the right and bottom
            // edges of the client area.
            region2 = new Region(new Rectangle(x, (base.GetHeaderHeight() + clientRectangle.Top) + 1, (base.ClientRectangle.Width - x) + clientRectangle.Left, base.ClientRectangle.Height - base.GetHeaderHeight()));
            e.Graphics.Clip = region2;
            this.DrawItems(e.Graphics, format, e.ClipRectangle);
            region2.Dispose();
            region2 = null;
            e.Graphics.Clip = clip;
            format.Dispose();
            this.DrawControlBorder(e.Graphics, base.GetBorderBounds(), this.painter, base.GetBorderStyle());
            // ReleasePaintingResources releases painter and the other drawing resources once per paint, so GetBorderPen and the next
            // paint create them again.
            this.ReleasePaintingResources();
            // base.OnPaint runs after all custom drawing, so Paint handlers draw on top of the
            // control.
            base.OnPaint(e);
            // LastDateChanged is raised after painting, because the paint is what settles
            // LastDate, and lastDateChanged is cleared so the event fires once per change.
            if (this.lastDateChanged)
            {
                this.OnLastDateChanged(EventArgs.Empty);
                this.lastDateChanged = false;
            }
        }

        private void ReleasePaintingResources()
        {
            if (this.painter != null)
            {
                // painter is released through Cleanup and set to null so the null checks elsewhere create
                // a fresh one with the current VisualStyle and color scheme.
                this.painter.Cleanup();
                this.painter = null;
            }
            // expandChevronImage, collapseChevronImage, expandPlusMinusImage and collapsePlusMinusImage are disposed and set to null so the next paint creates them
            // again.
            if (this.expandChevronImage != null)
            {
                this.expandChevronImage.Dispose();
                this.expandChevronImage = null;
            }
            if (this.collapseChevronImage != null)
            {
                this.collapseChevronImage.Dispose();
                this.collapseChevronImage = null;
            }
            if (this.expandPlusMinusImage != null)
            {
                this.expandPlusMinusImage.Dispose();
                this.expandPlusMinusImage = null;
            }
            if (this.collapsePlusMinusImage != null)
            {
                this.collapsePlusMinusImage.Dispose();
                this.collapsePlusMinusImage = null;
            }
            this.ScrollBarStyle.Dispose();
        }
    }
}
