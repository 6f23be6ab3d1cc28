/*
 * Three-state value for the grid: Empty, False, or True.
 */
namespace Janus.Windows.GridEX
{
	public enum TriState
	{
		Empty,
		False,
		True
	}
}
