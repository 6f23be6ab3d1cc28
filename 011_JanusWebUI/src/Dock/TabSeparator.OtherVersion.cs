/*
 * Declares a panel type that adds nothing to UIPanelBase except a public parameterless
 * constructor.
 */
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

namespace Janus.Web.UI.Dock
{
    public class TabSeparator : UIPanelBase
    {
        public TabSeparator():base()
        {
        }
	}
}
