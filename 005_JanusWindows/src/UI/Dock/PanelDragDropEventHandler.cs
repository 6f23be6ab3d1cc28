/*
 * Handler signature taking the sender and a PanelDragDropEventArgs.
 */
namespace Janus.Windows.UI.Dock
{
    public delegate void PanelDragDropEventHandler(object sender, PanelDragDropEventArgs e);
}
