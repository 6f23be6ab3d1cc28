/*
 * Grid display layouts: TableView, CardView, or SingleCard.
 */
namespace Janus.Windows.GridEX
{
	public enum View
	{
		TableView,
		CardView,
		SingleCard
	}
}
