/*
 * Lists the calendar's dimension modes, with explicit values zero through two.
 */
namespace Janus.Windows.GridEX.EditControls.Calendar {
    internal enum CalendarDimensionsMode {
        DaysOfWeekDimensions = 0, 
        MonthDimensions = 1, 
        ShowMonthNamesInDaysOfWeekDimensions = 2, 
    }
}
