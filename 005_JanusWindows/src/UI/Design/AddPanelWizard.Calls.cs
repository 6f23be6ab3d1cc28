// The wizard's dialog under the name the designer's collection page (Janusf) calls.
namespace Janus.Windows.UI.Design
{
	using Janus.Windows.UI.Dock;

	public partial class AddPanelWizard
	{
		internal UIPanelBase a(UIPanelManager panelManager, bool displayOptionAddDynamicPanel)
		{
			return ShowDialog(panelManager, displayOptionAddDynamicPanel);
		}
	}
}
