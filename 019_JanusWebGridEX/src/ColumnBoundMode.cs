/*
 * Column binding modes where Bound is 0, so it is the unset default.
 */
namespace Janus.Web.GridEX
{
	public enum ColumnBoundMode
	{
		Bound = 0x00000000,
		UnboundFetch = 0x00000001,
		Unbound = 0x00000002
	}
}
