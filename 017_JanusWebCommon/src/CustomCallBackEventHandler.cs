// Handles the CustomCallBack events of the web grid and its edit controls.
namespace Janus.Web.Common
{
	public delegate void CustomCallBackEventHandler(object sender, CustomCallBackEventArgs e);
}
