// PopupMenuControl's explicit ICommandDropTarget.LayoutItems (PopupMenuControl.cs) as the first commit holds it: a member of a drop-container contract that
// the kept ICommandDropTarget does not have (the command bar gives it another type); nothing calls it. The project leaves this
// file out of the build.
namespace Janus.Windows.UI.Internal
{
	internal partial class PopupMenuControl
	{
		ControlItemCollection Janus.Windows.UI.CommandBars.ICommandDropTarget.LayoutItems
		{
			get
			{
				return byn;
			}
		}
	}
}
