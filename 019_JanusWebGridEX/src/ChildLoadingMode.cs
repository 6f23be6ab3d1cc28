/*
 * Child loading choices, OnDemand (1) or OnPageLoad (2), so zero is unnamed.
 */
namespace Janus.Web.GridEX
{
	public enum ChildLoadingMode
	{
		OnDemand = 0x00000001,
		OnPageLoad = 0x00000002
	}
}
