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

		internal JNSCT s()
		{
			return ParentMenu;
		}
	}
}
