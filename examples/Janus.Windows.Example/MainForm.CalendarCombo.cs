using System;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        private Janus.Windows.CalendarCombo.CalendarCombo calendarCombo1;

        // The date picker: today's date, with a none button and the drop-down calendar; it
        // takes its look from visualStyleManager1. The date is typed as free text: the masked segments need the
        // format characters that the control's own StringDecoder yields (see the README).
        private void AddCalendarComboSample()
        {
            calendarCombo1 = new Janus.Windows.CalendarCombo.CalendarCombo();
            calendarCombo1.Name = "calendarCombo1";
            calendarCombo1.Width = 200;
            calendarCombo1.EditStyle = Janus.Windows.CalendarCombo.EditStyle.Free;
            calendarCombo1.Nullable = true;
            calendarCombo1.ShowNullButton = true;
            calendarCombo1.Value = DateTime.Today;
            AddSample(calendarCombo1);
        }
    }
}
