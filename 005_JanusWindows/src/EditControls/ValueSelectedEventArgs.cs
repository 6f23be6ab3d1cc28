/*
 * Carries a single flag, set once by the internal constructor and read-only afterward, which
 * handlers read through ValueSelected.
 */
namespace Janus.Windows.EditControls
{
    using System;

    internal class ValueSelectedEventArgs : EventArgs
    {
        private readonly bool _valueSelected;

        internal ValueSelectedEventArgs(bool valueSelected)
        {
            _valueSelected = valueSelected;
        }

        public bool ValueSelected
        {
            get { return _valueSelected; }
        }
    }
}
