/*
 * Bound is 0, so an unset BoundMode field reads as Bound.
 */
namespace Janus.Web.GridEX
{
	public enum BoundMode
	{
		Bound = 0x00000000,
		Unbound = 0x00000001
	}
}
