using System.Collections;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.CommandBars
{
	// The collection under the names the command bar, the customize form and the context menu use: the manager
	// it answers to (its owner), the bar's original commands that a reset brings back, its commands in order,
	// and the layout entries its commands were read from and are written to.
	public partial class UICommandCollection
	{
		internal PropertyValue ReadLocation;
		internal PropertyValue WriteLocation;

		internal UICommandManager OwnerManager
		{
			get { return this.owner != null ? this.owner.GetCommandManager() : null; }
			set
			{
				// A collection given up by its bar no longer answers to its commands.
				if (value == null)
				{
					foreach (UICommand command in this.List)
						UnsubscribeCommandEvents(command);
				}
				this.owner = value;
			}
		}

		internal UICommandCollection UIElements { get { return this.instanceBackup; } }

		// True while the manager holds its updates back (a layout or a merge is being applied).
		internal bool SuppressUpdate { get { return this.OwnerManager != null && this.OwnerManager.SuspendUpdates; } }

		internal ArrayList dbz() { return new ArrayList(this.InnerList); }

		internal void ResetCommands() { this.SaveInstanceBackup(); }

		// A collection that a bar gives up lets its commands go.
		internal void g() { this.ClearInternal(); }
	}
}
