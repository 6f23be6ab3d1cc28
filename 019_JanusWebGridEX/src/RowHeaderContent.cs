/*
 * Row header content, Default, text, position or index, valued 1 to 4.
 */
namespace Janus.Web.GridEX
{
	public enum RowHeaderContent
	{
		Default = 0x00000001,
		RowHeaderText = 0x00000002,
		RowPosition = 0x00000003,
		RowIndex = 0x00000004
	}
}
