/*
 * Callback type invoked with a ListChangedEventArgs describing a list change.
 */
using System.ComponentModel;

namespace Janus.Windows.EditControls
{
    internal delegate void ListChangedCallback(ListChangedEventArgs e);
}
