// The names under which ButtonBar's slices, the group collection and the designers reach a group's
// collection, index, state and header bounds, passing to the group's own fields and members.
using System.Drawing;

namespace Janus.Windows.ButtonBar
{
	public partial class ButtonBarGroup
	{
		internal ref ButtonBarGroupCollection Collection => ref collection;
		internal ref int collectionIndex => ref index;
		internal int similarGroupIndex => index;
		internal int GroupIndex => index;
		internal ItemState groupState => state;
		internal ItemState _suggestedItemState => state;
		internal bool IsContainer => isContainer;

		internal void SetBounds(Rectangle bounds)
		{
			this.HeaderRectangle = bounds;
		}

		internal Rectangle GetHeaderBounds()
		{
			return this.headerBounds;
		}

		internal Rectangle GetBounds()
		{
			return this.headerBounds;
		}

		internal void SetIsSelected(bool value)
		{
			this.SetSelected(value);
		}

		/// <summary>
		/// An item's value changed: the items of the selected group are laid out again.
		/// </summary>
		internal void OnValueItemChanged()
		{
			this.RefreshIfSelected();
		}

		internal void OnValuesChanged()
		{
			this.RefreshItems();
		}
	}

	public partial class ButtonBarGroupCollection
	{
		/// <summary>
		/// Cleared by the drop code while it moves a group, and set again afterwards; while it is
		/// cleared, removing the selected group leaves the selection as it is.
		/// </summary>
		internal bool RaiseSelectedIndexChanged = true;

		/// <summary>
		/// The selected group changed: everything is laid out again.
		/// </summary>
		internal void OnSelectedGroupChanged()
		{
			if (this.buttonBar != null)
				this.buttonBar.ResetLayout(false);
		}

		/// <summary>
		/// The items of the selected group are laid out again.
		/// </summary>
		internal void RelayoutSelectedItems()
		{
			if (this.buttonBar != null)
				this.buttonBar.RelayoutItems();
		}

		/// <summary>
		/// The group headers are laid out again.
		/// </summary>
		internal void RelayoutHeaders()
		{
			if (this.buttonBar != null)
				this.buttonBar.ResetLayout(false);
		}
	}

	public partial class ButtonBarItemCollection
	{
		internal ButtonBarGroup Group => group;
		internal ButtonBarGroup Owner => group;

		internal void SetItemsLayout()
		{
			if (this.group != null)
				this.group.RefreshItems();
		}

		internal void ToggleItems()
		{
			if (this.group != null)
				this.group.RefreshItems();
		}
	}

	public partial class ButtonBarContainerControl
	{
		internal ref ButtonBar parentBar => ref buttonBar;
		internal ref ButtonBarGroup group => ref buttonBarGroup;
	}
}
