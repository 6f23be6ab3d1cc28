using System;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.TimeLine
{
	class MonthGridLayout
	{
		#region Fields

		private DateTime dateTimeFirst;

		private int intDayOffset;
		private int intMonth;

		private bool isPaintPrevVals;
		private bool isPaintNextVals;

		private int intYear;

		private DateTime dateTimeMonth;
		private DateTime dateTimeMonthEnd;

		private Rectangle rectHeader;
		private Rectangle rectHeaderCol;
		private Rectangle rectHeaderRow;
		private Size sizeCell;
		private MonthGridCell[] dayHeaders;
		private MonthGridCell[,] dateCells;
		private Size sizeControl;
		private DateRange dateRange;
		#endregion

		#region Constructor
		internal MonthGridLayout()
		{
			dayHeaders = new MonthGridCell[7];
			dateCells = new MonthGridCell[6, 7];
			for (int i = 0; i < 7; i++)
			{
				this.dayHeaders[i] = new MonthGridCell();
				for (int j = 0; j < 6; j++)
					this.dateCells[j, i] = new MonthGridCell();
			}
		}
		#endregion
		#region Public Functions
		public bool PaintPreviousValues
		{
			get
			{
				return this.isPaintPrevVals;
			}
			set
			{
				this.isPaintPrevVals = value;
			}
		}
		public bool PaintNextValues
		{
			get
			{
				return this.isPaintNextVals;
			}
			set
			{
				this.isPaintNextVals = value;
			}
		}
		#endregion

		#region Internal Functions
		internal int DayOffset
		{
			get { return this.intDayOffset; }
			set { this.intDayOffset = value; }
		}
		internal int Month
		{
			get { return this.intMonth; }
			set { this.intMonth = value; }
		}
		internal int Year
		{
			get { return this.intYear; }
			set { this.intYear = value; }
		}
		internal DateTime DateTimeMonthStart
		{
			get { return this.dateTimeMonth; }
			set { this.dateTimeMonth = value; }
		}
		internal DateTime DateTimeMonthEnd
		{
			get { return this.dateTimeMonthEnd; }
			set { this.dateTimeMonthEnd = value; }
		}
		internal string MonthName
		{
			get
			{
                DateTime dt = new DateTime(intYear, intMonth, 1);

                return dt.ToString("MMMM yyyy", Application.CurrentCulture);
			}
		}
		internal Rectangle Header
		{
			get { return this.rectHeader; }
			set { this.rectHeader = value; }
		}
		internal MonthGridCell DayHeader(int dayOfSys)
		{
			return (dayHeaders[dayOfSys]);
		}
		internal MonthGridCell DateCell(int row, int col)
		{
			return (dateCells[row, col]);
		}
		internal Size Size
		{
			get { return this.sizeControl; }
			set { this.sizeControl = value; }
		}
		internal void Set(int col, int row, int ro, Point position)
		{
			this.sizeCell = new Size(col, row);
			this.rectHeader.Offset(position);
			int top = this.rectHeader.Bottom;
			int left = ro + position.X + this.rectHeader.Left;
			int i;
			for (i = 0; i < 7; ++i)
			{
				this.dayHeaders[i].Bounds = new Rectangle(left, top, col, row + 1);
				left += col;
			}
			++top;
			for (int j = 0; j < 6; ++j)
			{
				top += row;
				left = position.X + ro + this.rectHeader.Left;
				for (i = 0; i < 7; ++i)
				{
					this.dateCells[j, i].Bounds = new Rectangle(left, top, col, row);
					left += col;
				}
			}
			this.Size = new Size(dateCells[5, 6].Bounds.Right + ro, dateCells[5, 6].Bounds.Bottom);
			this.rectHeaderCol = new Rectangle(position.X + this.rectHeader.Left, this.rectHeader.Bottom, ro, Size.Height - this.rectHeader.Height);
			this.rectHeaderRow = new Rectangle(this.dayHeaders[6].Bounds.Right, this.rectHeader.Bottom, ro, this.rectHeaderCol.Height);
		}

		internal void Set(int col, int row, int ro, Point position, Size dropSize)
		{
			// Set the size of our day and date cells using the formulas found above
			this.sizeCell = new Size(col, row);

			// Update our header position
			this.rectHeader.Offset(position);

			// Set the day label bounds
			int top = this.rectHeader.Bottom;
			int left = ro + position.X;
			int i;
			for (i = 0; i < 7; ++i)
			{
				this.dayHeaders[i].Bounds =
					new Rectangle(left, top, col, row + 1);
				left += col;
			}

			// Set the day date date bounds
			++top;
			for (int j = 0; j < 6; ++j)
			{
				top += row;
				left = position.X + ro;

				for (i = 0; i < 7; ++i)
				{
					this.dateCells[j, i].Bounds =
						new Rectangle(left, top, col, row);
					left += col;
				}
			}


			// Set the control size and return
			this.Size =
				new Size(dateCells[5, 6].Bounds.Right +
				ro, dateCells[5, 6].Bounds.Bottom);

			this.rectHeaderCol =
				new Rectangle(this.rectHeader.Left, this.rectHeader.Bottom,
				ro, Size.Height - this.rectHeader.Bottom);

			this.rectHeaderRow =
				new Rectangle(this.dayHeaders[6].Bounds.Right,
				this.rectHeader.Bottom, ro, this.rectHeaderCol.Height);
		}

		internal void Fit(bool backFit, bool at6weeks, DayOfWeek fdow)
		{
			// Initialize holders for our dates
			DateTime dateTimeFirstCell;
			DateTime dateTimeFirst = System.DateTime.MinValue;
			DateTime dateTimeLast = System.DateTime.MinValue;

			// Get the first day of our current month and year
			DateTime dt = new DateTime(this.intYear, this.intMonth, 1);

			// Determine the allignment of the first weekday for our month
			int offsetValue;
			int intFdow = (int)TimeLineHelper.ToSystemDayOfWeek(fdow);

			// Determine our starting position
			int dow = (int)dt.DayOfWeek;
			if (dow > intFdow)
				offsetValue = dow - intFdow;
			else if (dow < intFdow)
				offsetValue = 7 - (intFdow - dow);
			else
				offsetValue = 0;

			// If we are using a back-fit, make sure we have a previous date
			if (offsetValue == 0 && backFit)
				dateTimeFirstCell = dt.AddDays(-7);
			else
				dateTimeFirstCell = dt.AddDays(-offsetValue);

			this.dateTimeFirst = dateTimeFirstCell;

			// Start our cell's dates
			for (int i = 0; i < 6; ++i)
			{
				for (int j = 0; j < 7; ++j)
				{
					// Get our current nth MonthGridCell and store the
					// date in the MonthGridCell instance
					MonthGridCell e = this.dateCells[i, j];
					e.Date = dateTimeFirstCell;
					if (dateTimeFirstCell < this.dateTimeMonth ||
						dateTimeFirstCell > this.dateTimeMonthEnd)
						e.Bound = false;
					else
						e.Bound = true;

					// Set our holders for this MonthGridCell
					e.IsPaintText = true;
					e.HasDragItem = false;
					e.Selected = false;
					e.Fill = false;

					// If we are not dealing with our current
					// month, figure out what we should do with it
					if (dateTimeFirstCell.Month != this.intMonth)
					{
						// If we need to paint the previous dates that
						// are not in the current month
						if (dateTimeFirstCell < dt)
						{
							// If previous-month dates should be painted
							if (backFit)
								e.Fill = true;
							else
								e.IsPaintText = false;
						}
						else
						{
							// If other-month dates should be painted
							if (at6weeks)
								e.Fill = true;
							else
								e.IsPaintText = false;
						}
					}

					// If this MonthGridCell shows its text, set the text
					// and store the first and last date of our month
					if (e.IsPaintText)
					{
						e.Text = dateTimeFirstCell.Day.ToString(Application.CurrentCulture);
						if (dateTimeFirst == System.DateTime.MinValue)
							dateTimeFirst = dateTimeFirstCell;
						dateTimeLast = dateTimeFirstCell;
					}
					// Set our new dayDate
					dateTimeFirstCell = dateTimeFirstCell.AddDays(1);
				}
			}

			// Stroe the new value
			this.dateRange = new DateRange(dateTimeFirst,
										   dateTimeLast);
		}
		internal DateRange DateRange
		{
			get { return this.dateRange; }
		}
		internal Rectangle HeaderCol
		{
			get
			{
				return this.rectHeaderCol;
			}
		}
		internal Rectangle HeaderRow
		{
			get
			{
				return this.rectHeaderRow;
			}
		}
		internal MonthGridCell CellParent(DateTime date)
		{
			if (date >= this.dateRange.Start &&
				date <= this.dateRange.End)
			{
				int dayDate;

				// Figure out the day index position of our date
				// relative to the first cell

				int day;
				int row;

				// If we are currently dealing with the mon
				// then just subtract the 2 day ints
				if (date.Month == this.dateTimeFirst.Month)
				{
					dayDate =
						date.Day - this.dateTimeFirst.Day;
				}
				else
				{
					// Otherwise use the difference between the dates
					dayDate =
						date.Date.Subtract(this.dateTimeFirst.Date).Days;
				}

				// Based on the difference between our days, get
				// our week and day of week
				day = dayDate / 7;
				row = dayDate % 7;

				// Return the matching cell
				return this.dateCells[day, row];
			}
			return null;
		}
		internal MonthGridCell CellParent(int x, int y,
												   bool findNextAvail)
		{
			// Check to see if this MonthGridCell is even within our bounds
			MonthGridCell cell = dateCells[0, 0];
			MonthGridCell lastCell = dateCells[5, 6];
			if (y < cell.Bounds.Top || y >= lastCell.Bounds.Bottom)
				return null;
			if (x < cell.Bounds.Left || x >= lastCell.Bounds.Right)
				return null;

			// Change our variables to reflect control value
			x -= cell.Bounds.Left;
			y -= cell.Bounds.Top;

			// Calculate our row and column location
			int row = y / sizeCell.Height;
			int col = x / sizeCell.Width;

			// Get our MonthGridCell
			cell = dateCells[row, col];

			// If this is an empty date or we just want to know
			// some non empty parent, do so
			if (cell.IsPaintText || !findNextAvail) return cell;

			int i = col;

			// If we are in the first row, find the next available cell
			if (row == 0)
			{
				// While we didn't get a painted value, move col right
				// to get the next nth cell
				while (!cell.IsPaintText)
				{
					cell = dateCells[row, i];
					++i;
				}
			}
			else
			{
				// Otherwise, lets find the earlier cell
				do
				{
					if (i < 0) { --row; i = 6; }
					cell = dateCells[row, i];
					--i;
				}
				while (!cell.IsPaintText);
			}
			return cell;
		}
		#endregion
	}
}
