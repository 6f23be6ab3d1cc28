using System;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Provides information about an event that involves a <see cref="CommandBase"/>.
    /// </summary>
    public class CommandCancelEventArgs : EventArgs
    {
        private CommandBase _command;
        private bool _cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandCancelEventArgs"/> class.
        /// </summary>
        /// <param name="command">The <see cref="CommandBase"/> involved in the event.</param>
        public CommandCancelEventArgs(CommandBase command)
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

        /// <summary>
        /// Determines if the event will be cancelled or not.
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }
}
