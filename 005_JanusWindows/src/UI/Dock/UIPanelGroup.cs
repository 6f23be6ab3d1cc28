// A group of docking panels: no part defines it. Written from its callers (UIPanelBase, AddPanelWizard,
// the group layouts in 036 UIPanelGroup.cs / JNSCG and 004 PanelGroup.Horizontal.cs).
using System;
using System.ComponentModel;

namespace Janus.Windows.UI.Dock
{
	public class UIPanelGroup : UIPanelBase
	{
		private PanelGroupStyle _groupStyle;

		public UIPanelGroup()
		{
		}

		public UIPanelGroup(PanelGroupStyle groupStyle) : this()
		{
			this._groupStyle = groupStyle;
		}
	}
}
