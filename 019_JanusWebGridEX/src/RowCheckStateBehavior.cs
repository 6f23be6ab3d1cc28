/*
 * Check behavior, individual rows (1) or state that depends on children (2).
 */
namespace Janus.Web.GridEX
{
	public enum RowCheckStateBehavior
	{
		CheckIndividualRows = 0x00000001,
		CheckStateDependsOnChild = 0x00000002
	}
}
