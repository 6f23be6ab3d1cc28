/*
 * Internal comparison modes, by cell (1), position (2) or group (3).
 */
namespace Janus.Web.GridEX
{
	internal enum RowModeComparer
	{
		ByCell = 0x00000001,
		ByPosition = 0x00000002,
		ByGroup = 0x00000003
	}
}
