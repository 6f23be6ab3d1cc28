/*
 * Carries one date with a calendar event; the constructor stores it and a() returns it unchanged.
 */
using System;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
    internal class CalendarDateEventArgs : EventArgs
    {
        private DateTime date;
        public CalendarDateEventArgs(DateTime date)
        {
            this.date = date;
        }
        public DateTime a()
        {
            return this.date;
        }
    }
}
