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

			aeb = null;
			// interval is the number of rows per hour, since maxScrollHeight = interval * 24 rows
			// covers a whole day. For example, with interval 2, a day has 48 rows, and
			// DayStartHour 8 to DayEndHour 17 gives an 18-row working window.
			int interval = (int)amf;
			int maxScrollHeight = interval * 24;
			int maxScrollWindowHeight = interval * (DayEndHour - DayStartHour);
			UpdateControlVisible();
			AddDatesChangedHandler();
			bool newCalendars = false;

			// adn is the gap between calendar columns in every width calculation below; a single
			// calendar view has no gap.
			adn = 5;

			if (IsSingleCalendarView())
				adn = 0;

			// At least one date must be shown, so the anchor date afs is added through Dates when
			// the list is empty.
			if (aft.Count == 0)
			{
				Dates.Add(afs.Date);
				newCalendars = true;
			}

			// Dates outside the alb..ala range are dropped; i-- keeps the loop on the element that
			// moved into the removed slot.
			for (int i = 0; i < aft.Count; i++)
			{
				DateTime dateTemp = aft[i];

				if (dateTemp.Date < alb.Date || dateTemp.Date > ala)
				{
					aft.RemoveAt(i);
					newCalendars = true;
					i--;
				}
			}

			// Repeated because the range filter above can empty the list.
			if (aft.Count == 0)
			{
				Dates.Add(afs.Date);
				newCalendars = true;
			}

			// afs must be one of the shown dates; otherwise it falls back to the first one.
			if (!aft.Contains(afs))
				afs = aft[0];

			// With afw set and a single date, SetDateInternal takes over and the DatesChanged
			// notification below is skipped.
			if (afw && aft.Count == 1)
			{
				SetDateInternal(aft[0]);
				newCalendars = false;
			}

			// ani is true only for the duration of the OnDatesChanged call. aiu forces the hour
			// ranges to be queried again below for the new dates.
			if (newCalendars)
			{
				ani = true;
				aiu = true;
				OnDatesChanged(EventArgs.Empty);
				ani = false;
				RefreshAppointments();
			}

			ArrayList appointments = null;

			// When not re-querying, the old hour controls are kept so that
			// CombineHourRangeCollections can carry their ranges into the new controls.
			if (!aiu)
			{
				appointments = new ArrayList();

				foreach (HourControl previousHourControl in aiq)
					appointments.Add(previousHourControl);
			}

			aiq = new HourControlCollection();

			// Independent calendars get one column per date and owner, in date-major order: every
			// owner for the first date, then every owner for the next date.
			if (AreCalendarsIndependent())
			{
				foreach (DateTime dateTime in aft)
				{
					foreach (ScheduleAppointmentOwner owner in afn)
					{
						HourControl hourControl = new HourControl(dateTime, owner);

						if (aiu)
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

						aiq.Add(hourControl);
					}
				}
			}
			else
			{
				foreach (DateTime dateTime in aft)
				{
					HourControl hourControl = new HourControl(dateTime);

					if (aiu)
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

					aiq.Add(hourControl);
				}
			}

			appointments = null;
			// Cleared so that later layouts reuse the existing ranges until the dates change
			// again.
			aiu = false;

			// The first visible row ait follows the current cell aip, but it is not allowed to
			// start before DayStartHour. For example, with afm 30 and index 10 (5:00),
			// DayStartHour 8 gives ait = 8*60/30 = 16. Without a current cell, a negative ait is
			// derived from aic in minutes.
			if (aip != null)
			{
				ait = aip.Index;
				TimeSpan startTime = new TimeSpan(0, afm * ait, 0);

				if (startTime.Hours < DayStartHour)
					ait = DayStartHour * 60 / afm;
			}
			else if (ait < 0)
				ait = (int)aic.TotalMinutes / afm;

			int dayCount = aiq.Count;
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
			if (amf == Interval.SixtyMinutes)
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
			aio = columnTotalWidth + 5 + adn + ClientRectangle.Left;
			adt.Clear();

			int calendarWidth = 0;

			// When ang is between 1 and dayCount-1, only ang columns share the width and the rest
			// are reached by horizontal scrolling. For example, with client width 800, aio 60, adn
			// 5 and 3 days, each column is (800-60-10)/3 = 243 pixels.
			if (ang < dayCount && ang > 0)
				calendarWidth = (GetClientWidth() - aio - (ang - 1) * adn) / ang;
			else
				calendarWidth = (GetClientWidth() - aio - (dayCount - 1) * adn) / dayCount;

			if (aim == null)
			{
				// The time column width subtracts aiv * (calendarWidth + adn), shifting the header
				// left by the columns scrolled off, the same way xCoord is shifted for the hour
				// columns.
				aim = new DayOfWeekHeaderControl(this, aft, ahm, aio - adn - ClientRectangle.Left - aiv * (calendarWidth + adn), agz, aha);
				aim.TimeColumnWidth = aio - adn - ClientRectangle.Left - aiv * (calendarWidth + adn);
				aim.ShowOwners = AreCalendarsIndependent();
				aim.Font = DayFont;
				aim.CalendarWidth = calendarWidth + adn;
				aim.BringToFront();
				aim.Bounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, GetHeaderControlWidth(), agc);
				Controls.Add(aim);
				aim.CalendarCount = dayCount;

				if (HandleSpecialLayout(g))
				{
					SetupControl(aim, false);

					if (disposeGraphics)
						g.Dispose();

					return;
				}

				// Header height agc is either measured (+2) or built from rows of height ahn, with
				// a second ahn row when calendars are independent and amw is set.
				if (ahg)
				{
					agc = GetHeaderControlHeight() + 2;
				}
				else
				{
					agc = ahn;

					if (AreCalendarsIndependent() && amw)
						agc += ahn;
				}

				SetupControl(aim, false);
			}
			else
			{
				// Kept hidden while its bounds and dates change; it is shown again once the grid
				// is built.
				aim.Visible = false;
				aim.TimeColumnWidth = aio - adn - ClientRectangle.Left - aiv * (calendarWidth + adn);
				aim.ShowOwners = AreCalendarsIndependent();
				aim.Bounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, GetHeaderControlWidth(), agc);
				aim.CalendarWidth = calendarWidth + adn;
				aim.CalendarCount = dayCount;

				if (HandleSpecialLayout(g))
				{
					if (disposeGraphics)
						g.Dispose();

					return;
				}

				agc = GetHeaderControlHeight() + 2;
				aim.RowHeight = ahm;
				aim.SetDates(aft);
				aim.LayoutPending = true;
			}

			if (ahg)
			{
				agc = GetHeaderControlHeight() + 2;
				aim.RowHeight = ahm;
			}
			else
			{
				agc = ahn;

				if (AreCalendarsIndependent() && amw)
					agc += ahn;

				aim.RowHeight = ahn;
			}

			aim.TimeColumnWidth = aio - adn - ClientRectangle.Left - aiv * (calendarWidth + adn);

			// agd is the pixel remainder of the grid height that does not fill a whole row. For
			// example, with height 500, agc 40 and ahm 22, there are 460/22 = 20 whole rows and 20
			// pixels left over. With ahg set, the header grows by 20; otherwise each of the 20
			// rows grows by 1, to 23.
			double fPart = ((double)ClientRectangle.Height - (double)agc) / ahm;
			int wholeRows = (ClientRectangle.Height - agc) / ahm;
			fPart = (fPart - wholeRows) * ahm;
			agd = (int)Math.Round(fPart);

			if (agd > 0)
			{
				if (ahg)
				{
					agc += agd;
				}
				else if ((ClientRectangle.Height - agc) / ahm > 0)
				{
					ahm += agd / ((ClientRectangle.Height - agc) / ahm);
				}
			}

			int numberOfVisibleRows = (ClientRectangle.Height - agc) / ahm;

			// If more rows fit than the working-hour window holds, the rows are stretched so that
			// exactly that window fills the height; with ahg set, any pixel remainder goes to the
			// header.
			if (numberOfVisibleRows > maxScrollWindowHeight)
			{
				ahm = (ClientRectangle.Height - agc) / maxScrollWindowHeight;

				if (ahg)
					agc += ClientRectangle.Height - agc - maxScrollWindowHeight * ahm;

				numberOfVisibleRows = maxScrollWindowHeight;
			}

			// ait is clamped so that the visible rows end no later than the end of the day, then
			// no later than DayEndHour, but not before DayStartHour. For example, with interval 2,
			// DayEndHour 17, ait 30 and 10 visible rows, 40 > 34, so ait becomes 24.
			int newStartHour = ait + numberOfVisibleRows;

			if (newStartHour > maxScrollHeight)
				ait -= newStartHour - maxScrollHeight;

			if (ait + numberOfVisibleRows > DayEndHour * interval)
			{
				ait -= ait + numberOfVisibleRows - DayEndHour * interval;

				if (ait < DayStartHour * interval)
					ait = DayStartHour * interval;
			}

			if (ait < 0)
				ait = 0;

			// ain is the time of day shown in the first visible row.
			ain = new TimeSpan(0, ait * afm, 0);

			if (aip != null && aip.Index != ait)
				aip.Index = ait;

			// With ahg set, when the rows from ait to the end of the day are too few to fill the
			// height, the header absorbs the empty space.
			if (ahg)
			{
				if (ClientRectangle.Height - (maxScrollHeight - ait) * ahm - agc > 0)
					agc = ClientRectangle.Height - (maxScrollHeight - ait) * ahm;
			}

			if (!IsHeaderVisible())
				base.SetScrollTopOffset(0);
			else
				base.SetScrollTopOffset(agc);

			amc = false;

			// The vertical scroll bar is hidden only when the whole working-hour window fits.
			if ((ClientRectangle.Height - agc) / ahm >= maxScrollWindowHeight)
			{
				base.ShowVerticalScrollBar(false);
			}
			else
			{
				base.ShowVerticalScrollBar(true);
			}

			// Recomputed with the same formula after the header height, row height and scroll bar
			// visibility have been settled.
			if (ang < dayCount && ang > 0)
				calendarWidth = (GetClientWidth() - aio - (ang - 1) * adn) / ang;
			else
				calendarWidth = (GetClientWidth() - aio - (dayCount - 1) * adn) / dayCount;

			agv = new Rectangle(aio - adn, agc, GetClientWidth() - (aio - adn), ClientRectangle.Height - agc);
			int xCoord = aio - aiv * (calendarWidth + adn);
			int extraWidth = 0;

			foreach (HourControl hourControl in aiq)
			{
				hourControl.Hours.Clear();
				// A leftover strip narrower than dayCount pixels is given to the column so that no
				// gap remains at the right edge. For example, with 2 pixels left and 3 days,
				// extraWidth is 2. The exception is a non-last column when dayCount exceeds the
				// column width.
				int remainingWidth = GetClientWidth() - xCoord - calendarWidth;

				if (remainingWidth < dayCount && remainingWidth > 0)
				{
					if (dayCount > calendarWidth && hourControl.Index < aiq.Count - 1)
						extraWidth = 0;
					else
						extraWidth = remainingWidth;
				}
				else
				{
					extraWidth = 0;
				}

				hourControl.Bounds = new Rectangle(xCoord, agc + ClientRectangle.Top, calendarWidth + extraWidth, ClientRectangle.Height - agc);
				int yCoord = agc + ClientRectangle.Top;
				DateTime oldHourControlTimeStampPlus = hourControl.Date.Add(ain.Subtract(new TimeSpan(0, afm, 0)));

				// Cells above the first visible row are built upward from row ait-1 to row 0 with
				// y above the grid top. Each step goes back afm minutes, and Reverse then puts
				// Hours in row order.
				for (int rowCount = ait - 1; rowCount >= 0; rowCount--)
				{
					yCoord -= ahm;
					Rectangle cellRectangle = new Rectangle(xCoord, yCoord, calendarWidth + extraWidth, ahm);
					HourCell hourCell = new HourCell(rowCount, cellRectangle);
					hourCell.HourValue = oldHourControlTimeStampPlus;
					hourCell.DayOfWeek = hourControl.Date.DayOfWeek;
					hourCell.IsVisible = IsDateTimeVisible(hourControl.Date, oldHourControlTimeStampPlus, new TimeSpan(0, afm, 0));
					hourCell.Index = rowCount;
					hourControl.Hours.AddHourCell(hourCell);
					hourCell.Calendar = hourControl;
					oldHourControlTimeStampPlus = oldHourControlTimeStampPlus.Subtract(new TimeSpan(0, afm, 0));
				}

				hourControl.Hours.Reverse();
				yCoord = agc + ClientRectangle.Top;
				oldHourControlTimeStampPlus = hourControl.Date.Add(ain);

				// Rows from ait to the end of the day are laid out downward from the grid top,
				// each afm minutes after the previous one.
				for (int rowCount = ait; rowCount < maxScrollHeight; rowCount++)
				{
					Rectangle cellRectangle = new Rectangle(xCoord, yCoord, calendarWidth + extraWidth, ahm);
					HourCell hourCell = new HourCell(rowCount, cellRectangle);
					hourCell.HourValue = oldHourControlTimeStampPlus;
					yCoord += ahm;
					hourCell.DayOfWeek = hourControl.Date.DayOfWeek;
					hourCell.IsVisible = IsDateTimeVisible(hourControl.Date, oldHourControlTimeStampPlus, new TimeSpan(0, afm, 0));
					hourControl.Hours.AddHourCell(hourCell);
					hourCell.Calendar = hourControl;
					oldHourControlTimeStampPlus = oldHourControlTimeStampPlus.AddMinutes(afm);
				}

				xCoord += calendarWidth + adn + extraWidth;
			}

			// aip is rebound to the cell with the same index in the first column, because the old
			// cells were cleared above.
			if (aip == null)
				aip = aiq.GetHourControl(0).Hours.GetHourCell(ait);
			else
				aip = aiq.GetHourControl(0).Hours.GetHourCell(aip.Index);

			int columnRowOffset = ait - GetHourRowOffset();
			base.GetScrollState().SetFirstVisibleRow(columnRowOffset);
			UpdateTimeColumnCells(0, maxScrollWindowHeight - 1, numberOfVisibleRows, columnRowOffset);
			aim.Size = new Size(GetHeaderControlWidth(), agc);
			aim.Visible = true;
			UpdateDisplayedHours();
			ait = aip.Index;

			// When the last row of the day is visible and whole empty rows remain below it, the
			// first visible row in the scroll state is advanced by that many rows.
			if (ait + base.GetScrollState().GetVisibleRowCount() >= maxScrollHeight)
			{
				int tempInt = GetClientHeight() - aiq.GetHourControl(0).Hours.GetHourCell(maxScrollHeight - 1).Rectangle.Bottom;
				int tempInt2 = tempInt / ahm;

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
					base.ResetScrollControlPositions(0, dayCount - 1, 1, aiv);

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
					base.ResetScrollControlPositions(0, dayCount - 1, (GetClientWidth() - aio) / calendarWidth, aiv);

					if ((GetClientWidth() - aio) / (calendarWidth - 1) >= dayCount)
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

			if (aeg == null)
				aeg = new FindButton(this, PreviousAppointmentText, FindButtonType.FindPrevious);

			if (aeh == null)
				aeh = new FindButton(this, NextAppointmentText, FindButtonType.FindNext);

			MeasureStringHelper helper = new MeasureStringHelper(false);
			helper.UseCompatibleTextRendering = true;
			int prevTextWidth = (int)helper.GetCharLengths(g, PreviousAppointmentText, DayFont, 0).Width + 1;
			int nextTextWidth = (int)helper.GetCharLengths(g, NextAppointmentText, DayFont, 0).Width + 1;
			helper.Dispose();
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
			if (controlTop < agc)
			{
				compact = true;
				totalTextWidth = 32;
				int removableHeight = Height - agc;
				controlTop = agc + ((removableHeight - totalTextWidth) / 2);

				if (controlTop < agc)
				{
					DestroyHeaderButtons();
					return;
				}
			}

			Rectangle previousButtonRectangle = new Rectangle(aio - adn, controlTop, buttonSize, totalTextWidth);
			Rectangle nextButtonRectangle = new Rectangle(this.ClientRectangle.Right - buttonSize, controlTop, buttonSize, totalTextWidth);

			// The buttons are also removed when the grid is too narrow for them to sit side by
			// side without overlapping.
			if (nextButtonRectangle.X < previousButtonRectangle.Right)
			{
				DestroyHeaderButtons();
				return;
			}

			aeg.Bounds = previousButtonRectangle;
			aeh.Bounds = nextButtonRectangle;
			aeg.Compact = compact;
			aeh.Compact = compact;
			aeg.Enabled = EnableNextPreviousButton(false);
			aeh.Enabled = EnablePreviousNextButton(false);
			aeg.MeasureTextHeight(g, false);
			aeh.MeasureTextHeight(g, false);
			Controls.Add(aeg);
			Controls.Add(aeh);
			aeg.BringToFront();
			aeh.BringToFront();
		}

		/// <summary>
		/// Nulling the fields makes the next CreateHeaderNavigationButtons call create new buttons.
		/// </summary>
		private void DestroyHeaderButtons()
		{
			if (aeg != null)
			{
				aeg.Dispose();
				aeg = null;
			}

			if (aeh != null)
			{
				aeh.Dispose();
				aeh = null;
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

			if (ajz != null)
			{
				object dateTimeValue;
				object toDateTimeValue;
				object textValue;
				object descriptionValue;
				object rootValue = null;
				DateTime dateTime = DateTime.MinValue;
				DateTime toDateTime = DateTime.MinValue;
				string text = string.Empty;
				dateTimeValue = ajz.GetValue(ajq.List[mergedObjectIndex]);
				string description = "";

				// Null or DBNull values keep their defaults: DateTime.MinValue, an empty text or
				// an empty description.
				if (dateTimeValue != null && dateTimeValue != DBNull.Value)
					dateTime = (DateTime)dateTimeValue;

				if (aka != null)
				{
					toDateTimeValue = aka.GetValue(ajq.List[mergedObjectIndex]);

					if (toDateTimeValue != null && toDateTimeValue != DBNull.Value)
						toDateTime = (DateTime)toDateTimeValue;
				}

				if (akb != null)
				{
					textValue = akb.GetValue(ajq.List[mergedObjectIndex]);

					if (textValue != null && textValue != DBNull.Value)
						text = textValue.ToString();
				}

				if (akc != null)
				{
					descriptionValue = akc.GetValue(ajq.List[mergedObjectIndex]);

					if (descriptionValue != null && descriptionValue != DBNull.Value)
						description = descriptionValue.ToString();
				}

				if (ajy != null)
					rootValue = ajy.GetValue(ajq.List[mergedObjectIndex]);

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
				appointment.validate = false;

				if (akd != null)
				{
					object recurrencePatternValue = akd.GetValue(ajq.List[mergedObjectIndex]);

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
				appointment.validate = true;

				if (ake != null)
				{
					object settingsValue = ake.GetValue(ajq.List[mergedObjectIndex]);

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
				appointment.mergedObject = ajq.List[mergedObjectIndex];
				appointment.schedule = this;
				amu = AddAction.DataSourceNotification;

				// The appointment is inserted at the row's index, except for the last position,
				// where it is appended.
				if (mergedObjectIndex < afq.Count - 1)
				{
					agb = true;
					afp.Insert(mergedObjectIndex, appointment);
				}
				else
				{
					agb = true;
					afp.Add(appointment);
				}

				appointment.mergedObject = null;
				appointment.schedule = null;
			}
		}

		private void RemoveReminders()
		{
			// ResetReminders runs only when the bound list has rows.
			if (ajq != null && ajq.Count > 0)
				ResetReminders();
		}

		/// <summary>
		/// Skipped while adg is set. It removes the appointment's row from ajq inside
		/// BeginEdit/EndEdit and holds aiw false during the removal. Any exception is swallowed,
		/// and the appointment is always unlinked by setting its index to -1.
		/// </summary>
		private void UpdateAppointment(ScheduleAppointment appointment)
		{
			if (!adg && ajq != null)
			{
				aiw = false;

				try
				{
					object mergedObject;

					if (appointment.mergedObject != null)
						mergedObject = appointment.mergedObject;
					else
						mergedObject = ajq.List[appointment.mergedObjectIndex];

					if (mergedObject is IEditableObject)
						((IEditableObject)mergedObject).BeginEdit();

					ajq.RemoveAt(appointment.mergedObjectIndex);

					if (mergedObject is IEditableObject)
						((IEditableObject)mergedObject).EndEdit();
				}
				catch
				{
					aiw = true;
				}

				appointment.mergedObjectIndex = -1;

				aiw = true;
			}
		}

		/// <summary>
		/// Linear search of afq; returns the first match, or null when no appointment has that
		/// index.
		/// </summary>
		private ScheduleAppointment GetAppointmentAssociatedWithMergedObjectIndex(int mergedObjectIndex)
		{
			foreach (ScheduleAppointment appointment in afq)
			{
				if (appointment.mergedObjectIndex == mergedObjectIndex)
					return appointment;
			}

			return null;
		}

		internal void AddAppointment(ScheduleAppointment appointment)
		{
			// Runs unless adg is set and ade already holds an appointment that is not a recurrence
			// exception.
			if (!adg || appointment.recurrenceState == RecurrenceState.Exception || ade == null || !ade.Contains(appointment))
			{
				if (GetDataSource() != null && appointment.DataRow == null)
				{
					ajd = false;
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
							ajq.AddNew();
							mergedObject = ajq.Current;
						}
						catch (Exception ex)
						{
							// If AddNew fails, the appointment is removed from both afp and afq
							// before the exception propagates, so no appointment is left without a
							// row.
							afp.RemoveInternal(appointment);
							afq.RemoveInternal(appointment);
							throw ex;
						}
					}
					else
					{
						newObject = true;
					}

					if (ajz != null)
					{
						appointment.mergedObject = mergedObject;

						// A recurrence exception without an index is tied to the last list
						// position.
						if (appointment.mergedObjectIndex < 0 && appointment.recurrenceState == RecurrenceState.Exception)
							appointment.mergedObjectIndex = ajq.List.Count - 1;

						// Start time is always written; the other fields are written only when
						// their descriptor exists and, except for the end time, is writable. A
						// null owner is never written.
						ajz.SetValue(mergedObject, appointment.StartTime);

						if (aka != null)
							aka.SetValue(mergedObject, appointment.EndTime);

						if (akb != null && !akb.IsReadOnly)
							akb.SetValue(mergedObject, appointment.Text);

						if (akc != null && !akc.IsReadOnly)
							akc.SetValue(mergedObject, appointment.Description);

						if (ajy != null && !ajy.IsReadOnly)
						{
							object ownerValue = appointment.Owner;

							if (ownerValue != null)
								ajy.SetValue(mergedObject, ownerValue);
						}

						if (akd != null && !akd.IsReadOnly)
							akd.SetValue(mergedObject, appointment.RecurrencePatternInfo);

						if (ake != null && !ake.IsReadOnly)
							ake.SetValue(mergedObject, appointment.SettingsInfo);

						// For a selected appointment, every non-binding field marked IncludeInCopy
						// is also copied into the row.
						if (appointment.IsSelected())
						{
							foreach (ScheduleField appointmentField in Fields)
								if (!IsDataBindingField(appointmentField) && appointmentField.IncludeInCopy)
									SetValueForProperty(mergedObject, appointmentField.DataMember, appointment.GetValue(appointmentField));

							appointment.SelectField();
						}

						appointment.SetApplied(true);
						appointment.schedule = this;
					}

					// An object supplied by the event is not yet in the list, so it is added
					// directly with binding suspended and the sort descriptions saved and restored
					// around the add.
					if (newObject)
					{
						IList tempList = ajq.List;
						SaveAllMergedListSortDescriptions();
						ajq.SuspendBinding();
						tempList.Add(mergedObject);
						ajq.ResumeBinding();
						RestoreAllMergedListSortDescriptions();
						ajd = true;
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
			if (ajq != null)
			{
				ajc = false;
				object mergedObject;

				if (appointment.mergedObject != null)
					mergedObject = appointment.mergedObject;
				else
					mergedObject = ajq.List[appointment.mergedObjectIndex];

				if (!appointment.IsNewAppointment() && mergedObject is IEditableObject)
					((IEditableObject)mergedObject).BeginEdit();

				if (akd != null && !akd.IsReadOnly)
					akd.SetValue(mergedObject, appointment.RecurrencePatternInfo);

				if (!appointment.IsNewAppointment() && mergedObject is IEditableObject)
					((IEditableObject)mergedObject).EndEdit();

				// The schedule is attached before IsSatisfied is evaluated. An appointment that
				// fails the filter is removed from afp with filtered set only during the removal.
				if (FilterConditionApplied != null)
				{
					if (appointment.Schedule == null)
						appointment.schedule = this;

					if (!FilterConditionApplied.IsSatisfied(appointment) && afp.Contains(appointment))
					{
						appointment.filtered = true;
						afp.RemoveInternal(appointment);
						appointment.schedule = this;
						appointment.filtered = false;
					}
					else
					{
						appointment.schedule = null;
					}
				}

				if (!appointment.IsNewAppointment())
					ajq.EndCurrentEdit();
			}

			ajc = true;
		}

		internal void UpdateSettingsInfo(ScheduleAppointment appointment)
		{
			if (ajq != null)
			{
				ajc = false;
				object mergedObject;

				// With neither a row object nor a valid index there is nothing to write, so the
				// method returns after restoring ajc.
				if (appointment.mergedObject != null)
				{
					mergedObject = appointment.mergedObject;
				}
				else if (appointment.mergedObjectIndex >= 0)
				{
					mergedObject = ajq.List[appointment.mergedObjectIndex];
				}
				else
				{
					ajc = true;
					return;
				}

				if (!appointment.IsNewAppointment() && mergedObject is IEditableObject)
					((IEditableObject)mergedObject).BeginEdit();

				if (ake != null && !ake.IsReadOnly)
					ake.SetValue(mergedObject, appointment.SettingsInfo);

				if (!appointment.IsNewAppointment() && mergedObject is IEditableObject)
					((IEditableObject)mergedObject).EndEdit();

				if (FilterConditionApplied != null && !FilterConditionApplied.IsSatisfied(appointment) && afp.Contains(appointment))
				{
					appointment.filtered = true;
					afp.RemoveInternal(appointment);
					appointment.schedule = this;
					appointment.filtered = false;
				}

				if (!appointment.IsNewAppointment())
					ajq.EndCurrentEdit();
			}

			ajc = true;

			// For a recurrence exception, the master's recurrence pattern is written again after
			// its settings change.
			if (appointment.RecurrenceState == RecurrenceState.Exception && appointment.MasterAppointment != null)
				UpdateAppointments(appointment.MasterAppointment);
		}

		private void UpdateMergedAppointment(ScheduleAppointment appointment)
		{
			if (!adg)
			{
				if (ajq != null)
				{
					// Occurrences are not written here;
					// OccurrenceMergedAppointmentManipulationNeeded handles them instead.
					if (appointment.RecurrenceState == RecurrenceState.Occurrence)
					{
						appointment.OccurrenceMergedAppointmentManipulationNeeded();
						return;
					}

					ajc = false;
					object mergedObject;

					if (appointment.mergedObject != null)
					{
						mergedObject = appointment.mergedObject;
					}
					else
					{
						mergedObject = ajq.List[appointment.mergedObjectIndex];
					}

					if (!appointment.IsNewAppointment() && mergedObject is IEditableObject)
						((IEditableObject)mergedObject).BeginEdit();

					// aje is true only while the start and end times are written to the row.
					aje = true;

					if (ajz != null)
						ajz.SetValue(mergedObject, appointment.StartTime);

					if (aka != null)
						aka.SetValue(mergedObject, appointment.EndTime);

					aje = false;

					if (akb != null && !akb.IsReadOnly)
						akb.SetValue(mergedObject, appointment.Text);

					if (akc != null && !akc.IsReadOnly)
						akc.SetValue(mergedObject, appointment.Description);

					if (ajy != null && !ajy.IsReadOnly)
					{
						object ownerValue = appointment.Owner;

						if (ownerValue != null)
							ajy.SetValue(mergedObject, ownerValue);
					}

					if (!appointment.IsNewAppointment() && mergedObject is IEditableObject)
						((IEditableObject)mergedObject).EndEdit();

					// Filter membership is kept in step both ways: an appointment that fails is
					// removed from afp, and one that now passes is added back if missing.
					if (FilterConditionApplied != null)
					{
						bool satisfiedFilters = FilterConditionApplied.IsSatisfied(appointment);

						if (!satisfiedFilters)
						{
							if (afp.Contains(appointment))
							{
								appointment.filtered = true;
								afp.RemoveInternal(appointment);
								appointment.schedule = this;
								appointment.filtered = false;
							}
						}
						else if (!afp.Contains(appointment))
						{
							afp.AddInternal(appointment);
						}
					}

					if (!appointment.IsNewAppointment())
						ajq.EndCurrentEdit();
				}

				ajc = true;
			}
		}

		[Category("Behavior"), Description("Indicates whether the user can drag the appoinments over non working times"), DefaultValue(true)]
		public bool AllowDragInNonWorkingTime
		{
			get
			{
				return aix;
			}
			set
			{
				aix = value;
			}
		}

		/// <summary>
		/// Specifies the appointments those can be moved by dragging.
		/// </summary>
		[
		DefaultValue(Janus.Windows.Schedule.AllowAppointmentDrag.All),
		Description("Indicates which options the user has when dragging appointments."),
		Category("Behavior"),
		TypeConverter(typeof(FlagsEnumConverter)),
		Editor(typeof(FlagsEnumEditor),typeof(UITypeEditor))
		]
		public AllowAppointmentDrag AllowAppointmentDrag
		{
			get
			{
				return aiy;
			}
			set
			{
				// Changes are pushed to the lane collections in aku, and to those in akv only when
				// afx is the default ScheduleView. Setting the same value again does nothing.
				if (aiy != value)
				{
					aiy = value;

					foreach (LaneRectangleCollection lanerectanglecollection in aku)
					{
						lanerectanglecollection.UpdateAppointmentDrag(value);
					}

					if (afx == default(ScheduleView))
					{
						foreach (LaneRectangleCollection lanerectanglecollection in akv)
						{
							lanerectanglecollection.UpdateAppointmentDrag(value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether this schedule is editable or not.		
		/// </summary>
		[
		DefaultValue(true),
		Category("Behavior"),
		Description("Indicates whether edits are allowed")
		]
		public bool AllowEdit
		{
			get
			{
				return aiz;
			}
			set
			{
				// Propagated the same way as AllowAppointmentDrag: always to aku, and to akv only
				// for the default ScheduleView.
				if (aiz != value)
				{
					aiz = value;

					foreach (LaneRectangleCollection lanerectanglecollection in aku)
					{
						lanerectanglecollection.UpdateAppointmentEdit(value);
					}

					if (afx == default(ScheduleView))
					{
						foreach (LaneRectangleCollection lanerectanglecollection in akv)
						{
							lanerectanglecollection.UpdateAppointmentEdit(value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the user can resize day columns when in day or work week view.
		/// </summary>
		[
		DefaultValue(true),
		Category("Behavior"),
		Description("Determines whether the user can resize day columns when in day or work week view.")
		]
		public bool AllowDayResize
		{
			get
			{
				return ajb;
			}
			set
			{
				ajb = value;
			}
		}
	}
}
