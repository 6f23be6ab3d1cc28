// The grid's host interface: controls attached to the grid (JNSK) register for refreshes, and a layout
// item can start a drag on it.
namespace Janus.Windows.GridEX.Internal
{
	internal interface JNSAD
	{
		void AddListener(JNSK listener);

		void RemoveListener(JNSK listener);

		void StartDrag(LayoutItem item, int offsetX, int offsetY);
	}

	// A control attached to a grid (the field chooser is one); the grid refreshes it when it repaints.
	internal interface JNSK
	{
		void Refresh();
	}
}
