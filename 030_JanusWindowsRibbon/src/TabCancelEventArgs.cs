using System;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Provides information about events that relate to <see cref="RibbonTab"/> and can be cancelled.
    /// </summary>
    public class TabCancelEventArgs : EventArgs
    {
        private RibbonTab _previousTab;
        private RibbonTab _Tab;
        private bool _Cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="TabCancelEventArgs"/> class.
        /// </summary>
        /// <param name="prevTab">The previous <see cref="RibbonTab"/>.</param>
        /// <param name="tab">The relevant <see cref="RibbonTab"/>.</param>
        internal TabCancelEventArgs(RibbonTab prevTab, RibbonTab tab)
        {
            _previousTab = prevTab;
            _Tab = tab;
        }

        /// <summary>
        /// Gets the previous <see cref="RibbonTab"/>.
        /// </summary>
        public RibbonTab PreviousTab
        {
            get { return _previousTab; }
        }

        /// <summary>
        /// Gets the relevant <see cref="RibbonTab"/>.
        /// </summary>
        public RibbonTab Tab
        {
            get { return _Tab; }
        }

        /// <summary>
        /// Determines if the event will be cancelled or not.
        /// </summary>
        public bool Cancel
        {
            get { return _Cancel; }
            set { _Cancel = value; }
        }
    }
}
