/*
 * Delegate for handlers given the raising sender and GetCustomPagesEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void GetCustomPagesEventHandler(object sender, GetCustomPagesEventArgs e);
}
