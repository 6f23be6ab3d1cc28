/*
 * Design-time designer for a container control that lets the user resize it only from its bottom
 * edge and draws the alignment grid on its design surface.
 */
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel;


namespace Janus.Windows.UI.Design
{
	public class CaptionContainerDesigner : ParentControlDesigner
	{
		public override SelectionRules SelectionRules
		{
			get
			{
				return SelectionRules.Visible | SelectionRules.BottomSizeable;
			}
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			this.DrawGrid = true;
		}
	}
}
