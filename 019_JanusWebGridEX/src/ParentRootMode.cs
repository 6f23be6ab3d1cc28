/*
 * Root marking choices UseParentRootValue, NullValue and SelfReferencingNode, valued 1 to 3.
 */
namespace Janus.Web.GridEX
{
	public enum ParentRootMode
	{
		UseParentRootValue = 0x00000001,
		NullValue = 0x00000002,
		SelfReferencingNode = 0x00000003
	}
}
