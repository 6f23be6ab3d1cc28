using System.ComponentModel;
using System.Windows.Forms.Design;
using SelectionRules = System.Windows.Forms.Design.SelectionRules;

namespace Janus.Windows.ButtonBar.Design
{
	/// <summary>
	/// Designer for the ButtonBarContainerControl.
	/// </summary>
	public class ContainerDesigner : ParentControlDesigner
	{
		/// <summary>
		/// Designer for the ButtonBarContainerControl.
		/// </summary>
		public ContainerDesigner()
		{
		}
		/// <remarks />
		public override SelectionRules SelectionRules
		{
			get { return (SelectionRules.Visible | SelectionRules.BottomSizeable); }
		}

		/// <remarks />
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			DrawGrid = true;
		}

	}
}
