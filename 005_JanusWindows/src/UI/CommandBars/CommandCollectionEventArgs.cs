// Written to fill a gap: the data of the internal CommandAdded/CommandRemoved notifications, as UICommandCollection
// raises them (the command and the command that owns the collection, null at the top level).
using System;

namespace Janus.Windows.UI.CommandBars
{
	internal class CommandCollectionEventArgs : EventArgs
	{
		private UICommand _command;
		private UICommand _parentCommand;

		internal CommandCollectionEventArgs(UICommand command, UICommand parentCommand)
		{
			_command = command;
			_parentCommand = parentCommand;
		}

		/// <summary>
		/// Gets the command that was added or removed.
		/// </summary>
		public UICommand Command
		{
			get { return _command; }
		}

		/// <summary>
		/// Gets the command whose child collection changed, or null for a manager's or bar's collection.
		/// </summary>
		public UICommand ParentCommand
		{
			get { return _parentCommand; }
		}
	}
}
