// Written from its callers (the web grid and edit controls' CustomCallBack events), beside CustomCallBackEventArgs.
namespace Janus.Web.Common
{
	public delegate void CustomCallBackEventHandler(object sender, CustomCallBackEventArgs e);
}
