/*
 * Two group row drawing styles, Standard and Outlook2003, named as declared.
 */
namespace Janus.Windows.GridEX
{
	public enum GroupRowVisualStyle
	{
		Standard,
		Outlook2003
	}
}
