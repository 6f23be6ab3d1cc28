// CommandBarDesigner.OnActiveDesignerChanged of 036 Design/CommandBarDesigner.cs as the first commit holds it: no
// event is given this handler, so nothing calls it.
// The project leaves this file out of the build.
using System.ComponentModel.Design;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Design
{
	public partial class CommandBarDesigner
	{
		  private void OnActiveDesignerChanged(object s, ActiveDesignerEventArgs e)
		  {
               if (this.Control != null)
			   {
                     UICommandBar bar = (UICommandBar) this.Control;
				     if (bar.DesignerActionList != null)
				     {
					   bar.DesignerActionList.Reset();
				     }
			   }
		  }
	}
}
