/*
 * Carries the dock styles before and after a pending toolbar move, plus a cancel flag. The
 * internal constructor means only the library's own code creates it. Handlers can read both styles
 * but can change only Cancel.
 */
using System;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Represent the Event Args for the DockStyleChanging event.
    /// </summary>
    public class DockStyleCancelEventArgs: System.EventArgs
    {
        private BarsDockStyle _previousDockStyle;
        private BarsDockStyle _dockStyle;
        /// <summary>
        /// Starts false, so the transition goes ahead unless some handler sets it to true.
        /// </summary>
        private bool _cancel = false;

        /// <summary>
        /// Initialize a new instance of DockStyleCancelEventArgs
        /// </summary>
        /// <param name="prevDockStyle">Docks Style that corresponds to the current bar.</param>
        /// <param name="dockStyle">Docks Style to which the bar will transition.</param>
        internal DockStyleCancelEventArgs(BarsDockStyle prevDockStyle, BarsDockStyle dockStyle)
        {
            // Both styles are fixed here and have no setters, so a handler cannot redirect the
            // move to another style, only cancel it.
            this._previousDockStyle = prevDockStyle;
            this._dockStyle = dockStyle;
        }

        /// <summary>
        /// Gets the Docks style that corresponds to the current bar.
        /// </summary>
        public BarsDockStyle PreviousDockStyle
        {
            get { return _previousDockStyle; }
        }

        /// <summary>
        /// Gets the Docks style to which the bar will transition.
        /// </summary>
        public BarsDockStyle DockStyle
        {
            get { return _dockStyle; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the transition should be cancelled.
        /// </summary>
        /// <value>true if cancel the transition i.e., the changes are ignored; otherwise false.</value>
        public bool Cancel
        {
            get { return _cancel; }
            // A plain setter with no checks, so a later write replaces any earlier one.
            set { _cancel = value; }
        }
    }
}
