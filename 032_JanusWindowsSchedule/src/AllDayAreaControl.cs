/*
 * Paints and hit-tests the strip above a schedule's time grid: the date headers, an optional row
 * of owner headers, the all-day appointment rows, two paging buttons and a vertical scroll bar for
 * the all-day rows. OnPaint drives the work. It asks the schedule to lay out any pending view,
 * rebuilds the header and column geometry through LayoutHeaders while layoutRequired is set, then
 * paints the background, the headers, the appointments and the overflow indicators, offering each
 * piece to the schedule's owner-draw event first. Setters that change the dates, the button
 * visibility or the size set layoutRequired, so the next paint rebuilds the layout. The mouse
 * handlers track the hot header and the button states; holding a paging button moves the schedule
 * once and then keeps moving it on scrollTimer.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Displays the date headers, the owner headers and the all-day area of a <see cref="Schedule"/>.
	/// </summary>
	internal class AllDayAreaControl : Control
	{
		/// <summary>
		/// Holds scrollTimer, so Dispose releases the timer together with this control.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set by OnPaintAppointments when some all-day drawer does not fit; OnPaint reads it later
		/// in the same paint to decide whether to show moreAppointmentsIndicator.
		/// </summary>
		internal bool hasHiddenAppointments = false;
		/// <summary>
		/// Starts true so the first paint runs LayoutHeaders. LayoutHeaders clears it as its last
		/// step.
		/// </summary>
		internal bool layoutRequired = true;
		/// <summary>
		/// Hit and paint area of the previous-page button. It is Empty while the page buttons are
		/// hidden, so every Contains test on it fails.
		/// </summary>
		private Rectangle previousButtonBounds = Rectangle.Empty;
		private Rectangle nextButtonBounds = Rectangle.Empty;
		private Schedule schedule;
		/// <summary>
		/// One ScheduleDay per date, rebuilt by LayoutHeaders. OnMouseDown and OnPaint use it to
		/// find the expand-arrow boxes of each column.
		/// </summary>
		internal ScheduleDayCollection columns = new ScheduleDayCollection();
		private System.Windows.Forms.Timer scrollTimer;
		/// <summary>
		/// Height of one header row. It also serves as the side length of the square page buttons
		/// and as the height of an all-day row.
		/// </summary>
		internal int rowHeight;
		private DateCollection dates;
		internal bool showOwners = false;
		/// <summary>
		/// X coordinate where the first date column starts.
		/// </summary>
		private int leftDayPanelWidth;
		private ScheduleDayOfWeek workWeek;
		private ScheduleDayOfWeek startDay;
		/// <summary>
		/// Width of a single column before leftover pixels are added.
		/// </summary>
		internal int columnWidth;
		/// <summary>
		/// Number of columns, clamped by UpdateColumnCount and OnPaintAllDayArea to at most
		/// schedule.DayColumns when that is positive.
		/// </summary>
		internal int columnCount;
		private ScrollBarStyle scrollBarStyle;
		/// <summary>
		/// Date header cells in layout order; each one carries its date and a hot flag.
		/// </summary>
		internal StorageArea dayHeaders;
		/// <summary>
		/// Owner header cells, one per date and owner pair. It is null whenever owners are not
		/// shown.
		/// </summary>
		internal StorageArea ownerHeaders;
		/// <summary>
		/// Chosen by MeasureDayHeaders: long date text when every header can fit it, short text
		/// otherwise.
		/// </summary>
		private bool useLongDates = true;
		/// <summary>
		/// Button shown at the bottom right in non-Office2007 styles when appointments are hidden;
		/// OnPaint creates it lazily.
		/// </summary>
		private HiddenAppointmentsButton moreAppointmentsIndicator;
		/// <summary>
		/// The area to the right of the time navigator. OnPaintAllDayArea clips to it, and
		/// OnPaintCanvas fills the navigator strip up to its left edge.
		/// </summary>
		private Rectangle allDayAreaBounds = Rectangle.Empty;
		private ScheduleScrollBar verticalScrollBar = null;
		/// <summary>
		/// Client rectangle minus the width of the all-day scroll bar.
		/// </summary>
		private Rectangle displayBounds;
		/// <summary>
		/// One rowHeight, or two when the owner header row is shown. Appointments must start below
		/// it to be drawn.
		/// </summary>
		private int headerHeight;
		private bool pageButtonsVisible;
		private bool previousButtonPushed;
		private bool nextButtonPushed;
		private bool nextButtonHighlighted;
		/// <summary>
		/// The header drawn as hot; SetHotHeader keeps its flag in step with this field.
		/// </summary>
		private StorageInfo hotHeader;
		private bool previousButtonHighlighted;
		/// <summary>
		/// Cached by GetButtonBackground and disposed by ReleasePaintResources at the end of every
		/// paint.
		/// </summary>
		private System.Drawing.Brush buttonBackgroundBrush = null;
		private System.Drawing.Brush headerBackgroundBrush = null;
		/// <summary>
		/// Recorded in OnMouseUp so OnDoubleClick can tell whether the click sequence ended on a
		/// page button.
		/// </summary>
		private Point lastMouseUpPoint = Point.Empty;

		/// <summary>
		/// The order matters. The dates come first because columnCount is read from them, and the
		/// schedule is assigned before SetScrollBarBounds because that method reads the schedule's
		/// style properties.
		/// </summary>
		internal AllDayAreaControl(Schedule schedule, DateCollection dates, int rowHeight, int leftDayPanel, ScheduleDayOfWeek workWeek, ScheduleDayOfWeek startDay)
		{
			this.SetDays(dates);
			this.rowHeight = rowHeight;
			this.SetLeftDayPanelWidth(leftDayPanel);
			this.workWeek = workWeek;
			this.startDay = startDay;
			this.schedule = schedule;
			columnCount = this.GetDates().Count;
			// Creates the scroll bar with empty bounds and adds it as a child. LayoutHeaders later
			// sizes it or removes it.
			this.SetScrollBarBounds(Rectangle.Empty);
			scrollBarStyle = schedule.ScrollBarStyle;
			this.InitializeComponent();
			// With user paint, all painting in WM_PAINT and double buffering, plus the empty
			// OnPaintBackground, every pixel comes from OnPaint into one buffer.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			// Initial background. OnPaintCanvas fills the same window color again on each paint.
			this.BackColor = this.schedule._WindowColor;
		}

		/// <summary>
		/// Swallows a double click whose last mouse-up landed on a page button, so quick repeated
		/// clicks on a button only page and do not raise DoubleClick.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			if (previousButtonBounds.Contains(lastMouseUpPoint) || nextButtonBounds.Contains(lastMouseUpPoint))
			{
				return;
			}
			base.OnDoubleClick(e);
		}

		/// <summary>
		/// Updates the hot header, then gives a left press to the page buttons first and to the
		/// expand arrows second. Base handling runs only when neither of them takes the press.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
            Point point = new Point(e.X, e.Y);
			// The hot header follows the mouse on press in two cases: unthemed headers with
			// Regular appearance, or PopUp and FlatBorderless appearances.
			if ((!schedule.IsThemedAreaUsed(ThemedArea.Headers) && schedule.HeaderAppearance == Appearance.Regular) || (schedule.HeaderAppearance == Appearance.PopUp || schedule.HeaderAppearance == Appearance.FlatBorderless))
			{
				StorageInfo dayHeader = GetDayHeader(point);
				this.SetHotHeader(dayHeader);
			}
			if (e.Button == MouseButtons.Left)
			{
				// Pressing a button with pushed set to true pages once at once and starts the
				// repeat timer through PreviousButtonPushed or NextButtonPushed. Returning here
				// keeps the press from reaching base handling.
				if (this.ArePageButtonsVisible() && this.UpdateButtonStates(point, true, true))
				{
					return;
				}
				else if (columns != null)
				{
					// Expand arrows only respond while a vertical scroll bar exists, because the
					// automatic mode scrolls that bar.
					if (verticalScrollBar != null)
					{
						foreach (ScheduleDay column in columns)
						{
							if (column.DatesHeaderScrollDown != null)
							{
								if (column.DatesHeaderScrollDown.storeBounds.Contains(e.X, e.Y))
								{
									// In Manual mode the schedule is told which date's hidden
									// appointments were clicked. Otherwise the bar jumps to its
									// end, showing the last all-day rows.
									if (schedule.HiddenAppointmentMode == HiddenAppointmentMode.Manual)
                                    {
                                        schedule.OnHiddenAppointmentClick(column.Date);
                                    }
                                    else
                                    {
                                        verticalScrollBar.SetValue(verticalScrollBar.GetMaximum());
                                    }
                                    // One press triggers one arrow at most; the search over the
                                    // other columns stops here.
                                    return;
								}
							}

							if (column.DatesHeaderScrollUp != null)
							{
								if (column.DatesHeaderScrollUp.storeBounds.Contains(e.X, e.Y))
								{
                                    if (schedule.HiddenAppointmentMode == HiddenAppointmentMode.Manual)
                                    {
										schedule.OnHiddenAppointmentClick(column.Date);
                                    }
                                    else
                                    {
                                        // The up arrow's counterpart: the bar jumps back to its
                                        // minimum, showing the first rows.
                                        verticalScrollBar.SetValue(verticalScrollBar.GetMinimum());
                                    }
                                    return;
                                }
							}
						}
					}
				}
			}
			// Reached only when the press hit neither a page button nor an expand arrow.
			base.OnMouseDown(e);
		}

		/// <summary>
		/// The 150 ms interval is the repeat rate. A button press first sets the interval to the
		/// system double-click time as an initial delay, and the first tick sets it back to 150.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			scrollTimer = new System.Windows.Forms.Timer(this.components);
			scrollTimer.Interval = 150;
			scrollTimer.Tick += new EventHandler(this.OnScrollTimerTick);
		}

		/// <summary>
		/// Disposing components stops and releases scrollTimer before base disposal removes the
		/// child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

        internal DateCollection GetDates()
        {
            return this.dates;
        }

        /// <summary>
        /// Compares by reference. Passing the same collection instance again does not schedule a
        /// relayout, even if its contents changed.
        /// </summary>
        internal void SetDays(DateCollection value)
        {
            if ((object)this.dates != (object)value)
            {
                this.dates = value;
                this.layoutRequired = true;
            }
        }

        internal int GetLeftDayPanelWidth()
        {
            return this.leftDayPanelWidth;
        }

        /// <summary>
        /// Does not set layoutRequired, so a new width takes effect at the next layout triggered
        /// some other way.
        /// </summary>
        internal void SetLeftDayPanelWidth(int value)
        {
            this.leftDayPanelWidth = value;
        }

        /// <summary>
        /// Shades a rectangle with the schedule's selection style. When the schedule does not
        /// contain focus and HideSelection is not Selection, HighlightInactive selects the inactive
        /// style and any other mode draws nothing. In every other case the active selected style is
        /// used. The brush made for the rectangle is disposed right after the fill.
        /// </summary>
        private void DrawSelection(System.Drawing.Graphics g, Rectangle rectangle)
        {
            ScheduleFormatStyle formatStyle = null;
            if (!this.schedule.ContainsFocus && this.schedule.HideSelection != HideSelection.Selection)
            {
                if (this.schedule.HideSelection == HideSelection.HighlightInactive)
                {
                    formatStyle = new ScheduleFormatStyle(this.schedule.SelectedInactiveFormatStyle);
                }
            }
            else
            {
                formatStyle = new ScheduleFormatStyle(this.schedule.SelectedFormatStyle);
            }
            if (formatStyle != null)
            {
                Brush brush = formatStyle.GetBackBrush(rectangle);
                if (brush != null)
                {
                    g.FillRectangle(brush, rectangle);
                    brush.Dispose();
                }
            }
        }

        /// <summary>
        /// Paints the header cells and the lines and selection shading beneath them, clipped to
        /// allDayAreaBounds. The previous clip is restored at the end. Each header goes through the
        /// owner-draw event first, and a handled header gets no default painting, no selection
        /// shading and no lines.
        /// </summary>
        private void OnPaintAllDayArea(Graphics g)
        {
            System.Drawing.Region clip_intersection = new System.Drawing.Region(this.allDayAreaBounds);
            System.Drawing.Region save_clip = g.Clip;
            g.Clip = clip_intersection;
            // Clamps columnCount into the range 1 to DayColumns. For example, 7 dates with
            // DayColumns 5 become 5, and 0 becomes 1.
            if (this.columnCount == 0)
            {
                this.columnCount = 1;
            }
            if (this.columnCount > this.schedule.DayColumns && this.schedule.DayColumns > 0)
            {
                this.columnCount = this.schedule.DayColumns;
            }
            // Horizontal range in which separator lines may fall. With buttons shown, rowHeight is
            // cut from each side so no separator lands under a button.
            int left = this.schedule.dayColumnsLeft - 5 - this.displayBounds.Left;
            int right = this.displayBounds.Right;
            if (this.pageButtonsVisible)
            {
                left += this.rowHeight;
                right -= this.rowHeight;
            }
            VisualStyle visualStyle = schedule.GetAreaVisualStyle(ScheduleArea.AllDayArea);
            Pen separatorPen = null;
            // Office styles with themed headers use the theme border color as is. Other cases use
            // a darkened border color of the all-day area's own style.
            if (ScheduleUtility.IsOfficeStyle(visualStyle) && this.schedule.IsThemedAreaUsed(ThemedArea.Headers))
            {
                separatorPen = new Pen(ScheduleThemePainter.GetBorderColor(schedule.VisualStyle));
            }
            else
            {
                separatorPen = new Pen(System.Windows.Forms.ControlPaint.DarkDark(ScheduleThemePainter.GetBorderColor(visualStyle)));
            }
            // A range of at least one full day counts as multi-day. For example, 09:00 Monday to
            // 09:00 Tuesday gives 1.0 and counts, while 09:00 to 17:00 on one day does not, so
            // time-of-day selections do not shade all-day columns.
            bool multiDaySelection = ((this.schedule.SelectedDays.End.Subtract(this.schedule.SelectedDays.Start)).TotalDays >= 1);
            for (int j = 0; j < this.dayHeaders.Count; j++)
            {
                StorageInfo dayHeader = this.dayHeaders.getItem(j);
                DrawScheduleAreaEventArgs drawArgs = new DrawScheduleAreaEventArgs(g, 
                    this.schedule, 
                    OwnerDrawnArea.DateHeader, 
                    dayHeader.storeBounds, 
                    dayHeader);
                this.schedule.RaiseDrawScheduleArea(drawArgs);
                if (!drawArgs.Handled)
                {
                    this.PaintHeader(g, dayHeader, dayHeader.getHot(), true);
                    if ((!this.showOwners || !this.schedule.ShowOwnersHeader))
                    {
                        if (multiDaySelection)
                        {
							DateRange selectionStart = this.schedule.SelectedDays;
							// A column is shaded when Start.Date <= date < End. For example, a
							// selection from Monday 00:00 to Wednesday 00:00 shades Monday and
							// Tuesday, because End > Wednesday 00:00 is false.
							if (selectionStart.Start.Date <= dayHeader.getDate())
							{
								DateRange selectionEnd = this.schedule.SelectedDays;
								if (selectionEnd.End > dayHeader.getDate())
								{
                                    // The shading runs from under the header to the control's
                                    // bottom, inset one pixel on each side so the column borders
                                    // stay visible.
                                    Rectangle r = new Rectangle(dayHeader.storeBounds.X + 1,
										dayHeader.storeBounds.Bottom,
										dayHeader.storeBounds.Width - 2,
										this.Bounds.Bottom - dayHeader.storeBounds.Bottom);
                                    DrawSelection(g, r);
                                }
                            }
                        }
                        // Office2007 draws full column borders of its own and skips the generic
                        // separators through continue. The first and last headers are widened over
                        // the page buttons so their borders reach the control's edges.
                        if (visualStyle == VisualStyle.Office2007)
                        {
                            Rectangle bounds1 = dayHeader.storeBounds;
                            if (pageButtonsVisible)
                            {
                                if (j == 0)
                                {
                                    bounds1.X -= this.previousButtonBounds.Width;
                                    bounds1.Width += this.previousButtonBounds.Width;
                                }

                                if (j == dayHeaders.Count - 1)
                                {
                                    bounds1.Width += this.nextButtonBounds.Width;
                                }
                            }

                            // Today's column gets a doubled border in the highlight color on both
                            // sides plus a bottom line, unless HighlightCurrentTime is False.
                            if (dayHeader.getDate().Date == DateTime.Today &&
                                this.schedule.HighlightCurrentTime != TriState.False)
                            {
                                using (Pen pen = new Pen(this.schedule.GetOffice2007Colors().headerHighlight_Border))
                                {
                                    g.DrawLine(pen, bounds1.Right - 1, bounds1.Bottom, bounds1.Right - 1, this.Bounds.Bottom - 1);
                                    g.DrawLine(pen, bounds1.Right - 2, bounds1.Bottom, bounds1.Right - 2, this.Bounds.Bottom - 1);
                                    g.DrawLine(pen, bounds1.X, bounds1.Bottom, bounds1.X, this.Bounds.Bottom - 1);
                                    g.DrawLine(pen, bounds1.X + 1, bounds1.Bottom, bounds1.X + 1, this.Bounds.Bottom - 1);
                                    g.DrawLine(pen, bounds1.X, this.Bounds.Bottom - 2, bounds1.Right - 1, this.Bounds.Bottom - 2);
                                }
                            }
                            else
                            {
                                using (Pen pen = new Pen(this.schedule.GetOffice2007Colors().headerSimple_Border))
                                {
                                    g.DrawLine(pen, bounds1.Right - 1, bounds1.Bottom, bounds1.Right - 1, this.Bounds.Bottom - 1);
                                    g.DrawLine(pen, bounds1.X, bounds1.Bottom, bounds1.X, this.Bounds.Bottom - 1);

                                    g.DrawLine(pen, bounds1.X, this.Bounds.Bottom - 2, bounds1.Right - 1, this.Bounds.Bottom - 2);
                                }
                            }

                            continue;
                        }

                        // Plain Regular unthemed headers get no separators. Otherwise a line is
                        // drawn only for headers whose right edge lies strictly inside left and
                        // right, which excludes the outer edges.
                        if (this.schedule.HeaderAppearance != Appearance.Regular ||
                                this.schedule.AreHeadersThemed())
                        {
                            if (dayHeader.storeBounds.Right < right && dayHeader.storeBounds.Right > left)
                            {
                                // Office styles pair a dark line with a light line one pixel to
                                // its right, both inset from the top and bottom. Other styles draw
                                // a single line down nearly to the bottom.
                                if (ScheduleUtility.IsOfficeStyle(visualStyle))
                                {
                                    g.DrawLine(separatorPen,
                                        dayHeader.storeBounds.Right - 1,
                                        dayHeader.storeBounds.Bottom + 3,
                                        dayHeader.storeBounds.Right - 1,
                                        this.Bounds.Bottom - 7);
                                    g.DrawLine(SystemPens.ControlLightLight,
                                        dayHeader.storeBounds.Right,
                                        dayHeader.storeBounds.Bottom + 4,
                                        dayHeader.storeBounds.Right,
                                        this.Bounds.Bottom - 6);
                                }
                                else
                                {
                                    g.DrawLine(separatorPen,
                                        dayHeader.storeBounds.Right,
                                        dayHeader.storeBounds.Bottom + 1,
                                        dayHeader.storeBounds.Right,
                                        this.Bounds.Bottom - 2);
                                }
                            }
                        }
                    }
                }
            }
            // The owner header row sits under the date row. The date headers above were painted
            // without shading or lines in this mode; both are handled here per owner column
            // instead.
            if (this.showOwners && this.schedule.ShowOwnersHeader)
            {
                // The owner row spans from one rowHeight to two rowHeights below the top; its
                // separators start from ownerHeaderBottom.
                int headerTop = this.displayBounds.Top + this.rowHeight;
                int ownerHeaderBottom = headerTop + this.rowHeight;
                left = this.schedule.dayColumnsLeft - this.schedule.columnGap - this.displayBounds.Left;

                foreach (StorageInfo ownerHeader in this.ownerHeaders)
                {
                    DrawScheduleAreaEventArgs ownerDrawArgs = new DrawScheduleAreaEventArgs(g, this.schedule, OwnerDrawnArea.OwnerHeader, ownerHeader.storeBounds, ownerHeader);
                    this.schedule.RaiseDrawScheduleArea(ownerDrawArgs);
                    if (!ownerDrawArgs.Handled)
                    {
                        this.PaintHeader(g, ownerHeader, false, false);
                        if (multiDaySelection)
                        {
                            DateRange selectionStart = this.schedule.SelectedDays;
                            if (selectionStart.Start.Date <= ownerHeader.getDate())
                            {
                                DateRange selectionEnd = this.schedule.SelectedDays;
                                // An owner column is shaded only when its date is in the selection
                                // and its owner is, by reference, the schedule's CurrentOwner.
                                if (selectionEnd.End > ownerHeader.getDate() && (object)this.schedule.CurrentOwner == (object)ownerHeader.getOwner())
                                {
                                    Rectangle r = new Rectangle(ownerHeader.storeBounds.X + 1,
										ownerHeader.storeBounds.Bottom,
										ownerHeader.storeBounds.Width - 2,
										this.Bounds.Bottom - ownerHeader.storeBounds.Bottom);
                                    DrawSelection(g, r);
                                }
                            }
                        }
                        // Office2007 gives every owner column a right, a left and a bottom border
                        // in the plain header border color.
                        if (visualStyle == VisualStyle.Office2007)
                        {
                            using (Pen pen = new Pen(this.schedule.GetOffice2007Colors().headerSimple_Border))
                            {
                                g.DrawLine(pen,
                                    ownerHeader.storeBounds.Right - 1, 
                                    ownerHeader.storeBounds.Bottom,
                                    ownerHeader.storeBounds.Right - 1,
                                    this.Bounds.Bottom - 1);

                                g.DrawLine(pen,
                                    ownerHeader.storeBounds.X, 
                                    ownerHeader.storeBounds.Bottom - 1,
                                    ownerHeader.storeBounds.X,
                                    this.Bounds.Bottom - 1);

                                g.DrawLine(pen,
                                    ownerHeader.storeBounds.X,
                                    this.Bounds.Bottom - 1,
                                    ownerHeader.storeBounds.Right - 1,
                                    this.Bounds.Bottom - 1);
                            }
                        }
                        else if (((this.schedule.HeaderAppearance != Appearance.Regular ||
                                this.schedule.AreHeadersThemed())))
                        {
                            if (ownerHeader.storeBounds.Right < this.displayBounds.Right && ownerHeader.storeBounds.Right > left)
                            {
                                if (ScheduleUtility.IsOfficeStyle(visualStyle))
                                {
                                    g.DrawLine(separatorPen,
                                        ownerHeader.storeBounds.Right - 1,
                                        ownerHeaderBottom + 3,
                                        ownerHeader.storeBounds.Right - 1,
                                        this.Bounds.Bottom - 7);
                                    g.DrawLine(SystemPens.ControlLightLight,
                                        ownerHeader.storeBounds.Right,
                                        ownerHeaderBottom + 4,
                                        ownerHeader.storeBounds.Right,
                                        this.Bounds.Bottom - 6);
                                }
                                else
                                {
                                    g.DrawLine(separatorPen,
                                        ownerHeader.storeBounds.Right,
                                        ownerHeaderBottom + 1,
                                        ownerHeader.storeBounds.Right,
                                        this.Bounds.Bottom - 2);
                                }
                            }
                        }
                    }
                }

                // Today's highlight is drawn after all owner columns, from headerHeight to the
                // bottom, so it lies over their plain borders across the whole day span.
                if (visualStyle == VisualStyle.Office2007 &&
                    this.schedule.HighlightCurrentTime != TriState.False)
                {
                    int i = 0;
                    foreach (StorageInfo dayHeader in this.dayHeaders)
                    {
                        Rectangle bounds1 = dayHeader.storeBounds;
                        if (pageButtonsVisible)
                        {
                            if (i == 0)
                            {
                                bounds1.X -= this.previousButtonBounds.Width;
                                bounds1.Width += this.previousButtonBounds.Width;
                            }

                            if (i == dayHeaders.Count - 1)
                            {
                                bounds1.Width += this.nextButtonBounds.Width;
                            }
                        }

                        if (dayHeader.getDate().Date == DateTime.Today)
                        {
                            using (Pen pen = new Pen(this.schedule.GetOffice2007Colors().headerHighlight_Border))
                            {
                                g.DrawLine(
                                    pen, bounds1.Right - 1, 
                                    this.headerHeight,
                                    bounds1.Right - 1, 
                                    this.Bounds.Bottom - 1);
                                g.DrawLine(
                                    pen, bounds1.Right - 2, 
                                    this.headerHeight,
                                    bounds1.Right - 2, 
                                    this.Bounds.Bottom - 1);
                                g.DrawLine(pen, 
                                    bounds1.X, 
                                    this.headerHeight,
                                    bounds1.X, 
                                    this.Bounds.Bottom - 1);
                                g.DrawLine(
                                    pen, bounds1.X + 1, 
                                    this.headerHeight,
                                    bounds1.X + 1, 
                                    this.Bounds.Bottom - 1);
                                g.DrawLine(pen, 
                                    bounds1.X, 
                                    this.Bounds.Bottom - 1,
                                    bounds1.Right - 1, 
                                    this.Bounds.Bottom - 1);
                            }
                        }


                        i++;
                    }
                }
            }

            // Page buttons are painted after all headers so they sit on top of the first and last
            // header cells.
            separatorPen.Dispose();
            separatorPen = null;

            if (pageButtonsVisible)
            {
                this.PaintNavigationButton(g, previousButtonBounds, -1, previousButtonPushed, previousButtonHighlighted);
                this.PaintNavigationButton(g, nextButtonBounds, 1, nextButtonPushed, nextButtonHighlighted);
            }

            clip_intersection.Dispose();
            clip_intersection = null;

            // Restores the clip taken on entry, so later painting in OnPaint is not limited to the
            // all-day area.
            g.Clip = save_clip;
        }

        /// <summary>
        /// Runs at the end of each paint. Dropping the cached button brush makes the next paint
        /// build one for the current bounds; the scroll bar style and the schedule's themed
        /// renderer also release their resources.
        /// </summary>
        private void ReleasePaintResources()
        {
            if (this.buttonBackgroundBrush != null)
            {
                this.buttonBackgroundBrush.Dispose();
                this.buttonBackgroundBrush = null;
            }

            this.scrollBarStyle.Dispose();
            if (this.schedule != null)
            {
                this.schedule.ReleaseThemedRenderer();
            }
        }

        public bool ArePageButtonsVisible()
        {
            return this.pageButtonsVisible;
        }

		/// <summary>
		/// Changing visibility forces a relayout because the buttons take space from the first and
		/// last headers.
		/// </summary>
		public void SetPageButtonsVisible(bool value)
		{
			if (pageButtonsVisible != value)
			{
				pageButtonsVisible = value;
				layoutRequired = true;
				Invalidate();
			}
		}

        /// <summary>
        /// With owners shown, each date has one column per visible owner; for example, 3 owners and
        /// 2 dates give 6. The count is then capped at DayColumns when that is positive, so 6
        /// becomes 5 when DayColumns is 5.
        /// </summary>
        private void UpdateColumnCount()
        {
            if (this.showOwners)
            {
                this.columnCount = this.schedule.visibleOwners.Count * this.dates.Count;
            }
            else
            {
                this.columnCount = this.dates.Count;
            }

            if (this.columnCount > this.schedule.DayColumns && this.schedule.DayColumns > 0)
            {
                this.columnCount = this.schedule.DayColumns;
            }
        }

		/// <summary>
		/// Disposing the bar also removes it from Controls; setting null lets SetScrollBarBounds
		/// create a fresh one later.
		/// </summary>
		internal void RemoveScrollBar()
		{
			if (this.verticalScrollBar != null)
			{
				this.verticalScrollBar.Dispose();
				this.verticalScrollBar = null;
			}
		}

        /// <summary>
        /// Stores the bar's value as the schedule's first visible all-day row and lets the schedule
        /// lay out its all-day area again.
        /// </summary>
        private void OnVerticalScroll(object sender, EventArgs e)
        {
            schedule.allDayFirstVisibleRow = verticalScrollBar.GetValue();
            schedule.RelayoutAllDayArea();
        }

		/// <summary>
		/// The first call creates the bar, wires its value-changed event and adds it as a child.
		/// Later calls only move it. The style properties are copied on every call, so schedule
		/// style changes reach the bar at the next layout.
		/// </summary>
		internal void SetScrollBarBounds(Rectangle bounds)
		{
			if (this.verticalScrollBar == null)
			{
				this.verticalScrollBar = new ScheduleScrollBar(ScrollBarType.Vertical);
				this.verticalScrollBar.Bounds = bounds;
				this.verticalScrollBar.AddValueChanged(new EventHandler(this.OnVerticalScroll));
				Controls.Add(verticalScrollBar);
			}
			else
			{
				this.verticalScrollBar.Bounds = bounds;
			}
			this.verticalScrollBar.SetVisualStyle(schedule.VisualStyle);
			this.verticalScrollBar.BarStyle = schedule.ScrollBarStyle;
			this.verticalScrollBar.SetOffice2007ColorScheme(schedule.Office2007ColorScheme);
			this.verticalScrollBar.SetOffice2007CustomColor(schedule.Office2007CustomColor);
		}

        /// <summary>
        /// Rebuilds all geometry from the dates, owners, columnWidth and the schedule's layout
        /// values. It creates the bounds, columns, day and owner headers, button rectangles, scroll
        /// bar range, header texts and expand-arrow boxes, then clears layoutRequired. Hit testing
        /// and painting read only what this method produced.
        /// </summary>
        internal void LayoutHeaders(System.Drawing.Graphics g)
        {
            int scrollBarWidth = 0;
            if (schedule.ShowsAllDayScrollBar())
            {
                scrollBarWidth = System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
            }
            int headerTop = this.ClientRectangle.Top;
            this.headerHeight = this.rowHeight;
            int ownerHeaderTop = this.ClientRectangle.Top;
            // Left edge of the all-day area in this control's coordinates, which are the
            // schedule's client coordinates shifted by columnGap.
            int allDayLeft = (this.schedule.dayColumnsLeft - this.schedule.ClientRectangle.Left) - this.schedule.columnGap;
            // The scroll bar's width is taken off the right side before anything else is laid out.
            int availableWidth = this.ClientRectangle.Width - scrollBarWidth;
            this.displayBounds = new Rectangle(this.ClientRectangle.Left,
                this.ClientRectangle.Top, 
                availableWidth,
                this.ClientRectangle.Height);

            this.allDayAreaBounds = new Rectangle(allDayLeft,
                this.displayBounds.Top,
                this.displayBounds.Width - allDayLeft, 
                this.displayBounds.Height);
            // Column count must be current before extraWidth and the stretch tests below use it.
            this.UpdateColumnCount();

            if (this.showOwners && this.schedule.ShowOwnersHeader)
            {
                ownerHeaderTop += this.rowHeight;
                this.headerHeight += this.rowHeight;
            }

            int columnTop = this.headerHeight + this.displayBounds.Top;
            // Cleared so GetDayHeader cannot match stale owner headers when owners are hidden. It
            // is rebuilt below only when owners are shown.
            this.ownerHeaders = null; 
            this.dayHeaders = new StorageArea();
            int columnLeft = this.GetLeftDayPanelWidth();
            int columnHeight = this.displayBounds.Height - this.headerHeight;
            int contentLeft = (this.schedule.dayColumnsLeft -
                this.schedule.columnGap) -
                this.schedule.ClientRectangle.Left;

            // Pixels left over after all columns at columnWidth. For example, availableWidth 810,
            // contentLeft 50, columnWidth 150 and 5 columns give 810 - 800 = 10.
            int extraWidth = (availableWidth -
                (contentLeft + (this.columnWidth * this.columnCount)));

            int currentWidth = this.columnWidth;

            // Columns are recreated each layout, which also drops the expand-arrow boxes of the
            // previous layout.
            this.columns.Clear();
            int ownerCount = this.schedule.visibleOwners.Count;
            int dayExtraWidth = 0;

            // With owners shown, a date column spans the widths of all its owners. When the column
            // plus one more columnWidth would cross availableWidth minus extraWidth, extraWidth is
            // added to the running dayExtraWidth; otherwise that sum resets to zero.
            if (this.showOwners)
            {
                foreach (DateTime date1 in this.GetDates())
                {
                    if (columnLeft + currentWidth * ownerCount + currentWidth > this.displayBounds.Left + availableWidth - extraWidth)
                    {
                        dayExtraWidth += extraWidth;
                    }
                    else
                    {
                        dayExtraWidth = 0;
                    }

                    ScheduleDay column = new ScheduleDay(date1);
                    column.Bounds = new Rectangle(columnLeft,
                        columnTop,
                        currentWidth * ownerCount + dayExtraWidth,
                        columnHeight);

                    Rectangle headerBounds = new Rectangle(columnLeft,
                        headerTop,
                        currentWidth * ownerCount + dayExtraWidth,
                        this.rowHeight);

                    this.columns.Add(column);
                    columnLeft += currentWidth * ownerCount + dayExtraWidth;

                    // Day headers start with empty text; the date text is set further down once
                    // the long or short format is chosen.
                    StorageInfo header = new StorageInfo(headerBounds, String.Empty);
                    header.setDate(date1); 
                    this.dayHeaders.addItem(header);
                    // Linking the column to its header lets code holding a column reach the
                    // header's bounds and hot state.
                    column.Header = header;
                }
            }
            else
            {
                foreach (DateTime date1 in this.GetDates())
                {
                    // Stretches the column whose right edge would leave a gap r with 0 < r <
                    // columnCount before the display's right edge, so the last column ends flush.
                    // For example, with 5 columns, columnLeft 647, width 150 and right edge 800, r
                    // is 3 and the column becomes 153 wide.
                    if ((this.displayBounds.Right - columnLeft - currentWidth < this.columnCount) && (this.displayBounds.Left + availableWidth) - columnLeft - currentWidth > 0)
                    {
                        extraWidth = (this.displayBounds.Left + availableWidth) - columnLeft - currentWidth;
                    }
                    else
                    {
                        extraWidth = 0;
                    }

                    ScheduleDay column = new ScheduleDay(date1);
                    column.Bounds = new Rectangle(columnLeft, 
                        columnTop,
                        currentWidth + extraWidth, 
                        columnHeight);

                    Rectangle headerBounds = new Rectangle(columnLeft, 
                        headerTop,
                        currentWidth + extraWidth, 
                        this.rowHeight);
                    this.columns.Add(column);
                    columnLeft += currentWidth + extraWidth;

                    StorageInfo header = new StorageInfo(headerBounds, String.Empty);
                    header.setDate(date1);
                    this.dayHeaders.addItem(header);
                    column.Header = header;
                }
            }

            // Finds the headers under the left and right ends of the header row and carves a
            // rowHeight square from each: the previous button at contentLeft, the next button
            // flush with the right edge. The first header is moved right and narrowed by that
            // size, and the last header is narrowed by it.
            if (this.pageButtonsVisible)
            {
                StorageInfo header = this.GetDayHeader(new Point(contentLeft + 2, headerTop + 2));
                StorageInfo header2 = this.GetDayHeader(new Point((this.displayBounds.Left + availableWidth) - 2, headerTop + 2));
                if ((header != null) && (header2 != null))
                {
                    Rectangle bounds1 = header.storeBounds;
                    Rectangle bounds2 = new Rectangle(
                        ((this.displayBounds.Left + availableWidth) - this.rowHeight), headerTop,
                        this.rowHeight, this.rowHeight);

                    bounds1.X = contentLeft;
                    // Setting the height here makes bounds1.Height equal rowHeight, which is the
                    // button size the following lines use.
                    bounds1.Height = this.rowHeight;
                    this.previousButtonBounds = bounds1;
                    this.nextButtonBounds = bounds2;

                    // The previous button is made square by copying its height into its width.
                    previousButtonBounds.Width = this.previousButtonBounds.Height;

                    bounds1.Width -= bounds1.Height;
                    bounds1.X += bounds1.Height;

                    // Header bounds are shrunk in place. storeBounds must be a mutable field for these
                    // edits to stick.
                    header.storeBounds.X += bounds1.Height;
                    header.storeBounds.Width -= bounds1.Height;

                    header2.storeBounds.Width -= bounds2.Height;
                }
            }
            else
            {
                previousButtonBounds = Rectangle.Empty;
                nextButtonBounds = Rectangle.Empty;
            }

            // One owner header per date and owner pair, in date-major order, in the second row.
            // The gap test matches the date columns. It adds the leftover gap unless columnCount
            // exceeds the column width and this is not yet the last counted column.
            if (showOwners)
            {
                ownerHeaders = new StorageArea();
                ArrayList owners = schedule.visibleOwners;
                int columnIndex = 1;  
                columnLeft = this.GetLeftDayPanelWidth();
                currentWidth = this.columnWidth;

                foreach (DateTime date1 in this.GetDates())
                {
                    currentWidth = this.columnWidth;
                    foreach (ScheduleAppointmentOwner owner1 in owners)
                    {
                        if ((this.displayBounds.Right - columnLeft - currentWidth < this.columnCount)
                            && (this.displayBounds.Left + availableWidth) - columnLeft - currentWidth > 0)
                        {
                            if ((this.columnCount > currentWidth) && (columnIndex < this.columnCount))
                            {
                                extraWidth = 0;
                            }
                            else
                            {
                                extraWidth = (this.displayBounds.Left + availableWidth) - columnLeft - currentWidth;
                            }
                        }
                        else
                        {
                            extraWidth = 0;
                        }

                        Rectangle headerBounds = new Rectangle(columnLeft,
                            ownerHeaderTop,
                            currentWidth + extraWidth,
                            this.rowHeight);

                        columnLeft += currentWidth + extraWidth;

                        // The owner's text, image index, date and owner object are stored on the
                        // cell so painting and selection shading can read them.
                        StorageInfo ownerHeader = new StorageInfo(headerBounds, owner1.Text);
                        ownerHeader.setImageIndex(owner1.ImageIndex);
                        ownerHeader.setDate(date1);
                        ownerHeader.setOwner(owner1);
                        this.ownerHeaders.addItem(ownerHeader);
                        columnIndex++;
                    }
                }
            }

            // Only an empty CustomDateFormat leads to measurement. With a custom format set, the
            // headers skip the long/short choice entirely.
            bool useCustomFormat = true;
            if (this.schedule.CustomDateFormat == "")
            {
                this.MeasureDayHeaders(g);
                useCustomFormat = false;
            }


            if (this.schedule.ShowsAllDayScrollBar())
            {
                Rectangle scrollBarBounds = new Rectangle(this.displayBounds.Right, 
                    this.displayBounds.Top, 
                    scrollBarWidth, 
                    this.displayBounds.Height);
                // Placed in the strip that was excluded from displayBounds on the right, running
                // the full height.
                this.SetScrollBarBounds(scrollBarBounds);

                // Visible rows are rows that fit below the headers, each rowHeight plus spacing
                // allDayRowGap. The count is capped at MaxAllDayRows, one more when there is no add-new row.
                int visibleRows = (this.displayBounds.Height - this.headerHeight) / (this.rowHeight + this.schedule.allDayRowGap);
                if (this.schedule.MaxAllDayRows > 0)
                {
                    int maxRows = this.schedule.MaxAllDayRows;
                    if (this.schedule.AddNewMode == AddNewMode.None)
                    {
                        maxRows++;
                    }
                    if (visibleRows > maxRows)
                    {
                        visibleRows = maxRows;
                    }
                }

                // The range runs from 0 to allDayRowCount - 1. When the window is larger than that maximum,
                // the bar is disabled.
                this.InitializeVerticalScrollBar(0,
                    this.schedule.allDayRowCount - 1,
                    visibleRows,
                    this.schedule.allDayFirstVisibleRow);
            }
            else
            {
                this.RemoveScrollBar();
            }
            // A format string that DateTime.ToString rejects is caught, and the header shows a
            // fixed hint text instead of failing the paint.
            foreach (StorageInfo header in this.dayHeaders)
            {
                if (useCustomFormat)
                {
                    try
                    {
                        header.setHeaderBackgroundText(header.getDate().Date.ToString(this.schedule.CustomDateFormat,
                            System.Windows.Forms.Application.CurrentCulture));
                    }
                    catch
                    {
                        header.setHeaderBackgroundText("Change `CustomDateFormat` please");
                    }
                }
                else if (this.useLongDates)
                {
                    header.setHeaderBackgroundText(header.getDate().Date.ToLongDateString());
                }
                else
                {
                    header.setHeaderBackgroundText(header.getDate().Date.ToShortDateString());
                }
            }

            // For each entry of shownDays that matches a column by date and owner, places 13x13
            // arrow boxes 16 pixels in from the column's right edge: an up arrow at the top and a
            // down arrow at the bottom. OnMouseDown tests these boxes and OnPaint draws them in
            // Office2007.
            foreach (ScheduleDay hiddenRange in this.schedule.shownDays)
            {
                ScheduleDay range = this.columns.GetDay(hiddenRange.Date, hiddenRange.Owner);
                if (range != null)
                {
                    if (hiddenRange.ProceedExceededCell)
                    {
                        Rectangle r1 = new Rectangle(range.Bounds.Right - 16, 
                            range.Bounds.Top + 2, 13, 13);
                        range.DatesHeaderScrollUp = new StorageInfo(hiddenRange.Date, r1);
                    }

                    if (hiddenRange.ProceedExceededCellDown)
                    {
                        Rectangle r2 = new Rectangle(range.Bounds.Right - 16, 
                            range.Bounds.Bottom - 15, 13, 13);
                        range.DatesHeaderScrollDown = new StorageInfo(hiddenRange.Date, r2);
                    }
                }
            }

            // Cleared last, so a layout interrupted by an exception is attempted again at the next
            // paint.
            this.layoutRequired = false;
        }

        /// <summary>
        /// Treats the appointment's position in allDayDrawers as its row and scrolls that row to
        /// the top when it is outside the window. For example, with value 2 and LargeChange 3 the
        /// threshold is 4: index 4 scrolls to 4, index 3 leaves the bar alone. An appointment not
        /// in the list yields the list's count as index.
        /// </summary>
        internal void ScrollToAppointment(ScheduleAppointment appointment)
        {
            if (this.schedule.MaxAllDayRows > 0 && this.verticalScrollBar != null &&
                this.schedule != null && this.schedule.allDayDrawers != null)
            {
                int index = 0;
                foreach (AppointmentDrawer item in this.schedule.allDayDrawers)
                {
                    if ((object)item.Appointment == (object)appointment)
                    {
                        break;
                    }
                    index++;
                }

                if (index >= this.verticalScrollBar.GetValue() + this.verticalScrollBar.GetLargeChange() - 1 ||
                    index < this.verticalScrollBar.GetValue())
                {
                    this.verticalScrollBar.SetValue(index);
                }
            }
        }

        /// <summary>
        /// A window of 0 or less becomes a LargeChange of 1. When the window exceeds the maximum,
        /// the bar is disabled; for example, 3 rows give maximum 2, so a window of 3 disables it.
        /// An exception from any setter ends the sequence and is ignored, so the setters after it
        /// do not run.
        /// </summary>
        internal void InitializeVerticalScrollBar(int minimumValue, int maximumValue,
            int window, int position)
        {
            try
            {
                this.verticalScrollBar.SetMinimum(minimumValue);
                this.verticalScrollBar.SetMaximum(maximumValue);
                if (window > 0)
                {
                    this.verticalScrollBar.SetLargeChange(window);
                }
                else
                {
                    this.verticalScrollBar.SetLargeChange(1);
                }
                this.verticalScrollBar.SetValue(position);
                if (window > maximumValue)
                {
                    this.verticalScrollBar.Enabled = false;
                }
                else
                {
                    this.verticalScrollBar.Enabled = true;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Starts from long dates and measures each header's long date text against its visible
        /// width. A header cut at contentLeft or at the display's right edge loses that part, and
        /// rowHeight more when buttons are shown. The first header that cannot fit switches every
        /// header to short dates. Headers with no positive visible width are skipped.
        /// </summary>
        private void MeasureDayHeaders(Graphics g)
        {
            this.useLongDates = true;
            string text;
            int contentLeft = (this.schedule.dayColumnsLeft - this.schedule.columnGap) - this.schedule.ClientRectangle.Left;
            int availableWidth = 0;
            foreach (StorageInfo header in this.dayHeaders)
            {
                text = header.getDate().Date.ToLongDateString();
                // A text helper is made per header and its format released right after the
                // measurement.
                TextDrawingHelper textMetrics = new TextDrawingHelper(!schedule.UseCompatibleTextRendering);
                int textWidth = (int)textMetrics.MeasureString(g,
                    text,
                    this.Font,
                    0).Width;

                textMetrics.DisposeFormat();
                availableWidth = header.storeBounds.Width;
                if (header.storeBounds.X < contentLeft)
                {
                    availableWidth = header.storeBounds.Right - contentLeft;
                    if (this.pageButtonsVisible)
                    {
                        availableWidth -= this.rowHeight;
                    }
                }
                if (header.storeBounds.Right > this.displayBounds.Right)
                {
                    availableWidth = this.displayBounds.Right - header.storeBounds.X;
                    if (this.pageButtonsVisible)
                    {
                        availableWidth -= this.rowHeight;
                    }
                }
                if (textWidth >= availableWidth && availableWidth > 0)
                {
                    this.useLongDates = false;
                    break;
                }
            }
        }

        /// <summary>
        /// Paints the background: the window color over the part of the client area being
        /// repainted, the time navigator strip left of the all-day area, and the all-day background
        /// below the header rows. Themed areas are painted by the schedule; unthemed ones use their
        /// format style brushes.
        /// </summary>
        internal void OnPaintCanvas(System.Drawing.Graphics g, System.Drawing.Rectangle r)
        {
            System.Drawing.Rectangle clipBounds = System.Drawing.Rectangle.Intersect(this.ClientRectangle, r);

            Brush brush = new SolidBrush(this.schedule._WindowColor);
            g.FillRectangle(brush, clipBounds);
            brush.Dispose();

            ScheduleFormatStyle navigatorStyle = new ScheduleFormatStyle(this.schedule.TimeNavigatorFormatStyle);
            Rectangle navigatorBounds = this.ClientRectangle;

            // The strip is one pixel wider than the left edge of the all-day area, so it reaches
            // that edge.
            navigatorBounds.Width = this.allDayAreaBounds.Left + 1;

            Rectangle allDayBounds = new Rectangle(allDayAreaBounds.Left,
                allDayAreaBounds.Top + rowHeight,
                allDayAreaBounds.Width,
                allDayAreaBounds.Height - rowHeight);

            // The all-day background starts below one header row, or below two when owner headers
            // are shown.
            if (this.showOwners && this.schedule.ShowOwnersHeader)
            {
                allDayBounds.Y += rowHeight;
                allDayBounds.Height -= rowHeight;
            }

            // The navigator height is the sum of this control's and the schedule's client heights.
            navigatorBounds.Height = this.ClientRectangle.Height + this.schedule.ClientRectangle.Height;
            if (!this.schedule.IsThemedAreaUsed(ThemedArea.TimeNavigator))
            {
                brush = navigatorStyle.GetBackBrush(navigatorBounds);
                if (brush != null)
                {
                    g.FillRectangle(brush, navigatorBounds);
                }
            }
            else
            {
                this.schedule.PaintTimeNavigator(g, navigatorBounds);
            }

            if (!this.schedule.IsThemedAreaUsed(ThemedArea.AllDayArea))
            {
                ScheduleFormatStyle allDayStyle = new ScheduleFormatStyle(this.schedule.AllDayAreaBackgroundStyle);
                Rectangle brushBounds = allDayBounds;

                // The brush is computed for bounds one pixel wider on each side than the rectangle
                // that is filled.
                brushBounds.Inflate(1, 0);

                brush = allDayStyle.GetBackBrush(brushBounds);
                if (brush != null)
                {
                    g.FillRectangle(brush, allDayBounds);
                }
                allDayStyle.DisposeResources();
            }
            else
            {
                this.schedule.PaintAllDayAreaBackground(g, allDayBounds);
            }
            navigatorStyle.DisposeResources();
        }

        /// <summary>
        /// Paints in fixed order: pending layout, header layout, background, headers, appointments,
        /// then overflow indicators. Owner drawing of the AllDayArea replaces only the background
        /// step; headers and appointments still paint on top of it. Without a schedule nothing is
        /// painted.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.schedule != null)
            {
                this.schedule.LayoutPendingView(e.Graphics);
            }
            else
            {
                return;
            }

            if (layoutRequired)
            {
                this.LayoutHeaders(e.Graphics);
            }

            DrawScheduleAreaEventArgs drawArgs = new DrawScheduleAreaEventArgs(e.Graphics,
                this.schedule,
                OwnerDrawnArea.AllDayArea,
                this.displayBounds,
                null);

            this.schedule.RaiseDrawScheduleArea(drawArgs);

            if (!drawArgs.Handled)
            {
                this.OnPaintCanvas(e.Graphics,
                    e.ClipRectangle);
            }

            // Headers are painted before appointments, so appointments overlap header lines, not
            // the other way round.
            this.OnPaintAllDayArea(e.Graphics);

            this.OnPaintAppointments(e.Graphics, e.ClipRectangle);

            // Office2007 shows per-column expand arrows with their hot state. Other styles show
            // one indicator button created with the first date, positioned 20x8 at the bottom
            // right while appointments are hidden and disposed once none are.
            if (this.schedule.VisualStyle == VisualStyle.Office2007)
            {
                foreach (ScheduleDay column in this.columns)
                {
                    ScheduleDay column2 = this.columns.GetDay(column.Date, column.Owner);
                    if (column2 != null)
                    {
                        if (column.DatesHeaderScrollUp != null)
                        {
                            this.schedule.GetOffice2007Colors().PaintExpandArrow(e.Graphics,
                                column.DatesHeaderScrollUp.storeBounds,
                                -1,
                                column.DatesHeaderScrollUp.getHot());
                        }
                        if (column.DatesHeaderScrollDown != null)
                        {
                            this.schedule.GetOffice2007Colors().PaintExpandArrow(e.Graphics,
                                column.DatesHeaderScrollDown.storeBounds,
                                1,
                                column.DatesHeaderScrollDown.getHot());
                        }
                    }
                }
            }
            else if (this.hasHiddenAppointments)
            {
                // hasHiddenAppointments was set by OnPaintAppointments during this same paint.
                if (this.moreAppointmentsIndicator == null)
                {
                    this.moreAppointmentsIndicator = new HiddenAppointmentsButton(this.schedule, this.dates[0], -1, HiddenAppointmentMode.Manual);
                    this.Controls.Add(this.moreAppointmentsIndicator);
                }

                this.moreAppointmentsIndicator.Bounds = new Rectangle(this.displayBounds.Right - 24, this.displayBounds.Height - 12, 20, 8);
            }
            else if (this.moreAppointmentsIndicator != null)
            {
                this.moreAppointmentsIndicator.Dispose();
                this.moreAppointmentsIndicator = null;
            }
            
            // Called last so cached brushes are not reused across paints with different bounds.
            this.ReleasePaintResources();

        }

        /// <summary>
        /// A drawer that is hidden or crosses the band between the headers and the display's bottom
        /// is marked invisible, its bounds emptied and hasHiddenAppointments set. Other drawers are
        /// drawn when they meet the repainted area and start at or right of the all-day area,
        /// offering each to owner drawing first. A drag image is drawn last when its location lies
        /// within this control's Bounds.
        /// </summary>
        private void OnPaintAppointments(Graphics g, System.Drawing.Rectangle clip)
        {
            foreach (AppointmentDrawer app in this.schedule.allDayDrawers)
            {
                if (!app.Visible || app.Bounds.Bottom > this.displayBounds.Bottom ||
                    app.Bounds.Top < this.displayBounds.Top + this.headerHeight)
                {
                    if (app.Visible)
                    {
                        app.Visible = false;
                    }

                    this.hasHiddenAppointments = true;
                    app.Bounds = Rectangle.Empty;
                }
                else
                {
                    Rectangle bounds = System.Drawing.Rectangle.Intersect(clip, app.Bounds);
                    if(bounds.IsEmpty == false && app.Bounds.Left >= allDayAreaBounds.Left)
                    {
                        DrawScheduleAreaEventArgs drawArgs = new DrawScheduleAreaEventArgs(g, 
                            this.schedule, 
                            OwnerDrawnArea.Appointments,
                            app.Bounds, 
                            app.Appointment);

                        this.schedule.RaiseDrawScheduleArea(drawArgs);
                        if (!drawArgs.Handled)
                        {
                            app.Draw(g);
                        }
                    }
                }
            }

            if (this.schedule.GetDragImage() != null)
            {
                if (this.Bounds.Contains(this.schedule.GetDragImage().location))
                {
                    this.schedule.GetDragImage().Draw(g);
                }
            }
        }

        /// <summary>
        /// The schedule changes its dates; the flag makes the next paint rebuild the headers for
        /// them.
        /// </summary>
        private void MovePrevious()
        {
            this.schedule.MovePrevious();
            this.layoutRequired = true;
        }

        private void MoveNext()
        {
            this.schedule.MoveNext();
            this.layoutRequired = true;
        }

        public bool PreviousButtonPushed()
        {
            return this.previousButtonPushed;
        }

        /// <summary>
        /// Pressing pages back once at once and starts the timer with the system double-click time
        /// as the delay before repeats. Releasing stops the timer. Only the button's rectangle is
        /// repainted.
        /// </summary>
        public void PreviousButtonPushed(bool value)
        {
            if (this.previousButtonPushed != value)
            {
                this.previousButtonPushed = value;
                this.Invalidate(this.previousButtonBounds);
                if (value)
                {
                    this.MovePrevious();
                    this.scrollTimer.Interval = System.Windows.Forms.SystemInformation.DoubleClickTime;
                    this.scrollTimer.Start();
                }
                else
                {
                    this.scrollTimer.Stop();
                }
            }
        }

        public bool NextButtonPushed()
        {
            return this.nextButtonPushed;
        }

        /// <summary>
        /// Pressing pages forward only when the timer is not already running, and then sets the
        /// same initial delay. Releasing stops the timer only if it is running.
        /// </summary>
        public void NextButtonPushed(bool value)
        {
            if (this.nextButtonPushed != value)
            {
                this.nextButtonPushed = value;
                this.Invalidate(this.nextButtonBounds);
                if (!this.scrollTimer.Enabled)
                {
                    if (value)
                    {
                        this.MoveNext();
                        this.scrollTimer.Interval = System.Windows.Forms.SystemInformation.DoubleClickTime;
                        this.scrollTimer.Start();
                        return;
                    }
                }
                if (this.scrollTimer.Enabled && !value)
                {
                    this.scrollTimer.Stop();
                }
            }
        }

        public bool NextButtonHighlighted()
        {
            return this.nextButtonHighlighted;
        }

        /// <summary>
        /// Repaints only the button's rectangle when the highlight changes.
        /// </summary>
        public void NextButtonHighlighted(bool value)
        {
            if (this.nextButtonHighlighted != value)
            {
                this.nextButtonHighlighted = value;
                this.Invalidate(this.nextButtonBounds);
            }
        }

        /// <summary>
        /// Moves the hot flag from the old header to the new one and repaints the whole control. A
        /// null value just clears the current hot header.
        /// </summary>
        public void SetHotHeader(StorageInfo value)
        {
            if ((object)value != (object)this.hotHeader)
            {
                if (this.hotHeader != null)
                {
                    this.hotHeader.setHot(false);
                }
                this.hotHeader = value;
                if (value != null)
                {
                    this.hotHeader.setHot(true);
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// Paints one header cell through the schedule, trimmed to what is visible. A cell crossing
        /// contentLeft is cut on the left, and a cell past the display's right edge is cut to it,
        /// less rowHeight when buttons are shown. For example, right edge 800 and a cell at 700 of
        /// width 150 give width 100, or 80 with a rowHeight of 20.
        /// </summary>
        private void PaintHeader(Graphics g, 
            StorageInfo header, bool highlight, 
            bool isDateHeader)
        {
            Rectangle r1 = header.storeBounds;
            if (!header.Equals(this.previousButtonBounds) &&
                !header.Equals(this.nextButtonBounds))
            {
                int contentLeft = (this.schedule.dayColumnsLeft - 
                    this.schedule.columnGap) - 
                    this.schedule.ClientRectangle.Left;
                int offset;
                if ((r1.X < contentLeft) && (r1.Right > contentLeft))
                {
                    offset = (this.schedule.dayColumnsLeft - 
                        this.schedule.columnGap) - 
                        r1.X - this.schedule.ga;

                    r1.X += offset;
                    r1.Width -= offset;
                }
                if (r1.Right > this.displayBounds.Right)
                {
                    int width = this.displayBounds.Right - r1.X;
                    if (this.pageButtonsVisible)
                    {
                        width -= this.rowHeight;
                    }
                    r1.Width = width;
                }
            }

            this.schedule.PaintHeaderCell(g,
                header,
                highlight,
                r1, isDateHeader);
        }

        public bool PreviousButtonHighlighted()
        {
            return previousButtonHighlighted;
        }

        public void PreviousButtonHighlighted(bool value)
        {
            if (previousButtonHighlighted != value)
            {
                previousButtonHighlighted = value;
                Invalidate(previousButtonBounds);
            }
        }

        /// <summary>
        /// Day headers are searched first, then owner headers. The first cell containing the point
        /// wins, and null means no header is under it.
        /// </summary>
        internal StorageInfo GetDayHeader(Point pt)
        {
            if (this.dayHeaders != null)
            {
                foreach (StorageInfo dayHeader in this.dayHeaders)
                {
                    if (dayHeader.storeBounds.Contains(pt))
                    {
                        return dayHeader;
                    }
                }
            }
            if (this.ownerHeaders != null)
            {
                foreach (StorageInfo ownerHeader in this.ownerHeaders)
                {
                    if (ownerHeader.storeBounds.Contains(pt))
                    {
                        return ownerHeader;
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// Updates both buttons for a mouse position and reports whether it is over either one. The
		/// previous button is checked first; when it is hit, the next button's state is left as is.
		/// A miss resets a button's highlight and push, which stops its repeat timer.
		/// </summary>
		private bool UpdateButtonStates(Point point, bool highlighted, bool pushed)
        {
            if (this.previousButtonBounds.Contains(point))
            {
                this.PreviousButtonHighlighted(highlighted);
                this.PreviousButtonPushed(pushed);
                return true;
            }
            else
            {
                this.PreviousButtonHighlighted(false);
                this.PreviousButtonPushed(false);
                if (this.nextButtonBounds.Contains(point))
                {
                    this.NextButtonHighlighted(highlighted);
                    this.NextButtonPushed(pushed);
                    return true;
                }
                else
                {
                    this.NextButtonHighlighted(false);
                    this.NextButtonPushed(false);
                    return false;
                }
            }
        }

        /// <summary>
        /// With the left button held, moving onto a button pushes it and starts paging, and moving
        /// off releases it. Without buttons held, hover highlight is updated only for PopUp
        /// appearance or themed headers; when both apply the update simply runs twice.
        /// </summary>
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (this.UpdateButtonStates(pt, true, true))
                {
                    return;
                }
                base.OnMouseMove(e);
            }
            else
            {
                if (this.schedule.HeaderAppearance == Appearance.PopUp)
                {
                    this.UpdateButtonStates(pt, true, false);
                }
                if (this.schedule.IsThemedAreaUsed(ThemedArea.Headers))
                {
                    this.UpdateButtonStates(pt, true, false);
                }
                base.OnMouseMove(e);
            }
        }

        /// <summary>
        /// Leaving the control clears every button state and the hot header, which also stops any
        /// repeat paging.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.PreviousButtonHighlighted(false);
            this.NextButtonHighlighted(false);
            this.PreviousButtonPushed(false);
            this.NextButtonPushed(false);
            this.SetHotHeader(null);
        }

        /// <summary>
        /// Releases both buttons, stopping repeats, and records the point OnDoubleClick tests.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.PreviousButtonPushed(false);
            this.NextButtonPushed(false);
            this.lastMouseUpPoint = new Point(e.X, e.Y);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// The brush is built for the rectangle of the first call and reused until
        /// ReleasePaintResources clears it, even if later calls pass other rectangles.
        /// </summary>
        private Brush GetButtonBackground(Rectangle rectangle)
        {
			if (buttonBackgroundBrush == null)
			{
				ScheduleFormatStyle formatStyle = new ScheduleFormatStyle(this.schedule.AllDayAreaBackgroundStyle);
				this.buttonBackgroundBrush = formatStyle.GetBackBrush(rectangle);
			}
            return this.buttonBackgroundBrush;
        }

        /// <summary>
        /// Builds a new brush on each call and keeps only the latest one in the field.
        /// </summary>
        private Brush GetHeaderBackground(Rectangle rectangle)
        {
            ScheduleFormatStyle formatStyle = new ScheduleFormatStyle(this.schedule.HeadersFormatStyle);
            headerBackgroundBrush = formatStyle.GetBackBrush(rectangle);
            return headerBackgroundBrush;
        }

        /// <summary>
        /// Owner drawing can replace the button entirely. Unthemed headers get a button face
        /// painted with a brush spanning the header row from the left day panel across the display,
        /// and an arrow inset by 2 pixels. Themed headers are painted by the schedule, where
        /// direction -1 means the previous button.
        /// </summary>
        private void PaintNavigationButton(
            Graphics g, Rectangle rectangle, 
            int direction, bool pushed, 
            bool highlighted)
        {
            DrawScheduleAreaEventArgs drawArgs = new DrawScheduleAreaEventArgs(g,
                this.schedule,
                OwnerDrawnArea.ScrollDayButton,
                rectangle,
                null);

            this.schedule.RaiseDrawScheduleArea(drawArgs);
            if (drawArgs.Handled)
            {
                return;
            }

            if (!this.schedule.IsThemedAreaUsed(ThemedArea.Headers))
            {
                Color backColor = Color.Empty;
                ScheduleFormatStyle formatStyle = new ScheduleFormatStyle(this.schedule.HeadersFormatStyle);
                Rectangle r1 = this.displayBounds;
                r1.Width -= this.GetLeftDayPanelWidth();
                r1.X = this.GetLeftDayPanelWidth();
                r1.Height = rectangle.Height;

                Brush brush = formatStyle.GetBackBrush(r1);
                backColor = formatStyle.BackColor;
                Color arrowColor = formatStyle.ForeColor;

                if (arrowColor == Color.Empty)
                {
                    arrowColor = this.schedule._ControlTextColor;
                }
                // With Regular appearance the face grows by one pixel on each side, then is pulled
                // back where it would touch the left day panel or the display's right edge.
                if (this.schedule.HeaderAppearance == Appearance.Regular)
                {
                    rectangle.Inflate(1, 1);
                    if (rectangle.Left <= this.GetLeftDayPanelWidth())
                    {
                        rectangle.X += 1;
                        rectangle.Width -= 1;
                    }
                    if (rectangle.Right >= this.displayBounds.Right)
                    {
                        rectangle.Width -= 1;
                    }
                }

                this.scrollBarStyle.PaintButton(g,
                    rectangle,
                    highlighted,
                    pushed,
                    this.schedule.HeaderAppearance,
                    backColor, 
                    brush);

                rectangle.Inflate(-2, -2);

                this.scrollBarStyle.PaintArrowButton(g,
                    rectangle,
                    arrowColor,
                    direction, 
                    false,
                    false,
                    true,
                    this.schedule.HeaderAppearance);
                formatStyle.DisposeResources();
                this.scrollBarStyle.Dispose();
                return;
            }

            bool isPrevious = false;
            if (direction == -1)
            {
                isPrevious = true;
            }
            this.schedule.PaintPageButton(g, rectangle, isPrevious, pushed, highlighted);
        }

        /// <summary>
        /// Left empty on purpose: OnPaintCanvas paints the background, and erasing here would add a
        /// second fill.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e){}

        /// <summary>
        /// Any size change invalidates the column widths and button positions, so the next paint
        /// lays them out again.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.layoutRequired = true;
            this.Invalidate();
        }

        /// <summary>
        /// The first tick ends the initial delay, and resetting the interval to 150 sets the repeat
        /// rate. If both flags were set, the previous button takes precedence.
        /// </summary>
        private void OnScrollTimerTick(object sender, System.EventArgs e)
        {
            this.scrollTimer.Interval = 150;
            if (this.previousButtonPushed)
            {
                this.MovePrevious();
                return;
            }
            if (this.nextButtonPushed)
            {
                this.MoveNext();
            }
        }
    }
}
