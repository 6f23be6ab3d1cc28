using System;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        private Janus.Windows.Schedule.Schedule schedule1;

        // The schedule: today's day view with a few unbound appointments; the View property in the grid
        // switches to the work-week, week and month views.
        private void AddScheduleSample()
        {
            schedule1 = new Janus.Windows.Schedule.Schedule();
            schedule1.Name = "schedule1";
            schedule1.Size = new System.Drawing.Size(520, 360);
            DateTime today = DateTime.Today;
            schedule1.Date = today;
            schedule1.TimeFormat = Janus.Windows.Schedule.TimeFormat.TwentyFourHours;
            schedule1.Appointments.Add(new Janus.Windows.Schedule.ScheduleAppointment(today.AddHours(9), today.AddHours(10), "Team meeting"));
            schedule1.Appointments.Add(new Janus.Windows.Schedule.ScheduleAppointment(today.AddHours(11), today.AddHours(12.5), "Review"));
            schedule1.Appointments.Add(new Janus.Windows.Schedule.ScheduleAppointment(today.AddHours(14), today.AddHours(15), "Call"));
            AddSample(schedule1);
        }
    }
}
