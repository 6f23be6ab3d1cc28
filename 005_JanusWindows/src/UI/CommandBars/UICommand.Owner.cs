using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	// As the owner of its sub-commands, a command hands their closing on to the bar, menu or manager that
	// holds it, and answers for accessibility with that container's object; its images come from that
	// container's image lists.
	public partial class UICommand
	{
		void ICommandOwner.OnCommandClosing(CommandClosingEventArgs e)
		{
			if (_owner != null)
				_owner.OnCommandClosing(e);
			else if (CommandManager != null)
				((ICommandOwner)CommandManager).OnCommandClosing(e);
		}

		AccessibleObject ICommandOwner.AccessibilityObject
		{
			get { return _owner != null ? _owner.AccessibilityObject : null; }
		}
	
		// The owner whose image lists the command's images come from: its container, else its manager.
		internal ICommandOwner UICommandBarMain
		{
			get { return _owner != null ? _owner : (ICommandOwner)CommandManager; }
		}
}
}
