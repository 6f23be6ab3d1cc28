using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
    public partial class UICommandBar
    {
        public ImageList ImageList { get; set; }
    }
}
