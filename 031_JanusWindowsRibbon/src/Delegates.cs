/*
 * Declares four event-handler delegates for command events, each taking the sender and its own
 * argument class.
 */
namespace Janus.Windows.Ribbon
{
    public delegate void CommandCancelEventHandler(object sender, CommandCancelEventArgs e);

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public delegate void CustomizeCommandClickEventHandler(object sender, CustomizeCommandClickEventArgs e);

    public delegate void DropDownClosingEventHandler(object sender, DropDownClosingEventArgs e);
}
