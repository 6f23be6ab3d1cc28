/*
 * Creates a JNSB for the manager and gives it a Standard-style JNSCE renderer using the manager's
 * Office 2007 colours.
 */
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Dock
{
    internal class JNSBW : JNSB
    {
		internal JNSBW(UIPanelManager manager)
			: base(manager, false)
		{
			TabRenderer = new JNSCE(PanelVisualStyle.Standard, true, ca, manager.Office2007ColorScheme, manager.Office2007CustomColor);
		}
    }
}
