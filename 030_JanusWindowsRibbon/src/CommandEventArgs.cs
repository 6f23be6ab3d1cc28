using System;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Provides information about an event that involves a command.
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        private CommandBase _command;

        /// <summary>
        /// Initializes a new instance of the CommandEventArgs class.
        /// </summary>
        /// <param name="command">The <see cref="CommandBase"/> involved in the event.</param>
        public CommandEventArgs(CommandBase command)
        {
            _command = command;
        }

        /// <summary>
        /// The event's <see cref="CommandBase"/>.
        /// </summary>
        public CommandBase Command
        {
            get { return _command; }
        }
    }
}
