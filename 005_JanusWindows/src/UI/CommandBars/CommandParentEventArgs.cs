/*
 * Internal event data that pairs a command with a parent command; both are fixed at construction
 * and exposed read-only.
 */
using System;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.CommandBars
{
    internal class CommandParentEventArgs : System.EventArgs
    {
        private UICommand command = null;
        private UICommand parentCommand = null;
        /// <summary>
        /// Either argument is stored as given, null included.
        /// </summary>
        internal CommandParentEventArgs(UICommand command, UICommand parentCommand)
        {
            this.command = command;
            this.parentCommand = parentCommand;
        }

        public UICommand Command
        {
            get { return command; }
        }

        public UICommand ParentCommand
        {
            get { return parentCommand; }
        }


    }
}
