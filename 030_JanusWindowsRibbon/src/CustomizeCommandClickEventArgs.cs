using System;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Provides information about the <see cref="RibbonCustomizeDialog.CustomizeCommandClick"/> event.
    /// </summary>
    public class CustomizeCommandClickEventArgs : EventArgs
    {
        private CustomizeCommandButton _button;
        private bool _doDefaultAction = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizeCommandClickEventArgs"/> class.
        /// </summary>
        /// <param name="button"></param>
        public CustomizeCommandClickEventArgs(CustomizeCommandButton button)
        {
            _button = button;
        }

        /// <summary>
        /// Gets the <see cref="CustomizeCommandButton"/> raising the event.
        /// </summary>
        public CustomizeCommandButton CustomizeCommandButton
        {
            get { return _button; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the default action should be alllowed.
        /// </summary>
        public bool DoDefaultAction
        {
            get { return _doDefaultAction; }
            set { _doDefaultAction = value; }
        }
    }
}
