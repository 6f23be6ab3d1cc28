// A saved layout of the grid. No part holds this class; written from its callers (begun).
namespace Janus.Windows.GridEX
{
	public class GridEXLayout
	{
		public GridEXLayout()
		{
		}
	}
}
