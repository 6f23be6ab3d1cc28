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
            AddSample(schedule1);

            // The schedule's current view printed in a print preview.
            System.Windows.Forms.Button preview = new System.Windows.Forms.Button();
            preview.Name = "schedulePreviewButton";
            preview.Text = "Schedule print preview";
            preview.Size = new System.Drawing.Size(160, 32);
            preview.Click += delegate
            {
                Janus.Windows.Schedule.SchedulePrintDocument document = new Janus.Windows.Schedule.SchedulePrintDocument();
                document.Schedule = schedule1;
                using (System.Windows.Forms.PrintPreviewDialog dialog = new System.Windows.Forms.PrintPreviewDialog())
                {
                    dialog.Document = document;
                    dialog.ShowDialog(this);
                }
            };
            samplesPanel.Controls.Add(preview);
        }
    }
}
