/*
 * Sunday through Saturday take values 0 to 6, and Default is 7.
 */
namespace Janus.Windows.GridEX.EditControls.Calendar
{
    internal enum DaysOfWeekEnum
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Default
    }
}
