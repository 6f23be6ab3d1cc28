using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Represents an appointment shown by a <see cref="Schedule"/>.
	/// </summary>
	public class ScheduleAppointment : IJanusXmlLayoutsSupport
	{
		#region IJanusXmlLayoutsSupport

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		// Writes the times, text, description and owner of the appointment, and the values of the
		// schedule's fields for a bound one; Deserialize reads the same keys back.
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			info.AddValue("StartTime", this.startTime);
			info.AddValue("EndTime", this.endTime);
			info.AddValue("Text", this.label);
			info.AddValue("Description", this.location);
			if (this.category != null)
			{
				// A non-string owner is written with its type name so it reads back as that type.
				if (this.category.GetType() != typeof(string))
					info.AddValue("OwnerType", this.category.GetType().FullName);
				info.AddValue("Owner", this.category);
			}
			// The recurrence and the settings (reminder, images, border) in the string forms a bound row holds.
			if (this.recurrenceState == RecurrenceState.Master && this.pattern != null)
				info.AddValue("RecurrencePattern", this.RecurrencePatternInfo);
			info.AddValue("Settings", this.SettingsInfo);
			if (this.schedule != null)
				this.schedule.WriteAppointmentFields(info, this);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this.startTime = (DateTime)JanusLayoutReader.GetPropertyValue(info, "StartTime", typeof(DateTime), this.startTime);
			this.endTime = (DateTime)JanusLayoutReader.GetPropertyValue(info, "EndTime", typeof(DateTime), this.endTime);
			this.label = (string)JanusLayoutReader.GetPropertyValue(info, "Text", typeof(string), "");
			this.location = (string)JanusLayoutReader.GetPropertyValue(info, "Description", typeof(string), "");
			string ownerType = (string)JanusLayoutReader.GetPropertyValue(info, "OwnerType", typeof(string), null);
			this.category = JanusLayoutReader.GetPropertyValue(info, "Owner", ownerType == null ? typeof(string) : Type.GetType(ownerType), null);
			string recurrence = (string)JanusLayoutReader.GetPropertyValue(info, "RecurrencePattern", typeof(string), null);
			if (recurrence != null)
				this.RecurrencePatternInfo = recurrence;
			string settings = (string)JanusLayoutReader.GetPropertyValue(info, "Settings", typeof(string), null);
			if (settings != null)
				this.SettingsInfo = settings;
		}

		#endregion

		#region Fields

		internal DateTime startTime;
		internal DateTime endTime;
		internal string label = "";
		internal string location = "";
		internal object category;
		internal string key = "";
		internal string prefix = "";

		// the bound row and its position in the data source list
		internal object dbItem;
		internal int dataRowIndex = -1;

		internal RecurrenceState recurrenceState = RecurrenceState.NotRecurring;
		internal RecurrencePattern pattern;
		internal ScheduleAppointment masterAppointment;
		internal RecurrenceException recurrenceException;

		// position in the public or private appointment list, and the column in the day layout
		internal int privateIndex = -1;
		internal int publicIndex = -1;
		internal int layoutColumn;

		internal ScheduleAppointmentCollection owningCollection;
		internal Schedule schedule;
		// the schedule holding the appointment while a filter keeps it out of the list
		internal Schedule owner;
		internal EditList editList;

		internal bool isSelected;
		internal bool isEditing;
		internal bool removingByFilter;
		internal bool updateDataSource = true;
		internal bool boundToDataSource;
		internal bool _triggerRemoveFromOccurrence;
		// drawn without its background and busy bar when set
		internal bool hideBackground;

		private int boundsTop;
		private int boundsHeight;
		private Color borderColor = Color.Empty;
		private ScheduleFormatStyle formatStyle;
		private Reminder reminder;
		private Hashtable customValues;
		private int[] imageIndexes = new int[] { -1, -1, -1, -1 };
		private string[] imageKeys = new string[] { "", "", "", "" };

		#endregion

		#region Constructors

		public ScheduleAppointment()
		{
		}

		public ScheduleAppointment(DateTime startTime, DateTime endTime, string text)
		{
			this.startTime = startTime;
			this.endTime = endTime;
			this.label = text;
		}

		// The end is left at the start: the collection gives a zero-length appointment its
		// DefaultDuration when it is added.
		public ScheduleAppointment(DateTime startTime) : this(startTime, startTime, "")
		{
		}

		public ScheduleAppointment(DateTime startTime, DateTime endTime) : this(startTime, endTime, "")
		{
		}

		public ScheduleAppointment(DateTime startTime, string text) : this(startTime, startTime, text)
		{
		}

		#endregion

		/// <summary>
		/// Pending edits of an appointment in edit mode; ignoreAll drops them.
		/// </summary>
		internal class EditList
		{
			internal bool ignoreAll;
		}

		#region Public properties

		public DateTime StartTime
		{
			get { return this.startTime; }
			set
			{
				if (this.startTime != value && this.CanChange(AppointmentChange.StartTime, value))
				{
					this.startTime = value;
					this.OnChanged(AppointmentChange.StartTime);
				}
			}
		}

		public DateTime EndTime
		{
			get { return this.endTime; }
			set
			{
				if (this.endTime != value && this.CanChange(AppointmentChange.EndTime, value))
				{
					this.endTime = value;
					this.OnChanged(AppointmentChange.EndTime);
				}
			}
		}

		public TimeSpan Duration
		{
			get { return this.endTime - this.startTime; }
			set { this.EndTime = this.startTime.Add(value); }
		}

		public string Text
		{
			get { return this.label; }
			set
			{
				string text = value == null ? "" : value;
				if (this.label != text && this.CanChange(AppointmentChange.Text, text))
				{
					this.label = text;
					this.OnChanged(AppointmentChange.Text);
				}
			}
		}

		public string Description
		{
			get { return this.location; }
			set
			{
				if (this.location != value && this.CanChange(AppointmentChange.Description, value))
				{
					this.location = value == null ? "" : value;
					this.OnChanged(AppointmentChange.Description);
				}
			}
		}

		public object Owner
		{
			get { return this.category; }
			set
			{
				if (!object.Equals(this.category, value) && this.CanChange(AppointmentChange.Owner, value))
				{
					this.category = value;
					this.OnChanged(AppointmentChange.Owner);
				}
			}
		}

		public string Key
		{
			get { return this.key; }
			set { this.key = value == null ? "" : value; }
		}

		public string Prefix
		{
			get { return this.prefix; }
			set { this.prefix = value == null ? "" : value; }
		}

		/// <summary>
		/// Position of the appointment in the collection that holds it, or -1.
		/// </summary>
		public int Index
		{
			get { return this.publicIndex >= 0 ? this.publicIndex : this.privateIndex; }
		}

		public Schedule Schedule
		{
			get
			{
				if (this.recurrenceState != RecurrenceState.NotRecurring && this.recurrenceState != RecurrenceState.Master && this.masterAppointment != null)
					return this.masterAppointment.Schedule;
				if (this.schedule != null)
					return this.schedule;
				if (this.owningCollection != null && this.owningCollection.Schedule != null)
					return this.owningCollection.Schedule;
				return this.owner;
			}
		}

		public object DataRow
		{
			get { return this.dbItem; }
			set { this.dbItem = value; }
		}

		public bool Selected
		{
			get { return this.isSelected; }
		}

		public bool IsEditing
		{
			get { return this.isEditing; }
		}

		public bool EditMode
		{
			get { return this.editList != null; }
		}

		/// <summary>
		/// False while a filter keeps the appointment out of the schedule's list.
		/// </summary>
		public bool Visible
		{
			get { return this.owner == null; }
		}

		public Color BorderColor
		{
			get { return this.borderColor; }
			set { this.borderColor = value; }
		}

		public ScheduleFormatStyle FormatStyle
		{
			get
			{
				if (this.formatStyle == null)
					this.formatStyle = new ScheduleFormatStyle();
				return this.formatStyle;
			}
			set { this.formatStyle = value; }
		}

		public Reminder Reminder
		{
			get
			{
				if (this.reminder == null)
					this.reminder = new Reminder(this);
				return this.reminder;
			}
		}

		public RecurrencePattern RecurrencePattern
		{
			get
			{
				if (this.recurrenceState == RecurrenceState.Master)
					return this.pattern;
				if (this.masterAppointment != null)
					return this.masterAppointment.pattern;
				return this.pattern;
			}
			set
			{
				if (this.pattern == value || !this.CanChange(AppointmentChange.RecurrencePattern, value))
					return;
				if (this.pattern != null)
					this.pattern.masterAppointment = null;
				this.pattern = value;
				if (value != null)
				{
					value.masterAppointment = this;
					this.recurrenceState = RecurrenceState.Master;
				}
				else if (this.recurrenceState == RecurrenceState.Master)
					this.recurrenceState = RecurrenceState.NotRecurring;
				// An appointment of the schedule's collection joins or leaves its recurring appointments.
				Schedule schedule = this.Schedule;
				if (schedule != null && this.owningCollection == schedule.Appointments)
				{
					if (value != null)
						schedule.RecurrencePatternChanged(this, false);
					else
						schedule.RecurrenceAppointments.Remove(this);
				}
				this.OnChanged(AppointmentChange.RecurrencePattern);
			}
		}

		/// <summary>
		/// The recurrence pattern as the XML string stored in a bound row; empty when there is none.
		/// </summary>
		public string RecurrencePatternInfo
		{
			get { return this.pattern == null ? "" : this.pattern.ToString(); }
			set
			{
				if (value == null || value.Length == 0)
					this.RecurrencePattern = null;
				else
					this.RecurrencePattern = RecurrencePattern.FromXMLString(value);
			}
		}

		/// <summary>
		/// The border colour, images and reminder as the string stored in a bound row.
		/// </summary>
		public string SettingsInfo
		{
			get
			{
				string[] parts = new string[11];
				parts[0] = this.borderColor.IsEmpty ? "" : this.borderColor.ToArgb().ToString(CultureInfo.InvariantCulture);
				for (int i = 0; i < 4; i++)
				{
					parts[1 + i] = this.imageIndexes[i].ToString(CultureInfo.InvariantCulture);
					parts[5 + i] = Uri.EscapeDataString(this.imageKeys[i]);
				}
				parts[9] = this.Reminder.Enabled ? "1" : "0";
				parts[10] = this.Reminder.ReminderInterval.Ticks.ToString(CultureInfo.InvariantCulture);
				return string.Join(";", parts);
			}
			set
			{
				string[] parts = value.Split(';');
				if (parts.Length != 11)
					throw new FormatException();
				this.borderColor = parts[0].Length == 0 ? Color.Empty : Color.FromArgb(int.Parse(parts[0], CultureInfo.InvariantCulture));
				for (int i = 0; i < 4; i++)
				{
					this.imageIndexes[i] = int.Parse(parts[1 + i], CultureInfo.InvariantCulture);
					this.imageKeys[i] = Uri.UnescapeDataString(parts[5 + i]);
				}
				this.Reminder.enabled = parts[9] == "1";
				this.Reminder.ReminderInterval = new TimeSpan(long.Parse(parts[10], CultureInfo.InvariantCulture));
			}
		}

		// Whether the appointment belongs to a series: its master, an occurrence or an exception.
		public bool IsRecurring
		{
			get { return this.recurrenceState != RecurrenceState.NotRecurring; }
		}

		public RecurrenceState RecurrenceState
		{
			get { return this.recurrenceState; }
		}

		public ScheduleAppointment MasterAppointment
		{
			get { return this.masterAppointment; }
		}

		/// <summary>
		/// The exception that replaces this occurrence, or null.
		/// </summary>
		public RecurrenceException RecurrenceException
		{
			get { return this.recurrenceException; }
		}

		public int ImageIndex1 { get { return this.imageIndexes[0]; } set { this.imageIndexes[0] = value; } }
		public int ImageIndex2 { get { return this.imageIndexes[1]; } set { this.imageIndexes[1] = value; } }
		public int ImageIndex3 { get { return this.imageIndexes[2]; } set { this.imageIndexes[2] = value; } }
		public int ImageIndex4 { get { return this.imageIndexes[3]; } set { this.imageIndexes[3] = value; } }
		public string ImageKey1 { get { return this.imageKeys[0]; } set { this.imageKeys[0] = value == null ? "" : value; } }
		public string ImageKey2 { get { return this.imageKeys[1]; } set { this.imageKeys[1] = value == null ? "" : value; } }
		public string ImageKey3 { get { return this.imageKeys[2]; } set { this.imageKeys[2] = value == null ? "" : value; } }
		public string ImageKey4 { get { return this.imageKeys[3]; } set { this.imageKeys[3] = value == null ? "" : value; } }

		#endregion

		#region Layout values

		internal int BoundsTop
		{
			get { return this.boundsTop; }
			set { this.boundsTop = value; }
		}

		internal int BoundsHeight
		{
			get { return this.boundsHeight; }
			set { this.boundsHeight = value; }
		}

		/// <summary>
		/// Length in whole hours.
		/// </summary>
		internal int DurationInHours
		{
			get { return (int)this.Duration.TotalHours; }
		}

		/// <summary>
		/// Time from the start of the given day to the visible start of the appointment on that day.
		/// </summary>
		internal TimeSpan VisibleStartTime(DateTime day)
		{
			if (this.startTime < day.Date)
				return TimeSpan.Zero;
			return this.startTime - day.Date;
		}

		/// <summary>
		/// Part of the appointment that falls on the given day.
		/// </summary>
		internal TimeSpan VisibleDuration(DateTime day)
		{
			DateTime start = this.startTime < day.Date ? day.Date : this.startTime;
			DateTime end = this.endTime > day.Date.AddDays(1.0) ? day.Date.AddDays(1.0) : this.endTime;
			return end > start ? end - start : TimeSpan.Zero;
		}

		#endregion

		#region Methods

		/// <summary>
		/// A new appointment with this one's text, description, owner and settings over another period.
		/// </summary>
		public ScheduleAppointment CreateSimilarAppointment(DateTime startTime, DateTime endTime)
		{
			ScheduleAppointment appointment = this.CreateCopy();
			appointment.startTime = startTime;
			appointment.endTime = endTime;
			return appointment;
		}

		internal ScheduleAppointment CreateCopy()
		{
			ScheduleAppointment copy = new ScheduleAppointment(this.startTime, this.endTime, this.label);
			copy.location = this.location;
			copy.category = this.category;
			copy.prefix = this.prefix;
			copy.borderColor = this.borderColor;
			copy.imageIndexes = (int[])this.imageIndexes.Clone();
			copy.imageKeys = (string[])this.imageKeys.Clone();
			if (this.formatStyle != null)
				copy.formatStyle = new ScheduleFormatStyle(this.formatStyle);
			if (this.customValues != null)
				copy.customValues = (Hashtable)this.customValues.Clone();
			return copy;
		}

		/// <summary>
		/// Moves the appointment to a new period in one change.
		/// </summary>
		public void Move(DateTime startTime, DateTime endTime)
		{
			if (this.startTime == startTime && this.endTime == endTime)
				return;
			if (!this.CanChange(AppointmentChange.StartTimeEndTime, startTime))
				return;
			this.startTime = startTime;
			this.endTime = endTime;
			this.OnChanged(AppointmentChange.StartTimeEndTime);
		}

		/// <summary>
		/// Sets the values read from a bound row.
		/// </summary>
		internal void SetValue(DateTime startTime, DateTime endTime, string text, object owner, string description)
		{
			this.startTime = startTime;
			this.endTime = endTime;
			this.label = text == null ? "" : text;
			this.category = owner;
			this.location = description == null ? "" : description;
		}

		public object GetValue(ScheduleField field)
		{
			if (this.customValues == null)
				return null;
			return this.customValues[field];
		}

		public void SetValue(ScheduleField field, object value)
		{
			if (this.customValues == null)
				this.customValues = new Hashtable();
			this.customValues[field] = value;
		}

		internal bool HasCustomValues()
		{
			return this.customValues != null && this.customValues.Count > 0;
		}

		internal void ClearCustomValues()
		{
			this.customValues = null;
		}

		/// <summary>
		/// True while the appointment is not bound to a row, so its values come from itself.
		/// </summary>
		internal bool IsUnbound()
		{
			return !this.boundToDataSource;
		}

		internal void SetBoundToDataSource(bool value)
		{
			this.boundToDataSource = value;
		}

		internal bool IsInEdit()
		{
			return this.editList != null;
		}

		internal void TakeOffEdit(bool cancel)
		{
			this.editList = null;
		}

		internal void SetMasterAppointment(ScheduleAppointment master)
		{
			this.masterAppointment = master;
			if (this.recurrenceException == null)
				this.recurrenceState = RecurrenceState.Occurrence;
		}

		/// <summary>
		/// Turns this occurrence into an exception of its pattern.
		/// </summary>
		internal void CreateException()
		{
			RecurrencePattern pattern = this.RecurrencePattern;
			if (pattern == null || this.recurrenceException != null)
				return;
			RecurrenceException exception = new RecurrenceException(this, pattern, this.startTime.Date);
			this.SetRecurrenceException(exception);
			pattern.Exceptions.Add(exception);
		}

		internal RecurrenceException GetRecurringInfo()
		{
			return this.recurrenceException;
		}

		/// <summary>
		/// Makes room for the values of the custom fields before they are copied in.
		/// </summary>
		internal void PrepareCustomValues(ScheduleFieldCollection fields)
		{
			if (this.customValues == null)
				this.customValues = new Hashtable(fields.Count);
		}

		internal void SetRecurrenceException(RecurrenceException exception)
		{
			this.recurrenceException = exception;
		}

		/// <summary>
		/// A deleted flag of the exception changed: the schedule repaints.
		/// </summary>
		internal void OnExceptionDeletedChanged()
		{
			Schedule schedule = this.Schedule;
			if (schedule != null)
				schedule.Invalidate();
		}

		private bool CanChange(AppointmentChange change, object newValue)
		{
			AppointmentChangeCancelEventArgs e = new AppointmentChangeCancelEventArgs(this, change, newValue);
			this.OnChanging(e);
			return !e.Cancel;
		}

		internal void OnChanging(AppointmentChangeCancelEventArgs e)
		{
			Schedule schedule = this.Schedule;
			if (schedule != null)
				schedule.RaiseAppointmentChanging(e);
			// A changed occurrence becomes an exception of its pattern on its original date, unless a
			// CreatingRecurrenceException handler cancels, which cancels the change.
			if (!e.Cancel && this.recurrenceState == RecurrenceState.Occurrence)
			{
				if (schedule != null && !schedule.CanCreateException(this))
					e.Cancel = true;
				else
					this.CreateException();
			}
		}

		internal void OnChanged(AppointmentChange change)
		{
			Schedule schedule = this.Schedule;
			if (schedule != null && this.updateDataSource)
			{
				schedule.OnAppointmentChanged(this, change);
				// The schedule lays the changed appointment out again.
				schedule.OnAppointmentChange(this.owningCollection, this, EditType.Change);
			}
		}

		internal void OnReminderChanged(bool reschedule, bool snoozeChanged)
		{
			Schedule schedule = this.Schedule;
			if (schedule != null && reschedule)
				schedule.UpdateReminders(this);
		}

		public override string ToString()
		{
			return this.label;
		}

		#endregion
	}
}
