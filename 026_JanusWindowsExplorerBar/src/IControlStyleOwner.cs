// The owner a ControlStyle repaints when the style changes; the scroll bar is one.
namespace Janus.Windows.ExplorerBar
{
	internal interface IControlStyleOwner
	{
		void Invalidate();
	}
}
