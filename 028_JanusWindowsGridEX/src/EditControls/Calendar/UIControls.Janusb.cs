/*
 * A calendar selection is made either by single day or by whole week.
 */
namespace Janus.Windows.GridEX.EditControls.Calendar {
    internal enum CalendarSelectionUnit {
        Day = 0, 
        Week = 1, 
    }
}
