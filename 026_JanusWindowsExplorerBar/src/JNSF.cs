// The owner a ControlStyle repaints when the style changes (declared nowhere in the parts); the scroll bar is one.
namespace Janus.Windows.ExplorerBar
{
	internal interface JNSF
	{
		void Invalidate();
	}
}
