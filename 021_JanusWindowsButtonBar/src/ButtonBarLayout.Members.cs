// The names under which the ButtonBar and the layout collection reach a layout's owner collection,
// bound control, current flag and safety (a layout that is complete in itself or through its
// parents), passing to the layout's own members, and the accepted flag.

namespace Janus.Windows.ButtonBar
{
	public partial class ButtonBarLayout
	{
		internal bool isAccepted;

		internal bool LockUpdates => this.TopLevelLayout;

		internal ref ButtonBarLayoutCollection CollectionOwner => ref parentLayoutInternal;

		internal ButtonBarLayoutCollection Parent => this.parentLayoutInternal;

		internal ButtonBar BindTo => this.ButtonBarInternal;

		internal bool CurrentLayout => this.isCurrentLayout;

		internal bool Invariant => this.StandAlone;

		internal ButtonBarLayout GetCurrentLayout()
		{
			return this.FindCurrentLayout();
		}

		/// <summary>
		/// Attaches the layout to the ButtonBar that applies it, or detaches it for null.
		/// </summary>
		internal void AcceptButtonBar(ButtonBar buttonBar)
		{
			this.OwnerButtonBar = buttonBar;
			this.isAccepted = buttonBar != null;
		}

		/// <summary>
		/// A copy of the complete layout, merged with its parents when it is incremental.
		/// </summary>
		internal ButtonBarLayout CopyStructure()
		{
			return this.BuildLayout().CloneLayout(false);
		}

		/// <summary>
		/// The layout takes its control from the collection that CollectionOwner set, so nothing
		/// else changes with it.
		/// </summary>
		internal void OnCollectionOwnerChanged()
		{
		}
	}

	public partial class ButtonBarLayoutCollection
	{
		internal ButtonBar ButtonBarInternal => this.Root;

		internal ButtonBarLayout GetDefaultLayout()
		{
			return this.GetCurrentLayout();
		}

		/// <summary>
		/// The layout to make current after a load: the collection's current layout when it is safe
		/// to apply, since the ButtonBar applies only such layouts.
		/// </summary>
		internal ButtonBarLayout AllUsersOnly()
		{
			ButtonBarLayout layout = this.GetCurrentLayout();
			if (layout != null && layout.LockUpdates)
				return layout;
			return null;
		}
	}
}
