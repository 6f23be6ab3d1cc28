// The Office colours the MDI tabs' menu of open forms is given: they go to the menu's command manager, which the menu
// paints its Office colours from. The open popup, which a drop-down button hit-tests.
using System.Drawing;
using Janus.Windows.Common;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
	public partial class UIContextMenu
	{
		internal OfficeColorScheme OfficeColorScheme
		{
			get { return ((IPopupMenuOwner)this).OfficeColorScheme; }
			set
			{
				if (CommandManager != null)
					CommandManager.OfficeColorScheme = value;
			}
		}

		internal Color OfficeCustomColor
		{
			get { return ((IPopupMenuOwner)this).OfficeCustomColor; }
			set
			{
				if (CommandManager != null)
					CommandManager.OfficeCustomColor = value;
			}
		}

		// A closing popup menu sets the menu's open popup (closing the one before), and hides the infrequent
		// items again.
		internal void a(PopupMenuControl menu) { this.ParentMenu = menu; }
		internal void b(bool showInfrequentItems) { this.ShowInfrequentItems = showInfrequentItems; }

		// The height and width of the control the menu drops down from (a button's drop-down), -1 when it is
		// shown at a point: the menu then opens below the control, or above it when there is more room there.
		internal int cuc = -1;
		internal int cud = -1;

		internal PopupMenuControl s()
		{
			return ParentMenu;
		}
	}
}
