// What the tile layout (TilesPanelGroupLayout) asks of a panel and of its group: the panel's share of the tiles, its
// place in its group, and whether the group is the top of a floating window.
namespace Janus.Windows.UI.Dock
{
	public abstract partial class UIPanelBase
	{
		private int _tileSize;

		/// <summary>
		/// The panel's width (side-by-side tiles) or height (stacked tiles) among its group's tiles.
		/// </summary>
		internal int TileSize
		{
			get { return _tileSize; }
			set { _tileSize = value; }
		}

		/// <summary>
		/// The panel's index in its group's panels; -1 outside a group.
		/// </summary>
		internal int DockIndex
		{
			get { return ParentGroup != null ? ParentGroup.Panels.IndexOf(this) : -1; }
		}

		/// <summary>
		/// True for a panel that floats in a window of its own, not inside a group.
		/// </summary>
		internal bool IsRootFloatingWindow
		{
			get { return ParentGroup == null && DockState == PanelDockState.Floating; }
		}
	}
}
