/*
 * The bound-mode helpers of the schedule. ReloadItems rebuilds the bound appointments from the currency manager's list,
 * AddItem turns one row into an appointment (RefreshItem fills its values), EndEdit closes the in-place
 * text editor. InitTable builds the table the control binds to when it keeps its own data (UsingDataTable).
 */
using System;
using System.ComponentModel;
using System.Data;

namespace Janus.Windows.Schedule
{
	public partial class Schedule
	{
		/// <summary>
		/// True when the bound list raises its own list-changed notifications.
		/// </summary>
		private bool IsBindingList()
		{
			return this.currencyManager != null && this.currencyManager.List is IBindingList;
		}

		/// <summary>
		/// Drops the appointments read from the bound list and reads every row again.
		/// </summary>
		private void ReloadItems()
		{
			this.CalculatePropertyDescriptors();
			this.appointments.FastClear();
			this.rowAppointments.FastClear();
			if (this.currencyManager != null)
			{
				for (int i = 0; i < this.currencyManager.List.Count; i++)
				{
					this.AddItem(i);
				}
			}
			this.appointmentsChanged = true;
			this.appointmentLayoutPending = true;
			this.Invalidate();
		}

		/// <summary>
		/// Makes an appointment for row itemIndex of the bound list.
		/// </summary>
		private void AddItem(int itemIndex)
		{
			ScheduleAppointment a = this.CreateAppointment(DateTime.Today, DateTime.Today, "");
			a.dataRowIndex = itemIndex;
			a.DataRow = this.currencyManager.List[itemIndex];
			a.SetBoundToDataSource(true);
			this.rowAppointments.FastAppend(a);
			this.appointments.FastAppend(a);
			this.RefreshItem(itemIndex);
		}

		/// <summary>
		/// Closes the in-place text editor, keeping the typed text unless a ValidatingAppointmentText
		/// handler cancels.
		/// </summary>
		internal void EndEdit()
		{
			AppointmentTextEditor editor = this.textEditor;
			if (editor == null)
				return;
			this.textEditor = null;
			ScheduleAppointment appointment = editor.appointment;
			string text = editor.textBox.Text;
			this.Controls.Remove(editor);
			editor.Dispose();
			appointment.TakeOffEdit(false);
			appointment.isEditing = false;
			ValidatingAppointmentTextEventArgs e = new ValidatingAppointmentTextEventArgs(appointment, text);
			this.OnValidatingAppointmentText(e);
			if (!e.Cancel)
			{
				appointment.Text = text;
				this.OnAppointmentEdited(appointment);
			}
		}

		// Column names of the control's own table, one per appointment property.
		internal string datatableStartMember = "StartTime";
		internal string datatableEndMember = "EndTime";
		internal string datatableTextMember = "Text";
		internal string datatableDescriptionMember = "Description";
		internal string datatableOwnerMember = "Owner";
		internal string datatableRecurrenceInfoMember = "RecurrencePatternInfo";
		internal string datatableAppointSettingMember = "SettingsInfo";

		/// <summary>
		/// Builds the control's own table: one column per appointment property and one per field.
		/// </summary>
		private void InitTable()
		{
			DataTable table = new DataTable();
			table.Columns.Add(this.datatableStartMember, typeof(DateTime));
			table.Columns.Add(this.datatableEndMember, typeof(DateTime));
			table.Columns.Add(this.datatableTextMember, typeof(string));
			table.Columns.Add(this.datatableDescriptionMember, typeof(string));
			table.Columns.Add(this.datatableOwnerMember, typeof(object));
			table.Columns.Add(this.datatableRecurrenceInfoMember, typeof(string));
			table.Columns.Add(this.datatableAppointSettingMember, typeof(string));
			foreach (ScheduleField field in this.fields)
			{
				if (field.DataMember.Length > 0 && !table.Columns.Contains(field.DataMember))
					table.Columns.Add(field.DataMember, field.Type);
			}
			this.dataTable = table;
		}

		private void UninitTable()
		{
			this.dataTable = null;
		}

		/// <summary>
		/// A data source set from outside ends the use of the control's own table.
		/// </summary>
		private void CheckAndBreakOnData(bool dataSourceIsNull)
		{
			if (!dataSourceIsNull)
				this.UsingDataTable = false;
		}
	}
}
