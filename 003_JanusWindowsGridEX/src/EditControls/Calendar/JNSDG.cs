/*
 * Event arguments that carry one DateTime, set at construction and readable only through Date.
 */
namespace Janus.Windows.GridEX.EditControls.Calendar
{
    using System;

    internal class JNSDG : EventArgs
    {
        private DateTime date;

        public JNSDG(DateTime date)
        {
            this.date = date;
        }

        public DateTime Date
        {
            get
            {
                return this.date;
            }
        }
    }
}
