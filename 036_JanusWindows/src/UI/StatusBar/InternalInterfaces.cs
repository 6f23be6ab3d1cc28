using System.ComponentModel.Design;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.UI.StatusBar
{
    /// <summary>
    /// Represents a method that will handle the StatusBarEvent event.
    /// </summary>
    public delegate void StatusBarEventHandler(object sender, StatusBarEventArgs e);

}
