/*
 * Wash color source: System, or UseWashColor for an explicit color.
 */
namespace Janus.Windows.GridEX
{
	public enum WashMode
	{
		System,
		UseWashColor
	}
}
