// The Office colours the MDI tabs' menu of open forms is given: they go to the menu's command manager, which the menu
// paints its Office colours from; a panel group's menu of its panels likewise, opened leftwards from its caption's
// list button; a button's drop-down menu stays on screen beside the button. The open popup, which a drop-down button
// hit-tests.
using System.Drawing;
using Janus.Windows.Common;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
	public partial class UIContextMenu
	{
		internal OfficeColorScheme OfficeColorScheme
		{
			get { return ((JNSK)this).OfficeColorScheme; }
			set
			{
				if (CommandManager != null)
					CommandManager.OfficeColorScheme = value;
			}
		}

		internal Color OfficeCustomColor
		{
			get { return ((JNSK)this).OfficeCustomColor; }
			set
			{
				if (CommandManager != null)
					CommandManager.OfficeCustomColor = value;
			}
		}

		// Opens the menu leftwards, its right edge at the point it is shown at (a panel caption's
		// list button, at the caption's right end).
		internal bool cub;

		// The height and width of the control the menu drops from while it is shown; -1 otherwise.
		internal int cuc = -1;
		internal int cud = -1;

		// The Office colour scheme of the panels whose menu this is.
		internal void a(OfficeColorScheme scheme)
		{
			OfficeColorScheme = scheme;
		}

		internal JNSCT s()
		{
			return ParentMenu;
		}
	}
}
