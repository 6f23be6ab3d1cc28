/*
 * New row placement choices, Default, TopRow or BottomRow, valued 1 to 3.
 */
namespace Janus.Web.GridEX
{
	public enum NewRowPosition
	{
		Default = 0x00000001,
		TopRow = 0x00000002,
		BottomRow = 0x00000003
	}
}
