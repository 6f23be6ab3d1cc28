/*
 * Pairs a command bar with the Order value that CommandBarOrderComparer sorts by.
 */
using System.Security.Permissions;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
	internal class CommandBarOrderEntry
	{
		public UICommandBar CommandBar;
		public int Order;
	}
}
