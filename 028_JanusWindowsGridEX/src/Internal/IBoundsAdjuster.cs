/*
 * Contract for objects that take a rectangle and return an adjusted rectangle.
 */
using System.Drawing;

namespace Janus.Windows.GridEX.Internal {
    internal interface IBoundsAdjuster {
        Rectangle AdjustBounds(Rectangle bounds);
    }
}
