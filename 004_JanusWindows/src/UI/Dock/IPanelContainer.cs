/*
 * Contract for a dock panel container, with a bool-returning hook and a void hook for each add,
 * remove and move. It also exposes its panels, manager, id and panel info per dock state.
 */
using System;
using System.Windows.Forms;


namespace Janus.Windows.UI.Dock
{
    internal interface IPanelContainer
    {
        bool OnPanelAdd(UIPanelBase panel, int index);
        void OnPanelAdded(UIPanelBase panel);
        bool OnPanelRemove(UIPanelBase panel);
        void OnPanelRemoved(UIPanelBase panel);
        bool OnPanelMove(UIPanelBase panel, int index);
        void OnPanelMoved(UIPanelBase panel);
        void InvalidateLayout();
        UIPanelManager PanelManager { get; }
        UIPanelCollection Panels { get; }
        Guid Id { get; }
        Janus.Windows.UI.Dock.Internal.PanelInfo GetPanelInfo(PanelDockState dockState);
    }
}
