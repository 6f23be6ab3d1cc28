/*
 * Lays out the day and time grid and keeps appointments in step with the rows of the bound list
 * held in ajq. The layout method builds one hour column per displayed date, or per date and owner
 * when calendars are independent. It then sizes the header, the row height and both scroll bars,
 * and fills each column with hour cells. The button methods place or remove the previous/next
 * buttons beside the grid. The remaining methods build appointments from rows and write
 * appointment values back to rows inside BeginEdit/EndEdit and EndCurrentEdit, holding ajc false
 * while they write.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	public partial class Schedule
	{
		/// <summary>
		/// Every return path disposes the Graphics it created here: the two early returns after
		/// HandleSpecialLayout and the normal path before the scroll bar setup.
		/// </summary>
		private void AddHourRangesToHourControl(Graphics g)
		{
			bool disposeGraphics = false;

			if (g == null)
			{
				g = CreateGraphics();
				disposeGraphics = true;
			}

			hu = null;
			// interval is the number of rows per hour, since maxScrollHeight = interval * 24 rows
			// covers a whole day. For example, with interval 2, a day has 48 rows, and
			// DayStartHour 8 to DayEndHour 17 gives an 18-row working window.
			int interval = (int)this.interval;
			int maxScrollHeight = interval * 24;
			int maxScrollWindowHeight = interval * (DayEndHour - DayStartHour);
			UpdateControlVisible();
			AddDatesChangedHandler();
			bool newCalendars = false;

			// adn is the gap between calendar columns in every width calculation below; a single
			// calendar view has no gap.
			hg = 5;

			if (IsSingleCalendarView())
				hg = 0;

			// At least one date must be shown, so the anchor date afs is added through Dates when
			// the list is empty.
			if (dates.Count == 0)
			{
				Dates.Add(afs.Date);
				newCalendars = true;
			}

			// Dates outside the alb..ala range are dropped; i-- keeps the loop on the element that
			// moved into the removed slot.
			for (int i = 0; i < dates.Count; i++)
			{
				DateTime dateTemp = dates[i];

				if (dateTemp.Date < alb.Date || dateTemp.Date > ala)
				{
					dates.RemoveAt(i);
					newCalendars = true;
					i--;
				}
			}

			// Repeated because the range filter above can empty the list.
			if (dates.Count == 0)
			{
				Dates.Add(afs.Date);
				newCalendars = true;
			}

			// afs must be one of the shown dates; otherwise it falls back to the first one.
			if (!dates.Contains(afs))
				afs = dates[0];

			// With afw set and a single date, SetDateInternal takes over and the DatesChanged
			// notification below is skipped.
			if (afw && dates.Count == 1)
			{
				SetDateInternal(dates[0]);
				newCalendars = false;
			}

			// ani is true only for the duration of the OnDatesChanged call. aiu forces the hour
			// ranges to be queried again below for the new dates.
			if (newCalendars)
			{
				ani = true;
				mr = true;
				OnDatesChanged(EventArgs.Empty);
				ani = false;
				RefreshAppointments();
			}

			ArrayList appointments = null;

			// When not re-querying, the old hour controls are kept so that
			// CombineHourRangeCollections can carry their ranges into the new controls.
			if (!mr)
			{
				appointments = new ArrayList();

				foreach (ScheduleDay previousHourControl in mn)
					appointments.Add(previousHourControl);
			}

			mn = new ScheduleDayCollection();

			// Independent calendars get one column per date and owner, in date-major order: every
			// owner for the first date, then every owner for the next date.
			if (AreCalendarsIndependent())
			{
				foreach (DateTime dateTime in dates)
				{
					foreach (ScheduleAppointmentOwner owner in afn)
					{
						ScheduleDay hourControl = new ScheduleDay(dateTime, owner);

						if (mr)
						{
							// Ranges start from GetAvailableHourRangeCollection for the whole
							// 24-hour day, and handlers of QueryHourRange may change them through
							// e.HourRanges before they are applied.
							ScheduleHourRangeCollection availableHourRanges = GetAvailableHourRangeCollection(new DateRange(dateTime, dateTime.AddDays(1)), owner);
							QueryHourRangeEventArgs e = new QueryHourRangeEventArgs(availableHourRanges, dateTime, owner);
							OnQueryHourRange(e);
							hourControl.AddHourRangeCollection(e.HourRanges);
						}
						else
						{
							ScheduleHourRangeCollection availableHourRanges = CombineHourRangeCollections(appointments, dateTime, owner);
							hourControl.AddHourRangeCollection(availableHourRanges);
						}

						mn.Add(hourControl);
					}
				}
			}
			else
			{
				foreach (DateTime dateTime in dates)
				{
					ScheduleDay hourControl = new ScheduleDay(dateTime);

					if (mr)
					{
						ScheduleHourRangeCollection availableHourRanges = GetAvailableHourRangeCollection(new DateRange(dateTime, dateTime.AddDays(1)), null);
						QueryHourRangeEventArgs e = new QueryHourRangeEventArgs(availableHourRanges, dateTime, null);
						OnQueryHourRange(e);
						hourControl.AddHourRangeCollection(e.HourRanges);
					}
					else
					{
						ScheduleHourRangeCollection availableHourRanges = CombineHourRangeCollections(appointments, dateTime, null);
						hourControl.AddHourRangeCollection(availableHourRanges);
					}

					mn.Add(hourControl);
				}
			}

			appointments = null;
			// Cleared so that later layouts reuse the existing ranges until the dates change
			// again.
			mr = false;

			// The first visible row ait follows the current cell aip, but it is not allowed to
			// start before DayStartHour. For example, with afm 30 and index 10 (5:00),
			// DayStartHour 8 gives ait = 8*60/30 = 16. Without a current cell, a negative ait is
			// derived from aic in minutes.
			if (aip != null)
			{
				mq = aip.Index;
				TimeSpan startTime = new TimeSpan(0, jj * mq, 0);

				if (startTime.Hours < DayStartHour)
					mq = DayStartHour * 60 / jj;
			}
			else if (mq < 0)
				mq = (int)aic.TotalMinutes / jj;

			int dayCount = mn.Count;
			MeasureStringHelper helper = new MeasureStringHelper(!UseCompatibleTextRendering);
			int amWidth = 0;
			int columnTotalWidth = 0;
			// The time column must fit the AM designator; cultures without one use
			// ScheduleResources.APrefix instead.
			string strAMDesignator = CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;

			if (strAMDesignator == "")
				strAMDesignator = ScheduleResources.APrefix;

			amWidth = (int)helper.GetCharLengths(g, strAMDesignator, DayFont, 0).Width;

			if (UseCompatibleTextRendering)
				amWidth += 2;

			// Hourly intervals label every row with ":00 PM", so they need wider text than the
			// ":00" used by finer intervals.
			if (this.interval == Interval.SixtyMinutes)
			{
				columnTotalWidth = (int)helper.GetCharLengths(g, ":00 PM", agx, 0).Width + amWidth;
			}
			else
			{
				columnTotalWidth = (int)helper.GetCharLengths(g, ":00", agx, 0).Width + amWidth;
			}

			helper.Dispose();
			// aio is the x position where the first calendar column starts: the label width plus 5
			// pixels of padding, the column gap and the client left edge.
			ml = columnTotalWidth + 5 + hg + ClientRectangle.Left;
			hm.Clear();

			int calendarWidth = 0;

			// When ang is between 1 and dayCount-1, only ang columns share the width and the rest
			// are reached by horizontal scrolling. For example, with client width 800, aio 60, adn
			// 5 and 3 days, each column is (800-60-10)/3 = 243 pixels.
			if (rg < dayCount && rg > 0)
				calendarWidth = (GetClientWidth() - ml - (rg - 1) * hg) / rg;
			else
				calendarWidth = (GetClientWidth() - ml - (dayCount - 1) * hg) / dayCount;

			if (mj == null)
			{
				// The time column width subtracts aiv * (calendarWidth + adn), shifting the header
				// left by the columns scrolled off, the same way xCoord is shifted for the hour
				// columns.
				mj = new DateHeaderContainer(this, dates, lj, ml - hg - ClientRectangle.Left - ms * (calendarWidth + hg), agz, aha);
				mj.TimeColumnWidth = ml - hg - ClientRectangle.Left - ms * (calendarWidth + hg);
				mj.ShowOwners = AreCalendarsIndependent();
				mj.Font = DayFont;
				mj.CalendarWidth = calendarWidth + hg;
				mj.BringToFront();
				mj.Bounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, GetHeaderControlWidth(), jz);
				Controls.Add(mj);
				mj.CalendarCount = dayCount;

				if (HandleSpecialLayout(g))
				{
					SetupControl(mj, false);

					if (disposeGraphics)
						g.Dispose();

					return;
				}

				// Header height agc is either measured (+2) or built from rows of height ahn, with
				// a second ahn row when calendars are independent and amw is set.
				if (ld)
				{
					jz = GetHeaderControlHeight() + 2;
				}
				else
				{
					jz = lk;

					if (AreCalendarsIndependent() && amw)
						jz += lk;
				}

				SetupControl(mj, false);
			}
			else
			{
				// Kept hidden while its bounds and dates change; it is shown again once the grid
				// is built.
				mj.Visible = false;
				mj.TimeColumnWidth = ml - hg - ClientRectangle.Left - ms * (calendarWidth + hg);
				mj.ShowOwners = AreCalendarsIndependent();
				mj.Bounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, GetHeaderControlWidth(), jz);
				mj.CalendarWidth = calendarWidth + hg;
				mj.CalendarCount = dayCount;

				if (HandleSpecialLayout(g))
				{
					if (disposeGraphics)
						g.Dispose();

					return;
				}

				jz = GetHeaderControlHeight() + 2;
				mj.RowHeight = lj;
				mj.SetDates(dates);
				mj.LayoutPending = true;
			}

			if (ld)
			{
				jz = GetHeaderControlHeight() + 2;
				mj.RowHeight = lj;
			}
			else
			{
				jz = lk;

				if (AreCalendarsIndependent() && amw)
					jz += lk;

				mj.RowHeight = lk;
			}

			mj.TimeColumnWidth = ml - hg - ClientRectangle.Left - ms * (calendarWidth + hg);

			// agd is the pixel remainder of the grid height that does not fill a whole row. For
			// example, with height 500, agc 40 and ahm 22, there are 460/22 = 20 whole rows and 20
			// pixels left over. With ahg set, the header grows by 20; otherwise each of the 20
			// rows grows by 1, to 23.
			double fPart = ((double)ClientRectangle.Height - (double)jz) / lj;
			int wholeRows = (ClientRectangle.Height - jz) / lj;
			fPart = (fPart - wholeRows) * lj;
			agd = (int)Math.Round(fPart);

			if (agd > 0)
			{
				if (ld)
				{
					jz += agd;
				}
				else if ((ClientRectangle.Height - jz) / lj > 0)
				{
					lj += agd / ((ClientRectangle.Height - jz) / lj);
				}
			}

			int numberOfVisibleRows = (ClientRectangle.Height - jz) / lj;

			// If more rows fit than the working-hour window holds, the rows are stretched so that
			// exactly that window fills the height; with ahg set, any pixel remainder goes to the
			// header.
			if (numberOfVisibleRows > maxScrollWindowHeight)
			{
				lj = (ClientRectangle.Height - jz) / maxScrollWindowHeight;

				if (ld)
					jz += ClientRectangle.Height - jz - maxScrollWindowHeight * lj;

				numberOfVisibleRows = maxScrollWindowHeight;
			}

			// ait is clamped so that the visible rows end no later than the end of the day, then
			// no later than DayEndHour, but not before DayStartHour. For example, with interval 2,
			// DayEndHour 17, ait 30 and 10 visible rows, 40 > 34, so ait becomes 24.
			int newStartHour = mq + numberOfVisibleRows;

			if (newStartHour > maxScrollHeight)
				mq -= newStartHour - maxScrollHeight;

			if (mq + numberOfVisibleRows > DayEndHour * interval)
			{
				mq -= mq + numberOfVisibleRows - DayEndHour * interval;

				if (mq < DayStartHour * interval)
					mq = DayStartHour * interval;
			}

			if (mq < 0)
				mq = 0;

			// ain is the time of day shown in the first visible row.
			ain = new TimeSpan(0, mq * jj, 0);

			if (aip != null && aip.Index != mq)
				aip.Index = mq;

			// With ahg set, when the rows from ait to the end of the day are too few to fill the
			// height, the header absorbs the empty space.
			if (ld)
			{
				if (ClientRectangle.Height - (maxScrollHeight - mq) * lj - jz > 0)
					jz = ClientRectangle.Height - (maxScrollHeight - mq) * lj;
			}

			if (!IsHeaderVisible())
				base.SetScrollTopOffset(0);
			else
				base.SetScrollTopOffset(jz);

			amc = false;

			// The vertical scroll bar is hidden only when the whole working-hour window fits.
			if ((ClientRectangle.Height - jz) / lj >= maxScrollWindowHeight)
			{
				base.ShowVerticalScrollBar(false);
			}
			else
			{
				base.ShowVerticalScrollBar(true);
			}

			// Recomputed with the same formula after the header height, row height and scroll bar
			// visibility have been settled.
			if (rg < dayCount && rg > 0)
				calendarWidth = (GetClientWidth() - ml - (rg - 1) * hg) / rg;
			else
				calendarWidth = (GetClientWidth() - ml - (dayCount - 1) * hg) / dayCount;

			agv = new Rectangle(ml - hg, jz, GetClientWidth() - (ml - hg), ClientRectangle.Height - jz);
			int xCoord = ml - ms * (calendarWidth + hg);
			int extraWidth = 0;

			foreach (ScheduleDay hourControl in mn)
			{
				hourControl.Hours.Clear();
				// A leftover strip narrower than dayCount pixels is given to the column so that no
				// gap remains at the right edge. For example, with 2 pixels left and 3 days,
				// extraWidth is 2. The exception is a non-last column when dayCount exceeds the
				// column width.
				int remainingWidth = GetClientWidth() - xCoord - calendarWidth;

				if (remainingWidth < dayCount && remainingWidth > 0)
				{
					if (dayCount > calendarWidth && hourControl.Index < mn.Count - 1)
						extraWidth = 0;
					else
						extraWidth = remainingWidth;
				}
				else
				{
					extraWidth = 0;
				}

				hourControl.Bounds = new Rectangle(xCoord, jz + ClientRectangle.Top, calendarWidth + extraWidth, ClientRectangle.Height - jz);
				int yCoord = jz + ClientRectangle.Top;
				DateTime oldHourControlTimeStampPlus = hourControl.Date.Add(ain.Subtract(new TimeSpan(0, jj, 0)));

				// Cells above the first visible row are built upward from row ait-1 to row 0 with
				// y above the grid top. Each step goes back afm minutes, and Reverse then puts
				// Hours in row order.
				for (int rowCount = mq - 1; rowCount >= 0; rowCount--)
				{
					yCoord -= lj;
					Rectangle cellRectangle = new Rectangle(xCoord, yCoord, calendarWidth + extraWidth, lj);
					HourCell hourCell = new HourCell(rowCount, cellRectangle);
					hourCell.HourValue = oldHourControlTimeStampPlus;
					hourCell.DayOfWeek = hourControl.Date.DayOfWeek;
					hourCell.IsVisible = IsDateTimeVisible(hourControl.Date, oldHourControlTimeStampPlus, new TimeSpan(0, jj, 0));
					hourCell.Index = rowCount;
					hourControl.Hours.AddHourCell(hourCell);
					hourCell.Calendar = hourControl;
					oldHourControlTimeStampPlus = oldHourControlTimeStampPlus.Subtract(new TimeSpan(0, jj, 0));
				}

				hourControl.Hours.Reverse();
				yCoord = jz + ClientRectangle.Top;
				oldHourControlTimeStampPlus = hourControl.Date.Add(ain);

				// Rows from ait to the end of the day are laid out downward from the grid top,
				// each afm minutes after the previous one.
				for (int rowCount = mq; rowCount < maxScrollHeight; rowCount++)
				{
					Rectangle cellRectangle = new Rectangle(xCoord, yCoord, calendarWidth + extraWidth, lj);
					HourCell hourCell = new HourCell(rowCount, cellRectangle);
					hourCell.HourValue = oldHourControlTimeStampPlus;
					yCoord += lj;
					hourCell.DayOfWeek = hourControl.Date.DayOfWeek;
					hourCell.IsVisible = IsDateTimeVisible(hourControl.Date, oldHourControlTimeStampPlus, new TimeSpan(0, jj, 0));
					hourControl.Hours.AddHourCell(hourCell);
					hourCell.Calendar = hourControl;
					oldHourControlTimeStampPlus = oldHourControlTimeStampPlus.AddMinutes(jj);
				}

				xCoord += calendarWidth + hg + extraWidth;
			}

			// aip is rebound to the cell with the same index in the first column, because the old
			// cells were cleared above.
			if (aip == null)
				aip = mn.GetHourControl(0).Hours.GetHourCell(mq);
			else
				aip = mn.GetHourControl(0).Hours.GetHourCell(aip.Index);

			int columnRowOffset = mq - GetHourRowOffset();
			base.GetScrollState().SetFirstVisibleRow(columnRowOffset);
			UpdateTimeColumnCells(0, maxScrollWindowHeight - 1, numberOfVisibleRows, columnRowOffset);
			mj.Size = new Size(GetHeaderControlWidth(), jz);
			mj.Visible = true;
			UpdateDisplayedHours();
			mq = aip.Index;

			// When the last row of the day is visible and whole empty rows remain below it, the
			// first visible row in the scroll state is advanced by that many rows.
			if (mq + base.GetScrollState().GetVisibleRowCount() >= maxScrollHeight)
			{
				int tempInt = GetClientHeight() - mn.GetHourControl(0).Hours.GetHourCell(maxScrollHeight - 1).Rectangle.Bottom;
				int tempInt2 = tempInt / lj;

				if (tempInt2 > 0)
				{
					var scrollState = base.GetScrollState();
					scrollState.SetFirstVisibleRow(scrollState.GetFirstVisibleRow() + tempInt2);
				}
			}

			if (disposeGraphics)
				g.Dispose();

			// The horizontal scroll range is columns 0..dayCount-1, with a page of as many columns
			// as fit, or 1 when columns are 1 pixel or narrower. Any exception leaves the scroll
			// bar shown.
			try
			{
				if (calendarWidth <= 1)
				{
					base.ResetScrollControlPositions(0, dayCount - 1, 1, ms);

					if (dayCount > 1)
					{
						base.ShowHorizontalScrollBar(true);
					}
					else
					{
						base.ShowHorizontalScrollBar(false);
					}
				}
				else
				{
					base.ResetScrollControlPositions(0, dayCount - 1, (GetClientWidth() - ml) / calendarWidth, ms);

					if ((GetClientWidth() - ml) / (calendarWidth - 1) >= dayCount)
					{
						base.ShowHorizontalScrollBar(false);
					}
					else
					{
						base.ShowHorizontalScrollBar(true);
					}
				}
			}
			catch
			{
				base.ShowHorizontalScrollBar(true);
			}
		}

		private void CreateHeaderNavigationButtons(Graphics g)
		{
			// Buttons are at least 24 pixels wide, or the font height + 6 pixels if that is
			// larger.
			int buttonSize = DayFont.Height + 6;

			if (buttonSize < 24)
				buttonSize = 24;

			if (hz == null)
				hz = new FindButton(this, PreviousAppointmentText, FindButtonType.FindPrevious);

			if (ia == null)
				ia = new FindButton(this, NextAppointmentText, FindButtonType.FindNext);

			MeasureStringHelper helper = new MeasureStringHelper(false);
			helper.UseCompatibleTextRendering = true;
			int prevTextWidth = (int)helper.GetCharLengths(g, PreviousAppointmentText, DayFont, 0).Width + 1;
			int nextTextWidth = (int)helper.GetCharLengths(g, NextAppointmentText, DayFont, 0).Width + 1;
			int maxTextWidth = prevTextWidth;

			if (nextTextWidth > prevTextWidth)
				maxTextWidth = nextTextWidth;

			// The button height is the longer caption width plus 64, centred vertically in the
			// control. For example, with Height 400 and a caption of 80 pixels, the button is 144
			// tall at y 128.
			int totalTextWidth = maxTextWidth + 64;
			int controlTop = (Height - totalTextWidth) / 2;
			bool compact = false;

			// If the buttons would reach into the header, they become compact: 32 pixels tall and
			// centred in the area below the header. If even that does not fit, both buttons are
			// removed.
			if (controlTop < jz)
			{
				compact = true;
				totalTextWidth = 32;
				int removableHeight = Height - jz;
				controlTop = jz + ((removableHeight - totalTextWidth) / 2);

				if (controlTop < jz)
				{
					DestroyHeaderButtons();
					return;
				}
			}

			Rectangle previousButtonRectangle = new Rectangle(ml - hg, controlTop, buttonSize, totalTextWidth);
			Rectangle nextButtonRectangle = new Rectangle(this.ClientRectangle.Right - buttonSize, controlTop, buttonSize, totalTextWidth);

			// The buttons are also removed when the grid is too narrow for them to sit side by
			// side without overlapping.
			if (nextButtonRectangle.X < previousButtonRectangle.Right)
			{
				DestroyHeaderButtons();
				return;
			}

			hz.Bounds = previousButtonRectangle;
			ia.Bounds = nextButtonRectangle;
			hz.Compact = compact;
			ia.Compact = compact;
			hz.Enabled = EnableNextPreviousButton(false);
			ia.Enabled = EnablePreviousNextButton(false);
			hz.MeasureTextHeight(g, false);
			ia.MeasureTextHeight(g, false);
			Controls.Add(hz);
			Controls.Add(ia);
			hz.BringToFront();
			ia.BringToFront();
		}

		/// <summary>
		/// Nulling the fields makes the next CreateHeaderNavigationButtons call create new buttons.
		/// </summary>
		private void DestroyHeaderButtons()
		{
			if (hz != null)
			{
				hz.Dispose();
				hz = null;
			}

			if (ia != null)
			{
				ia.Dispose();
				ia = null;
			}
		}

		/// <summary>
		/// Builds an appointment from the row at mergedObjectIndex, reading start, end, text,
		/// description and owner through the descriptors that AddAppointment writes to. Nothing is
		/// built when ajz is null.
		/// </summary>
		private void SetReminders(int mergedObjectIndex)
		{
			ScheduleAppointment appointment = null;

			if (memberDescriptor1 != null)
			{
				object dateTimeValue;
				object toDateTimeValue;
				object textValue;
				object descriptionValue;
				object rootValue = null;
				DateTime dateTime = DateTime.MinValue;
				DateTime toDateTime = DateTime.MinValue;
				string text = string.Empty;
				dateTimeValue = memberDescriptor1.GetValue(currencyManager.List[mergedObjectIndex]);
				string description = "";

				// Null or DBNull values keep their defaults: DateTime.MinValue, an empty text or
				// an empty description.
				if (dateTimeValue != null && dateTimeValue != DBNull.Value)
					dateTime = (DateTime)dateTimeValue;

				if (memberDescriptor2 != null)
				{
					toDateTimeValue = memberDescriptor2.GetValue(currencyManager.List[mergedObjectIndex]);

					if (toDateTimeValue != null && toDateTimeValue != DBNull.Value)
						toDateTime = (DateTime)toDateTimeValue;
				}

				if (memberDescriptor3 != null)
				{
					textValue = memberDescriptor3.GetValue(currencyManager.List[mergedObjectIndex]);

					if (textValue != null && textValue != DBNull.Value)
						text = textValue.ToString();
				}

				if (memberDescriptor4 != null)
				{
					descriptionValue = memberDescriptor4.GetValue(currencyManager.List[mergedObjectIndex]);

					if (descriptionValue != null && descriptionValue != DBNull.Value)
						description = descriptionValue.ToString();
				}

				if (memberDescriptor5 != null)
					rootValue = memberDescriptor5.GetValue(currencyManager.List[mergedObjectIndex]);

				// A row without an end time gives a zero-length appointment at its start time.
				if (toDateTime != DateTime.MinValue)
					appointment = CreateNewFromDates(dateTime, toDateTime, text);
				else
					appointment = CreateNewFromDates(dateTime, dateTime, text);

				if (rootValue != DBNull.Value)
					appointment.Owner = rootValue;

				appointment.Description = description;
				// validate is off only while the recurrence pattern is applied; a pattern that
				// fails to parse leaves the appointment without recurrence.
				appointment.updateDataSource = false;

				if (memberDescriptor6 != null)
				{
					object recurrencePatternValue = memberDescriptor6.GetValue(currencyManager.List[mergedObjectIndex]);

					if (recurrencePatternValue != null)
					{
						if (recurrencePatternValue.GetType() == typeof(string))
						{
							string recurrencePatternAsText = (string)recurrencePatternValue;

							if (recurrencePatternAsText.Length > 0)
							{
								try
								{
									appointment.RecurrencePatternInfo = recurrencePatternAsText;
								}
								catch
								{
									appointment.RecurrencePattern = null;
								}
							}
						}
					}
				}
				appointment.updateDataSource = true;

				if (memberDescriptor7 != null)
				{
					object settingsValue = memberDescriptor7.GetValue(currencyManager.List[mergedObjectIndex]);

					if (settingsValue != null)
					{
						if (settingsValue.GetType() == typeof(string))
						{
							string settingsAsText = (string)settingsValue;

							if (settingsAsText.Length > 0)
							{
								try
								{
									// Settings text that cannot be applied is ignored.
									appointment.SettingsInfo = (string)settingsValue;
								}
								catch
								{}
							}
						}
					}
				}
			}

			if (appointment != null)
			{
				// The row and the schedule are attached only while the appointment is added to afp
				// with amu set to DataSourceNotification, and are detached again afterward.
				appointment.dbItem = currencyManager.List[mergedObjectIndex];
				appointment.schedule = this;
				amu = AddAction.DataSourceNotification;

				// The appointment is inserted at the row's index, except for the last position,
				// where it is appended.
				if (mergedObjectIndex < jn.Count - 1)
				{
					jy = true;
					appointments.Insert(mergedObjectIndex, appointment);
				}
				else
				{
					jy = true;
					appointments.Add(appointment);
				}

				appointment.dbItem = null;
				appointment.schedule = null;
			}
		}

		private void RemoveReminders()
		{
			// ResetReminders runs only when the bound list has rows.
			if (currencyManager != null && currencyManager.Count > 0)
				ResetReminders();
		}

		/// <summary>
		/// Skipped while adg is set. It removes the appointment's row from ajq inside
		/// BeginEdit/EndEdit and holds aiw false during the removal. Any exception is swallowed,
		/// and the appointment is always unlinked by setting its index to -1.
		/// </summary>
		private void UpdateAppointment(ScheduleAppointment appointment)
		{
			if (!gz && currencyManager != null)
			{
				mt = false;

				try
				{
					object mergedObject;

					if (appointment.dbItem != null)
						mergedObject = appointment.dbItem;
					else
						mergedObject = currencyManager.List[appointment.dataRowIndex];

					if (mergedObject is IEditableObject)
						((IEditableObject)mergedObject).BeginEdit();

					currencyManager.RemoveAt(appointment.dataRowIndex);

					if (mergedObject is IEditableObject)
						((IEditableObject)mergedObject).EndEdit();
				}
				catch
				{
					mt = true;
				}

				appointment.dataRowIndex = -1;

				mt = true;
			}
		}

		/// <summary>
		/// Linear search of afq; returns the first match, or null when no appointment has that
		/// index.
		/// </summary>
		private ScheduleAppointment GetAppointmentAssociatedWithMergedObjectIndex(int mergedObjectIndex)
		{
			foreach (ScheduleAppointment appointment in jn)
			{
				if (appointment.dataRowIndex == mergedObjectIndex)
					return appointment;
			}

			return null;
		}

		internal void AddAppointment(ScheduleAppointment appointment)
		{
			// Runs unless adg is set and ade already holds an appointment that is not a recurrence
			// exception.
			if (!gz || appointment.recurrenceState == RecurrenceState.Exception || gx == null || !gx.Contains(appointment))
			{
				if (GetDataSource() != null && appointment.DataRow == null)
				{
					na = false;
					object mergedObject = null;
					bool newObject = false;

					// Unless akf is set, handlers of GetNewObject may supply the row object;
					// otherwise ajq.AddNew creates one.
					if (!akf)
					{
						GetNewObjectEventArgs getNewObjectEventArgs = new GetNewObjectEventArgs();
						OnGetNewObject(getNewObjectEventArgs);
						mergedObject = getNewObjectEventArgs.NewObject;
					}

					if (mergedObject == null)
					{
						try
						{
							currencyManager.AddNew();
							mergedObject = currencyManager.Current;
						}
						catch (Exception ex)
						{
							// If AddNew fails, the appointment is removed from both afp and afq
							// before the exception propagates, so no appointment is left without a
							// row.
							appointments.FastRemove(appointment);
							jn.FastRemove(appointment);
							throw ex;
						}
					}
					else
					{
						newObject = true;
					}

					if (memberDescriptor1 != null)
					{
						appointment.dbItem = mergedObject;

						// A recurrence exception without an index is tied to the last list
						// position.
						if (appointment.dataRowIndex < 0 && appointment.recurrenceState == RecurrenceState.Exception)
							appointment.dataRowIndex = currencyManager.List.Count - 1;

						// Start time is always written; the other fields are written only when
						// their descriptor exists and, except for the end time, is writable. A
						// null owner is never written.
						memberDescriptor1.SetValue(mergedObject, appointment.StartTime);

						if (memberDescriptor2 != null)
							memberDescriptor2.SetValue(mergedObject, appointment.EndTime);

						if (memberDescriptor3 != null && !memberDescriptor3.IsReadOnly)
							memberDescriptor3.SetValue(mergedObject, appointment.Text);

						if (memberDescriptor4 != null && !memberDescriptor4.IsReadOnly)
							memberDescriptor4.SetValue(mergedObject, appointment.Description);

						if (memberDescriptor5 != null && !memberDescriptor5.IsReadOnly)
						{
							object ownerValue = appointment.Owner;

							if (ownerValue != null)
								memberDescriptor5.SetValue(mergedObject, ownerValue);
						}

						if (memberDescriptor6 != null && !memberDescriptor6.IsReadOnly)
							memberDescriptor6.SetValue(mergedObject, appointment.RecurrencePatternInfo);

						if (memberDescriptor7 != null && !memberDescriptor7.IsReadOnly)
							memberDescriptor7.SetValue(mergedObject, appointment.SettingsInfo);

						// For a selected appointment, every non-binding field marked IncludeInCopy
						// is also copied into the row.
						if (appointment.HasCustomValues())
						{
							foreach (ScheduleField appointmentField in Fields)
								if (!IsDataBindingField(appointmentField) && appointmentField.IncludeInCopy)
									SetValueForProperty(mergedObject, appointmentField.DataMember, appointment.GetValue(appointmentField));

							appointment.ClearCustomValues();
						}

						appointment.SetBoundToDataSource(true);
						appointment.schedule = this;
					}

					// An object supplied by the event is not yet in the list, so it is added
					// directly with binding suspended and the sort descriptions saved and restored
					// around the add.
					if (newObject)
					{
						IList tempList = currencyManager.List;
						SaveAllMergedListSortDescriptions();
						currencyManager.SuspendBinding();
						tempList.Add(mergedObject);
						currencyManager.ResumeBinding();
						RestoreAllMergedListSortDescriptions();
						na = true;
					}
				}
			}
		}

		/// <summary>
		/// Writes only the recurrence pattern back to the row. New appointments skip
		/// BeginEdit/EndEdit and EndCurrentEdit.
		/// </summary>
		internal void UpdateAppointments(ScheduleAppointment appointment)
		{
			if (currencyManager != null)
			{
				mz = false;
				object mergedObject;

				if (appointment.dbItem != null)
					mergedObject = appointment.dbItem;
				else
					mergedObject = currencyManager.List[appointment.dataRowIndex];

				if (!appointment.IsInEdit() && mergedObject is IEditableObject)
					((IEditableObject)mergedObject).BeginEdit();

				if (memberDescriptor6 != null && !memberDescriptor6.IsReadOnly)
					memberDescriptor6.SetValue(mergedObject, appointment.RecurrencePatternInfo);

				if (!appointment.IsInEdit() && mergedObject is IEditableObject)
					((IEditableObject)mergedObject).EndEdit();

				// The schedule is attached before IsSatisfied is evaluated. An appointment that
				// fails the filter is removed from afp with filtered set only during the removal.
				if (FilterConditionApplied != null)
				{
					if (appointment.Schedule == null)
						appointment.schedule = this;

					if (!FilterConditionApplied.IsSatisfied(appointment) && appointments.Contains(appointment))
					{
						appointment.removingByFilter = true;
						appointments.FastRemove(appointment);
						appointment.schedule = this;
						appointment.removingByFilter = false;
					}
					else
					{
						appointment.schedule = null;
					}
				}

				if (!appointment.IsInEdit())
					currencyManager.EndCurrentEdit();
			}

			mz = true;
		}


		private void UpdateMergedAppointment(ScheduleAppointment appointment)
		{
			if (!gz)
			{
				if (currencyManager != null)
				{
					// Occurrences are not written here;
					// CreateException handles them instead.
					if (appointment.RecurrenceState == RecurrenceState.Occurrence)
					{
						appointment.CreateException();
						return;
					}

					mz = false;
					object mergedObject;

					if (appointment.dbItem != null)
					{
						mergedObject = appointment.dbItem;
					}
					else
					{
						mergedObject = currencyManager.List[appointment.dataRowIndex];
					}

					if (!appointment.IsInEdit() && mergedObject is IEditableObject)
						((IEditableObject)mergedObject).BeginEdit();

					// aje is true only while the start and end times are written to the row.
					nb = true;

					if (memberDescriptor1 != null)
						memberDescriptor1.SetValue(mergedObject, appointment.StartTime);

					if (memberDescriptor2 != null)
						memberDescriptor2.SetValue(mergedObject, appointment.EndTime);

					nb = false;

					if (memberDescriptor3 != null && !memberDescriptor3.IsReadOnly)
						memberDescriptor3.SetValue(mergedObject, appointment.Text);

					if (memberDescriptor4 != null && !memberDescriptor4.IsReadOnly)
						memberDescriptor4.SetValue(mergedObject, appointment.Description);

					if (memberDescriptor5 != null && !memberDescriptor5.IsReadOnly)
					{
						object ownerValue = appointment.Owner;

						if (ownerValue != null)
							memberDescriptor5.SetValue(mergedObject, ownerValue);
					}

					if (!appointment.IsInEdit() && mergedObject is IEditableObject)
						((IEditableObject)mergedObject).EndEdit();

					// Filter membership is kept in step both ways: an appointment that fails is
					// removed from afp, and one that now passes is added back if missing.
					if (FilterConditionApplied != null)
					{
						bool satisfiedFilters = FilterConditionApplied.IsSatisfied(appointment);

						if (!satisfiedFilters)
						{
							if (appointments.Contains(appointment))
							{
								appointment.removingByFilter = true;
								appointments.FastRemove(appointment);
								appointment.schedule = this;
								appointment.removingByFilter = false;
							}
						}
						else if (!appointments.Contains(appointment))
						{
							appointments.FastAppend(appointment);
						}
					}

					if (!appointment.IsInEdit())
						currencyManager.EndCurrentEdit();
				}

				mz = true;
			}
		}




	}
}
