// Where a dragged panel would go, as the manager works it out from the cursor: docked to a side of the
// container, floating at the cursor, or added to a tab group. c is the outline shown while dragging and
// h the outline of the new tab (screen coordinates); i tells whether the panel may be dropped there.
using System.Drawing;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class Janusd
	{
		internal bool i;
		internal Rectangle c;
		internal Rectangle h;
		internal PanelDockState DockState = PanelDockState.Docked;
		internal PanelDockStyle DockStyle = PanelDockStyle.Left;
		internal UIPanelGroup Group;
	}
}
