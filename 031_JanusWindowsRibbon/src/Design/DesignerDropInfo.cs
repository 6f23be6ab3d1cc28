/*
 * Where a command dragged in the designer drops inside a group, a button group or a command box:
 * the mark drawn at Bounds and the place (Index) among the container's items that the command
 * takes. A container that takes no drop at the point answers null.
 */
using System.Drawing;

namespace Janus.Windows.Ribbon.Design
{
    internal class DesignerDropInfo
    {
        public Rectangle Bounds;
        public int Index;
    }
}
