/*
 * Declares the handler signature for edit events, taking a sender and EditEventArgs.
 */
namespace Janus.Windows.EditControls
{
    internal delegate void EditEventHandler(object sender, EditEventArgs e);
}
