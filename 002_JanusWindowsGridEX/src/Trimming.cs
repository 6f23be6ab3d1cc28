/*
 * Text trimming choices for the grid: NoTrimming or Ellipsis.
 */
namespace Janus.Windows.GridEX
{
	public enum Trimming
	{
		NoTrimming,
		Ellipsis
	}
}
