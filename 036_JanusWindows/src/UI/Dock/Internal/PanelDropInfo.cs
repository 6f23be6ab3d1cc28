using System.Drawing;

namespace Janus.Windows.UI.Dock.Internal
{
    public class PanelDropInfo
    {
        internal PanelDockState State;
        internal UIPanelBase PanelSource;
        internal Rectangle PanelBoundsSource;
        internal PanelDockStyle DockStyle;
        internal PanelGroupStyle GroupStyle;
        internal int AutoHideAlign;
        internal bool AutoHide;
        internal Rectangle TargetBounds;
        internal bool PanelSourceVisibility;
        // A drop on the edge of a panel, which splits it into tiles: the panel, its dock style and
        // state before the drop, the side (0 before, 1 after) and the preview in screen coordinates.
        internal UIPanelBase Panel;
        internal PanelDockStyle PreviousDockStyle;
        internal PanelDockState PreviousState;
        internal int Order;
        internal bool TransparentTabGroupDrop;
        internal Rectangle TransparentTabGroupDropRectangle;
        // A drop on a group's tab strip: the group and its bounds, the place among its tabs, and
        // how the dropped panel joins (as a tab, or a new group of tiles).
        internal PanelGroupStyle Orientation;
        internal bool CreateNewGroup;
        internal UIPanelGroup TargetGroup;
        internal Rectangle TargetGroupBounds;
        internal int TargetIndex;
        // Where the dropped panel goes among a navigator group's buttons: a line, in screen coordinates.
        internal Rectangle DropRectangle;

        internal PanelDropInfo()
        {
            TargetBounds = Rectangle.Empty;
            State = PanelDockState.Docked;
            PanelSourceVisibility = true;
        }
    }
}
