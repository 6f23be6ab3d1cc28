/*
 * Delegate type for calendar events, receiving a sender and a JNSAC.
 */
namespace Janus.Windows.GridEX.EditControls.Calendar
{
    internal delegate void CalendarEventHandler(object sender, JNSAC e);
}
