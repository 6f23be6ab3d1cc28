using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Janus.Windows.Common.Design;


namespace Janus.Windows.Common
{
    /// <summary>
    /// Represents the arguments passed to the <see cref="ToolTip.Popup"/> event.
    /// </summary>
    public delegate void ToolTipPopUpEventHandler(object sender, ToolTipPopUpEventArgs e);
}
