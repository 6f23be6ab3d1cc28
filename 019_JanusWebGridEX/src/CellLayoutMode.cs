/*
 * Chooses between column and column-set cell layout, valued 1 and 2.
 */
namespace Janus.Web.GridEX
{
	public enum CellLayoutMode
	{
		UseColumns = 0x00000001,
		UseColumnSets = 0x00000002
	}
}
