// A named filter that a table keeps.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEXStoredFilter : JanusStoredFilterBase
	{
		public GridEXStoredFilter()
		{
		}
	}
}
