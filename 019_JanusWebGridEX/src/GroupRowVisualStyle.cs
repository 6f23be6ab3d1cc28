/*
 * Group row styles, Standard (1) or Outlook2003 (2), so zero names no member.
 */
namespace Janus.Web.GridEX
{
	public enum GroupRowVisualStyle
	{
		Standard = 0x00000001,
		Outlook2003 = 0x00000002
	}
}
