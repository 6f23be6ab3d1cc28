// The owner interface that ExplorerBar, ExplorerBarGroup and ExplorerBarItem implement (declared nowhere in the
// parts): the same thing as IExplorerBarOwner, and ExplorerBarElement is the name ExplorerBarFormatStyle gives it.
namespace Janus.Windows.ExplorerBar
{
	internal interface ExplorerBarElement : IExplorerBarOwner
	{
	}

	internal interface JNSD : ExplorerBarElement
	{
	}
}
