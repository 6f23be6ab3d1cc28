using System;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        private Janus.Windows.Schedule.Schedule schedule1;

        // The schedule: today's day view with a few unbound appointments and a daily stand-up over five days;
        // the View property in the grid switches to the work-week, week and month views.
        private void AddScheduleSample()
        {
            schedule1 = new Janus.Windows.Schedule.Schedule();
            schedule1.Name = "schedule1";
            schedule1.Size = new System.Drawing.Size(520, 360);
            DateTime today = DateTime.Today;
            schedule1.Date = today;
            // No clocks on the appointments: the Office 2007 style then draws no time text, whose formats are
            // hidden strings (12-hour times would throw there); the time ruler and the tooltips show the times.
            schedule1.ClockStyle = Janus.Windows.Schedule.ClockStyle.None;
            schedule1.Appointments.Add(new Janus.Windows.Schedule.ScheduleAppointment(today.AddHours(9), today.AddHours(10), "Team meeting"));
            schedule1.Appointments.Add(new Janus.Windows.Schedule.ScheduleAppointment(today.AddHours(11), today.AddHours(12.5), "Review"));
            schedule1.Appointments.Add(new Janus.Windows.Schedule.ScheduleAppointment(today.AddHours(14), today.AddHours(15), "Call"));
            Janus.Windows.Schedule.ScheduleAppointment standup = new Janus.Windows.Schedule.ScheduleAppointment(today.AddHours(8), today.AddHours(8.5), "Stand-up");
            Janus.Windows.Schedule.RecurrencePattern daily = new Janus.Windows.Schedule.RecurrencePattern();
            daily.BeginEdit();
            daily.RecurrenceType = Janus.Windows.Schedule.RecurrenceType.Daily;
            daily.Occurrences = 5;
            daily.PatternStartDate = today;
            daily.StartTime = TimeSpan.FromHours(8);
            daily.Duration = TimeSpan.FromMinutes(30);
            daily.EndEdit();
            standup.RecurrencePattern = daily;
            schedule1.Appointments.Add(standup);
            // Two owners: MultiOwner in the grid shows each owner's appointments in a column of its own.
            schedule1.Owners.Add("anne", "Anne");
            schedule1.Owners.Add("bob", "Bob");
            schedule1.Appointments[0].Owner = "anne";
            schedule1.Appointments[1].Owner = "bob";
            AddSample(schedule1);
            // The working hours in the grid: an hour range's RecurrencePattern opens the recurrence form.
            AddComponent("schedule1.WorkingHourSchema", schedule1.WorkingHourSchema);

            // The schedule's current view printed in a print preview.
            AddScheduleButton("schedulePreviewButton", "Schedule print preview", delegate
            {
                Janus.Windows.Schedule.SchedulePrintDocument document = new Janus.Windows.Schedule.SchedulePrintDocument();
                document.Schedule = schedule1;
                using (System.Windows.Forms.PrintPreviewDialog dialog = new System.Windows.Forms.PrintPreviewDialog())
                {
                    dialog.Document = document;
                    dialog.ShowDialog(this);
                }
            });

            // The schedule bound to a table of rows with a Kind field, for filters and format conditions on bound
            // fields (the FilterCondition property in the grid lists the stored filters).
            AddScheduleButton("scheduleBindButton", "Schedule: bind to a table", delegate
            {
                System.Data.DataTable table = new System.Data.DataTable("Appointments");
                table.Columns.Add("Start", typeof(DateTime));
                table.Columns.Add("End", typeof(DateTime));
                table.Columns.Add("Subject", typeof(string));
                table.Columns.Add("Kind", typeof(string));
                table.Rows.Add(today.AddHours(9), today.AddHours(10), "Review", "work");
                table.Rows.Add(today.AddHours(13), today.AddHours(14), "Dentist", "home");
                schedule1.StartTimeMember = "Start";
                schedule1.EndTimeMember = "End";
                schedule1.TextMember = "Subject";
                schedule1.DataSource = table;
                schedule1.RetrieveFields();
            });

            // The appointments saved to a file in the temporary folder and loaded from it again.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "schedule1-appointments.xml");
            AddScheduleButton("scheduleSaveButton", "Save appointments", delegate
            {
                using (System.IO.Stream stream = System.IO.File.Create(file))
                    schedule1.SaveAppointments(stream);
            });
            AddScheduleButton("scheduleLoadButton", "Load appointments", delegate
            {
                if (System.IO.File.Exists(file))
                    using (System.IO.Stream stream = System.IO.File.OpenRead(file))
                        schedule1.LoadAppointments(stream);
            });

            // The designer dialog that the schedule designer's Edit verb opens, on a schedule of a design surface
            // as a form designer holds it.
            AddScheduleButton("scheduleDesignerButton", "Schedule designer", delegate
            {
                System.ComponentModel.Design.DesignSurface surface = new System.ComponentModel.Design.DesignSurface(typeof(System.Windows.Forms.Form));
                System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                System.ComponentModel.IComponent designed = host.CreateComponent(typeof(Janus.Windows.Schedule.Schedule));
                ((System.ComponentModel.Design.ComponentDesigner)host.GetDesigner(designed)).Verbs[0].Invoke();
            });
        }

        // A button beside the samples that starts one of the schedule's jobs.
        private void AddScheduleButton(string name, string text, EventHandler click)
        {
            System.Windows.Forms.Button button = new System.Windows.Forms.Button();
            button.Name = name;
            button.Text = text;
            button.Size = new System.Drawing.Size(160, 32);
            button.Click += click;
            samplesPanel.Controls.Add(button);
        }
    }
}
