/*
 * Gives the calendar control its change events, saves appointments to a stream and loads them
 * back, copies field values between appointments, and keeps the layout in application settings.
 * SaveAppointments and LoadAppointments pass the control through JanusLayoutWriter and
 * JanusLayoutReader under one shared root key. WriteAppointmentFields and ReadAppointmentFields
 * store custom field values under keys built from each field's position in ajj, so saving and
 * loading need the same field order. The settings methods move layout bytes between the control
 * and a JanusApplicationSettings object that is cached per SettingsKey.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
	public partial class Schedule : ScrollableBase, IFormatStyleOwner, IDropListOwner, IConditionContainer, IJanusXmlLayoutsSupport, ISupportInitialize, ICalendarOwner, ITextBoxOwner, IPersistComponentSettings
	{
		// Events
		[Description("Event fired when the Dates collection of the Schedule is changed.")]
		public event EventHandler DatesChanged
		{
			add
			{
				// Handlers are kept in the inherited Events list, keyed by the static
				// DatesChangedEvent object, so each event needs no delegate field of its own.
				Events.AddHandler(DatesChangedEvent, value);
			}
			remove
			{
				Events.RemoveHandler(DatesChangedEvent, value);
			}
		}
		
		protected virtual void OnDatesChanged(System.EventArgs e)
		{
			EventHandler handler = Events[DatesChangedEvent] as EventHandler;
			// The cast yields null when no handler was ever added, which is why the call is
			// guarded.
			if (handler != null)
			{
				handler(this, e);
			}
		}

		// Events
		[Description("Event fired when the DatesSource property of the Schedule changes.")]
		public event EventHandler DataSourceChanged
		{
			add
			{
				Events.AddHandler(DataSourceChangedEvent, value);
			}
			remove
			{
				Events.RemoveHandler(DataSourceChangedEvent, value);
			}
		}
		
		protected virtual void OnDataSourceChanged(System.EventArgs e)
		{
			EventHandler handler = Events[DataSourceChangedEvent] as EventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		// Events
		[Description("Event fired when the Interval property of the Schedule changes.")]
		public event EventHandler IntervalChanged
		{
			add
			{
				Events.AddHandler(IntervalChangedEvent, value);
			}
			remove
			{
				Events.RemoveHandler(IntervalChangedEvent, value);
			}
		}
		
		protected virtual void OnIntervalChanged(System.EventArgs e)
		{
			EventHandler handler = Events[IntervalChangedEvent] as EventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		
		protected override void OnBindingContextChanged(System.EventArgs e)
		{
			// Runs before the base call, and so before subscribers to BindingContextChanged are
			// notified.
			SetDataConnection(dataSource, dataMember, false);
			base.OnBindingContextChanged(e);
		}
		
		public void SaveAppointments(Stream stream)
		{
			// serializeAsLayout stays false only while the stream is being filled.
			serializeAsLayout = false;
			// LoadAppointments looks up this same root key, so the two must match.
			PropertyValue root = new PropertyValue(global::a.bcu("ᒼᓌᓑᓎᓍᓞᓕᓎ"), this);
			JanusLayoutWriter writer = new JanusLayoutWriter(root, true);
			writer.FillStream(stream);
			serializeAsLayout = true;
		}
		
		internal void WriteAppointmentFields(JanusLayoutWriter writer, ScheduleAppointment appointment)
		{
			ScheduleField field = null;
			// A field's value goes under the literal key plus its position in ajj: the third field
			// is written with index 2. Null values are skipped, and an appointment without a
			// DataRow writes nothing.
			for (int index = 0; index < fields.Count; index++)
			{
				field = fields[index];
				if (appointment.DataRow != null)
				{
					object value = GetValue(appointment, field);
					if (value != null)
					{
						writer.AddValue(global::a.bcu("ᒯᓒᓎᓕᓍ") + index, value);
					}
				}
			}
		}
		
		internal void ReadAppointmentFields(ScheduleAppointment appointment, JanusLayoutReader reader)
		{
			// The bound row is found by the appointment's aqf position in ajq.List.
			object row = currencyManager.List[appointment.dataRowIndex];
			IEditableObject editable = row as IEditableObject;
			// BeginEdit and EndEdit wrap every write below, so an editable row takes them all as
			// one edit.
			if (editable != null)
			{
				editable.BeginEdit();
			}
			// The five fixed appointment values are written before any custom field.
			SetValue(row, StartMember, appointment.startTime);
			SetValue(row, EndMember, appointment.EndTime);
			SetValue(row, InternalTextMember, appointment.Text);
			SetValue(row, InternalOwnerMember, appointment.Owner);
			SetValue(row, InternalDescriptionMember, appointment.Description);
			int index = 0;
			foreach (ScheduleField field in fields)
			{
				// A key that is missing comes back as the null default, and that row member is
				// then left as it was.
				object value = JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒯᓒᓎᓕᓍ") + index, field.Type, null);
				if (value != null)
				{
					SetValue(row, field.DataMember, value);
				}
				index++;
			}
			if (editable != null)
			{
				editable.EndEdit();
			}
			// afp.c is called for the appointment only when no filter is set or the filter accepts
			// it.
			if (FilterConditionApplied != null)
			{
				if (FilterConditionApplied.Evaluate(appointment))
				{
					appointments.IntAdd(appointment);
				}
			}
			else
			{
				appointments.IntAdd(appointment);
			}
		}
		
		public void RetrieveFields()
		{
			// Does nothing when ajq is null or U() returns true; otherwise ajj is rebuilt with one
			// field for each item property, using the property names as they are.
			if (currencyManager != null && !UsingDataTable)
			{
				fields.Clear();
				PropertyDescriptorCollection properties = currencyManager.GetItemProperties();
				foreach (PropertyDescriptor property in properties)
				{
					fields.Add(new ScheduleField(property.Name));
				}
			}
		}
		
		public void LoadAppointments(Stream stream)
		{
			LoadAppointments(stream, true);
		}
		
		public void LoadAppointments(Stream stream, bool overwriteFields)
		{
			// deserializeAsLayout is false for the whole load and set back to true before h(true).
			deserializeAsLayout = false;
			deserializeFields = overwriteFields;
			// The data source is cleared first, so the deserialized appointments do not land on a
			// bound list.
			DataSource = null;
			// With overwriteFields false the current fields stay, and stored values are read back
			// onto them by position.
			if (deserializeFields)
			{
				fields.Clear();
			}
			JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
			PropertyValue root = reader[global::a.bcu("ᒼᓌᓑᓎᓍᓞᓕᓎ")];
			if (root != null)
			{
				root.DeserializeObject(this);
			}
			// Flags are set and the control repainted before AppointmentsLoaded fires.
			appointmentLayoutPending = true;
			appointmentsChanged = true;
			Invalidate();
			OnAppointmentsLoaded(System.EventArgs.Empty);
			deserializeAsLayout = true;
			ResetViews(true);
		}
		
		internal void RaiseAppointmentRead(AppointmentEventArgs e)
		{
			OnAppointmentRead(e);
		}
		
		private void CopyAppointment(ScheduleAppointment source, ScheduleAppointment target)
		{
			// target.PrepareCustomValues(Fields) runs before any value is copied.
			target.PrepareCustomValues(Fields);
			foreach (ScheduleField field in Fields)
			{
				// Only fields that are custom, not reserved and marked IncludeInCopy are copied;
				// every other field of the target keeps its value.
				if (!IsReservedField(field) && field.IncludeInCopy)
				{
					target.SetValue(field, source.GetValue(field));
				}
			}
			OnAppointmentCopied(new AppointmentCopiedEventArgs(source, target));
		}
		
		private bool IsReservedField(ScheduleField field)
		{
			// Any field whose mapping is not Custom counts as reserved.
			if (field.DataMemberMapping != DataMemberMapping.Custom)
			{
				return true;
			}
			// A custom field is also reserved when its DataMember matches one of seven member
			// names, ignoring case.
			return string.Compare(field.DataMember, InternalDescriptionMember, true) == 0
				|| string.Compare(field.DataMember, InternalTextMember, true) == 0
				|| string.Compare(field.DataMember, StartMember, true) == 0
				|| string.Compare(field.DataMember, EndMember, true) == 0
				|| string.Compare(field.DataMember, InternalOwnerMember, true) == 0
				|| string.Compare(field.DataMember, RecurrenceInfoMemberMember, true) == 0
				|| string.Compare(field.DataMember, AppointmentSettingMember, true) == 0;
		}
		
		internal JanusApplicationSettings GetApplicationSettings()
		{
			// A cached object is reused only while its key matches, ignoring case; changing
			// SettingsKey from "schedule1" to "main" creates a new one.
			if (applicationSettings == null || string.Compare(applicationSettings.SettingsKey, SettingsKey, true) != 0)
			{
				applicationSettings = new JanusApplicationSettings(this, SettingsKey);
			}
			return applicationSettings;
		}
		
		public void LoadComponentSettings()
		{
			if (DesignMode)
			{
				return;
			}
			// When IsInitialized() is true, the current layout is first kept as the default before the stored
			// user layout is applied.
			if (IsInitialized())
			{
				using (MemoryStream stream = new MemoryStream())
				{
					SaveLayoutFile(stream);
					GetApplicationSettings().DefaultLayoutSettings = stream.ToArray();
				}
			}
			byte[] layout = GetApplicationSettings().LayoutSettings;
			// A null or empty stored layout leaves the current layout in place.
			if (layout != null && layout.Length > 0)
			{
				using (MemoryStream stream = new MemoryStream(layout))
				{
					LoadLayoutFile(stream);
				}
			}
		}
		
		public void ResetComponentSettings()
		{
			if (DesignMode)
			{
				return;
			}
			// Reset runs before the reload, so the reload reads the settings as they are after the
			// reset.
			GetApplicationSettings().Reset();
			LoadComponentSettings();
		}
		
		public void SaveComponentSettings()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				// The layout is written to memory first, then stored as bytes and saved.
				SaveLayoutFile(stream);
				GetApplicationSettings().LayoutSettings = stream.ToArray();
				GetApplicationSettings().Save();
			}
		}
		
		[Description("Indicates whether the control should automatically persist its application settings properties."), DefaultValue(false)]
		public bool SaveSettings
		{
			get
			{
				return ape;
			}
			set
			{
				ape = value;
			}
		}
		
		[Description("Gets or sets the value of the application settings key for the current instance of the control.")]
		public string SettingsKey
		{
			get
			{
				// An empty or null key falls back to Name: with apf "" and Name "schedule1" the
				// result is "schedule1". If Name is also empty, apf is returned unchanged.
				if (string.IsNullOrEmpty(apf) && Name != null && Name.Length > 0)
				{
					return Name;
				}
				return apf;
			}
			set
			{
				apf = value;
			}
		}
		
		/// <summary>
		/// Each static object is a unique key that is matched by reference identity.
		/// </summary>
		private static readonly object aer = new object();
		private static readonly object ank = new object();
		private static readonly object anl = new object();
		private static readonly object anm = new object();
		private static readonly object ann = new object();
		private static readonly object ano = new object();
		private static readonly object anp = new object();
		private static readonly object anq = new object();
		private static readonly object anr = new object();
		private static readonly object ans = new object();
		private static readonly object ant = new object();
		private static readonly object anu = new object();
		private static readonly object anv = new object();
		private static readonly object anw = new object();
		private static readonly object anx = new object();
		private static readonly object any = new object();
		private static readonly object anz = new object();
		private static readonly object aoa = new object();
		private static readonly object aob = new object();
		private static readonly object aoc = new object();
		private static readonly object aod = new object();
		private static readonly object aoe = new object();
		private static readonly object aof = new object();
		private static readonly object aog = new object();
		private static readonly object aoh = new object();
		private static readonly object aoi = new object();
		private static readonly object aoj = new object();
		private static readonly object aok = new object();
		private static readonly object aol = new object();
		private static readonly object aom = new object();
		private static readonly object aon = new object();
		private static readonly object aoo = new object();
		private static readonly object aop = new object();
		private static readonly object aoq = new object();
		private static readonly object aor = new object();
		private static readonly object aos = new object();
		private static readonly object aot = new object();
		private static readonly object aou = new object();
		private static readonly object aov = new object();
		private static readonly object aow = new object();
		private static readonly object aox = new object();
		private static readonly object aoy = new object();
		/// <summary>
		/// These three keys index the Events list for the three public events above.
		/// </summary>
		private static readonly object DatesChangedEvent = new object();
		private static readonly object DataSourceChangedEvent = new object();
		private static readonly object IntervalChangedEvent = new object();
	}
}
