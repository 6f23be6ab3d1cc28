/*
 * Contract for a designer item editor: it receives an item and an image, and signals value
 * changes, image changes and closing.
 */
using System;
using System.Drawing;

namespace Janus.Windows.GridEX.Design.Designer {
    internal interface IDesignerItemEditor {
        object Item { set; }
        bool Supports(DesignerItemFeatures features);
        Image Image { set; }
        event EventHandler ValueChanged;
        event EventHandler ImageChanged;
        event EventHandler Closed;
    }
}
