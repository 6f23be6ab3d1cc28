namespace Janus.Windows.UI.CommandBars
{
	// The separator command that the separators of bars and menus are bound to, the checks that a command's
	// name and a context menu's key are not taken by another of the manager's, the command a shortcut runs,
	// the context menus joining and leaving it and its built-in texts changing.
	public partial class UICommandManager
	{
		private UICommand _separatorCommand;

		internal UICommand GetSeparatorCommand()
		{
			if (_separatorCommand == null)
			{
				_separatorCommand = new UICommand();
				_separatorCommand.CommandType = CommandType.Separator;
				_separatorCommand.CmdManager = this;
			}
			return _separatorCommand;
		}

		internal bool ValidateCommandName(UICommand command, string name)
		{
			return IsNameFree(_commands, command, name);
		}

		private static bool IsNameFree(UICommandCollection commands, UICommand command, string name)
		{
			foreach (UICommand other in commands)
			{
				if (other != command && other.Name == name)
					return false;
				if (other.BaseCommand == null && !IsNameFree(other.Commands, command, name))
					return false;
			}
			return true;
		}
	
		// A context menu's key must be taken by no other context menu of the manager.
		internal bool ValidateKey(UIContextMenu menu, string key)
		{
			foreach (UIContextMenu other in _contextMenus)
			{
				if (other != menu && string.Compare(other.Key, key, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					return false;
			}
			return true;
		}

		// The manager's command that a shortcut runs; null when no command has it.
		internal UICommand GetCommandShortcutAssigned(System.Windows.Forms.Shortcut shortcut)
		{
			foreach (UICommand command in _commands)
			{
				if (command.Shortcut == shortcut)
					return command;
			}
			return null;
		}

		// A context menu put in the manager's collection directly takes the manager as its own; one taken out
		// of it lets the manager go.
		internal void OnContextMenuAdded(UIContextMenu menu)
		{
			if (menu.commandManager == null)
				menu.commandManager = this;
		}

		internal void OnContextMenuRemove(UIContextMenu menu)
		{
			if (menu.commandManager == this)
				menu.commandManager = null;
		}

		// A built-in text changed: the bars show it at once.
		internal void OnBuiltTextChanged()
		{
			InvalidateCommandBars();
		}
}
}
