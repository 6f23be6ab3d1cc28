/*
 * Control look choices: Default, Standard, or Office2003, named as declared.
 */
namespace Janus.Windows.GridEX
{
	public enum VisualStyle
	{
		Default,
		Standard,
		Office2003
	}
}
