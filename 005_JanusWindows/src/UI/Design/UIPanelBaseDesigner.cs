// The designer of a docking panel or panel group: its place and size come from the panel manager's
// layout, so the form designer shows the panel selected but neither moves nor sizes it.
using System.Windows.Forms.Design;

namespace Janus.Windows.UI.Design
{
	public class UIPanelBaseDesigner : ControlDesigner
	{
		public override SelectionRules SelectionRules
		{
			get
			{
				return SelectionRules.Visible;
			}
		}
	}
}
