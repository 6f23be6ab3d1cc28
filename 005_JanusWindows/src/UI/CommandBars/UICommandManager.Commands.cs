namespace Janus.Windows.UI.CommandBars
{
	// The separator command that the separators of bars and menus are bound to, and the check that a
	// command's name is not taken by another command of the manager.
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
	}
}
