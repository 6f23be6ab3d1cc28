/*
 * Designer for scrollable container controls. After the base setup, it turns on the design-time
 * grid so the container shows it.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace Janus.Windows.UI.Design
{
	public class ContainerDesigner : System.Windows.Forms.Design.ScrollableControlDesigner
	{
		public ContainerDesigner()
		{
			
		}
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize (component);
			this.DrawGrid=true;
		}
		
	}		
}
