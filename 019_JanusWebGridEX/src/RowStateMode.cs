/*
 * Row state detail, Complete (1) or Lite (2), so zero names no member.
 */
namespace Janus.Web.GridEX
{
	public enum RowStateMode
	{
		Complete = 0x00000001,
		Lite = 0x00000002
	}
}
