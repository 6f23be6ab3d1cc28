/*
 * Text alignment choices for the grid: Empty, Near, Center and Far.
 */
namespace Janus.Windows.GridEX
{
	public enum TextAlignment
	{
		Empty,
		Near,
		Center,
		Far
	}
}
