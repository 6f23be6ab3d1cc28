/*
 * Event data holding one read-only flag, fixed at construction, that says whether a value was
 * selected.
 */
using System;

namespace Janus.Windows.GridEX.EditControls
{
    internal class ValueSelectedEventArgs : EventArgs
    {
        private readonly bool valueSelected;

        internal ValueSelectedEventArgs(bool valueSelected)
        {
            this.valueSelected = valueSelected;
        }

        public bool ValueSelected
        {
            get { return valueSelected; }
        }
    }
}
