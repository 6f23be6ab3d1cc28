/*
 * Kinds of group list change, Add, Remove or Move, valued 1 to 3.
 */
namespace Janus.Web.GridEX
{
	public enum GroupChangeAction
	{
		Add = 0x00000001,
		Remove = 0x00000002,
		Move = 0x00000003
	}
}
