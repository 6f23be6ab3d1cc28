/*
 * Which scroll bars show: None, Automatic, Vertical, Horizontal, or Both.
 */
namespace Janus.Windows.GridEX
{
	public enum ScrollBars
	{
		None,
		Automatic,
		Vertical,
		Horizontal,
		Both
	}
}
