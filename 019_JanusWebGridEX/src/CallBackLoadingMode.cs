/*
 * Two callback loading choices, valued 1 and 2, so zero names no member.
 */
namespace Janus.Web.GridEX
{
	public enum CallBackLoadingMode
	{
		OnPageLoad = 0x00000001,
		OnBrowserLoad = 0x00000002
	}
}
