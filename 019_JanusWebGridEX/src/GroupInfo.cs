/*
 * Group info choices, None (1), Count (2) or Range (3), so zero is unnamed.
 */
namespace Janus.Web.GridEX
{
	public enum GroupInfo
	{
		None = 0x00000001,
		Count = 0x00000002,
		Range = 0x00000003
	}
}
