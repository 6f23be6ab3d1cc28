/*
 * Header selector scope, all rows (1) or only the page (2).
 */
namespace Janus.Web.GridEX
{
	public enum HeaderSelectorMode
	{
		SelectAllRows = 0x00000001,
		SelectPage = 0x00000002
	}
}
