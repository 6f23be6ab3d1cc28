/*
 * Sort direction choices: Unsorted, Ascending, or Descending.
 */
namespace Janus.Windows.GridEX
{
	public enum SortOrder
	{
		Unsorted,
		Ascending,
		Descending
	}
}
