/*
 * Exposes an owning Control and a hook called on property changes.
 */
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.UI.Internal
{
    public interface IFormatStyleOwner
    {
        void PropertyChange();
        Control Owner { get; }
    }
}
