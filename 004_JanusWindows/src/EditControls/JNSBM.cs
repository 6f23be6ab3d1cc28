/*
 * Delegate type for events carrying an EditControlEventArgs from a sender.
 */
namespace Janus.Windows.EditControls
{
    internal delegate void EditControlEventHandler(object sender, EditControlEventArgs e);
}
