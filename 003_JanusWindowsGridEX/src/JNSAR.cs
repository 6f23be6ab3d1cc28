/*
 * Contract with a drop-list-hide callback taking a cancel flag, an AccessibleObject and
 * OnComputeRows.
 */
using System.Windows.Forms;

using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
    internal interface JNSAR
    {
        void OnDropListHide(bool cancel);

        AccessibleObject AccessibleObject { get; }

        void OnComputeRows();
    }
}
