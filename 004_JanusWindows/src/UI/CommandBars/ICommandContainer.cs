/*
 * Contract for a command host: its control, command collection, layout items and selected command.
 */
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.CommandBars
{
    internal interface ICommandContainer
    {
        Control Control { get; }
        UICommandCollection Commands { get; }
        Janus.Windows.UI.Internal.LayoutItemCollection LayoutItems { get; }
        UICommand SelectedCommand { get; set; }
    }
}
