/*
 * Delegate for handlers given GetNewRowEventArgs, whose NewRow they can set.
 */
namespace Janus.Web.GridEX
{
	public delegate void GetNewRowEventHandler(object sender, GetNewRowEventArgs e);
}
