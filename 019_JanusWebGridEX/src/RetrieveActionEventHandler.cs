/*
 * Delegate for handlers given the sender and RetrieveActionEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void RetrieveActionEventHandler(object sender, RetrieveActionEventArgs e);
}
