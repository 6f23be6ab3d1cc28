/*
 * The month grid of the drop-down Calendar. A TimelineCtrl is one month of the grid: its caption
 * (Rectangle), the week-number column left of the days (Bounds), a row of seven day names and six
 * weeks of DateAppointment day cells. SetCtrlParties places the parts from the measured cell size;
 * SetInfo fills the 42 cells starting at the week that holds the first of the month. Days of the
 * neighbouring months are shown only in the first and the last month of the grid. A ButtonItem is
 * one of the buttons under the grid (Today, None).
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine
{
	internal class TimelineCtrl
	{
		private int id;
		private Size ctrlSize = Size.Empty;
		private Rectangle rectangle = Rectangle.Empty;
		private Rectangle bounds = Rectangle.Empty;
		private int headerHeight;
		private int month = DateTime.Today.Month;
		private int year = DateTime.Today.Year;
		private DateTime minimumDate = DateTime.MinValue;
		private DateTime maximumDate = DateTime.MaxValue;
		private bool mouseOver;
		private bool selected;
		private DateRange range;
		private readonly DateAppointment[] dayHeaders = new DateAppointment[7];
		private readonly DateAppointment[,] days = new DateAppointment[6, 7];

		internal TimelineCtrl()
		{
			for (int i = 0; i < 7; i++)
				dayHeaders[i] = new DateAppointment();
			for (int r = 0; r < 6; r++)
				for (int c = 0; c < 7; c++)
					days[r, c] = new DateAppointment();
		}

		// Position of the month in the grid, counted from the top-left month.
		internal int Id
		{
			get { return id; }
		}

		internal void SetId(int value)
		{
			id = value;
		}

		// The month caption.
		internal Rectangle Rectangle
		{
			get { return rectangle; }
		}

		// The week-number column left of the days.
		internal Rectangle Bounds
		{
			get { return bounds; }
		}

		internal int Month
		{
			get { return month; }
		}

		internal int Year
		{
			get { return year; }
		}

		internal bool MouseOver
		{
			get { return mouseOver; }
		}

		internal bool Selected
		{
			get { return selected; }
		}

		// The dates whose cells are shown for this month.
		internal DateRange Range
		{
			get { return range; }
		}

		// The caption text: the month's name and year.
		internal string Text
		{
			get { return new DateTime(year, month, 1).ToString("MMMM yyyy", CultureInfo.CurrentCulture); }
		}

		internal Size GetCtrlSize()
		{
			return ctrlSize;
		}

		internal void SetCtrlSize(Size value)
		{
			ctrlSize = value;
		}

		// The caption rectangle; its height is the caption height of every month.
		internal void SetRectangle(Rectangle value)
		{
			rectangle = value;
			headerHeight = value.Height;
		}

		/// <summary>
		/// Places the caption, the week-number column, the day names and the day cells at offset.
		/// Cells are itemWidth by itemHeight; the week-number column and the space right of the days
		/// are boxWidth wide.
		/// </summary>
		internal void SetCtrlParties(int itemWidth, int itemHeight, int boxWidth, Point offset, Size borderSize)
		{
			int width = boxWidth * 2 + itemWidth * 7;
			if (headerHeight <= 0)
				headerHeight = Math.Max(0, ctrlSize.Height - itemHeight * 7 - 4);
			ctrlSize = new Size(width, headerHeight + itemHeight * 7 + 4);
			rectangle = new Rectangle(offset.X, offset.Y, width, headerHeight);
			int top = offset.Y + headerHeight + 2;
			bounds = new Rectangle(offset.X, top, boxWidth, itemHeight * 7);
			int left = offset.X + boxWidth;
			for (int i = 0; i < 7; i++)
				dayHeaders[i].SetRectangle(new Rectangle(left + i * itemWidth, top, itemWidth, itemHeight));
			for (int r = 0; r < 6; r++)
				for (int c = 0; c < 7; c++)
					days[r, c].SetRectangle(new Rectangle(left + c * itemWidth, top + (r + 1) * itemHeight, itemWidth, itemHeight));
		}

		internal void SetMonth(int value)
		{
			month = value;
		}

		internal void SetYear(int value)
		{
			year = value;
		}

		internal void SetMinimumDate(DateTime value)
		{
			minimumDate = value;
		}

		internal void SetMaximumDate(DateTime value)
		{
			maximumDate = value;
		}

		/// <summary>
		/// Fills the day cells. The first cell is the first day of the week that holds the first of
		/// the month; days of the month before are shown only in the first month of the grid, days
		/// of the month after only in the last.
		/// </summary>
		internal void SetInfo(bool isFirst, bool isLast, DayOfWeek firstDayOfWeek)
		{
			DateTime first = new DateTime(year, month, 1);
			System.DayOfWeek weekStart = TimeLineHelper.ToSystemDayOfWeek(firstDayOfWeek);
			int back = ((int)first.DayOfWeek - (int)weekStart + 7) % 7;
			DateTime date = first.AddDays(-back);
			DateTime rangeStart = first;
			DateTime rangeEnd = first.AddMonths(1).AddDays(-1);
			for (int r = 0; r < 6; r++)
			{
				for (int c = 0; c < 7; c++)
				{
					DateAppointment day = days[r, c];
					bool inMonth = date.Month == month && date.Year == year;
					bool visible = inMonth || (isFirst && date < first) || (isLast && date > first);
					day.SetDate(date, visible, !inMonth, visible && date >= minimumDate.Date && date <= maximumDate.Date);
					if (visible && date < rangeStart)
						rangeStart = date;
					if (visible && date > rangeEnd)
						rangeEnd = date;
					date = date.AddDays(1);
				}
			}
			range = new DateRange(rangeStart, rangeEnd);
		}

		internal DateAppointment GetDay(int row, int column)
		{
			return days[row, column];
		}

		internal DateAppointment GetDayHeader(int index)
		{
			return dayHeaders[index];
		}

		// The shown day cell at x,y; with useDateArea the point must lie inside the cell.
		internal DateAppointment HitTest(int x, int y, bool useDateArea)
		{
			for (int r = 0; r < 6; r++)
			{
				for (int c = 0; c < 7; c++)
				{
					DateAppointment day = days[r, c];
					Rectangle cell = day.Rectangle;
					if (!useDateArea)
						cell.Inflate(1, 1);
					if (day.CurrVisible && cell.Contains(x, y))
						return day;
				}
			}
			return null;
		}

		// The shown cell of a date, or null.
		internal DateAppointment FindChild(DateTime date)
		{
			date = date.Date;
			for (int r = 0; r < 6; r++)
				for (int c = 0; c < 7; c++)
					if (days[r, c].CurrVisible && days[r, c].Date == date)
						return days[r, c];
			return null;
		}

		internal void SetMouseOver(bool value)
		{
			mouseOver = value;
		}

		internal void SetSelected(bool value)
		{
			selected = value;
		}
	}

	/// <summary>
	/// One day cell of the month grid (or one day-name cell).
	/// </summary>
	internal class DateAppointment
	{
		private DateTime date;
		private Rectangle rectangle = Rectangle.Empty;
		private bool visible;
		private bool opposite;
		private bool enabled;
		private bool bold;
		private bool hot;
		private bool pressed;

		internal DateTime Date
		{
			get { return date; }
		}

		internal int Year
		{
			get { return date.Year; }
		}

		internal int Month
		{
			get { return date.Month; }
		}

		internal Rectangle Rectangle
		{
			get { return rectangle; }
		}

		internal Rectangle Bounds
		{
			get { return rectangle; }
		}

		// The day number shown in the cell.
		internal string Text
		{
			get { return date.Day.ToString(CultureInfo.CurrentCulture); }
		}

		// Shown in the grid.
		internal bool CurrVisible
		{
			get { return visible; }
		}

		// A day of the month before or after, drawn with the trailing style.
		internal bool CurrOpposite
		{
			get { return opposite; }
		}

		// Shown and between the calendar's minimum and maximum dates.
		internal bool CurrEnabled
		{
			get { return enabled; }
		}

		internal bool IsBold
		{
			get { return bold; }
		}

		internal bool Hot
		{
			get { return hot; }
			set { hot = value; }
		}

		internal bool Pressed
		{
			get { return pressed; }
			set { pressed = value; }
		}

		internal void SetRectangle(Rectangle value)
		{
			rectangle = value;
		}

		internal void SetDate(DateTime value, bool isVisible, bool isOpposite, bool isEnabled)
		{
			date = value.Date;
			visible = isVisible;
			opposite = isOpposite;
			enabled = isEnabled;
			bold = false;
		}

		// Bold marks a day that has items or is one of the bolded dates.
		internal void SetAppointmentBold(bool value)
		{
			bold = value;
		}

		internal bool Contains(int x, int y)
		{
			return rectangle.Contains(x, y);
		}
	}

	/// <summary>
	/// A push button drawn by the calendar under its month grid.
	/// </summary>
	internal class ButtonItem
	{
		private readonly Calendar owner;
		internal Rectangle Bounds = Rectangle.Empty;
		private bool hot;
		private bool pressed;

		internal ButtonItem(Calendar owner, int style)
		{
			this.owner = owner;
		}

		internal bool Hot
		{
			get { return hot; }
		}

		internal bool Pressed
		{
			get { return pressed; }
		}

		internal bool Contains(int x, int y)
		{
			return !Bounds.IsEmpty && Bounds.Contains(x, y);
		}

		internal void SetHot(bool value)
		{
			if (hot != value)
			{
				hot = value;
				Repaint();
			}
		}

		internal void SetPressed(bool value)
		{
			if (pressed != value)
			{
				pressed = value;
				Repaint();
			}
		}

		private void Repaint()
		{
			if (owner != null && !Bounds.IsEmpty)
				owner.Invalidate(Bounds);
		}

		/// <summary>
		/// Draws the button with the colours of the scroll bar style: raised, or sunken while
		/// pressed, with the text centred.
		/// </summary>
		internal void Draw(Graphics g, string text, Font font, ScrollBarStyle style, bool rightToLeft)
		{
			if (Bounds.IsEmpty)
				return;
			Color back = style != null && !style.ControlColor.IsEmpty ? style.ControlColor : SystemColors.Control;
			using (Brush brush = new SolidBrush(back))
				g.FillRectangle(brush, Bounds);
			ControlPaint.DrawBorder3D(g, Bounds, pressed ? Border3DStyle.Sunken : (hot ? Border3DStyle.Raised : Border3DStyle.RaisedInner));
			TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;
			if (rightToLeft)
				flags |= TextFormatFlags.RightToLeft;
			Rectangle textBounds = Bounds;
			if (pressed)
				textBounds.Offset(1, 1);
			TextRenderer.DrawText(g, text, font, textBounds, SystemColors.ControlText, flags);
		}
	}
}
