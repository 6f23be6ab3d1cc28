/*
 * Enter key choices where None is 3, after NextRow (1) and NextCell (2).
 */
namespace Janus.Web.GridEX
{
	public enum EnterKeyBehavior
	{
		NextRow = 0x00000001,
		NextCell = 0x00000002,
		None = 0x00000003
	}
}
