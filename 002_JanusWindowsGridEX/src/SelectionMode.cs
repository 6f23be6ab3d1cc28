/*
 * Single selection, or multiple selection within one table or across tables.
 */
namespace Janus.Windows.GridEX
{
	public enum SelectionMode
	{
		SingleSelection,
		MultipleSelectionSameTable,
		MultipleSelection
	}
}
