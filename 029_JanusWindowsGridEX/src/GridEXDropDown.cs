// A grid shown as the drop-down list of a column. No part of this generation holds it; written from its callers (begun).
namespace Janus.Windows.GridEX
{
	public class GridEXDropDown : GridEX
	{
		public GridEXDropDown()
		{
		}
	}
}
