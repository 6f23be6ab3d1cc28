/*
 * Panel subclass of UIPanelBase, adding only a public parameterless constructor.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.UI.Dock {
	public class TabSeparator : UIPanelBase {
		public TabSeparator() {}
	}
}
