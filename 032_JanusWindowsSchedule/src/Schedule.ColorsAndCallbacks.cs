using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	public partial class Schedule
	{
		/// <summary>
		/// Gets or sets the color of the line drawn around the appointments.
		/// </summary>
		[Category("Appearance")]
		[Description("The color of the line drawn around the appointments.")]
		public Color AppointmentOutLineColor
		{
			get { return this.appointmentOutlineColor; }
			set
			{
				if (this.appointmentOutlineColor != value)
				{
					this.appointmentOutlineColor = value;
					this.Invalidate(true);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAppointmentOutLineColor()
		{
			return this.appointmentOutlineColor != Color.Black;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAppointmentOutLineColor()
		{
			this.AppointmentOutLineColor = Color.Black;
		}

		/// <summary>
		/// Gets or sets the color of the grid lines between the hours; empty takes the color of the visual style.
		/// </summary>
		[Category("Appearance")]
		[Description("The color of the grid lines.")]
		public Color GridLineColor
		{
			get { return this.gridLineColor; }
			set
			{
				if (this.gridLineColor != value)
				{
					this.gridLineColor = value;
					this.Invalidate(true);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGridLineColor()
		{
			return !this.gridLineColor.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGridLineColor()
		{
			this.GridLineColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the color of the light grid lines between the half hours; empty takes the color of the visual style.
		/// </summary>
		[Category("Appearance")]
		[Description("The color of the light grid lines.")]
		public Color GridLineColorLight
		{
			get { return this.gridLineColorLight; }
			set
			{
				if (this.gridLineColorLight != value)
				{
					this.gridLineColorLight = value;
					this.Invalidate(true);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGridLineColorLight()
		{
			return !this.gridLineColorLight.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGridLineColorLight()
		{
			this.GridLineColorLight = Color.Empty;
		}

		/// <summary>
		/// Takes a change of an appointment's recurrence pattern: the list of recurring appointments
		/// follows whether it still has a pattern, and the views are laid out again when asked.
		/// </summary>
		internal void RecurrencePatternChanged(ScheduleAppointment appointment, bool redraw)
		{
			this.recurrenceAppointments.RemoveIfNotRecurring(appointment);
			if (appointment.RecurrencePattern != null && !this.recurrenceAppointments.Contains(appointment))
				this.recurrenceAppointments.AddIfRecurring(appointment);
			if (redraw)
				this.RedrawControls();
		}

		/// <summary>
		/// Lays the views out again after the original date of a recurring appointment changed.
		/// </summary>
		internal void RecurrenceOriginalDateChanged(ScheduleAppointment masterAppointment)
		{
			this.RecurrencePatternChanged(masterAppointment, true);
		}

		/// <summary>
		/// Lays the views out again after an exception of a recurring appointment was removed, so that
		/// the occurrence it replaced shows again.
		/// </summary>
		internal void RemoveCachedRecurrence(ScheduleAppointment appointment)
		{
			this.RedrawControls();
		}

		/// <summary>
		/// The currency manager of the bound list.
		/// </summary>
		internal System.Windows.Forms.CurrencyManager ListContext
		{
			get { return this.currencyManager; }
		}

		/// <summary>
		/// True when the appointments come from a bound list.
		/// </summary>
		internal bool ScheduleInBindMode
		{
			get { return this.currencyManager != null; }
		}

		/// <summary>
		/// The type code of the values of a bound field, read from the bound list's item properties.
		/// </summary>
		internal System.TypeCode GetTypeCodeForField(ScheduleField field)
		{
			PropertyDescriptor descriptor = field.DataMemberPropertyDescriptor;
			if (descriptor == null)
				return System.TypeCode.Object;
			return System.Type.GetTypeCode(descriptor.PropertyType);
		}

		/// <summary>
		/// The applied filter reads a field that changed: the bound rows are read again, so that each
		/// appointment is checked against the filter anew.
		/// </summary>
		internal void InvalidateFilter()
		{
			if (this.currencyManager != null)
				this.ReloadItems();
		}

		private bool multiSelect = true;

		/// <summary>
		/// Gets or sets whether more than one appointment can be selected.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Indicates whether more than one appointment can be selected.")]
		public bool MultiSelect
		{
			get { return this.multiSelect; }
			set { this.multiSelect = value; }
		}

		/// <summary>
		/// The selected appointments changed: the views are repainted and SelectedAppointmentsChanged is raised.
		/// </summary>
		internal void OnSelectionChanged()
		{
			this.SetDrawerStates();
			this.Invalidate(true);
			this.OnSelectedAppointmentsChanged(System.EventArgs.Empty);
		}

		/// <summary>
		/// Each placed appointment takes the state it is drawn in: Normal (framed, in the selection colours, editable in
		/// place) when it is selected, Focus otherwise.
		/// </summary>
		private void SetDrawerStates()
		{
			foreach (System.Collections.ArrayList drawers in new System.Collections.ArrayList[] { this.drawers, this.allDayDrawers })
				foreach (AppointmentDrawer drawer in drawers)
					if (!drawer.Bounds.IsEmpty)
						drawer.State = drawer.Appointment.Selected ? AppointmentState.Normal : AppointmentState.Focus;
		}

		/// <summary>
		/// The appointment collection was cleared: nothing stays selected and the views are laid out again.
		/// </summary>
		internal void NormalClear()
		{
			this.ClearSelection();
			this.RedrawControls();
		}

		/// <summary>
		/// An appointment was added to the collection: AppointmentAdded is raised.
		/// </summary>
		internal void NormalAdd(ScheduleAppointment appointment)
		{
			this.ProcessAppointmentAdd(appointment);
		}

		/// <summary>
		/// True when no appointment text is being edited in place.
		/// </summary>
		internal bool IsNotEditingText()
		{
			return this.textEditor == null;
		}

		/// <summary>
		/// Opens the in-place text editor over an appointment, unless editing is not allowed or an
		/// EditingAppointment handler cancels; the editor starts with the given text, or with the
		/// appointment's text when none is given.
		/// </summary>
		internal void ShowTextEditor(AppointmentDrawer drawer, string text)
		{
			if (this.textEditor != null)
				this.EndEdit();
			if (!this.OnEditingAppointment(drawer.Appointment, text))
			{
				drawer.Appointment.isEditing = false;
				return;
			}
			AppointmentTextEditor editor = new AppointmentTextEditor(this, drawer.Appointment, this.useDefaultMenu);
			editor.textBox.Text = text.Length > 0 ? text : drawer.Appointment.Text;
			this.textEditor = editor;
			this.Controls.Add(editor);
			editor.Bounds = drawer.Bounds;
			editor.BringToFront();
			editor.textBox.Focus();
			drawer.Appointment.isEditing = true;
		}

		/// <summary>
		/// Closes the in-place text editor and drops the typed text.
		/// </summary>
		internal void CancelTextEdit()
		{
			if (this.textEditor != null)
				this.CancelDialogBox(this.textEditor.appointment);
		}

		/// <summary>
		/// Closes the in-place text editor of an appointment and drops the typed text.
		/// </summary>
		internal void CancelDialogBox(ScheduleAppointment appointment)
		{
			AppointmentTextEditor editor = this.textEditor;
			if (editor == null)
				return;
			this.textEditor = null;
			this.Controls.Remove(editor);
			editor.Dispose();
			appointment.TakeOffEdit(true);
			appointment.isEditing = false;
			this.Invalidate(true);
		}

		/// <summary>
		/// Tab (Shift+Tab) while editing: the edit is saved and the next (previous) appointment of the
		/// shown dates, in order of time, is selected. False when there is none.
		/// </summary>
		internal bool ControlHandlesTab(Keys keyData)
		{
			if (this.textEditor == null)
				return false;
			ScheduleAppointment[] shown = this.GetAppointmentsFromRange(this.DateRange);
			System.Array.Sort(shown, new ScheduleAppointmentComparer());
			int index = System.Array.IndexOf(shown, this.textEditor.appointment);
			int next = (keyData & Keys.Shift) == Keys.Shift ? index - 1 : index + 1;
			if (index < 0 || next < 0 || next >= shown.Length)
				return false;
			this.EndEdit();
			this.SelectedAppointments.Clear();
			this.SelectedAppointments.Add(shown[next]);
			return true;
		}

		/// <summary>
		/// True: the appointments not selected are drawn without their text, and one edited in place without its images.
		/// </summary>
		internal bool hideUnselectedText;

		private Pen outlinePen;

		/// <summary>
		/// The pen that draws the outline of the appointments, in AppointmentOutLineColor.
		/// </summary>
		internal Pen GetAppointmentOutlinePen()
		{
			if (this.outlinePen == null || this.outlinePen.Color != this.appointmentOutlineColor)
			{
				if (this.outlinePen != null)
					this.outlinePen.Dispose();
				this.outlinePen = new Pen(this.appointmentOutlineColor);
			}
			return this.outlinePen;
		}

		/// <summary>
		/// Sets the appearance properties back to their defaults and drops the filter and the
		/// format conditions.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Reset()
		{
			this.FilterCondition = null;
			this.FormatConditions.Clear();
			this.ResetAppointmentOutLineColor();
			this.ResetGridLineColor();
			this.ResetGridLineColorLight();
			this.ResetBlendColor();
			this.ResetHourBackgroundStyle();
			this.ResetWeekDaysBackgroundStyle();
			this.ResetMonthDaysFormatStyle();
			this.ResetAlternatingMonthDaysFormatStyle();
			this.ResetAlternatingHourBackgroundStyle();
			this.ResetSelectedFormatStyle();
			this.ResetSelectedInactiveFormatStyle();
			this.ResetTimeNavigatorFormatStyle();
			this.ResetHeaderFormatStyle();
			this.ResetAllDayAreaBackgroundStyle();
			this.ResetAppointmentFormatStyle();
			this.ResetWorkingHourBackgroundStyle();
			this.ResetAlternatingWorkingHourBackgroundStyle();
			this.OnAreaStyleChanged(EventArgs.Empty);
			this.Invalidate(true);
		}

		private Pen gridLinePen;
		private SolidBrush timeBarBrush;
		private SolidBrush busyBrush;

		/// <summary>
		/// The pen of the grid lines: GridLineColor, or the dark control colour when it is empty.
		/// </summary>
		internal Pen GetGridLinePen()
		{
			Color color = this.gridLineColor.IsEmpty ? SystemColors.ControlDark : this.gridLineColor;
			if (this.gridLinePen == null || this.gridLinePen.Color != color)
			{
				if (this.gridLinePen != null)
					this.gridLinePen.Dispose();
				this.gridLinePen = new Pen(color);
			}
			return this.gridLinePen;
		}

		/// <summary>
		/// The brush of the free part of the time bar beside the appointments, in the window colour.
		/// </summary>
		internal Brush GetTimeBarFreeBrush()
		{
			if (this.timeBarBrush == null || this.timeBarBrush.Color != this._WindowColor)
			{
				if (this.timeBarBrush != null)
					this.timeBarBrush.Dispose();
				this.timeBarBrush = new SolidBrush(this._WindowColor);
			}
			return this.timeBarBrush;
		}

		/// <summary>
		/// The brush of the busy part of the time bar for an appointment: the border colour of the
		/// last enabled format condition that matches it, else its own border colour, else the
		/// appointment outline colour.
		/// </summary>
		internal Brush GetTimeBarBusyBrush(ScheduleAppointment appointment)
		{
			Color color = Color.Empty;
			foreach (ScheduleFormatCondition condition in this.FormatConditions)
			{
				if (!condition.BorderColor.IsEmpty && condition.Enabled && condition.Evaluate(appointment))
					color = condition.BorderColor;
			}
			if (color.IsEmpty)
				color = appointment.BorderColor.IsEmpty ? this.appointmentOutlineColor : appointment.BorderColor;
			if (this.busyBrush == null || this.busyBrush.Color != color)
			{
				if (this.busyBrush != null)
					this.busyBrush.Dispose();
				this.busyBrush = new SolidBrush(color);
			}
			return this.busyBrush;
		}

		/// <summary>
		/// The style of a day view row: the working-hour styles for a row in working time, else the
		/// hour styles; the alternating one of the pair for even or odd hours as HourEvenOdd says.
		/// </summary>
		internal ScheduleFormatStyle GetRowStyle(StorageInfo row, ScheduleFormatStyle hourStyle, ScheduleFormatStyle alternatingHourStyle,
			ScheduleFormatStyle workingHourStyle, ScheduleFormatStyle alternatingWorkingHourStyle)
		{
			bool alternate = this.hourEvenOdd != HourEvenOdd.None
				&& (row.getDate().Hour % 2 == 0) == (this.hourEvenOdd == HourEvenOdd.Even);
			if (row.getWorkingTime())
				return new ScheduleFormatStyle(alternate ? alternatingWorkingHourStyle : workingHourStyle);
			return new ScheduleFormatStyle(alternate ? alternatingHourStyle : hourStyle);
		}

		private bool showToolTips = true;

		/// <summary>
		/// Gets or sets whether a tip with the appointment's details shows when the mouse rests on it.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Indicates whether a tip with the appointment's details shows when the mouse rests on it.")]
		public bool ShowToolTips
		{
			get { return this.showToolTips; }
			set { this.showToolTips = value; }
		}

		/// <summary>
		/// Gets or sets the time of day shown at the top of the day and work-week views.
		/// </summary>
		[Category("Dates/Times")]
		[Description("The time of day shown at the top of the day and work-week views.")]
		public System.TimeSpan FirstVisibleTime
		{
			get { return this.topSlotIndex < 0 ? this.requestedFirstVisibleTime : this.firstVisibleSlotTime; }
			set
			{
				this.requestedFirstVisibleTime = value;
				this.topSlot = null;
				this.topSlotIndex = -1;
				this.RedrawControls();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFirstVisibleTime()
		{
			return this.FirstVisibleTime != new System.TimeSpan(8, 0, 0);
		}

		/// <summary>
		/// Brings a time of day into the hours the day view shows (DayStartHour to DayEndHour).
		/// </summary>
		internal System.TimeSpan ConvertDayEndHour(System.TimeSpan time)
		{
			System.TimeSpan first = System.TimeSpan.FromHours(this.DayStartHour);
			System.TimeSpan last = System.TimeSpan.FromHours(this.DayEndHour).Subtract(System.TimeSpan.FromMinutes(this.slotMinutes));
			if (time < first)
				return first;
			if (time > last)
				return last < first ? first : last;
			return time;
		}

		/// <summary>
		/// Selects a range of time; SelectedDaysChanged is raised when it differs from the selected one.
		/// </summary>
		internal void SetSelection(System.DateTime start, System.DateTime end)
		{
			DateRange range = new DateRange(start, end);
			if (this.dateRange.Equals(range))
				return;
			this.dateRange = range;
			this.Invalidate(true);
			this.OnSelectedDaysChanged(System.EventArgs.Empty);
		}

		/// <summary>
		/// True when the layout the control has before the user's saved settings are applied is kept as
		/// the default layout: once the control has left BeginInit/EndInit.
		/// </summary>
		private bool IsInitialized()
		{
			return !this.initializing;
		}

		/// <summary>
		/// The object that locks the licence context while the licence is validated.
		/// </summary>
		private static readonly object im = new object();

		/// <summary>
		/// The clock timer ticked: the views repaint, so the current time is highlighted where it now is.
		/// </summary>
		private void OnClockTimerTick(object sender, System.EventArgs e)
		{
			this.Invalidate(true);
		}

		/// <summary>
		/// A drop-down list of the control closed: the control takes the focus back and repaints the area
		/// under the list.
		/// </summary>
		private void OnDropListClosed(bool cancel)
		{
			this.Focus();
			this.Invalidate(true);
		}

		/// <summary>
		/// The "next appointment" button: the view moves to the first appointment that starts after the
		/// shown dates and, when asked, selects it.
		/// </summary>
		internal void FindNextAppointment(bool select)
		{
			DateTime after = this.DateRange.End.Date.AddDays(1);
			ScheduleAppointment found = null;
			foreach (ScheduleAppointment appointment in this.appointments)
			{
				if (appointment.StartTime >= after && (found == null || appointment.StartTime < found.StartTime))
					found = appointment;
			}
			this.GoToAppointment(found, select);
		}

		/// <summary>
		/// The "previous appointment" button: the view moves to the last appointment that ends before the
		/// shown dates and, when asked, selects it.
		/// </summary>
		internal void FindPreviousAppointment(bool select)
		{
			DateTime before = this.DateRange.Start.Date;
			ScheduleAppointment found = null;
			foreach (ScheduleAppointment appointment in this.appointments)
			{
				if (appointment.EndTime <= before && (found == null || appointment.StartTime > found.StartTime))
					found = appointment;
			}
			this.GoToAppointment(found, select);
		}

		private void GoToAppointment(ScheduleAppointment appointment, bool select)
		{
			if (appointment == null)
				return;
			if (select)
				this.CurrentAppointment = appointment;
			else
				this.EnsureVisible(appointment);
		}

		/// <summary>
		/// The mouse went down on an appointment: it is selected. With Ctrl held, and when MultiSelect
		/// allows it, it is added to the selected appointments.
		/// </summary>
		internal void SelectOnMouseDown(ScheduleAppointment appointment)
		{
			if (this.SelectedAppointments.Contains(appointment))
				return;
			if (!this.MultiSelect || (Control.ModifierKeys & Keys.Control) != Keys.Control)
				this.SelectedAppointments.Clear();
			this.SelectedAppointments.Add(appointment);
		}

		/// <summary>
		/// The mouse went down on an appointment: an in-place edit of another appointment is saved.
		/// </summary>
		internal void SaveOtherEdit(AppointmentDrawer drawer)
		{
			if (this.textEditor != null && !this.textEditor.appointment.Equals(drawer.Appointment))
				this.EndEdit();
		}

		/// <summary>
		/// Asks the AppointmentChanging handlers before the start or end time of an appointment is
		/// dragged; false when one of them cancels.
		/// </summary>
		internal bool QueryAppointmentTimeDrag(ScheduleAppointment appointment, AppointmentDragType dragType)
		{
			AppointmentChange change = dragType == AppointmentDragType.StartTimeChange ? AppointmentChange.StartTime : AppointmentChange.EndTime;
			AppointmentChangeCancelEventArgs e = new AppointmentChangeCancelEventArgs(appointment, change, null);
			this.OnAppointmentChanging(e);
			return !e.Cancel;
		}

		// How far after the dragged appointment's start the slot it was taken by begins: the dropped
		// appointment starts as far before the slot it is let go over.
		private TimeSpan grabOffset;

		/// <summary>
		/// Starts dragging an appointment, grabbed at a time of day at a point of the screen.
		/// </summary>
		internal void StartAppointmentDrag(ScheduleAppointment appointment, DateTime grabbedTime, Point screenPoint)
		{
			AppointmentView grabbed = this.SlotAt(this.PointToClient(screenPoint));
			this.grabOffset = grabbed != null ? grabbed.GetIntervalStartTime() - appointment.StartTime : TimeSpan.Zero;
			ScheduleUtility.SetAllowDrop(this, true);
			this.draggedItem = new NamedObject(appointment, appointment.Text);
			try
			{
				this.DoDragDrop(appointment, DragDropEffects.Move | DragDropEffects.Copy);
			}
			finally
			{
				this.draggedItem = null;
				this.ClearDragImage();
			}
		}

		/// <summary>
		/// The bound list, or null when the control is not bound.
		/// </summary>
		private System.Collections.IList GetDataList()
		{
			return this.currencyManager != null ? this.currencyManager.List : null;
		}

		/// <summary>
		/// The control writes to the bound list: the change notices it causes do not refresh appointments.
		/// </summary>
		private void BeginDataSourceUpdate()
		{
			this.refreshOnItemChanged = false;
		}

		/// <summary>
		/// The control has written to the bound list: change notices refresh appointments again.
		/// </summary>
		private void EndDataSourceUpdate()
		{
			this.refreshOnItemChanged = true;
		}

		/// <summary>
		/// The day-navigation "next" button: the view moves on by the days it shows (a week in the
		/// work-week view).
		/// </summary>
		internal void MoveNext()
		{
			this.Date = this.Date.AddDays(this.NavigationStep());
		}

		/// <summary>
		/// The day-navigation "previous" button: the view moves back by the days it shows (a week in the
		/// work-week view).
		/// </summary>
		internal void MovePrevious()
		{
			this.Date = this.Date.AddDays(-this.NavigationStep());
		}

		private int NavigationStep()
		{
			if (this.View == ScheduleView.WorkWeek || this.View == ScheduleView.WeekView)
				return 7;
			return Math.Max(1, this.dates.Count);
		}
	}
}
