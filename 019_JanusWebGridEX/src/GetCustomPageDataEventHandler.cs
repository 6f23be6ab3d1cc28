/*
 * Delegate for handlers given the raising sender and GetCustomPageDataEventArgs.
 */
namespace Janus.Web.GridEX
{
	public delegate void GetCustomPageDataEventHandler(object sender, GetCustomPageDataEventArgs e);
}
