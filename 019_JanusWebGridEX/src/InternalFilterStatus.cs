/*
 * Internal filter state where NotSet (1) differs from NoFiltered (3).
 */
namespace Janus.Web.GridEX
{
	internal enum InternalFilterStatus
	{
		NotSet = 0x00000001,
		Filtered = 0x00000002,
		NoFiltered = 0x00000003
	}
}
