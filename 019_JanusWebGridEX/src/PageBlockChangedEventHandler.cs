/*
 * Page block changed delegate, taking BlockChangedEventArgs without the Page prefix.
 */
namespace Janus.Web.GridEX
{
	public delegate void PageBlockChangedEventHandler(object sender, BlockChangedEventArgs e);
}
