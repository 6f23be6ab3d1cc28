using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    /// <summary>
    /// Represents a method that will handle the TabCancelEventArgs event.
    /// </summary>
    public delegate void TabCancelEventHandler(object sender, TabCancelEventArgs e);

    /// <summary>
    /// Represents a method that will handle the TabEventArgs event.
    /// </summary>
    public delegate void TabEventHandler(object sender, TabEventArgs e);
}
