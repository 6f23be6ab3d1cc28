/*
 * Contract returning drop information for a panel at a screen point.
 */
using Janus.Windows.UI.Dock.Internal;
using System.Drawing;

namespace Janus.Windows.UI.Dock
{
    internal interface IPanelDropTarget
    {
        PanelDropInfo GetDropInfo(UIPanelBase panel,Point screenPoint);
    }
}
