/*
 * Contract for an owner that exposes its GridEX and can invalidate its format-style layout.
 */
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Internal
{
    public interface IFormatStyleOwner
    {
        void InvalidateFormatStyleLayout();
        GridEX GridEX { get; }
    }
}
