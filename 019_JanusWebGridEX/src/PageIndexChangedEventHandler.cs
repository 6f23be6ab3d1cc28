/*
 * Page index changed delegate, whose args type is PageChangedEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void PageIndexChangedEventHandler(object sender, PageChangedEventArgs e);
}
