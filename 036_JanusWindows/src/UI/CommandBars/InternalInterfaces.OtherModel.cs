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
