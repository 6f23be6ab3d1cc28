namespace Janus.Windows.UI.CommandBars
{
	// The command's place in the collections that hold it: its index in the collection (the insert
	// position), the position a merge gave it (-1 when it has none), and whether it is the manager's own
	// command or an instance of one.
	public partial class UICommand
	{
		private int _insertPosition = -1;
		private int _position = -1;

		internal int Index
		{
			get { return _position; }
			set { _position = value; }
		}

		internal bool IsValidLocation
		{
			get { return _position != -1; }
		}

		internal int GetInsertPosition() { return _insertPosition; }

		internal void UpdateIndex(int index) { _insertPosition = index; }

		// A command in a bar, menu or context menu that stands for a command of the manager.
		internal bool IsInstanceCommand() { return _currentBoundCommand != null; }

		// A command held in the manager's own collection, which bars and menus bind their commands to.
		internal bool IsCommonCommand
		{
			get { return CmdManager != null; }
		}

		// The command's own key, not the one it takes from its base command.
		internal string GetKeyCommand() { return _key; }
	}
}
