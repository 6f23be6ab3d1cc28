// A panel group's menu of its panels: it takes the Office colour scheme of the panels and opens leftwards from
// the caption's list button, at the caption's right end.
using Janus.Windows.Common;

namespace Janus.Windows.UI.CommandBars
{
	public partial class UIContextMenu
	{
		// Opens the menu leftwards, its right edge at the point it is shown at.
		internal bool cub;

		internal void a(OfficeColorScheme scheme)
		{
			OfficeColorScheme = scheme;
		}
	}
}
