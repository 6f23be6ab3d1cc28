/*
 * Declares a Windows Forms parent-control designer that adds nothing to its ParentControlDesigner
 * base.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Janus.Windows.UI.Dock;
namespace Janus.Windows.UI.Design
{
	public class InnerContainerDesigner : ParentControlDesigner
	{
		public InnerContainerDesigner()
		{
		}
	}
}
