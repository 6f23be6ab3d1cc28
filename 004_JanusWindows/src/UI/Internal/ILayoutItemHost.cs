/*
 * Contract for a control hosting layout items: runs default actions, repaints rectangles, receives
 * state changes.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Internal
{
    internal interface ILayoutItemHost
    {
        Control ParentControl { get; }

        void DoDefaultAction(LayoutItem item);
        void Invalidate(Rectangle rect);
        void AccessibleStateChanged(LayoutItem item);
    }
}
