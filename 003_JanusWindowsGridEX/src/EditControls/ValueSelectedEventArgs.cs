/*
 * Event data holding one read-only flag, set at construction, that says whether a value was
 * selected.
 */
namespace Janus.Windows.GridEX.EditControls
{
    using System;
    using System.Windows.Forms;

    internal class ValueSelectedEventArgs : EventArgs
    {
        private readonly bool valueSelected;

        internal ValueSelectedEventArgs(bool valueSelected)
        {
            this.valueSelected = valueSelected;
        }

        public bool ValueSelected
        {
            get
            {
                return this.valueSelected;
            }
        }
    }
}
