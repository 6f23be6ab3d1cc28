/*
 * Shows one or more month blocks in a popup control, measures their layout from the font, and
 * turns mouse and key input into a selected date or date range. To drop down, a(Rectangle, owner)
 * measures the template month (e), sizes the control with its button strip (i), places it on the
 * screen and shows it. f and q close it, hand focus back to the saved handle and tell the owner
 * whether the choice was cancelled. firstMonth anchors what is shown: CreateMonths rebuilds the
 * months array when the row or column count changes, and UpdateMonths gives each block a
 * consecutive month and recomputes the visible range. selectedDate with noDate holds a single pick
 * and selection holds a range, and painting reads both. A 150 ms timer repeats scrolling while an
 * arrow is held down, and a 20 ms one-shot timer repeats a focus call after some clicks.
 */
using System;
using System.Drawing;
using Janus.Windows.GridEX.Internal;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	/// <summary>
	/// Summary description for MonthCalendarControl.
	/// </summary>
	internal class MonthCalendarControl : System.Windows.Forms.Control
	{
		/// <summary>
		/// Indexed [row, column]. It starts empty, so the first CreateMonths call sees a size
		/// mismatch and builds it.
		/// </summary>
		private CalendarMonthLayout[,] months = new CalendarMonthLayout[0, 0];
		/// <summary>
		/// Built in UpdateMonths from the first and last month blocks. MonthOf and DayOf return
		/// null for dates outside it.
		/// </summary>
		private DateRange visibleRange;
		/// <summary>
		/// Supplies the colors, brushes and border helpers used in painting. e reads visual
		/// settings from it only when it is not null.
		/// </summary>
		internal ControlStyle controlStyle;
		/// <summary>
		/// While an arrow is held, fires every 150 ms and scrolls by scrollMonths. Mouse-up
		/// disables it.
		/// </summary>
		private System.Windows.Forms.Timer scrollTimer;
		private MonthListPopup monthPopup;
		/// <summary>
		/// One measured month block. Its size decides the column and row counts and the hit-test
		/// cells, and its bounds are copied into every block in months.
		/// </summary>
		private CalendarMonthLayout templateMonth;
		/// <summary>
		/// A clone of the font, used to measure header height and button text. The Font setter
		/// replaces it.
		/// </summary>
		internal Font fontClone;
		internal Color byt;
		/// <summary>
		/// True from a mouse-down on a day in Range style until the next mouse-up. While it is
		/// true, mouse moves stretch the selection from rangeAnchor.
		/// </summary>
		private bool isRangeSelecting;
		/// <summary>
		/// True only while dropped down. f does nothing while it is false, and a mouse-down outside
		/// the client area closes the popup only while it is true.
		/// </summary>
		protected bool isDroppedDown = false;
		private DrawingStyle visualSettings;
		/// <summary>
		/// Layout metrics filled by e. columnCount and rowCount are set by h or forced to 1 by i.
		/// </summary>
		private int headerHeight, dayWidth, dayHeight, monthMargin, columnCount, rowCount;
		/// <summary>
		/// Left and right scroll-arrow hit areas. They are placed when CreateMonths rebuilds the
		/// months array.
		/// </summary>
		private System.Drawing.Rectangle[] scrollButtons = new System.Drawing.Rectangle[2];
		private DayOfWeekAbbreviationEnum dayAbbreviation;
		private string[] dayNames = new string[7];
		private System.Drawing.Rectangle buttonsArea;
		/// <summary>
		/// Default means the first weekday comes from the culture in LoadDayNames.
		/// </summary>
		private DaysOfWeekEnum firstDayOfWeek = DaysOfWeekEnum.Default;
		ButtonDrawState todayButton, noneButton;
		/// <summary>
		/// Kept between mouse-down and mouse-up so that a release acts only on the button that was
		/// pressed.
		/// </summary>
		bool todayPressed, nonePressed;

		/// <summary>
		/// Always set to day 1 of a month by a(DateTime). Before that it holds the current date and
		/// time.
		/// </summary>
		private System.DateTime firstMonth;
		/// <summary>
		/// Signed step applied on each scroll; negative for the left arrow.
		/// </summary>
		private int scrollMonths;
		private int scrollStep = 1;
		/// <summary>
		/// Index of the block whose header opened the month popup. a(object) subtracts it so that
		/// block shows the picked month.
		/// </summary>
		private int popupMonthIndex;
		private System.Drawing.Font boldFont;
		private SelectionStyleEnum selectionStyle;
		/// <summary>
		/// With noDate true, l returns null even though this field still holds a value.
		/// </summary>
		private DateTime selectedDate = DateTime.Today;
		private bool noDate = true;

		private Color todayBorderColor = Color.DarkRed;
		private bool showTodayBorder = true;

		// Selection

		private object rangeAnchor;
		/// <summary>
		/// Range selection. Each end may be null until a(DateRange) fills it from the other end.
		/// </summary>
		private DateRange selection = new DateRange(DateTime.Today, DateTime.Today);
		private Color selectionBackColor = SystemColors.Highlight;
		private Color selectionForeColor = SystemColors.HighlightText;
		/// <summary>
		/// Upper limit on the span of a range that a(DateRange) accepts before it trims the range.
		/// </summary>
		private int maxSelectionDays = 7;
		/// <summary>
		/// The ampersand marks the mnemonic. An empty string hides the button, because i checks the
		/// length.
		/// </summary>
		string todayText = "&Today";
		string noneText = "&None";

		/// <summary>
		/// Told once about the close and then cleared in f.
		/// </summary>
		private IDropListOwner dropOwner;

		private GridEXFormatStyle selectedFormatStyle;
		/// <summary>
		/// Handle returned by UnsafeNativeMethods.a when dropping down; q hands it back and resets this field.
		/// </summary>
		private IntPtr previousFocus = IntPtr.Zero;
		private System.Windows.Forms.Timer refocusTimer;

		/// <summary>
		/// Enables double buffering and opaque user painting. OnPaint fills the whole client area
		/// itself, so the background is never erased separately.
		/// </summary>
		internal MonthCalendarControl()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);

			// Resources come first: they create templateMonth and the fonts that later measuring
			// relies on.
			this.InitializeResources();
			this.InitializeComponent();

			this.SetStyle(ControlStyles.Opaque, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}
		/// <summary>
		/// Creates the hidden month popup, linked back to this control, and the scroll timer with
		/// its tick handler.
		/// </summary>
		void InitializeComponent()
		{
			this.monthPopup = new MonthListPopup();
			this.monthPopup.owner = this;

			scrollTimer = new System.Windows.Forms.Timer();

			this.monthPopup.Visible = false;
			this.monthPopup.Location = new System.Drawing.Point(7, 34);
			this.monthPopup.TabIndex = 0;
			this.monthPopup.Size = new System.Drawing.Size(0, 0);
			scrollTimer.Interval = 150;
			scrollTimer.Tick += new EventHandler(ScrollTimer_Tick);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Text = "MonthCalendarControl";
		}
		/// <summary>
		/// Tick handler for the scroll timer. Each tick moves from the current firstMonth by
		/// scrollMonths, so holding the left arrow from March shows February, then January. An
		/// exception from AddMonths past the DateTime range is swallowed, so scrolling just stops
		/// at that limit.
		/// </summary>
		protected void ScrollTimer_Tick(object sender, System.EventArgs e)
		{
			try
			{
				this.SetFirstMonth(this.firstMonth.AddMonths(this.scrollMonths));
			}
			catch
			{
			}
		}
		/// <summary>
		/// Builds the template month and day names, then the cloned and bold fonts from the current
		/// Font.
		/// </summary>
		void InitializeResources()
		{
            this.templateMonth = new CalendarMonthLayout();
            this.LoadDayNames();
			this.firstMonth = System.DateTime.Now;
			this.fontClone = (System.Drawing.Font)this.Font.Clone();
			this.byt = System.Drawing.SystemColors.GrayText;

			// Initializing System Resources
			// Creating the fonts
			if( this.boldFont == null )
				this.boldFont = new Font(this.Font, FontStyle.Bold);
		}
		/// <summary>
		/// Handles a pending Today or None press first. Otherwise it ends any scroll or drag, and a
		/// release over a day cell commits.
		/// </summary>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				base.OnMouseUp (e);

				// check if mouse is up on Today Region
				if (todayPressed)
				{
					// Today is selected only when the release is still inside the button; a
					// release elsewhere only repeats the focus call.
					this.SetTodayPressed(false);
					if (this.todayButton.awn.Contains(e.X, e.Y))
						SelectToday();
					else
						JNSCK.SetCapture(this, true);

					todayPressed = false;
					StartRefocusTimer();

					return;
				}

				// check if mouse is up on None Region
				if (nonePressed)
				{
					SetNonePressed(false);
					if (this.noneButton.awn.Contains(e.X, e.Y))
						SelectNone();
					nonePressed = false;
					StartRefocusTimer();

					return;
				}

				// Stopped for every other release, so held-arrow scrolling and range dragging
				// always end here.
				scrollTimer.Enabled = false;
				isRangeSelecting = false;
				rangeAnchor = null;

				if (this.ClientRectangle.Contains(e.X, e.Y))
				{
					// A release on a day commits through f(false). A release on empty area queues
					// the focus call instead.
					CalendarDayCell day = this.DayAt(e.X, e.Y);
					if (day != null)
						CloseDropDown(false);
					else
						StartRefocusTimer();
				}
			}
			catch
			{
			}

		}
		/// <summary>
		/// c sets the date and clears noDate; f(false) then closes as a commit.
		/// </summary>
		void SelectToday()
		{
			this.c(DateTime.Now.Date);
			this.CloseDropDown(false);
		}
		/// <summary>
		/// Commits with noDate set, so l returns null to the owner.
		/// </summary>
		void SelectNone()
		{
			this.noDate = true;
			this.CloseDropDown(false);
		}
		/// <summary>
		/// Checked in priority order: a pressed Today, a pressed None, range dragging, and hover
		/// only while no mouse button is held.
		/// </summary>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				base.OnMouseMove (e);

				if (this.todayPressed)
					this.SetTodayPressed(this.todayButton.awn.Contains(e.X, e.Y));
				else if (this.nonePressed)
					this.SetNonePressed(this.noneButton.awn.Contains(e.X, e.Y));
				else if (this.isRangeSelecting)
				{
					CalendarDayCell day = this.DayAt(e.X, e.Y);
					if (day != null)
						this.a(new DateRange(this.rangeAnchor, day.Day));
				}
				else if (e.Button == MouseButtons.None)
				{
					this.SetTodayHot(this.todayButton.awn.Contains(e.X, e.Y));
					this.SetNoneHot(this.noneButton.awn.Contains(e.X, e.Y));
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Clears pressed states, so a release after coming back in does not fire a button.
		/// </summary>
		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave (e);


			// Mouse Leave From "Today"
			SetTodayHot(false);
			SetTodayPressed(false);
			todayPressed = false;

			// Mouse Leave From "None"
			SetNonePressed(false);
			SetNonePressed(false);
			nonePressed = false;
		}
		/// <summary>
		/// Hit tests run in this order: outside the client area while dropped, scroll arrows, month
		/// header, day cell, then the Today and None buttons. The first match returns.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				base.OnMouseDown (e);

				if (this.isDroppedDown && !this.ClientRectangle.Contains(e.X, e.Y))
				{
					// A click outside the control while it is dropped closes it as cancelled.
					JNSCK.SetCapture(this, false);
					this.CloseDropDown(true);
					return;
				}

				for( int buttonIndex = 0 ; buttonIndex < 2; buttonIndex++ )
				{
					if (this.scrollButtons[buttonIndex].Contains(e.X, e.Y))
					{
						// With scrollStep 1, the left arrow sets scrollMonths to -1. The first
						// scroll happens at once, and the timer repeats it until mouse-up.
						int step = this.scrollStep;

						if( buttonIndex == 0 )
							this.scrollMonths = -step;
						else
							this.scrollMonths = step;
						try
						{
							this.SetFirstMonth (this.firstMonth.AddMonths(scrollMonths));
						}
						catch{}
					
						this.scrollTimer.Enabled = true;

						return;					
					}
				}

				// Select a day
				CalendarMonthLayout cal = this.MonthHeaderAt(e.X, e.Y);
				if (cal != null)
				{
					// Saved so a(object) can shift the picked month back to the first block.
					this.popupMonthIndex = cal.Index;

					// Dropping down the month list
					Rectangle next = cal.CalendarRenderInfo.awn;
					// The same inset as MonthHeaderAt, so the popup opens over the header area
					// that was hit.
					next.Inflate(-12, -1);
					Point location = next.Location;
					location = this.PointToScreen(location);

					monthPopup.BackColor = this.controlStyle.WindowColor;
					monthPopup.ForeColor = this.controlStyle.WindowTextColor;
					monthPopup.Font = this.Font ;

					this.monthPopup.SelectedValue = new DateTime (cal.YearShown, cal.MonthShown, 1) ;
				
					this.monthPopup.selectedBackColor = SystemColors.Highlight;
					this.monthPopup.selectedForeColor = SystemColors.HighlightText ;

					// The selection style's colors are used, with fallbacks: an empty or fully
					// transparent back color becomes Highlight. An empty fore color becomes
					// HighlightText on Highlight, otherwise WindowText.
					Color _backColor = this.selectedFormatStyle.BackColor;
					this.monthPopup.selectedBackColor = _backColor;
					if (_backColor.IsEmpty || _backColor.A == 0)
						this.monthPopup.selectedBackColor = SystemColors.Highlight;
					Color _foreColor = this.selectedFormatStyle.ForeColor;
					this.monthPopup.selectedForeColor = _foreColor;
					if (_foreColor.IsEmpty)
					{
						if (monthPopup.selectedBackColor == SystemColors.Highlight)
							this.monthPopup.selectedForeColor = SystemColors.HighlightText;
						else
							this.monthPopup.selectedForeColor = SystemColors.WindowText;
					}

					this.monthPopup.ShowPopup(location, next.Size, (DateTime)this.monthPopup.SelectedValue, !visualSettings.CompatibleTextRendering);
					return;
				}

				// What a day click does depends on the selection style: Free does nothing, Single
				// selects at once, and Range starts a drag anchored at the clicked day.
				CalendarDayCell result = this.DayAt(e.X, e.Y);
				if (result != null)
				{
					switch (this.selectionStyle)
					{
						case (SelectionStyleEnum.Free ):
							break;
						case (SelectionStyleEnum.Single ):
							this.c(result.Day);
							break;
						case (SelectionStyleEnum.Range):
							rangeAnchor = result.Day;
							this.a(new DateRange(result.Day, result.Day));
							this.isRangeSelecting = true;
							break;
					}
					return;
				}

				this.SetTodayHot(false);
				this.SetNoneHot(false);
				// A press only marks the button; the action runs on mouse-up in OnMouseUp.
				if (this.todayButton.awn.Contains(e.X, e.Y))
				{
					this.SetTodayPressed(true);
					this.todayPressed = true;
				} // End of Today Button
				else
					if (this.noneButton.awn.Contains(e.X, e.Y))// None Button
				{
					this.SetNonePressed(true);
					this.nonePressed = true;
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Finds the block from the template size, then asks that block for the cell. For example,
		/// with 180x150 blocks the point (370, 20) gives row 0, column 2. Coordinates beyond the
		/// last row or column, and any exception, return null.
		/// </summary>
		CalendarDayCell DayAt(int x, int y)
		{
			try
			{
				int row = y / this.templateMonth.CSize.Height;
				int column = x / this.templateMonth.CSize.Width;

				if (row > this.rowCount - 1 || column > this.columnCount - 1)
					return null;

				CalendarMonthLayout month = this.months[row, column];
				return month.GetDayRectByMousePoint(x, y);
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// The border is painted after the body so it stays on top.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			this.PaintCalendar(pe.Graphics);
            this.PaintBorder(pe.Graphics);
		}

		/// <summary>
		/// With a non-standard visual style or the themed flag, it draws a single-line border in
		/// the ControlBorder color. Otherwise it draws a flat border from controlStyle.
		/// </summary>
		private void PaintBorder(Graphics graphics)
		{
			DrawingStyle knsdp = this.visualSettings;

			Rectangle rectangle = this.ClientRectangle;
			if (knsdp != null && knsdp.IsOfficeStyle)
			{
				// Border
				Pen pen = new Pen(knsdp.ColorTable.GetColor(GridColors.ControlBorder));
				rectangle = Janus.Windows.GridEX.Internal.JNSCK.DrawBackground(graphics, pen, rectangle);

				// Clean up
				pen.Dispose();
				return;
			}
			else if (knsdp != null && knsdp.IsThemed)
			{
				Pen pen = new Pen(knsdp.ColorTable.GetColor(GridColors.ControlBorder));
				Janus.Windows.GridEX.Internal.JNSCK.DrawBackground(graphics, pen, rectangle);

				// Clean up
				pen.Dispose();
				return;
			}

            Janus.Windows.GridEX.Internal.JNSCK.DrawBorder(graphics, this.controlStyle, rectangle, BorderStyle.Flat);
		}
		void PaintCalendar(Graphics graphics)
		{
			// Runs first, so the months array matches the current row and column counts before
			// painting.
			this.CreateMonths(false);
			System.Drawing.Rectangle clientRect = this.ClientRectangle;
			using (SolidBrush background = new SolidBrush(this.controlStyle.WindowColor))
			{
				graphics.FillRectangle(background, clientRect);
			}

			if (this.columnCount > 0 && this.rowCount > 0)
			{
                // Header and days are painted for the block at [0, 0].
                CalendarMonthLayout cal = this.months[0, 0];
				this.PaintMonthHeader(graphics, cal);
				this.PaintDays(graphics, cal);

				// A separator goes 2 px below the bottom of week row 5, from column 0 to column 6.
				Rectangle rec = cal.GetDayRect(5, 0).Bounds;
				int _bottom = rec.Bottom + 2;

				Rectangle _left_rec = cal.GetDayRect(5, 0).Bounds;
				int _left = _left_rec.X;
				
				int _right = cal.GetDayRect(5, 6).Bounds.Right;
				if (this.visualSettings.IsThemed)
				{
					Pen pen = new Pen(this.visualSettings.ColorTable.GetColor(GridColors.Gridline));
					graphics.DrawLine(pen, _left, _bottom, _right, _bottom);
					pen.Dispose();
				}
				else
					graphics.DrawLine(this.controlStyle.GetPen3(), _left, _bottom, _right, _bottom);
			}

			Janus.Windows.GridEX.EditControls.EditButtonPainter knseo = new Janus.Windows.GridEX.EditControls.EditButtonPainter(this.visualSettings, this.controlStyle);

			// Buttons are drawn only when i has marked them visible by their text being non-empty.
			if (this.todayButton.c)
				knseo.a(graphics, this.todayButton.awn, this.Font, this.todayText, this.todayButton.awo, this.todayButton.b, this.RightToLeft == RightToLeft.Yes);
			if (this.noneButton.c)
				knseo.a(graphics, this.noneButton.awn, this.Font, this.noneText, this.noneButton.awo, this.noneButton.b, this.RightToLeft == RightToLeft.Yes);
		}
		/// <summary>
		/// The header background comes from one of three paths: a solid gradient color, the themed
		/// column-header painter, or controlStyle. Scroll arrows are then drawn in squares as tall as the
		/// header at each end.
		/// </summary>
		void PaintMonthHeader(Graphics graphics, CalendarMonthLayout month)
		{
			Rectangle rec = month.CalendarRenderInfo.awn;
			Janus.Windows.GridEX.Internal.TextFormat stringFormat = new Janus.Windows.GridEX.Internal.TextFormat(!this.visualSettings.CompatibleTextRendering);
			stringFormat.Alignment = StringAlignment.Center;

			if (visualSettings.IsOfficeStyle)
			{
				Brush brush1 = new SolidBrush(visualSettings.ColorTable.GetColor(GridColors.HeaderGradient));
				graphics.FillRectangle(brush1, rec);
				brush1.Dispose();
				stringFormat.DrawText(graphics, month.MonthName, rec, Font, this.visualSettings.ColorTable.GetColor(GridColors.HeaderText));
			}
			else if (visualSettings.IsThemed)
				this.PaintThemedHeader(graphics, month, month.CalendarRenderInfo.awn);
			else
			{
				this.controlStyle.DrawButton(graphics, rec, month.CalendarRenderInfo.b, month.CalendarRenderInfo.awo);
				stringFormat.DrawText(graphics, month.MonthName, rec, Font, this.controlStyle.ControlTextColor);
			}

			Rectangle rectangle = new Rectangle(rec.Left, rec.Top, rec.Height, rec.Height);
			this.controlStyle.DrawArrowRTL(graphics, rectangle, -1, month.CalendarRenderInfo.awo, month.CalendarRenderInfo.d);
			rectangle = new Rectangle(rec.Right - rec.Height, rec.Top, rec.Height, rec.Height);
			this.controlStyle.DrawArrowRTL(graphics, rectangle, 1, month.CalendarRenderInfo.awo, month.CalendarRenderInfo.d);
			stringFormat.Dispose();
		}
		/// <summary>
		/// Each header is inset 12 px at the sides and 1 px at top and bottom, so clicks at the
		/// header edges do not count as header hits.
		/// </summary>
		CalendarMonthLayout MonthHeaderAt(int x, int y)
		{
			for (int i = 0; i < this.rowCount; i++)
			{
				for (int j = 0; j < this.columnCount; j++)
				{
                    CalendarMonthLayout cal = this.months[i, j];

					Rectangle rec = cal.CalendarRenderInfo.awn;
					rec.Inflate(-12, -1);

					if (rec.Contains(x, y))
						return cal;
				}
			}
			return null;
		}
		/// <summary>
		/// Draws the weekday-name row with an underline, then a 6 by 7 grid of day cells. The grid
		/// shows highlight, bold text and the today border.
		/// </summary>
		void PaintDays(Graphics graphics, CalendarMonthLayout month)
		{
			Janus.Windows.GridEX.Internal.TextFormat stringFormat = new Janus.Windows.GridEX.Internal.TextFormat(!this.visualSettings.CompatibleTextRendering);
			stringFormat.Alignment = StringAlignment.Far;

			Pen pen1;
			if (visualSettings.VisualStyle == VisualStyle.Standard && !visualSettings.IsThemed)
				pen1 = this.controlStyle.GetPen3();
			else
				pen1 = new System.Drawing.Pen(visualSettings.ColorTable.GetColor(GridColors.Gridline));

			Rectangle rec;

			// Painting the day names
			for (int i = 0; i < 7; i++)
			{
				CalendarDayCell result = month.GetWeekRect(i);
				rec = result.Bounds;
                rec.Height -= 1;
				graphics.DrawLine(pen1, rec.Left, rec.Bottom, rec.Right, rec.Bottom);
				stringFormat.DrawText(graphics, this.dayNames[i], rec, this.Font, this.controlStyle.WindowTextColor);
			}
			// Disposed only when created here; the shared pen from controlStyle is left alone.
			if (pen1 != this.controlStyle.GetPen3())
				pen1.Dispose();

			Brush brush1;
			Brush brush4;

			System.Drawing.Font font1;
			bool flag;
			// Selection brushes come from the visual style's colors, or else from the selected
			// format style, with WindowTextColor when its fore color is empty.
			if (visualSettings.IsOfficeStyle)
			{
				brush1 = new SolidBrush(visualSettings.ColorTable.GetColor(Janus.Windows.GridEX.GridColors.PressedElementGradient));
				brush4 = new SolidBrush(visualSettings.ColorTable.GetColor(GridColors.ButtonText));
			}
			else
			{
				// Gets the Color For The Selected Items
				brush1 = new SolidBrush(GetSelectedFormatStyle().BackColor);

				// Gets the Color For The Selected Items' Fore Colors
				if (GetSelectedFormatStyle().ForeColor.IsEmpty)
					brush4 = new SolidBrush(this.controlStyle.WindowTextColor);
				else
					brush4 = new SolidBrush(GetSelectedFormatStyle().ForeColor);
			}

			Brush brush3;
			// the days of the shown month in the window text colour, the others grey
			Brush textBrush = new SolidBrush(this.controlStyle.WindowTextColor);

			// Painting the Days
			for (int i = 0; i < 6; i++)
			{
				for (int j = 0; j < 7; j++)
				{
					CalendarDayCell result = month.GetDayRect(i, j);

					rec = result.Bounds;

					// Single style compares each cell with selectedDate. Other styles use the
					// per-day flag that a(DateRange) sets.
					if (this.selectionStyle == SelectionStyleEnum.Single)
					{
						if (result.Day == selectedDate)
							flag = true;
						else
							flag = false;
					}
					else
						flag = result.Selected;

					// A cell whose b() is false gets neither highlight nor text.
					if (flag && result.Visible)
					{
						graphics.FillRectangle(brush1, rec);
						brush3 = brush4;
					}
					else
						if (result.Focusable)
						brush3 = SystemBrushes.GrayText;
					else
						brush3 = textBrush;

					if (result.Visible)
					{
						if (result.Focused)
							font1 = boldFont;
						else
							font1 = Font;

						// Drawing the Day String
						stringFormat.DrawText(graphics, result.Text, rec, font1, brush3);


						// Drawing the Rect around today
						if (showTodayBorder && result.Day == System.DateTime.Today)
						{
							Pen pen = new Pen(todayBorderColor);
							graphics.DrawRectangle(pen, rec);
							pen.Dispose();
							pen = null;
						}
					}
				}
			}

			// Clean up
			brush1.Dispose();
			brush4.Dispose();
			textBrush.Dispose();
			stringFormat.Dispose();
			stringFormat = null;
		}

		/// <summary>
		/// Builds a temporary column whose caption is the month text, with hot and pressed states
		/// copied from the header item. It paints it with the layout's column-header painter in
		/// background, adornment and foreground passes.
		/// </summary>
		void PaintThemedHeader(Graphics graphics, CalendarMonthLayout month, Rectangle bounds)
		{
			GridEXColumn column1 = new GridEXColumn();
			column1.Caption = month.MonthName;

			Janus.Windows.GridEX.Internal.LayoutItem col = new Janus.Windows.GridEX.Internal.LayoutItem(Janus.Windows.GridEX.Internal.LayoutItemType.ColumnHeader, null, column1, bounds);
			col.Hot = month.CalendarRenderInfo.b;
			col.Pressed = month.CalendarRenderInfo.awo;
			 
			GridEXFormatStyle headerFormat = new GridEXFormatStyle();
			headerFormat.TextAlignment = TextAlignment.Center;
			headerFormat.ForeColor = visualSettings.ColorTable.GetColor(GridColors.HeaderText);

			Janus.Windows.GridEX.Internal.Painter colPainter = this.controlStyle.Stylers.VisualStyler(col);

			colPainter.PaintBackground(graphics, col, headerFormat, bounds, false, false);
			colPainter.PaintAddornments(graphics, col, headerFormat, bounds);
			colPainter.PaintForeground(graphics, col, headerFormat, bounds, false, false);
		}

		/// <summary>
		/// Setting the font rebuilds the bold and cloned fonts before e measures with them, and
		/// then h refits the block grid to the new size.
		/// </summary>
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
				this.boldFont = new Font(base.Font, FontStyle.Bold);
				this.fontClone = (Font) value.Clone();
                this.e();
                this.h();
			}
		}

        /// <summary>
        /// Measures the layout. Header height is the cloned font's text height plus 6 (plus 8 with
        /// a non-standard visual style). Day width is a bold sample string's width plus 2, widened
        /// for long day names. The margin equals the day width, so a 20 px day gives a block 20*2 +
        /// 20*7 = 180 px wide. Exceptions are swallowed.
        /// </summary>
        protected internal void e()
		{
			if (this.IsDisposed || this.Disposing)
				return;

            this.LoadDayNames();

			try
			{
                if (controlStyle != null)
                    this.visualSettings = this.controlStyle.Stylers.EditControls;

				templateMonth = new CalendarMonthLayout();

				Graphics graphics = CreateGraphics();
				graphics.PageUnit = GraphicsUnit.Pixel;
				// Only the height of this sample is used.
				SizeF sizeF = graphics.MeasureString("ڱڱ", this.fontClone);
				this.headerHeight = (int)sizeF.Height;
				if (visualSettings != null && visualSettings.IsOfficeStyle)
					this.headerHeight += 8;
				else this.headerHeight += 6;

				// Getting the size of a day cell
				sizeF = graphics.MeasureString("ڱڱ", this.boldFont);
				this.dayWidth = (int)sizeF.Width + 2;
				this.dayHeight = (int)sizeF.Height + 3;
				for (int i = 0; i < 7; i++)
				{
					sizeF = graphics.MeasureString(this.dayNames[i], this.Font);
					
					if (((int) sizeF.Width) + 4 > this.dayWidth)
						this.dayWidth = (int) sizeF.Width + 4;
				}
				this.monthMargin = this.dayWidth;
				System.Drawing.Rectangle rc = new Rectangle(1, 1, this.monthMargin * 2 + this.dayWidth * 7, (int) this.headerHeight);
				
				if (visualSettings != null && this.visualSettings.IsOfficeStyle)
				{
					rc.Y += 4;
					rc.Height -= 4;
					rc.Inflate(-4, 0);
				}

				this.templateMonth.Bounds = rc;
				this.templateMonth.SetSizes(this.dayWidth, this.dayHeight, this.monthMargin, new System.Drawing.Point(0, 0));

				graphics.Dispose();
				graphics = null;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Compares the current culture name, case-insensitively, against a fixed list. A match
		/// makes LoadDayNames use the shortest day names.
		/// </summary>
		private bool IsPersianCulture()
		{
			string currentCulture = System.Windows.Forms.Application.CurrentCulture.Name;
		
			if ((String.Compare(currentCulture, "fa-IR", true) == 0) || 
				(String.Compare(currentCulture, "fa-AF", true) == 0))
				return true;
		
			if ((String.Compare(currentCulture, "fa-IN", true) == 0) || 
				(String.Compare(currentCulture, "fa-ZW", true) == 0))
				return true;
		
			if (String.Compare(currentCulture, "fa-FI", true) == 0)
				return true;
		
			if (String.Compare(currentCulture, "ar-QA", true) == 0)
				return true;
		
			return false;
		}	

		/// <summary>
		/// Fills dayNames starting at the chosen first weekday and wrapping from 7 to 0. With
		/// Monday (1) the order is 1 to 6, then 0. With the Default abbreviation, each name is cut
		/// to its first character, except for the listed cultures.
		/// </summary>
		void LoadDayNames()
		{
			bool isPersian = this.IsPersianCulture();
			
			int dayOfWeekId;
			string dayName;
			int _iCounter;

			System.Globalization.DateTimeFormatInfo dateFormatInfo = Janus.Windows.GridEX.Internal.JNSCK.CultureInfo.DateTimeFormat;
			if (this.firstDayOfWeek == DaysOfWeekEnum.Default)
				dayOfWeekId = (int) dateFormatInfo.FirstDayOfWeek;
			else
				dayOfWeekId = (int) this.firstDayOfWeek;
			for (_iCounter = 0; _iCounter < 7; _iCounter++)
			{
				if (dayOfWeekId == 7)
					dayOfWeekId = 0;
				dayName = dateFormatInfo.GetAbbreviatedDayName((DayOfWeek) dayOfWeekId);

				if (this.dayAbbreviation == DayOfWeekAbbreviationEnum.UseFirstLetter)
				{
					if (!isPersian)
						dayName = dayName.Substring (0, 1);
					else
						dayName = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetShortestDayName ((DayOfWeek) dayOfWeekId);
				}
				this.dayNames[_iCounter] = dayName;

				dayOfWeekId++;
			}
		}

        /// <summary>
        /// Fits as many blocks as the client area holds, at least one each way, then snaps the size
        /// to whole blocks. For example, 400x160 with 180x150 blocks gives 2 by 1 and a size of
        /// 360x150. It repaints only when the counts change.
        /// </summary>
        protected internal void h()
		{
			int _height;
			int _width;

			System.Drawing.Rectangle thisRect = this.ClientRectangle;

			Size s = this.templateMonth.CSize;

			_height = this.rowCount;
			_width = this.columnCount;
			this.columnCount = thisRect.Width / s.Width;
			if (this.columnCount == 0)
				this.columnCount = 1;
			this.rowCount = thisRect.Height / s.Height;
			if (this.rowCount == 0)
				this.rowCount = 1;

			if (_width != this.columnCount || _height != this.rowCount )
				this.Invalidate ();

			this.Size = new Size(s.Width*this.columnCount, s.Height*this.rowCount);
		}
		/// <summary>
		/// The setters for button pressed and hot states return early when nothing changes, so only
		/// a real change repaints the button.
		/// </summary>
		private void SetTodayPressed (bool pressed)
		{
			if (pressed == todayButton.awo)
				return;

			todayButton.awo = pressed;
			Invalidate (todayButton.awn);
		}
		private void SetNonePressed (bool pressed)
		{
			if (pressed == noneButton.awo)
				return;

			noneButton.awo = pressed;
			Invalidate (noneButton.awn);
		}
		private void SetTodayHot (bool hot)
		{
			if (hot == todayButton.b)
				return;

			todayButton.b = hot;
			Invalidate (todayButton.awn);
		}
		private void SetNoneHot (bool hot)
		{
			if (hot == noneButton.b)
				return;

			noneButton.b = hot;
			Invalidate (noneButton.awn);
		}
		/// <summary>
		/// Sizes the popup to one block plus a button strip of font height + 21 px, plus 2 px for
		/// the border. Button widths are at least a third of the block, made equal, and halved if
		/// together they exceed width - 3. For a 180 px block with short texts, both are 60 wide,
		/// the gap is (180 - 120) / 3 = 20, and Today sits at x 20 and None at x 100.
		/// </summary>
		protected internal void i()
		{

			if (this.IsDisposed || this.Disposing)
				return;

			int _height;

			this.rowCount = 1;
			this.columnCount = 1;
			Size s = this.templateMonth.CSize;

			_height = s.Height;

			this.noneButton.c = n().Length > 0;
			this.noneButton.d = true;
			this.todayButton.c = this.m().Length > 0;
			this.todayButton.d = true;

			if (this.todayText.Length > 0 || this.noneText .Length > 0)
			{
				int _delta;
					
				Graphics graphics = CreateGraphics();

				_delta = (int) this.fontClone.GetHeight( graphics);
				_height += _delta + 2 + 19;

				this.buttonsArea = new System.Drawing.Rectangle(0, s.Height, s.Width , _delta + 2 + 19);

				int _maxWidth = s.Width / 3;
				int _maxWidthToday = 0;
				int _maxWidthNone = 0;

				if (this.todayText.Length > 0)
				{
					SizeF fSize = graphics.MeasureString (this.todayText, this.fontClone, -1);
					_maxWidthToday = (int) fSize.Width + 8;
					if (_maxWidthToday < _maxWidth)
						_maxWidthToday = _maxWidth;
				}

				if (this.noneText.Length > 0)
				{
					_maxWidthNone = (int) graphics.MeasureString (this.noneText, this.fontClone, -1).Width + 8;
					if (_maxWidthNone < _maxWidth)
						_maxWidthNone = _maxWidth;
				}

				if (_maxWidthToday > _maxWidthNone)
					_maxWidthNone = _maxWidthToday;
				else
					_maxWidthToday = _maxWidthNone;

				_maxWidth = s.Width - 3;
				if (_maxWidthToday + _maxWidthNone > _maxWidth)
				{
					if (noneText.Length > 0 && todayText.Length  > 0)
					{
						_maxWidthToday = _maxWidth / 2;
						_maxWidthNone = _maxWidthToday;
					}
					else
					if (noneText.Length > 0)
						_maxWidthNone = _maxWidth;
					else
						_maxWidthToday = _maxWidth;
				}

				if (noneText.Length > 0)
				{
					// We have none Button
					if (this.m().Length > 0)
					{
						// we also have Today Button
						int _delta1 = (s.Width - (_maxWidthToday + _maxWidthNone)) / 3;
						this.todayButton.awn = new System.Drawing.Rectangle(_delta1, s.Height + 7, _maxWidthToday, _delta  + 8);
						this.noneButton.awn = this.todayButton.awn;
						this.noneButton.awn.Offset(_delta1 + _maxWidthToday, 0);
					}
					else
					{
						// No Today Button exists
						int _delta1 = (s.Width - (_maxWidthNone)) / 2;
						this.noneButton.awn = new System.Drawing.Rectangle(_delta1, s.Height + 7, _maxWidthNone, _delta + 8);					
						this.todayButton.awn = System.Drawing.Rectangle.Empty;
					}
				}
				else
				if (this.todayText.Length > 0)
				{
					int _delta1 = (s.Width - _maxWidthToday) / 2;
					todayButton.awn = new System.Drawing.Rectangle (_delta1, s.Height + 7, _maxWidthToday, _delta + 8);
					noneButton.awn = System.Drawing.Rectangle.Empty;
				}

				graphics.Dispose();
				graphics = null;
			}
			else
			{
				this.buttonsArea = System.Drawing.Rectangle.Empty;
				todayButton.awn = System.Drawing.Rectangle.Empty;
				noneButton.awn = System.Drawing.Rectangle.Empty;
			}


			this.Size = new Size(s.Width + 2, _height + 2);
		}
		/// <summary>
		/// Makes the given date's month the first shown. It rebuilds the blocks if the counts
		/// changed, reassigns every block's month and repaints.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName()]
		public void SetFirstMonth (System.DateTime date)
		{
			// load days of months
			this.firstMonth = new System.DateTime(date.Year, date.Month, 1);

			this.CreateMonths(false);

			this.UpdateMonths();
			
			Invalidate();
		}
		/// <summary>
		/// Measures the template if it is still empty. The array is rebuilt only when forced or
		/// when its dimensions differ from rowCount and columnCount. Each new block gets a running
		/// index, the template bounds and its pixel offset.
		/// </summary>
		void CreateMonths(bool force)
		{
			Point pt = new Point(0,0);

			// create days of months
			if (templateMonth.CSize.Width == 0 || templateMonth.CSize.Height == 0)
				this.e();

			if (force || months.GetUpperBound(0) + 1 != rowCount || months.GetUpperBound(1) + 1 != columnCount)
			{
				months = new CalendarMonthLayout[rowCount , columnCount];
				int _counter = 0;

                CalendarMonthLayout cal;

				for (int i=0; i<rowCount; i++ )
				{
					for (int j=0; j<columnCount; j++ )
					{
                        cal = new CalendarMonthLayout();
						cal.Index = _counter;
						cal.Bounds = templateMonth.CalendarRenderInfo.awn;
						cal.SetSizes(dayWidth, dayHeight, monthMargin, pt);
						months[i, j] = cal;

						pt.X += this.templateMonth.CSize.Width;
						_counter++;
					}
					pt.X = 0;
					pt.Y += this.templateMonth.CSize.Height;
				}

				this.UpdateMonths();
				scrollButtons[0]= new System.Drawing.Rectangle( 1, 1, headerHeight - 2, headerHeight - 2 );
				this.scrollButtons[1] = new Rectangle(ClientRectangle.Right - headerHeight - 1, 1, headerHeight - 2, headerHeight - 2);
				Invalidate ();
			}
		}

		/// <summary>
		/// Gives the blocks consecutive months from firstMonth, in row order, flagging the first
		/// and last blocks. AddMonths overflow is swallowed, so later blocks keep the same month.
		/// It then recomputes visibleRange and reapplies the selection.
		/// </summary>
		void UpdateMonths()
		{
			bool showOtherMonthToBegin;
			bool showOtherMonthToEnd;

			DateTime date1 = this.firstMonth;
			for (int i = 0; i < this.rowCount; i++)
			{
				for (int j = 0; j < this.columnCount; j++)
				{
                    CalendarMonthLayout cal = this.months[i, j];
					cal.MonthShown = date1.Month;
					cal.YearShown = date1.Year;

					showOtherMonthToBegin = (i == 0) & (j == 0);
					showOtherMonthToEnd = (i == (this.rowCount - 1)) & (j ==(this.columnCount - 1));
					cal.SetMonthView(showOtherMonthToBegin, showOtherMonthToEnd, this.firstDayOfWeek);

					try
					{
						date1 = date1.AddMonths (1);
					}
					catch{}
				}
			}

			if (this.months.Length > 0)
				this.visibleRange = new DateRange(this.months[0, 0].GetSelBounds().Start, this.months[this.rowCount - 1, this.columnCount - 1].GetSelBounds().End);
			RefreshSelection();
		}
		/// <summary>
		/// Called with the month picked in the popup. Subtracting popupMonthIndex lets the clicked
		/// block show it; with index 2 and June picked, firstMonth becomes April. The JNSCK.a call
		/// runs even when month is null.
		/// </summary>
		internal void a(object month)
		{

			if (month != null)
				this.SetFirstMonth (((System.DateTime) month).AddMonths(-1 * popupMonthIndex));

			Janus.Windows.GridEX.Internal.JNSCK.SetCapture(this, true);
		}
		/// <summary>
		/// The selection is cleared before being reapplied, so a(DateRange) does not skip it as
		/// unchanged and sets the day flags again in the new blocks.
		/// </summary>
		void RefreshSelection()
		{
			try
			{
				if (this.selectionStyle == SelectionStyleEnum.Range)
				{
					DateRange oldValue = this.selection;
					this.selection = new DateRange(null, null);
					this.a(oldValue);
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Returns null for a non-DateTime value or a date outside visibleRange; otherwise it scans
		/// the blocks for the one whose range holds the date.
		/// </summary>
		private CalendarMonthLayout MonthOf(object date)
		{
			// If date is not DateTime
			if (date == null || !(date is System.DateTime))
				return null;

			// if date is not in Actual limits
			if (Janus.Windows.GridEX.Internal.JNSCK.CompareCellDate(date, visibleRange.Start) < 0 ||
				Janus.Windows.GridEX.Internal.JNSCK.CompareCellDate(date, visibleRange.End) > 0)
				return null;

			int _col;
			int _row;
			for (_col = 0; _col < rowCount; _col++)
				for (_row = 0; _row < columnCount; _row++)
				{
                    CalendarMonthLayout cal = this.months[_col, _row];
					if (Janus.Windows.GridEX.Internal.JNSCK.CompareCellDate(date, cal.GetSelBounds().Start) >= 0 &&
						Janus.Windows.GridEX.Internal.JNSCK.CompareCellDate(date, cal.GetSelBounds().End) <= 0)
						return cal;
				}
			return null;
		}
		[System.Runtime.CompilerServices.SpecialName()]
		public object l()
		{
			if (!noDate)
				return selectedDate;

			return null;
		}

		/// <summary>
		/// A null value selects today with noDate kept true. The old cell is repainted, and a date
		/// outside the shown months moves firstMonth to that month. For example, with one block
		/// showing March, picking April 2 moves firstMonth to April 1.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName()]
		public void c (object value)
		{
			noDate = false;

			if (value == null)
			{
				value = DateTime.Now.Date;
				noDate = true;
			}

			InvalidateDate(selectedDate);

			selectedDate = (DateTime) value;

			// if Sel Date < Current Displayed Dates
			if (selectedDate < firstMonth)
			{
				this.SetFirstMonth(new DateTime(selectedDate.Year, selectedDate.Month, 1)) ;
				return ;
			}

			// if Sel Date> Current Displayed Dates
			int count = months.Length;
			if (count == 0)
				count = 1;
			// The last shown month is firstMonth plus the block count minus 1, taken to its final
			// day.
			DateTime max = firstMonth.AddMonths(count - 1);
			max = new DateTime(max.Year, max.Month, DateTime.DaysInMonth(max.Year, max.Month));
			if (selectedDate > max)
			{
				max = new DateTime(selectedDate.Year, selectedDate.Month, 1);
				this.SetFirstMonth(max);
				return ;
			}
			InvalidateDate(selectedDate);

		}
		/// <summary>
		/// Returns null for a non-DateTime value or a date outside visibleRange; otherwise it asks
		/// the block that holds the date for its cell.
		/// </summary>
		CalendarDayCell DayOf(object date)
		{
			if (date == null || !(date is System.DateTime))
				return null;

			// if date is not in Actual limits
			if (Janus.Windows.GridEX.Internal.JNSCK.CompareCellDate(date, visibleRange.Start) < 0 ||
				Janus.Windows.GridEX.Internal.JNSCK.CompareCellDate(date, visibleRange.End) > 0)
				return null;

			CalendarMonthLayout container = MonthOf(date);

			if (container != null)
				return container.GetDayRectByDate(date);
			
			return null;
		}
		void InvalidateDate(DateTime date)
		{
			CalendarDayCell result = DayOf(date);

			if (result != null)
				InvalidateRectangle(result.Bounds);
		}
		void InvalidateRectangle(Rectangle rectangle)
		{
			Invalidate(rectangle);
		}
		/// <summary>
		/// Puts the ends in order and trims a range that exceeds maxSelectionDays, from the anchor
		/// while dragging. It returns if the ends are unchanged, otherwise unflags the old days and
		/// flags the new ones. Only the union of the changed cells is invalidated.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName()]
		public void a(DateRange range)
		{
			Region invalidRgn = new Region(new Rectangle(0,0,0,0));

			if (Janus.Windows.GridEX.Internal.JNSCK.CompareCellDate(range.Start, range.End) > 0)
			{
				DateTime temp = (DateTime) range.Start;
				range.Start = range.End;
				range.End = temp;
			}

			int days = MonthCalendarControl.DaysBetween((System.DateTime)range.Start, (System.DateTime)range.End);
			if (days > maxSelectionDays)
			{
				if (this.rangeAnchor == null)
				{
					System.DateTime max = (System.DateTime) range.Start;
					range.End = max.AddDays(maxSelectionDays - 1);
				}
				else
					if (Janus.Windows.GridEX.Internal.JNSCK.CompareCellDate(this.rangeAnchor, range.Start) > 0)
					{
						System.DateTime min = (System.DateTime)this.rangeAnchor;
						range.Start = min.AddDays((-maxSelectionDays + 1));
					}
					else
					{
						System.DateTime max = (System.DateTime)this.rangeAnchor;
						range.End = max.AddDays((maxSelectionDays - 1));
					}
			}

			CalendarDayCell result;
			if (range.Start == this.selection.Start && range.End == this.selection.End)
				return;

			if (this.selection.Start != null && this.selection.End != null)
			{
				DateTime curDay = (DateTime) this.selection.Start;
				
				while (Janus.Windows.GridEX.Internal.JNSCK.CompareCellDate(curDay, this.selection.End) <= 0)
				{
					result = this.DayOf(curDay);
					if (result  != null)
					{
						result.Selected = false;
						invalidRgn.Union(result.Bounds);
						result = null;
					}

					curDay = curDay.AddDays(1);
				}
			}

			// A missing end is filled from the other, so a one-sided range becomes one day.
			if (range.Start == null)
				range.Start = range.End;
			if ( range.End == null)
				range.End = range.Start;

			this.selection = range;

			if (this.selection.Start != null && this.selection.End != null)
			{
				DateTime curDay = (DateTime) this.selection.Start;

				while (Janus.Windows.GridEX.Internal.JNSCK.CompareCellDate(curDay, this.selection.End) <= 0)
				{
					result = this.DayOf (curDay);
					if (result != null)
					{
						result.Selected = true;
						invalidRgn.Union(result.Bounds);
						result = null;
					}

					curDay = curDay.AddDays(1);
				}
			}

			//Region
			Invalidate(invalidRgn);
		}
		/// <summary>
		/// Counts days inclusively, ignoring time and order: March 10 and March 1 give 9 + 1 = 10.
		/// </summary>
		private static int DaysBetween (System.DateTime startDate, System.DateTime endDate)
		{
			System.DateTime first = startDate.Date;
			System.DateTime second = endDate.Date;
			System.TimeSpan interval = first.Subtract (second);
			
			int _result = interval.Days;
			if (_result < 0)
				_result = -_result;

			return _result + 1;
		}

		/// <summary>
		/// Entry point for keys from outside; it runs ProcessKey under a UI permission assert.
		/// </summary>
		[UIPermission(SecurityAction.Assert, Window=UIPermissionWindow.AllWindows)]
        internal bool a(Keys key)
		{
			return ProcessKey(key);
		}
		/// <summary>
		/// Arrow keys move the date by a day or a week, and PageUp/PageDown by a month, through c,
		/// which also scrolls the view. Enter commits with noDate cleared, F4 or Alt+Up commits as
		/// is, and Escape cancels. It returns false for Tab and other keys so the caller handles
		/// them.
		/// </summary>
		bool ProcessKey(Keys key)
		{
			switch (key)
			{
				case Keys.PageUp:
					this.c(this.selectedDate.AddMonths(-1));
					break;
				case Keys.PageDown:
					this.c(this.selectedDate.AddMonths(1));
					break;
				case Keys.Down:
					this.c(this.selectedDate.AddDays(7));
					break;
				case Keys.Up:
					this.c(this.selectedDate.AddDays(-7));
					break;
				case Keys.Right:
					this.c(this.selectedDate.AddDays(1));
					break;
				case Keys.Left:
					this.c(this.selectedDate.AddDays(-1));
					break;
				case Keys.Enter:
					this.noDate = false;
					this.CloseDropDown(false);
					break;
				case Keys.F4:
				case Keys.Alt | Keys.Up:
					this.CloseDropDown(false);
					break;
				case Keys.Escape:
					this.CloseDropDown(true);
					break;
				case Keys.Tab:
					return false;
				default:
					return false;
			}
			return true;

		}

		[System.Runtime.CompilerServices.SpecialName()]
		public string m()
		{
			return this.todayText;
		}
		/// <summary>
		/// Only stores the text; button layout is not redone until i runs.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName()]
		public void a(string text)
		{
			if (text != this.todayText )
			{
				this.todayText = text;
			}
		}

		[System.Runtime.CompilerServices.SpecialName()]
		public string n()
		{
			return this.noneText;
		}
		[System.Runtime.CompilerServices.SpecialName()]
		public void b (string text)
		{
			if (text != this.noneText )
			{
				this.noneText = text;
			}
		}
		/// <summary>
		/// Creates the default selected style on first use, including after a null was assigned.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName()]
		internal GridEXFormatStyle GetSelectedFormatStyle()
		{
			if (this.selectedFormatStyle == null)
				this.selectedFormatStyle = new GridEXFormatStyle(null, PredefinedStyle.SelectedFormatStyle);
			return this.selectedFormatStyle;
		}
		/// <summary>
		/// Stores a copy of the style, with empty fore and back colors replaced by HighlightText
		/// and Highlight.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName()]
		internal void SetSelectedFormatStyle (GridEXFormatStyle style)
		{
			this.selectedFormatStyle = style;
			if (this.selectedFormatStyle != null)
			{
				this.selectedFormatStyle = new GridEXFormatStyle(this.selectedFormatStyle);
				if (this.selectedFormatStyle.ForeColor == System.Drawing.Color.Empty)
					this.selectedFormatStyle.ForeColor = System.Drawing.SystemColors.HighlightText;
				if (this.selectedFormatStyle.BackColor == System.Drawing.Color.Empty)
					selectedFormatStyle.BackColor = System.Drawing.SystemColors.Highlight;
			}
		}
		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode=true)]
		protected override void WndProc(ref Message msg)
		{
			// A cancel-mode message closes the popup as cancelled before default processing.
			if (msg.Msg == 0x1f)
			{
				// WM_CANCELMODE
				CloseDropDown(true);

				base.WndProc(ref msg);
			}
			else
				base.WndProc(ref msg);
		}
		/// <summary>
		/// Starts a 20 ms one-shot timer. The tick repeats the focus call after the click has
		/// finished.
		/// </summary>
		void StartRefocusTimer()
		{
			refocusTimer = new System.Windows.Forms.Timer();
			refocusTimer.Interval = 20;
			refocusTimer.Tick += new EventHandler(OnRefocusTimerTick);
			refocusTimer.Enabled = true;
		}
		/// <summary>
		/// Makes the focus call only while visible, then stops, unhooks and disposes the timer.
		/// </summary>
		void OnRefocusTimerTick(object sender, System.EventArgs e)
		{
			if (Visible)
				Janus.Windows.GridEX.Internal.JNSCK.SetCapture(this, true);
			
			if (refocusTimer != null)
			{
				refocusTimer.Stop();
				refocusTimer.Tick -= new EventHandler(OnRefocusTimerTick);
				refocusTimer.Dispose();
				refocusTimer = null;
			}
		}
		/// <summary>
		/// Sets the drop-down flag and owner, measures and sizes, then places the control
		/// right-aligned 3 px in from bounds and 1 px below them. bounds is compared directly with
		/// screen bounds. If the control sticks out at the sides it is shifted in. If it is too
		/// low, it flips above when there is more room above, clamped at the top, or else its
		/// height shrinks to fit below.
		/// </summary>
		internal void ShowDropDown(Rectangle bounds, IDropListOwner owner)
		{
			this.isDroppedDown = true;
			this.dropOwner = owner;

			this.e();

			this.i();

			this.Visible = false;
			this.Parent = owner as System.Windows.Forms.Control;
			// Asking where the window is sends its move into the owner to the window system before SetParent takes
			// it to the desktop (else the move, sent later, puts it back inside the owner, out of sight).
			this.PointToScreen(Point.Empty);

			int _left = bounds.Right - this.Width - 3;
			int _top = bounds.Bottom + 1;

			this.previousFocus = UnsafeNativeMethods.SetParent(this.Handle, IntPtr.Zero);

			Point p = new Point(_left, _top);

			Screen screen = System.Windows.Forms.Screen.FromRectangle (bounds);
			if (screen == null)
				screen = Screen.PrimaryScreen;
			Rectangle screenRect = screen.Bounds;

			if( (p.X + this.Width) > screenRect.Right ) 
			{
				/* too much on the right */
				p.X = screenRect.Right - this.Width;
			}

			if( p.X < screenRect.Left ) 
			{
				/* off the left */
				p.X =  screenRect.Left;
			}

			
			if( (p.Y + this.Height) > screenRect.Bottom )
			{ 
				/* too low */
				if( bounds.Y > screenRect.Bottom - bounds.Bottom )
				{
					// For example, with the control 200 tall, bounds from 980 to 1000 and a screen
					// bottom of 1080, the 980 px above beats the 80 px below, so it opens at y
					// 780.
					p.Y = bounds.Y - Height;
					if( p.Y < screenRect.Top )
					{ 
						/* not over the top */
						p.Y = screenRect.Top;
						this.Height = bounds.Y - screenRect.Top;
					}
				}
				else
				{
					this.Height = screenRect.Bottom - bounds.Bottom;
				}
			}

			this.Location = p;
			// Keeps this window on the top
			UnsafeNativeMethods.SetWindowPos(this.Handle, new IntPtr(-1), 0, 0, 0, 0, 0x3);
			this.Visible = true;
			this.Update();
		}
		/// <summary>
		/// Does nothing unless dropped. It hides first, then tells the owner once whether the
		/// choice was cancelled.
		/// </summary>
		internal void CloseDropDown(bool cancel)
		{
			if (!this.isDroppedDown)
				return;
			this.q();

			if (dropOwner != null)
			{
				dropOwner.OnDropListHide(cancel);     
				dropOwner = null;

			}
		}
		/// <summary>
		/// Clears isDroppedDown before hiding, so a later f call returns at once. It then hands focus back to
		/// the saved handle and resets it.
		/// </summary>
		internal void q()
		{
			this.isDroppedDown = false;

			this.Hide();

			UnsafeNativeMethods.SetParent(this.Handle, previousFocus);

			Janus.Windows.GridEX.Internal.JNSCK.SetCapture(this , false);

			previousFocus = IntPtr.Zero;
		}
		/// <summary>
		/// Adds the tool-window extended style to the window's creation parameters.
		/// </summary>
		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				System.Windows.Forms.CreateParams createParams = base.CreateParams;
				// WS_EX_TOOLWINDOW
				createParams.ExStyle |= 0x80;
				return createParams;
			}
		}
	}
}
