// The grid's host interface: controls attached to the grid (IGridEXListener) register for refreshes, and a layout
// item can start a drag on it.
namespace Janus.Windows.GridEX.Internal
{
	internal interface IGridEXHost
	{
		void AddListener(IGridEXListener listener);

		void RemoveListener(IGridEXListener listener);

		void StartDrag(LayoutItem item, int offsetX, int offsetY);
	}

	// A control attached to a grid (the field chooser is one); the grid refreshes it when it repaints.
	internal interface IGridEXListener
	{
		void Refresh();
	}
}
