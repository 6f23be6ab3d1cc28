using System;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Provides information about the <see cref="DropDownCommand.Closing"/> event.
    /// </summary>
    public class DropDownClosingEventArgs : EventArgs
    {
        private DropDownCommand _command;
        private bool _cancel;
        private CommandCloseReason _closeReason;

        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownClosingEventArgs"/> class.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="closeReason"></param>
        public DropDownClosingEventArgs(DropDownCommand command, CommandCloseReason closeReason)
        {
            _command = command;
            _closeReason = closeReason;
        }

        /// <summary>
        /// Gets the <see cref="DropDownCommand"/>.
        /// </summary>
        public DropDownCommand Command
        {
            get { return _command; }
        }

        /// <summary>
        /// Determines if the event will be cancelled or not.
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set
            {
                if (value && CloseReason == CommandCloseReason.AppFocusChange)
                    value = false;
                _cancel = value;
            }
        }

        /// <summary>
        /// Gets a value indicating the reason for closing.
        /// </summary>
        public CommandCloseReason CloseReason
        {
            get { return _closeReason; }
        }
    }
}
