/*
 * The day view's sizes and scroll state, the month and week grids' dates and cached days, the
 * buttons that scroll to hidden appointments, and the painting the header control asks of the
 * schedule (layout before a paint, header cells, themed areas).
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Janus.Windows.Common;

namespace Janus.Windows.Schedule
{
	public partial class Schedule
	{
		// the appointment dragged over the view; its drawer draws an inverted outline where it lands
		internal NamedObject draggedItem;
		// the position of the vertical scroll bar in month and week view (0 to 104, the shown week in the middle)
		internal int weekScrollPosition = 52;
		// the themed renderer of the header control's areas while it paints
		private VisualStyleRenderer themedRenderer;
		private AppointmentDragImage dragImage;

		/// <summary>
		/// Sets the slot length slotMinutes from the interval, and the slot, header and all-day row heights
		/// from the day font: a slot is the font height plus 6 pixels, never under 18.
		/// </summary>
		private void SetAppointmentWidthValues()
		{
			this.slotMinutes = 60 / (int)this.interval;
			this.slotHeight = Math.Max(18, this.DayFont.Height + 6);
			this.headerRowHeight = this.slotHeight;
			this.allDayRowGap = 2;
			if (this.timeRulerHourFont == null || this.timeRulerHourFont.Size != this.DayFont.Size * 2)
			{
				this.timeRulerHourFont = new Font(this.DayFont.FontFamily, this.DayFont.Size * 2, this.DayFont.Style);
			}
		}

		/// <summary>
		/// Starts the header cells and the day column area of a new layout empty.
		/// </summary>
		private void InitMaskBounds()
		{
			this.headerCells = new StorageArea();
			this.cellArea = Rectangle.Empty;
		}

		/// <summary>
		/// Drops the hour ranges of the current days, so that the new days ask for theirs again.
		/// </summary>
		private void SetHourRanges()
		{
			if (this.shownDays == null)
			{
				return;
			}
			foreach (ScheduleDay day in this.shownDays)
			{
				day.SetHourRanges(null);
			}
		}

		/// <summary>
		/// Lays out the all-day area before the day columns, fetching its appointments when they
		/// changed (appointmentsChanged) or were never fetched; when it has to grow, the layout ran again at the new
		/// height and true is returned.
		/// </summary>
		private bool AttemptSynchronization(Graphics g)
		{
			if (this.allDayAppointments == null)
				this.appointmentsChanged = true;
			return this.allDayAreaVisible && this.AdjustAllDaySizes(g);
		}

		/// <summary>
		/// The vertical scroll bar starts below the header control, unless the header scrolls with
		/// the view.
		/// </summary>
		private void SetScrollBounds(Control header, bool scrollsWithView)
		{
			this.BarWidth = scrollsWithView ? 0 : header.Height;
		}

		/// <summary>
		/// True when the day view keeps its header control fixed above the scrolled slots.
		/// </summary>
		private bool HasFixedHeader()
		{
			return this.allDayArea != null && (this.previousView == ScheduleView.DayView || this.previousView == ScheduleView.WorkWeek);
		}

		/// <summary>
		/// The first slot the vertical scroll bar counts from: the start of DayStartHour.
		/// </summary>
		private int GetPageScrollMinimumAmt()
		{
			return this.DayStartHour * (int)this.interval;
		}

		/// <summary>
		/// Places the hiddenAppointmentsButtonCount-th button that scrolls a day to its hidden appointments (direction 1 up,
		/// -1 down), in place of the one the previous layout put there.
		/// </summary>
		private void PaintScrollDownInAppointments(DateTime date, int direction, Rectangle bounds, HiddenAppointmentMode mode)
		{
			HiddenAppointmentsButton button = new HiddenAppointmentsButton(this, date, direction, mode);
			button.Bounds = bounds;
			if (this.hiddenAppointmentsButtonCount < this.hiddenAppointmentsButtons.Count)
			{
				((Control)this.hiddenAppointmentsButtons[this.hiddenAppointmentsButtonCount]).Dispose();
				this.hiddenAppointmentsButtons[this.hiddenAppointmentsButtonCount] = button;
			}
			else
			{
				this.hiddenAppointmentsButtons.Add(button);
			}
			this.Controls.Add(button);
			button.BringToFront();
			this.hiddenAppointmentsButtonCount++;
		}

		/// <summary>
		/// Removes the scroll buttons this layout did not place again, and keeps the day view's
		/// scroll bar on its first shown slot.
		/// </summary>
		private void RefreshScrollState()
		{
			while (this.hiddenAppointmentsButtons.Count > this.hiddenAppointmentsButtonCount)
			{
				((Control)this.hiddenAppointmentsButtons[this.hiddenAppointmentsButtons.Count - 1]).Dispose();
				this.hiddenAppointmentsButtons.RemoveAt(this.hiddenAppointmentsButtons.Count - 1);
			}
			if (this.topSlot != null && (this.previousView == ScheduleView.DayView || this.previousView == ScheduleView.WorkWeek))
			{
				ScheduleScrollBar bar = this.VertScrollBar;
				int value = this.topSlot.GetViewMinute() - this.GetPageScrollMinimumAmt();
				bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, value));
			}
		}

		/// <summary>
		/// Lays the view out again at the header control's new height.
		/// </summary>
		private void AdjustSizesOfControlsAndFormsNow(Graphics g)
		{
			this.SetScrollBounds(this.allDayArea, false);
			this.UpdateUI(g);
			this.Invalidate();
		}

		/// <summary>
		/// Fills Dates with the days of the grid: Weeks weeks in month view, one in week view, from
		/// the first day of the week that holds layoutDate.
		/// </summary>
		private void FillGridDates()
		{
			DayOfWeek firstDay = ScheduleUtility.ToDayOfWeek(this.FirstDayOfWeek);
			// Saturday and Sunday share one cell in the week view, and in the month view with
			// CompressWeekEnds, so there a week that would start on Sunday starts on Monday.
			if (firstDay == DayOfWeek.Sunday && (this.previousView == ScheduleView.WeekView || this.compressWeekEnds))
				firstDay = DayOfWeek.Monday;
			DateTime first = this.layoutDate.Date.AddDays(-(((int)this.layoutDate.DayOfWeek - (int)firstDay + 7) % 7));
			int days = this.previousView == ScheduleView.MonthView ? Math.Max(1, this.monthWeeks) * 7 : 7;
			this.dates.ClearDates();
			for (int i = 0; i < days; i++)
			{
				this.dates.AppendDate(first.AddDays(i));
			}
		}

		/// <summary>
		/// Keeps the days of the previous layout in cachedDays, so the grid finds them by date.
		/// </summary>
		private void CacheDays()
		{
			this.cachedDays = new ScheduleDayCollection();
			if (this.shownDays != null)
			{
				foreach (ScheduleDay day in this.shownDays)
				{
					this.cachedDays.Add(day);
				}
			}
			if (this.shownDays == null)
			{
				this.shownDays = new ScheduleDayCollection();
			}
		}

		/// <summary>
		/// Removes the day view's header control and its find buttons, which the grids do not use.
		/// </summary>
		private void RemoveDayViewControls()
		{
			if (this.allDayArea != null)
			{
				this.Controls.Remove(this.allDayArea);
				this.allDayArea.Dispose();
				this.allDayArea = null;
			}
			this.DestroyAuxButtons();
			this.hiddenAppointmentsButtonCount = 0;
			this.RefreshScrollState();
			this.BarWidth = 0;
		}

		/// <summary>
		/// Lays out a view whose layout is pending, before the header control paints.
		/// </summary>
		internal void LayoutPendingView(Graphics g)
		{
			if (this.layoutPending)
			{
				this.UpdateUI(g);
			}
		}

		/// <summary>
		/// Releases the themed renderer once the header control has painted.
		/// </summary>
		internal void ReleaseThemedRenderer()
		{
			this.themedRenderer = null;
		}

		/// <summary>
		/// True when the headers are drawn by the system theme, which draws their separators too.
		/// </summary>
		internal bool AreHeadersThemed()
		{
			return this.IsThemedAreaUsed(ThemedArea.Headers) && VisualStyleRenderer.IsSupported;
		}

		/// <summary>
		/// The system theme's renderer for an element, or null when the system draws without themes.
		/// </summary>
		private VisualStyleRenderer GetThemedRenderer(VisualStyleElement element)
		{
			if (!VisualStyleRenderer.IsSupported || !VisualStyleRenderer.IsElementDefined(element))
			{
				return null;
			}
			if (this.themedRenderer == null)
			{
				this.themedRenderer = new VisualStyleRenderer(element);
			}
			else
			{
				this.themedRenderer.SetParameters(element);
			}
			return this.themedRenderer;
		}

		/// <summary>
		/// Paints the time navigator strip in the theme (a header item), or in the control colour.
		/// </summary>
		internal void PaintTimeNavigator(Graphics g, Rectangle bounds)
		{
			this.PaintThemedArea(g, bounds, VisualStyleElement.Header.Item.Normal, SystemColors.Control);
		}

		/// <summary>
		/// Paints the all-day area in the theme (a tab page body), or in the window colour.
		/// </summary>
		internal void PaintAllDayAreaBackground(Graphics g, Rectangle bounds)
		{
			this.PaintThemedArea(g, bounds, VisualStyleElement.Tab.Body.Normal, SystemColors.Window);
		}

		private void PaintThemedArea(Graphics g, Rectangle bounds, VisualStyleElement element, Color plainColor)
		{
			VisualStyleRenderer renderer = this.GetThemedRenderer(element);
			if (renderer != null)
			{
				renderer.DrawBackground(g, bounds);
				return;
			}
			using (Brush brush = new SolidBrush(plainColor))
			{
				g.FillRectangle(brush, bounds);
			}
		}

		/// <summary>
		/// Paints a date or owner header cell in bounds: its background in the headers' style (the
		/// theme's header item when themed, highlighted when hot or selected), its border and its
		/// text, centred for dates and left-aligned for owners.
		/// </summary>
		internal void PaintHeaderCell(Graphics g, StorageInfo header, bool highlight, Rectangle bounds, bool isDateHeader)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			ScheduleFormatStyle style = new ScheduleFormatStyle(this.HeadersFormatStyle);
			VisualStyleRenderer renderer = this.IsThemedAreaUsed(ThemedArea.Headers)
				? this.GetThemedRenderer(highlight ? VisualStyleElement.Header.Item.Hot : VisualStyleElement.Header.Item.Normal)
				: null;
			if (renderer != null)
			{
				renderer.DrawBackground(g, bounds);
			}
			else
			{
				Brush brush = style.GetBackBrush(bounds);
				if (brush != null)
				{
					g.FillRectangle(brush, bounds);
				}
				if (highlight || header.getHot())
				{
					using (Brush hot = new SolidBrush(Color.FromArgb(64, SystemColors.Highlight)))
					{
						g.FillRectangle(hot, bounds);
					}
				}
				if (this.HeaderAppearance == Appearance.Regular)
				{
					ControlPaint.DrawBorder3D(g, bounds, Border3DStyle.RaisedInner);
				}
				else
				{
					g.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
				}
			}
			Color foreColor = style.ForeColor == Color.Empty ? this._ControlTextColor : style.ForeColor;
			TextDrawingHelper text = new TextDrawingHelper(!this.UseCompatibleTextRendering);
			text.SetAlignment(isDateHeader ? StringAlignment.Center : StringAlignment.Near);
			text.SetLineAlignment(StringAlignment.Center);
			text.SetTrimming(StringTrimming.EllipsisCharacter);
			Rectangle textBounds = Rectangle.Inflate(bounds, -2, 0);
			text.DrawString(g, header.getHeaderBackgroundText(), textBounds, style.ResolveFont(this.DayFont), foreColor);
			text.DisposeFormat();
			style.DisposeResources();
		}

		/// <summary>
		/// Paints a page button of the header control in the theme (a scroll arrow), or as a
		/// plain button with an arrow.
		/// </summary>
		internal void PaintPageButton(Graphics g, Rectangle bounds, bool isPrevious, bool pushed, bool highlighted)
		{
			VisualStyleElement element = isPrevious
				? (pushed ? VisualStyleElement.ScrollBar.ArrowButton.LeftPressed : highlighted ? VisualStyleElement.ScrollBar.ArrowButton.LeftHot : VisualStyleElement.ScrollBar.ArrowButton.LeftNormal)
				: (pushed ? VisualStyleElement.ScrollBar.ArrowButton.RightPressed : highlighted ? VisualStyleElement.ScrollBar.ArrowButton.RightHot : VisualStyleElement.ScrollBar.ArrowButton.RightNormal);
			VisualStyleRenderer renderer = this.GetThemedRenderer(element);
			if (renderer != null)
			{
				renderer.DrawBackground(g, bounds);
				return;
			}
			ControlPaint.DrawScrollButton(g, bounds, isPrevious ? ScrollButton.Left : ScrollButton.Right,
				pushed ? ButtonState.Pushed : ButtonState.Normal);
		}

		/// <summary>
		/// The placed all-day appointments lay out their content for their final bounds and are
		/// repainted; those left unplaced are hidden.
		/// </summary>
		private void ReAdjustAllDayApps()
		{
			foreach (AppointmentDrawer drawer in this.allDayDrawers)
			{
				drawer.Visible = !drawer.Bounds.IsEmpty;
				if (drawer.Visible)
				{
					drawer.UpdateLayout();
					drawer.NeedsRedraw = true;
				}
			}
		}

		/// <summary>
		/// The appointments of drawers from index first that were cut to nothing get empty bounds,
		/// so they are neither drawn nor hit; the others are repainted.
		/// </summary>
		private void AdjustAppSizes(int first)
		{
			for (int i = first; i < this.drawers.Count; i++)
			{
				AppointmentDrawer drawer = (AppointmentDrawer)this.drawers[i];
				if (drawer.Bounds.Width <= 1 || drawer.Bounds.Height <= 1)
				{
					drawer.Bounds = Rectangle.Empty;
				}
				else
				{
					drawer.NeedsRedraw = true;
				}
			}
		}

		/// <summary>
		/// The outline of the appointment the schedule drags, while it is over the view.
		/// </summary>
		internal AppointmentDragImage GetDragImage()
		{
			return this.dragImage;
		}

		/// <summary>
		/// While the schedule drags one of its appointments, its drawer sets the drop effect and
		/// the outline follows the pointer.
		/// </summary>
		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			if (!this.ownDragRunning || this.draggedAppointment == null)
			{
				return;
			}
			AppointmentDrawer drawer = this.FindDrawer(this.draggedAppointment);
			if (drawer != null)
			{
				drawer.OnDragOver(e);
			}
			// A resize drops its new edge where the pointer is.
			if (this.dragType != DragType.Move)
			{
				e.Effect = DragDropEffects.Move;
			}
			Size size = drawer != null && !drawer.Bounds.IsEmpty ? drawer.Bounds.Size : new Size(100, this.slotHeight);
			this.dragImage = new AppointmentDragImage(this.draggedAppointment.Text, this.PointToClient(new Point(e.X, e.Y)), size, this.DayFont);
			this.Invalidate();
			if (this.allDayArea != null)
			{
				this.allDayArea.Invalidate();
			}
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			this.ClearDragImage();
		}

		/// <summary>
		/// A moved appointment of the schedule starts at the slot it is dropped on, less the part of it
		/// above the slot it was taken by (in a month or week cell, on that day at its time of day),
		/// keeps its duration and is laid out there.
		/// A resized one starts at that slot, or ends with it, and keeps its other end. Dropped in an
		/// owner's column, a moved appointment takes that owner.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			// Under Mono the drop can arrive after the drag call has returned (ownDragRunning already lowered):
			// the schedule's own drag is known by the dragged appointment.
			if (this.draggedAppointment != null && e.Data.GetData(typeof(ScheduleAppointment)) == this.draggedAppointment && this.shownDays != null)
			{
				Point point = this.PointToClient(new Point(e.X, e.Y));
				DateTime start = DateTime.MinValue;
				DateTime end = DateTime.MinValue;
				ScheduleAppointmentOwner owner = null;
				foreach (ScheduleDay day in this.shownDays)
				{
					if (this.previousView == ScheduleView.DayView || this.previousView == ScheduleView.WorkWeek)
					{
						foreach (AppointmentView slot in day.Slots)
						{
							if (slot.rect.Contains(point))
							{
								start = slot.GetIntervalStartTime();
								end = start.AddMinutes(this.MinuteInterval);
								owner = day.Owner;
							}
						}
					}
					else if (day.Bounds.Contains(point))
					{
						start = day.Date.Add(this.draggedAppointment.StartTime.TimeOfDay);
						end = day.Date.Add(this.draggedAppointment.EndTime.TimeOfDay);
					}
				}
				if (start == DateTime.MinValue)
				{
					this.ClearDragImage();
					return;
				}
				// The drag ends with the drop, so the changed appointment is written to its bound row.
				if (this.dragType == DragType.Move)
					start -= this.grabOffset;
				bool ownerChanged = owner != null && !object.Equals(owner.Value, this.draggedAppointment.Owner);
				if (this.dragType == DragType.Move && (start != this.draggedAppointment.StartTime || ownerChanged))
				{
					this.ownDragRunning = false;
					TimeSpan duration = this.draggedAppointment.Duration;
					this.draggedAppointment.StartTime = start;
					this.draggedAppointment.Duration = duration;
					if (ownerChanged)
						this.draggedAppointment.Owner = owner.Value;
				}
				else if (this.dragType == DragType.ResizeLeft && start < this.draggedAppointment.EndTime && start != this.draggedAppointment.StartTime)
				{
					this.ownDragRunning = false;
					this.draggedAppointment.StartTime = start;
				}
				else if (this.dragType == DragType.ResizeRight && end > this.draggedAppointment.StartTime && end != this.draggedAppointment.EndTime)
				{
					this.ownDragRunning = false;
					this.draggedAppointment.EndTime = end;
				}
				this.appointmentsChanged = true;
				this.RedrawControls();
			}
			this.ClearDragImage();
		}

		private void ClearDragImage()
		{
			if (this.dragImage != null)
			{
				this.dragImage = null;
				this.Invalidate();
				if (this.allDayArea != null)
				{
					this.allDayArea.Invalidate();
				}
			}
		}

		/// <summary>
		/// The drawer of an appointment in the day columns or the all-day area, or null.
		/// </summary>
		private AppointmentDrawer FindDrawer(ScheduleAppointment appointment)
		{
			foreach (AppointmentDrawer drawer in this.drawers)
			{
				if (drawer.Appointment == appointment)
				{
					return drawer;
				}
			}
			foreach (AppointmentDrawer drawer in this.allDayDrawers)
			{
				if (drawer.Appointment == appointment)
				{
					return drawer;
				}
			}
			return null;
		}
	}
}
