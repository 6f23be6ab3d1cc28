using System;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Contains the event data of a CommandBarRemoved and CommandBarAdded events.
	/// </summary>
    public class CommandBarEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the bar that was added or removed, set only by the constructor.
        /// </summary>
        private UICommandBar commandBar = null;

        internal CommandBarEventArgs(UICommandBar commandBar)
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
    }
}
