// ICommandBarContainer of 036 CommandBars/InternalInterfaces.cs as the first commit holds it: a container of a bar's
// commands whose LayoutItems are a RowsCollection that no part defines; nothing implements or uses it.
// The project leaves this file out of the build.
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
    internal interface ICommandBarContainer
    {
        UICommand SelectedCommand { get;set;}
        UICommandCollection Commands { get;}
        Control Control { get;}
        Janus.Windows.UI.Internal.RowsCollection LayoutItems { get;}
    }
}
