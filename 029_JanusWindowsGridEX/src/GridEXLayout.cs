// A saved layout of the grid.
namespace Janus.Windows.GridEX
{
	public class GridEXLayout
	{
		public GridEXLayout()
		{
		}
	}
}
