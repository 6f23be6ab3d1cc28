/*
 * Delegate for handlers given the sender and RetrieveActionCancelEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void RetrieveActionCancelEventHandler(object sender, RetrieveActionCancelEventArgs e);
}
