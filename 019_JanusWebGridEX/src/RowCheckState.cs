/*
 * Row check states 1 to 3, with Mixed beyond plain checked and unchecked.
 */
namespace Janus.Web.GridEX
{
	public enum RowCheckState
	{
		Checked = 0x00000001,
		Unchecked = 0x00000002,
		Mixed = 0x00000003
	}
}
