/*
 * Listener contract with one Refresh call; JNSBF registers and removes such listeners.
 */
namespace Janus.Windows.GridEX.Internal
{
    /// <exclude />
    internal interface JNSAN
    {
        void Refresh();
    }
}
