/*
 * Page index changing delegate, whose args type is PageChangingEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void PageIndexChangingEventHandler(object sender, PageChangingEventArgs e);
}
