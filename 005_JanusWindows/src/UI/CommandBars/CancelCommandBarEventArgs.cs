using System;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Contains the event data of a <see ref="UICommandManager.AddingCommandBar"/> and <see ref="UICommandManager.DockStyleChanging"/> events.
	/// </summary>
    public class CancelCommandBarEventArgs : EventArgs
    {
		private UICommandBar commandBar = null;
		/// <summary>
		/// Starts false. A handler sets it to true to stop the operation, and the caller reads it
		/// back once the handlers have run.
		/// </summary>
		private bool cancel = false;

        internal CancelCommandBarEventArgs(UICommandBar commandBar)
        {
            this.commandBar = commandBar;
        }

        /// <summary>
        /// The UICommandBar which has triggered this event.
        /// </summary>
		public UICommandBar CommandBar
        {
            get
            {
                return commandBar;
            }
        }

		/// <summary>
		/// Set or gets the value indicating if the operation on the <see ref="UICommandBar"/> have been canceled.
		/// </summary>
        public bool Cancel
        {
            get
            {
                return cancel;
            }
            set
            {
                cancel = value;
            }
        }

    }
}
