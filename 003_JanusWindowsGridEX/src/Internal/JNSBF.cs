/*
 * Contract that adds and removes JNSAN listeners and starts dragging a LayoutItem from an X and Y
 * offset.
 */
namespace Janus.Windows.GridEX.Internal
{
	/// <exclude />
    internal interface JNSBF
    {
        void AddListener(JNSAN listener);

        void RemoveListener(JNSAN listener);

        void StartDrag(LayoutItem item, int offsetX, int offsetY);
    }
}
