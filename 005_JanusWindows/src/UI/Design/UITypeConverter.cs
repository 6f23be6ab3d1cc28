using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Janus.Windows.UI.Design
{
	internal class UITypeConverter
	{
		/// <summary>
		/// The window whose controls a designer's control list offers: the root component being
		/// designed when the control is sited, else its outermost parent (null when it has none).
		/// </summary>
		internal static Control FindParentWindow(Control control)
		{
			if (control == null)
				return null;
			if (control.Site != null)
			{
				IDesignerHost host = (IDesignerHost)control.Site.GetService(typeof(IDesignerHost));
				if (host != null && host.RootComponent is Control)
					return (Control)host.RootComponent;
			}
			Control parent = control.Parent;
			while (parent != null && parent.Parent != null)
				parent = parent.Parent;
			return parent;
		}
	}
}
