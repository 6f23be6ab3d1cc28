/*
 * Operation modes, Server (1) or CallBack (2), so zero names no member.
 */
namespace Janus.Web.GridEX
{
	public enum OperationMode
	{
		Server = 0x00000001,
		CallBack = 0x00000002
	}
}
