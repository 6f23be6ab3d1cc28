/*
 * Lays out appointments in the day views, the all-day strip and the month view, and paints the
 * control's background. Each visible day is handled by SetAppPositions. It starts the list slotColumns with
 * one empty slot array, and PlaceNextAppointment puts each appointment, in start-time order, into
 * the first array where CanFitAppointment finds its slots free, adding a new array when none has
 * room. A second pass then turns each appointment's array index into a rectangle. All-day items go
 * through AdjustAllDaySizes, AllDayLayout and PlaceAllDayLayout, which use GetFreeTop to stack
 * rows. Month layout runs in SetMonthAppPositions, and the property setters repaint or refresh
 * only when a value actually changes.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Schedule.Design;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Represents the Schedule (a.k.a. Calendar) control.
	/// </summary>
	public partial class Schedule : ScrollableBase
	{
		/// <summary>
		/// Helper method for finding the most convinient column that could hold an appointment.
		/// </summary>
		/// <param name="dayNows">The day the time to compute belongs to.</param>
		/// <param name="appsTempAss"></param>
		/// <param name="appTime"></param>
		/// <param name="dateInstance"></param>
		/// <remarks>
		/// All params are for internal use.
		/// </remarks>
		private void PlaceNextAppointment(ScheduleAppointment[] appsTempAss, ScheduleAppointment appTime, DateTime dateInstance,
			ScheduleDay dayNows)
		{
			// The Office 2007 style indexes slots one per minute, so it has its own placement and
			// returns before the slot arithmetic below runs.
			if (VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2007)
			{
				PlaceNextAppointmentOffice2007(appsTempAss, appTime, dateInstance, dayNows);
				return;
			}

			int lengthInMinutes, startTimeInMinutes, columnsNumber, ikBigY,
				startAt, j, prefferedCol;
			ScheduleAppointment[] parrayNowIsMyArray;
			TimeSpan visibleTimeSpan = appTime.VisibleDuration(dateInstance);

			// Both values are for the given day only and are cut to whole minutes.
			lengthInMinutes = (int) visibleTimeSpan.TotalMinutes;
			startTimeInMinutes = (int) appTime.VisibleStartTime(dateInstance).TotalMinutes;
			// Counts the slotMinutes-sized slots the appointment touches. The offset inside its first slot
			// is added to its length, and the check below rounds the result up. Example with slotMinutes =
			// 30, start at 555 minutes and length 45: 15 + 45 = 60, which gives 2 slots starting
			// at slot 18. With length 50 the sum is 65, which gives 2 with a remainder, so 3
			// slots.
			columnsNumber = ((startTimeInMinutes%this.slotMinutes) + lengthInMinutes)/this.slotMinutes;
			// The vertical origin is allDayAreaHeight, unless allDayArea exists, in which case its bottom edge is used
			// instead.
			ikBigY = this.allDayAreaHeight;
			if(this.allDayArea != null)
			{
				ikBigY = this.allDayArea.Bottom;
			}
			if(((startTimeInMinutes%this.slotMinutes) + lengthInMinutes)%this.slotMinutes != 0)
			{
				columnsNumber = columnsNumber + 1;
			}
			// A zero-length appointment still claims one slot, so it keeps a column and a visible
			// height.
			if(columnsNumber == 0)
			{
				columnsNumber = columnsNumber + 1;
			}
			startAt = startTimeInMinutes/this.slotMinutes;
			// Clamps the range so the fill loop never runs past index 1440.
			if(startAt + columnsNumber > 1440)
			{
				columnsNumber = 1440-startAt;
			}
			if (CanFitAppointment(appsTempAss, appTime, dateInstance))
			{
				// Marks every covered slot with the appointment, so later appointments tested
				// against this array see those slots as taken.
				for (j = startAt;j < startAt + columnsNumber; j++)
				{
					appsTempAss.SetValue(appTime, j);
				}
				// Index records which array (side-by-side column) took the appointment.
				// SetAppPositions later uses it as the appointment's left column.
				appTime.layoutColumn = this.slotColumns.IndexOf(appsTempAss);
				// The top moves up by topSlot.GetOffset() rows. Example with startAt 18, slotHeight 20, origin
				// 50 and offset 16: 360 + 50 - 320 = 90.
				appTime.BoundsTop = (startAt*this.slotHeight) + ikBigY - (this.topSlot.GetOffset()*this.slotHeight);
				appTime.BoundsHeight = columnsNumber*this.slotHeight;
				AdjustHourColWidth(appTime, dateInstance, startAt, columnsNumber, dayNows, true);
			}
			else
			{
				//try next column
				prefferedCol = this.slotColumns.IndexOf(appsTempAss);
				// When the failed array is the last one, a new empty array of the same length is
				// appended. The number of arrays therefore grows to the deepest overlap, and the
				// recursion stops at the first array where the appointment fits.
				if(prefferedCol == this.slotColumns.Count - 1)
				{
					parrayNowIsMyArray = new ScheduleAppointment[appsTempAss.Length];
					this.slotColumns.Add(parrayNowIsMyArray);
					this.PlaceNextAppointment(parrayNowIsMyArray, appTime, dateInstance, dayNows);
				}
				else
				{
					this.PlaceNextAppointment((ScheduleAppointment[]) this.slotColumns[prefferedCol + 1], appTime, dateInstance, dayNows);
				}
			}
		}

		/// <summary>
		/// Helper method for finding the most convinient column that could hold an appointment
		/// (Office 2007 style, one slot per minute).
		/// </summary>
		/// <param name="dayNows">The day the time to compute belongs to.</param>
		/// <param name="appsTempAss"></param>
		/// <param name="appTime"></param>
		/// <param name="dateInstance"></param>
		/// <remarks>
		/// All params are for internal use.
		/// </remarks>
		private void PlaceNextAppointmentOffice2007(ScheduleAppointment[] appsTempAss, ScheduleAppointment appTime, DateTime dateInstance,
												  ScheduleDay dayNows)
		{
			int lengthInMinutes, startTimeInMinutes, columnsNumber, ikBigY,
				startAt, j, prefferedCol;
			ScheduleAppointment[] parrayNowIsMyArray;
			TimeSpan visibleTimeSpan = appTime.VisibleDuration(dateInstance);

			lengthInMinutes = (int)visibleTimeSpan.TotalMinutes;
			startTimeInMinutes = (int)appTime.VisibleStartTime(dateInstance).TotalMinutes;
			// Each slot is one minute here, and an appointment claims at least slotMinutes slots. Example:
			// a 10-minute appointment at 600 with slotMinutes 30 fills slots 600 to 629.
			columnsNumber = Math.Max(lengthInMinutes, slotMinutes);
			ikBigY = this.allDayAreaHeight;
			if (this.allDayArea != null)
			{
				ikBigY = this.allDayArea.Bottom;
			}
			// Shifts every appointment in this style one pixel up from the origin.
			ikBigY--;
			if (columnsNumber == 0)
			{
				columnsNumber = columnsNumber + 1;
			}
			bool hitEnd = true;
			startAt = startTimeInMinutes;

			// An appointment too close to the end is pulled back so that a full slotMinutes block still
			// fits. Example with length 1440 and slotMinutes 30: a start of 1430 becomes 1410, and hitEnd
			// turns false for AdjustHourColWidth.
			if (startAt + slotMinutes > appsTempAss.Length)
			{
				startAt = appsTempAss.Length - slotMinutes;
				hitEnd = false;
			}

			if (startAt + columnsNumber > 1440)
			{
				columnsNumber = 1440 - startAt;
			}

			// CanFitAppointmentEndOffice2007 applies the same start pull-back. With the 1440-entry
			// arrays SetAppPositions creates in this style, its length clamp matches the one
			// above, so the checked range is the filled range.
			if (CanFitAppointmentEndOffice2007(appsTempAss, appTime, dateInstance))
			{
				for (j = startAt; j < startAt + columnsNumber; j++)
				{
					appsTempAss.SetValue(appTime, j);
				}

				appTime.layoutColumn = this.slotColumns.IndexOf(appsTempAss);

				// Computed in floating point, so a start inside a slot lands between rows. Example
				// with slotMinutes 30 and slotHeight 20: startAt 615 gives 20.5 × 20 = 410 before the origin and
				// offset are applied.
				appTime.BoundsTop = (int)((double)startAt / (double)slotMinutes * slotHeight + ikBigY - topSlot.GetOffset() * slotHeight);
				// The height is measured in MinuteInterval units rather than slotMinutes, with at least one
				// unit. Example: 45 minutes with MinuteInterval 30 and slotHeight 20 gives 1.5 × 20 = 30
				// pixels.
				int heightInMinutes = Math.Max(lengthInMinutes, MinuteInterval);
				appTime.BoundsHeight = (int)Math.Round((double)heightInMinutes / (double)MinuteInterval * slotHeight);

				AdjustHourColWidth(appTime, dateInstance, startAt, columnsNumber, dayNows, hitEnd);
			}
			else
			{
				//try next column
				prefferedCol = this.slotColumns.IndexOf(appsTempAss);
				if (prefferedCol == this.slotColumns.Count - 1)
				{
					parrayNowIsMyArray = new ScheduleAppointment[appsTempAss.Length];
					this.slotColumns.Add(parrayNowIsMyArray);
					PlaceNextAppointmentOffice2007(parrayNowIsMyArray, appTime, dateInstance, dayNows);
				}
				else
				{
					PlaceNextAppointmentOffice2007((ScheduleAppointment[])this.slotColumns[prefferedCol + 1], appTime, dateInstance, dayNows);
				}
			}
		}

		/// <summary>
		/// Gives the appointment just placed in a day column its drawer in drawers (the one it had
		/// for that day and owner, or a new one) and the span of time its rows cover, from which
		/// the drawer's time bar is drawn. The rows are slots of slotMinutes minutes, or of one minute in
		/// the Office 2007 style. The end shows unless the placement had to be pulled back.
		/// </summary>
		private void AdjustHourColWidth(ScheduleAppointment appointment, DateTime date, int startSlot, int slots, ScheduleDay day, bool showEnd)
		{
			AppointmentDrawer drawer = null;
			foreach (AppointmentDrawer candidate in this.drawers)
			{
				if (candidate.Appointment == appointment && candidate.Date == date && candidate.Owner == day.Owner)
				{
					drawer = candidate;
					break;
				}
			}
			if (drawer == null)
			{
				drawer = new AppointmentDrawer(appointment, this.slotHeight, this.slotMinutes, false, ScheduleView.WorkWeek, date, this, this.UseCompatibleTextRendering);
				drawer.Owner = day.Owner;
				drawer.TextFont = this.DayFont;
				drawer.ShowClocks = this.ClockStyle != ClockStyle.None;
				// The state is taken before the drawer has bounds: in the work-week look a change of state moves them.
				drawer.State = appointment.Selected ? AppointmentState.Normal : AppointmentState.Focus;
				this.drawers.Add(drawer);
			}
			// In every day view the drawer of a day column takes the grips and look of the work-week view.
			drawer.View = ScheduleView.WorkWeek;
			int slotMinutes = this.VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2007 ? 1 : this.slotMinutes;
			drawer.VisibleStart = TimeSpan.FromMinutes(startSlot * slotMinutes);
			drawer.VisibleEnd = TimeSpan.FromMinutes((startSlot + slots) * slotMinutes);
			drawer.ShowEnd = showEnd;
		}

		/// <summary>
		/// Helper method for sorting the cached appointments.
		/// </summary>
		internal void SortAppTime()
		{
			// Outside DayView only viewAppointments is sorted. In DayView every Appointments list in dayAppointments is sorted by
			// start time instead. Placement is first-fit, so this order decides which appointments
			// take the leftmost arrays.
			if (this.previousView != ScheduleView.DayView)
			{
				AppointmentComparer ompString = new AppointmentComparer();
				this.viewAppointments.Sort(ompString);
				return;
			}

			foreach (DayAppointments appInCache in dayAppointments)
			{
				ScheduleAppointmentComparer appByStartTime = new ScheduleAppointmentComparer();
				appInCache.Appointments.Sort(appByStartTime);
			}
		}

		/// <summary>
		/// Builds dayAppointments again from the appointments: for each shown day the appointments of the
		/// owner it shows (the day's owner, or CurrentOwner when not grouped), then those of every
		/// owner. The owner entries come first, since the indexer by date and owner stops at the
		/// first entry of the date. Each list is sorted by start time.
		/// </summary>
		private void UpdateAppointmentsAssignmentIndex()
		{
			this.dayAppointments.Clear();
			ArrayList allOwnerDates = new ArrayList();
			foreach (ScheduleDay day in this.shownDays)
			{
				ScheduleAppointmentOwner owner = IsOwnerView() ? day.Owner : CurrentOwner;
				if (owner != null && this.dayAppointments[day.Date, owner] == null)
				{
					this.dayAppointments.Add(new DayAppointments(this.appointments, day.Date, false, owner));
				}
				if (!allOwnerDates.Contains(day.Date))
				{
					allOwnerDates.Add(day.Date);
				}
			}
			foreach (DateTime date in allOwnerDates)
			{
				this.dayAppointments.Add(new DayAppointments(this.appointments, date, false, null));
			}
			foreach (DayAppointments entry in this.dayAppointments)
			{
				entry.Appointments.Sort(new ScheduleAppointmentComparer());
			}
		}

		private void SetAppPositions()
		{
			try
			{
				// Layout needs the control's handle and sizes, so nothing is done before the
				// control is created.
				if (!Created)
				{
					return;
				}

				// The slot count per array is interval × 24 in the classic style and 1440 in Office
				// 2007, matching how each placement method indexes its slots.
				int columns = (int)interval * 24;
				if (VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2007)
				{
					columns = 1440;
				}
				bool hasMoreDown = false;
				bool hasMoreUp = false;

				// do some checkup before placing the stuff
				if (this.appointmentsChanged)
				{
					// When appointmentsChanged is set, UpdateAppointmentsAssignmentIndex runs and appointmentsChanged is cleared.
					// Otherwise only the existing caches are re-sorted.
					UpdateAppointmentsAssignmentIndex();
					this.appointmentsChanged = false;
				}
				else
				{
					SortAppTime();
				}

				// The drawers of appointments the days no longer hold (read again, filtered out or
				// removed) are dropped, so the pass below does not place them. Out of the owner view
				// the days hold the entries of CurrentOwner only, or those of every owner.
				Hashtable shownApps = new Hashtable();
				foreach (DayAppointments entry in this.dayAppointments)
				{
					if (!IsOwnerView() && entry.Owner != CurrentOwner)
						continue;
					foreach (ScheduleAppointment shownApp in entry.Appointments)
						shownApps[shownApp] = null;
				}
				for (int i = drawers.Count - 1; i >= 0; i--)
				{
					if (!shownApps.ContainsKey(((AppointmentDrawer)drawers[i]).Appointment))
						drawers.RemoveAt(i);
				}

				try {
					// Every rectangle is cleared first, so an appointment that is not laid out in
					// this pass keeps an empty rectangle and is not painted.
					foreach (AppointmentDrawer appInCache in drawers) {
						appInCache.Bounds = Rectangle.Empty;
						appInCache.ResetOffScreenState();
					}
				} catch { }

				// clRect leaves out the top allDayAreaHeight pixels, and each appointment rectangle is clipped
				// to it further down.
				Rectangle clRect = this.ClientRectangle;
				clRect.Y += allDayAreaHeight;
				clRect.Height -= allDayAreaHeight;
				foreach (ScheduleDay inAss in this.shownDays)
				{
					inAss.ProceedExceededCell = false;
					inAss.ProceedExceededCellDown = false;
					// The arrays are rebuilt for every day, so array indexes, and with them Index,
					// only compare within one day.
					this.slotColumns = new ArrayList();
					this.appointmentArray = new ScheduleAppointment[columns];
					this.slotColumns.Add(this.appointmentArray);
					ArrayList applicableApps;
					// The appointments come from dayAppointments for this day. When grouped they are filtered
					// by the day's owner, otherwise by CurrentOwner when it is set. The list is
					// also stored in viewAppointments.
					if (IsOwnerView())
					{
						applicableApps = dayAppointments[inAss.Date, inAss.Owner].Appointments;
					}
					else
					{
						if (CurrentOwner == null)
						{
							applicableApps = dayAppointments[inAss.Date].Appointments;
						}
						else
						{
							applicableApps = dayAppointments[inAss.Date, CurrentOwner].Appointments;
						}
					}

					this.viewAppointments = applicableApps;
					foreach (ScheduleAppointment scheduleAppointment in applicableApps)
					{
						// When allDayAreaVisible is set, appointments of 24 hours or more are left to the all-day
						// strip, which AdjustAllDaySizes only fills when allDayAreaVisible is set. Appointments
						// starting after this day are skipped.
						if (allDayAreaVisible && scheduleAppointment.DurationInHours >= 24) continue;
						if (scheduleAppointment.StartTime.Date > inAss.Date) continue;

						PlaceNextAppointment(this.appointmentArray, scheduleAppointment, inAss.Date, inAss);
					}
					// The second pass runs only over the drawers entries that belong to this day and
					// owner, and turns their array positions into rectangles.
					foreach (AppointmentDrawer curAppG in this.drawers)
					{
						if (curAppG.Date == inAss.Date && curAppG.Owner == inAss.Owner)
						{
							ScheduleAppointment sApp = curAppG.Appointment;
							int sOffsetLeft = 0;
							int maxWidthX = 0;
							int sFindCol = sApp.layoutColumn;
							int iKline;
							// Widens the appointment across the next arrays where it would also
							// fit, stopping at the first conflict. Example: with 3 arrays, an
							// appointment in array 0 whose time is free in arrays 1 and 2 spans
							// all three.
							for (iKline = sApp.layoutColumn + 1; iKline < this.slotColumns.Count; iKline++)
							{
								if (CanFitAppointment((ScheduleAppointment[])this.slotColumns[iKline], sApp, inAss.Date))
								{
									sFindCol = iKline;
								}
								else
								{
									break;
								}
							}

							// The width starts at the day's width plus columnGap and the left edge at the
							// day's left minus columnGap. Office 2007 then trims 11 pixels and shifts the
							// left edge by 1.
							maxWidthX = inAss.Bounds.Width + columnGap;
							sOffsetLeft = inAss.Bounds.Left - columnGap;

							if (VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2007)
							{
								maxWidthX -= 11;
								sOffsetLeft += 1;
							}

							// Each array gets an equal share of the width, with at least 10
							// pixels. Example: 200 pixels over 25 arrays gives 8, which becomes
							// 10, and the span is capped at array 20.
							int currentWidth = maxWidthX / this.slotColumns.Count;

							if (currentWidth < 10)
							{
								if (sFindCol > maxWidthX / 10)
								{
									sFindCol = maxWidthX / 10;
								}
								currentWidth = 10;
							}

							// Example with day left 100, width 200 and columnGap 2: maxWidthX is 202 and
							// the left edge 98, so 2 arrays get 101 each. An appointment in array
							// 1 spanning one array gets width 99 and left 199.
							maxWidthX = currentWidth * (sFindCol - sApp.layoutColumn + 1) - columnGap;
							sOffsetLeft += currentWidth * sApp.layoutColumn;

							Rectangle curRect = new Rectangle(sOffsetLeft, sApp.BoundsTop, maxWidthX, sApp.BoundsHeight);

							// StartVisible is tested against the unclipped top, so it is false
							// when the start is scrolled above the area.
							if (sApp.BoundsTop < (allDayAreaHeight + this.ClientRectangle.Top))
							{
								curAppG.ShowStart = false;
							}
							else
							{
								curAppG.ShowStart = true;
							}

							// Clips the rectangle to the area below allDayAreaHeight, then caps the right edge
							// at columnGap pixels inside the day.
							curRect = Rectangle.Intersect(clRect, curRect);

							// adjust width to not get over the border of the hour column.
							if (curRect.Right > (inAss.Bounds.Right - columnGap))
							{
								curRect.Width = (Math.Max(0, inAss.Bounds.Right - curRect.X - columnGap));
							}

							if (curRect.Height > 0 && curRect.Width > 0)
							{
								curAppG.Bounds = curRect;

								// When draggedItem refers to this appointment, its inverted outline is
								// drawn at once with a new Graphics.
								if (this.draggedItem != null && this.draggedItem.Object == curAppG.Appointment)
								{
									using (Graphics workingGraphics = this.CreateGraphics())
									{
										curAppG.DrawInvertForm(workingGraphics, this.draggedItem);
									}
								}
							}
							else
							{
								curAppG.Bounds = Rectangle.Empty;
							}

							// Uses the unclipped bounds. A top within 2 pixels of the area's
							// bottom counts as hidden below. A bottom at or above allDayAreaHeight + 5 counts as
							// hidden above. Both the day's flags and the overall flags are set.
							if (maxWidthX > 0 && sApp.BoundsHeight > 0)
							{
								if (sApp.BoundsTop + 2 >= GetAvailableHeight())
								{
									inAss.ProceedExceededCellDown = true;
									hasMoreDown = true;
								}
								else if (sApp.BoundsTop + sApp.BoundsHeight <= (allDayAreaHeight + 5 + this.ClientRectangle.Top))
								{
									inAss.ProceedExceededCell = true;
									hasMoreUp = true;
								}
							}

							inAss.ColumnCount = slotColumns.Count;
						}
					}
				}

				// Scroll up down buttons
				if (VisualStyle != Janus.Windows.Schedule.VisualStyle.Office2007)
				{
					if (hasMoreUp)
					{
						this.PaintScrollDownInAppointments(this.dates[0], 1,
							new Rectangle(
								this.dayColumnsLeft - 24, this.allDayAreaHeight + 2, 20, 8), HiddenAppointmentMode.Manual);
					}

					if (hasMoreDown)
					{
						this.PaintScrollDownInAppointments(this.dates[0], -1,
							new Rectangle(
								this.dayColumnsLeft - 24, GetAvailableHeight() - 9, 20, 8),
								HiddenAppointmentMode.Manual);
					}
				}
				else
				{
					// paint office 2007 style scrolling
					foreach (ScheduleDay onDTPaint in this.shownDays)
					{
						if (onDTPaint.ProceedExceededCell)
						{
							Rectangle offStateUP = new Rectangle(onDTPaint.Bounds.Right - 16, onDTPaint.Bounds.Top + 2, 13, 13);
							onDTPaint.DatesHeaderScrollUp = new StorageInfo(onDTPaint.Date, offStateUP);
						}
						else
						{
							onDTPaint.DatesHeaderScrollUp = null;
						}

						if (onDTPaint.ProceedExceededCellDown)
						{
							Rectangle offStateDN = new Rectangle(onDTPaint.Bounds.Right - 16, onDTPaint.Bounds.Bottom - 15, 13, 13);
							onDTPaint.DatesHeaderScrollDown = new StorageInfo(onDTPaint.Date, offStateDN);
						}
						else
						{
							onDTPaint.DatesHeaderScrollDown = null;
						}
					}
				}

				// These steps run only after every day is placed, since they work on the finished
				// rectangles.
				this.ReAdjustAllDayApps();
				this.AdjustAppSizes(0);
				this.RefreshScrollState();
				this.hiddenAppointmentsButtonCount = 0;
				foreach (AppointmentDrawer visibleApp in this.drawers)
				{
					// Rectangles starting left of dayColumnsLeft - 6 are dropped. The others get their inner
					// layout and are cut at the bottom of clRect, with EndVisible recording
					// whether the end still shows.
					if (visibleApp.Bounds.Left > this.dayColumnsLeft - 6)
					{
						visibleApp.UpdateLayout();
						if (visibleApp.Bounds.Bottom > clRect.Bottom)
						{
							visibleApp.Bounds.Height = clRect.Bottom - visibleApp.Bounds.Top;
							visibleApp.ShowEnd = false;
						}
						else
						{
							visibleApp.ShowEnd = true;
						}
						visibleApp.NeedsRedraw = true;
					}
					else
					{
						visibleApp.Bounds = Rectangle.Empty;
					}

					// Any rectangle reaching past the client area's right edge is dropped as well.
					if (visibleApp.Bounds.Right > this.ClientRectangle.Right)
					{
						visibleApp.Bounds = Rectangle.Empty;
					}
				}

				// The arrays are needed only during this call and are released here.
				this.slotColumns = null;
				if (this.allDayArea != null)
				{
					this.allDayArea.BringToFront();
				}

				appointmentLayoutPending = false;

				if (this.previousView == ScheduleView.DayView)
				{
					// In Office 2007 DayView with no appointments at all, the find-appointment
					// buttons are painted if ShowFindAppointmentButtons is set. Otherwise the
					// all-day area is repainted.
					if (drawers.Count == 0 && allDayDrawers.Count == 0 && this.VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2007 && ShowFindAppointmentButtons)
					{
						using (Graphics workingGraphics = this.CreateGraphics())
						{
							CreateAuxButtons(workingGraphics);
						}
					}
					else
					{
						this.PaintAllDayAreaAlone();
					}
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Sets the buttons that scroll to the hidden appointments of each day.
		/// </summary>
		private void SetScrollUpDownApps()
		{
			Rectangle offStateDN;
			// Office 2007 stores a thumb for each day with hidden appointments, while the classic
			// style paints its button at once using the hidden-appointment mode. Days without hidden
			// appointments have their flag and thumb cleared.
			foreach (ScheduleDay inAss in this.shownDays)
			{
				if (inAss.HasHiddenAppointments)
				{
					if (VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2007)
					{
						offStateDN = new Rectangle(inAss.Bounds.Right - 16, inAss.Bounds.Bottom - 15, 13, 13);
						inAss.ProceedExceededCellDown = true;
						inAss.DatesHeaderScrollDown = new StorageInfo(inAss.Date, offStateDN);
					}
					else
					{
						offStateDN = new Rectangle(inAss.Bounds.Right - 21, inAss.Bounds.Bottom - 9, 20, 8);
						this.PaintScrollDownInAppointments(inAss.Date, -1, offStateDN, this.hiddenAppointmentMode);
					}
				}
				else
				{
					inAss.ProceedExceededCellDown = false;
					inAss.DatesHeaderScrollDown = null;
				}
			}

			this.RefreshScrollState();
			this.hiddenAppointmentsButtonCount = 0;
		}

		/// <summary>
		/// Helper method for finding the first free position in the All-day area.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns>
		/// The first position on the Y-axis where the appointment can be placed.
		/// </returns>
		private int GetFreeTop(int x, int y)
		{
			// Tests a single point at the left edge against every allDayDrawers rectangle. On a hit it moves
			// down one row of slotHeight + allDayRowGap and tries again, so the result is the first free row.
			// Example with slotHeight 20 and allDayRowGap 2: an occupied y of 21 becomes 43.
			foreach (AppointmentDrawer KspsPoint in this.allDayDrawers)
			{
				if (KspsPoint.Bounds.Contains(x, y))
				{
					y += slotHeight + allDayRowGap;
					return GetFreeTop(x, y);
				}
			}

			return y;
		}

		/// <summary>
		/// Gets or sets the mode of the alternating backcolor on day view.
		/// </summary>
		[Description("The mode of the alternating backcolor on day view")]
		[DefaultValue(Janus.Windows.Schedule.HourEvenOdd.None)]
		[Category("Appearance")]
		public HourEvenOdd HourEvenOdd
		{
			get
			{
				return hourEvenOdd;
			}
			set
			{
				// Values outside the enum are rejected, and a repaint happens only when the value
				// changes.
				if (!Enum.IsDefined(typeof(HourEvenOdd), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (hourEvenOdd != value)
				{
					hourEvenOdd = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Lays out an all-day appointment when the days are grouped by owner.
		/// </summary>
		/// <param name="aApp"></param>
		/// <param name="fromDate">The first day the appointment is laid out from.</param>
		private void AllDayLayoutByOwner(AppointmentDrawer aApp, DateTime fromDate)
		{
			// Example: the added and subtracted columnGap cancel, so the walk starts firstVisibleColumn columns left of
			// dayColumnsLeft. Each day before the target, whatever its owner, moves pxAllCol one column to the
			// right.
			int visibleColWidth = this.allDayArea.columnWidth;
			int widthForOtherColumn = 0;
			int hSkip = this.columnGap;
			int pxAllCol = this.dayColumnsLeft - this.columnGap - (this.firstVisibleColumn*visibleColWidth);
			pxAllCol = pxAllCol + hSkip;
			ScheduleAppointment aVal = aApp.Appointment;
			DateTime tossIn = aVal.EndTime;
			bool bDoSched = false;
			bool eDoSched = false;
			DateTime dayDate;
			AppointmentDrawer nextApp;
			foreach (ScheduleDay ksdd in this.shownDays)
			{
				if (ksdd.Owner.IsOwnerValue(aVal.Owner))
				{
					dayDate = ksdd.Date;
					// bDoSched marks the appointment's first day. eDoSched marks a day in which
					// the end falls, up to and including the next midnight.
					if (dayDate == aVal.StartTime.Date)
					{
						bDoSched = true;
					}
					else
					{
						bDoSched = false;
					}

					if ((dayDate <= tossIn) && (dayDate.AddDays(1) >= tossIn))
					{
						eDoSched = true;
					}
					else
					{
						eDoSched = false;
					}

					// Only the first matching day is laid out here, one column wide and narrowed
					// by columnGap on both sides. With columnGap 0, the first day is inset 5 pixels and the last
					// day narrowed 5 more, or 1 pixel if the appointment continues.
					if (fromDate <= dayDate && aVal.EndTime > dayDate)
					{
						widthForOtherColumn += visibleColWidth;
						if (widthForOtherColumn <= 0)
						{
							continue;
						}

						widthForOtherColumn -= hSkip*2;
						if (columnGap == 0)
						{
							if (bDoSched)
							{
								pxAllCol += 5;
								widthForOtherColumn -= 5;
							}

							if (eDoSched)
							{
								widthForOtherColumn -= 5;
							}
							else
							{
								widthForOtherColumn -= 1;
							}
						}

						PlaceAllDayLayout(aApp, widthForOtherColumn, bDoSched, eDoSched, pxAllCol);
						// Later days get their own layout from GetAllDayLayout and are placed by
						// recursing from the next day. This stops at the last day in dates or the
						// appointment's last day.
						if (ksdd.Date < dates[dates.Count - 1].Date && ksdd.Date < aVal.endTime.Date)
						{
							nextApp = GetAllDayLayout(aVal);
							AllDayLayoutByOwner(nextApp, ksdd.Date.AddDays(1));
						}
						return;
					}

					pxAllCol += visibleColWidth;
				}
				else
				{
					pxAllCol += visibleColWidth;
				}
			}
		}

		/// <summary>
		/// Places an all-day appointment at the first free row of its column.
		/// </summary>
		/// <param name="aApp"></param>
		/// <param name="width"></param>
		/// <param name="startsHere">True if the appointment starts on the laid out day.</param>
		/// <param name="endsHere">True if the appointment ends on the laid out day.</param>
		/// <param name="left"></param>
		private void PlaceAllDayLayout(AppointmentDrawer aApp, int width, bool startsHere, bool endsHere, int left)
		{
			// The row search starts one row below the client top, one row lower when grouped and
			// showOwnersHeader is set, and moves up allDayFirstVisibleRow rows.
			int sY = this.slotHeight + ClientRectangle.Top + 1;
			if (IsOwnerView() && showOwnersHeader)
			{
				sY += slotHeight;
			}

			sY -= this.allDayFirstVisibleRow * this.slotHeight;
			this.lastAllDayTop = this.GetFreeTop(left, sY);
			aApp.Bounds = new Rectangle(left, this.lastAllDayTop, width, this.slotHeight);

			if (this.draggedItem != null && this.draggedItem.Object == aApp.Appointment)
			{
				using (Graphics workingGraphics = this.CreateGraphics())
				{
					aApp.DrawInvertForm(workingGraphics, this.draggedItem);
				}
			}

			aApp.ShowStart = startsHere;
			aApp.ShowEnd = endsHere;
			// ContinuedFromPrevious and ContinuesToNext are only ever set to true here, never
			// cleared.
			if (!startsHere)
			{
				aApp.ContinuesBefore = true;
			}

			if (!endsHere)
			{
				aApp.ContinuesAfter = true;
			}

			// Segments ending left of dayColumnsLeft are not marked for redraw.
			if (aApp.Bounds.Right >= this.dayColumnsLeft)
			{
				aApp.NeedsRedraw = true;
			}
		}

		/// <summary>
		/// Applies the layout of an all-day appointment.
		/// </summary>
		/// <param name="appTime"></param>
		private void AllDayLayout(AppointmentDrawer appTime)
		{
			// Grouped views lay out one segment per day. The code below builds a single rectangle
			// across all visible days.
			if (IsOwnerView())
			{
				this.AllDayLayoutByOwner(appTime, appTime.Appointment.startTime.Date);
				return;
			}

			int pix = this.allDayArea.columnWidth;
			int otherColumn = 0;
			int pwSkip = this.columnGap;
			// The added and subtracted columnGap cancel, so the left edge starts at dayColumnsLeft.
			int cacheHsep = this.dayColumnsLeft - this.columnGap;
			cacheHsep += pwSkip;

			ScheduleAppointment app = appTime.Appointment;
			System.DateTime ending = app.EndTime;
			bool mid = false;
			bool end = false;
			System.DateTime curY, actDay;
			System.DateTime startDT = app.StartTime;
			curY = startDT.Date;
			actDay = this.shownDays.GetDay(0).Date;
			// The walk starts at the first day, or at day firstVisibleColumn when not all days are shown as
			// columns and rg and firstVisibleColumn are positive.
			if (DayColumns < this.shownDays.Count && rg > 0 && this.firstVisibleColumn > 0)
			{
				actDay = this.shownDays.GetDay(firstVisibleColumn).Date;
			}

			// Example with columns of 100 and dayColumnsLeft 60: for dates D1 to D4 and an appointment from D2
			// 10:00 to D4 00:00, D1 shifts the left edge to 160. D2 and D3 add 200 to the width,
			// D2 sets mid, and D3 sets end. The result is 200 - 2 × columnGap.
			foreach (System.DateTime x in this.allDayArea.GetDates())
			{
				if (x >= actDay)
				{
					System.DateTime s = app.StartTime;
					if (s.Date <= x && app.EndTime > x)
					{
						otherColumn += pix;
					}
					else if (app.StartTime.Date > x)
					{
						cacheHsep += pix;
					}

					if (x == curY)
					{
						mid = true;
					}

					if (x <= ending && x.AddDays(1) >= ending)
					{
						end = true;
					}
				}
			}

			otherColumn -= pwSkip * 2;
			if (columnGap == 0)
			{
				if (mid)
				{
					cacheHsep += 5;
					otherColumn -= 5;
				}

				if (end)
				{
					otherColumn -= 5;
				}
				else
				{
					otherColumn -= 1;
				}
			}

			int sY = this.slotHeight + ClientRectangle.Top + 1;
			if (IsOwnerView() && showOwnersHeader)
			{
				sY += slotHeight;
			}

			// Unlike PlaceAllDayLayout, the upward move uses the full row pitch of slotHeight + allDayRowGap.
			sY -= this.allDayFirstVisibleRow * (this.slotHeight + this.allDayRowGap);
			this.lastAllDayTop = this.GetFreeTop(cacheHsep, sY);
			appTime.Bounds = new Rectangle(cacheHsep, this.lastAllDayTop, otherColumn, this.slotHeight);
			{
				if (this.draggedItem != null && this.draggedItem.Object == appTime.Appointment)
				{
					using (Graphics workingGraphics = this.CreateGraphics())
					{
						appTime.DrawInvertForm(workingGraphics, this.draggedItem);
					}
				}

				appTime.ShowStart = mid;
				appTime.ShowEnd = end;
				if (!mid)
				{
					appTime.ContinuesBefore = true;
				}

				if (!end)
				{
					appTime.ContinuesAfter = true;
				}

				appTime.NeedsRedraw = true;
			}
		}

		/// <summary>
		/// Determines whether there a continuous, empty space from the startpoint for the specified appointment.
		/// </summary>
		/// <param name="matrix">The indexes that represent the time intervals (columns).</param>
		/// <param name="appTime">The appointment to check the space for.</param>
		/// <param name="js"></param>
		/// <returns>
		/// Returns true if empty, false if taken.
		/// </returns>
		internal bool CanFitAppointmentEndOffice2007(ScheduleAppointment[] matrix, ScheduleAppointment appTime, DateTime js)
		{
			int lenMi, startMi, lLongerThanWidth, startCAt;
			// Mirrors PlaceNextAppointmentOffice2007: at least slotMinutes one-minute slots, with the start
			// pulled back at the end of the array. It returns false at the first occupied slot.
			TimeSpan javaCoffee = appTime.VisibleDuration(js);
			lenMi = (int)javaCoffee.TotalMinutes;
			startMi = (int)appTime.VisibleStartTime(js).TotalMinutes;

			lLongerThanWidth = Math.Max(lenMi, this.slotMinutes);
			if (lLongerThanWidth == 0)
			{
				lLongerThanWidth = lLongerThanWidth + 1;
			}

			startCAt= startMi;
			if (startCAt + this.slotMinutes > matrix.Length)
			{
				startCAt = matrix.Length - this.slotMinutes;
			}

			// Keeps the scan inside the array when the appointment runs past its end.
			if (lLongerThanWidth + startCAt > matrix.Length)
			{
				lLongerThanWidth = matrix.Length - startCAt;
			}

			for (int i = startCAt; i < startCAt + lLongerThanWidth; i++)
			{
				if (matrix[i] != null)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Determines whether there a continuous, empty space from the startpoint for the specified appointment.
		/// </summary>
		/// <param name="matrix">The indexes that represent the time intervals (columns).</param>
		/// <param name="appTime">The appointment to check the space for.</param>
		/// <param name="forTime"></param>
		/// <returns>
		/// Returns true if empty, false if taken.
		/// </returns>
		internal bool CanFitAppointment(ScheduleAppointment[] matrix, ScheduleAppointment appTime, DateTime forTime)
		{
			// The slot arithmetic matches PlaceNextAppointment, except that the length is clamped
			// to this array's length.
			if (this.VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2007)
			{
				return CanFitAppointmentEndOffice2007(matrix, appTime, forTime);
			}

			int lenMi, startMi, columnsWidth, startCAt;
			TimeSpan javaCoffee = appTime.VisibleDuration(forTime);
			lenMi = (int) javaCoffee.TotalMinutes;
			startMi = (int) appTime.VisibleStartTime(forTime).TotalMinutes;

			columnsWidth = ((startMi % this.slotMinutes) + lenMi)/this.slotMinutes;
			if (((startMi % this.slotMinutes) + lenMi)%this.slotMinutes != 0)
			{
				columnsWidth = columnsWidth + 1;
			}

			if (columnsWidth == 0)
			{
				
				columnsWidth = columnsWidth + 1;
			}

			// When the start lies beyond the array, the length goes negative, the loop does
			// nothing, and the result is true.
			startCAt = startMi/this.slotMinutes;

			if (startCAt + columnsWidth > matrix.Length)
			{
				columnsWidth = matrix.Length-startCAt;
			}

			for (int i = startCAt; i < startCAt + columnsWidth; i++)
			{
				if (matrix[i] != null)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Translates the origin .NET day of week value into a local integer interval.
		/// </summary>
		/// <param name="sValue"></param>
		/// <returns>
		/// Sunday => 1, Monday => 2, ... , Saturday => 7.
		/// </returns>
		internal int SGetDayNumber(DayOfWeek sValue)
		{
			// Defined values give (int)sValue + 1. Any undefined value falls back to 1, the same
			// as Sunday.
			switch (sValue)
			{
				case System.DayOfWeek.Sunday:
					return 1;
				case System.DayOfWeek.Monday:
					return 2;
				case System.DayOfWeek.Tuesday:
					return 3;
				case System.DayOfWeek.Wednesday:
					return 4;
				case System.DayOfWeek.Thursday:
					return 5;
				case System.DayOfWeek.Friday:
					return 6;
				case System.DayOfWeek.Saturday:
					return 7;
				default:
					return 1;
			}
		}

		/// <summary>
		/// Translates a ScheduleDayOfWeek value into a local integer interval.
		/// </summary>
		/// <param name="dayVal"></param>
		/// <returns>
		/// Sunday => 1, Monday => 2, ... , Saturday => 7.
		/// </returns>
		internal int SGetDayOfWeek(ScheduleDayOfWeek dayVal)
		{
			// Undefined values also return 1, the same as Sunday.
			switch (dayVal)
			{
				case ScheduleDayOfWeek.Sunday:
					return 1;
				case ScheduleDayOfWeek.Monday:
					return 2;
				case ScheduleDayOfWeek.Tuesday:
					return 3;
				case ScheduleDayOfWeek.Wednesday:
					return 4;
				case ScheduleDayOfWeek.Thursday:
					return 5;
				case ScheduleDayOfWeek.Friday:
					return 6;
				case ScheduleDayOfWeek.Saturday:
					return 7;
				default:
					return 1;
			}
		}

		/// <summary>
		/// Helper method for finding the first free position below the appointments in the time area.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns>
		/// The first position on the Y-axis where the appointment can be placed.
		/// </returns>
		private int GetFreeTopBelow(int x, int y)
		{
			// Like GetFreeTop, but it checks the drawers rectangles one pixel below y.
			foreach (AppointmentDrawer KspsPoint in this.drawers)
			{
				if (KspsPoint.Bounds.Contains(x, y + 1))
				{
					y += slotHeight + allDayRowGap;
					return GetFreeTopBelow(x, y);
				}
			}

			return y;
		}

		/// <summary>
		/// The drawer of an appointment in a week or month cell, at the first free row at or below
		/// top: a drawer of drawers not placed in this pass, or a new one added there. When the row
		/// would pass the bottom of the cell, the cell (and, unless formatSaturday is set, the
		/// following cells the appointment covers) is marked as hiding appointments and null is
		/// returned.
		/// </summary>
		private AppointmentDrawer CreateMonthLayout(int left, int top, ScheduleDay day, ScheduleAppointment appointment, Font font, bool formatSaturday)
		{
			top = this.GetFreeTopBelow(left + 5, top);
			if (top + this.slotHeight > day.Bounds.Bottom - 1)
			{
				day.HasHiddenAppointments = true;
				if (!formatSaturday)
				{
					DateTime next = day.Date.AddDays(1);
					for (int index = day.Index + 1; index < this.shownDays.Count && next < appointment.EndTime; index++)
					{
						this.shownDays.GetDay(index).HasHiddenAppointments = true;
						next = next.AddDays(1);
					}
				}
				return null;
			}
			AppointmentDrawer drawer = null;
			foreach (AppointmentDrawer unplaced in this.drawers)
			{
				if (unplaced.Appointment == appointment && unplaced.Bounds.IsEmpty)
				{
					drawer = unplaced;
					break;
				}
			}
			if (drawer == null)
			{
				drawer = new AppointmentDrawer(appointment, this.slotHeight, this.slotMinutes, false, this.View, day.Date, this, this.UseCompatibleTextRendering);
				this.drawers.Add(drawer);
			}
			drawer.Date = day.Date;
			drawer.View = this.View;
			drawer.TextFont = font;
			drawer.RowTop = top;
			drawer.ShowClocks = this.ClockStyle != ClockStyle.None;
			drawer.SpansMultipleDays = (int)appointment.Duration.TotalDays >= 1;
			return drawer;
		}

		/// <summary>
		/// The drawer of one segment of an all-day appointment: a drawer of allDayDrawers for it that is not
		/// placed in this pass, or a new one added there.
		/// </summary>
		private AppointmentDrawer GetAllDayLayout(ScheduleAppointment appointment)
		{
			foreach (AppointmentDrawer unplaced in this.allDayDrawers)
			{
				if (unplaced.Appointment == appointment && unplaced.Bounds.IsEmpty)
				{
					return unplaced;
				}
			}
			AppointmentDrawer drawer = new AppointmentDrawer(appointment, this.slotHeight, this.slotMinutes, true, this.View, appointment.StartTime, this, this.UseCompatibleTextRendering);
			drawer.TextFont = this.DayFont;
			drawer.SpansMultipleDays = true;
			drawer.ShowClocks = this.ClockStyle != ClockStyle.None;
			this.allDayDrawers.Add(drawer);
			return drawer;
		}

		/// <summary>
		/// Lays out the appointments of the month view.
		/// </summary>
		private void SetMonthAppPositions()
		{
			if (!Created)
			{
				return;
			}

			// Hidden-appointment flags and rectangles are cleared before layout, so
			// SetScrollUpDownApps only sees this pass's state.
			foreach (ScheduleDay dayToReset in this.shownDays)
			{
				dayToReset.HasHiddenAppointments = false;
			}

			foreach (AppointmentDrawer appToReset in this.drawers)
			{
				appToReset.Bounds = Rectangle.Empty;
				appToReset.ResetOffScreenState();
			}

			DateTime outCall;
			int left, top;
			AppointmentDrawer twoByFour;
			DateRange nominaltotal;
			if (this.appointmentsChanged)
			{
				// The range ends the day after the last shown day, so appointments on that day are
				// fetched. currentOwner filters them when grouped or when CurrentOwner is set, and appointmentsChanged is
				// cleared after the fetch.
				nominaltotal = new DateRange(this.shownDays.GetDay(0).Date, this.shownDays.GetDay(this.shownDays.Count - 1).Date.AddDays(1));
				if (IsOwnerView() || CurrentOwner != null)
				{
					this.viewAppointments = this.appointments.GetAppointmentsByDateRangeAndOwner(nominaltotal, true, currentOwner);
				}
				else
				{
					this.viewAppointments = this.appointments.GetAppointmentsByDateRange(nominaltotal, true);
				}
				this.appointmentsChanged = false;
			}
			else
			{
				SortAppTime();
			}

			foreach (ScheduleAppointment wsTe in this.viewAppointments)
			{
				foreach (ScheduleDay dtanow in this.shownDays)
				{
					// An end at exactly midnight after the start is moved back a day, so the
					// appointment does not show on that next day. Example: 9:00 on D1 to 00:00 on
					// D3 appears on D1 and D2 only.
					outCall = wsTe.EndTime;
					if (outCall > wsTe.StartTime)
					{
						if (outCall.TimeOfDay.TotalHours == 0)
						{
							outCall = outCall.Subtract(new TimeSpan(24, 0, 0));
						}
					}

					if (dtanow.Date >= wsTe.StartTime.Date && dtanow.Date <= outCall)
					{
						left = dtanow.Bounds.Left;
						top = dtanow.Bounds.Top + slotHeight + allDayRowGap;
						twoByFour = this.CreateMonthLayout(left, top, dtanow, wsTe, WeekFont, false);
						// CreateMonthLayout may return null, and then the day is skipped.
						// Otherwise the entry gets a row inset 4 pixels on each side.
						if (twoByFour != null)
						{
							twoByFour.Bounds = new Rectangle(dtanow.Bounds.Left + 4, twoByFour.RowTop, dtanow.Bounds.Width - 8, slotHeight);
							if (dtanow.Date != wsTe.StartTime.Date)
							{
								twoByFour.ShowStart = false;
							}

							if (dtanow.Date != outCall.Date)
							{
								twoByFour.ShowEnd = false;
							}

							if (this.draggedItem != null && this.draggedItem.Object == twoByFour.Appointment)
							{
								using (Graphics workingGraphics = this.CreateGraphics())
								{
									twoByFour.DrawInvertForm(workingGraphics, this.draggedItem);
								}
							}
						}
					}
				}
			}

			// SetScrollUpDownApps runs after the layout because it reads the hidden flags the
			// layout sets.
			this.ReAdjustAllDayApps();
			this.SetScrollUpDownApps();
			this.AdjustAppSizes(0);
			appointmentLayoutPending = false;
		}

		/// <summary>
		/// Represents the text on the find next appointment button.
		/// </summary>
		[DefaultValue("Next Appointment")]
		[Description("Represents the text on the find next appointmnet button")]
		public string NextAppointmentText
		{
			get
			{
				return nextAppointmentText;
			}
			set
			{
				if (nextAppointmentText != value)
				{
					nextAppointmentText = value;
					// Changing either find-button caption rebuilds the buttons rather than only
					// repainting.
					UpdateFindAppointmentButtons();
				}
			}
		}

		/// <summary>
		/// Represents the text on the find previous appointment button.
		/// </summary>
		[DefaultValue("Previous Appointment")]
		[Description("Represents the text on the find previous appointmnet button")]
		public string PreviousAppointmentText
		{
			get
			{
				return previousAppointmentText;
			}
			set
			{
				if (previousAppointmentText != value)
				{
					previousAppointmentText = value;
					UpdateFindAppointmentButtons();
				}
			}
		}

		/// <summary>
		/// Represents the text on the new appointment button.
		/// </summary>
		[Description("Represents the text on the new appointment button")]
		[DefaultValue("Click to add appointment")]
		public string NewAppointmentText
		{
			get
			{
				return newAppointmentText;
			}
			set
			{
				if (newAppointmentText != value)
				{
					newAppointmentText = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Represents the text on the all-day appointments used to specify the start time of the appointment.
		/// </summary>
		[DefaultValue("From")]
		[Description("Represents the text on the all-day appointments used to specify the start time of the Appointment")]
		public string FromText
		{
			get
			{
				return fromText;
			}
			set
			{
				if (fromText != value)
				{
					fromText = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Represents the text on the all-day appointments used to specify the end time of the appointment.
		/// </summary>
		[DefaultValue("To")]
		[Description("Represents the text on the all-day appointments used to specify the end time of the Appointment")]
		public string ToText
		{
			get
			{
				return toText;
			}
			set
			{
				if (toText != value)
				{
					toText = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Indicates the custom date-time format string for the header in the Schedule.
		/// </summary>
		[DefaultValue("")]
		[Category("Dates/Times")]
		[Description("Indicates the custom date-time format string for the header in the Schedule")]
		public string CustomDateFormat
		{
			get
			{
				return customDateFormat;
			}
			set
			{
				if (customDateFormat != value)
				{
					customDateFormat = value;
					// A new format rebuilds the date headers instead of just invalidating.
					UpdateDateHeaders();
				}
			}
		}

		/// <summary>
		/// Repaints only the all-day area.
		/// </summary>
		internal void PaintAllDayAreaAlone()
		{
			if (this.allDayArea != null)
			{
				this.allDayArea.Invalidate();
			}
		}

		/// <summary>
		/// Lays the all-day appointments out again after the all-day area scrolled to allDayFirstVisibleRow, and
		/// repaints the area.
		/// </summary>
		internal void RelayoutAllDayArea()
		{
			using (Graphics g = this.CreateGraphics())
			{
				this.AdjustAllDaySizes(g);
			}
			if (this.allDayArea != null)
			{
				this.allDayArea.Invalidate();
			}
		}

		/// <summary>
		/// The top of the first all-day row at the current scroll position: one row below the client
		/// top (two when grouped and showOwnersHeader is set), moved up allDayFirstVisibleRow rows of slotHeight + allDayRowGap.
		/// </summary>
		private int GetAllDayRowsTop()
		{
			int top = this.slotHeight + ClientRectangle.Top + 1;
			if (IsOwnerView() && showOwnersHeader)
			{
				top += slotHeight;
			}
			return top - this.allDayFirstVisibleRow * (this.slotHeight + this.allDayRowGap);
		}

		/// <summary>
		/// Counts in allDayRowCount the rows the placed all-day appointments take, from the first row whatever
		/// the scroll position, and has the all-day area lay out its scroll bar again.
		/// </summary>
		private void RefreshAllDayScrollState()
		{
			int pitch = this.slotHeight + this.allDayRowGap;
			int top = this.GetAllDayRowsTop();
			int rows = 0;
			foreach (AppointmentDrawer drawer in this.allDayDrawers)
			{
				if (!drawer.Bounds.IsEmpty)
				{
					rows = Math.Max(rows, (drawer.Bounds.Top - top) / pitch + 1);
				}
			}
			this.allDayRowCount = rows;
			if (this.allDayArea != null)
			{
				this.allDayArea.layoutRequired = true;
				this.allDayArea.Invalidate();
			}
		}

		/// <summary>
		/// The height the header with the all-day area needs: the header rows and one row of slotHeight + allDayRowGap
		/// for each all-day row (plus the add-new row), at most MaxAllDayRows when that is set.
		/// </summary>
		private int CalculateAllDayAreaHeight()
		{
			int rows = this.allDayRowCount;
			int maxRows = this.MaxAllDayRows;
			if (this.AddNewMode != AddNewMode.None)
			{
				rows++;
			}
			else
			{
				maxRows++;
			}
			if (this.MaxAllDayRows > 0 && rows > maxRows)
			{
				rows = maxRows;
			}
			int height = this.slotHeight + 1;
			if (IsOwnerView() && showOwnersHeader)
			{
				height += slotHeight;
			}
			return height + rows * (this.slotHeight + this.allDayRowGap);
		}

		/// <summary>
		/// Lays out the all-day appointments and grows the All-day area to fit them.
		/// </summary>
		/// <param name="g">Graphics object. It has to carry the font information for the calculations.</param>
		/// <returns>Returns true if a new height is set for the All-day area.</returns>
		private bool AdjustAllDaySizes(Graphics g)
		{
			if (this.allDayArea != null)
			{
				this.allDayArea.hasHiddenAppointments = false;
			}

			foreach (AppointmentDrawer inAssNow in this.allDayDrawers)
			{
				inAssNow.NeedsRedraw = false;
				inAssNow.Bounds = Rectangle.Empty;
				inAssNow.ResetOffScreenState();
			}

			// With allDayAreaVisible off, allDayAppointments is emptied and no all-day layout is done, which is why
			// SetAppPositions keeps long appointments in the day columns in that case.
			if (!this.allDayAreaVisible)
			{
				if (this.allDayAppointments == null)
				{
					this.allDayAppointments = new ArrayList();
				}
				else
				{
					this.allDayAppointments.Clear();
				}
				return false;
			}

			AppointmentDrawer allDayApp;
			DateRange nominaltotal;
			if (this.appointmentsChanged)
			{
				// Unlike month view, this range ends at the last day. currentOwner is applied only when not
				// grouped and CurrentOwner is set. appointmentsChanged is not cleared here.
				nominaltotal = new DateRange(this.shownDays.GetDay(0).Date, this.shownDays.GetDay(this.shownDays.Count - 1).Date);
				if (!IsOwnerView() && CurrentOwner != null)
				{
					this.allDayAppointments = this.appointments.GetAppointmentsByDateRangeAndOwner(nominaltotal, false, currentOwner);
				}
				else
				{
					this.allDayAppointments = this.appointments.GetAppointmentsByDateRange(nominaltotal, false);
				}
			}
			else
			{
				this.allDayAppointments.Sort(new ScheduleAppointmentComparer());
			}

			foreach (ScheduleAppointment scheduleAppointment in this.allDayAppointments)
			{
				// Only appointments of 24 hours or more go in the strip. A rectangle whose left
				// edge lies left of dayColumnsLeft - allDayRowGap or past the right edge is dropped.
				if (scheduleAppointment.DurationInHours >= 24)
				{
					allDayApp = GetAllDayLayout(scheduleAppointment);
					if (allDayApp != null)
					{
						this.AllDayLayout(allDayApp);
						if (allDayApp.Bounds.Left + 1 < this.dayColumnsLeft - this.allDayRowGap || allDayApp.Bounds.Left + 1 > this.ClientRectangle.Right)
						{
							allDayApp.Bounds = Rectangle.Empty;
						}

						if (this.allDayArea != null)
						{
							this.allDayArea.Invalidate();
						}
					}
				}
			}

			if (this.allDayArea != null && ShowsAllDayScrollBar())
			{
				this.allDayArea.layoutRequired = true;
				this.allDayArea.Invalidate();
			}

			this.RefreshAllDayScrollState();
			this.oy = 0;
			// The strip only grows here. When the needed height exceeds allDayAreaHeight, the area is resized,
			// the other controls are laid out again, and the method returns true.
			int textFormat = this.CalculateAllDayAreaHeight() + 2;
			if (this.allDayAreaHeight < textFormat)
			{
				this.allDayAreaHeight = textFormat;
				if (this.allDayArea != null)
				{
					this.allDayArea.Height = this.allDayAreaHeight;
					this.AdjustSizesOfControlsAndFormsNow(g);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Determines the default AlphaMode used in format styles with AlphaMode empty.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(AlphaMode.Opaque)]
		[Description("Determines the default AlphaMode used in format styles with AlphaMode empty.")]
		public AlphaMode DefaultAlphaMode
		{
			get
			{
				return alphaMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(AlphaMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				// Empty is what the styles fall back from, so it is refused as the default itself.
				if (value == AlphaMode.Empty)
				{
					throw new InvalidOperationException();
				}
				if (alphaMode != value)
				{
					alphaMode = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Represents the default BackColorAlphaMode used in format styles with BackColorAlphaMode empty.
		/// </summary>
		[Description("Represents the default BackColorAlphaMode used in format styles with BackColorAlphaMode empty.")]
		[Category("Appearance")]
		[DefaultValue(AlphaMode.Empty)]
		public AlphaMode DefaultBackColorAlphaMode
		{
			get
			{
				return backColorAlphaMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(AlphaMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value != backColorAlphaMode)
				{
					backColorAlphaMode = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Represents the default ForeColorAlphaMode used in format styles with ForeColorAlphaMode empty.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(AlphaMode.Empty)]
		[Description("Represents the default ForeColorAlphaMode used in format styles with ForeColorAlphaMode empty.")]
		public AlphaMode DefaultForeColorAlphaMode
		{
			get
			{
				return foreColorAlphaMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(AlphaMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value != foreColorAlphaMode)
				{
					foreColorAlphaMode = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines the default alpha level used in format styles with Alpha property empty.
		/// </summary>
		[Description("Determines the default alpha level used in format styles with Alpha property empty.")]
		[DefaultValue(255)]
		[Category("Appearance")]
		public int DefaultAlpha
		{
			get
			{
				return ko;
			}
			set
			{
				// Only 0 to 255 is accepted, and an out-of-range value throws before anything
				// changes.
				if (value < 0 || value > 255)
				{
					throw new ArgumentOutOfRangeException();
				}
				if (ko != value)
				{
					ko = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Indicates whether the Tab key is handled by the control to select items.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates whether the Tab key is handled by the control to select items.")]
		[Category("Behavior")]
		public bool AcceptsTab
		{
			get
			{
				return acceptsTab;
			}
			set
			{
				// Stored without a repaint, since it only affects key handling.
				acceptsTab = value;
			}
		}

		/// <summary>
		/// Paints the background, the background image and the watermark image.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bounds">The area filled with the background color.</param>
		/// <param name="imageBounds">The area the images are drawn in.</param>
		/// <param name="image">The background image; can be null.</param>
		/// <param name="clipRect">The area to repaint.</param>
		internal void PaintBackground(Graphics g, Rectangle bounds, Rectangle imageBounds, Image image, Rectangle clipRect)
		{
			// The fill covers only the part of bounds inside clipRect, and nothing happens when
			// that part is empty.
			Rectangle paintRect = Rectangle.Intersect(clipRect, bounds);
			if (paintRect.Width == 0 || paintRect.Height == 0)
			{
				return;
			}

			Brush backBrush = null;
			if (previousView == ScheduleView.MonthView && this.VisualStyle == Janus.Windows.Schedule.VisualStyle.Office2007)
			{
				backBrush = new SolidBrush(GetOffice2007Colors().bodyInnerBackground);
			}
			else
			{
				backBrush = new SolidBrush(this._WindowColor);
			}

			g.FillRectangle(backBrush, paintRect);
			// The brush is created for each call and disposed right after the fill.
			backBrush.Dispose();
			backBrush = null;

			paintRect = Rectangle.Intersect(clipRect, imageBounds);
			// When the clipped image area is empty, the method returns here, so neither image nor
			// watermark is drawn.
			if (paintRect.Width == 0 || paintRect.Height == 0)
			{
				return;
			}

			if (image != null)
			{
				// Any ImageDrawMode other than these three draws no image.
				switch (imageDrawMode)
				{
					case ImageDrawMode.Centered:
						ScheduleHelper.DrawCenteredTiledImage(g, image, imageBounds, paintRect);
						break;
					case ImageDrawMode.Stretched:
						ScheduleHelper.DrawImageNoClip(g, image, imageBounds, paintRect);
						break;
					case ImageDrawMode.Tiled:
						ScheduleHelper.DrawTiledImage(g, image, imageBounds, paintRect);
						break;
				}
			}

			if (WatermarkImage.Image != null)
			{
				// The watermark is drawn over the whole imageBounds, after the background image.
				// Reading WatermarkImage creates kq, so kq is set by this point.
				watermarkImage.Draw(g, imageBounds);
			}
		}

		/// <summary>
		/// Indicates how to draw a watermark image in the background.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Indicates how to draw a watermark image in the background.")]
		[Category("Appearance")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ScheduleWatermarkImage WatermarkImage
		{
			get
			{
				// Created on first read, so the getter never returns null.
				if (watermarkImage == null)
				{
					watermarkImage = new ScheduleWatermarkImage(this);
				}
				return watermarkImage;
			}
		}

		/// <summary>
		/// Follows the Windows Forms designer pattern of ShouldSerialize and Reset methods. It
		/// returns false while the watermark has never been created, so nothing is written for it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWatermarkImage()
		{
			if (watermarkImage == null)
			{
				return false;
			}
			return watermarkImage.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetWatermarkImage()
		{
			// Goes through the getter, so resetting also creates the watermark object if needed.
			WatermarkImage.Reset();
		}
	}
}
