/*
 * Which grid lines are drawn, from None to Both or RowOutline.
 */
namespace Janus.Windows.GridEX
{
	public enum GridLines
	{
		Default,
		None,
		Vertical,
		Horizontal,
		Both,
		RowOutline
	}
}
