/*
 * Kind of grouping change: add, remove, move, or sort-order change.
 */
namespace Janus.Windows.GridEX
{
	public enum GroupChangeAction
	{
		Add,
		Remove,
		Move,
		SortOrderChange
	}
}
