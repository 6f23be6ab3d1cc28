/*
 * Draws one schedule appointment for one Date and handles the mouse, drag, tooltip and delayed
 * in-place edit for it. Callers set Bounds (for timed work-week blocks also VisibleStart and
 * VisibleEnd), then UpdateLayout derives the frame, time-bar and content rectangles and Draw
 * paints the item. Draw takes one of three paths: VisualStyle.Office2007, a bar for all-day items
 * and non-work-week views, or a framed work-week block. Each path resolves format-condition
 * images, places clocks or time text, then images, then text. The merged FormatStyle and two
 * cached brushes are dropped at the end of every Draw, so selection and focus changes show on the
 * next paint. Mouse handlers form a small sequence: OnMouseDown records a screen point,
 * OnMouseMove hit-tests grips or starts a drag, and OnMouseUp arms a timer whose tick opens the
 * editor unless a double-click came first.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using Janus.Windows.Common;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Draws a single instance of a <see cref="ScheduleAppointment"/>.
    /// </summary>
    internal class AppointmentDrawer
    {
        /// <summary>
        /// One-shot timer of 506 ms. OnMouseUp arms it through StartEditTimer, and its tick opens
        /// the in-place editor. OnDoubleClick, Stop and every State change stop it, so any of these
        /// cancels a pending edit.
        /// </summary>
        private System.Windows.Forms.Timer editTimer;

        /// <summary>
        /// Each TextDrawingHelper in this class is created with the negation of this flag, so
        /// measuring and drawing always use the same rendering mode.
        /// </summary>
        private bool useCompatibleTextRendering;

        /// <summary>
        /// While true, the VisualStyle.Office2007 path paints schedule.NewAppointmentText instead
        /// of the appointment's own text and draws no work-week shadow. BeginEdit clears it after
        /// the editor is shown.
        /// </summary>
        internal bool IsNewAppointment;

        /// <summary>
        /// Set by BeginEdit together with the appointment's own isEditing flag.
        /// </summary>
        public bool IsEditing;

        /// <summary>
        /// Recomputed by every OnMouseMove that reaches hit-testing. It is false while the pointer
        /// is over the 7 px work-week time bar and true elsewhere. CanStartEdit refuses to arm the
        /// edit timer while it is false, so a click on the bar, which is a move grip, does not open
        /// the editor.
        /// </summary>
        private bool allowEditOnClick;

        private Pen borderPen;

        /// <summary>
        /// The drawer's rectangle in the schedule's client coordinates. It is used for hit-testing,
        /// invalidation and tooltip placement. In WorkWeek a State change or UpdateLayout grows or
        /// shrinks it in place by 5 px at the top and 5 px at the bottom.
        /// </summary>
        public Rectangle Bounds = Rectangle.Empty;

        private Schedule schedule;

        internal int LayoutIndex;

        private bool allDay;

        private ScheduleAppointmentOwner owner;

        internal bool Visible = true;

        /// <summary>
        /// Slots per hour, computed as 60 / interval with integer division: an interval of 15 gives
        /// 4 and an interval of 7 gives 8.
        /// </summary>
        private int intervalsPerHour;

        internal int RowHeight;

        internal DateTime Date;

        /// <summary>
        /// Normal is the only state in which work-week blocks get their 5 px frame and the edit
        /// timer may be armed. Any other value cancels an open edit on this appointment.
        /// </summary>
        private AppointmentState state = AppointmentState.Normal;

        public Font TextFont;

        private ScheduleView view;

        /// <summary>
        /// A flags value that is tested with bitwise AND against Move and Resize. None turns off
        /// all drag hit-testing in OnMouseMove.
        /// </summary>
        private AllowAppointmentDrag allowDrag;

        private bool allowEdit = true;

        /// <summary>
        /// Set by OnDoubleClick so that the mouse-up ending a double-click does not re-arm the edit
        /// timer. That OnMouseUp clears it again.
        /// </summary>
        private bool wasDoubleClicked;

        /// <summary>
        /// Frame around the whole work-week block (time bar plus content) in the Normal state. It
        /// is Rectangle.Empty in other states and in VisualStyle.Office2007, and DrawWorkWeek then
        /// draws a shadow instead of the frame.
        /// </summary>
        private Rectangle outerBounds = Rectangle.Empty;

        /// <summary>
        /// The 6 px strip at the left of a work-week block; its filled part shows the busy span.
        /// DrawTimeBar recomputes it on every draw.
        /// </summary>
        private Rectangle timeBarBounds = Rectangle.Empty;

        /// <summary>
        /// The area to the right of the time bar. It overlaps the bar by 1 px, so the two share a
        /// border line. DrawWorkWeek, DrawWorkWeekContent and the classic editor placement all read
        /// it.
        /// </summary>
        private Rectangle contentBounds = Rectangle.Empty;

        private ScheduleAppointment appointment;

        private string key;

        private bool showStart = true;

        private bool continuesAfter;

        private bool continuesBefore;

        private bool showEnd = true;

        private StringAlignment textAlignment;

        /// <summary>
        /// Lazily built merged style, served by the FormatStyle property. Null means it must be
        /// rebuilt, which happens after every Draw.
        /// </summary>
        private ScheduleFormatStyle formatStyle;

        /// <summary>
        /// ForeColor and BackColor are captured when FormatStyle is built. They reflect the format
        /// conditions and the appointment's own style, but not the selected or inactive-selection
        /// style layered on afterwards.
        /// </summary>
        internal Color BackColor = Color.Empty;

        internal Color ForeColor = Color.Empty;

        /// <summary>
        /// When set, bar content shows start and end clocks at the bar's edges instead of time
        /// text. DrawBar also keeps its insets and edge borders outside the Normal state.
        /// </summary>
        public bool SpansMultipleDays;

        /// <summary>
        /// True by default, which makes bar content show clocks (or nothing) before the text. When
        /// it is false and SpansMultipleDays is not set, DrawTimeText writes the time range
        /// instead.
        /// </summary>
        public bool OmitTimeText = true;
        // the top of the appointment's row in a week or month cell
        internal int RowTop;
        // the start and end times are drawn as clocks rather than as text
        internal bool ShowClocks;
        // the appointment is to be drawn again at the next paint
        internal bool NeedsRedraw;

        /// <summary>
        /// Area covered by the clocks or time text at the start of a bar. OnMouseMove shows a
        /// SizeAll move cursor over it. It is reset to Empty before clocks are drawn and stays
        /// Empty when none fit or the bar spans several days.
        /// </summary>
        private Rectangle clockBounds = Rectangle.Empty;

        internal int Level;

        /// <summary>
        /// Time of day at the top of the visible part of a work-week block, on the same minute
        /// scale as the appointment's VisibleStartTime. OnMouseMove adds it to Date to give the
        /// drag's start time.
        /// </summary>
        private TimeSpan visibleStart;

        /// <summary>
        /// Time of day at the bottom of the visible part. DrawTimeBar divides by visibleEnd minus
        /// visibleStart, and ShouldShowTimeHint compares visibleEnd with the last slot on screen.
        /// </summary>
        private TimeSpan visibleEnd;

        internal ImageList AppointmentImages;

        /// <summary>
        /// The last string DrawText drew, including any time hint and description.
        /// </summary>
        private string displayedText = string.Empty;

        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// When false, visibleStart is overwritten with schedule.firstVisibleSlotTime each time
        /// work-week text is drawn.
        /// </summary>
        internal bool HasVisibleStart = true;

        /// <summary>
        /// When false, the time-bar outline takes its height from the bounds passed to DrawTimeBar
        /// rather than from the shortened bar, starting at the bar's top.
        /// </summary>
        internal bool DrawFullTimeBar = true;

        /// <summary>
        /// Set by OnMouseDown and cleared by OnMouseUp. OnMouseUp ignores a release with no
        /// matching press on this drawer.
        /// </summary>
        internal bool IsMouseDown;

        /// <summary>
        /// Written by every text-drawing path. It is true whenever the appointment has a
        /// description or the text did not fit. OnMouseMove offers the tooltip only while it is
        /// true.
        /// </summary>
        private bool textTruncated;

        /// <summary>
        /// Screen position taken from Cursor.Position at the last mouse-down. Point.Empty means no
        /// drag is pending; both OnMouseUp and the start of a drag reset it.
        /// </summary>
        private Point mouseDownPoint = Point.Empty;

        /// <summary>
        /// Image layout results shared between DrawImages and its callers. ImageX is the x of the
        /// next image, TextLeft is where text may begin after the images, TextWidth is the text
        /// width left for far-aligned items, and ImageWidth is the size used for each image.
        /// </summary>
        internal int ImageX;

        internal int TextLeft;

        internal int TextWidth;

        internal int ImageWidth;

        /// <summary>
        /// Solid brush cached by GetBorderBrush and disposed by DisposeResources at the end of each
        /// Draw.
        /// </summary>
        private Brush borderBrush;

        /// <summary>
        /// Window-coloured brush for the empty part of the time bar. GetTimeBarBrush caches it and
        /// DisposeResources disposes it together with borderBrush.
        /// </summary>
        private Brush timeBarBrush;

        /// <summary>
        /// Last drag kind chosen by OnMouseMove's hit-testing. It is copied to schedule.dragType,
        /// which OnDragOver reads.
        /// </summary>
        private DragType dragType;

        private int index;

        /// <summary>
        /// Layered tip window, used when layered windows are supported; toolTip is the fallback.
        /// ShowToolTip creates at most one of each until HideToolTip disposes or hides it.
        /// </summary>
        private AppointmentInfoTip infoTip;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppointmentDrawer"/> class.
        /// </summary>
        internal AppointmentDrawer(ScheduleAppointment appointment, int rowHeight, int interval, bool allDay, ScheduleView view, DateTime date, Schedule schedule, bool useCompatibleTextRendering)
        {
            this.useCompatibleTextRendering = useCompatibleTextRendering;
            // Integer division: an interval of 0 throws DivideByZeroException here, and an
            // interval that does not divide 60 rounds down (45 gives 1).
            intervalsPerHour = 60 / interval;
            this.appointment = appointment;
            RowHeight = rowHeight;
            this.allDay = allDay;
            this.view = view;
            Date = date;
            this.schedule = schedule;
            // The image list reference and the edit and drag permissions are read once here. If
            // the schedule later switches to a different list or changes these settings, this
            // drawer keeps the old values.
            AppointmentImages = schedule.GetImageList();
            allowEdit = schedule.AllowEdit;
            allowDrag = schedule.AllowAppointmentDrag;
            // The timer exists from construction onward, so Stop, State and OnDoubleClick can use
            // editTimer without a null check.
            InitializeTimer();
        }

        /// <summary>
        /// Icon for a recurring appointment. Exceptions use RecurrenceExceptionImageIndex and other
        /// recurring items use RecurrenceImageIndex. An index of -2 selects a built-in resource
        /// bitmap made transparent, and an index inside the image list selects that image. Any
        /// other index, or a non-recurring appointment, gives null.
        /// </summary>
        private Image RecurrenceImage
        {
            get
            {
                if (appointment.IsRecurring)
                {
                    if (appointment.recurrenceState == RecurrenceState.Exception)
                    {
                        int imageIndex = schedule.RecurrenceExceptionImageIndex;
                        if (imageIndex == -2)
                        {
                            return ScheduleUtility.MakeTransparent(ResourceFileAccessor.Bitmap5);
                        }
                        if (imageIndex >= 0 && AppointmentImages != null && imageIndex < AppointmentImages.Images.Count)
                        {
                            return AppointmentImages.Images[imageIndex];
                        }
                    }
                    else
                    {
                        int imageIndex = schedule.RecurrenceImageIndex;
                        if (imageIndex == -2)
                        {
                            return ScheduleUtility.MakeTransparent(ResourceFileAccessor.Bitmap4);
                        }
                        if (imageIndex >= 0 && AppointmentImages != null && imageIndex < AppointmentImages.Images.Count)
                        {
                            return AppointmentImages.Images[imageIndex];
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Icon for an enabled reminder. It uses ReminderImageIndex with the same rules as
        /// RecurrenceImage: -2 selects the built-in bitmap, an in-range index selects from the
        /// list, anything else gives null.
        /// </summary>
        private Image ReminderImage
        {
            get
            {
                if (appointment.Reminder.Enabled)
                {
                    // An occurrence whose pattern reminder time is at or after this appointment's
                    // reminder time gets no icon.
                    if (appointment.RecurrenceState == RecurrenceState.Occurrence && appointment.RecurrencePattern != null &&
                        appointment.RecurrencePattern.GetReminderTime() >= appointment.Reminder.GetReminderDateTime())
                    {
                        return null;
                    }
                    int imageIndex = schedule.ReminderImageIndex;
                    if (imageIndex == -2)
                    {
                        return ScheduleUtility.MakeTransparent(ResourceFileAccessor.Bitmap6);
                    }
                    if (imageIndex >= 0 && AppointmentImages != null && imageIndex < AppointmentImages.Images.Count)
                    {
                        return AppointmentImages.Images[imageIndex];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Replaces Bounds only. The outer, time-bar and content rectangles keep their old values
        /// until UpdateLayout or a State change recomputes them.
        /// </summary>
        public void SetBounds(Rectangle bounds)
        {
            Bounds = bounds;
        }

        /// <summary>
        /// Draws a radial segment at the given angle, running from outerRadius to innerRadius away
        /// from center. Angles are in degrees in screen space: 0 points right, toward 3 o'clock,
        /// and larger angles turn clockwise because y grows downward. With innerRadius 0 the line
        /// reaches the centre and forms a hand; from radius-1 to radius it forms a 1 px tick on the
        /// rim.
        /// </summary>
        private void DrawClockHand(Graphics g, Pen pen, PointF center, int angle, float innerRadius, float outerRadius)
        {
            float x = center.X + outerRadius * (float) System.Math.Cos(angle * System.Math.PI / 180.0);
            float y = center.Y + outerRadius * (float) System.Math.Sin(angle * System.Math.PI / 180.0);
            PointF start = new PointF(x, y);
            x = center.X + innerRadius * (float) System.Math.Cos(angle * System.Math.PI / 180.0);
            y = center.Y + innerRadius * (float) System.Math.Sin(angle * System.Math.PI / 180.0);
            PointF end = new PointF(x, y);
            g.DrawLine(pen, start, end);
        }

        /// <summary>
        /// Draws a 14 px clock face for the start or end time. The start clock sits at bounds.Left,
        /// and the end clock is right-aligned 1 px inside bounds.Right. Times at or after noon get
        /// a filled face (or the second bitmap) and a light pen, so the hands stay visible against
        /// the fill.
        /// </summary>
        private void DrawClock(Graphics g, bool isEnd, Rectangle bounds, bool centerVertically)
        {
            float left = (float) bounds.Left;
            Pen pen = borderPen;
            Brush brush = null;
            float size = 14f;
            float top;
            if (centerVertically)
            {
                // The spare height is cut to int before halving, so a 20 px or a 21 px row both
                // give top + 3.
                top = (float) bounds.Top + (float) ((int) (bounds.Height - size) / 2);
            }
            else
            {
                top = (float) bounds.Top;
            }
            float hours;
            int minutes;
            bool isAfternoon = false;
            if (isEnd)
            {
                left = (float) bounds.Right - size - 1f;
                // The end clock uses fractional TotalHours, so its hour hand sits between marks
                // (14:30 gives 14.5). The start clock below uses whole Hours.
                hours = (float) appointment.EndTime.TimeOfDay.TotalHours;
                minutes = appointment.EndTime.TimeOfDay.Minutes;
                if (appointment.EndTime.TimeOfDay.TotalHours >= 12.0)
                {
                    pen = SystemPens.ControlLightLight;
                    brush = new SolidBrush(borderPen.Color);
                    isAfternoon = true;
                }
            }
            else
            {
                hours = (float) appointment.StartTime.TimeOfDay.Hours;
                minutes = appointment.StartTime.TimeOfDay.Minutes;
                if (appointment.StartTime.TimeOfDay.TotalHours >= 12.0)
                {
                    pen = SystemPens.ControlLightLight;
                    brush = new SolidBrush(borderPen.Color);
                    isAfternoon = true;
                }
            }
            // Fold onto a 12-hour dial: 14.5 becomes 2.5. Exactly 12 stays 12, and the shift below
            // still puts it at the top.
            if (hours > 12f)
            {
                hours -= 12f;
            }
            // Rotate the dial so that 12 o'clock and 0 minutes point up: subtracting 3 hours and
            // 15 minutes each removes 90 degrees. Example for a start at 14:40: hours go 14 to 2
            // to -1, giving 330 degrees (2 o'clock); minutes go 40 to 25, giving 150 degrees (8
            // o'clock, the 40-minute mark).
            hours -= 3f;
            minutes -= 15;
            RectangleF clockRect = new RectangleF(left, top, size, size);
            float radius = clockRect.Width / 2f;
            PointF center = new PointF(clockRect.Left + clockRect.Width / 2f, clockRect.Top + clockRect.Height / 2f);
            if (schedule.ClockStyle == ClockStyle.Standard)
            {
                // The outline is drawn before the afternoon fill, and the fill covers the same
                // rectangle.
                g.DrawEllipse(borderPen, clockRect);
                if (brush != null)
                {
                    g.FillEllipse(brush, clockRect);
                }
                // One tick at every 30 degrees, from 0 through 360.
                for (int angle = 0; angle <= 360; angle += 30)
                {
                    DrawClockHand(g, pen, center, angle, radius - 1f, radius);
                }
            }
            else
            {
                // With the bitmap faces both hands use the dark control pen, and isAfternoon only
                // decides which face image is drawn.
                pen = SystemPens.ControlDarkDark;
                Bitmap clockImage = null;
                if (isAfternoon)
                {
                    clockImage = ScheduleUtility.MakeTransparent(ResourceFileAccessor.Bitmap2);
                }
                else
                {
                    clockImage = ScheduleUtility.MakeTransparent(ResourceFileAccessor.Bitmap1);
                }
                g.DrawImageUnscaled(clockImage, (int) clockRect.X, (int) clockRect.Y);
            }
            float hourAngle;
            // Negative values wrap into the 0 to 360 range: hours -1 becomes 330, and minutes -15
            // (0 minutes) becomes 270, which points straight up.
            if (hours < 0f)
            {
                hourAngle = 360f + hours * 30f;
            }
            else
            {
                hourAngle = hours * 30f;
            }
            int minuteAngle;
            if (minutes < 0)
            {
                minuteAngle = 360 + minutes * 6;
            }
            else
            {
                minuteAngle = minutes * 6;
            }
            // The hour hand reaches half the radius less 1 px and the minute hand the radius less
            // 2 px. For the 14 px face (radius 7) that is 2.5 px and 5 px.
            DrawClockHand(g, pen, center, (int) hourAngle, 0f, radius / 2f - 1f);
            DrawClockHand(g, pen, center, minuteAngle, 0f, radius - 2f);
            // Only the afternoon branches created a brush, so only they dispose one.
            if (isAfternoon)
            {
                brush.Dispose();
                brush = null;
            }
        }

        public bool AllDay
        {
            get { return allDay; }
            set
            {
                if (allDay != value)
                {
                    allDay = value;
                }
            }
        }

        public ScheduleAppointmentOwner Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        public int IntervalsPerHour
        {
            get { return intervalsPerHour; }
            set
            {
                if (intervalsPerHour != value)
                {
                    intervalsPerHour = value;
                }
            }
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        public void Stop()
        {
            editTimer.Stop();
            // Stopping also closes any open tip, so nothing stays pending and no tip remains on
            // screen.
            HideToolTip();
        }

        /// <summary>
        /// True once the point leaves a rectangle centred on the mouse-down point that is twice the
        /// system drag size. Example: with DragSize 4x4 and a press at (100,100), the rectangle is
        /// (96,96,8,8). x = 103 is still inside, and x = 104 is outside and starts a drag. Both
        /// points are screen coordinates.
        /// </summary>
        internal bool IsOutsideDragArea(int x, int y)
        {
            Size dragSize = SystemInformation.DragSize;
            Rectangle rect = new Rectangle(mouseDownPoint.X - dragSize.Width, mouseDownPoint.Y - dragSize.Height, dragSize.Width * 2,
                                           dragSize.Height * 2);
            return !rect.Contains(x, y);
        }

        /// <summary>
        /// Changing the state stops the pending edit and, in WorkWeek, reshapes the block. Entering
        /// Normal grows Bounds 5 px up and 5 px down and frames it with outerBounds. Leaving Normal
        /// undoes this and cancels an edit on this appointment. Example: Bounds (10,100,80,40)
        /// entering Normal becomes (10,95,80,50), with time bar (10,100,6,40) and content
        /// (15,100,75,40).
        /// </summary>
        internal AppointmentState State
        {
            get { return state; }
            set
            {
                if (state != value)
                {
                    state = value;
                    editTimer.Stop();
                    if (view == ScheduleView.WorkWeek)
                    {
                        if (state == AppointmentState.Normal)
                        {
                            Bounds.Y -= 5;
                            Bounds.Height += 10;
                            outerBounds = Bounds;
                            timeBarBounds = new Rectangle(Bounds.Left, Bounds.Top + 5, 6, Bounds.Height - 10);
                            contentBounds = new Rectangle(timeBarBounds.Right - 1, timeBarBounds.Top, Bounds.Right - timeBarBounds.Right + 1, timeBarBounds.Height);
                            // On return to Normal, an existing editor's text box is given
                            // TextFont.
                            if (schedule.textEditor != null)
                            {
                                schedule.textEditor.textBox.Font = TextFont;
                            }
                        }
                        else
                        {
                            Bounds.Y += 5;
                            Bounds.Height -= 10;
                            outerBounds = Rectangle.Empty;
                            timeBarBounds = Bounds;
                            timeBarBounds.Width = 6;
                            contentBounds = new Rectangle(timeBarBounds.Right - 1, timeBarBounds.Top, Bounds.Right - timeBarBounds.Right + 1,
                                              timeBarBounds.Height);
                            CancelEdit();
                        }
                    }
                    else
                    {
                        if (state == AppointmentState.Normal)
                        {
                            if (schedule.textEditor != null)
                            {
                                schedule.textEditor.textBox.Font = TextFont;
                            }
                        }
                        else
                        {
                            CancelEdit();
                        }
                    }
                    schedule.Invalidate(Bounds);
                }
            }
        }

        private void InitializeTimer()
        {
            editTimer = new System.Windows.Forms.Timer();
            // The delay between the mouse-up and the editor opening is 506 ms. The timer stops
            // itself on its first tick.
            editTimer.Interval = 500 + 6;
            editTimer.Tick += new EventHandler(OnTimerTick);
        }

        public ScheduleView View
        {
            get { return view; }
            set
            {
                if (view != value)
                {
                    view = value;
                }
            }
        }

        public void OnDragOver(DragEventArgs e)
        {
            // Only a move drag that the schedule itself started (ownDragRunning is set around the drag call in
            // OnMouseMove) sets an effect. With the Control key alone held and copyOnControlDrag set, it becomes
            // a copy.
            if (schedule.ownDragRunning && schedule.dragType == DragType.Move)
            {
                if (schedule.copyOnControlDrag && System.Windows.Forms.Control.ModifierKeys == Keys.Control)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        public AllowAppointmentDrag AllowDrag
        {
            get { return allowDrag; }
            set { allowDrag = value; }
        }

        /// <summary>
        /// Read by StartEditTimer. With false, a click never opens the editor through the timer.
        /// </summary>
        public bool AllowEdit
        {
            get { return allowEdit; }
            set { allowEdit = value; }
        }

        /// <summary>
        /// Sequence for a double-click: the first release arms the timer, OnDoubleClick stops it
        /// and sets wasDoubleClicked, and the second release only clears the flag, so no editor
        /// opens.
        /// </summary>
        public void OnMouseUp(MouseEventArgs e)
        {
            if (IsMouseDown)
            {
                // Clearing the point ends any pending drag, because OnMouseMove compares it with
                // Point.Empty.
                mouseDownPoint = Point.Empty;
                if (!wasDoubleClicked)
                {
                    StartEditTimer();
                }
                else
                {
                    wasDoubleClicked = false;
                }
                IsMouseDown = false;
            }
        }

        /// <summary>
        /// Cancels only when the open editor belongs to this drawer's appointment (compared with
        /// Equals), so one drawer cannot close another appointment's edit.
        /// </summary>
        internal void CancelEdit()
        {
            if ((schedule.textEditor != null) && schedule.textEditor.appointment.Equals(appointment))
            {
                schedule.CancelTextEdit();
            }
        }

        /// <summary>
        /// Arms the delayed edit only for an editable appointment in the Normal state that
        /// CanStartEdit also approves.
        /// </summary>
        internal void StartEditTimer()
        {
            if (allowEdit && state == AppointmentState.Normal && CanStartEdit())
            {
                editTimer.Start();
            }
        }

        internal void BeginEdit()
        {
            // The flags are set before the schedule repaints (when appointmentLayoutPending is set), so the repaint sees
            // the appointment as being edited.
            appointment.isEditing = true;
            IsEditing = true;
            if (schedule.appointmentLayoutPending)
            {
                schedule.Update();
            }
            // All-day work-week items are registered in schedule.allDayDrawers and every other
            // item in schedule.drawers.
            if ((schedule.View == ScheduleView.WorkWeek) && allDay)
            {
                schedule.allDayDrawers.Add(this);
            }
            else
            {
                schedule.drawers.Add(this);
            }
            // The editor opens with empty text. IsNewAppointment is cleared only afterwards, so
            // the editor is shown while the drawer still counts as new.
            schedule.ShowTextEditor(this, "");
            IsNewAppointment = false;
        }

        /// <summary>
        /// Approves a delayed edit when four things hold. No editor is open, or the open one is
        /// already on this appointment. The timer is not already running. The last mouse move
        /// allowed edit-on-click. At most one appointment is selected, and a null selection list
        /// passes.
        /// </summary>
        private bool CanStartEdit()
        {
            if (schedule.textEditor == null || schedule.textEditor.appointment.Equals(appointment))
            {
                if (!editTimer.Enabled && allowEditOnClick)
                {
                    return schedule.SelectedAppointments == null || schedule.SelectedAppointments.Count <= 1;
                }
            }
            return false;
        }

        /// <summary>
        /// Forgets what the last layout pass found about the parts of the appointment outside the
        /// visible days: it starts and ends in view again until the next pass says otherwise.
        /// </summary>
        internal void ResetOffScreenState()
        {
            ShowStart = true;
            ShowEnd = true;
            ContinuesBefore = false;
            ContinuesAfter = false;
        }

        /// <summary>
        /// Derives outerBounds, timeBarBounds and contentBounds from Bounds for the current style
        /// and state, then invalidates Bounds. The WorkWeek Normal branch grows Bounds itself by 5
        /// px above and below. It therefore expects Bounds to have been set since the previous
        /// call: two calls in a row would add 20 px in total.
        /// </summary>
        internal void UpdateLayout()
        {
            if (schedule.VisualStyle == VisualStyle.Office2007)
            {
                // VisualStyle.Office2007 has no separate time bar or frame, so the content covers
                // all of Bounds.
                outerBounds = Rectangle.Empty;
                timeBarBounds = Rectangle.Empty;
                contentBounds = Bounds;
            }
            else if (view == ScheduleView.WorkWeek)
            {
                if (state == AppointmentState.Normal)
                {
                    Bounds.Height += 10;
                    Bounds.Y -= 5;
                    outerBounds = Bounds;
                    timeBarBounds = new Rectangle(Bounds.Left, Bounds.Top + 5, 6, outerBounds.Height - 10);
                    contentBounds = new Rectangle(timeBarBounds.Right - 1, timeBarBounds.Top, Bounds.Right - timeBarBounds.Right + 1,
                                      timeBarBounds.Height);
                }
                else
                {
                    // Outside Normal, the 6 px time bar runs the full height and the content
                    // starts 1 px inside the bar's right edge.
                    outerBounds = Rectangle.Empty;
                    timeBarBounds = new Rectangle(Bounds.Left, Bounds.Top, 6, Bounds.Height);
                    contentBounds = new Rectangle(timeBarBounds.Right - 1, timeBarBounds.Top, Bounds.Right - timeBarBounds.Right + 1,
                                      timeBarBounds.Height);
                }
            }
            schedule.Invalidate(Bounds);
        }

        public ScheduleAppointment Appointment
        {
            get { return appointment; }
            set
            {
                if (appointment != value)
                {
                    appointment = value;
                }
            }
        }

        internal string Key
        {
            get { return key; }
            set
            {
                if (key != value)
                {
                    key = value;
                }
            }
        }

        public bool ShowStart
        {
            get { return showStart; }
            set
            {
                if (showStart != value)
                {
                    showStart = value;
                }
            }
        }

        /// <summary>
        /// Read by OnMouseMove, where it enables the right-edge resize grip even when showEnd is
        /// false.
        /// </summary>
        public bool ContinuesAfter
        {
            get { return continuesAfter; }
            set { continuesAfter = value; }
        }

        public bool ContinuesBefore
        {
            get { return continuesBefore; }
            set { continuesBefore = value; }
        }

        public bool ShowEnd
        {
            get { return showEnd; }
            set
            {
                if (showEnd != value)
                {
                    showEnd = value;
                }
            }
        }

        public StringAlignment TextAlignment
        {
            get { return textAlignment; }
            set
            {
                if (textAlignment != value)
                {
                    textAlignment = value;
                }
            }
        }

        /// <summary>
        /// Gets the format style used to draw the appointment.
        /// </summary>
        public ScheduleFormatStyle FormatStyle
        {
            get
            {
                if (formatStyle == null)
                {
                    // Build order: the schedule style, then each enabled matching condition in
                    // FormatConditions order, then the appointment's own style unless it is
                    // default, then a selection style. A condition with AllowMerge layers onto the
                    // result so far. A condition without it restarts from the schedule style and
                    // drops earlier conditions. Example: A (merge, bold) followed by B (no merge,
                    // red) leaves only red over the base.
                    ScheduleFormatStyle baseStyle = new ScheduleFormatStyle(schedule.AppointmentsFormatStyle);
                    formatStyle = baseStyle;
                    ScheduleFormatStyle mergedStyle = new ScheduleFormatStyle(formatStyle);
                    foreach (ScheduleFormatCondition condition in schedule.FormatConditions)
                    {
                        if (condition.Enabled && condition.Evaluate(appointment))
                        {
                            if (condition.AllowMerge)
                            {
                                mergedStyle = mergedStyle.Override(condition.FormatStyle);
                            }
                            else
                            {
                                mergedStyle = formatStyle.Override(condition.FormatStyle);
                            }
                        }
                    }
                    formatStyle = mergedStyle;
                    // The appointment's own non-default style outranks every condition.
                    if (!appointment.FormatStyle.IsDefault())
                    {
                        formatStyle = formatStyle.Override(appointment.FormatStyle);
                    }
                    ForeColor = formatStyle.ForeColor;
                    BackColor = formatStyle.BackColor;
                    // The selection styling applies only to selected bar-style appointments in the
                    // Normal state outside Office 2007. It depends on whether the schedule has focus.
                    if (state == AppointmentState.Normal && appointment.Selected && (view != ScheduleView.WorkWeek || allDay) &&
                        (schedule.VisualStyle != VisualStyle.Office2007))
                    {
                        if (schedule.ContainsFocus)
                        {
                            formatStyle = formatStyle.Override(schedule.SelectedFormatStyle);
                        }
                        else
                        {
                            formatStyle = formatStyle.Override(schedule.SelectedInactiveFormatStyle);
                        }
                    }
                }
                // The cached result lasts until DisposeResources clears it at the end of Draw, so
                // a selection or focus change shows on the next Draw.
                return formatStyle;
            }
        }

        /// <summary>
        /// Draws the appointment.
        /// </summary>
        private void DrawContent(Graphics g, Rectangle textBounds)
        {
            // Bar-style content in four steps: resolve the four image slots, draw clocks or time
            // text at the start, draw the images, then draw the text on one line with an ellipsis.
            // textBounds shrinks at each step as a part claims its width.
            Region clipRegion = null;
            TextDrawingHelper renderer = new TextDrawingHelper(!useCompatibleTextRendering);
            renderer.SetLineAlignment(StringAlignment.Center);
            renderer.SetWrap(false);
            // Each slot starts from the appointment's own index or key, and -1 means none. A
            // merging condition replaces only the slots it sets. A non-merging condition sets its
            // slots and resets the others to the appointment's own. Example: the appointment has
            // image1 = 2; condition A (merge) sets image2 = 5; a later condition B (no merge) sets
            // image1 = 7. The result is image1 = 7, and image2 goes back to the appointment's
            // value.
            int image1 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex1, appointment.ImageKey1);
            int image2 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex2, appointment.ImageKey2);
            int image3 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex3, appointment.ImageKey3);
            int image4 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex4, appointment.ImageKey4);
            foreach (ScheduleFormatCondition condition in schedule.FormatConditions)
            {
                if (condition.Enabled && condition.Evaluate(appointment))
                {
                    int conditionImage1 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex1, condition.ImageKey1);
                    int conditionImage2 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex2, condition.ImageKey2);
                    int conditionImage3 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex3, condition.ImageKey3);
                    int conditionImage4 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex4, condition.ImageKey4);
                    if (condition.AllowMerge)
                    {
                        if (conditionImage1 != -1)
                        {
                            image1 = conditionImage1;
                        }
                        if (conditionImage2 != -1)
                        {
                            image2 = conditionImage2;
                        }
                        if (conditionImage3 != -1)
                        {
                            image3 = conditionImage3;
                        }
                        if (conditionImage4 != -1)
                        {
                            image4 = conditionImage4;
                        }
                    }
                    else
                    {
                        if (conditionImage1 != -1)
                        {
                            image1 = conditionImage1;
                        }
                        else
                        {
                            image1 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex1, appointment.ImageKey1);
                        }
                        if (conditionImage2 != -1)
                        {
                            image2 = conditionImage2;
                        }
                        else
                        {
                            image2 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex2, appointment.ImageKey2);
                        }
                        if (conditionImage3 != -1)
                        {
                            image3 = conditionImage3;
                        }
                        else
                        {
                            image3 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex3, appointment.ImageKey3);
                        }
                        if (conditionImage4 != -1)
                        {
                            image4 = conditionImage4;
                        }
                        else
                        {
                            image4 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex4, appointment.ImageKey4);
                        }
                    }
                }
            }
            // Clocks are drawn only when OmitTimeText or SpansMultipleDays is set and ClockStyle
            // is not None. Otherwise DrawTimeText writes the times before the text.
            if (OmitTimeText || SpansMultipleDays)
            {
                if (schedule.ClockStyle != ClockStyle.None)
                {
                    clockBounds = Rectangle.Empty;
                    // A multi-day bar draws a clock only on an edge that is in view. Each clock
                    // takes 15 px (a 14 px face plus 1 px) from the text area: the start clock
                    // from the left, the end clock from the right.
                    if (SpansMultipleDays)
                    {
                        if (showStart)
                        {
                            DrawClock(g, false, textBounds, true);
                            textBounds.X += 15;
                            textBounds.Width -= 15;
                        }
                        if (showEnd)
                        {
                            DrawClock(g, true, textBounds, true);
                            textBounds.Width -= 15;
                        }
                    }
                    else
                    {
                        // A single-day bar draws its clocks from Bounds rather than textBounds,
                        // and the text then starts 2 px right of the clock area.
                        clockBounds = DrawClocks(g, Bounds, true);
                        if (clockBounds != Rectangle.Empty)
                        {
                            int right = textBounds.Right;
                            textBounds.X = clockBounds.Right + 2;
                            textBounds.Width = right - textBounds.X;
                        }
                        renderer.SetAlignment(StringAlignment.Near);
                    }
                }
            }
            else
            {
                // DrawTimeText returns the bounds that remain after the time. clockBounds then
                // covers Bounds with its width set to that new left edge, and OnMouseMove treats
                // it as the move area.
                textBounds = DrawTimeText(g, textBounds);
                clockBounds = Bounds;
                clockBounds.Width = textBounds.Left;
                renderer.SetAlignment(StringAlignment.Near);
            }
            Region clip = g.Clip;
            // Alignment is reset to Near whatever was set above. Items lasting a day or more take
            // AllDayEventsAlignment, unless images are drawn, in which case Near is set again.
            renderer.SetAlignment(StringAlignment.Near);
            if (appointment.Duration.TotalDays >= 1.0)
            {
                renderer.SetAlignment(schedule.AllDayEventsAlignment);
            }
            // Images are clipped to the text area. The text then starts at the TextLeft that
            // DrawImages left, and with far alignment its width becomes TextWidth.
            if (HasImages(image1, image2, image3, image4))
            {
                TextLeft = textBounds.Left;
                int left = textBounds.Left;
                clipRegion = new Region(textBounds);
                g.Clip = clipRegion;
                DrawImages(g, textBounds.Width, textBounds.Left, textBounds.Top, textBounds.Height, appointment, image1, image2, image3, image4, true);
                textBounds.X = TextLeft;
                textBounds.Width -= textBounds.X - left;
                if (schedule.AllDayEventsAlignment == StringAlignment.Far)
                {
                    textBounds.Width = TextWidth;
                }
                renderer.SetAlignment(StringAlignment.Near);
            }
            string text = "";
            if (Appointment.Prefix != "")
            {
                text = Appointment.Prefix + global::a.bck("ᒉ") + Appointment.Text;
            }
            else if (schedule.AppointmentsPrefix != "")
            {
                text = schedule.AppointmentsPrefix + global::a.bck("ᒉ") + Appointment.Text;
            }
            else
            {
                text = Appointment.Text;
            }
            // Any description marks the text as truncated, so the tooltip is offered even when the
            // title fits. Without one, the measured single-line width decides.
            if (appointment.Description != "")
            {
                textTruncated = true;
            }
            else
            {
                int textWidth = renderer.MeasureString(g, text, FormatStyle.ResolveFont(TextFont), 0).ToSize().Width;
                if (textWidth > textBounds.Width)
                {
                    textTruncated = true;
                }
                else
                {
                    textTruncated = false;
                }
            }
            // Nothing is drawn when the text is empty or when images or clocks have used all the
            // width.
            if (text.Length > 0 && textBounds.Width > 0)
            {
                renderer.SetLineAlignment(StringAlignment.Center);
                renderer.SetTrimming(StringTrimming.EllipsisCharacter);
                renderer.DrawString(g, text, textBounds, FormatStyle.ResolveFont(TextFont), FormatStyle.GetForeColor(schedule._ControlTextColor));
            }
            // The original clip is restored only if drawing the images changed it.
            renderer.DisposeFormat();
            if (clipRegion != null)
            {
                clipRegion.Dispose();
                clipRegion = null;
                g.Clip = clip;
            }
        }

        /// <summary>
        /// Fills the whole bar first. In the Normal state or for multi-day bars it then insets the
        /// area by 1 px on each side that gets a border line, so the content does not cover the
        /// borders drawn last. Example: a 100x20 bar showing both ends leaves a 98x18 content area.
        /// </summary>
        private void DrawBar(Graphics g, bool drawContent, Rectangle bounds)
        {
            Brush brush = FormatStyle.GetBackBrush(bounds);
            if (brush != null)
            {
                g.FillRectangle(brush, bounds);
            }
            if (SpansMultipleDays || state == AppointmentState.Normal)
            {
                if (ShowStart)
                {
                    bounds.X++;
                    bounds.Width--;
                }
                if (showEnd)
                {
                    bounds.Width--;
                }
                bounds.Y++;
                bounds.Height -= 2;
            }
            if (drawContent)
            {
                DrawContent(g, bounds);
            }
            if (SpansMultipleDays || state == AppointmentState.Normal)
            {
                DrawBorders(g, bounds);
            }
        }

        /// <summary>
        /// Border colour: the last enabled, matching condition with a non-empty BorderColor wins.
        /// Failing that, the appointment's own colour is used unless it is empty or Color.Blue,
        /// which are handled alike. The schedule's VisualStyle.Office2007 colour table paints the
        /// tag, and the content goes 2 px inside it.
        /// </summary>
        private void DrawOffice2007(Graphics g, bool drawContent, Rectangle bounds)
        {
            Color borderColor = Color.Empty;
            foreach (ScheduleFormatCondition condition in schedule.FormatConditions)
            {
                Color conditionBorderColor = condition.BorderColor;
                if (!conditionBorderColor.IsEmpty && condition.Enabled && condition.Evaluate(appointment))
                {
                    borderColor = condition.BorderColor;
                }
            }
            if (borderColor.IsEmpty)
            {
                if (!appointment.BorderColor.IsEmpty && appointment.BorderColor != Color.Blue)
                {
                    borderColor = appointment.BorderColor;
                }
            }
            schedule.GetOffice2007Colors().PaintTag(g, this, bounds, FormatStyle, borderColor, appointment.Selected, !appointment.hideBackground, appointment.Duration, schedule.MinuteInterval);
            if (drawContent)
            {
                bounds.Inflate(-2, -2);
                // A new appointment shows only the schedule's NewAppointmentText, centred, in the
                // colour table's new-appointment colour. The brush is disposed in the finally
                // block.
                if (IsNewAppointment)
                {
                    TextDrawingHelper renderer = new TextDrawingHelper(!useCompatibleTextRendering);
                    renderer.SetAlignment(StringAlignment.Center);
                    renderer.SetLineAlignment(StringAlignment.Center);
                    renderer.SetTrimming(StringTrimming.EllipsisCharacter);
                    Brush brush = new SolidBrush(schedule.GetOffice2007Colors().NewAppointmentTextColor);
                    try
                    {
                        renderer.DrawString(g, schedule.NewAppointmentText, bounds, FormatStyle.ResolveFont(TextFont), brush);
                    }
                    finally
                    {
                        if (brush != null)
                        {
                            brush.Dispose();
                        }
                    }
                }
                else if (view != ScheduleView.WorkWeek || allDay || IsNewAppointment)
                {
                    // All-day items and other views use the bar layout. Timed work-week items use
                    // DrawWorkWeekContent, which works from contentBounds rather than from bounds.
                    DrawOffice2007Content(g, bounds);
                }
                else
                {
                    DrawWorkWeekContent(g);
                }
            }
            // The shadow is painted after the content, and only on timed work-week items that are
            // not new.
            if ((view == ScheduleView.WorkWeek) && !allDay && !IsNewAppointment)
            {
                schedule.GetOffice2007Colors().PaintShadow(g, bounds);
            }
        }

        /// <summary>
        /// Draws the appointment.
        /// </summary>
        private void DrawOffice2007Content(Graphics g, Rectangle textBounds)
        {
            // Follows the same image, alignment and text steps as DrawContent, but time text
            // replaces clocks. Whenever ClockStyle is not None, DrawOffice2007TimeText writes the
            // times and returns the bounds that remain.
            Region clipRegion = null;
            TextDrawingHelper renderer = new TextDrawingHelper(!useCompatibleTextRendering);
            renderer.SetLineAlignment(StringAlignment.Center);
            renderer.SetWrap(false);
            int image1 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex1, appointment.ImageKey1);
            int image2 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex2, appointment.ImageKey2);
            int image3 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex3, appointment.ImageKey3);
            int image4 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex4, appointment.ImageKey4);
            foreach (ScheduleFormatCondition condition in schedule.FormatConditions)
            {
                if (condition.Enabled && condition.Evaluate(appointment))
                {
                    int conditionImage1 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex1, condition.ImageKey1);
                    int conditionImage2 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex2, condition.ImageKey2);
                    int conditionImage3 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex3, condition.ImageKey3);
                    int conditionImage4 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex4, condition.ImageKey4);
                    if (condition.AllowMerge)
                    {
                        if (conditionImage1 != -1)
                        {
                            image1 = conditionImage1;
                        }
                        if (conditionImage2 != -1)
                        {
                            image2 = conditionImage2;
                        }
                        if (conditionImage3 != -1)
                        {
                            image3 = conditionImage3;
                        }
                        if (conditionImage4 != -1)
                        {
                            image4 = conditionImage4;
                        }
                    }
                    else
                    {
                        if (conditionImage1 != -1)
                        {
                            image1 = conditionImage1;
                        }
                        else
                        {
                            image1 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex1, appointment.ImageKey1);
                        }
                        if (conditionImage2 != -1)
                        {
                            image2 = conditionImage2;
                        }
                        else
                        {
                            image2 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex2, appointment.ImageKey2);
                        }
                        if (conditionImage3 != -1)
                        {
                            image3 = conditionImage3;
                        }
                        else
                        {
                            image3 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex3, appointment.ImageKey3);
                        }
                        if (conditionImage4 != -1)
                        {
                            image4 = conditionImage4;
                        }
                        else
                        {
                            image4 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex4, appointment.ImageKey4);
                        }
                    }
                }
            }
            if (schedule.ClockStyle != ClockStyle.None)
            {
                textBounds = DrawOffice2007TimeText(g, textBounds);
                clockBounds = Bounds;
                clockBounds.Width = textBounds.Left;
                renderer.SetAlignment(StringAlignment.Near);
            }
            Region clip = g.Clip;
            renderer.SetAlignment(StringAlignment.Near);
            if (appointment.Duration.TotalDays >= 1.0)
            {
                renderer.SetAlignment(schedule.AllDayEventsAlignment);
            }
            if (HasImages(image1, image2, image3, image4))
            {
                TextLeft = textBounds.Left;
                int left = textBounds.Left;
                clipRegion = new Region(textBounds);
                g.Clip = clipRegion;
                DrawImages(g, textBounds.Width, textBounds.Left, textBounds.Top, textBounds.Height, appointment, image1, image2, image3, image4, true);
                textBounds.X = TextLeft;
                textBounds.Width -= textBounds.X - left;
                if (schedule.AllDayEventsAlignment == StringAlignment.Far)
                {
                    textBounds.Width = TextWidth;
                }
                renderer.SetAlignment(StringAlignment.Near);
            }
            string text = "";
            if (Appointment.Prefix != "")
            {
                text = Appointment.Prefix + global::a.bck("ᒉ") + Appointment.Text;
            }
            else if (schedule.AppointmentsPrefix != "")
            {
                text = schedule.AppointmentsPrefix + global::a.bck("ᒉ") + Appointment.Text;
            }
            else
            {
                text = Appointment.Text;
            }
            if (appointment.Description != "")
            {
                textTruncated = true;
            }
            else
            {
                int textWidth = renderer.MeasureString(g, text, FormatStyle.ResolveFont(TextFont), 0).ToSize().Width;
                if (textWidth > textBounds.Width)
                {
                    textTruncated = true;
                }
                else
                {
                    textTruncated = false;
                }
            }
            if (text.Length > 0 && textBounds.Width > 0)
            {
                renderer.SetTrimming(StringTrimming.EllipsisCharacter);
                renderer.DrawString(g, text, textBounds, FormatStyle.ResolveFont(TextFont), FormatStyle.GetForeColor(schedule._ControlTextColor));
            }
            renderer.DisposeFormat();
            if (clipRegion != null)
            {
                clipRegion.Dispose();
                clipRegion = null;
                g.Clip = clip;
            }
        }

        /// <summary>
        /// Draws the appointment.
        /// </summary>
        private void DrawWorkWeekContent(Graphics g)
        {
            // Timed work-week content for VisualStyle.Office2007: images stacked in columns at the
            // left of contentBounds, then wrapping text with an optional time hint. Here too the
            // last enabled, matching condition with a BorderColor sets the border colour.
            int image1 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex1, appointment.ImageKey1);
            int image2 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex2, appointment.ImageKey2);
            int image3 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex3, appointment.ImageKey3);
            int image4 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex4, appointment.ImageKey4);
            Color borderColor = Color.Empty;
            foreach (ScheduleFormatCondition condition in schedule.FormatConditions)
            {
                if (condition.Enabled && condition.Evaluate(appointment))
                {
                    int conditionImage1 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex1, condition.ImageKey1);
                    int conditionImage2 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex2, condition.ImageKey2);
                    int conditionImage3 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex3, condition.ImageKey3);
                    int conditionImage4 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex4, condition.ImageKey4);
                    if (condition.AllowMerge)
                    {
                        if (conditionImage1 != -1)
                        {
                            image1 = conditionImage1;
                        }
                        if (conditionImage2 != -1)
                        {
                            image2 = conditionImage2;
                        }
                        if (conditionImage3 != -1)
                        {
                            image3 = conditionImage3;
                        }
                        if (conditionImage4 != -1)
                        {
                            image4 = conditionImage4;
                        }
                    }
                    else
                    {
                        if (conditionImage1 != -1)
                        {
                            image1 = conditionImage1;
                        }
                        else
                        {
                            image1 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex1, appointment.ImageKey1);
                        }
                        if (conditionImage2 != -1)
                        {
                            image2 = conditionImage2;
                        }
                        else
                        {
                            image2 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex2, appointment.ImageKey2);
                        }
                        if (conditionImage3 != -1)
                        {
                            image3 = conditionImage3;
                        }
                        else
                        {
                            image3 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex3, appointment.ImageKey3);
                        }
                        if (conditionImage4 != -1)
                        {
                            image4 = conditionImage4;
                        }
                        else
                        {
                            image4 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex4, appointment.ImageKey4);
                        }
                    }
                    if (!condition.BorderColor.IsEmpty)
                    {
                        borderColor = condition.BorderColor;
                    }
                }
            }
            Region clipRegion = null;
            Region clip = g.Clip;
            Rectangle bounds = contentBounds;
            bounds.Inflate(-2, -2);
            if (borderColor.IsEmpty)
            {
                if (!appointment.BorderColor.IsEmpty && appointment.BorderColor != Color.Blue)
                {
                    borderColor = appointment.BorderColor;
                }
            }
            // Items shorter than one slot, or with a border colour other than empty or Blue, have
            // their images and text moved 5 px right. SetEditorBounds applies the same shift so
            // the editor lines up with the text.
            if (appointment.Duration.TotalMinutes < schedule.MinuteInterval)
            {
                bounds.X += 5;
                bounds.Width -= 5;
            }
            else if (!borderColor.IsEmpty && borderColor != Color.Blue)
            {
                bounds.X += 5;
                bounds.Width -= 5;
            }
            TextLeft = bounds.X;
            if (HasImages(image1, image2, image3, image4))
            {
                clipRegion = new Region(bounds);
                g.Clip = clipRegion;
                DrawImages(g, bounds.Width, bounds.Left, bounds.Top, bounds.Height, appointment, image1, image2, image3,
                       image4, true);
            }
            // While the in-place editor owns the appointment and hideUnselectedText is set, the text is skipped so
            // it does not show behind the editor.
            if (state == AppointmentState.Normal || !schedule.hideUnselectedText)
            {
                Font font = FormatStyle.ResolveFont(TextFont);
                // When a row has more than 4 px to spare over the font height, another 2 px of
                // padding goes on top and bottom. Example: RowHeight 22 and font height 15 give 18
                // > 15, so the text area loses 4 px of height.
                if (RowHeight - 4 > font.Height)
                {
                    bounds.Inflate(0, -2);
                }
                // Text starts where DrawImages left TextLeft, or at bounds.X when no images were
                // drawn.
                Rectangle textBounds = new Rectangle(TextLeft, bounds.Top,
                                                     bounds.Right - TextLeft,
                                                     bounds.Height);
                // While HasVisibleStart is false, this reset happens on every draw.
                // ShouldShowTimeHint then sees a visible start that differs from the real start.
                if (!HasVisibleStart)
                {
                    visibleStart = schedule.firstVisibleSlotTime;
                }
                string text = "";
                if (Appointment.Prefix != "")
                {
                    text = Appointment.Prefix + global::a.bck("ᒉ") + Appointment.Text;
                }
                else if (schedule.AppointmentsPrefix != "")
                {
                    text = schedule.AppointmentsPrefix + global::a.bck("ᒉ") + Appointment.Text;
                }
                else
                {
                    text = Appointment.Text;
                }
                DrawText(g, text, textBounds, FormatStyle.ResolveFont(TextFont), FormatStyle.GetForeColor(schedule._ControlTextColor),
                         ShouldShowTimeHint());
            }
            if (clipRegion != null)
            {
                clipRegion.Dispose();
                clipRegion = null;
                g.Clip = clip;
            }
        }

        /// <summary>
        /// Paints the time bar in three layers: the whole strip in the window colour, then the busy
        /// part scaled to the visible time range, then an outline. Example: a bar 40 px high
        /// covering 08:00 to 10:00 (120 minutes, 1/3 px per minute). An item visible from 08:30 for
        /// 60 minutes fills from 10 px to 30 px below the bar's top.
        /// </summary>
        internal void DrawTimeBar(Graphics g, Rectangle bounds, Color color, bool fill, Pen pen)
        {
            RectangleF busyBounds = Rectangle.Empty;
            // Any exception raised while calculating or painting is swallowed by the empty catch,
            // leaving whatever was already painted.
            try
            {
                timeBarBounds = bounds;
                timeBarBounds.Width = 6;
                // In Normal the bar is inset 5 px at the top and bottom, so it sits inside the
                // frame that State and UpdateLayout added to Bounds.
                if (state == AppointmentState.Normal)
                {
                    timeBarBounds.Y += 5;
                    timeBarBounds.Height -= 10;
                }
                TimeSpan startOffset = appointment.VisibleStartTime(Date);
                int startMinutes = (int) startOffset.TotalMinutes;
                int durationMinutes = (int) appointment.VisibleDuration(Date).TotalMinutes;
                // The whole strip is first painted in the window colour, which shows wherever the
                // busy part does not.
                g.FillRectangle(GetTimeBarBrush(), timeBarBounds);
                int visibleMinutes = (int) (visibleEnd.TotalMinutes - visibleStart.TotalMinutes);
                int offsetMinutes = (int) (startMinutes - visibleStart.TotalMinutes);
                float pixelsPerMinute = (float) timeBarBounds.Height / (float) visibleMinutes;
                float busyTop = (float) offsetMinutes * pixelsPerMinute + (float) timeBarBounds.Top;
                float busyHeight = pixelsPerMinute * (float) durationMinutes;
                // The busy part is cut off at the bar's bottom edge.
                if (busyHeight + busyTop > timeBarBounds.Bottom)
                {
                    busyHeight = (float) timeBarBounds.Bottom - busyTop;
                }
                busyBounds = new RectangleF((float) timeBarBounds.Left, busyTop, (float) timeBarBounds.Width, busyHeight);
                if (fill)
                {
                    Brush brush = GetBorderBrush(color);
                    if (brush != null)
                    {
                        g.FillRectangle(brush, busyBounds);
                    }
                }
                if (DrawFullTimeBar)
                {
                    g.DrawRectangle(pen, timeBarBounds.Left, timeBarBounds.Top, timeBarBounds.Width - 1, timeBarBounds.Height - 1);
                }
                else
                {
                    g.DrawRectangle(pen, timeBarBounds.Left, timeBarBounds.Top, timeBarBounds.Width - 1, bounds.Height - 1);
                }
            }
            catch
            {
            }
        }

        public TimeSpan VisibleStart
        {
            get { return visibleStart; }
            set { visibleStart = value; }
        }

        public TimeSpan VisibleEnd
        {
            get { return visibleEnd; }
            set { visibleEnd = value; }
        }

        internal bool HasImages(int image1, int image2, int image3, int image4)
        {
            // While this appointment is being edited with hideUnselectedText set, no images are drawn, so the
            // editor gets the whole area.
            if (schedule.hideUnselectedText && (schedule.textEditor != null) && schedule.textEditor.appointment.Equals(appointment))
            {
                return false;
            }
            if (AppointmentImages != null)
            {
                if (image1 != -1)
                {
                    return true;
                }
                if (image2 != -1)
                {
                    return true;
                }
                if (image3 != -1)
                {
                    return true;
                }
                if (image4 != -1)
                {
                    return true;
                }
            }
            return (ReminderImage != null) || (RecurrenceImage != null);
        }

        /// <summary>
        /// Decides whether the start and end times are written above the text. The schedule setting
        /// can force never or always; otherwise the hint appears only when the block's top or
        /// bottom is out of view. Example: with firstVisibleSlotTime 08:00, a large scroll step of
        /// 20 and a 30-minute interval, the page ends at 18:00, so a block visible until 18:30 gets
        /// the hint.
        /// </summary>
        private bool ShouldShowTimeHint()
        {
            if (schedule.ShowTimeHintOnAppointments == TimeHintOnAppointments.Never)
            {
                return false;
            }
            if (schedule.ShowTimeHintOnAppointments == TimeHintOnAppointments.Always)
            {
                return true;
            }
            // A visible start that differs from the real start time means the block's top is not
            // shown.
            if (visibleStart != appointment.StartTime.TimeOfDay)
            {
                return true;
            }
            TimeSpan limit = schedule.firstVisibleSlotTime;
            limit =
                limit.Add(new TimeSpan(0, schedule.VertScrollBar.GetLargeChange() * schedule.MinuteInterval, 0));
            return visibleEnd > limit;
        }

        /// <summary>
        /// Draws wrapping text from the top-left of bounds. A time hint gets its own first row of
        /// RowHeight pixels when it does not fit; otherwise the text follows it on the same line. A
        /// description is appended after the text, and ellipsis trimming is used only when there is
        /// none. Empty bounds or an empty colour skip drawing and mark the text as truncated.
        /// </summary>
        internal void DrawText(Graphics g, string text, Rectangle bounds, Font font, Color color, bool showTimeHint)
        {
            if ((bounds.Width <= 0) || (bounds.Height <= 0) || color.IsEmpty)
            {
                textTruncated = true;
                return;
            }

            TextDrawingHelper renderer = new TextDrawingHelper(!useCompatibleTextRendering);
            renderer.SetLineAlignment(StringAlignment.Near);
            renderer.SetAlignment(StringAlignment.Near);
            renderer.SetWrap(true);
            string fullText = text;
            if (showTimeHint)
            {
                if (schedule.TimeFormat == TimeFormat.TwelveHours)
                {
                    fullText = appointment.StartTime.ToShortTimeString() + global::a.bck("ᒖ") + appointment.EndTime.ToShortTimeString();
                }
                else
                {
                    fullText = appointment.StartTime.ToString(global::a.bck("ᒎᒱᒣᓖᓖ")) + global::a.bck("ᒖ") + appointment.EndTime.ToString(global::a.bck("ᒎᒱᒣᓖᓖ"));
                }
                fullText = fullText.Trim();
                // Example: with bounds 60 px wide and a hint 70 px wide, the hint is drawn in a
                // strip RowHeight high and the remaining height goes to the text alone.
                if (renderer.MeasureString(g, fullText, font, 0).Width > (float) bounds.Width)
                {
                    renderer.SetWrap(true);
                    int height = bounds.Height;
                    bounds.Height = RowHeight;
                    renderer.DrawString(g, fullText, bounds, font, color);
                    bounds.Y += RowHeight;
                    bounds.Height = height - RowHeight;
                    fullText = text;
                }
                else
                {
                    fullText = fullText + global::a.bck("ᒉ") + text;
                }
            }
            if (appointment.Description != "")
            {
                fullText = fullText + global::a.bck("ᑳ") + appointment.Description;
            }
            else
            {
                renderer.SetTrimming(StringTrimming.EllipsisCharacter);
            }
            displayedText = fullText;
            renderer.DrawString(g, fullText, bounds, font, color);
            if (appointment.Description != "")
            {
                textTruncated = true;
            }
            else
            {
                // Truncation is measured with wrapping at bounds.Width + 1, so text whose wrapped
                // height exceeds the bounds counts as cut even if no single line is too wide.
                Size textSize = renderer.MeasureString(g, fullText, font, bounds.Width + 1).ToSize();
                if (textSize.Width > bounds.Width || textSize.Height > bounds.Height)
                {
                    textTruncated = true;
                }
                else
                {
                    textTruncated = false;
                }
            }
            renderer.DisposeFormat();
        }

        /// <summary>
        /// Draws the images.
        /// </summary>
        /// <param name="g">Graphics object for drawing.</param>
        /// <param name="width">The width of the area.</param>
        /// <param name="left">The left position of the first image.</param>
        /// <param name="top">The top position of the images.</param>
        /// <param name="height">The height of the area.</param>
        /// <param name="item">The appointment object.</param>
        /// <param name="image1">The image index of the first image to draw.</param>
        /// <param name="image2">The image index of the second image to draw.</param>
        /// <param name="image3">The image index of the third image to draw.</param>
        /// <param name="image4">The image index of the fourth image to draw.</param>
        /// <param name="useImageList">if set to <c>true</c> the image list draws the images.</param>
        internal void DrawImages(Graphics g, int width, int left, int top, int height, ScheduleAppointment item, int image1, int image2, int image3, int image4,
                      bool useImageList)
        {
            // Layout differs by view. In WorkWeek the reminder, recurrence and four slot images
            // stack down columns and wrap to the right; in other views they form one row placed by
            // AllDayEventsAlignment. The results go to ImageX, ImageWidth, TextLeft and TextWidth
            // for the caller. The empty catch swallows any drawing exception.
            try
            {
                int imageHeight = 0;
                if (AppointmentImages != null)
                {
                    Size imageSize = AppointmentImages.ImageSize;
                    imageHeight = imageSize.Height;
                    ImageWidth = AppointmentImages.ImageSize.Width;
                }
                else
                {
                    // Without an image list the four slots are dropped, and a 16 px size is
                    // assumed for the reminder and recurrence icons.
                    image1 = -1;
                    image2 = -1;
                    image3 = -1;
                    image4 = -1;
                    imageHeight = 16;
                    ImageWidth = 16;
                }
                int firstTop = top;
                int imageTop = top;
                int row = 1;
                ImageX = left + 3;
                int count = 0;
                if (view == ScheduleView.WorkWeek)
                {
                    // Rows per column, with a 3 px gap after each image. A height of 40 with 16 px
                    // images gives 40 / 19 = 2 rows: two images go down, then ImageX moves 19 px
                    // right and the next column starts at the top. A height under 19 gives 0 rows,
                    // so every image starts a new column.
                    int rows = height / (imageHeight + 3);
                    ImageX = left + 3;
                    Image image = ReminderImage;
                    if (image != null)
                    {
                        g.DrawImageUnscaled(image, ImageX, imageTop);
                        count++;
                        if (rows > row)
                        {
                            imageTop += imageHeight + 3;
                            row++;
                        }
                        else
                        {
                            imageTop = firstTop;
                            ImageX += ImageWidth + 3;
                            row = 1;
                            count = 0;
                        }
                    }
                    image = RecurrenceImage;
                    if (image != null)
                    {
                        g.DrawImageUnscaled(image, ImageX, imageTop);
                        count++;
                        if (rows > row)
                        {
                            imageTop += imageHeight + 3;
                            row++;
                        }
                        else
                        {
                            imageTop = firstTop;
                            ImageX += ImageWidth + 3;
                            row = 1;
                            count = 0;
                        }
                    }
                    // The four slot images are drawn only when their index lies inside the list.
                    if (image1 >= 0 && image1 < AppointmentImages.Images.Count)
                    {
                        if (useImageList)
                        {
                            AppointmentImages.Draw(g, ImageX, imageTop, image1);
                        }
                        else
                        {
                            g.DrawImageUnscaled(AppointmentImages.Images[image1], ImageX, imageTop);
                        }
                        count++;
                        if (rows > row)
                        {
                            imageTop += imageHeight + 3;
                            row++;
                        }
                        else
                        {
                            imageTop = firstTop;
                            ImageX += ImageWidth + 3;
                            row = 1;
                            count = 0;
                        }
                    }
                    if (image2 >= 0 && image2 < AppointmentImages.Images.Count)
                    {
                        if (useImageList)
                        {
                            AppointmentImages.Draw(g, ImageX, imageTop, image2);
                        }
                        else
                        {
                            g.DrawImageUnscaled(AppointmentImages.Images[image2], ImageX, imageTop);
                        }
                        count++;
                        if (rows > row)
                        {
                            imageTop += imageHeight + 3;
                            row++;
                        }
                        else
                        {
                            imageTop = firstTop;
                            ImageX += ImageWidth + 3;
                            row = 1;
                            count = 0;
                        }
                    }
                    if (image3 >= 0 && image3 < AppointmentImages.Images.Count)
                    {
                        if (useImageList)
                        {
                            AppointmentImages.Draw(g, ImageX, imageTop, image3);
                        }
                        else
                        {
                            g.DrawImageUnscaled(AppointmentImages.Images[image3], ImageX, imageTop);
                        }
                        count++;
                        if (rows > row)
                        {
                            imageTop += imageHeight + 3;
                            row++;
                        }
                        else
                        {
                            imageTop = firstTop;
                            ImageX += ImageWidth + 3;
                            row = 1;
                            count = 0;
                        }
                    }
                    if (image4 >= 0 && image4 < AppointmentImages.Images.Count)
                    {
                        count++;
                        if (useImageList)
                        {
                            AppointmentImages.Draw(g, ImageX, imageTop, image4);
                        }
                        else
                        {
                            g.DrawImageUnscaled(AppointmentImages.Images[image4], ImageX, imageTop);
                        }
                        if (rows > row)
                        {
                            imageTop += imageHeight + 3;
                            row++;
                        }
                        else
                        {
                            imageTop = firstTop;
                            ImageX += ImageWidth + 3;
                            count = 0;
                        }
                    }
                }
                else
                {
                    // The text width is measured from item.Text in TextFont, not from the prefixed
                    // text or the resolved format font.
                    TextDrawingHelper renderer = new TextDrawingHelper(!useCompatibleTextRendering);
                    int textWidth = (int) renderer.MeasureString(g, item.Text, TextFont, 0).Width;
                    renderer.DisposeFormat();
                    // Images are centred vertically when the area is taller than one image.
                    if (height > imageHeight)
                    {
                        imageTop += (height - imageHeight) / 2;
                    }
                    Image reminderImage = ReminderImage;
                    Image recurrenceImage = RecurrenceImage;
                    if (reminderImage != null)
                    {
                        count++;
                    }
                    if (recurrenceImage != null)
                    {
                        count++;
                    }
                    if (image1 != -1)
                    {
                        count++;
                    }
                    if (image2 != -1)
                    {
                        count++;
                    }
                    if (image3 != -1)
                    {
                        count++;
                    }
                    if (image4 != -1)
                    {
                        count++;
                    }
                    // Total width of the image row, with a 3 px gap after each image: three 16 px
                    // images give 57 px.
                    int imagesWidth = count * ImageWidth + count * 3;
                    switch (schedule.AllDayEventsAlignment)
                    {
                        case StringAlignment.Center:
                            // Centring applies only to multi-day items, using (width - images -
                            // text) / 2. Example: (200 - 57 - 80) / 2 = 31, giving ImageX = left +
                            // 31. A negative result falls back to left + 3, and single-day items
                            // always start at left + 3.
                            if (SpansMultipleDays)
                            {
                                ImageX = (width - imagesWidth - textWidth) / 2;
                            }
                            else
                            {
                                ImageX = 3;
                            }
                            if (ImageX < 0)
                            {
                                ImageX = left + 3;
                            }
                            else
                            {
                                ImageX += left;
                            }
                            break;
                        case StringAlignment.Near:
                            ImageX = left + 3;
                            break;
                        case StringAlignment.Far:
                            // Far alignment puts the row flush with the right edge. The fallback
                            // to left + 3 is taken only when ImageX itself comes out negative.
                            ImageX = left + width - imagesWidth;
                            if (ImageX < 0)
                            {
                                ImageX = left + 3;
                            }
                            break;
                    }
                    if (reminderImage != null)
                    {
                        g.DrawImageUnscaled(reminderImage, ImageX, imageTop);
                        ImageX += ImageWidth + 3;
                    }
                    if (recurrenceImage != null)
                    {
                        g.DrawImageUnscaled(recurrenceImage, ImageX, imageTop);
                        ImageX += ImageWidth + 3;
                    }
                    if (image1 >= 0 && image1 < AppointmentImages.Images.Count)
                    {
                        if (useImageList)
                        {
                            // ImageList.Draw is used only when the image lies horizontally inside
                            // the current clip bounds. Otherwise Graphics.DrawImageUnscaled draws
                            // the list's image.
                            RectangleF clipBounds = g.ClipBounds;
                            if (clipBounds.X <= (float) ImageX &&
                                clipBounds.Right >= (float) (ImageX + AppointmentImages.ImageSize.Width))
                            {
                                AppointmentImages.Draw(g, ImageX, imageTop, image1);
                            }
                            else
                            {
                                g.DrawImageUnscaled(AppointmentImages.Images[image1], ImageX, imageTop);
                            }
                        }
                        else
                        {
                            g.DrawImageUnscaled(AppointmentImages.Images[image1], ImageX, imageTop);
                        }
                        ImageX += ImageWidth + 3;
                    }
                    if (image2 >= 0 && image2 < AppointmentImages.Images.Count)
                    {
                        if (useImageList)
                        {
                            RectangleF clipBounds2 = g.ClipBounds;
                            if (clipBounds2.X <= (float) ImageX &&
                                clipBounds2.Right >= (float) (ImageX + AppointmentImages.ImageSize.Width))
                            {
                                AppointmentImages.Draw(g, ImageX, imageTop, image2);
                            }
                            else
                            {
                                g.DrawImageUnscaled(AppointmentImages.Images[image2], ImageX, imageTop);
                            }
                        }
                        else
                        {
                            g.DrawImageUnscaled(AppointmentImages.Images[image2], ImageX, imageTop);
                        }
                        ImageX += ImageWidth + 3;
                    }
                    if (image3 >= 0 && image3 < AppointmentImages.Images.Count)
                    {
                        if (useImageList)
                        {
                            RectangleF clipBounds3 = g.ClipBounds;
                            if (clipBounds3.X <= (float) ImageX &&
                                clipBounds3.Right >= (float) (ImageX + AppointmentImages.ImageSize.Width))
                            {
                                AppointmentImages.Draw(g, ImageX, imageTop, image3);
                            }
                            else
                            {
                                g.DrawImageUnscaled(AppointmentImages.Images[image3], ImageX, imageTop);
                            }
                        }
                        else
                        {
                            g.DrawImageUnscaled(AppointmentImages.Images[image3], ImageX, imageTop);
                        }
                        ImageX += ImageWidth + 3;
                    }
                    if (image4 >= 0 && image4 < AppointmentImages.Images.Count)
                    {
                        if (useImageList)
                        {
                            RectangleF clipBounds4 = g.ClipBounds;
                            if (clipBounds4.X <= (float) ImageX &&
                                clipBounds4.Right >= (float) (ImageX + AppointmentImages.ImageSize.Width))
                            {
                                AppointmentImages.Draw(g, ImageX, imageTop, image4);
                            }
                            else
                            {
                                g.DrawImageUnscaled(AppointmentImages.Images[image4], ImageX, imageTop);
                            }
                        }
                        else
                        {
                            g.DrawImageUnscaled(AppointmentImages.Images[image4], ImageX, imageTop);
                        }
                        ImageX += ImageWidth + 3;
                    }
                }
                // In WorkWeek, count and row move together within a column (row = count + 1), and
                // count is 0 right after a column wraps. A partly filled column (count above 0)
                // moves the text one column further right. After a wrap, ImageX already lies past
                // the images. Far-aligned bar items set TextWidth instead and keep the caller's
                // TextLeft.
                if (view == ScheduleView.WorkWeek)
                {
                    if (count > 0 && count < row)
                    {
                        TextLeft = ImageX + ImageWidth + 3;
                    }
                    else
                    {
                        TextLeft = ImageX;
                    }
                }
                else if (schedule.AllDayEventsAlignment == StringAlignment.Far)
                {
                    TextWidth = width - ImageWidth - 3;
                }
                else
                {
                    TextLeft = ImageX;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Cancels the pending edit, passes the double-click to the schedule, and flags the next
        /// OnMouseUp to skip re-arming the timer.
        /// </summary>
        public void OnDoubleClick(EventArgs e)
        {
            editTimer.Stop();
            schedule.OnAppointmentDoubleClick(appointment);
            wasDoubleClicked = true;
        }

        /// <summary>
        /// Draws a soft shadow along the bottom and right edges. Two corner shadows come from
        /// ScheduleUtility, and two 6 px strips fade from 60-alpha black to transparent, downward
        /// (90 degrees) and rightward (0 degrees). The width is first reduced by 4 px.
        /// </summary>
        private void DrawShadow(Graphics g, Rectangle bounds)
        {
            bounds.Width -= 4;
            Color transparent = Color.FromArgb(0, 0, 0, 0);
            Color black = Color.Black;
            Color shadowColor = Color.FromArgb(60, black);
            ScheduleUtility.DrawShadow(g, new Point(bounds.Right - 1, bounds.Bottom), 40, -8, Color.Black, 80);
            ScheduleUtility.DrawShadow(g, new Point(bounds.Right - 1, bounds.Top), 20, 8, Color.Black, 80);
            Rectangle bottomShadow = new Rectangle(bounds.X + 1, bounds.Bottom - 1, bounds.Width - 2, 6);
            Rectangle rightShadow = new Rectangle(bounds.Right - 1, bounds.Y + 5, 6, bounds.Height - 5);
            if (bottomShadow.Width > 0 && bottomShadow.Height > 0)
            {
                LinearGradientBrush linearGradientBrush = new LinearGradientBrush(bottomShadow, shadowColor, transparent, 90f);
                g.FillRectangle(linearGradientBrush, bottomShadow);
                linearGradientBrush.Dispose();
                linearGradientBrush = null;
            }
            if (rightShadow.Width > 0 && rightShadow.Height > 0)
            {
                LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rightShadow, shadowColor, transparent, 0f);
                // The right strip is filled 1 px narrower than the gradient brush's rectangle,
                // then the width is restored.
                rightShadow.Width--;
                g.FillRectangle(linearGradientBrush2, rightShadow);
                rightShadow.Width++;
                linearGradientBrush2.Dispose();
                linearGradientBrush2 = null;
            }
        }

        /// <summary>
        /// Classic timed work-week block, painted in order: the frame and border-coloured
        /// background (Normal) or a shadow, the content box in the format style, the time bar over
        /// the left edge, then images and text. The appointment's BorderColor is the default here,
        /// and any enabled matching condition with a BorderColor overrides it, the last one
        /// winning.
        /// </summary>
        private void DrawWorkWeek(Graphics g, bool drawContent, Rectangle bounds)
        {
            int image1 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex1, appointment.ImageKey1);
            int image2 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex2, appointment.ImageKey2);
            int image3 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex3, appointment.ImageKey3);
            int image4 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex4, appointment.ImageKey4);
            Color borderColor = appointment.BorderColor;
            foreach (ScheduleFormatCondition condition in schedule.FormatConditions)
            {
                if (condition.Enabled && condition.Evaluate(appointment))
                {
                    int conditionImage1 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex1, condition.ImageKey1);
                    int conditionImage2 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex2, condition.ImageKey2);
                    int conditionImage3 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex3, condition.ImageKey3);
                    int conditionImage4 = ScheduleUtility.GetImageIndex(AppointmentImages, condition.ImageIndex4, condition.ImageKey4);
                    if (condition.AllowMerge)
                    {
                        if (conditionImage1 != -1)
                        {
                            image1 = conditionImage1;
                        }
                        if (conditionImage2 != -1)
                        {
                            image2 = conditionImage2;
                        }
                        if (conditionImage3 != -1)
                        {
                            image3 = conditionImage3;
                        }
                        if (conditionImage4 != -1)
                        {
                            image4 = conditionImage4;
                        }
                    }
                    else
                    {
                        if (conditionImage1 != -1)
                        {
                            image1 = conditionImage1;
                        }
                        else
                        {
                            image1 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex1, appointment.ImageKey1);
                        }
                        if (conditionImage2 != -1)
                        {
                            image2 = conditionImage2;
                        }
                        else
                        {
                            image2 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex2, appointment.ImageKey2);
                        }
                        if (conditionImage3 != -1)
                        {
                            image3 = conditionImage3;
                        }
                        else
                        {
                            image3 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex3, appointment.ImageKey3);
                        }
                        if (conditionImage4 != -1)
                        {
                            image4 = conditionImage4;
                        }
                        else
                        {
                            image4 = ScheduleUtility.GetImageIndex(AppointmentImages, appointment.ImageIndex4, appointment.ImageKey4);
                        }
                    }
                    if (!condition.BorderColor.IsEmpty)
                    {
                        borderColor = condition.BorderColor;
                    }
                }
            }
            // Text starts past the 6 px time bar unless DrawImages moves it.
            TextLeft = bounds.Left + 6;
            if (outerBounds != Rectangle.Empty)
            {
                // The frame's interior is filled with the border colour, and the content box is
                // painted over it afterwards.
                g.DrawRectangle(borderPen, outerBounds.Left, outerBounds.Top, outerBounds.Width - 1, outerBounds.Height - 1);
                Rectangle outerInner = outerBounds;
                outerInner.Inflate(-1, -1);
                Brush brush = GetBorderBrush(borderColor);
                if (brush != null)
                {
                    g.FillRectangle(brush, outerInner);
                }
            }
            else if (ScheduleUtility.IsOfficeStyle(schedule.GetAreaVisualStyle(ScheduleArea.AppointmetsBorder)))
            {
                // Without a frame, an office-style border area gets a shadow offset 5 px right,
                // starting at the content's left edge.
                Rectangle shadowBounds = new Rectangle(bounds.Left + 5, bounds.Y, bounds.Width, bounds.Height);
                DrawShadow(g, shadowBounds);
            }
            // Fallback for when no layout has set contentBounds: the content begins 5 px from the
            // left, 1 px inside the bar's right edge.
            if (contentBounds == Rectangle.Empty)
            {
                contentBounds = new Rectangle(bounds.Left + 5, bounds.Top, bounds.Width - 5, bounds.Height);
            }
            g.DrawRectangle(borderPen, contentBounds.Left, contentBounds.Top, contentBounds.Width - 1, contentBounds.Height - 1);
            Rectangle contentInner = contentBounds;
            contentInner.Inflate(-1, -1);
            Brush brush2 = FormatStyle.GetBackBrush(contentInner);
            if (brush2 != null)
            {
                g.FillRectangle(brush2, contentInner);
            }
            // The busy part is filled unless hideBackground is set.
            DrawTimeBar(g, bounds, borderColor, !appointment.hideBackground, borderPen);
            if (drawContent)
            {
                DrawImagesAndText(g, image1, image2, image3, image4, contentInner);
            }
        }

        /// <summary>
        /// Shared last step of DrawWorkWeek: images clipped to bounds, then the text through
        /// DrawText. The text is skipped when hideUnselectedText is set and the state is not
        /// Normal.
        /// </summary>
        private void DrawImagesAndText(Graphics g, int image1, int image2, int image3, int image4, Rectangle bounds)
        {
            Region clipRegion = null;
            Region clip = g.Clip;
            if (HasImages(image1, image2, image3, image4))
            {
                clipRegion = new Region(bounds);
                g.Clip = clipRegion;
                DrawImages(g, bounds.Width, bounds.Left, bounds.Top, bounds.Height, appointment, image1, image2, image3, image4, true);
            }
            if (state == AppointmentState.Normal || !schedule.hideUnselectedText)
            {
                Rectangle textBounds = new Rectangle(TextLeft, bounds.Top, bounds.Right - TextLeft, bounds.Height);
                if (!HasVisibleStart)
                {
                    visibleStart = schedule.firstVisibleSlotTime;
                }
                string text = "";
                if (Appointment.Prefix != "")
                {
                    text = Appointment.Prefix + global::a.bck("ᒉ") + Appointment.Text;
                }
                else if (schedule.AppointmentsPrefix != "")
                {
                    text = schedule.AppointmentsPrefix + global::a.bck("ᒉ") + Appointment.Text;
                }
                else
                {
                    text = Appointment.Text;
                }
                DrawText(g, text, textBounds, FormatStyle.ResolveFont(TextFont), FormatStyle.GetForeColor(schedule._ControlTextColor), ShouldShowTimeHint());
            }
            if (clipRegion != null)
            {
                clipRegion.Dispose();
                clipRegion = null;
                g.Clip = clip;
            }
        }

        /// <summary>
        /// Solid brush in the given colour, built from a copy of the selected style with that
        /// colour forced in. It is cached on the first call, so later calls in the same Draw get
        /// that first brush whatever colour they pass, until DisposeResources clears it.
        /// </summary>
        public Brush GetBorderBrush(Color color)
        {
            if (borderBrush == null)
            {
                ScheduleFormatStyle style = new ScheduleFormatStyle(schedule.SelectedFormatStyle);
                style.BackColor = color;
                style.BackgroundGradientMode = BackgroundGradientMode.Solid;
                borderBrush = style.GetBackBrush(Rectangle.Empty);
            }
            return borderBrush;
        }

        /// <summary>
        /// Cached the same way as GetBorderBrush, in the schedule's window colour.
        /// </summary>
        public Brush GetTimeBarBrush()
        {
            if (timeBarBrush == null)
            {
                ScheduleFormatStyle style = new ScheduleFormatStyle(schedule.SelectedFormatStyle);
                style.BackColor = schedule._WindowColor;
                style.BackgroundGradientMode = BackgroundGradientMode.Solid;
                timeBarBrush = style.GetBackBrush(Rectangle.Empty);
            }
            return timeBarBrush;
        }

        /// <summary>
        /// Runs at the end of every Draw. Disposing the brushes and the merged style forces them to
        /// be rebuilt on the next paint.
        /// </summary>
        private void DisposeResources()
        {
            if (timeBarBrush != null)
            {
                timeBarBrush.Dispose();
                timeBarBrush = null;
            }
            if (borderBrush != null)
            {
                borderBrush.Dispose();
                borderBrush = null;
            }
            if (formatStyle != null)
            {
                formatStyle.DisposeResources();
                formatStyle = null;
            }
        }

        /// <summary>
        /// Top and bottom lines are always drawn. The left line is drawn only with ShowStart and
        /// the right only with showEnd, so a bar that runs past the visible days stays open on that
        /// side.
        /// </summary>
        private void DrawBorders(Graphics g, Rectangle bounds)
        {
            Pen pen = borderPen;
            g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
            g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            if (ShowStart)
            {
                g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
                bounds.X++;
                bounds.Width--;
            }
            if (showEnd)
            {
                g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            }
        }

        /// <summary>
        /// Draws the outline of the dragged appointment where this drawer places it: a 3 px frame
        /// of the bounds in a half-tone of the text colour, which reads as inverted over any
        /// background.
        /// </summary>
        internal void DrawInvertForm(Graphics g, NamedObject dragged)
        {
            // Draws nothing unless the dragged object is this drawer's appointment and Bounds has
            // area.
            if (Bounds.Width <= 0 || Bounds.Height <= 0 || dragged == null || dragged.Object != appointment)
            {
                return;
            }
            using (HatchBrush brush = new HatchBrush(HatchStyle.Percent50, SystemColors.ControlText, Color.Transparent))
            using (Pen pen = new Pen(brush, 3))
            {
                // Inset alignment keeps the 3 px pen inside Bounds.
                pen.Alignment = PenAlignment.Inset;
                g.DrawRectangle(pen, Bounds);
            }
        }

        public void Draw(Graphics g)
        {
            // Draws everything, content included, in the current Bounds.
            Draw(g, true, Bounds);
        }

        /// <summary>
        /// Draws the appointment in the specified bounds.
        /// </summary>
        public void Draw(Graphics g, bool drawContent, Rectangle bounds)
        {
            // The outline pen is fetched again on every draw, because DrawClock, DrawBorders and
            // DrawWorkWeek all use borderPen.
            borderPen = schedule.GetAppointmentOutlinePen();
            // Three paths: VisualStyle.Office2007 for every item in that style, DrawBar for
            // all-day items and non-work-week views, DrawWorkWeek for timed work-week blocks.
            if (schedule.VisualStyle == VisualStyle.Office2007)
            {
                DrawOffice2007(g, drawContent, bounds);
            }
            else if ((view != ScheduleView.WorkWeek) || allDay)
            {
                DrawBar(g, drawContent, bounds);
            }
            else
            {
                DrawWorkWeek(g, drawContent, bounds);
            }
            DisposeResources();
        }

        public void OnMouseLeave(EventArgs e)
        {
            // Leaving clears any resize cursor set by OnMouseMove and closes the tip.
            schedule.SetCursor(null);
            HideToolTip();
        }

        public void HideToolTip()
        {
            // The standard tooltip is disposed and the layered tip only hidden. Both fields return
            // to null, so ShowToolTip builds fresh ones next time.
            if (toolTip != null)
            {
                toolTip.Dispose();
                toolTip = null;
            }
            if (infoTip != null)
            {
                infoTip.HideTip();
                infoTip = null;
            }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        private void ShowToolTip()
        {
            // Shows the appointment's text, time range and description, once per hover: nothing
            // happens while a tip object already exists. Tips appear only when the schedule has no
            // form or its form holds the focus.
            if (!schedule.ShowToolTips)
            {
                return;
            }

            // Code access security: UIPermission for all windows is asserted only around FindForm
            // and reverted in the finally block.
            UIPermission uiPermission = new UIPermission(UIPermissionWindow.AllWindows);
            uiPermission.Assert();
            Form form = null;
            try
            {
                form = schedule.FindForm();
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
            if (form == null || form.ContainsFocus)
            {
                // With layered windows an AppointmentInfoTip is used. It is placed just below the
                // appointment in screen coordinates, matches the appointment's width when that
                // exceeds 120 px, and has no hide delay.
                if (ScrollBarThemeRenderer.IsLayeredWindowSupported())
                {
                    if (infoTip == null)
                    {
                        infoTip = new AppointmentInfoTip();
                        if (schedule.GetActiveColorScheme() != null)
                        {
                            infoTip.SetBackColor(schedule.GetActiveColorScheme().InfoColor);
                            infoTip.SetTextColor(schedule.GetActiveColorScheme().InfoTextColor);
                        }
                        string text = "";
                        if (Appointment.Prefix != "")
                        {
                            text = Appointment.Prefix + global::a.bck("ᒉ") + Appointment.Text;
                        }
                        else if (schedule.AppointmentsPrefix != "")
                        {
                            text = schedule.AppointmentsPrefix + global::a.bck("ᒉ") + Appointment.Text;
                        }
                        else
                        {
                            text = Appointment.Text;
                        }
                        string tipText = "";
                        // The time range comes before the text unless time hints are set to Never,
                        // and the description goes after.
                        if (schedule.ShowTimeHintOnAppointments != TimeHintOnAppointments.Never)
                        {
                            if (schedule.TimeFormat == TimeFormat.TwelveHours)
                            {
                                tipText = appointment.StartTime.ToShortTimeString() + global::a.bck("ᒉ") + appointment.EndTime.ToShortTimeString() +
                                        global::a.bck("ᒉᒉ") + text;
                            }
                            else
                            {
                                tipText = appointment.StartTime.ToString(global::a.bck("ᒎᒱᒣᓖᓖ")) + global::a.bck("ᒉ") + appointment.EndTime.ToString(global::a.bck("ᒎᒱᒣᓖᓖ")) +
                                        global::a.bck("ᒉᒉ") + text;
                            }
                        }
                        else
                        {
                            tipText = text;
                        }
                        if (appointment.Description != "")
                        {
                            tipText = tipText + global::a.bck("ᑳ") + appointment.Description;
                        }
                        Point location = Bounds.Location;
                        location.Y += Bounds.Height;
                        location = schedule.PointToScreen(location);
                        if (Bounds.Width > 120)
                        {
                            infoTip.SetFixedSize(new Size(Bounds.Width, 0));
                        }
                        infoTip.SetFont(schedule.GetViewFont(null));
                        infoTip.SetHideDelay(0);
                        infoTip.ShowTip(tipText, location, schedule);
                    }
                }
                else if (toolTip == null)
                {
                    // Fallback: a standard ToolTip attached to the whole schedule control, shown
                    // even when the form is inactive.
                    toolTip = new System.Windows.Forms.ToolTip();
                    toolTip.ShowAlways = true;
                    string item = "";
                    if (Appointment.Prefix != "")
                    {
                        item = Appointment.Prefix + global::a.bck("ᒉ") + Appointment.Text;
                    }
                    else if (schedule.AppointmentsPrefix != "")
                    {
                        item = schedule.AppointmentsPrefix + global::a.bck("ᒉ") + Appointment.Text;
                    }
                    else
                    {
                        item = Appointment.Text;
                    }
                    string tipText = "";
                    if (schedule.ShowTimeHintOnAppointments != TimeHintOnAppointments.Never)
                    {
                        if (schedule.TimeFormat == TimeFormat.TwelveHours)
                        {
                            tipText = appointment.StartTime.ToShortTimeString() + global::a.bck("ᒉ") + appointment.EndTime.ToShortTimeString() +
                                    global::a.bck("ᒉᒉ") + item + global::a.bck("ᑳ");
                        }
                        else
                        {
                            tipText = appointment.StartTime.ToString(global::a.bck("ᒏᒱᒣᓖᓖ")) + global::a.bck("ᒉ") + appointment.EndTime.ToString(global::a.bck("ᒎᒱᒣᓖᓖ")) +
                                    global::a.bck("ᒉᒉ") + item + global::a.bck("ᑳ");
                        }
                    }
                    else
                    {
                        tipText = item + global::a.bck("ᑳ");
                    }
                    tipText += appointment.Description;
                    toolTip.SetToolTip(schedule, tipText);
                }
            }
        }

        /// <summary>
        /// Handles hover and drag for this appointment. With no button down it offers the tooltip
        /// for truncated text. With the left button held after OnMouseDown it starts a drag once
        /// the cursor leaves the drag rectangle. Otherwise it hit-tests grips to set the cursor,
        /// dragType and allowEditOnClick. When AllowDrag is None, only the tooltip part runs.
        /// </summary>
        public void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None && textTruncated && !schedule.re)
            {
                ShowToolTip();
            }
            if (allowDrag == AllowAppointmentDrag.None)
            {
                return;
            }
            if (e.Button == MouseButtons.Left && !(mouseDownPoint == Point.Empty))
            {
                // Cursor.Position is in screen coordinates, matching mouseDownPoint.
                Point position = Cursor.Position;
                if (IsOutsideDragArea(position.X, position.Y))
                {
                    HideToolTip();
                    CancelEdit();
                    schedule.draggedAppointment = appointment;
                    // ownDragRunning is true only while the schedule's drag call runs, which lets OnDragOver
                    // tell this drag from external ones.
                    schedule.ownDragRunning = true;
                    // The drag is reported as starting at Date plus visibleStart, from the
                    // original mouse-down point.
                    schedule.StartAppointmentDrag(appointment, Date.Add(visibleStart), mouseDownPoint);
                    schedule.ownDragRunning = false;
                    // Clearing the point means further moves with the button still held do not
                    // start a second drag.
                    mouseDownPoint = Point.Empty;
                }
                return;
            }
            // Work-week hit zones: the 7 px time bar moves and turns off click-to-edit, a grip at
            // the bottom resizes the end, a grip at the top resizes the start, and anything else
            // moves. The grip is 5 px, or 10 px in Normal, where Bounds includes the 5 px frame
            // strips. A resize also needs the schedule's QueryAppointmentTimeDrag approval.
            if (view == ScheduleView.WorkWeek)
            {
                Rectangle timeBarArea = Bounds;
                timeBarArea.Width = 7;
                allowEditOnClick = true;
                int grip = 5;
                if (state == AppointmentState.Normal)
                {
                    grip += 5;
                }
                if (timeBarArea.Contains(e.X, e.Y))
                {
                    allowEditOnClick = false;
                    if ((allowDrag & AllowAppointmentDrag.Move) != AllowAppointmentDrag.None)
                    {
                        schedule.SetCursor(null);
                        dragType = DragType.Move;
                    }
                }
                else
                {
                    if (e.Y >= Bounds.Bottom - grip && (allowDrag & AllowAppointmentDrag.Resize) != AllowAppointmentDrag.None)
                    {
                        if (schedule.QueryAppointmentTimeDrag(appointment, AppointmentDragType.EndTimeChange))
                        {
                            schedule.SetCursor(Cursors.SizeNS);
                            dragType = DragType.ResizeRight;
                        }
                    }
                    else
                    {
                        if (e.Y <= Bounds.Top + grip && (allowDrag & AllowAppointmentDrag.Resize) != AllowAppointmentDrag.None)
                        {
                            if (schedule.QueryAppointmentTimeDrag(appointment, AppointmentDragType.StartTimeChange))
                            {
                                schedule.SetCursor(Cursors.SizeNS);
                                dragType = DragType.ResizeLeft;
                            }
                        }
                        else
                        {
                            schedule.SetCursor(null);
                            dragType = DragType.Move;
                        }
                    }
                }
            }
            else
            {
                // Bar hit zones: 5 px at the left edge resize the start when it is shown. 5 px at
                // the right edge resize the end when it is shown or continues. The clock area
                // moves with a SizeAll cursor, and the rest moves with the default cursor.
                allowEditOnClick = true;
                if (e.X <= Bounds.Left + 5 && showStart && (allowDrag & AllowAppointmentDrag.Resize) != AllowAppointmentDrag.None)
                {
                    dragType = DragType.ResizeLeft;
                    schedule.SetCursor(Cursors.SizeWE);
                }
                else
                {
                    if (e.X >= Bounds.Right - 5 && (showEnd || ContinuesAfter) &&
                        (allowDrag & AllowAppointmentDrag.Resize) != AllowAppointmentDrag.None)
                    {
                        dragType = DragType.ResizeRight;
                        schedule.SetCursor(Cursors.SizeWE);
                    }
                    else
                    {
                        if (clockBounds.Contains(e.X, e.Y))
                        {
                            if ((allowDrag & AllowAppointmentDrag.Move) != AllowAppointmentDrag.None)
                            {
                                schedule.SetCursor(Cursors.SizeAll);
                                dragType = DragType.Move;
                            }
                        }
                        else
                        {
                            dragType = DragType.Move;
                            schedule.SetCursor(null);
                        }
                    }
                }
            }
            // Reached only when no drag was started and dragging is allowed; OnDragOver reads the
            // copied value from the schedule.
            schedule.dragType = dragType;
        }

        public void OnMouseDown(MouseEventArgs e)
        {
            // Records the screen point that IsOutsideDragArea measures from, selects the
            // appointment, lets the schedule save any other open edit, and marks this drawer as
            // the pressed one.
            HideToolTip();
            IsMouseDown = true;
            mouseDownPoint = Cursor.Position;
            schedule.SelectOnMouseDown(appointment);
            schedule.SaveOtherEdit(this);
            schedule.pressedDrawer = this;
        }

        /// <summary>
        /// Places clocks only if at least 50 px remain for text. Both clocks fit in a 33 px area
        /// when Width - 36 &gt;= 50 (86 px or more). Only the start clock fits in 18 px when Width
        /// - 18 &gt;= 50 (68 to 85 px), and none below that. The end clock sits at Left + 19.
        /// Returns the area used, or Rectangle.Empty.
        /// </summary>
        internal Rectangle DrawClocks(Graphics g, Rectangle bounds, bool centerVertically)
        {
            Rectangle result = Rectangle.Empty;
            if (bounds.Width - 36 >= 50)
            {
                result = new Rectangle(bounds.Left + 1, bounds.Top, 33, bounds.Height);
                DrawClock(g, false, result, centerVertically);
                DrawClock(g, true, result, centerVertically);
            }
            else
            {
                if (bounds.Width - 18 >= 50)
                {
                    result = new Rectangle(bounds.Left + 1, bounds.Top, 18, bounds.Height);
                    DrawClock(g, false, result, centerVertically);
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the time at the start of a bar and returns bounds shortened by its width. It uses
        /// the full start-end range if 50 px of Bounds remain, else the start time alone, else
        /// nothing (width 0). Example: Bounds 120 px wide and a range 80 px wide leave 40 &lt; 50;
        /// a 35 px start time leaves 85 &gt;= 50, so it is drawn and the text starts 35 px in.
        /// </summary>
        internal Rectangle DrawTimeText(Graphics g, Rectangle bounds)
        {
            TextDrawingHelper renderer = new TextDrawingHelper(!useCompatibleTextRendering);
            renderer.SetAlignment(StringAlignment.Near);
            renderer.SetLineAlignment(StringAlignment.Center);
            string startText;
            string text;
            // TwentyFourHours formats with one custom string and no culture argument. The other
            // case formats with another string and Application.CurrentCulture.
            if (schedule.TimeFormat == TimeFormat.TwentyFourHours)
            {
                startText = appointment.startTime.ToString(global::a.bck("ᒎᒱᒣᓖᓖ"));
                text = startText + global::a.bck("ᒖ") + appointment.endTime.ToString(global::a.bck("ᒎᒱᒣᓖᓖ"));
            }
            else
            {
                startText = appointment.startTime.ToString(global::a.bck("ᓝ"), System.Windows.Forms.Application.CurrentCulture);
                text = startText + global::a.bck("ᒉ") + appointment.endTime.ToString(global::a.bck("ᓝ"), System.Windows.Forms.Application.CurrentCulture);
            }
            Font font = FormatStyle.ResolveFont(TextFont);
            int textWidth;
            SizeF size = renderer.MeasureString(g, text, font, 0);
            textWidth = (int) size.Width;
            if (Bounds.Width - textWidth >= 50)
            {
                renderer.DrawString(g, text, bounds, font, FormatStyle.GetForeColor(schedule._ControlTextColor));
            }
            else
            {
                textWidth = (int) renderer.MeasureString(g, startText, font, 0).Width;
                if (Bounds.Width - textWidth >= 50)
                {
                    renderer.DrawString(g, startText, bounds, font, FormatStyle.GetForeColor(schedule._ControlTextColor));
                }
                else
                {
                    textWidth = 0;
                }
            }
            bounds.Width -= textWidth;
            bounds.X += textWidth;
            renderer.DisposeFormat();
            return bounds;
        }

        /// <summary>
        /// Uses the same two formats as DrawTimeText, chosen by schedule.TimeFormat.
        /// </summary>
        private string FormatTime(DateTime time)
        {
            if (schedule.TimeFormat == TimeFormat.TwentyFourHours)
            {
                return time.ToString(global::a.bck("ᒎᒱᒣᓖᓖ"));
            }
            return time.ToString(global::a.bck("ᓝ"), System.Windows.Forms.Application.CurrentCulture);
        }

        /// <summary>
        /// Time text for VisualStyle.Office2007 content. Items under a day follow DrawTimeText's
        /// rule against 50 px of Bounds: the range, else the start only, else nothing. Longer items
        /// may show a start time at the left and an end time at the right, drawn only if both fit
        /// with 50 px to spare; the returned bounds then lose both widths.
        /// </summary>
        internal Rectangle DrawOffice2007TimeText(Graphics g, Rectangle bounds)
        {
            TextDrawingHelper renderer = new TextDrawingHelper(!useCompatibleTextRendering);
            renderer.SetAlignment(StringAlignment.Near);
            renderer.SetLineAlignment(StringAlignment.Center);
            string text = "";
            string text2 = "";
            int textWidth = 0;
            if (appointment.Duration.TotalDays < 1.0)
            {
                text = FormatTime(appointment.StartTime);
                text2 = text + global::a.bck("ᒖ") + FormatTime(appointment.EndTime);
                Font font = FormatStyle.ResolveFont(TextFont);
                SizeF size = renderer.MeasureString(g, text2, font, 0);
                textWidth = (int) size.Width;
                if (Bounds.Width - textWidth >= 50)
                {
                    renderer.DrawString(g, text2, bounds, font, FormatStyle.GetForeColor(schedule._ControlTextColor));
                }
                else
                {
                    SizeF startSize = renderer.MeasureString(g, text, font, 0);
                    textWidth = (int) startSize.Width;
                    if (Bounds.Width - textWidth >= 50)
                    {
                        renderer.DrawString(g, text, bounds, font, FormatStyle.GetForeColor(schedule._ControlTextColor));
                    }
                    else
                    {
                        textWidth = 0;
                    }
                }
                bounds.Width -= textWidth;
                bounds.X += textWidth;
            }
            else
            {
                // A visible start shows its time only when it is not midnight. A hidden start
                // shows schedule.FromText and the start formatted with another custom string. The
                // end follows the same rule with ToText.
                if (showStart)
                {
                    if (appointment.StartTime.TimeOfDay != TimeSpan.Zero)
                    {
                        text = FormatTime(appointment.StartTime);
                    }
                }
                else
                {
                    text = schedule.FromText + global::a.bck("ᒉ") + appointment.StartTime.ToString(global::a.bck("ᒶᒶᒶᒉᓍᓍ"));
                }
                if (showEnd)
                {
                    if (appointment.EndTime.TimeOfDay != TimeSpan.Zero)
                    {
                        text2 = FormatTime(appointment.EndTime);
                    }
                }
                else
                {
                    text2 = schedule.ToText + global::a.bck("ᒉ") + appointment.EndTime.ToString(global::a.bck("ᒶᒶᒶᒉᓍᓍ"));
                }
                Font font = FormatStyle.ResolveFont(TextFont);
                int startWidth = 0;
                int endWidth = 0;
                if (text.Length > 0)
                {
                    SizeF startSize = renderer.MeasureString(g, text, font, 0);
                    startWidth = (int) startSize.Width;
                }
                if (text2.Length > 0)
                {
                    endWidth = (int) renderer.MeasureString(g, text2, font, 0).Width;
                }
                if (Bounds.Width - startWidth - endWidth >= 50)
                {
                    renderer.DrawString(g, text, bounds, font, FormatStyle.GetForeColor(schedule._ControlTextColor));
                    renderer.SetAlignment(StringAlignment.Far);
                    renderer.DrawString(g, text2, bounds, font, FormatStyle.GetForeColor(schedule._ControlTextColor));
                    renderer.SetAlignment(StringAlignment.Near);
                    bounds.X += startWidth;
                    bounds.Width -= endWidth + startWidth;
                }
            }
            renderer.DisposeFormat();
            return bounds;
        }

        /// <summary>
        /// Editor rectangle for bar items that show time text, mirroring DrawTimeText's choice:
        /// after the range or after the start time, with a 2 px gap, or over the full inner area
        /// when neither leaves 50 px. It measures in TextFont with the non-24-hour format whatever
        /// TimeFormat is set. Example: Bounds 120 px wide and a 35 px start time give X = Left + 37
        /// and width 82.
        /// </summary>
        private Rectangle GetEditBounds(Graphics g)
        {
            TextDrawingHelper renderer = new TextDrawingHelper(!useCompatibleTextRendering);
            renderer.SetWrap(false);
            Rectangle result = Rectangle.Empty;
            string startText = appointment.startTime.ToString(global::a.bck("ᓝ"), System.Windows.Forms.Application.CurrentCulture);
            string text = startText + global::a.bck("ᒉ") + appointment.endTime.ToString(global::a.bck("ᓝ"), System.Windows.Forms.Application.CurrentCulture);
            SizeF size = renderer.MeasureString(g, text, TextFont, 0);
            int textWidth = (int) size.Width;

            if (Bounds.Width - textWidth < 50)
            {
                textWidth = (int) renderer.MeasureString(g, startText, TextFont, 0).Width;
            }
            if (Bounds.Width - textWidth < 50)
            {
                result = new Rectangle(Bounds.Left + 1, Bounds.Top + 1, Bounds.Width - 2, Bounds.Height - 2);
            }
            else
            {
                result = new Rectangle(Bounds.Left + textWidth + 2, Bounds.Top + 1, Bounds.Width - textWidth - 3, Bounds.Height - 2);
            }
            renderer.DisposeFormat();
            return result;
        }

        /// <summary>
        /// Places the in-place editor over the text area used by the matching drawing path, so the
        /// editor covers the drawn text.
        /// </summary>
        internal void SetEditorBounds(Graphics g, AppointmentTextEditor editor)
        {
            if (schedule.VisualStyle == VisualStyle.Office2007)
            {
                Rectangle bounds = Bounds;
                if (view == ScheduleView.WorkWeek && !allDay)
                {
                    // Matches DrawWorkWeekContent's 5 px shift and padding; the padding test uses
                    // the editor's font height.
                    if (appointment.Duration.TotalMinutes < schedule.MinuteInterval)
                    {
                        bounds.X += 5;
                        bounds.Width -= 5;
                    }
                    else if (!appointment.BorderColor.IsEmpty && appointment.BorderColor != Color.Blue)
                    {
                        bounds.X += 5;
                        bounds.Width -= 5;
                    }
                    bounds.Inflate(-4, -2);
                    if (RowHeight - 4 > editor.textBox.Font.Height)
                    {
                        bounds.Inflate(0, -2);
                    }
                }
                else
                {
                    bounds.Inflate(-4, -2);
                }
                editor.Bounds = bounds;
                // Editor alignment is Near, except for items of a day or more, which follow
                // AllDayEventsAlignment. Near maps to Left, Center to Center and Far to Right.
                StringAlignment alignment = StringAlignment.Near;
                if (appointment.Duration.TotalDays >= 1.0)
                {
                    alignment = schedule.AllDayEventsAlignment;
                }
                switch (alignment)
                {
                    case StringAlignment.Center:
                        editor.textBox.TextAlign = HorizontalAlignment.Center;
                        return;
                    case StringAlignment.Near:
                        editor.textBox.TextAlign = HorizontalAlignment.Left;
                        return;
                    case StringAlignment.Far:
                        editor.textBox.TextAlign = HorizontalAlignment.Right;
                        return;
                    default:
                        return;
                }
            }
            else
            {
                if (view == ScheduleView.WorkWeek)
                {
                    // Work-week editor: to the right of the 6 px time bar, vertically aligned with
                    // contentBounds.
                    editor.Bounds = new Rectangle(Bounds.Left + 6, contentBounds.Top,
                                                  Bounds.Width - 7, contentBounds.Height);
                    return;
                }
                if (SpansMultipleDays || OmitTimeText)
                {
                    if (schedule.ClockStyle == ClockStyle.None)
                    {
                        // No clocks: the editor sits 1 px inside Bounds and stretches 1 px further
                        // on a side whose start or end is hidden, since DrawBorders draws no line
                        // there.
                        Rectangle bounds2 = new Rectangle(Bounds.Left + 1, Bounds.Top + 1,
                                                          Bounds.Width - 2, Bounds.Height - 2);
                        if (!showStart)
                        {
                            bounds2.X--;
                            bounds2.Width++;
                        }
                        if (!showEnd)
                        {
                            bounds2.Width++;
                        }
                        editor.Bounds = bounds2;
                        return;
                    }
                    if (SpansMultipleDays)
                    {
                        Rectangle bounds3 = new Rectangle(Bounds.Left + 1, Bounds.Top + 1,
                                                          Bounds.Width - 2, Bounds.Height - 2);
                        if (!showStart)
                        {
                            bounds3.X--;
                            bounds3.Width++;
                        }
                        if (!showEnd)
                        {
                            bounds3.Width++;
                        }
                        editor.Bounds = bounds3;
                        return;
                    }
                    // Single-day clocks: the editor skips 38 px for two clocks or 20 px for one.
                    // Testing the 2 px narrower rectangle against 48 matches DrawClocks testing
                    // Bounds against 50, because Width - 2 - 36 >= 48 is the same as Width - 36 >=
                    // 50.
                    Rectangle bounds4 = new Rectangle(Bounds.Left + 1, Bounds.Top + 1,
                                                      Bounds.Width - 2, Bounds.Height - 2);
                    if (bounds4.Width - 36 >= 48)
                    {
                        bounds4.X += 38;
                        bounds4.Width -= 38;
                    }
                    else
                    {
                        if (bounds4.Width - 18 >= 48)
                        {
                            bounds4.X += 20;
                            bounds4.Width -= 20;
                        }
                    }
                    editor.Bounds = bounds4;
                    return;
                }
                else
                {
                    editor.Bounds = GetEditBounds(g);
                }
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Fires once: the timer stops itself, then the schedule's editor opens with the
            // appointment's current text.
            if (editTimer != null)
            {
                editTimer.Stop();
            }
            if (schedule != null && appointment != null)
            {
                schedule.ShowTextEditor(this, appointment.Text);
            }
        }
    }
}
