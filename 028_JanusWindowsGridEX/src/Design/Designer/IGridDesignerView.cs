/*
 * Designer view contract: takes a grid and reports value and selection changes.
 */
using System;

namespace Janus.Windows.GridEX.Design.Designer {
    internal interface IGridDesignerView {
        GridEX Grid { set; }
        event EventHandler ValueChanged;
        event EventHandler SelectionChanged;
    }
}
