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

		public CommandBarOrderEntry()
		{
		}

		// The rebar keeps each bar's place along its row as such an entry (its BarPosition).
		public CommandBarOrderEntry(UICommandBar bar, int position)
		{
			this.CommandBar = bar;
			this.Order = position;
		}

		public UICommandBar Bar { get { return this.CommandBar; } }
		public int Position { get { return this.Order; } }
	}
}
