// The designer ExplorerBarContainerControl names in its Designer attribute: lets the
// form designer drop controls into a group's container.
using System.Windows.Forms.Design;

namespace Janus.Windows.ExplorerBar
{
	internal class ContainerDesigner : ScrollableControlDesigner
	{
	}
}
