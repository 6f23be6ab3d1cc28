// A grid shown as the drop-down list of a column.
namespace Janus.Windows.GridEX
{
	public class GridEXDropDown : GridEX
	{
		public GridEXDropDown()
		{
		}
	}
}
