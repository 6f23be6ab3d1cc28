using System;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Provides data for a <see ref="UICommand.AddingRemovableItem"/> and <see ref="UICommand.RemovedItem"/>
	/// </summary>
    public class CommandEventArgs : EventArgs
    {
		/// <summary>
		/// Holds the command the event refers to, set once in the constructor.
		/// </summary>
		UICommand command = null;

		/// <summary>
		/// Create a new instance of the <see ref="CommandEventArgs"/>
		/// </summary>
		/// <param name="command">The <see ref="UICommand"/> which have been involved with the event.</param>
		public CommandEventArgs(UICommand command)
        {
            this.command = command;
        }

		/// <summary>
		/// The <see ref="UICommand"/> which have been involved with the event.
		/// </summary>
        public UICommand Command
        {
            get
            {
                return command;
            }
        }
    }
}
