/*
 * Lets a target work out PanelDropInfo for a panel at a screen point.
 */
#region

using System.Drawing;
using Janus.Windows.UI.Dock.Internal;

#endregion

namespace Janus.Windows.UI.Dock
{
    internal interface IPanelDropTarget
    {
        PanelDropInfo GetDropInfo(UIPanelBase panel, Point screenPoint);
    }
}
