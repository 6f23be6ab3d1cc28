using System;

namespace Janus.Windows.Ribbon
{
    /// <summary>
	/// Provides information about events that relate to <see cref="RibbonTab"/>.
	/// </summary>
    public class TabEventArgs : EventArgs
    {
        private RibbonTab _previousTab;
        private RibbonTab _Tab;

        /// <summary>
        /// Initializes a new instance of the <see cref="TabEventArgs"/> class.
        /// </summary>
        /// <param name="tab">The relevant <see cref="RibbonTab"/>.</param>
        public TabEventArgs(RibbonTab tab)
        {
            _Tab = tab;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TabEventArgs"/> class.
        /// </summary>
        /// <param name="prevTab">The previous <see cref="RibbonTab"/>.</param>
        /// <param name="tab">The relevant <see cref="RibbonTab"/>.</param>
        internal TabEventArgs(RibbonTab prevTab, RibbonTab tab)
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
    }
}
