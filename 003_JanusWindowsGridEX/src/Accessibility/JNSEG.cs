/*
 * Contract for objects that expose one GridEXColumn through a read-only Column property.
 */
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Accessibility
{
    internal interface JNSEG
    {
        GridEXColumn Column { get;  }
    }
}
