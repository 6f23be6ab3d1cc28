/*
 * Callback type invoked with an ItemChangedEventArgs when an item changes.
 */
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    internal delegate void ItemChangedCallback(ItemChangedEventArgs e);
}
