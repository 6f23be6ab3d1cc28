using System;
using System.Drawing.Design;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Dock
{
    /// <summary>
    /// Class PanelActionEventArgs
    /// </summary>
    public class PanelActionEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly, so the panel reported to handlers cannot change after the arguments are
        /// created.
        /// </summary>
        private readonly UIPanelBase _panel;
        /// <summary>
        /// Internal, so only this assembly raises panel action events; the panel is stored without
        /// a null check.
        /// </summary>
        internal PanelActionEventArgs(UIPanelBase panel)
        {
            _panel = panel;
        }
        /// <summary>
        /// Gets the panel.
        /// </summary>
        /// <value>The panel.</value>
        public UIPanelBase Panel
        {
            get { return _panel; }
        }
    }
}
