/*
 * Implements a drop-down calendar control that lays out month pages, paints them in one of several
 * visual styles, and turns mouse and key input into a selected date or date range. Layout is
 * measured in i(), which fills templateMonth, and then applied by n(), which reads that size, so
 * i() must run first. Clicks and keys all go through c(object) for a single date or a(JNSY) for a
 * range. Both repaint only the affected day cells. The calendar is opened by a(Rectangle, JNSU)
 * and closed by g(bool), which reports to the JNSU owner exactly once whether the pick was
 * committed or cancelled.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
  internal partial class JNSX : Control
  {
	/// <summary>
	/// Outer date bounds used by MonthContaining and DayForDate to reject dates before any month is
	/// searched.
	/// </summary>
	private JNSY visibleRange;

	internal ControlStyle rx;

	/// <summary>
	/// Repeats the month scroll every 150 ms while a scroll button is held down. OnMouseUp turns it
	/// off.
	/// </summary>
	private Timer scrollTimer;

	/// <summary>
	/// Month list opened over a clicked month header. Its choice comes back through a(object).
	/// </summary>
	private JNSAB monthPopup;

	/// <summary>
	/// Month pages indexed [row, column]. Loops over it use monthRows and monthColumns as bounds.
	/// </summary>
	private JNSZ[,] months;

	internal Font sb;

	internal Color sc;

	private bool selectingRange;

	protected bool se;

	private JNSBH visualSettings;

	private int headerHeight;

	private int dayWidth;

	private int dayHeight;

	private int sideMargin;

	/// <summary>
	/// Index 0 is the button that scrolls back, index 1 the one that scrolls forward, as
	/// OnMouseDown reads them.
	/// </summary>
	private Rectangle[] scrollButtons;

	private int monthColumns;

	private int monthRows;

	/// <summary>
	/// Measured layout of one month page. Its size is the unit that n(), SetMonthGrid and
	/// HitTestDay divide the control into.
	/// </summary>
	private JNSZ templateMonth;

	private string[] dayNames;

	private DaysOfWeekEnum firstDayOfWeek;

	private DayOfWeekAbbreviationEnum dayOfWeekAbbreviation;

	private Rectangle buttonsBounds;

	private JNSBB todayButton;

	private JNSBB noneButton;

	/// <summary>
	/// Set when a mouse press lands on the today button. The action fires only if the release also
	/// lands inside it.
	/// </summary>
	private bool todayButtonCaptured;

	private bool noneButtonCaptured;

	/// <summary>
	/// Month shown on the first page. Scrolling and selecting a date outside the visible months
	/// both move it.
	/// </summary>
	private DateTime firstMonth;

	/// <summary>
	/// Signed month step used by each scroll and timer tick: minus scrollChange going back, plus
	/// scrollChange going forward.
	/// </summary>
	private int scrollDelta;

	private int scrollChange;

	/// <summary>
	/// Page index of the header that opened the month list. a(object) subtracts it so the chosen
	/// month appears on that same page.
	/// </summary>
	private int clickedMonthIndex;

	private Font boldFont;

	private DateTime[] boldedDates;

	private DateTime[] annuallyBoldedDates;

	/// <summary>
	/// Always holds a date, even when the value is null. valueIsNull decides whether z() reports it
	/// or returns null.
	/// </summary>
	private DateTime selectedDate;

	private bool valueIsNull;

	private Color todayBorderColor;

	private bool highlightToday;

	private Color titleBackColor;

	private Color titleForeColor;

	private SelectionStyleEnum selectionStyle;

	private JNSY selectionRange;

	/// <summary>
	/// Date where a range drag started, held as a boxed DateTime, or null when no drag is active.
	/// a(JNSY) clamps around it.
	/// </summary>
	private object rangeAnchor;

	private int maxSelectionCount;

	private JNSU dropDownOwner;

	private string todayButtonText;

	private string noneButtonText;

	private GridEXFormatStyle selectedFormatStyle;

	private Timer captureTimer;

	/// <summary>
	/// Handle returned by JNSDJ.cif when the calendar is shown. h() passes it back and then resets
	/// it to zero.
	/// </summary>
	private IntPtr previousParent;

	private void InitializeComponent()
	{
		monthPopup = CreateMonthPopup();
		monthPopup.up = this;
		scrollTimer = new Timer();
		monthPopup.Visible = false;
		monthPopup.Location = new System.Drawing.Point(7, 34);
		monthPopup.TabIndex = 0;
		monthPopup.Size = new System.Drawing.Size(0, 0);
		scrollTimer.Interval = 150;
		scrollTimer.Tick += new EventHandler(a);
		BackColor = System.Drawing.SystemColors.Window;
		Text = "MonthCalendarControl";
	}

	private JNSAB CreateMonthPopup()
	{
		return new JNSAB();
	}

	/// <summary>
	/// Scroll timer tick: moves again by scrollDelta from the current first month. Exceptions such
	/// as AddMonths leaving the DateTime range are swallowed so a held button cannot throw out of
	/// the timer.
	/// </summary>
	protected void a(object sender, EventArgs e)
	{
		try
		{
			a(firstMonth.AddMonths(scrollDelta));
		}
		catch
		{
		}
	}

	/// <summary>
	/// sb is cloned so a later font change cannot alter it. boldFont is created only if nothing has
	/// set it already.
	/// </summary>
	private void InitializeDefaults()
	{
		templateMonth = new JNSZ();
		UpdateDayNames();
		firstMonth = DateTime.Now;
		sb = (Font)Font.Clone();
		sc = System.Drawing.SystemColors.GrayText;
		if (boldFont == null)
		{
			boldFont = new Font(Font, FontStyle.Bold);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Font d()
	{
		return sb;
	}

	/// <summary>
	/// Sets the separate button font. i() re-measures first because n() sizes the control from the
	/// new template.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void a(Font value)
	{
		sb = value;
		i();
		n();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Color e()
	{
		return sc;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void a(Color value)
	{
		sc = value;
		InvalidateAll();
	}

	/// <summary>
	/// A release ends any captured button press: today or none acts only if the pointer is still
	/// inside it. Otherwise the release stops scrolling and any range drag, and a release over a
	/// day closes the drop-down as committed.
	/// </summary>
	protected override void OnMouseUp(MouseEventArgs e)
	{
		try
		{
			base.OnMouseUp(e);
			if (todayButtonCaptured)
			{
				SetTodayButtonPressed(false);
				if (todayButton.ait.Contains(e.X, e.Y))
				{
					SelectToday();
				}
				else
				{
					JNSBA.a(this, true);
				}
				todayButtonCaptured = false;
				StartCaptureTimer();
				return;
			}
			if (noneButtonCaptured)
			{
				SetNoneButtonPressed(false);
				if (noneButton.ait.Contains(e.X, e.Y))
				{
					SelectNone();
				}
				noneButtonCaptured = false;
				StartCaptureTimer();
				return;
			}
			scrollTimer.Enabled = false;
			selectingRange = false;
			rangeAnchor = null;
			if (ClientRectangle.Contains(e.X, e.Y))
			{
				JNSAA day = HitTestDay(e.X, e.Y);
				if (day != null)
				{
					g(false);
					return;
				}
				StartCaptureTimer();
			}
		}
		catch
		{
		}
	}

	private void SelectToday()
	{
		c(DateTime.Now.Date);
		g(false);
	}

	/// <summary>
	/// Leaves selectedDate unchanged and only flags the value as null before closing as committed.
	/// </summary>
	private void SelectNone()
	{
		valueIsNull = true;
		g(false);
	}

	/// <summary>
	/// Checks in priority order: a captured button tracks its pressed look, an active range drag
	/// extends from rangeAnchor to the day under the pointer, and otherwise hover only lights the
	/// buttons.
	/// </summary>
	protected override void OnMouseMove(MouseEventArgs e)
	{
		try
		{
			base.OnMouseMove(e);
			if (todayButtonCaptured)
			{
				SetTodayButtonPressed(todayButton.ait.Contains(e.X, e.Y));
			}
			else if (noneButtonCaptured)
			{
				SetNoneButtonPressed(noneButton.ait.Contains(e.X, e.Y));
			}
			else if (selectingRange)
			{
				JNSAA day = HitTestDay(e.X, e.Y);
				if (day != null)
				{
					a(new JNSY(rangeAnchor, day.a()));
				}
			}
			else if (e.Button == MouseButtons.None)
			{
				SetTodayButtonHot(todayButton.ait.Contains(e.X, e.Y));
				SetNoneButtonHot(noneButton.ait.Contains(e.X, e.Y));
			}
		}
		catch
		{
		}
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		base.OnMouseLeave(e);
		SetTodayButtonHot(false);
		SetTodayButtonPressed(false);
		todayButtonCaptured = false;
		SetNoneButtonHot(false);
		SetNoneButtonPressed(false);
		noneButtonCaptured = false;
	}

	/// <summary>
	/// While se is set, a press outside the client area cancels the drop-down. Otherwise the press
	/// is tested against the scroll buttons, then month headers, then days, then the today and none
	/// buttons, and the first match handles it.
	/// </summary>
	protected override void OnMouseDown(MouseEventArgs e)
	{
		try
		{
			base.OnMouseDown(e);
			if (se && !ClientRectangle.Contains(e.X, e.Y))
			{
				JNSBA.a(this, false);
				g(true);
				return;
			}
			for (int i = 0; i < 2; i++)
			{
				if (scrollButtons[i].Contains(e.X, e.Y))
				{
					// With scrollChange 1, a press on the left button moves firstMonth back one
					// month at once, and the timer repeats that every 150 ms.
					int num = scrollChange;
					if (i == 0)
					{
						scrollDelta = -num;
					}
					else
					{
						scrollDelta = num;
					}
					a(firstMonth.AddMonths(scrollDelta));
					scrollTimer.Enabled = true;
					return;
				}
			}
			JNSZ month = MonthHeaderAt(e.X, e.Y);
			if (month != null)
			{
				clickedMonthIndex = month.a();
				Rectangle headerBounds = month.a().ait;
				// Shrinking 12 pixels on each side keeps the scroll arrows at the header ends out
				// of the header hit area, matching MonthHeaderAt.
				headerBounds.Inflate(-12, -1);
				Point point = headerBounds.Location;
				point = PointToScreen(point);
				monthPopup.BackColor = rx.WindowColor;
				monthPopup.ForeColor = rx.WindowTextColor;
				monthPopup.Font = Font;
				monthPopup.a(new DateTime(month.c(), month.b(), 1));
				monthPopup.us = System.Drawing.SystemColors.Highlight;
				monthPopup.ut = System.Drawing.SystemColors.HighlightText;
				Color color = selectedFormatStyle.i();
				monthPopup.us = color;
				// An empty or fully transparent selected back color falls back to the system
				// highlight.
				if (color.IsEmpty || color.A == 0)
				{
					monthPopup.us = System.Drawing.SystemColors.Highlight;
				}
				color = selectedFormatStyle.ForeColor;
				monthPopup.ut = color;
				// With no fore color set, the text color is paired with the background: highlight
				// text on the highlight color, window text on any other.
				if (color.IsEmpty)
				{
					if (monthPopup.us == System.Drawing.SystemColors.Highlight)
					{
						monthPopup.ut = System.Drawing.SystemColors.HighlightText;
					}
					else
					{
						monthPopup.ut = System.Drawing.SystemColors.WindowText;
					}
				}
				monthPopup.a(point, headerBounds.Size, monthPopup.b());
				return;
			}
			JNSAA day = HitTestDay(e.X, e.Y);
			if (day != null)
			{
				switch (selectionStyle)
				{
				// Single style sets the value immediately. Range style starts a drag with a
				// one-day range anchored at the pressed day.
				case SelectionStyleEnum.Single:
					c(day.a());
					break;
				case SelectionStyleEnum.Range:
					rangeAnchor = day.a();
					a(new JNSY(day.a(), day.a()));
					selectingRange = true;
					break;
				}
				return;
			}
			SetTodayButtonHot(false);
			SetNoneButtonHot(false);
			if (todayButton.ait.Contains(e.X, e.Y))
			{
				SetTodayButtonPressed(true);
				todayButtonCaptured = true;
			}
			else if (noneButton.ait.Contains(e.X, e.Y))
			{
				SetNoneButtonPressed(true);
				noneButtonCaptured = true;
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Finds the page by dividing the point by one page's size, then asks that page for its day.
	/// Example: a 170 by 150 page and point (350, 20) give row 0 and column 2, which returns null
	/// when only two columns exist. Any exception also yields null.
	/// </summary>
	private JNSAA HitTestDay(int x, int y)
	{
		JNSAA result;
		try
		{
			int row = y / templateMonth.a().Height;
			int column = x / templateMonth.a().Width;
			if (row > monthRows - 1 || column > monthColumns - 1)
			{
				result = null;
			}
			else
			{
				JNSZ month = months[row, column];
				result = month.b(x, y);
			}
		}
		catch
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// The border is drawn after the content so the fill cannot cover it.
	/// </summary>
	protected override void OnPaint(PaintEventArgs pe)
	{
		PaintCalendar(pe.Graphics);
		DrawBorder(pe.Graphics);
	}

	private void DrawBorder(System.Drawing.Graphics graphics)
	{
		JNSBH settings = visualSettings;
		Rectangle clientRectangle = ClientRectangle;
		if (settings != null && settings.aju == VisualStyle.Office2003)
		{
			Pen pen = new Pen(settings.a().a(GridColors.ControlBorder));
			clientRectangle = JNSBA.a(graphics, pen, clientRectangle);
			pen.Dispose();
		}
		else if (settings != null && settings.ajv)
		{
			Pen pen2 = new Pen(settings.a().a(GridColors.ControlBorder));
			JNSBA.a(graphics, pen2, clientRectangle);
			pen2.Dispose();
		}
		else
		{
			JNSBA.a(graphics, rx, clientRectangle, BorderStyle.Flat);
		}
	}

	private void PaintCalendar(System.Drawing.Graphics graphics)
	{
		e(false);
		Rectangle rectangle = ClientRectangle;
		graphics.FillRectangle(rx.f(), rectangle);
		if (monthColumns > 0 && monthRows > 0)
		{
			for (int row = 0; row < monthRows; row++)
			{
				for (int column = 0; column < monthColumns; column++)
				{
					JNSZ month = months[row, column];
					DrawMonthHeader(graphics, month);
					DrawDays(graphics, month);
					int num = month.a(5, 0).a().Bottom + 2;
					int left = month.a(5, 0).a().X;
					int right = month.a(5, 6).a().Right;
					if (visualSettings.ajv)
					{
						Pen pen = new Pen(visualSettings.a().a(GridColors.Gridline));
						graphics.DrawLine(pen, left, num, right, num);
						pen.Dispose();
					}
					else
					{
						graphics.DrawLine(rx.g(), left, num, right, num);
					}
				}
			}
		}
		if (visualSettings.aju == VisualStyle.Office2003)
		{
			DrawOffice2003Button(graphics, todayButton, H());
			DrawOffice2003Button(graphics, noneButton, I());
			return;
		}
		if (visualSettings.ajv)
		{
			DrawThemedTodayButton(graphics);
			DrawThemedNoneButton(graphics);
			return;
		}
		DrawStandardTodayButton(graphics);
		DrawStandardNoneButton(graphics);
	}

	private void DrawThemedTodayButton(System.Drawing.Graphics graphics)
	{
		if (todayButton.c)
		{
			Rectangle ait = todayButton.ait;
			JNSCY.a(graphics, ait, Font, todayButtonText, todayButton.b, todayButton.aiu, TextAlignment.Center, TextAlignment.Center, false, false);
		}
	}

	private void DrawThemedNoneButton(System.Drawing.Graphics graphics)
	{
		if (noneButton.c)
		{
			Rectangle ait = noneButton.ait;
			JNSCY.a(graphics, ait, Font, noneButtonText, noneButton.b, noneButton.aiu, TextAlignment.Center, TextAlignment.Center, false, false);
		}
	}

	/// <summary>
	/// Pressed wins over hot, and hot wins over normal, when choosing the gradient pair.
	/// </summary>
	private void DrawOffice2003Button(System.Drawing.Graphics graphics, JNSBB button, string text)
	{
		if (button.c)
		{
			Color color;
			Color color2;
			if (button.aiu)
			{
				color = visualSettings.a().a(GridColors.PressedElement);
				color2 = visualSettings.a().a(GridColors.PressedElementGradient);
			}
			else if (button.b)
			{
				color = visualSettings.a().a(GridColors.HotElement);
				color2 = visualSettings.a().a(GridColors.HotElementGradient);
			}
			else
			{
				color = visualSettings.a().a(GridColors.Button);
				color2 = visualSettings.a().a(GridColors.ButtonGradient);
			}
			Brush brush = new LinearGradientBrush(Rectangle.Inflate(button.ait, 1, 1), color, color2, 90f);
			graphics.FillRectangle(brush, button.ait);
			brush.Dispose();
			Pen pen = new Pen(visualSettings.a().a(GridColors.ControlBorder));
			JNSBA.a(graphics, pen, button.ait);
			pen.Dispose();
			DrawText(graphics, text, Font, SystemBrushes.ControlText, button.ait, StringAlignment.Center, StringAlignment.Center, false);
		}
	}

	private void DrawMonthHeader(System.Drawing.Graphics graphics, JNSZ month)
	{
		Rectangle rectangle = month.a().ait;
		if (visualSettings.aju == VisualStyle.Office2003)
		{
			Brush brush = new SolidBrush(visualSettings.a().a(GridColors.HeaderGradient));
			graphics.FillRectangle(brush, rectangle);
			brush.Dispose();
			brush = new SolidBrush(visualSettings.a().a(GridColors.HeaderText));
			DrawText(graphics, month.a(), Font, brush, rectangle, StringAlignment.Center, StringAlignment.Center, false);
			brush.Dispose();
		}
		else if (visualSettings.ajv)
		{
			DrawThemedMonthHeader(graphics, month, month.a());
		}
		else
		{
			rx.a(graphics, rectangle, month.a().b, month.a().aiu);
			DrawText(graphics, month.a(), Font, rx.b(), rectangle, StringAlignment.Center, StringAlignment.Center, false);
		}
		// Square arrow areas as tall as the header sit at both ends: direction -1 on the left and
		// 1 on the right.
		Rectangle rectangle2 = new Rectangle(rectangle.Left, rectangle.Top, rectangle.Height, rectangle.Height);
		rx.b(graphics, rectangle2, -1, month.a().aiu, month.a().b, month.a().d);
		rectangle2 = new Rectangle(rectangle.Right - rectangle.Height, rectangle.Top, rectangle.Height, rectangle.Height);
		rx.b(graphics, rectangle2, 1, month.a().aiu, month.a().b, month.a().d);
	}

	private void DrawStandardTodayButton(System.Drawing.Graphics graphics)
	{
		if (todayButton.c)
		{
			Rectangle ait = todayButton.ait;
			rx.a(graphics, todayButton.ait, todayButton.b, todayButton.aiu);
			// Text is inset 2 pixels inside the button face.
			ait.Inflate(-2, -2);
			StringFormat stringFormat = new StringFormat();
			stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			if (todayButton.aiu && rx.b())
			{
				ait.Offset(1, 1);
			}
			graphics.DrawString(todayButtonText, d(), rx.b(), ait, stringFormat);
			stringFormat.Dispose();
		}
	}

	private void DrawStandardNoneButton(System.Drawing.Graphics graphics)
	{
		if (noneButton.c)
		{
			Rectangle ait = noneButton.ait;
			rx.a(graphics, noneButton.ait, noneButton.b, noneButton.aiu);
			ait.Inflate(-2, -2);
			StringFormat stringFormat = new StringFormat();
			stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			if (noneButton.aiu && rx.b())
			{
				ait.Offset(1, 1);
			}
			graphics.DrawString(noneButtonText, d(), rx.b(), ait, stringFormat);
			stringFormat.Dispose();
		}
	}

	/// <summary>
	/// Returns the first page whose header, inset the same way as in OnMouseDown, contains the
	/// point, or null.
	/// </summary>
	private JNSZ MonthHeaderAt(int x, int y)
	{
		for (int i = 0; i < monthRows; i++)
		{
			for (int j = 0; j < monthColumns; j++)
			{
				JNSZ month = months[i, j];
				Rectangle ait = month.a().ait;
				ait.Inflate(-12, -1);
				if (ait.Contains(x, y))
				{
					return month;
				}
			}
		}
		return null;
	}

	private void DrawDays(System.Drawing.Graphics graphics, JNSZ month)
	{
		StringFormat stringFormat = new StringFormat();
		stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
		stringFormat.Alignment = StringAlignment.Far;
		stringFormat.LineAlignment = StringAlignment.Center;
		stringFormat.FormatFlags = StringFormatFlags.NoWrap;
		Pen pen;
		// Only the plain standard style uses the shared pen from rx.e(). Every other style creates
		// a pen here, and only that created pen is disposed below.
		if (visualSettings.aju == VisualStyle.Standard && !visualSettings.ajv)
		{
			pen = rx.e();
		}
		else
		{
			pen = new Pen(visualSettings.a().a(GridColors.Gridline));
		}
		for (int i = 0; i < 7; i++)
		{
			JNSAA dayHeader = month.bzv(i);
			Rectangle bounds = dayHeader.a();
			// Height is reduced by one so the underline falls inside the header cell.
			bounds.Height--;
			graphics.DrawLine(pen, bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);
			graphics.DrawString(dayNames[i], Font, rx.g(), bounds, stringFormat);
		}
		if (pen != rx.e())
		{
			pen.Dispose();
		}
		Font font;
		Brush textBrush;
		Brush selectionBrush;
		Brush selectionTextBrush;
		if (visualSettings.aju == VisualStyle.Office2003)
		{
			selectionBrush = new SolidBrush(visualSettings.a().a(GridColors.PressedElementGradient));
			selectionTextBrush = new SolidBrush(visualSettings.a().a(GridColors.ButtonText));
		}
		else
		{
			selectionBrush = new SolidBrush(J().i());
			if (J().ForeColor.IsEmpty)
			{
				selectionTextBrush = new SolidBrush(rx.WindowTextColor);
			}
			else
			{
				selectionTextBrush = new SolidBrush(J().ForeColor);
			}
		}
		for (int i = 0; i < 6; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				JNSAA day = month.a(i, j);
				Rectangle dayBounds = day.a();
				bool selected;
				// Single style compares each cell with selectedDate. The other styles read the
				// per-day flag that a(JNSY) sets.
				if (selectionStyle == SelectionStyleEnum.Single)
				{
					if (day.a() == selectedDate)
					{
						selected = true;
					}
					else
					{
						selected = false;
					}
				}
				else
				{
					selected = day.d();
				}
				// Only cells for which day.b() is true are filled, written or framed as today.
				if (selected && day.b())
				{
					graphics.FillRectangle(selectionBrush, dayBounds);
					textBrush = selectionTextBrush;
				}
				else if (day.a())
				{
					textBrush = rx.e();
				}
				else
				{
					textBrush = rx.g();
				}
				// Falls back to rx.g() when the chosen brush is null.
				if (textBrush == null)
				{
					textBrush = rx.g();
				}
				if (day.b())
				{
					if (day.c())
					{
						font = boldFont;
					}
					else
					{
						font = Font;
					}
					graphics.DrawString(day.a(), font, textBrush, dayBounds, stringFormat);
					if (highlightToday && day.a() == DateTime.Today)
					{
						Pen pen2 = new Pen(todayBorderColor);
						graphics.DrawRectangle(pen2, dayBounds);
						pen2.Dispose();
						pen2 = null;
					}
				}
			}
		}
		selectionBrush.Dispose();
		selectionTextBrush.Dispose();
		stringFormat.Dispose();
		stringFormat = null;
	}

	private void InvalidateAll()
	{
		Rectangle clientRectangle = ClientRectangle;
		Region region = new Region(clientRectangle);
		Invalidate(region);
		region.Dispose();
	}

	/// <summary>
	/// Builds a temporary column and layout item so the grid's own column-header painter draws the
	/// month title with its hot and pressed states. Background, adornments and foreground are
	/// painted in that order.
	/// </summary>
	private void DrawThemedMonthHeader(System.Drawing.Graphics graphics, JNSZ month, Rectangle bounds)
	{
		GridEXColumn gridEXColumn = new GridEXColumn();
		gridEXColumn.Caption = month.a();
		JNSCK layoutItem = new JNSCK(LayoutItemType.ColumnHeader, null, gridEXColumn, bounds);
		layoutItem.ams = month.a().b;
		layoutItem.amt = month.a().aiu;
		GridEXFormatStyle gridEXFormatStyle = new GridEXFormatStyle();
		gridEXFormatStyle.TextAlignment = TextAlignment.Center;
		gridEXFormatStyle.ForeColor = visualSettings.a().a(GridColors.HeaderText);
		JNSBJ painter = rx.a().a(layoutItem);
		painter.PaintBackground(graphics, layoutItem, gridEXFormatStyle, bounds, false, false);
		painter.PaintAddornments(graphics, layoutItem, gridEXFormatStyle, bounds);
		painter.PaintForeground(graphics, layoutItem, gridEXFormatStyle, bounds, false, false);
	}

	public override Font Font
	{
		get
		{
			return base.Font;
		}
		// Also rebuilds boldFont and resets sb to a clone of the new font, replacing any separate
		// font set through a(Font).
		set
		{
			base.Font = value;
			boldFont = new Font(Font, FontStyle.Bold);
			sb = (Font)value.Clone();
			i();
			n();
		}
	}

	/// <summary>
	/// Measures the cell and header sizes from the sample "1M", so it must run before n(). It does
	/// nothing on a disposed control, and measuring errors are swallowed. Example: a bold "1M" 18.6
	/// pixels wide gives dayWidth 20, and because sideMargin equals dayWidth, the header becomes
	/// 2*20 + 7*20 = 180 pixels wide.
	/// </summary>
	protected internal void i()
	{
		if (IsDisposed || Disposing)
		{
			return;
		}
		UpdateDayNames();
		try
		{
			if (rx != null)
			{
				visualSettings = rx.a().d();
			}
			templateMonth = new JNSZ();
			System.Drawing.Graphics graphics = CreateGraphics();
			graphics.PageUnit = GraphicsUnit.Pixel;
			SizeF sizeF = graphics.MeasureString("1M", sb);
			headerHeight = (int)sizeF.Height;
			// The header gets 8 pixels of padding in Office2003 style and 6 otherwise.
			headerHeight += ((visualSettings != null && visualSettings.aju == VisualStyle.Office2003) ? 8 : 6);
			sizeF = graphics.MeasureString("1M", boldFont);
			dayWidth = (int)sizeF.Width + 2;
			dayHeight = (int)sizeF.Height + 3;
			for (int i = 0; i < 7; i++)
			{
				sizeF = graphics.MeasureString(dayNames[i], Font);
				if ((int)sizeF.Width + 4 > dayWidth)
				{
					dayWidth = (int)sizeF.Width + 4;
				}
			}
			sideMargin = dayWidth;
			Rectangle rectangle = new Rectangle(1, 1, sideMargin * 2 + dayWidth * 7, headerHeight);
			// In Office2003 style the header is moved down 4 pixels and inset 4 pixels on each
			// side.
			if (visualSettings != null && visualSettings.aju == VisualStyle.Office2003)
			{
				rectangle.Y += 4;
				rectangle.Height -= 4;
				rectangle.Inflate(-4, 0);
			}
			templateMonth.a(rectangle);
			templateMonth.a(dayWidth, dayHeight, sideMargin, new Point(0, 0));
			graphics.Dispose();
			graphics = null;
		}
		catch
		{
		}
	}

	/// <summary>
	/// Returns true for the listed culture names, compared case-insensitively. For these,
	/// one-letter day names use the last letter instead of the first.
	/// </summary>
	private bool UsesLastLetterOfDayName()
	{
		string name = Application.CurrentCulture.Name;
		if (string.Compare(name, "nl-be", true) == 0 || string.Compare(name, "nl-nl", true) == 0)
		{
			return true;
		}
		if (string.Compare(name, "de-ch", true) == 0 || string.Compare(name, "fr-ch", true) == 0)
		{
			return true;
		}
		if (string.Compare(name, "de-lu", true) == 0)
		{
			return true;
		}
		return string.Compare(name, "es-bo", true) == 0;
	}

	/// <summary>
	/// Takes the starting weekday from the culture returned by JNSBA.a() when set to Default, and
	/// the names from the current culture. Example: a start of 1 yields indexes 1 to 6 and then
	/// wraps to 0.
	/// </summary>
	private void UpdateDayNames()
	{
		bool useLastLetter = UsesLastLetterOfDayName();
		DateTimeFormatInfo dateTimeFormat = JNSBA.a().DateTimeFormat;
		int day;
		if (firstDayOfWeek == DaysOfWeekEnum.Default)
		{
			day = (int)dateTimeFormat.FirstDayOfWeek;
		}
		else
		{
			day = (int)firstDayOfWeek;
		}
		for (int i = 0; i < 7; i++)
		{
			if (day == 7)
			{
				day = 0;
			}
			string text = DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName((DayOfWeek)day);
			if (dayOfWeekAbbreviation == DayOfWeekAbbreviationEnum.OneLetter)
			{
				if (!useLastLetter)
				{
					text = text.Substring(0, 1);
				}
				else
				{
					text = text.Substring(text.Length - 1, 1);
				}
			}
			dayNames[i] = text;
			day++;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public DaysOfWeekEnum l()
	{
		return firstDayOfWeek;
	}

	/// <summary>
	/// Changes only the names. It neither re-measures nor resizes, unlike the abbreviation setter
	/// below.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void a(DaysOfWeekEnum value)
	{
		firstDayOfWeek = value;
		UpdateDayNames();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public DayOfWeekAbbreviationEnum m()
	{
		return dayOfWeekAbbreviation;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void a(DayOfWeekAbbreviationEnum value)
	{
		dayOfWeekAbbreviation = value;
		UpdateDayNames();
		i();
		n();
	}

	/// <summary>
	/// Fits as many whole pages as the client area holds, with at least one each way, then snaps
	/// the control to an exact multiple. Example: a 350 by 160 client with 170 by 150 pages gives
	/// two columns and one row, and the control becomes 340 by 150.
	/// </summary>
	protected internal void n()
	{
		int oldRows = monthRows;
		int oldColumns = monthColumns;
		Rectangle clientRectangle = ClientRectangle;
		Size size = templateMonth.a();
		monthColumns = clientRectangle.Width / size.Width;
		if (monthColumns == 0)
		{
			monthColumns = 1;
		}
		monthRows = clientRectangle.Height / size.Height;
		if (monthRows == 0)
		{
			monthRows = 1;
		}
		if (oldColumns != monthColumns || oldRows != monthRows)
		{
			InvalidateAll();
		}
		base.Size = new Size(size.Width * monthColumns, size.Height * monthRows);
	}

	/// <summary>
	/// Same snapping as n(), but with the page counts given directly instead of derived from the
	/// client size.
	/// </summary>
	private void SetMonthGrid(int rows, int columns)
	{
		int oldRows = monthRows;
		int oldColumns = monthColumns;
		Size size = templateMonth.a();
		monthRows = rows;
		if (monthRows == 0)
		{
			monthRows = 1;
		}
		monthColumns = columns;
		if (monthColumns == 0)
		{
			monthColumns = 1;
		}
		if (oldColumns != monthColumns || oldRows != monthRows)
		{
			InvalidateAll();
		}
		base.Size = new Size(size.Width * monthColumns, size.Height * monthRows);
	}

	[System.Runtime.CompilerServices.SpecialName]
	private bool IsTodayButtonPressed()
	{
		return todayButton.aiu;
	}

	/// <summary>
	/// The state setters repaint only the button's rectangle, and only when the value actually
	/// changes.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	private void SetTodayButtonPressed(bool value)
	{
		if (value != todayButton.aiu)
		{
			todayButton.aiu = value;
			Invalidate(todayButton.ait);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	private bool IsNoneButtonPressed()
	{
		return noneButton.aiu;
	}

	[System.Runtime.CompilerServices.SpecialName]
	private void SetNoneButtonPressed(bool value)
	{
		if (value != noneButton.aiu)
		{
			noneButton.aiu = value;
			Invalidate(noneButton.ait);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	private bool IsTodayButtonHot()
	{
		return todayButton.b;
	}

	[System.Runtime.CompilerServices.SpecialName]
	private void SetTodayButtonHot(bool value)
	{
		if (value != todayButton.b)
		{
			todayButton.b = value;
			Invalidate(todayButton.ait);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	private bool IsNoneButtonHot()
	{
		return noneButton.b;
	}

	[System.Runtime.CompilerServices.SpecialName]
	private void SetNoneButtonHot(bool value)
	{
		if (value != noneButton.b)
		{
			noneButton.b = value;
			Invalidate(noneButton.ait);
		}
	}

	private void DrawText(System.Drawing.Graphics graphics, string text, Font font, Brush brush, Rectangle bounds, StringAlignment alignment, StringAlignment lineAlignment, bool noWrap)
	{
		StringFormat stringFormat = new StringFormat();
		stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
		stringFormat.Alignment = alignment;
		stringFormat.LineAlignment = lineAlignment;
		if (noWrap)
		{
			stringFormat.FormatFlags = StringFormatFlags.NoWrap;
		}
		graphics.DrawString(text, font, brush, bounds, stringFormat);
		stringFormat.Dispose();
		stringFormat = null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public DateTime t()
	{
		return firstMonth;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int v()
	{
		return scrollChange;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void a(int value)
	{
		scrollChange = value;
	}

	/// <summary>
	/// Applies the month-list choice shifted back by clickedMonthIndex. Example: choosing March
	/// from the third page (index 2) makes January the first month.
	/// </summary>
	internal void a(object value)
	{
		if (value != null)
		{
			a(((DateTime)value).AddMonths(-clickedMonthIndex));
		}
		JNSBA.a(this, true);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public DateTime[] w()
	{
		return boldedDates;
	}

	/// <summary>
	/// After storing, y() runs and the whole control is repainted.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void a(DateTime[] value)
	{
		boldedDates = value;
		y();
		InvalidateAll();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public DateTime[] x()
	{
		return annuallyBoldedDates;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void b(DateTime[] value)
	{
		annuallyBoldedDates = value;
		y();
		InvalidateAll();
	}

	/// <summary>
	/// Returns null for non-dates and dates outside visibleRange. Otherwise it returns the first
	/// page whose range holds the date; JNSBA.a returns a sign-style comparison.
	/// </summary>
	private JNSZ MonthContaining(object date)
	{
		if (date == null || !(date is DateTime))
		{
			return null;
		}
		if (JNSBA.a(date, visibleRange.a()) < 0 || JNSBA.a(date, visibleRange.b()) > 0)
		{
			return null;
		}
		for (int i = 0; i < monthRows; i++)
		{
			for (int j = 0; j < monthColumns; j++)
			{
				JNSZ month = months[i, j];
				if (JNSBA.a(date, month.a().a()) >= 0 && JNSBA.a(date, month.a().b()) <= 0)
				{
					return month;
				}
			}
		}
		return null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public object z()
	{
		if (!valueIsNull)
		{
			return selectedDate;
		}
		return null;
	}

	/// <summary>
	/// Null becomes today with valueIsNull set. The old cell is repainted first. A date before the
	/// first month, or after the last day of the last visible month, scrolls so that date's month
	/// is first. Example: with January 1 first and two pages, the limit is the end of February, so
	/// March 10 leads to a(March 1).
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void c(object value)
	{
		valueIsNull = false;
		if (value == null)
		{
			value = DateTime.Now.Date;
			valueIsNull = true;
		}
		InvalidateDate(selectedDate);
		selectedDate = (DateTime)value;
		if (selectedDate < firstMonth)
		{
			a(new DateTime(selectedDate.Year, selectedDate.Month, 1));
			return;
		}
		// An empty page grid counts as one page.
		int monthCount = months.Length;
		if (monthCount == 0)
		{
			monthCount = 1;
		}
		DateTime lastDay = firstMonth.AddMonths(monthCount - 1);
		lastDay = new DateTime(lastDay.Year, lastDay.Month, DateTime.DaysInMonth(lastDay.Year, lastDay.Month));
		if (selectedDate > lastDay)
		{
			lastDay = new DateTime(selectedDate.Year, selectedDate.Month, 1);
			a(lastDay);
			return;
		}
		InvalidateDate(selectedDate);
	}

	private JNSAA DayForDate(object date)
	{
		if (date == null || !(date is DateTime))
		{
			return null;
		}
		if (JNSBA.a(date, visibleRange.a()) < 0 || JNSBA.a(date, visibleRange.b()) > 0)
		{
			return null;
		}
		JNSZ month = MonthContaining(date);
		if (month != null)
		{
			return month.bzw(date);
		}
		return null;
	}

	private void InvalidateDate(DateTime date)
	{
		JNSAA day = DayForDate(date);
		if (day != null)
		{
			InvalidateRectangle(day.a());
		}
	}

	private void InvalidateRectangle(Rectangle bounds)
	{
		Region region = new Region(bounds);
		Invalidate(region);
		region.Dispose();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Color A()
	{
		return todayBorderColor;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void b(Color value)
	{
		todayBorderColor = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool B()
	{
		return highlightToday;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void f(bool value)
	{
		highlightToday = value;
		InvalidateAll();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Color C()
	{
		return titleBackColor;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void c(Color value)
	{
		titleBackColor = value;
		InvalidateAll();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Color D()
	{
		return titleForeColor;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void d(Color value)
	{
		titleForeColor = value;
		InvalidateAll();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public SelectionStyleEnum E()
	{
		return selectionStyle;
	}

	/// <summary>
	/// Switching to Range seeds a one-day range at selectedDate when none exists. Otherwise it
	/// reapplies the stored range so the current limit is enforced.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void a(SelectionStyleEnum value)
	{
		selectionStyle = value;
		if (selectionStyle == SelectionStyleEnum.Range)
		{
			if (selectionRange.a() == null && selectionRange.b() == null)
			{
				a(new JNSY(selectedDate, selectedDate));
				return;
			}
			a(selectionRange);
		}
	}

	/// <summary>
	/// Orders the endpoints, clamps the day count to maxSelectionCount, clears the old days' flags,
	/// sets the new ones, and invalidates only the union of those cells.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void a(JNSY value)
	{
		Region region = new Region(new Rectangle(0, 0, 0, 0));
		JNSY range = value;
		if (JNSBA.a(range.a(), range.b()) > 0)
		{
			DateTime dateTime = (DateTime)range.a();
			range.a((DateTime)range.b());
			range.b(dateTime);
		}
		int dayCount = CountDays((DateTime)range.a(), (DateTime)range.b());
		// Example: with a limit of 7, anchor March 10 and a drag to March 20 count 11 days, so the
		// end becomes March 16, giving 7 days.
		if (dayCount > maxSelectionCount)
		{
			if (rangeAnchor == null)
			{
				range.b(((DateTime)range.a()).AddDays(maxSelectionCount - 1));
			}
			else if (JNSBA.a(rangeAnchor, range.a()) > 0)
			{
				range.a(((DateTime)rangeAnchor).AddDays(-maxSelectionCount + 1));
			}
			else
			{
				range.b(((DateTime)rangeAnchor).AddDays(maxSelectionCount - 1));
			}
		}
		if (range.a() == selectionRange.a() && range.b() == selectionRange.b())
		{
			return;
		}
		if (selectionRange.a() != null && selectionRange.b() != null)
		{
			DateTime dateTime = (DateTime)selectionRange.a();
			while (JNSBA.a(dateTime, selectionRange.b()) <= 0)
			{
				JNSAA day = DayForDate(dateTime);
				if (day != null)
				{
					day.d(false);
					region.Union(day.a());
				}
				dateTime = dateTime.AddDays(1.0);
			}
		}
		// A missing endpoint is copied from the other one, so a stored range always has both ends
		// or neither.
		if (range.a() == null)
		{
			range.a(range.b());
		}
		if (range.b() == null)
		{
			range.b(range.a());
		}
		selectionRange = range;
		if (selectionRange.a() != null && selectionRange.b() != null)
		{
			DateTime dateTime = (DateTime)selectionRange.a();
			while (JNSBA.a(dateTime, selectionRange.b()) <= 0)
			{
				JNSAA day2 = DayForDate(dateTime);
				if (day2 != null)
				{
					day2.d(true);
					region.Union(day2.a());
				}
				dateTime = dateTime.AddDays(1.0);
			}
		}
		Invalidate(region);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int G()
	{
		return maxSelectionCount;
	}

	/// <summary>
	/// Range style reapplies the clamp at once. Free style only repaints.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void b(int value)
	{
		maxSelectionCount = value;
		if (selectionStyle == SelectionStyleEnum.Range)
		{
			a(selectionRange);
		}
		else if (selectionStyle == SelectionStyleEnum.Free)
		{
			InvalidateAll();
		}
	}

	/// <summary>
	/// Counts whole days inclusively in either order, ignoring time of day. March 10 to March 16
	/// gives 7.
	/// </summary>
	private int CountDays(DateTime first, DateTime second)
	{
		DateTime dateTime = first.Date;
		DateTime dateTime2 = second.Date;
		TimeSpan timeSpan = dateTime.Subtract(dateTime2);
		int num = timeSpan.Days;
		if (num < 0)
		{
			num = -num;
		}
		return num + 1;
	}

	/// <summary>
	/// Lets an owner forward keys it receives into this calendar's handling.
	/// </summary>
	internal bool a(System.Windows.Forms.Keys keyData)
	{
		return ProcessDialogKey(keyData);
	}

	/// <summary>
	/// Page Up and Page Down move by a month, the arrow keys by a day or a week, all through
	/// c(object), so the view scrolls when needed. Enter, F4 and Alt+Up commit, Escape cancels, and
	/// Tab is reported as unhandled.
	/// </summary>
	protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
	{
		Keys keys = keyData;
		switch (keys)
		{
		case Keys.Prior:
			c(selectedDate.AddMonths(-1));
			return true;
		case Keys.Next:
			c(selectedDate.AddMonths(1));
			return true;
		case Keys.Up:
			c(selectedDate.AddDays(-7.0));
			return true;
		case Keys.Left:
			c(selectedDate.AddDays(-1.0));
			return true;
		case Keys.Right:
			c(selectedDate.AddDays(1.0));
			return true;
		case Keys.Return:
		case Keys.F4:
		case Keys.Up | Keys.Alt:
			g(false);
			return true;
		case Keys.Escape:
			g(true);
			return true;
		case Keys.Tab:
			return false;
		default:
			if (keys != Keys.Down)
			{
				return base.ProcessDialogKey(keyData);
			}
			c(selectedDate.AddDays(7.0));
			return true;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string H()
	{
		return todayButtonText;
	}

	/// <summary>
	/// Only stores the text. Nothing is repainted here.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public void a(string value)
	{
		if (value != todayButtonText)
		{
			todayButtonText = value;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string I()
	{
		return noneButtonText;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void b(string value)
	{
		if (value != noneButtonText)
		{
			noneButtonText = value;
		}
	}

	/// <summary>
	/// Creates the predefined selected style on first use.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal GridEXFormatStyle J()
	{
		if (selectedFormatStyle == null)
		{
			selectedFormatStyle = new GridEXFormatStyle(null, PredefinedStyle.SelectedFormatStyle);
		}
		return selectedFormatStyle;
	}

	/// <summary>
	/// Keeps a new GridEXFormatStyle built from the one passed in, with empty fore and back colors
	/// filled with the highlight pair.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal void a(GridEXFormatStyle value)
	{
		selectedFormatStyle = value;
		if (selectedFormatStyle != null)
		{
			selectedFormatStyle = new GridEXFormatStyle(selectedFormatStyle);
			if (selectedFormatStyle.ForeColor == Color.Empty)
			{
				selectedFormatStyle.ForeColor = System.Drawing.SystemColors.HighlightText;
			}
			if (selectedFormatStyle.BackColor == Color.Empty)
			{
				selectedFormatStyle.BackColor = System.Drawing.SystemColors.Highlight;
			}
		}
	}

	protected override void WndProc(ref Message m)
	{
		// Message 31 closes the calendar as cancelled before default processing.
		if (m.Msg == 31)
		{
			g(true);
			base.WndProc(ref m);
			return;
		}
		base.WndProc(ref m);
	}

	/// <summary>
	/// One-shot 20 ms timer. Its tick calls JNSBA.a(this, true) if the calendar is still visible,
	/// then stops, unhooks and disposes itself.
	/// </summary>
	private void StartCaptureTimer()
	{
		captureTimer = new Timer();
		captureTimer.Interval = 20;
		captureTimer.Tick += new EventHandler(OnCaptureTimerTick);
		captureTimer.Enabled = true;
	}

	private void OnCaptureTimerTick(object sender, EventArgs e)
	{
		if (Visible)
		{
			JNSBA.a(this, true);
		}
		if (captureTimer != null)
		{
			captureTimer.Stop();
			captureTimer.Tick -= new EventHandler(OnCaptureTimerTick);
			captureTimer.Dispose();
			captureTimer = null;
		}
	}

	/// <summary>
	/// Marks the calendar as shown, re-measures, and places it right-aligned 3 pixels inside the
	/// owner's right edge, 1 pixel below it, kept within the virtual screen.
	/// </summary>
	internal void a(Rectangle ownerBounds, JNSU listener)
	{
		se = true;
		dropDownOwner = listener;
		i();
		s();
		int left = ownerBounds.Right - Width - 3;
		int top = ownerBounds.Bottom + 1;
		previousParent = JNSDJ.cif(Handle, System.IntPtr.Zero);
		Point point = new Point(left, top);
		if (point.X + Width > SystemInformation.VirtualScreen.Right)
		{
			point.X = SystemInformation.VirtualScreen.Right - Width;
		}
		if (point.X < SystemInformation.VirtualScreen.Left)
		{
			point.X = SystemInformation.VirtualScreen.Left;
		}
		// When it does not fit below, it flips above if there is more room there, clamping the top
		// and shrinking the height. Otherwise it shrinks to the space below. Example: owner bottom
		// 1000, top 980, height 200 and screen bottom 1080 place it at 780.
		if (point.Y + Height > SystemInformation.VirtualScreen.Bottom)
		{
			if (ownerBounds.Y > SystemInformation.VirtualScreen.Bottom - ownerBounds.Bottom)
			{
				point.Y = ownerBounds.Y - Height;
				if (point.Y < SystemInformation.VirtualScreen.Top)
				{
					point.Y = SystemInformation.VirtualScreen.Top;
					Height = ownerBounds.Y - SystemInformation.VirtualScreen.Top;
				}
			}
			else
			{
				Height = SystemInformation.VirtualScreen.Bottom - ownerBounds.Bottom;
			}
		}
		Location = point;
		JNSDJ.a(Handle, new System.IntPtr(-1), 0, 0, 0, 0, 3);
		Visible = true;
		Update();
	}

	/// <summary>
	/// Does nothing unless shown. The owner is notified once and then released, so a second call
	/// cannot report twice.
	/// </summary>
	internal void g(bool cancelled)
	{
		if (!se)
		{
			return;
		}
		h(cancelled);
		if (dropDownOwner != null)
		{
			dropDownOwner.OnDropListHide(cancelled);
			dropDownOwner = null;
		}
	}

	/// <summary>
	/// Hides the calendar and restores the saved parent handle before resetting it.
	/// </summary>
	internal void h(bool cancelled)
	{
		se = false;
		Hide();
		JNSDJ.cif(Handle, previousParent);
		JNSBA.a(this, false);
		previousParent = System.IntPtr.Zero;
	}

	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams createParams = base.CreateParams;
			// Adds extended window style bit 128 to the created window.
			createParams.ExStyle |= 128;
			return createParams;
		}
	}
  }
}
