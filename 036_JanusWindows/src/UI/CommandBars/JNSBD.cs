/*
 * Carries a command together with its parent command as read-only event data, both fixed when the
 * object is constructed.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;

namespace Janus.Windows.UI.CommandBars
{
    internal class CommandCollectionEventArgs : EventArgs
    {
        private UICommand _command;
        private UICommand _parentCommand;
        /// <summary>
        /// Both arguments are stored exactly as given, with no null check, and the internal
        /// constructor keeps creation within this assembly.
        /// </summary>
        internal CommandCollectionEventArgs(UICommand command, UICommand parentCommand)
        {
            _command = command;
            _parentCommand = parentCommand;
        }
        public UICommand Command
        {
            get { return _command; }
        }
        public UICommand ParentCommand
        {
            get { return _parentCommand; }
        }
    }
}
