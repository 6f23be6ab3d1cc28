// What the caption bar (PanelCaption) asks of its panel: the group it is locked in, the task-pane
// selector of an Office task pane, its drag grip and caption host, and which pin its auto-hide button shows.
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

		/// <summary>
		/// A member of an Office task pane, whose caption is the selector of the pane's panels, shows a
		/// grip before the selector while the pane may be dragged.
		/// </summary>
		internal bool ShowDragHandle
		{
			get { return ShowTabsList && ParentGroup.OkToDrag(); }
		}

		/// <summary>
		/// The control that hosts controls on the panel's caption, if one does; it is repainted with
		/// the caption's buttons.
		/// </summary>
		internal System.Windows.Forms.Control ContainerCaptionControl { get; set; }

		// The Office colour scheme the panel paints with, which the menus it opens take.
		internal Janus.Windows.Common.OfficeColorScheme c()
		{
			return PanelManager != null ? PanelManager.OfficeColorScheme : Janus.Windows.Common.OfficeColorScheme.Default;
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
