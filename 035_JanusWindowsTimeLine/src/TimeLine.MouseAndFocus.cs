/*
 * Turns mouse and focus input on the time axis into date-range selection, item selection, in-place
 * text editing, group expansion and item dragging. A press in the bottom tier's rows starts a
 * range selection anchored at selectionAnchor. A press on an item records the press point in mouseDownLocation; a later move
 * past the drag threshold asks CheckCursor which kind of drag applies and starts it. UpdateTimes
 * and UpdateScroll scroll the view when the pointer stays near an edge during a drag.
 * GetDateTimeAt and ConvertTo map pixel offsets and unit counts to dates using firstDate as the first
 * visible date. The getters and setters of the last pressed item, edited item, selected range and
 * focus zone are shared by all these handlers.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;
using System.Configuration;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
    public partial class TimeLine : ScrollableBase, ISupportInitialize, IJanusXmlLayoutsSupport, ITextBoxOwner, ISupportFilterEditor, IPersistComponentSettings
	{
        /// <summary>
        /// Applies a drag step to every item in draggedItems, using dragItem as the reference item and dragOffset as the
        /// offset, in bottom-tier units, between the grab point and dragItem's start. It raises
        /// DraggingItem before changing anything. When the pointer is over a record row and
        /// CanChangeGroup allows it, it also moves the items to that row's group.
        /// </summary>
        private void UpdateDateChange(DateTime value, Point p)
        {
            try
            {
                TimeLineGroupRow gr = GetGroupRowAt(p);
                // Both dragItem and draggedItems must be set; otherwise the call does nothing and raises no
                // event.
                if (dragItem == null || draggedItems == null) return;
                // Moving value back by dragOffset units gives the proposed start. For example, on a Month
                // tier with Count 1 and dragOffset 0.5, ConvertTo takes off zero whole months and then
                // subtracts half the days of value's month.
                DateTime st = this.ConvertTo(value, -(float)dragOffset);
                DateTime et = st.Add(dragItem.Duration);
                DraggingItemEventArgs e = new DraggingItemEventArgs(dragItem.OriginalItem ?? dragItem, dragType, st, et, gr);
                OnDraggingItem(e);
                // A cancelled event leaves every item unchanged, including its group.
                if (e.Cancel) return;
                // The shift is the pointer's distance from MinDate less dragItem.startTime, in the
                // units GetChangeInDays returns. For example, if value lies 12.5 from MinDate,
                // dragItem.startTime is 10 and dragOffset is 0.5, change is 2.5 and each item moves by 2.0.
                double change = DateToPixel(MinDate, value);
                change -= dragItem.RelativeStartPosition;
                int gi = -1;
                Janus.Windows.TimeLine.Internal.LayoutRow gr1 = _RowAtPoint(p);

                // gi stays -1 unless the hit row is a record row and the group may change, so the
                // loop below only reassigns groups in that case.
                bool canChgGroup = CanChangeGroup(gr);
                if (canChgGroup && gr1 != null && gr1.RowType == RowType.Record)
                {
                    if (gr1.ParentRow != null)
                    {
                        // A parent that is itself a record row, or a row with a sub group, keeps
                        // the parent's index. Otherwise the index after the parent is used. For
                        // example, a parent at 4 and a hit row at 7 give gi 5 and GroupIndex 2.
                        if (gr1.ParentRow.RowType == RowType.Record || gr1.GroupRow != null)
                            gi = gr1.ParentRow.RowIndex;
                        else gi = gr1.ParentRow.RowIndex + 1;
                    }
                    else
                        gi = gr1.RowIndex;
                }
                // Every item gets the same shift, so the spacing between the dragged items is
                // kept.
                foreach (TimeLineItem item in draggedItems)
                {
                    item.AbsoluteMinimum += change - dragOffset;
                    item.AbsoluteMaximum += change - dragOffset;
                    item.RelativeStartPosition += change - dragOffset;
                    item.RelativeEstimatedStartPosition += change - dragOffset;
                    if (gi >= 0)
                    {
                        item.layoutRow = gr1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown during the step is shown to the user in a message box
                // instead of propagating out of the mouse handler.
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Decides whether the pointer at p is in an auto-scroll band and rate-limits the
        /// scrolling. Bands are 20 pixels wide at the right edge and at the left item edge. The top
        /// and bottom bands apply only while dragType is Move. scrollForward holds the direction, true for
        /// forward, and scrollVertically is true for vertical scrolling.
        /// </summary>
        private void UpdateTimes(Point p)
        {
            bool inBand = false;
            // The test rectangle keeps the client origin but takes the full Bounds size.
            Rectangle r = this.ClientRectangle;
            r.Width = this.Bounds.Width;
            r.Height = this.Bounds.Height;
            if (r.Contains(p))
            {
                // Right
                if (p.X >= this.ClientRectangle.Right - 20)
                {
                    this.scrollForward = true;
                    inBand = true;
                    this.scrollVertically = false;
                }
                    // Left
                else if (p.X <= this.ItemsLeft || (this.ItemsLeft == ClientRectangle.Left && p.X <= this.ItemsLeft + 20))
                {
                    this.scrollForward = false;
                    inBand = true;
                    this.scrollVertically = false;
                }
                    // Bottom
                else if ((p.Y + 20 >= this.ClientRectangle.Bottom) && (dragType == Janus.Windows.TimeLine.ItemDragType.Move))
                {
                    this.scrollForward = true;
                    inBand = true;
                    this.scrollVertically = true;
                }
                    // Top
                else if ((p.Y <= this.TimeScalesHeight + this.ClientRectangle.Top + 1) && (dragType == Janus.Windows.TimeLine.ItemDragType.Move))
                {
                    this.scrollForward = false;
                    inBand = true;
                    this.scrollVertically = true;
                }
            }
            // inScrollBand marks that the pointer is inside a band and lastClickTicks holds the tick count when
            // scrolling last happened. The first call in a band only starts the clock, so no
            // scroll happens at once.
            if (inBand)
            {
                if (!this.inScrollBand)
                {
                    this.inScrollBand = true;
                    this.lastClickTicks = DateTime.Now.Ticks;
                }
                else
                {
                    // Ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds. The
                    // view then scrolls at most once every 50 ms while the pointer stays in a
                    // band.
                    long elapsedTicks = DateTime.Now.Ticks - this.lastClickTicks;
                    if ((elapsedTicks / 10000L) >= 50)
                    {
                        this.UpdateScroll();
                        this.lastClickTicks = DateTime.Now.Ticks;
                    }
                }
            }
            else
            {
                // Leaving every band resets inScrollBand, so re-entering a band waits another 50 ms before
                // scrolling.
                this.inScrollBand = false;
            }
        }
        /// <summary>
        /// Scrolls one step in the direction UpdateTimes stored in scrollVertically and scrollForward. Only the horizontal
        /// steps call OnHorizontalScroll, which passes the change on as a small increment or
        /// decrement.
        /// </summary>
        private void UpdateScroll()
        {
            if (this.scrollVertically)
            {
                if (this.scrollForward)
                {
                    base.VerticalScrollingBar.Value = base.VerticalScrollingBar.Value + 1;
                }
                else
                {
                    base.VerticalScrollingBar.Value = base.VerticalScrollingBar.Value - 1;
                }
            }
            else if (this.scrollForward)
            {
                base.HorizontalScrollingBar.Value = base.HorizontalScrollingBar.Value + 1;
                this.OnHorizontalScroll(ScrollEventType.SmallIncrement);
            }
            else
            {
                base.HorizontalScrollingBar.Value = base.HorizontalScrollingBar.Value - 1;
                this.OnHorizontalScroll(ScrollEventType.SmallDecrement);
            }
        }
        /// <summary>
        /// X coordinate where the item area begins after the group header columns. Each group but
        /// the last takes groupIndent pixels; the last takes groupHeaderWidth when autoStretchCalendarToGroupNameWidth is set, else groupIndent. For example,
        /// Left 0, three groups, groupIndent 16 and autoStretchCalendarToGroupNameWidth false give 48. With no groups it is the client
        /// left.
        /// </summary>
        internal int ItemsLeft
        {
            get
            {
                int x = ClientRectangle.Left;
                if (Groups.Count > 0)
                {
                    x += (Groups.Count - 1) * this.groupIndent;
                    if (autoStretchCalendarToGroupNameWidth)
                        x += groupHeaderWidth;
                    else
                        x += groupIndent;
                }
                return x;
            }
        }
        /// <summary>
        /// Chooses the drag type for the pressed item currentItem from the press point mouseDownLocation, stores it in
        /// dragType and returns true when a drag is allowed. The duration bar is tried first, only when
        /// showItemsDurationBar is set and Resize is allowed, then the estimated bar when showItemsEstimatedDurationBar is set. Failing both,
        /// any Move or GroupChange permission gives a Move drag.
        /// </summary>
        private bool CheckCursor(int x)
        {
            if (currentItem == null)
                return false;

            Rectangle recDuration = currentItem.itemDurationBounds;
            Rectangle recEstimated = currentItem.itemEstimatedBounds;
            bool isDummyEst = false;
            bool isDummyEdu = false;
            // Bars narrower than 10 pixels are widened to the right so they can still be grabbed.
            // The flags record that the 5-pixel edge zones would overlap on such a bar.
            if (recDuration.Width < 10)
            {
                recDuration.Width = 10;
                isDummyEst = true;
            }
            if (recEstimated.Width < 10)
            {
                recEstimated.Width = 10;
                isDummyEdu = true;
            }

            if (showItemsDurationBar && (allowItemDrag & AllowItemDrag.Resize) != 0 && recDuration.Contains(mouseDownLocation))
            {
                // On a widened bar the direction of travel picks the edge: a pointer now right of
                // the press point drags the end, otherwise the start.
                if (isDummyEst)
                {
                    if (mouseDownLocation.X < x)
                        dragType = ItemDragType.EndTimeChange;
                    else
                        dragType = ItemDragType.StartTimeChange;
                    return true;
                }

                // The 5-pixel strips at each end of the bar resize it; the middle of the bar moves
                // the item when Move is allowed. Otherwise it returns false without trying the
                // estimated bar.
                if (mouseDownLocation.X >= recDuration.Right - 5)
                {
                    dragType = ItemDragType.EndTimeChange;
                    return true;
                }
                else
                {
                    if (mouseDownLocation.X <= recDuration.X + 5)
                    {
                        dragType = ItemDragType.StartTimeChange;
                        return true;
                    }
                    else
                    {
                        if ((allowItemDrag & AllowItemDrag.Move) != 0)
                        {
                            dragType = ItemDragType.Move;
                            return true;
                        }
                    }
                }
            }
            else if (this.showItemsEstimatedDurationBar && (allowItemDrag & AllowItemDrag.EstimatedDurationChange) != 0 && recEstimated.Contains(mouseDownLocation))
            {
                // Same rules as the duration bar, applied to the estimated start and end.
                if (isDummyEdu)
                {
                    if (mouseDownLocation.X < x)
                        dragType = ItemDragType.EstimatedEndTimeChange;
                    else
                        dragType = ItemDragType.EstimatedStartTimeChange;
                    return true;
                }
                if (mouseDownLocation.X >= recEstimated.Right - 5)
                {
                    dragType = ItemDragType.EstimatedEndTimeChange;
                    return true;
                }
                else
                {
                    if (mouseDownLocation.X <= recEstimated.X + 5)
                    {
                        dragType = ItemDragType.EstimatedStartTimeChange;
                        return true;
                    }
                    else
                    {
                        if ((allowItemDrag & AllowItemDrag.Move) != 0)
                        {
                            dragType = ItemDragType.Move;
                            return true;
                        }
                    }
                }
            }
            else if (((allowItemDrag & AllowItemDrag.Move) != 0) || ((allowItemDrag & AllowItemDrag.GroupChange) != 0))
            {
                // Reached only when the press point is in neither bar area that matched above.
                dragType = ItemDragType.Move;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseMove"/> event.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Three cases, tested in order: start a drag, extend a bottom-tier range selection, or
            // update hot tracking.
            base.OnMouseMove(e);

            // A drag needs the left button, a recorded press point, movement past the drag
            // threshold and a drag type from CheckCursor.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && !mouseDownLocation.IsEmpty &&
                this.IsDragStart(e.X, e.Y) && CheckCursor(e.X))
            {
                _PerformMoveItem();
                return;
            }
            // selectingRange is set while a range selection started in the bottom tier rows is being dragged.
            if (this.selectingRange)
            {
                DateTime dt = this.GetDateTimeAt(e.X);
                // When no date comes back and the pointer is past the right or left client edge,
                // FirstDate moves by one unit in that direction. The range then grows into the
                // newly shown time.
                if (dt == DateTime.MinValue)
                {
                    if (e.X >= ClientRectangle.Right)
                    {
                        dt = GetDateTimeAt(ClientRectangle.Right).AddSeconds(GetDstDifference(false));
                        FirstDate = firstDate.AddSeconds(GetDstDifference(false));
                    }
                    else if (e.X <= ClientRectangle.Left)
                    {
                        dt = firstDate.AddSeconds(-GetDstDifference(true));
                        FirstDate = dt;
                    }
                }


                // Snaps the date to the start of its bottom-tier unit, so the range always covers
                // whole units.
                dt = _CalcGroupDate(dt, BottomTier.Interval, BottomTier.Count);
                // The range always contains the anchor unit. Dragging left from an anchor on day
                // 10 to day 7 on a Day tier selects from day 7 to the start of day 11; dragging
                // right extends the end by one unit past the pointer's unit.
                if (dt < selectionAnchor)
                {
                    if (dt != selectedRange.Start)
                        SelectedRange = new DateRange(dt, selectionAnchor.AddSeconds(GetDstDifference(false)));
                }
                else if (dt != this.selectedRange.Start || dt != this.selectedRange.End)
                    SelectedRange = new DateRange(selectionAnchor, dt.AddSeconds(GetDstDifference(false)));

                Invalidate(BottomTier.Bounds);
                return;
            }
            // Only when no item is under the pointer is a group expand button considered for hot
            // tracking.
            TimeLineItem ti = GetItemAt(e.X, e.Y);
            SetItemToHotTracking(ti);
            // A record row's own expand button is not checked, only its parent group's. Anywhere
            // else, group hot tracking is cleared.
            if (ti == null)
            {
                Janus.Windows.TimeLine.Internal.LayoutRow gr = _RowAtPoint(e.X, e.Y);
                if (gr != null)
                {
                    if (gr.RowType == RowType.Group)
                    {
                        if (gr.ExpandGlyphBounds.Contains(e.X, e.Y))
                        {
                            SetGroupRowHotTracking(gr);
                            return;
                        }
                    }
                    else if (gr.ParentRow != null)
                    {
                        if (gr.ParentRow.ExpandGlyphBounds.Contains(e.X, e.Y))
                        {
                            SetGroupRowHotTracking(gr);
                            return;
                        }
                    }
                }
                SetGroupRowHotTracking(null);
            }
        }
        /// <summary>
        /// Raises the <see cref="Control.GotFocus"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Repaints so that focus-dependent drawing is refreshed.
            Invalidate();
        }
        /// <summary>
        /// Raises the <see cref="Control.LostFocus"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // calendarDropped is set when the drop-down calendar opens. A nested popup calendar is closed
            // before the outer one.
            if (calendarDropped)
            {
                if (dropDownCalendar.calendarUpDownControl != null && dropDownCalendar.calendarUpDownControl.isDrop)
                    dropDownCalendar.calendarUpDownControl.UnDrop(false);
                dropDownCalendar.UnDrop(false);
            }
            Invalidate();
        }
        /// <summary>
        /// Raises the <see cref="Control.MouseLeave"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Clears both item and group hot tracking, since no mouse move follows to do it.
            this.SetItemToHotTracking(null);
            SetGroupRowHotTracking(null);
        }
        /// <summary>
        /// Hot-tracked item, stored in hotTrackItem. The setter only acts when the value changes, resets
        /// hotTrackBlinkCount, and starts timer with an interval of 300 for a new non-null item.
        /// </summary>
        private TimeLineItem HotTrackItem
        {
            get
            {
                return this.hotTrackItem;
            }
            set
            {
                if (this.hotTrackItem != value)
                {
                    this.hotTrackBlinkCount = 0;
                    if (hotTrackItem != null)
                        hotTrackItem.IsHotTracking = true;
                    hotTrackItem = value;
                    if (hotTrackItem != null)
                    {
                        hotTrackItem.IsHotTracking = false;
                        timer.Interval = 300;
                        timer.Start();
                    }
                }
            }
        }
        /// <summary>
        /// Creates or removes updateTimer, a Timer that repaints the control on each tick, depending on highlightCurrentTime.
        /// It is created once and reused while highlightCurrentTime stays set.
        /// </summary>
        private void UpdateUpdateTimer()
        {
            if (this.highlightCurrentTime)
            {
                if (this.updateTimer == null)
                {
                    this.updateTimer = new Timer();
                    this.updateTimer.Tick += OnUpdateTimer;
                    this.updateTimer.Interval = 600000000;
                    this.updateTimer.Enabled = true;
                }
            }
            else
            {
                if (this.updateTimer != null)
                {
                    // Teardown unhooks the handler before disposing, and any exception during it
                    // is ignored.
                    try
                    {
                        this.updateTimer.Enabled = false;
                        this.updateTimer.Tick -= OnUpdateTimer;
                        this.updateTimer.Dispose();
                        this.updateTimer = null;
                    }
                    catch
                    {
                    }
                }
            }
        }
        void OnUpdateTimer(object sender, EventArgs e)
        {
            Invalidate();
        }
        /// <summary>
        /// Drops the edited item and disposes the editor editor without copying its text back. It
        /// expects editor to be non-null.
        /// </summary>
        internal void CancelCellEditing()
        {
            this.editItem = null;
            this.editor.Dispose();
            this.editor = null;
        }
        /// <summary>
        /// Returns false when the ValidatingItemText handler rejects the text, so callers such as
        /// OnMouseDown stop processing the click.
        /// </summary>
        internal bool ValidateCellEditing()
        {
            if (this.editor != null)
            {
                string t = this.editor.textBox.Text;
                ValidatingItemTextEventArgs e = new ValidatingItemTextEventArgs(this.editItem, t);
                this.OnValidatingItemText(e);
                // Clearing EditedItem commits the text, because the setter copies the editor text
                // into the item before disposing the editor.
                if (!e.Cancel)
                {
                    this.EditedItem = null;
                }
                else
                    TimeLineHelper.FocusControl(this.editor.textBox);

                return !e.Cancel;
            }
            // With no open editor, this only clears the edited item and the selected group rows
            // and always succeeds.
            this.EditedItem = null;
            this.UnselectAll();
            return true;
        }
        /// <summary>
        /// Item whose text is being edited in place, stored in editItem alongside the editor editor.
        /// </summary>
        internal TimeLineItem EditedItem
        {
            get
            {
                return this.editItem;
            }
            set
            {
                if (this.editItem != value)
                {
                    this.UnselectAll();
                    // The old item takes the editor's text and is redrawn before the editor is
                    // disposed, so switching items or setting null commits the edit.
                    if (this.editor != null && this.editItem != null)
                    {
                        this.editItem.Text = this.editor.textBox.Text;
                        this.UpdateItem(this.editItem);
                        this.editor.Dispose();
                        this.editor = null;
                    }
                    this.editItem = value;
                    // A new edit only begins when allowEdit is set; timer is started for it.
                    if ((this.editItem != null) && allowEdit)
                    {
                        this.timer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Height of the timescale header area, as computed by the base control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int TimeScalesHeight { get { return base.GetHeaderHeight(); } }

        /// <summary>
        /// Next zone in the keyboard focus cycle. With three tiers it is Items, Top, Middle,
        /// Bottom, then Items again. With two tiers both scale rows above the bottom are skipped,
        /// giving Items, Bottom, Items. Any other setting goes Items, Middle, Bottom. Unlisted
        /// zones go to the bottom tier.
        /// </summary>
        private FocusZone GetNextZone(FocusZone focus)
        {
            switch (focus)
            {
                case FocusZone.Items:
                    if (TimescaleTiers == TimescaleTiers.ThreeTiers)
                        return FocusZone.TopTierScale;
                    else
                        return GetNextZone(FocusZone.TopTierScale);
                case FocusZone.TopTierScale:
                    if (TimescaleTiers != Janus.Windows.TimeLine.TimescaleTiers.TwoTiers)
                        return FocusZone.MiddleTierScale;
                    else
                        return GetNextZone(FocusZone.MiddleTierScale);
                case FocusZone.MiddleTierScale:
                    return FocusZone.BottomTierScale;
                case FocusZone.BottomTierScale:
                    return FocusZone.Items;
                default:
                    return FocusZone.BottomTierScale;
            }
        }
        /// <summary>
        /// Advances focus to the next zone and selects something in it. In a scale zone it selects
        /// the tier unit containing the first visible date firstDate.
        /// </summary>
        private void UpdateFocus()
        {
            FocusZone nextZone = GetNextZone(focusZone);
            SetFocusZone(nextZone);
            // The middle and top branches stop any range drag and clear selectedItems before selecting the
            // unit.
            if (nextZone == FocusZone.MiddleTierScale)
            {
                this.selectingRange = false;
                this.selectedItems.Clear();
                this.SetSelection(_CalcGroupDate(firstDate, MiddleTier.Interval, MiddleTier.Count));
            }
            else if (nextZone == FocusZone.TopTierScale)
            {
                this.selectingRange = false;
                this.selectedItems.Clear();
                this.SetSelection(_CalcGroupDate(firstDate, TopTier.Interval, TopTier.Count));
            }
            else if (nextZone == FocusZone.Items)
            {
                // Entering the items zone drops the date range and its anchor.
                SelectedRange = new DateRange(DateTime.MinValue, DateTime.MinValue);
                this.selectionAnchor = DateTime.MinValue;
                this.selectingRange = false;
                if (Groups.Count > 0 && firstVisibleRow != null)
                {
                    Janus.Windows.TimeLine.Internal.LayoutRow ht = firstVisibleRow;
                    // When the current row firstVisibleRow is not a group row, it is kept in focusedRow and the next
                    // group row is looked for. With none found, the current row is set from firstVisibleRow's
                    // index.
                    if (ht.RowType != RowType.Group)
                    {
                        focusedRow = ht;
                        ht = GetNextGroupRow();

                        if (ht == null)
                        {
                            SetCurrentRow(null, firstDate, firstVisibleRow.RowIndex, -1);
                            return;
                        }
                        else
                        {
                            // Scrolls up only when the group row is above the first visible row.
                            if (ht.RowIndex < base.VerticalScrollingBar.Value)
                                base.VerticalScrollingBar.Value = ht.RowIndex;
                        }
                    }
                    currentItem = null;
                    focusedRow = ht;
                    SetSelection(ht);
                }
                else if (firstVisibleRow != null)
                {
                    SetCurrentRow(null, firstDate, firstVisibleRow.RowIndex, -1);
                }
            }
            else if (nextZone == FocusZone.BottomTierScale)
            {
                this.selectingRange = false;
                this.SetSelection(_CalcGroupDate(firstDate, BottomTier.Interval, BottomTier.Count));
            }
            Invalidate();
        }
        /// <summary>
        /// True when the point falls in the header strip. For two tiers the strip ends at bottomTier's
        /// header bottom, otherwise at the bottom of middleTier's rows.
        /// </summary>
        private bool IsDateRegionHit(int x, int y)
        {
            Rectangle recHeader;
            Rectangle r = this.ClientRectangle;
            recHeader = new Rectangle(r.Left, this.ClientRectangle.Top, this.ClientRectangle.Width, 0);
            if (TimescaleTiers == Janus.Windows.TimeLine.TimescaleTiers.TwoTiers)
                recHeader.Height = this.bottomTier.Bounds.Bottom;
            else
                recHeader.Height = this.middleTier.Bounds.Bottom;

            if (recHeader.Contains(x, y))
                return true;

            return false;

        }
        /// <summary>
        /// Raises the <see cref="Control.MouseDown"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            SetItemToHotTracking(null);
            // An open edit whose text is rejected cancels the whole click.
            if (!ValidateCellEditing())
                return;

            this.UnselectAll();
            TimeLineHelper.FocusControl(this);

            if (e.Button == MouseButtons.Left)
            {
                Rectangle r = this.BottomTier.Bounds;
                // A press in the bottom tier rows starts a range selection. SetSelection also
                // makes the pressed unit the new anchor unless Shift is held.
                if (r.Contains(e.X, e.Y))
                {
                    this.SetFocusZone(FocusZone.BottomTierScale);
                    this.selectedItems.Clear();
                    this.selectingRange = true;
                    DateTime dt = _CalcGroupDate(GetDateTimeAt(e.X), BottomTier.Interval, BottomTier.Count);
                    this.SetSelection(dt);
                }
                else
                    if (this.dropDownNavigator && this.IsDateRegionHit(e.X, e.Y))
                    {
                        // Clicks elsewhere in the header open the calendar only when dropDownNavigator is set.
                        this.ShowDropDownCalendar(true);
                    }
                    else
                    {
                        if (selectionAnchor != DateTime.MinValue)
                        {
                            this.selectingRange = false;
                            this.selectionAnchor = DateTime.MinValue;
                            this.Invalidate();
                        }

                        // Clicking in the item area ends any range selection and clears the
                        // selected date range.
                        TimeLineItem item = GetItemAt(e.X, e.Y);
                        SelectedRange = new DateRange(DateTime.MinValue, DateTime.MinValue);
                        this.selectionAnchor = DateTime.MinValue;
                        this.selectingRange = false;

                        Janus.Windows.TimeLine.Internal.LayoutRow gr = _RowAtPoint(e.X, e.Y);
                        if (item != null)
                        {
                            this.SetFocusZone(FocusZone.Items);
                            focusedRow = gr;
                            this.currentItem = item;
                            SetSelection(item);
                            // The press point is recorded only when the item ended up selected.
                            // This is the point OnMouseMove and CheckCursor use to start a drag.
                            if (item.Selected)
                                mouseDownLocation = new Point(e.X, e.Y);
                        }
                        else
                        {
                            if (gr != null)
                            {
                                this.SetFocusZone(FocusZone.Items);
                                CurrentItem = null;
                                currentItem = null;
                                focusedRow = gr;
                                // A group row is selected and returns early. Its expand button
                                // also toggles expansion and rebuilds the groups.
                                if (gr.RowType == RowType.Group)
                                {
                                    this.SetSelection(gr);
                                    if (gr.ExpandGlyphBounds.Contains(e.X, e.Y))
                                    {
                                        gr.GroupRow.Expanded = !gr.Expanded;
                                        this.UpdateGroup();
                                        this.Invalidate();
                                    }
                                    return;
                                }
                                // Clicking a parent group's button from one of its record rows
                                // toggles that parent and refreshes through UpdateFilterRow.
                                if (gr.ParentRow != null && (gr.ExpandGlyphBounds.IsEmpty ? gr.ParentRow.ExpandGlyphBounds : gr.ExpandGlyphBounds).Contains(e.X, e.Y))
                                {
                                    gr.ParentRow.GroupRow.Expanded = !gr.ParentRow.GroupRow.Expanded;
                                    this.UpdateFilterRow();
                                    return;
                                }
                            }
                            // A click on empty space, or on a record row with no button hit,
                            // clears selectedItems.
                            selectedItems.Clear();
                        }
                    }
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseUp"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Clearing the press point and the range flag means later moves neither drag nor
            // extend a selection until the next press.
            base.OnMouseUp(e);
            this.mouseDownLocation = Point.Empty;
            this.selectingRange = false;

        }
        /// <summary>
        /// Themes and positions the drop-down calendar dropDownCalendar, then opens it. It is 200 pixels wide at
        /// the cursor position and starts at the first visible date firstDate.
        /// </summary>
        private void ShowDropDownCalendar(bool showUpDown)
        {
            this.dropDownCalendar.SetEditBoxStyle(GetEditBoxStyle(ThemedArea.DropDownCalendar));
            this.dropDownCalendar.SetThemeSettings(GetThemeSettings(ThemedArea.DropDownCalendar));

            dropDownCalendar.OfficeColorScheme = this.OfficeColorScheme;
            dropDownCalendar.OfficeCustomColor = this.OfficeCustomColor;
            DropDownCalendar.PropertyChanged();
            dropDownCalendar.FirstDayOfWeek = FirstDayOfWeek;

            Rectangle r = this.ClientRectangle;
            r.Width = 200;
            Point p = System.Windows.Forms.Cursor.Position;
            r.Location = p;
            // Any exception from setting the start date is ignored and the calendar opens anyway.
            try
            {
                dropDownCalendar.CurrentDate = firstDate;
            }
            catch { }

            // Flagging the drop here lets OnLostFocus close the calendar.
            calendarDropped = true;
            dropDownCalendar.Drop(r, this);
            // The TimeLine keeps the focus and passes the keys to the open calendar
            // (ProcessDialogKey), so focus moving away still closes it.
            dropDownCalendar.Invalidate();
            OnCalendarDropDown(EventArgs.Empty);
        }
        /// <summary>
        /// Date under the current mouse position, converted to client coordinates first.
        /// </summary>
        public DateTime GetDateTimeAt()
        {
            Point p = System.Windows.Forms.Cursor.Position;
            p = PointToClient(p);
            return GetDateTimeAt(p);
        }
        /// <summary>
        /// These public overloads return DateTime.MinValue for points outside the client area.
        /// </summary>
        public DateTime GetDateTimeAt(Point pt)
        {
            if (!ClientRectangle.Contains(pt))
                return DateTime.MinValue;
            return GetDateTimeAt(pt.X, pt.Y);
        }
        public DateTime GetDateTimeAt(int x, int y)
        {
            if (!ClientRectangle.Contains(x, y))
                return DateTime.MinValue;

            return this.GetDateTimeAt(x);
        }
        /// <summary>
        /// With roundDate the date is snapped to the start of its bottom-tier unit.
        /// </summary>
        public DateTime GetDateTimeAt(int x, int y, bool roundDate)
        {
            if (!ClientRectangle.Contains(x, y))
                return DateTime.MinValue;

            DateTime dt = this.GetDateTimeAt(x);
            if (roundDate)
                dt = this._CalcGroupDate(dt, BottomTier.Interval, BottomTier.Count);
            return dt;
        }

        /// <summary>
        /// Maps an x coordinate to a date counted from firstDate, after dividing the pixel offset by scaleHeight
        /// to get bottom-tier units. For example, an offset of 150 with scaleHeight 50 is 3 units, giving
        /// firstDate plus 3 × unitSeconds seconds on a fixed-length tier.
        /// </summary>
        private DateTime GetDateTimeAt(int x)
        {
            float d = x;
            d -= ClientRectangle.Left;
            // The Year tier counts one extra pixel before dividing.
            if (BottomTier.Interval == TimeLineInterval.Year) d++;

            DateTime start = this.firstDate;

            d /= this.scaleHeight;
            // Years and months have no fixed length. Whole units are added as calendar years or
            // months, and the fraction is scaled by the length of the year or month reached.
            if (BottomTier.Interval == TimeLineInterval.Year)
            {
                start = start.AddYears((int)d * BottomTier.Count);
                start = start.AddDays((d - (int)d) * DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInYear(start.Year));
            }
            else if (BottomTier.Interval == TimeLineInterval.Month)
            {
                start = start.AddMonths((int)d * BottomTier.Count);

                // On a Month tier with Count 1 and 1.5 units, this adds one month, then half the
                // days of the resulting month, such as 15 of 30.
                float temp = (d - (int)d) * BottomTier.Count;
                start = start.AddDays(temp * DateTime.DaysInMonth(start.Year, start.Month));
            }
            else
                start = start.AddSeconds(this.unitSeconds * d);

            return start;
        }
        /// <summary>
        /// Same unit-to-date mapping as GetDateTimeAt, but given a unit count d directly. Negative
        /// counts move backward; (int) truncates toward zero, so -1.5 is one whole unit back plus a
        /// negative half unit.
        /// </summary>
        private DateTime ConvertTo(DateTime start, float d)
        {
            if (BottomTier.Interval == TimeLineInterval.Year)
            {
                start = start.AddYears((int)d * BottomTier.Count);
                start = start.AddDays((d - (int)d) * DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInYear(start.Year));
            }
            else if (BottomTier.Interval == TimeLineInterval.Month)
            {
                start = start.AddMonths((int)d * BottomTier.Count);

                float temp = (d - (int)d) * BottomTier.Count;
                start = start.AddDays(temp * DateTime.DaysInMonth(start.Year, start.Month));
            }
            else
                start = start.AddSeconds(this.unitSeconds * d);
            return start;
        }

        /// <summary>
        /// Returns the <see cref="TimeLineItem"/> that corresponds to a Data Row of the datasource.
        /// </summary>
        /// <param name="dataRow">Object containing the record.</param>
        /// <returns>The <see cref="TimeLineItem"/> found or a null reference if not found.</returns>
        public TimeLineItem GetItem(object dataRow)
        {
            // unboundMode being set makes this call invalid, and it throws instead of searching.
            if (unboundMode)
                throw new InvalidOperationException();

            if (dataRow == null)
                return null;

            // Looks the row up through the data provider dataManager. A row not found there yields null.
            JanusDataRow dr = this.dataManager.FindDataRow(dataRow) as Janus.Data.JanusDataRow;
            if (dr != null)
                return Janus.Windows.TimeLine.Data.TimeLineDataProvider.GetTimeLineItem(dr);

            return null;
        }

        /// <summary>
        /// Gets or sets the selected date range.
        /// </summary>
        /// <value>The selected date range.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateRange SelectedRange
        {
            get
            {
                return this.selectedRange;
            }
            set
            {
                // Assigning an equal range does nothing. A real change raises
                // SelectedRangeChanged, moves focus to the bottom tier and repaints its rows.
                if (this.selectedRange.Start != value.Start || this.selectedRange.End != value.End)
                {
                    this.selectedRange = value;
                    this.OnSelectedRangeChanged(EventArgs.Empty);
                    this.SetFocusZone(FocusZone.BottomTierScale);
                    this.Invalidate(BottomTier.Bounds);
                }
            }
        }

        /// <summary>
        /// Length in seconds of one unit of the focused tier, or the previous unit when previous is
        /// true. The reference day is the range start, else the pressed item's start, else today.
        /// </summary>
        private int GetDstDifference(bool previous)
        {
            if (this.selectedRange.Start == DateTime.MinValue)
            {
                if (currentItem != null)
                    return GetDstDifference(currentItem.StartTime, previous);
                else
                    return this.GetDstDifference(DateTime.Today, previous);
            }
            return this.GetDstDifference(this.selectedRange.Start, previous);
        }
        private int GetDstDifference(DateTime day, bool previous)
        {
            // Top and middle tiers give one calendar unit and ignore their Count. For example, a
            // Year unit in a leap year is 366 × 86400 = 31,622,400 seconds.
            if (this.focusZone == Janus.Windows.TimeLine.FocusZone.TopTierScale || this.focusZone == Janus.Windows.TimeLine.FocusZone.MiddleTierScale)
            {
                TimeLineInterval timescaleTierInterval = this.TopTier.Interval;
                if (this.focusZone == Janus.Windows.TimeLine.FocusZone.MiddleTierScale)
                {
                    timescaleTierInterval = this.MiddleTier.Interval;
                }

                switch (timescaleTierInterval)
                {
                    case Janus.Windows.TimeLine.TimeLineInterval.Year:
                        if (previous)
                            return DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInYear(day.Year - 1) * 24 * 60 * 60;
                        else
                            return DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInYear(day.Year) * 24 * 60 * 60;
                    case Janus.Windows.TimeLine.TimeLineInterval.Month:
                        if (previous)
                        {
                            // In January the previous month's length is taken from the year
                            // before.
                            if (day.Month == 1)
                                return DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInMonth(day.Year - 1, day.Month) * 24 * 60 * 60;
                            else
                                return DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInMonth(day.Year, day.Month - 1) * 24 * 60 * 60;
                        }
                        else
                            return DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInMonth(day.Year, day.Month) * 24 * 60 * 60;
                    case Janus.Windows.TimeLine.TimeLineInterval.Week:
                        return 7 * 24 * 60 * 60;
                    case Janus.Windows.TimeLine.TimeLineInterval.Day:
                        return 24 * 60 * 60;
                    case Janus.Windows.TimeLine.TimeLineInterval.Hour:
                        return 60 * 60;
                    case Janus.Windows.TimeLine.TimeLineInterval.Minute:
                        return 60;
                    default:
                        return 1;
                }
            }
            else
            {
                // Any other zone uses the bottom tier's unit length.
                return GetBottomTierDifference(day, previous);
            }
        }
        /// <summary>
        /// Seconds in one bottom-tier unit, including its Count. For example, Month with Count 3 in
        /// a 30-day month gives 30 × 86400 × 3 = 7,776,000. Fixed-length tiers return unitSeconds, the
        /// seconds per unit also used by GetDateTimeAt.
        /// </summary>
        private int GetBottomTierDifference(DateTime day, bool previous)
        {
            if (this.BottomTier.Interval == Janus.Windows.TimeLine.TimeLineInterval.Year)
            {
                if (previous)
                    return DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInYear(day.Year - 1) * 24 * 60 * 60 * this.BottomTier.Count;
                else
                    return DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInYear(day.Year) * 24 * 60 * 60 * this.BottomTier.Count;
            }
            else if (this.BottomTier.Interval == Janus.Windows.TimeLine.TimeLineInterval.Month)
            {
                if (previous)
                {
                    // In January the previous month is December of the year before.
                    if (day.Month == 1)
                        return DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInMonth(day.Year - 1, 12) * 24 * 60 * 60 * this.BottomTier.Count;
                    else
                        return DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInMonth(day.Year, day.Month - 1) * 24 * 60 * 60 * this.BottomTier.Count;
                }
                else
                    return DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInMonth(day.Year, day.Month) * 24 * 60 * 60 * this.BottomTier.Count;
            }
            else
                return this.unitSeconds;
        }
        /// <summary>
        /// Length of the selected range in whole seconds, or 0 when no range is set.
        /// </summary>
        private int SelectedSeconds
        {
            get
            {
                if (this.selectedRange.Start != DateTime.MinValue)
                    return (int)this.selectedRange.End.Subtract(this.selectedRange.Start).TotalSeconds;
                return 0;
            }
        }

        /// <summary>
        /// Selects the bottom-tier unit starting at value. With Shift and an anchor, it selects
        /// from the anchor to value, extended by one unit at the later end. Without Shift, value
        /// becomes the new anchor selectionAnchor.
        /// </summary>
        internal void SetSelection(DateTime value)
        {
            if (Control.ModifierKeys == Keys.Shift && selectionAnchor != DateTime.MinValue)
            {
                if (value > selectionAnchor)
                    this.SelectedRange = new DateRange(selectionAnchor, value.AddSeconds(GetDstDifference(false)));
                else
                    this.SelectedRange = new DateRange(value, selectionAnchor.AddSeconds(GetDstDifference(false)));
            }
            else
            {
                this.SelectedRange = new DateRange(value, value.AddSeconds(GetDstDifference(false)));
                selectionAnchor = value;
            }
            // Only the header area, from the top to the bottom tier rows, is repainted.
            Rectangle recHeader = this.ClientRectangle;
            recHeader.Height = this.BottomTier.Bounds.Bottom;
            Invalidate(recHeader);
        }
        /// <summary>
        /// Selects a group row. Other row types are ignored.
        /// </summary>
        internal void SetSelection(Janus.Windows.TimeLine.Internal.LayoutRow row)
        {
            if (row.RowType == RowType.Group)
            {
                TimeLineGroupRow gr = GetGroupRow(row.Node);

                // With MultiSelect, Ctrl or Shift toggles the group in the selection and leaves the
                // rest untouched.
                if (this.multiSelect)
                {
                    if (Control.ModifierKeys == Keys.Control || Control.ModifierKeys == Keys.Shift)
                    {
                        if (SelectedItems.Contains(gr))
                            SelectedItems.Remove(gr);
                        else
                            SelectedItems.Add(gr);
                        Invalidate();
                        return;
                    }
                }
                // Clicking a group that is already the only selection changes nothing.
                if (row.Selected && selectedItems.Count == 1)
                    return;

                if (selectedItems != null)
                {
                    this.zo = false;
                    selectedItems.Clear();
                    this.zo = true;
                }
                // Otherwise the group replaces the whole selection.
                selectedItems.Add(gr);

                Invalidate();
            }
        }
        /// <summary>
        /// Selects an item, or starts editing it when exactly one thing is already selected.
        /// </summary>
        internal void SetSelection(TimeLineItem item)
        {
            // With MultiSelect, Ctrl or Shift toggles the item's own Selected state.
            if (this.multiSelect)
            {
                if (Control.ModifierKeys == Keys.Control || Control.ModifierKeys == Keys.Shift)
                {
                    item.Selected = !item.Selected;
                    Invalidate();
                    return;
                }
            }
            // A shown item that is already the only selected entry goes into edit mode when
            // AllowEdit is set. The selection is left as it is.
            if (item.IsVisible && selectedItems.Count == 1 && selectedItems[0] == item)
            {
                if (AllowEdit)
                    EditedItem = item;
            }
            else
            {
                // Any other case replaces the selection with this item alone.
                if (this.selectedItems != null)
                {
                    zo = false;
                    selectedItems.Clear();
                    this.zo = true;
                }
                selectedItems.Add(item);
            }
            Invalidate();
        }
        internal Janus.Windows.TimeLine.Data.TimeLineDataProvider DataProvider
        {
            get
            {
                return dataManager;
            }
        }
        /// <summary>
        /// Commits any open edit, then toggles expansion of the row under the cursor. It skips
        /// clicks on the expand button, since OnMouseDown has already toggled there.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            if (EditedItem != null)
                EditedItem = null;
            Point p = PointToClient(System.Windows.Forms.Cursor.Position);
            Janus.Windows.TimeLine.Internal.LayoutRow gr = _RowAtPoint(p.X, p.Y);
            if (gr != null)
            {
                // The row's parent group; a row of a time line with no groups has none (its parent is the source row).
                Janus.Windows.TimeLine.Internal.LayoutRow parentGroup = gr.ParentRow != null && gr.ParentRow.RowType == RowType.Group ? gr.ParentRow : null;
                if (gr.RowType == RowType.Group || parentGroup != null)
                {
                    Rectangle recExpand = gr.ExpandGlyphBounds;
                    // A record row has no button of its own, so its parent group's button is used
                    // for the check.
                    if (recExpand.IsEmpty && parentGroup != null)
                        recExpand = parentGroup.ExpandGlyphBounds;

                    if (!recExpand.Contains(p.X, p.Y))
                    {
                        if (parentGroup != null)
                        {
                            if (this.AllowExpandRowHeader)
                            {
                                // A record row toggles its parent only when AllowExpandRowHeader
                                // is set and the click is inside the row header band. For example,
                                // groupIndent 16 and two parent groups put the band between x 32 and 32 +
                                // RowHeaderWidth, both ends excluded.
                                int x = ClientRectangle.Left + this.groupIndent * gr.Indent;
                                if (p.X > x && p.X < x + RowHeaderWidth)
                                {
                                    parentGroup.GroupRow.Expanded = !parentGroup.GroupRow.Expanded;
                                    this.UpdateFilterRow();
                                }
                            }
                        }
                        else
                        {
                            gr.GroupRow.Expanded = !gr.Expanded;
                            this.UpdateGroup();
                            this.Invalidate();
                        }

                    }
                }
            }

            base.OnDoubleClick(e);
        }

        /// <summary>
        /// The GroupMode of a TimeLine determines whether the groups start collapsed or expanded.
        /// </summary>
        [Category("Groups and Filter"), DefaultValue(GroupMode.Expanded), Description("Determines whether groups are collapsed or expanded.")]
        public GroupMode GroupMode
        {
            get
            {
                return this.groupMode;
            }
            set
            {
                // Undefined values throw. Default is treated as Expanded, so the stored value is
                // never Default.
                if (!Enum.IsDefined(typeof(GroupMode), value))
                    throw new InvalidEnumArgumentException();

                if (value == Janus.Windows.TimeLine.GroupMode.Default)
                    value = Janus.Windows.TimeLine.GroupMode.Expanded;
                if (groupMode != value)
                {
                    groupMode = value;
                    // The data provider takes the matching value from its own GroupMode type, and
                    // the group rows are rebuilt.
                    if (value == Janus.Windows.TimeLine.GroupMode.Expanded)
                        this.DataProvider.GroupMode = Janus.Data.GroupMode.Expanded;
                    else
                        this.DataProvider.GroupMode = Janus.Data.GroupMode.Collapsed;
                    this.UpdateGroupRows();
                }
            }
        }

        /// <summary>
        /// Re-declared to attach a designer description; it passes straight through to the base
        /// property.
        /// </summary>
        [Description("The background color for the TimeLine control.")]
        public new Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }
        /// <summary>
        /// A fore color left at ControlText gives way to the color table's text color when a color
        /// table exists.
        /// </summary>
        internal Color EffectiveForeColor
        {
            get
            {
                if (ForeColor == SystemColors.ControlText && base.ColorSchemeText != null)
                    return base.ColorSchemeText.ControlTextColor;

                return base.ForeColor;
            }
        }
        /// <summary>
        /// A back color left at the Window default gives way to the color table's window color when
        /// a color table exists.
        /// </summary>
        internal Color EffectiveBackColor
        {
            get
            {
                if (!ShouldSerializeBackColor() && base.ColorSchemeText != null)
                    return base.ColorTable.WindowColor;

                return BackColor;
            }
        }

        /// <summary>
        /// Gets or sets the requested cursor image.
        /// </summary>
        public override Cursor Cursor
        {
            // Cursor shape for the pointer. During a drag with internalDrag set it is a resize cursor
            // unless dragType is Move. Otherwise it reflects what a press at the current point would
            // allow.
            get
            {
                if (internalDrag && dragType != ItemDragType.Move)
                    return Cursors.SizeWE;

                if (allowItemDrag != AllowItemDrag.None)
                {
                    Point p = PointToClient(System.Windows.Forms.Cursor.Position);
                    if (ClientRectangle.Contains(p))
                    {
                        TimeLineItem item = GetItemAt(p.X, p.Y);
                        if (item != null)
                        {
                            // Uses the same 10-pixel minimum width and 5-pixel edge strips as
                            // CheckCursor. Duration edges show SizeWE; estimated edges show
                            // PanEast or PanWest.
                            Rectangle recDuration = item.itemDurationBounds;
                            if (recDuration.Width < 10)
                                recDuration.Width = 10;
                            if (recDuration.Contains(p.X, p.Y) && (allowItemDrag & AllowItemDrag.Resize) != 0)
                            {
                                if (p.X >= recDuration.Right - 5)
                                    return Cursors.SizeWE;
                                else
                                {
                                    if (p.X <= recDuration.X + 5)
                                        return Cursors.SizeWE;
                                }
                            }
                            Rectangle recEstimated = item.itemEstimatedBounds;
                            if (recEstimated.Width < 10)
                                recEstimated.Width = 10;
                            if (recEstimated.Contains(p.X, p.Y) && (allowItemDrag & AllowItemDrag.EstimatedDurationChange) != 0)
                            {
                                if (p.X >= recEstimated.Right - 5)
                                    return Cursors.PanEast;
                                else
                                {
                                    if (p.X <= recEstimated.X + 5)
                                        return Cursors.PanWest;
                                }
                            }
                            // Any other point on an item shows SizeAll when moving or group
                            // changes are allowed.
                            if ((allowItemDrag & AllowItemDrag.Move) != 0 || (allowItemDrag & AllowItemDrag.GroupChange) != 0)
                                return Cursors.SizeAll;
                        }
                    }
                }
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }

        #region Implementation
        /// <summary>
        /// The designer stores BackColor only when it differs from SystemColors.Window, and
        /// EffectiveBackColor uses the same test to detect the default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            return !BackColor.Equals(SystemColors.Window);
        }
        /// <summary>
        /// Resets <see cref="BackColor"/> to its default value.
        /// </summary>
        public new void ResetBackColor()
        {
            // Restoring Window makes ShouldSerializeBackColor return false again.
            this.BackColor = SystemColors.Window;
        }
        #endregion
    }
}
