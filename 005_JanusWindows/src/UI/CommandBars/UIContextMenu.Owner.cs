using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
	// The context menu takes its Office colours from its command manager and its reading order from the
	// control it is opened for; a command's closing is raised by the manager.
	public partial class UIContextMenu
	{
		OfficeColorScheme IPopupMenuOwner.OfficeColorScheme
		{
			get { return CommandManager != null ? CommandManager.OfficeColorScheme : OfficeColorScheme.Default; }
		}

		Color IPopupMenuOwner.OfficeCustomColor
		{
			get { return CommandManager != null ? CommandManager.OfficeCustomColor : Color.Empty; }
		}

		RightToLeft IPopupMenuOwner.RightToLeft
		{
			get { return sourceControl != null ? sourceControl.RightToLeft : RightToLeft.No; }
		}

		void ICommandOwner.OnCommandClosing(CommandClosingEventArgs e)
		{
			if (CommandManager != null)
				((ICommandOwner)CommandManager).OnCommandClosing(e);
		}

		// The open menu's accessible object; null while the menu is closed.
		AccessibleObject ICommandOwner.AccessibilityObject
		{
			get { return ParentMenu != null ? ParentMenu.AccessibilityObject : null; }
		}
	}
}
