/*
 * Delegate for handlers given the sender and ParseEditValueEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void ParseEditValueEventHandler(object sender, ParseEditValueEventArgs e);
}
