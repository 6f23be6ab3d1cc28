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

        internal PanelDropInfo()
        {
            TargetBounds = Rectangle.Empty;
            State = PanelDockState.Docked;
            PanelSourceVisibility = true;
        }
    }
}
