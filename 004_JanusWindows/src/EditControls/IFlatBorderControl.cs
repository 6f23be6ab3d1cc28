/*
 * Contract supplying a flat border color and a style-change notification.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    internal interface IFlatBorderControl
    {
        Color FlatBorderColor { get; }

        void OnControlStyleChanged();
    }
}
