// A group of tabbed MDI child forms: no part defines it. Written from its callers (UIMdiTabGroupManager,
// JNSBE, UISplitterMdi, the painters, MdiTabGroupAccessibleObject).
using System;
using System.Windows.Forms;
using Janus.Windows.UI.Dock.Internal;

namespace Janus.Windows.UI.Dock
{
	public class UIMdiTabGroup : Control
	{
		private UIMdiTabGroupManager _manager;

		internal UIMdiTabGroup(UIMdiTabGroupManager manager)
		{
			this._manager = manager;
		}
	}
}
