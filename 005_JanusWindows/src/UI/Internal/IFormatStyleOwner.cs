/*
 * Contract exposing an owning Control and a PropertyChange notification method.
 */
namespace Janus.Windows.UI.Internal
{
    using Janus.Windows.UI;
    using System.Windows.Forms;

    public interface IFormatStyleOwner
    {
        void PropertyChange();

        Control Owner { get; }
    }
}
