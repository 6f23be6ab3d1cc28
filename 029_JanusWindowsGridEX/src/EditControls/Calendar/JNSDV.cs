using System;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
    internal class JNSDV : EventArgs
    {
        private DateTime date;
        public JNSDV(DateTime date)
        {
            this.date = date;
        }
        public DateTime a()
        {
            return this.date;
        }
    }
}
