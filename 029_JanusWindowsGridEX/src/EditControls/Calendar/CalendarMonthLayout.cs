using System;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX.EditControls.Calendar;

using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal class CalendarMonthLayout
	{
		internal CalendarMonthLayout()
		{
			this.weekRects = new CalendarDayCell[7];
			this.dayRects = new CalendarDayCell[6, 7];
			for (int i = 0; i < 7; i++)
			{
				this.weekRects[i] = new CalendarDayCell();
				for (int j = 0; j < 6; j++)
				{
					this.dayRects[j, i] = new CalendarDayCell();
				}
			}
			this.calendarRenderInfo.AllowShowNonCurrentDateButtons = true;
			this.calendarRenderInfo.AllowToSelectOtherMonthDays = true;
		}

		private DateRange selBounds; 
		private DateTime monthstart; 
		/* month that we are show*/
		private int monthshown; 
		/** Year which month is shown */
		private int yearshown; 
		private ButtonDrawState calendarRenderInfo;
		private CalendarDayCell[] weekRects;
		private CalendarDayCell[,] dayRects;
		private Size cSize;
		private Size dSize;

		internal int MonthShown
		{
			get { return this.monthshown; }
			set { this.monthshown = value; }
		}

		internal int YearShown
		{
			get { return this.yearshown; }
			set { this.yearshown = value; }
		}

		internal int FirstYear { get; set; }

		/// <summary>
		/// Gets or sets the position of the month among the months the calendar shows.
		/// </summary>
		internal int Index { get; set; }

		internal string MonthName 
		{
			get
			{
				DateTime jsDate = new DateTime(this.yearshown, this.monthshown, 1);
				return jsDate.ToString("MMMM", JNSCK.CultureInfo);
			} 
		}

		internal ButtonDrawState CalendarRenderInfo
		{
			get { return this.calendarRenderInfo; }
		}

		internal Rectangle Bounds
		{
			get { return this.calendarRenderInfo.Bounds; }
			set { this.calendarRenderInfo.Bounds = value; }
		}

		internal CalendarDayCell GetWeekRect(int i)
		{
			return this.weekRects[i];
		}

		internal CalendarDayCell GetDayRect(int i, int j)
		{
			return this.dayRects[i, j];
		}

		internal Size CSize
		{
			get
			{
				return this.cSize;
			}
			set
			{
				this.cSize = value;
			}
		}

		internal void SetSizes(int dayWidth, int dayHeight, int offset, Point baseOffset)
		{
			this.dSize = new Size(dayWidth, dayHeight);
			this.calendarRenderInfo.Bounds.Offset(baseOffset);

			int nextRectTop = this.calendarRenderInfo.Bounds.Bottom;
			int nextRectLeft = baseOffset.X + offset;
			int i;
			for (i = 0; i < 7; i++)
			{
				this.weekRects[i].Bounds = new Rectangle(nextRectLeft, nextRectTop, dayWidth, dayHeight + 1);
				nextRectLeft += dayWidth;
			}
			nextRectTop = nextRectTop + 1;
			int _month;
			for (_month = 0; _month < 6; _month++)
			{
				nextRectTop += dayHeight;
				nextRectLeft = baseOffset.X + offset;
				for (i = 0; i < 7; i++)
				{
					this.dayRects[_month, i].Bounds = new Rectangle(nextRectLeft, nextRectTop, dayWidth, dayHeight);
					nextRectLeft += dayWidth;
				}
			}
			this.CSize = new Size(this.dayRects[5, 6].Bounds.Right + offset, this.dayRects[5, 6].Bounds.Bottom);
		}

		internal void SetMonthView(bool showOtherMonthToBegin, bool showOtherMonthToEnd, DaysOfWeekEnum firstDayOfWeek)
		{
			DateTime firstDayOfTheMonth;
			DateTime firstDayToShow;
			int firstDayOfWeekInt;
			int firstDayOffset;
			int MonthOffset = -1;
			firstDayOfTheMonth = new DateTime(this.yearshown, this.monthshown, 1);
			DateTimeFormatInfo dateFormatInformation = JNSCK.CultureInfo.DateTimeFormat;

			if ((firstDayOfWeek == DaysOfWeekEnum.Default))
			{
				firstDayOfWeekInt = (int)dateFormatInformation.FirstDayOfWeek;
			}
			else
			{
				firstDayOfWeekInt = (int)firstDayOfWeek;
			}

			firstDayOffset = ((int)firstDayOfTheMonth.DayOfWeek - firstDayOfWeekInt);
	
			if ((firstDayOffset < 0))
			{
				firstDayOffset = (firstDayOffset + 7);
			}

			if ((firstDayOfTheMonth > DateTime.MinValue))
			{
				firstDayToShow = firstDayOfTheMonth.AddDays(-firstDayOffset);
			}
			else
			{
				MonthOffset = firstDayOffset;
				firstDayToShow = firstDayOfTheMonth;
			}
			this.monthstart = firstDayToShow;

			bool dayGeneratorError = false;
			CalendarDayCell dayInfoObject;
			object minVal = null;
			object maxVal = null;

			int rownum, colnum;
			for (rownum = 0; rownum < 6; rownum++)
			{
				if (rownum > 0)
				{
					MonthOffset = 0;
				}
				for (colnum = 0; colnum < 7; colnum++)
				{
					dayInfoObject = this.dayRects[rownum, colnum];
					dayInfoObject.Visible = false;
					dayInfoObject.Day = firstDayToShow;
					dayInfoObject.Visible = true;
					dayInfoObject.Selected = false;
					dayInfoObject.Focused = false;
					dayInfoObject.Focusable = false;
					if (dayGeneratorError)
					{
						dayInfoObject.Visible = false;
					}
					else if (firstDayToShow.Month != this.monthshown)
					{
						if ((firstDayToShow < firstDayOfTheMonth))
						{
							if (showOtherMonthToBegin)
							{
								dayInfoObject.Focusable = true;
							}
							else
							{
								dayInfoObject.Visible = false;
							}
						}
						else
						{
							if (showOtherMonthToEnd)
							{
								dayInfoObject.Focusable = true;
							}
							else
							{
								dayInfoObject.Visible = false;
							}
						}
					}
					if (dayInfoObject.Visible)
					{
						dayInfoObject.Text = firstDayToShow.Day.ToString(JNSCK.CultureInfo);
						if (minVal == null)
						{
							minVal = firstDayToShow;
						}

						maxVal = firstDayToShow;
					}
					if (MonthOffset > colnum)
					{
						dayInfoObject.Visible = false;
						continue;
					}
					try
					{
						firstDayToShow = firstDayToShow.AddDays(1.0);
					}
					catch
					{
						dayGeneratorError = true;
					}
				}
			}
			this.selBounds = new DateRange(minVal, maxVal);
		}

		internal DateRange GetSelBounds()
		{
			return this.selBounds;
		}

		internal CalendarDayCell GetDayRectByDate(object theDate)
		{
			if (theDate is DateTime && (JNSCK.CompareCellDate(theDate, this.selBounds.Start) >= 0 && JNSCK.CompareCellDate(theDate, this.selBounds.End) <= 0))
			{
				int nday;
				int ndiff;

				DateTime databaseDate = (DateTime)theDate;
				if (databaseDate.Month == this.monthstart.Month)
				{
					nday = databaseDate.Day - this.monthstart.Day;
				}
				else
				{
					nday = databaseDate.Date.Subtract(this.monthstart.Date).Days;
				}
				ndiff = nday / 7;
				int nindex = nday % 7;
				return this.dayRects[ndiff, nindex];
			}
			return null;
		}

		internal CalendarDayCell GetDayRectByMousePoint(int X, int Y)
		{
			CalendarDayCell firstRect = this.dayRects[0, 0];
			CalendarDayCell lastRect = this.dayRects[5, 6];

			if (Y < firstRect.Bounds.Top || Y >= lastRect.Bounds.Bottom)
				return null;

			if (X < firstRect.Bounds.Left || X >= lastRect.Bounds.Right)
				return null;

			X = X - firstRect.Bounds.Left;
			Y = Y - firstRect.Bounds.Top;
			int lineNumber = Y / this.dSize.Height;
			int dayNumber = X / this.dSize.Width;
			return this.dayRects[lineNumber, dayNumber];
		}
	}
}
