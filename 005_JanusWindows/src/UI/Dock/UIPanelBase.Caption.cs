// What the caption bar (PanelCaption) asks of its panel: the group it is locked in, the task-pane
// selector of an Office task pane, and which pin its auto-hide button shows.
namespace Janus.Windows.UI.Dock
{
	public abstract partial class UIPanelBase
	{
		/// <summary>
		/// True for a member of a static group, whose caption gets a border of its own.
		/// </summary>
		internal bool IsInLockedGroup
		{
			get { return ParentGroup != null && ParentGroup.StaticGroup; }
		}

		/// <summary>
		/// True when the panel's group draws borders round its members, which the caption joins.
		/// </summary>
		internal bool GroupedPanelsShowGroupBorder
		{
			get { return ParentGroup != null && !ParentGroup.NoChildBorders; }
		}

		/// <summary>
		/// A member of an Office task pane shows the selector of the pane's other panels on its caption.
		/// </summary>
		internal bool ShowTabsList
		{
			get { return ParentGroup != null && ParentGroup.GroupStyle == PanelGroupStyle.OfficeTaskPane; }
		}

		// The pin of the auto-hide button (UIPanelManager.GetIcon): lying while the panel auto-hides,
		// standing while it is docked.
		internal int AutoHideOpenIcon
		{
			get { return UIPanelManager.PinLyingIcon; }
		}

		internal int AutoHideCloseIcon
		{
			get { return UIPanelManager.PinStandingIcon; }
		}
	}
}
