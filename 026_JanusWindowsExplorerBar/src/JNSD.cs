// The owner interface that ExplorerBar, ExplorerBarGroup and ExplorerBarItem implement:
// the same thing as IExplorerBarOwner, and ExplorerBarElement is the name ExplorerBarFormatStyle gives it.
namespace Janus.Windows.ExplorerBar
{
	internal interface ExplorerBarElement : IExplorerBarOwner
	{
	}

	internal interface JNSD : ExplorerBarElement
	{
	}
}
